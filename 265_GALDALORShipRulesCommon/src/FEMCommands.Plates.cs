/*
 * Gathers, filters and edits the plate elements of an XML ship model that the base class holds.
 * Plates come from the model's compartments and from the first system entry, and are then filtered
 * by structure type and by axis-aligned box tests. Per-plate helpers read or write IDs, bounding
 * boxes, normal-vector points, corrosion additions, compartment references and zones, and
 * coordinates pass through the base class's XML-to-global conversions. Helper command objects for
 * structures, compartments, cross sections and stiffeners are built lazily on first use and
 * receive this instance. Most list queries append to a list the caller supplies and return
 * silently when given null input.
 */
using System;
using System.Collections.Generic;
using Altova.Types;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GRAPI;
using GALDALOR.Nauticus.Hull.ProfileLibrary;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// Derives from FEMCommands_Parent, which supplies _GRAPIRoot, the coordinate and length
    /// conversions and GetOverlapLength used throughout.
    /// </summary>
    public class FEMCommands_Plates : FEMCommands_Parent
    {
        protected const double _maxDoubleBottomSlope = 5.0;

        /// <summary>
        /// Backing fields for the lazily created helper commands. Each stays null until its
        /// property below is first read.
        /// </summary>
        private FEMCommands_Structures _structCmd;
        private FEMCommands_Compartments _compCmd;
        private FEMCommands_CrossSections _crossSecCmd;
        private FEMCommands_Stiffeners _stiffCmd;

        /// <summary>
        /// Builds the structures helper on the first read and passes this instance to it, so the
        /// helper works on the same model. The setter lets a caller swap in another helper. Setting
        /// it to null makes the next read build a fresh one.
        /// </summary>
        private FEMCommands_Structures structCmd
        {
            get {
                if (_structCmd == null)
                    _structCmd = new FEMCommands_Structures(this);
                return _structCmd;
            }
            set => _structCmd = value;
        }
        /// <summary>
        /// Lazily built compartments helper. It is used to list compartments when collecting plates
        /// and when resolving a compartment name to its element.
        /// </summary>
        private FEMCommands_Compartments compCmd
        {
            get {
                if (_compCmd == null)
                    _compCmd = new FEMCommands_Compartments(this);
                return _compCmd;
            }
            set => _compCmd = value;
        }
        /// <summary>
        /// Lazily built cross-section helper. IsPlateAboveDeck is the only user in this file.
        /// </summary>
        private FEMCommands_CrossSections crossSecCmd
        {
            get {
                if (_crossSecCmd == null)
                    _crossSecCmd = new FEMCommands_CrossSections(this);
                return _crossSecCmd;
            }
            set => _crossSecCmd = value;
        }

        /// <summary>
        /// Lazily built stiffener helper. It supplies stiffener normal points and bounding boxes to
        /// GetXMLPlateAttachedToStiffener.
        /// </summary>
        private FEMCommands_Stiffeners stiffCmd
        {
            get {
                if (_stiffCmd == null)
                    _stiffCmd = new FEMCommands_Stiffeners(this);
                return _stiffCmd;
            }
            set => _stiffCmd = value;
        }

        /// <summary>
        /// FEM Commands - Plates module Constructor
        /// </summary>
        public FEMCommands_Plates(CsisShip csisShip)
            :base(csisShip)
        {
            // The helper fields are cleared explicitly, so every helper is created on demand
            // against this instance.
            _structCmd = null;
            _compCmd = null;
            _crossSecCmd = null;
            _stiffCmd = null;
        }

        /// <summary>
        /// Builds a plates command that shares the ship of an existing command. Initialize copies
        /// further state from that command. The helpers are then reset so they are rebuilt for this
        /// object.
        /// </summary>
        public FEMCommands_Plates(FEMCommands_Parent command)
            : base(command.GetCSISShip())
        {
            // Initialize runs before the helper fields are cleared. Whatever it leaves in them is
            // therefore discarded, and the helpers start null.
            this.Initialize(command);
            _structCmd = null;
            _compCmd = null;
            _crossSecCmd = null;
            _stiffCmd = null;
        }

        /// <summary>
        /// Get list of plates included in compartments.
        /// </summary>
        /// <param name="xmlPlates">List of plates.</param>
        public void GetXMLPlatesIncludedInCompartment(List<PlatesType> xmlPlates)
        {
            // A null target list means there is nothing to fill, so the method returns without
            // touching the model.
            if (xmlPlates == null)
                return;

            // Without a loaded model root there are no compartments to read, and the caller's list
            // is left as it was.
            if (_GRAPIRoot == null)
                return;

            // All compartments are listed first. Each compartment's plates are then appended in
            // compartment order to the caller's list, and entries already in that list are kept.
            List<CompartmentType> comps = new List<CompartmentType>();
            compCmd.GetXMLCompartments(comps);
            foreach (CompartmentType comp in comps)
                FEMCommands_Compartments.GetXMLCompartmentPlates(comp, xmlPlates);
        }

        /// <summary>
        /// Get plates NOT included in compartments.
        /// </summary>
        /// <param name="xmlPlates">List of plates.</param>
        public void GetXMLPlatesNotIncludedInCompartment(List<PlatesType> xmlPlates)
        {
            if (xmlPlates == null)
                return;

            if (_GRAPIRoot == null)
                return;

            // Only the first entry of System2 is read. Its plates are appended by index in stored
            // order. No compartment membership test is made here, so the result is every plate
            // that system entry lists.
            if (_GRAPIRoot.System2 != null && _GRAPIRoot.System2.Count > 0)
            {
                SystemType system = _GRAPIRoot.System2.First;
                if (system != null && system.Plates != null)
                {
                    // The count is read once before the loop, and At(i) fetches each plate element
                    // by position.
                    int noPlates = system.Plates.Count;
                    for (int i = 0; i < noPlates; i++)
                        xmlPlates.Add(system.Plates.At(i));
                }
            }
        }

        /// <summary>
        /// Get plates NOT included in compartments, for a specified structure type.
        /// </summary>
        /// <param name="structureType">Structure type.</param>
        /// <param name="xmlPlates">List of plates.</param>
        public void GetXMLPlatesNotIncludedInCompartment(int structureType, List<PlatesType> xmlPlates)
        {
            if (xmlPlates == null)
                return;

            // The unfiltered plates are collected into a scratch list so that only matches reach
            // the caller's list. Plates with no stored structure type read as 0, so passing 0
            // selects them.
            List<PlatesType> plates = new List<PlatesType>();
            GetXMLPlatesNotIncludedInCompartment(plates);
            foreach (PlatesType plate in plates)
            {
                if (GetXMLPlateStructureType(plate) == structureType)
                    xmlPlates.Add(plate);
            }
        }

        /// <summary>
        /// Get all plates.
        /// </summary>
        /// <param name="xmlPlates">List of plates.</param>
        public void GetXMLPlatesAll(List<PlatesType> xmlPlates)
        {
            // The caller's list receives compartment plates first and then the system's plates.
            // Both calls append, so entries already in the list remain.
            if (xmlPlates == null)
                return;

            // Order matters only for the order of the result. Compartment plates come before
            // system plates.
            GetXMLPlatesIncludedInCompartment(xmlPlates);
            GetXMLPlatesNotIncludedInCompartment(xmlPlates);
        }

        /// <summary>
        /// Get all plates with a given structure type.
        /// </summary>
        /// <param name="structureType">Structure type.</param>
        /// <param name="xmlPlates">List of plates.</param>
        public void GetXMLPlatesAll(int structureType, List<PlatesType> xmlPlates)
        {
            if (xmlPlates == null)
                return;

            // Same pattern as the unfiltered overload: collect everything into a scratch list,
            // then keep only exact structure-type matches.
            List<PlatesType> plates = new List<PlatesType>();
            GetXMLPlatesAll(plates);
            foreach (PlatesType plate in plates)
            {
                if (GetXMLPlateStructureType(plate) == structureType)
                    xmlPlates.Add(plate);
            }
        }

        /// <summary>
        /// Get all plates inside a bounding box.
        /// </summary>
        /// <param name="pmin">Minimum bounding point.</param>
        /// <param name="pmax">Maximum bounding point.</param>
        /// <param name="xmlPlates">List of plates.</param>
        public void GetXMLPlatesInsideBox(Vector pmin, Vector pmax, List<PlatesType> xmlPlates)
        {
            if (pmin == null)
                return;
            if (pmax == null)
                return;
            if (xmlPlates == null)
                return;

            // Every plate is tested by IsXMLPlateInsideBox. A plate is kept only when its whole
            // bounding box lies within pmin–pmax, edges included.
            List<PlatesType> plates = new List<PlatesType>();
            GetXMLPlatesAll(plates);
            foreach (PlatesType plate in plates)
            {
                if (IsXMLPlateInsideBox(plate, pmin, pmax))
                    xmlPlates.Add(plate);
            }
        }

        /// <summary>
        /// Get all plates inside a bounding box, for a given structure type.
        /// </summary>
        /// <param name="pmin">Minimum bounding point.</param>
        /// <param name="pmax">Maximum bounding point.</param>
        /// <param name="structureTypes">Structure types.</param>
        /// <param name="xmlPlates">List of plates.</param>
        public void GetXMLPlatesInsideBox(Vector pmin, Vector pmax, List<int> structureTypes, List<PlatesType> xmlPlates)
        {
            if (pmin == null)
                return;
            if (pmax == null)
                return;
            if (structureTypes == null)
                return;
            if (xmlPlates == null)
                return;

            List<PlatesType> plates = new List<PlatesType>();
            // The box test runs first, and structure type is checked afterwards by list
            // membership. An empty structureTypes list therefore yields no plates.
            GetXMLPlatesInsideBox(pmin, pmax, plates);
            foreach (PlatesType plate in plates)
            {
                int structureType = GetXMLPlateStructureType(plate);
                if (structureTypes.Contains(structureType))
                    xmlPlates.Add(plate);
            }
        }

        /// <summary>
        /// Get all plates inside or partly inside a bounding box.
        /// </summary>
        /// <param name="pmin">Minimum bounding point.</param>
        /// <param name="pmax">Maximum bounding point.</param>
        /// <param name="xmlPlates">List of plates.</param>
        public void GetXMLPlatesInsideOrPartlyInsideBox(Vector pmin, Vector pmax, List<PlatesType> xmlPlates)
        {
            if (pmin == null)
                return;
            if (pmax == null)
                return;
            if (xmlPlates == null)
                return;

            // Keeps plates whose bounding box overlaps the box on every axis, as decided by
            // IsXMLPlateInsideOrPartlyInsideBox. Plates fully inside are included.
            List<PlatesType> plates = new List<PlatesType>();
            GetXMLPlatesAll(plates);
            foreach (PlatesType plate in plates)
            {
                if (IsXMLPlateInsideOrPartlyInsideBox(plate, pmin, pmax))
                    xmlPlates.Add(plate);
            }
        }

        /// <summary>
        /// Get all plates inside or partly inside a bounding box.
        /// </summary>
        /// <param name="pmin">Minimum bounding point.</param>
        /// <param name="pmax">Maximum bounding point.</param>
        /// <param name="xmlPlates">List of plates.</param>
        /// <param name="xmlPlatesInside">List of plates fully or partly inside the box.</param>
        public void GetXMLPlatesInsideOrPartlyInsideBox(Vector pmin, Vector pmax, List<PlatesType> xmlPlates, List<PlatesType> xmlPlatesInside)
        {
            if (pmin == null)
                return;
            if (pmax == null)
                return;
            if (xmlPlates == null)
                return;
            if (xmlPlatesInside == null)
                return;

            // Unlike the overload above, this one filters only the plates the caller passes in
            // rather than loading every plate in the model.
            foreach (PlatesType plate in xmlPlates)
            {
                if (IsXMLPlateInsideOrPartlyInsideBox(plate, pmin, pmax))
                    xmlPlatesInside.Add(plate);
            }
        }

        /// <summary>
        /// Get all plates inside or partly inside a bounding box, for a given structure type.
        /// </summary>
        /// <param name="pmin">Minimum bounding point.</param>
        /// <param name="pmax">Maximum bounding point.</param>
        /// <param name="structureTypes">Structure types.</param>
        /// <param name="xmlPlates">List of plates.</param>
        public void GetXMLPlatesInsideOrPartlyInsideBox(Vector pmin, Vector pmax, List<int> structureTypes, List<PlatesType> xmlPlates)
        {
            if (pmin == null)
                return;
            if (pmax == null)
                return;
            if (structureTypes == null)
                return;
            if (xmlPlates == null)
                return;

            List<PlatesType> plates = new List<PlatesType>();
            // Applies the partial-overlap box test to all plates first, then keeps those whose
            // structure type appears in structureTypes.
            GetXMLPlatesInsideOrPartlyInsideBox(pmin, pmax, plates);
            foreach (PlatesType plate in plates)
            {
                int structureType = GetXMLPlateStructureType(plate);
                if (structureTypes.Contains(structureType))
                    xmlPlates.Add(plate);
            }
        }

        /// <summary>
        /// Get plate attached to stiffener.
        /// </summary>
        /// <param name="xmlComp">Compartment.</param>
        /// <param name="xmlStiffener">Stiffener.</param>
        /// <param name="distTol">Distance tolerance.</param>
        /// <param name="angleTol">Angle tolerance.</param>
        /// <param name="boundingPlatesOnly">True to search bounding plates only, false to search all plates in compartment.</param>
        /// <returns>Plate attached to stiffener.</returns>
        public PlatesType GetXMLPlateAttachedToStiffener(CompartmentType xmlComp, BeamsType xmlStiffener, double distTol, double angleTol, bool boundingPlatesOnly)
        {
            // A null compartment or stiffener yields null, the same result as finding no attached
            // plate.
            if (xmlComp == null)
                return null;
            if (xmlStiffener == null)
                return null;

            // Get reference point
            Vector startPos = stiffCmd.GetXMLStiffenerNormalVectorSP(xmlStiffener);
            Vector endPos = stiffCmd.GetXMLStiffenerNormalVectorEP(xmlStiffener);

            // Get normal vector
            Vector normal = stiffCmd.GetXMLStiffenerNormalVector(xmlStiffener);

            // Get stiffener bounding box
            Vector pminS = new Vector();
            Vector pmaxS = new Vector();
            // Fills pminS and pmaxS with the stiffener's box. Its centre and its per-axis overlap
            // with each plate drive the search below.
            stiffCmd.GetXMLStiffenerBoundingBox(xmlStiffener, pminS, pmaxS);

            // Get bounding box centre
            Vector centre = new Vector((pminS.x + pmaxS.x) / 2.0, (pminS.y + pmaxS.y) / 2.0, (pminS.z + pmaxS.z) / 2.0);

            // Get list of plates to search
            List<PlatesType> plates = new List<PlatesType>();
            // Chooses the candidate set: only the compartment's bounding plates, or every plate in
            // it.
            if (boundingPlatesOnly)
                FEMCommands_Compartments.GetXMLCompartmentBoundingPlates(xmlComp, plates);
            else
                FEMCommands_Compartments.GetXMLCompartmentPlates(xmlComp, plates);

            // maxOverlap starts at zero and the comparison below is strict. A plate with zero
            // overlap is never chosen, and null is returned when no plate passes all three tests.
            PlatesType closestPlate = null;
            double maxOverlap = 0.0;
            foreach (PlatesType plate in plates)
            {
                // Get plate bounding box
                Vector pmin = new Vector();
                Vector pmax = new Vector();
                // Plate boxes come in global coordinates and are ordered per axis, so the centre
                // test and the overlap lengths compare like with like.
                GetXMLPlateBoundingBox(plate, pmin, pmax);

                // Check if center point is inside plate bounding box
                if (centre.isInsideBoundingBox(pmin, pmax, distTol))
                {
                    // Check if normal vectors are parallel within tolerances
                    Vector normalSP = GetXMLPlateNormalVectorSP(plate);
                    Vector normalEP = GetXMLPlateNormalVectorEP(plate);
                    // The angle between the plate normal and the stiffener normal, in degrees.
                    double angle = GetXMLPlateNormalVector(plate).angle(normal);
                    // Folds the angle into 0–90 so normals pointing in opposite directions count
                    // as parallel. For example, 175° becomes 5°, which passes an angleTol of 10.
                    if (angle > 90.0)
                        angle = 180 - angle;
                    if (angle < angleTol)
                    {
                        // Check if start normal vector of stiffener is coincident with plate
                        LocalSystem ls = new LocalSystem(normalSP, normalEP);
                        // The stiffener start point is expressed in a local system built from the
                        // plate's normal start and end points. Its local z offset is the quantity
                        // tested against distTol.
                        Vector val = new Vector();
                        ls.PointGlobalToLocal(startPos, val);
                        // Only plates whose local z offset from the stiffener start point is under
                        // distTol go on to the overlap ranking.
                        if (Math.Abs(val.z) < distTol)
                        {
                            // Check for max overlap of stiffener in plate
                            Vector extents = new Vector()
                            {
                                x = GetOverlapLength(pminS.x, pmaxS.x, pmin.x, pmax.x),
                                y = GetOverlapLength(pminS.y, pmaxS.y, pmin.y, pmax.y),
                                z = GetOverlapLength(pminS.z, pmaxS.z, pmin.z, pmax.z)
                            };
                            // Combines the three per-axis overlap lengths into one measure. For
                            // example, overlaps of 3, 0 and 0.5 give sqrt(9 + 0.25) ≈ 3.04.
                            double overlap = extents.length();
                            // The comparison is strict, so on a tie the plate met first in the
                            // candidate list is kept.
                            if (overlap > maxOverlap)
                            {
                                maxOverlap = overlap;
                                closestPlate = plate;
                            }
                        }
                    }
                }
            }
            return closestPlate;
        }

        /// <summary>
        /// Get plates coinciding with cross section segments.
        /// </summary>
        /// <param name="xmlPlates">List of plates.</param>
        /// <param name="segments">Cross section segments.</param>
        /// <param name="distTol">Distance tolerance.</param>
        /// <param name="angleTol">Angle tolerance.</param>
        /// <param name="xmlCoincidingPlates">List of plates.</param>
        public void GetXMLPlatesCoincidingWithCrossSectionSegments(List<PlatesType> xmlPlates, List<MSegment> segments, double distTol, double angleTol, List<PlatesType> xmlCoincidingPlates)
        {
            // Each of the three lists must be present. Otherwise the method returns and adds
            // nothing.
            if (xmlPlates == null)
                return;
            if (segments == null)
                return;
            if (xmlCoincidingPlates == null)
                return;

            // Each plate is reduced to its normal-vector start and end points, and these are
            // tested against the segments.
            for (int i = 0; i < xmlPlates.Count; i++)
            {
                PlatesType plate = xmlPlates[i];

                // Get member start and end points
                Vector memSp = GetXMLPlateNormalVectorSP(plate);
                Vector memEp = GetXMLPlateNormalVectorEP(plate);
                // When the start point has negative y, both points are mirrored about y = 0 before
                // the segment test. For example, SP (10, −3, 5) and EP (10, −3, 6) become (10, 3,
                // 5) and (10, 3, 6). The vectors are fresh copies, so the plate data is untouched.
                if (memSp.y < 0.0)
                {
                    memSp.y *= -1.0;
                    memEp.y *= -1.0;
                }

                // Check if plates coincide with any segment
                bool found = false;
                // The loop stops at the first segment that matches, because one match is enough to
                // keep the plate.
                for (int j = 0; j < segments.Count && !found; j++)
                {
                    MSegment segment = segments[j];
                    // The structures helper decides whether the member points lie on the segment
                    // within the distance and angle tolerances.
                    found = structCmd.IsMemberOnCrossSectionSegment(memSp, memEp, segment, distTol, angleTol);
                }
                if (found)
                    xmlCoincidingPlates.Add(plate);
            }
        }







        /// <summary>
        /// Get plate ID from XML node.
        /// </summary>
        /// <param name="xmlPlate">Plate XML node.</param>
        /// <returns>Plate ID.</returns>
        public static string GetXMLPlateID(PlatesType xmlPlate)
        {
            // An empty string stands for a null plate or an absent PlateID, so callers never
            // receive null.
            string platelID = "";
            if (xmlPlate == null)
                return platelID;
            if (xmlPlate.PlateID != null)
            {
                // Exists() guards against a PlateID wrapper whose value is not present in the XML.
                if (xmlPlate.PlateID.Exists())
                    platelID = xmlPlate.PlateID.Value;
            }
            return platelID;
        }

        /// <summary>
        /// Get truncated plate ID.
        /// </summary>
        /// <param name="plateID">Plate ID.</param>
        /// <returns>Truncated plate ID.</returns>
        public static string GetXMLPlateTruncatedID(string plateID)
        {
            // Cuts the ID at its first dot. For example, "P12.front" becomes "P12". Because the
            // test is idx > 0, an ID with no dot or starting with a dot is returned unchanged.
            // plateID must not be null, since IndexOf is called on it directly.
            string platelID = plateID;
            int idx = plateID.IndexOf(".");
            if (idx > 0)
                platelID = plateID.Remove(idx, plateID.Length - idx);
            return platelID;
        }


        /// <summary>
        /// Get plate bounding box center.
        /// </summary>
        /// <param name="xmlPlate">Plate XML node.</param>
        /// <returns>Bounding box center point.</returns>
        public static Vector GetXMLPlateBoundingBoxCenter(PlatesType xmlPlate)
        {
            // Reads the raw stored Pmin and Pmax values without the XML-to-global conversion that
            // GetXMLPlateBoundingBox applies. It expects both points to be present.
            PointType max = xmlPlate.BoundingBox.First.Pmax.First;
            PointType min = xmlPlate.BoundingBox.First.Pmin.First;
            return new Vector
            {
                x = (max.X.Value + min.X.Value) / 2.0,
                y = (max.Y.Value + min.Y.Value) / 2.0,
                z = (max.Z.Value + min.Z.Value) / 2.0
            };
        }

        /// <summary>
        /// Get plate bounding box maximum length.
        /// </summary>
        /// <param name="xmlPlate">Plate XML node.</param>
        /// <returns>Max length.</returns>
        public static double GetXMLPlateMaxLength(PlatesType xmlPlate)
        {
            // Returns the largest of the three raw box extents. For example, corners (0, 0, 0) and
            // (4, 2, 0.01) give 4. Each extent is Pmax minus Pmin, so the stored corners are taken
            // as already ordered.
            PointType max = xmlPlate.BoundingBox.First.Pmax.First;
            PointType min = xmlPlate.BoundingBox.First.Pmin.First;
            double xlen = max.X.Value - min.X.Value;
            double ylen = max.Y.Value - min.Y.Value;
            double zlen = max.Z.Value - min.Z.Value;
            return Math.Max(Math.Max(xlen, ylen), zlen);
        }

        /// <summary>
        /// Get truncated plate ID.
        /// </summary>
        /// <param name="xmlPlate">Plate XML node.</param>
        /// <returns>Truncated plate ID.</returns>
        public static string GetXMLPlateTruncatedID(PlatesType xmlPlate)
        {
            // A null plate gives an empty ID, which avoids passing null into the string overload.
            if (xmlPlate == null)
                return "";
            return GetXMLPlateTruncatedID(GetXMLPlateID(xmlPlate));
        }

        /// <summary>
        /// Get ID of the opposite side of a plate.
        /// </summary>
        /// <param name="xmlPlate">Plate XML node.</param>
        /// <returns>ID of the opposite side of the plate.</returns>
        public static string GetXMLPlateOppositeSide(PlatesType xmlPlate)
        {
            // A null plate maps to an empty ID rather than null.
            if (xmlPlate == null)
                return "";
            string oppositeID = "";
            string plateID = GetXMLPlateID(xmlPlate);
            // The test is IndexOf > 0, so ".back" counts only after the first character. "P1.back"
            // gives "P1.front", "P1.front" gives "P1.back", and an ID with neither suffix is
            // returned unchanged. Replace swaps every occurrence.
            if (plateID.IndexOf(".back") > 0)
                oppositeID = plateID.Replace(".back", ".front");
            else
                oppositeID = plateID.Replace(".front", ".back");
            return oppositeID;
        }

        /// <summary>
        /// Get ID of the opposite side of a plate.
        /// </summary>
        /// <param name="plateID">Plate ID.</param>
        /// <returns>ID of the opposite side of the plate.</returns>
        public static string GetXMLPlateOppositeSide(string plateID)
        {
            // Same swap as the plate overload, but it works directly on an ID string, which must
            // not be null.
            string oppositeID = "";
            if (plateID.IndexOf(".back") > 0)
                oppositeID = plateID.Replace(".back", ".front");
            else
                oppositeID = plateID.Replace(".front", ".back");
            return oppositeID;
        }

        /// <summary>
        /// Get normal vector start point coordinates (plate).
        /// </summary>
        /// <param name="xmlPlate">Plate XML node.</param>
        /// <param name="x">x-coordinate.</param>
        /// <param name="y">y-coordinate.</param>
        /// <param name="z">z-coordinate.</param>
        public void GetXMLPlateNormalVectorSP(PlatesType xmlPlate, ref double x, ref double y, ref double z)
        {
            // The ref outputs are written only when every level down to the start point exists.
            // Otherwise the caller's initial values survive, which the Vector overload relies on.
            if (xmlPlate == null)
                return;
            if (xmlPlate.UnitNormalVector != null && xmlPlate.UnitNormalVector.Count > 0)
            {
                UnitVector2Type normalVector = xmlPlate.UnitNormalVector.First;
                if (normalVector != null && normalVector.StartPoint != null && normalVector.StartPoint.Count > 0)
                {
                    PointType sp = normalVector.StartPoint.First;
                    if (sp != null)
                    {
                        // Each coordinate is converted to global coordinates and then rounded to
                        // six decimals, with midpoints rounded away from zero, so nearly equal
                        // points compare consistently.
                        x = Math.Round(xXMLtoGLOBAL(sp.X.Value), 6, MidpointRounding.AwayFromZero);
                        y = Math.Round(yXMLtoGLOBAL(sp.Y.Value), 6, MidpointRounding.AwayFromZero);
                        z = Math.Round(zXMLtoGLOBAL(sp.Z.Value), 6, MidpointRounding.AwayFromZero);
                    }
                }
            }
        }

        /// <summary>
        /// Get normal vector start point coordinates (plate).
        /// </summary>
        /// <param name="xmlPlate">Plate XML node.</param>
        /// <returns>Normal vector start point coordinates.</returns>
        public Vector GetXMLPlateNormalVectorSP(PlatesType xmlPlate)
        {
            // Wraps the ref overload in a new Vector. Missing normal data leaves that Vector's
            // default coordinates in place.
            if (xmlPlate == null)
                return null;
            Vector normalSP = new Vector();
            GetXMLPlateNormalVectorSP(xmlPlate, ref normalSP.x, ref normalSP.y, ref normalSP.z);
            return normalSP;
        }

        /// <summary>
        /// Get normal vector end point coordinates (plate).
        /// </summary>
        /// <param name="xmlPlate">Plate XML node.</param>
        /// <param name="x">x-coordinate.</param>
        /// <param name="y">y-coordinate.</param>
        /// <param name="z">z-coordinate.</param>
        public void GetXMLPlateNormalVectorEP(PlatesType xmlPlate, ref double x, ref double y, ref double z)
        {
            // Mirrors the start-point reader. The outputs stay untouched unless the end point is
            // present.
            if (xmlPlate == null)
                return;
            if (xmlPlate.UnitNormalVector != null && xmlPlate.UnitNormalVector.Count > 0)
            {
                UnitVector2Type normalVector = xmlPlate.UnitNormalVector.First;
                if (normalVector != null && normalVector.EndPoint != null && normalVector.EndPoint.Count > 0)
                {
                    PointType ep = normalVector.EndPoint.First;
                    if (ep != null)
                    {
                        // End-point coordinates get the same global conversion and six-decimal
                        // rounding as the start point, so their difference is consistent.
                        x = Math.Round(xXMLtoGLOBAL(ep.X.Value), 6, MidpointRounding.AwayFromZero);
                        y = Math.Round(yXMLtoGLOBAL(ep.Y.Value), 6, MidpointRounding.AwayFromZero);
                        z = Math.Round(zXMLtoGLOBAL(ep.Z.Value), 6, MidpointRounding.AwayFromZero);
                    }
                }
            }
        }

        /// <summary>
        /// Get normal vector end point coordinates (plate).
        /// </summary>
        /// <param name="xmlPlate">Plate XML node.</param>
        /// <returns>Normal vector end point coordinates.</returns>
        public Vector GetXMLPlateNormalVectorEP(PlatesType xmlPlate)
        {
            // The Vector form of the end point. It is null only for a null plate.
            if (xmlPlate == null)
                return null;
            Vector normalEP = new Vector();
            GetXMLPlateNormalVectorEP(xmlPlate, ref normalEP.x, ref normalEP.y, ref normalEP.z);
            return normalEP;
        }

        /// <summary>
        /// Get normal vector.
        /// </summary>
        /// <param name="xmlPlate">Plate XML node.</param>
        /// <returns>Normal vector.</returns>
        public Vector GetXMLPlateNormalVector(PlatesType xmlPlate)
        {
            if (xmlPlate == null)
                return null;
            // Both points start at zero, so a missing point acts as the origin in the difference.
            double xSP = 0.0, ySP = 0.0, zSP = 0.0;
            GetXMLPlateNormalVectorSP(xmlPlate, ref xSP, ref ySP, ref zSP);
            double xEP = 0.0, yEP = 0.0, zEP = 0.0;
            GetXMLPlateNormalVectorEP(xmlPlate, ref xEP, ref yEP, ref zEP);
            // The normal is end point minus start point, then scaled to unit length. For example,
            // SP (10, 2, 3) and EP (10, 2, 4) give (0, 0, 1).
            Vector normal = new Vector(xEP - xSP, yEP - ySP, zEP - zSP);
            normal.unit();
            return normal;
        }

        /// <summary>
        /// Get plate angle from vertical.
        /// </summary>
        /// <param name="xmlPlate">Plate XML node.</param>
        /// <returns>Plate alpha (deg).</returns>
        public double GetXMLPlateAlpha(PlatesType xmlPlate)
        {
            if (xmlPlate == null)
                return 0.0;
            double alpha = 0.0;
            Vector normal = GetXMLPlateNormalVector(xmlPlate);
            // Returns the angle between the unit normal and +z in degrees. Normal (0, 0, 1) gives
            // 0, (1, 0, 0) gives 90 and (0, 0, −1) gives 180. A zero-length normal leaves alpha at
            // 0.
            if (normal != null && normal.length() > 0.0)
                alpha = Math.Acos(normal.z) * 180.0 / Math.PI;
            return alpha;
        }

        /// <summary>
        /// Get plate bounding box coordinates.
        /// </summary>
        /// <param name="xmlPlate">Plate XML node.</param>
        /// <param name="xmin">x-coordinate (minimum).</param>
        /// <param name="ymin">y-coordinate (minimum).</param>
        /// <param name="zmin">z-coordinate (minimum).</param>
        /// <param name="xmax">x-coordinate (maximum).</param>
        /// <param name="ymax">y-coordinate (maximum).</param>
        /// <param name="zmax">z-coordinate (maximum).</param>
        public void GetXMLPlateBoundingBox(PlatesType xmlPlate, ref double xmin, ref double ymin, ref double zmin, ref double xmax, ref double ymax, ref double zmax)
        {
            if (xmlPlate == null)
                return;
            // Every corner coordinate defaults to 0. A plate missing Pmin or Pmax therefore gets a
            // box stretched to the origin: Pmax (3, 4, 5) alone gives the box (0, 0, 0)–(3, 4, 5).
            double xmax_private = 0.0;
            double ymax_private = 0.0;
            double zmax_private = 0.0;
            double xmin_private = 0.0;
            double ymin_private = 0.0;
            double zmin_private = 0.0;
            if (xmlPlate.BoundingBox != null && xmlPlate.BoundingBox.Count > 0)
            {
                BoundingBoxType boundingBox = xmlPlate.BoundingBox.First;
                if (boundingBox.Pmax != null && boundingBox.Pmax.Count > 0)
                {
                    PointType max = boundingBox.Pmax.First;
                    // Box corners are converted from XML to global coordinates, like the
                    // normal-vector points, before any comparison.
                    xmax_private = xXMLtoGLOBAL(max.X.Value);
                    ymax_private = yXMLtoGLOBAL(max.Y.Value);
                    zmax_private = zXMLtoGLOBAL(max.Z.Value);
                }
                if (boundingBox.Pmin != null && boundingBox.Pmin.Count > 0)
                {
                    PointType min = boundingBox.Pmin.First;
                    xmin_private = xXMLtoGLOBAL(min.X.Value);
                    ymin_private = yXMLtoGLOBAL(min.Y.Value);
                    zmin_private = zXMLtoGLOBAL(min.Z.Value);
                }
            }
            // Min and Max per axis make the outputs ordered even if the stored corners are
            // swapped. For example, a stored Pmax x of 2 and Pmin x of 5 give xmin 2 and xmax 5.
            xmin = Math.Min(xmax_private, xmin_private);
            ymin = Math.Min(ymax_private, ymin_private);
            zmin = Math.Min(zmax_private, zmin_private);
            xmax = Math.Max(xmax_private, xmin_private);
            ymax = Math.Max(ymax_private, ymin_private);
            zmax = Math.Max(zmax_private, zmin_private);
        }

        /// <summary>
        /// Get plate bounding box coordinates.
        /// </summary>
        /// <param name="xmlPlate">Plate XML node.</param>
        /// <param name="pmin">Bounding box start point.</param>
        /// <param name="pmax">Bounding box end point.</param>
        public void GetXMLPlateBoundingBox(PlatesType xmlPlate, Vector pmin, Vector pmax)
        {
            if (xmlPlate == null)
                return;
            // The corners are written into the caller's vectors, so both must already exist.
            if (pmin == null || pmax == null)
                return;
            // Passes the vectors' fields by reference, so the corners land directly in pmin and
            // pmax.
            GetXMLPlateBoundingBox(xmlPlate, ref pmin.x, ref pmin.y, ref pmin.z, ref pmax.x, ref pmax.y, ref pmax.z);
        }

        /// <summary>
        /// Set corrosion addition.
        /// </summary>
        /// <param name="xmlPlate">Plate XML node.</param>
        /// <param name="corrosionAddition">Corrosion addition.</param>
        public void SetXMLPlateCorrosionAddition(PlatesType xmlPlate, double corrosionAddition)
        {
            if (xmlPlate == null)
                return;
            // The value arrives in rule units and is converted to XML units before storing.
            // Nothing is written when the CorrosionAddition wrapper is null.
            corrosionAddition = lengthRULEtoXML(corrosionAddition);
            if (xmlPlate.CorrosionAddition != null)
                xmlPlate.CorrosionAddition.Value = corrosionAddition;
        }

        /// <summary>
        /// Get corrosion addition.
        /// </summary>
        /// <param name="xmlPlate">Plate XML node.</param>
        /// <returns>Corrosion addition.</returns>
        public double GetXMLPlateCorrosionAddition(PlatesType xmlPlate)
        {
            if (xmlPlate == null)
                return 0.0;
            double corrosionAddition = 0.0;
            // Converts the stored XML value back to rule units. An absent element reads as 0.
            if (xmlPlate.CorrosionAddition != null && xmlPlate.CorrosionAddition.Exists())
                corrosionAddition = lengthXMLtoRULE(xmlPlate.CorrosionAddition.Value);
            return corrosionAddition;
        }

        /// <summary>
        /// Set XML plate structure type.
        /// </summary>
        public static void SetXMLPlateStructureType(PlatesType xmlPlate, int structureType)
        {
            // The value is written only when the StructureType wrapper exists. A null plate is
            // ignored.
            if (xmlPlate == null)
                return;
            if (xmlPlate.StructureType != null)
                xmlPlate.StructureType.Value = structureType;
        }

        /// <summary>
        /// Get XML plate structure type.
        /// </summary>
        /// <param name="xmlPlate">XML plate element.</param>
        /// <returns>XML plate structure type, 0 if unknown.</returns>
        public static int GetXMLPlateStructureType(PlatesType xmlPlate)
        {
            if (xmlPlate == null)
                return 0;
            int structureType = 0;
            // 0 doubles as the "unknown" type, which the filters above compare against like any
            // other value.
            if (xmlPlate.StructureType != null && xmlPlate.StructureType.Exists())
                structureType = xmlPlate.StructureType.Value;
            return structureType;
        }

        /// <summary>
        /// Get XML plate wet surface.
        /// </summary>
        public static string GetXMLPlateWetSurface(PlatesType xmlPlate)
        {
            string txt = "";
            if (xmlPlate == null)
                return txt;
            // An absent WetSurface element yields an empty string.
            if (xmlPlate.WetSurface != null && xmlPlate.WetSurface.Exists())
                txt = xmlPlate.WetSurface.Value;
            return txt;
        }

        /// <summary>
        /// Set XML plate wet surface.
        /// </summary>
        public static void SetXMLPlateWetSurface(PlatesType xmlPlate, string wetSurface)
        {
            if (xmlPlate == null)
                return;
            // A null wrapper leaves the plate unchanged.
            if (xmlPlate.WetSurface != null)
                xmlPlate.WetSurface.Value = wetSurface;
        }

        /// <summary>
        /// Check if plate is on shell structure type.
        /// </summary>
        public static bool IsXMLPlateOnOuterShell(PlatesType xmlPlate)
        {
            if (xmlPlate == null)
                return false;
            bool onShell = false;
            int structureType = GetXMLPlateStructureType(xmlPlate);
            // The plate counts as on the shell only for structure type 101 or types 104 to 107
            // inclusive. Types 102 and 103 do not count.
            if (structureType == 101 || (structureType >= 104 && structureType <= 107))
                onShell = true;
            return onShell;
        }

        /// <summary>
        /// Check if plate is fully inside bounding box.
        /// </summary>
        /// <param name="xmlPlate">Plate XML node.</param>
        /// <param name="pmin">Bounding box minimum coordinates.</param>
        /// <param name="pmax">Bounding box maximum coordinates.</param>
        /// <returns>True if plate is fully inside box, false otherwise.</returns>
        public bool IsXMLPlateInsideBox(PlatesType xmlPlate, Vector pmin, Vector pmax)
        {
            if (xmlPlate == null)
                return false;
            if (pmin == null)
                return false;
            if (pmax == null)
                return false;

            Vector pminp = new Vector();
            Vector pmaxp = new Vector();
            // The plate's own box is read in global coordinates and ordered per axis, so it can be
            // compared directly with pmin and pmax.
            GetXMLPlateBoundingBox(xmlPlate, pminp, pmaxp);
            // The comparisons are inclusive, so a plate touching the box faces still counts as
            // inside. For example, plate x 2–8 in box x 2–10 passes on x.
            bool isInsideX = (pminp.x >= pmin.x) && (pmaxp.x <= pmax.x);
            bool isInsideY = (pminp.y >= pmin.y) && (pmaxp.y <= pmax.y);
            bool isInsideZ = (pminp.z >= pmin.z) && (pmaxp.z <= pmax.z);
            return isInsideX && isInsideY && isInsideZ;
        }

        /// <summary>
        /// Check if plate is fully or partly inside bounding box.
        /// </summary>
        /// <param name="xmlPlate">Plate XML node.</param>
        /// <param name="pmin">Bounding box minimum coordinates.</param>
        /// <param name="pmax">Bounding box maximum coordinates.</param>
        /// <returns>True if plate is fully or partly inside box, false otherwise.</returns>
        public bool IsXMLPlateInsideOrPartlyInsideBox(PlatesType xmlPlate, Vector pmin, Vector pmax)
        {
            if (xmlPlate == null)
                return false;
            if (pmin == null)
                return false;
            if (pmax == null)
                return false;

            Vector pminp = new Vector();
            Vector pmaxp = new Vector();
            GetXMLPlateBoundingBox(xmlPlate, pminp, pmaxp);
            bool intersectionX = false;
            // For an axis on which the plate is flat (extent under 1e-6, such as a transverse
            // plate with xmin = xmax), an overlap length would be zero. Plain containment of that
            // coordinate is used instead. For example, plate x 10–10 in box x 5–15 passes.
            if ((pmaxp.x - pminp.x) < 1.0E-6)
                intersectionX = (pminp.x >= pmin.x) && (pmaxp.x <= pmax.x);
            else
                intersectionX = (GetOverlapLength(pminp.x, pmaxp.x, pmin.x, pmax.x) > 1.0E-6);
            // Each axis can reject the plate early. The remaining axes are checked only while
            // every earlier one overlaps.
            if (!intersectionX)
                return false;
            bool intersectionY = false;
            if ((pmaxp.y - pminp.y) < 1.0E-6)
                intersectionY = (pminp.y >= pmin.y) && (pmaxp.y <= pmax.y);
            else
                intersectionY = (GetOverlapLength(pminp.y, pmaxp.y, pmin.y, pmax.y) > 1.0E-6);
            if (!intersectionY)
                return false;
            bool intersectionZ = false;
            if ((pmaxp.z - pminp.z) < 1.0E-6)
                intersectionZ = (pminp.z >= pmin.z) && (pmaxp.z <= pmax.z);
            else
                intersectionZ = (GetOverlapLength(pminp.z, pmaxp.z, pmin.z, pmax.z) > 1.0E-6);
            if (!intersectionZ)
                return false;
            return true;
        }

        /// <summary>
        /// Set plate compartment reference (this side).
        /// </summary>
        public static void SetXMLPlateCompRefThisSide(PlatesType xmlPlate, string xmlCompName)
        {
            if (xmlPlate == null)
                return;
            if (xmlPlate.Node == null)
                return;
            // Finds the CompRef child, or creates and appends it, so the ThisSide attribute always
            // has an element to live on.
            System.Xml.XmlNode compNode = xmlPlate.Node.SelectSingleNode("CompRef");
            if (compNode == null)
            {
                compNode = xmlPlate.Node.OwnerDocument.CreateElement("CompRef");
                xmlPlate.Node.AppendChild(compNode);
            }
            if (compNode != null)
            {
                // XmlAttributeCollection.Append replaces an existing attribute of the same name.
                // Setting ThisSide again therefore overwrites the old value and leaves OtherSide
                // alone.
                System.Xml.XmlAttribute xmlAttr = compNode.OwnerDocument.CreateAttribute("ThisSide");
                xmlAttr.Value = xmlCompName;
                compNode.Attributes.Append(xmlAttr);
            }
        }

        /// <summary>
        /// Get plate compartment reference (this side).
        /// </summary>
        public static string GetXMLPlateCompRefThisSide(PlatesType xmlPlate)
        {
            if (xmlPlate == null)
                return "";
            // Uses xmlPlate.Node directly, so the plate must be backed by an XML node.
            System.Xml.XmlNode compNode = xmlPlate.Node.SelectSingleNode("CompRef");
            if (compNode == null)
                return "";
            // An empty string stands for a missing CompRef element, a missing ThisSide attribute
            // or a null value alike.
            System.Xml.XmlNode xmlAttr = compNode.Attributes.GetNamedItem("ThisSide");
            if (xmlAttr == null)
                return "";
            if (xmlAttr.Value == null)
                return "";
            return xmlAttr.Value;
        }

        /// <summary>
        /// Set plate compartment reference (other side).
        /// </summary>
        public static void SetXMLPlateCompRefOtherSide(PlatesType xmlPlate, string xmlCompName)
        {
            if (xmlPlate == null)
                return;
            if (xmlPlate.Node == null)
                return;
            // Shares the CompRef element with the ThisSide setter. Whichever setter runs first
            // creates the element.
            System.Xml.XmlNode compNode = xmlPlate.Node.SelectSingleNode("CompRef");
            if (compNode == null)
            {
                compNode = xmlPlate.Node.OwnerDocument.CreateElement("CompRef");
                xmlPlate.Node.AppendChild(compNode);
            }
            if (compNode != null)
            {
                // Appending OtherSide replaces any earlier OtherSide attribute and leaves ThisSide
                // intact.
                System.Xml.XmlAttribute xmlAttr = compNode.OwnerDocument.CreateAttribute("OtherSide");
                xmlAttr.Value = xmlCompName;
                compNode.Attributes.Append(xmlAttr);
            }
        }

        /// <summary>
        /// Get plate compartment reference (other side).
        /// </summary>
        public static string GetXMLPlateCompRefOtherSide(PlatesType xmlPlate)
        {
            if (xmlPlate == null)
                return "";
            // Like the ThisSide reader, this requires a backing XML node and returns an empty
            // string when the element or attribute is absent.
            System.Xml.XmlNode compNode = xmlPlate.Node.SelectSingleNode("CompRef");
            if (compNode == null)
                return "";
            System.Xml.XmlNode xmlAttr = compNode.Attributes.GetNamedItem("OtherSide");
            if (xmlAttr == null)
                return "";
            if (xmlAttr.Value == null)
                return "";
            return xmlAttr.Value;
        }

        /// <summary>
        /// Delete all plate compartment references.
        /// </summary>
        public static void DeleteXMLPlateCompRefs(PlatesType xmlPlate)
        {
            if (xmlPlate == null)
                return;
            // SelectSingleNode finds the first CompRef child only. Removing it drops the ThisSide
            // and OtherSide references together.
            System.Xml.XmlNode compNode = xmlPlate.Node.SelectSingleNode("CompRef");
            if (compNode == null)
                return;
            xmlPlate.Node.RemoveChild(compNode);
        }

        /// <summary>
        /// Get plate compartment on other side.
        /// </summary>
        public CompartmentType GetXMLPlateCompartmentOnOtherSide(PlatesType xmlPlate)
        {
            if (xmlPlate == null)
                return null;
            // An empty name means no OtherSide reference, so null is returned without listing
            // compartments.
            string oppositeCompName = GetXMLPlateCompRefOtherSide(xmlPlate);
            if (oppositeCompName == "")
                return null;
            List<CompartmentType> comps = new List<CompartmentType>();
            // Every compartment is listed and then searched linearly by exact name.
            compCmd.GetXMLCompartments(comps);
            CompartmentType oppositeComp = null;
            // The loop stops at the first compartment whose name matches. It returns null when
            // none matches.
            for (int i = 0; i < comps.Count && oppositeComp == null; i++)
            {
                CompartmentType comp = comps[i];
                if (FEMCommands_Compartments.GetXMLCompartmentName(comp) == oppositeCompName)
                    oppositeComp = comp;
            }
            return oppositeComp;
        }

        /// <summary>
        /// Check if plate is transversal.
        /// </summary>
        /// <param name="xmlPlate">Plate XML node.</param>
        /// <param name="angleTol">Angle tolerance (deg).</param>
        public bool IsXMLPlateTransversal(PlatesType xmlPlate, double angleTol)
        {
            if (xmlPlate == null)
                return false;
            bool isTransversal = false;
            // The normal is compared with the global x axis, so a transversal plate is one whose
            // normal points along x.
            Vector longit = new Vector(1.0, 0.0, 0.0);
            Vector normal = GetXMLPlateNormalVector(xmlPlate);
            double angle = longit.angle(normal);
            // Either direction along x qualifies. For example, normal (−1, 0, 0) gives 180°, which
            // passes a 1° tolerance through the second test.
            if (angle < angleTol || Math.Abs(180.0 - angle) < angleTol)
                isTransversal = true;
            return isTransversal;
        }

        /// <summary>
        /// Check if plate is longitudinal.
        /// </summary>
        /// <param name="xmlPlate">Plate XML node.</param>
        /// <param name="angleTol">Angle tolerance (deg).</param>
        public bool IsXMLPlateLongitudinal(PlatesType xmlPlate, double angleTol)
        {
            if (xmlPlate == null)
                return false;
            bool isLongitudinal = false;
            Vector normal = GetXMLPlateNormalVector(xmlPlate);
            // asin(|nx|) is the angle between the unit normal and the y–z plane. For example, nx =
            // 0.05 gives about 2.87°, which passes a 5° tolerance. The normal must lie close to
            // that plane for the plate to be longitudinal.
            if (normal != null && Math.Asin(Math.Abs(normal.x)) * 180.0 / Math.PI < angleTol)
                isLongitudinal = true;
            return isLongitudinal;
        }

        /// <summary>
        /// Check if plate is horizontal.
        /// </summary>
        /// <param name="xmlPlate">Plate XML node.</param>
        /// <param name="angleTol">Angle tolerance (deg).</param>
        public bool IsXMLPlateHorizontal(PlatesType xmlPlate, double angleTol)
        {
            if (xmlPlate == null)
                return false;
            bool isHorizontal = false;
            Vector normal = GetXMLPlateNormalVector(xmlPlate);
            if (normal != null)
            {
                // Flips a downward normal so the angle to +z always falls in 0–90. A plate facing
                // down is then horizontal as well. Only the local copy of the normal is scaled.
                if (normal.z < 0.0)
                    normal.scale(-1.0);
                Vector z = new Vector(0.0, 0.0, 1.0);
                if (z.angle(normal) < angleTol)
                    isHorizontal = true;
            }
            return isHorizontal;
        }

        /// <summary>
        /// Update normal vector.
        /// </summary>
        public void UpdateXMLPlateNormalVector(PlatesType xmlPlate)
        {
            if (xmlPlate == null)
                return;
            // 1e-6 serves both as the zero-length threshold and as the tolerance handed to
            // roundVectortoXML.
            double len = 1.0E-6;
            if (xmlPlate.UnitNormalVector != null && xmlPlate.UnitNormalVector.Count > 0)
            {
                UnitVector2Type normalVector = xmlPlate.UnitNormalVector.First;
                // Work proceeds only when both start and end points are present. Otherwise the
                // plate is left unchanged.
                if (normalVector != null && normalVector.StartPoint != null && normalVector.StartPoint.Count > 0 && normalVector.EndPoint != null && normalVector.EndPoint.Count > 0)
                {
                    PointType sp = normalVector.StartPoint.First;
                    if (sp != null)
                    {
                        Vector vsp = new Vector(0.0, 0.0, 0.0);
                        // Coordinates are read as raw XML values. If a read throws, a console line
                        // names the plate, and any coordinate not yet read stays 0.
                        try
                        {
                            vsp.x = sp.X.Value;
                            vsp.y = sp.Y.Value;
                            vsp.z = sp.Z.Value;
                        }
                        catch (Exception exc)
                        {
                            string plateId = xmlPlate.PlateID.Value;
                            Console.WriteLine("Retrieval of normal-vector start point failed for plate " + plateId + ", " + exc.Message);
                        }
                        // The normal is rebuilt only when the stored start point lies at the
                        // origin within 1e-6. A plate with any other start point is left as
                        // stored.
                        if (vsp.length() < len)
                        {
                            PointType ep = normalVector.EndPoint.First;
                            if (ep != null)
                            {
                                Vector vep = new Vector(0.0, 0.0, 0.0);
                                try
                                {
                                    vep.x = ep.X.Value;
                                    vep.y = ep.Y.Value;
                                    vep.z = ep.Z.Value;
                                }
                                catch (Exception exc)
                                {
                                    string plateId = xmlPlate.PlateID.Value;
                                    Console.WriteLine("Retrieval of normal-vector end point failed for plate " + plateId + ", " + exc.Message);
                                }
                                // The stored normal is the raw end point minus the start point.
                                // With the start at the origin, this is the end point itself.
                                Vector normal = Vector.sub(vep, vsp);
                                // Nothing is written back unless the plate has a bounding box,
                                // because the new start point is taken from that box.
                                if (xmlPlate.BoundingBox != null && xmlPlate.BoundingBox.Count > 0)
                                {
                                    Vector pmin = new Vector();
                                    Vector pmax = new Vector();
                                    BoundingBoxType boundingBox = xmlPlate.BoundingBox.First;
                                    if (boundingBox != null)
                                    {
                                        if (boundingBox.Pmax != null && boundingBox.Pmax.Count > 0)
                                        {
                                            PointType max = boundingBox.Pmax.First;
                                            pmax.x = max.X.Value;
                                            pmax.y = max.Y.Value;
                                            pmax.z = max.Z.Value;
                                        }
                                        if (boundingBox.Pmin != null && boundingBox.Pmin.Count > 0)
                                        {
                                            PointType min = boundingBox.Pmin.First;
                                            pmin.x = min.X.Value;
                                            pmin.y = min.Y.Value;
                                            pmin.z = min.Z.Value;
                                        }
                                    }
                                    // The new start point is the centre of the raw box. A missing
                                    // corner keeps its default coordinates and shifts the centre.
                                    Vector v = new Vector((pmin.x + pmax.x) / 2.0, (pmin.y + pmax.y) / 2.0, (pmin.z + pmax.z) / 2.0);
                                    Vector w = new Vector();
                                    w.copy(v);
                                    // When the stored normal is degenerate, the axis along which
                                    // the box is thinnest is used. For example, extents x 0.01, y
                                    // 5 and z 3 give (1, 0, 0). Extents x 4, y 0.01 and z 3 give
                                    // (0, 1, 0). A tie between x and y below z falls to y.
                                    if (normal.length() <= len)
                                    {
                                        double distanceX = Math.Abs(pmax.x - pmin.x);
                                        double distanceY = Math.Abs(pmax.y - pmin.y);
                                        double distanceZ = Math.Abs(pmax.z - pmin.z);
                                        if (distanceX < distanceY && distanceX < distanceZ)
                                            normal = new Vector(1.0, 0.0, 0.0);
                                        else if (distanceY < distanceZ)
                                            normal = new Vector(0.0, 1.0, 0.0);
                                        else
                                            normal = new Vector(0.0, 0.0, 1.0);
                                    }
                                    // The end point is centre plus normal. The normal is not
                                    // rescaled, so a stored normal of length 2 keeps that length.
                                    w.add(normal);
                                    // Both points pass through roundVectortoXML with tolerance
                                    // 1e-6 and 6 digits before they overwrite the stored start and
                                    // end coordinates.
                                    roundVectortoXML(ref v, len, 6);
                                    // This writes into the plate's XML, so the change persists in
                                    // the model.
                                    sp.X.Value = v.x;
                                    sp.Y.Value = v.y;
                                    sp.Z.Value = v.z;
                                    roundVectortoXML(ref w, len, 6);
                                    ep.X.Value = w.x;
                                    ep.Y.Value = w.y;
                                    ep.Z.Value = w.z;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get traction load direction for a given plate and direction index.
        /// </summary>
        public Vector GetTractionLoadDirection(PlatesType xmlPlate, int direction)
        {
            // The zero vector is returned for a null plate, a missing normal or an unrecognised
            // direction index.
            Vector tractionDir = new Vector(0.0, 0.0, 0.0);
            if (xmlPlate == null)
                return tractionDir;
            Vector normal = GetXMLPlateNormalVector(xmlPlate);
            if (normal != null)
            {
                Vector axis = null;
                // Direction 1 uses −z, direction 2 uses x and direction 3 uses y. Any other value
                // leaves axis null.
                if (direction == 1)
                    axis = new Vector(0.0, 0.0, -1.0);
                else if (direction == 2)
                    axis = new Vector(1.0, 0.0, 0.0);
                else if (direction == 3)
                    axis = new Vector(0.0, 1.0, 0.0);
                if (axis != null)
                {
                    // (n × a) × n equals a − n(n·a) for a unit n, which is the axis projected into
                    // the plate plane. For example, n = (0, 1, 0) with a = (0, 0, −1) gives (0, 0,
                    // −1). An axis parallel to n gives zero before normalising.
                    tractionDir = Vector.cross(Vector.cross(normal, axis), normal);
                    tractionDir.unit();
                }
            }
            return tractionDir;
        }

        /// <summary>
        /// Check if XML plate is of the given structure type.
        /// </summary>
        public bool IsXMLPlateOfType(PlatesType xmlPlate, int structureType)
        {
            if (xmlPlate == null)
                return false;
            // Equality with GetXMLPlateStructureType, so 0 matches plates with no stored type.
            return GetXMLPlateStructureType(xmlPlate) == structureType;
        }

        /// <summary>
        /// Check if plate is above weather deck.
        /// </summary>
        public bool IsPlateAboveDeck(PlatesType xmlPlate)
        {
            if (xmlPlate == null)
                return false;
            // The plate must rise more than 0.01 above the deck height. For example, deck height
            // 20 with z 20.005 gives false, and z 20.02 gives true.
            double heightTol = 0.01;
            bool aboveDeck = false;
            Vector sp = GetXMLPlateNormalVectorSP(xmlPlate);
            Vector ep = GetXMLPlateNormalVectorEP(xmlPlate);
            // The normal start point's x selects the cross section and its y selects the deck
            // height there. When no cross section exists at that x, the plate is reported as not
            // above deck.
            MCrossSection cs = crossSecCmd.GetCrossSectionAtX(sp.x, null);
            if (cs != null)
            {
                double height = crossSecCmd.GetCrossSectionWeatherDeckHeight(cs, sp.y);
                if (sp.z > (height + heightTol))
                    aboveDeck = true;
            }
            return aboveDeck;
        }

        /// <summary>
        /// Check if plate is a transverse bulkhead shedder plate.
        /// </summary>
        public bool IsTransverseBulkheadShedderPlate(PlatesType xmlPlate)
        {
            if (xmlPlate == null)
                return false;
            Vector memSp = GetXMLPlateNormalVectorSP(xmlPlate);
            Vector memEp = GetXMLPlateNormalVectorEP(xmlPlate);

            double distTol = 0.0, angleTol = 0.0;
            // Tolerances are fetched for structure type 115 from the structures helper and then
            // used in the bulkhead test.
            structCmd.GetPlateMappingTolerances(115, ref distTol, ref angleTol);
            bool found;
            // The outcome comes through the out parameter. The method returns that flag as is.
            structCmd.IsTransverseBulkheadMember(memSp, memEp, distTol, angleTol, out found);
            return found;
        }

        /// <summary>
        /// Check if XML plate is member of an array.
        /// </summary>
        public static bool isXMLPlateInArray(PlatesType xmlPlate, List<PlatesType> array)
        {
            // Null inputs and node-less plates are never reported as present.
            if (xmlPlate == null)
                return false;
            if (xmlPlate.Node == null)
                return false;
            if (array == null)
                return false;
            bool found = false;
            // Matching compares the underlying XML nodes by reference, so two wrapper objects for
            // the same element match. Entries without a node are skipped, and the loop stops at
            // the first match.
            for (int j = 0; j < array.Count && !found; j++)
            {
                PlatesType xmlMem = array[j];
                if (xmlMem != null && xmlMem.Node != null)
                    found = (xmlMem.Node == xmlPlate.Node);
            }
            return found;
        }

        /// <summary>
        /// Appends four edges of a rectangle drawn on the plate's bounding box as parallel start
        /// and end lists, indexed alike. The rectangle is chosen by how the plate normal lines up
        /// with the global axes.
        /// </summary>
        public void GetXMLPlateEdges(PlatesType xmlPlate, List<Vector> sp, List<Vector> ep)
        {
            if (xmlPlate == null)
                return;
            if (sp == null)
                return;
            if (ep == null)
                return;
            Vector min = new Vector();
            Vector max = new Vector();
            GetXMLPlateBoundingBox(xmlPlate, min, max);
            Vector normal = GetXMLPlateNormalVector(xmlPlate);
            // The angle to the x axis is folded into 0–90, so either normal direction is accepted.
            double angle = new Vector(1.0, 0.0, 0.0).angle(normal);
            if (angle > 90.0)
                angle = 180.0 - angle;
            // A normal within 1° of x gives the rectangle in the plane x = min.x, spanning the y
            // and z extents. Edges are added bottom, top, then the two sides.
            if (angle < 1.0)
            {
                sp.Add(new Vector(min.x, min.y, min.z));
                ep.Add(new Vector(min.x, max.y, min.z));
                sp.Add(new Vector(min.x, min.y, max.z));
                ep.Add(new Vector(min.x, max.y, max.z));
                sp.Add(new Vector(min.x, min.y, min.z));
                ep.Add(new Vector(min.x, min.y, max.z));
                sp.Add(new Vector(min.x, max.y, min.z));
                ep.Add(new Vector(min.x, max.y, max.z));
                return;
            }
            angle = new Vector(0.0, 1.0, 0.0).angle(normal);
            if (angle > 90.0)
                angle = 180.0 - angle;
            // A normal within 1° of y gives the rectangle in the plane y = min.y, spanning the x
            // and z extents.
            if (angle < 1.0)
            {
                sp.Add(new Vector(min.x, min.y, min.z));
                ep.Add(new Vector(max.x, min.y, min.z));
                sp.Add(new Vector(min.x, min.y, max.z));
                ep.Add(new Vector(max.x, min.y, max.z));
                sp.Add(new Vector(min.x, min.y, min.z));
                ep.Add(new Vector(min.x, min.y, max.z));
                sp.Add(new Vector(max.x, min.y, min.z));
                ep.Add(new Vector(max.x, min.y, max.z));
                return;
            }
            angle = new Vector(0.0, 0.0, 1.0).angle(normal);
            if (angle > 90.0)
                angle = 180.0 - angle;
            // A normal within 1° of z gives the rectangle in the plane z = min.z, spanning the x
            // and y extents.
            if (angle < 1.0)
            {
                sp.Add(new Vector(min.x, min.y, min.z));
                ep.Add(new Vector(min.x, max.y, min.z));
                sp.Add(new Vector(max.x, min.y, min.z));
                ep.Add(new Vector(max.x, max.y, min.z));
                sp.Add(new Vector(min.x, min.y, min.z));
                ep.Add(new Vector(max.x, min.y, min.z));
                sp.Add(new Vector(min.x, max.y, min.z));
                ep.Add(new Vector(max.x, max.y, min.z));
                return;
            }
            // The large start value makes the first candidate always replace it, so point1 to
            // point4 are always set.
            double smallestAngle = 9.999E+100;
            Vector point1 = new Vector();
            Vector point2 = new Vector();
            Vector point3 = new Vector();
            Vector point4 = new Vector();
            // Each case builds a slanted rectangle joining two opposite edges of the box. v1→v2
            // and v4→v3 run across it, and v1→v4 and v2→v3 run along it.
            for (int i = 1; i <= 6; i++)
            {
                Vector v1 = new Vector();
                Vector v2 = new Vector();
                Vector v3 = new Vector();
                Vector v4 = new Vector();
                switch (i)
                {
                    case 1:
                        v1.init(min.x, max.y, min.z);
                        v2.init(max.x, min.y, min.z);
                        v3.init(max.x, min.y, max.z);
                        v4.init(min.x, max.y, max.z);
                        break;
                    case 2:
                        v1.init(min.x, min.y, min.z);
                        v2.init(max.x, max.y, min.z);
                        v3.init(max.x, max.y, max.z);
                        v4.init(min.x, min.y, max.z);
                        break;
                    case 3:
                        v1.init(min.x, min.y, min.z);
                        v2.init(max.x, min.y, min.z);
                        v3.init(max.x, max.y, max.z);
                        v4.init(min.x, max.y, max.z);
                        break;
                    case 4:
                        v1.init(min.x, min.y, max.z);
                        v2.init(max.x, min.y, max.z);
                        v3.init(max.x, max.y, min.z);
                        v4.init(min.x, max.y, min.z);
                        break;
                    case 5:
                        v1.init(min.x, max.y, max.z);
                        v2.init(min.x, min.y, max.z);
                        v3.init(max.x, min.y, min.z);
                        v4.init(max.x, max.y, min.z);
                        break;
                    case 6:
                        v1.init(min.x, max.y, min.z);
                        v2.init(min.x, min.y, min.z);
                        v3.init(max.x, min.y, max.z);
                        v4.init(max.x, max.y, max.z);
                        break;
                }
                Vector vbase = Vector.sub(v2, v1);
                Vector v14 = Vector.sub(v4, v1);
                // The cross product of two adjacent rectangle edges is that rectangle's normal. It
                // is compared with the plate normal and folded into 0–90 degrees.
                Vector vnprod = Vector.cross(vbase, v14);
                angle = normal.angle(vnprod);
                if (angle > 90.0)
                    angle = 180.0 - angle;
                // The comparison is strict, so on a tie the lower-numbered case wins.
                if (angle < smallestAngle)
                {
                    smallestAngle = angle;
                    point1.copy(v1);
                    point2.copy(v2);
                    point3.copy(v3);
                    point4.copy(v4);
                }
            }
            // Edges are emitted as v1→v2, v4→v3, v1→v4 and v2→v3. This is the same bottom, top,
            // side, side order as the axis-aligned branches.
            sp.Add(point1);
            ep.Add(point2);
            sp.Add(point4);
            ep.Add(point3);
            sp.Add(point1);
            ep.Add(point4);
            sp.Add(point2);
            ep.Add(point3);
        }

        /// <summary>
        /// Add corrosion addition zone.
        /// </summary>
        public static void AddCorrosionAdditionZone(PlatesType xmlPlate, Zone zone)
        {
            if (xmlPlate == null)
                return;
            if (zone == null)
                return;
            // The zone is stored under a CorrosionAdditionZones element of the plate's node. A
            // plate without a node is left unchanged.
            System.Xml.XmlNode xmlNode = xmlPlate.Node;
            if (xmlNode != null)
                FEMCommands_Parent.AddZone(xmlNode, "CorrosionAdditionZones", zone);
        }

        /// <summary>
        /// Add corrosion addition zones.
        /// </summary>
        public static void AddCorrosionAdditionZones(PlatesType xmlPlate, List<Zone> zones)
        {
            if (xmlPlate == null)
                return;
            if (zones == null)
                return;
            // Each zone is added in list order through the single-zone method.
            for (int i = 0; i < zones.Count; i++)
                AddCorrosionAdditionZone(xmlPlate, zones[i]);
        }

        /// <summary>
        /// Get corrosion addition zones.
        /// </summary>
        public static void GetCorrosionAdditionZones(PlatesType xmlPlate, List<Zone> zones)
        {
            if (xmlPlate == null)
                return;
            if (zones == null)
                return;
            System.Xml.XmlNode xmlNode = xmlPlate.Node;
            // Zones read from the plate's CorrosionAdditionZones element are appended to the
            // caller's list.
            if (xmlNode != null)
                FEMCommands_Parent.GetZones(xmlNode, "CorrosionAdditionZones", zones);
        }

        /// <summary>
        /// Delete corrosion addition zones.
        /// </summary>
        public static void DeleteCorrosionAdditionZones(PlatesType xmlPlate)
        {
            if (xmlPlate == null)
                return;
            System.Xml.XmlNode xmlNode = xmlPlate.Node;
            // Removes the plate's stored corrosion addition zones through the parent helper. A
            // node-less plate is ignored.
            if (xmlNode != null)
                FEMCommands_Parent.DeleteZones(xmlNode, "CorrosionAdditionZones");

        }

        /// <summary>
        /// Returns the plate's start point y and z, scaled down by 1000. For example, 12500 becomes
        /// 12.5. A null plate leaves ypos and zpos unchanged.
        /// </summary>
        public static void GetCrossSectionPlateSP(MPlate plate, ref double ypos, ref double zpos)
        {
            if (plate == null)
                return;
            MPoint sp = new MPoint();
            plate.getStartPoint(ref sp);
            ypos = sp.Y / 1000.0;
            zpos = sp.Z / 1000.0;
        }

        /// <summary>
        /// Same as the start-point reader but for the plate's end point, also scaled by 1000.
        /// </summary>
        public static void GetCrossSectionPlateEP(MPlate plate, ref double ypos, ref double zpos)
        {
            if (plate == null)
                return;
            MPoint sp = new MPoint();
            plate.getEndPoint(ref sp);
            ypos = sp.Y / 1000.0;
            zpos = sp.Z / 1000.0;
        }

        /// <summary>
        /// Walks the plate's panel segments and keeps those overlapping the plate's curve-distance
        /// range. The four output lists stay index-aligned, each holding a segment, its overlap
        /// length scaled by 1000, and clipped start and end points with x set to 0.
        /// </summary>
        public static void GetCrossSectionPlateSegments(MPlate plate, List<MSegment> segments, List<double> segmentLengths, List<Vector> sps, List<Vector> eps)
        {
            if (plate == null)
                return;
            if (segments == null)
                return;
            if (segmentLengths == null)
                return;
            if (sps == null)
                return;
            if (eps == null)
                return;
            MPanel panel = plate.Panel;
            if (panel == null)
                return;
            // The plate covers the curve-distance range from CurveDistance to the end curve
            // distance along its panel.
            double curveDistance = plate.CurveDistance;
            double endCurveDistance = plate.getEndCurveDistance();
            foreach (MSegment segment in panel.Segments)
            {
                // curLen gives each segment node's curve position along the panel, so segments and
                // plate share one scale.
                double spStart = panel.curLen(segment.StartNode);
                double epEnd = panel.curLen(segment.EndNode);
                // For instance, a segment at 0–5000 and a plate at 2000–8000, with
                // GetOverlapLength reporting 3000, store a length of 3.0.
                double overlap = FEMCommands_Parent.GetOverlapLength(spStart, epEnd, curveDistance, endCurveDistance);
                if (overlap > 0.0)
                {
                    segments.Add(segment);
                    segmentLengths.Add(overlap / 1000.0);
                    Vector spPoint = new Vector();
                    // A segment that starts at or before the plate's start is clipped to the
                    // plate's start point. Otherwise the segment's own start node is used.
                    if (spStart <= curveDistance)
                    {
                        MPoint sp = new MPoint();
                        plate.getStartPoint(ref sp);
                        spPoint.init(0.0, sp.Y / 1000.0, sp.Z / 1000.0);
                    }
                    else
                        spPoint.init(0.0, segment.StartNode.Y / 1000.0, segment.StartNode.Z / 1000.0);
                    sps.Add(spPoint);
                    Vector epPoint = new Vector();
                    // A segment that ends at or after the plate's end is clipped to the plate's
                    // end point. Otherwise the segment's end node is used. In the example above,
                    // 5000 < 8000, so the segment end node is kept.
                    if (epEnd >= endCurveDistance)
                    {
                        MPoint ep = new MPoint();
                        plate.getEndPoint(ref ep);
                        epPoint.init(0.0, ep.Y / 1000.0, ep.Z / 1000.0);
                    }
                    else
                        epPoint.init(0.0, segment.EndNode.Y / 1000.0, segment.EndNode.Z / 1000.0);
                    eps.Add(epPoint);
                }
            }
        }

        /// <summary>
        /// Groups plates by their full ID, keeping input order within each group. Plates without an
        /// ID are grouped under the empty string. A null list gives an empty dictionary.
        /// </summary>
        public static Dictionary<string, List<PlatesType>> CreateDictionaryId(List<PlatesType> plates)
        {
            Dictionary<string, List<PlatesType>> dictionaryId = new Dictionary<string, List<PlatesType>>();
            if (plates == null)
                return dictionaryId;
            foreach (PlatesType plate in plates)
            {
                string platePolyName = GetXMLPlateID(plate);
                List<PlatesType> platesInGroup = null;
                // The first plate with an ID creates its group. Later plates with the same ID are
                // appended to it.
                if (dictionaryId.TryGetValue(platePolyName, out platesInGroup))
                    platesInGroup.Add(plate);
                else
                {
                    platesInGroup = new List<PlatesType>();
                    platesInGroup.Add(plate);
                    dictionaryId.Add(platePolyName, platesInGroup);
                }
            }
            return dictionaryId;
        }

        /// <summary>
        /// Returns the plate's stored outline vertices in stored order, converted to global
        /// coordinates. It expects a non-null plate with at least one Points entry.
        /// </summary>
        public List<Vector> GetPlateEdgePolygon(PlatesType xmlPlate)
        {
            List<Vector> vertices = new List<Vector>();
            PointsType poly = xmlPlate.Points.First;
            // Without a point list, an empty vertex list is returned.
            if (( poly == null ) || ( poly.Point == null ))
                return vertices;
            for (int i = 0; i < poly.Point.Count; i++)
            {
                PointType point = poly.Point.At(i);
                Vector vertice = new Vector();
                vertice.x = xXMLtoGLOBAL(point.X.Value);
                vertice.y = yXMLtoGLOBAL(point.Y.Value);
                vertice.z = zXMLtoGLOBAL(point.Z.Value);
                vertices.Add(vertice);
            }
            return vertices;
        }
    }
}
