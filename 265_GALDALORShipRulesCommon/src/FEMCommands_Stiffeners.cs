/*
 * Reads and edits stiffener (beam) data held in a GRAPI XML model and derives geometry from it. It
 * also computes dimensions, areas, centroid offsets and neighbouring compartments for
 * cross-section stiffener objects (MStiffener). XML stiffeners are gathered from every compartment
 * plus the first System2 entry. The list methods append to a caller-supplied list and can filter
 * it by structure type or by a box. Geometry comes from each stiffener's bounding box and from the
 * two points of its unit normal vector, both converted to global coordinates, and end points and
 * web and flange angles are chosen from the box diagonals and the ±Z axes. Helper command objects
 * for compartments and cross sections are created lazily with this object as their parent, and the
 * static members need no instance state.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Obrezo.Hull.CrossSection;

// SECTION: USING_DIRECTIVES

////////////////////////////////////////////////////////////////////////////////

namespace GALDALOR.ShipRules.Common
{
    public class FEMCommands_Stiffeners : FEMCommands_Parent
    {
        // SECTION: CLASS_DATA

        private FEMCommands_Structures _structCmd;

        /// <summary>
        /// Created lazily by the compCmd property. It stays null until first read, and both
        /// constructors set it to null.
        /// </summary>
        private FEMCommands_Compartments _compCmd;

        /// <summary>
        /// Created lazily by the crossSecCmd property on first read, for example from
        /// IsStiffenerAboveDeck.
        /// </summary>
        private FEMCommands_CrossSections _crossSecCmd;

        ////////////////////////////////////////////////////////////////////////////

        /*
         * Constructors
         */
        public FEMCommands_Stiffeners(
            CsisShip csisShip
            )
            : base(csisShip)
        {
            // SECTION: CONSTRUCTOR

            _structCmd = null;
            _compCmd = null;
            _crossSecCmd = null;
        }

        /// <summary>
        /// Uses the CSIS ship of an existing command and passes that command to Initialize. The
        /// helper fields are cleared afterwards, so each helper is created later from this object
        /// rather than carried over.
        /// </summary>
        public FEMCommands_Stiffeners(
            FEMCommands_Parent command
            )
            : base(command.GetCSISShip())
        {
            // SECTION: CONSTRUCTOR

            Initialize(command);

            _structCmd = null;
            _compCmd = null;
            _crossSecCmd = null;
        }

        ////////////////////////////////////////////////////////////////////////////

        /*
         * Structures commands
         */
        private FEMCommands_Structures structCmd
        {
            // Creates the structures helper on first read with this object as its parent and
            // caches it. Assigning null makes the next read create a fresh one.
            get
            {
                if (_structCmd == null)
                {
                    _structCmd = new FEMCommands_Structures(this);
                }

                return _structCmd;
            } set => _structCmd = value; }

        ////////////////////////////////////////////////////////////////////////////

        /*
         * Compartment commands
         */
        private FEMCommands_Compartments compCmd
        {
            // Same lazy pattern: the compartments helper is built once from this object and reused
            // by later calls.
            get
                {
                    if (_compCmd == null)
                    {
                        _compCmd = new FEMCommands_Compartments(this);
                    }

                    return _compCmd;
                } set => _compCmd = value; }

        ////////////////////////////////////////////////////////////////////////////

        /*
         * CrossSections commands
         */
        private FEMCommands_CrossSections crossSecCmd
        {
            // Same lazy pattern for the cross-section helper, built once from this object and
            // reused.
            get
                {
                    if (_crossSecCmd == null)
                    {
                        _crossSecCmd = new FEMCommands_CrossSections(this);
                    }

                    return _crossSecCmd;
                } set => _crossSecCmd = value; }

        ////////////////////////////////////////////////////////////////////////////

        /*
         * XML Stiffeners commands
         */
        public void GetXMLStiffenersIncludedInCompartment(List<GRAPI.BeamsType> xmlStiffeners)
        {
            // Appends rather than clears, so the caller's list keeps its existing entries. Each
            // compartment returned by GetXMLCompartments adds its stiffeners in compartment order.
            // A null list is ignored.
            if (xmlStiffeners == null)
            {
                return;
            }

            List<GRAPI.CompartmentType> xmlComp = new List<GRAPI.CompartmentType>();

            compCmd.GetXMLCompartments(xmlComp);

            foreach (GRAPI.CompartmentType iter in xmlComp)
            {
                FEMCommands_Compartments.GetXMLCompartmentStiffeners(iter, xmlStiffeners);
            }
        }

        public void GetXMLStiffenersNotIncludedInCompartment(List<GRAPI.BeamsType> xmlStiffeners)
        {
            if (xmlStiffeners == null)
            {
                return;
            }

            // This function looks for stiffeners that don't belong to the CompartmentStiffeners (as they belong to the System tag)
            if (_GRAPIRoot == null)
            {
                return;
            }

            // Only the first System2 entry is read, and its Beams are appended by index in
            // document order. A missing root, system entry or Beams element leaves the list
            // unchanged.
            if (_GRAPIRoot.System2 != null)
            {
                if (_GRAPIRoot.System2.Count > 0)
                {
                    GRAPI.SystemType xmlSystem = _GRAPIRoot.System2.First;
                    if (xmlSystem != null)
                    {
                        if (xmlSystem.Beams != null)
                        {
                            int nbrStiffs = xmlSystem.Beams.Count;
                            for (int i = 0; i < nbrStiffs; i++)
                            {
                                xmlStiffeners.Add(xmlSystem.Beams.At(i));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Compartment stiffeners come first, then the system stiffeners, all appended after
        /// whatever the list already holds.
        /// </summary>
        public void GetXMLStiffenersAll(List<GRAPI.BeamsType> xmlStiffeners)
        {
            if (xmlStiffeners == null)
            {
                return;
            }

            GetXMLStiffenersIncludedInCompartment(xmlStiffeners);
            GetXMLStiffenersNotIncludedInCompartment(xmlStiffeners);
        }

        /// <summary>
        /// Builds the full list afresh and keeps only stiffeners whose structure type equals
        /// structureType. A missing type reads as 0, so asking for 0 also returns untyped
        /// stiffeners.
        /// </summary>
        public void GetXMLStiffenersAll(int structureType, List<GRAPI.BeamsType> xmlStiffeners)
        {
            if (xmlStiffeners == null)
            {
                return;
            }

            List<GRAPI.BeamsType> xmlListAll = new List<GRAPI.BeamsType>();
            GetXMLStiffenersAll(xmlListAll);

            foreach (GRAPI.BeamsType iter in xmlListAll)
            {
                if (GetXMLStiffenerStructureType(iter) == structureType)
                {
                    xmlStiffeners.Add(iter);
                }
            }
        }

        /// <summary>
        /// Keeps stiffeners whose bounding box lies entirely within the given box, bounds
        /// inclusive. Each call rebuilds the full stiffener list, so repeated queries repeat that
        /// whole scan.
        /// </summary>
        public void GetXMLStiffenersInsideBox(Vector pmin, Vector pmax, List<GRAPI.BeamsType> xmlStiffeners)
        {
            if (pmin == null)
            {
                return;
            }

            if (pmax == null)
            {
                return;
            }

            if (xmlStiffeners == null)
            {
                return;
            }

            List<GRAPI.BeamsType> xmlListAll = new List<GRAPI.BeamsType>();
            GetXMLStiffenersAll(xmlListAll);

            foreach (GRAPI.BeamsType iter in xmlListAll)
            {
                if (IsXMLStiffenerInsideBox(iter, pmin, pmax))
                {
                    xmlStiffeners.Add(iter);
                }
            }
        }

        /// <summary>
        /// Same scan as GetXMLStiffenersInsideBox but with the looser per-axis test, so stiffeners
        /// crossing the box boundary are also returned.
        /// </summary>
        public void GetXMLStiffenersInsideOrPartlyInsideBox(Vector pmin, Vector pmax, List<GRAPI.BeamsType> xmlStiffeners)
        {
            if (pmin == null)
            {
                return;
            }

            if (pmax == null)
            {
                return;
            }

            if (xmlStiffeners == null)
            {
                return;
            }

            List<GRAPI.BeamsType> xmlListAll = new List<GRAPI.BeamsType>();
            GetXMLStiffenersAll(xmlListAll);

            foreach (GRAPI.BeamsType iter in xmlListAll)
            {
                if (IsXMLStiffenerInsideOrPartlyInsideBox(iter, pmin, pmax))
                {
                    xmlStiffeners.Add(iter);
                }
            }
        }

        /// <summary>
        /// Returns the BeamID value, or the initial value of stiffId when the stiffener, its BeamID
        /// element or its value is absent.
        /// </summary>
        public static string GetXMLStiffenerID(GRAPI.BeamsType xmlStiffener)
        {
            String stiffId = "";
            if (xmlStiffener == null)
            {
                return stiffId;
            }

            if (xmlStiffener.BeamID != null)
            {
                if (xmlStiffener.BeamID.Exists())
                {
                    stiffId = xmlStiffener.BeamID.Value;
                }
            }

            return stiffId;
        }

        /// <summary>
        /// Reads the first BoundingBox entry and converts its Pmax and Pmin corners through the
        /// XML-to-global helpers. It then re-sorts each axis with Min and Max, so the outputs are
        /// ordered even if the stored corners are swapped. A missing corner contributes zeros, and
        /// with no bounding box all six outputs are written as 0. Example: converted Pmax (5, 2, 1)
        /// and Pmin (3, 4, 0) give min (3, 2, 0) and max (5, 4, 1).
        /// </summary>
        public void GetXMLStiffenerBoundingBox(
            GRAPI.BeamsType xmlStiffener,
            ref double xmin,
            ref double ymin,
            ref double zmin,
            ref double xmax,
            ref double ymax,
            ref double zmax
            )
        {
            if (xmlStiffener == null)
            {
                return;
            }

            double tmpX1 = 0.0;
            double tmpY1 = 0.0;
            double tmpZ1 = 0.0;
            double tmpX2 = 0.0;
            double tmpY2 = 0.0;
            double tmpZ2 = 0.0;

            if (xmlStiffener.BoundingBox != null)
            {
                if (xmlStiffener.BoundingBox.Count > 0)
                {
                    GRAPI.BoundingBoxType xmlBBox = xmlStiffener.BoundingBox.First;

                    if (xmlBBox.Pmax != null)
                    {
                        if (xmlBBox.Pmax.Count > 0)
                        {
                            GRAPI.PointType xmlMaxPoint = xmlBBox.Pmax.First;
                            // Pmax fills the tmp*1 slots and Pmin the tmp*2 slots; the Min/Max
                            // step below makes that slot order irrelevant.
                            tmpX1 = xXMLtoGLOBAL(xmlMaxPoint.X.Value);
                            tmpY1 = yXMLtoGLOBAL(xmlMaxPoint.Y.Value);
                            tmpZ1 = zXMLtoGLOBAL(xmlMaxPoint.Z.Value);
                        }
                    }

                    if (xmlBBox.Pmin != null)
                    {
                        if (xmlBBox.Pmin.Count > 0)
                        {
                            GRAPI.PointType xmlMinPoint = xmlBBox.Pmin.First;
                            tmpX2 = xXMLtoGLOBAL(xmlMinPoint.X.Value);
                            tmpY2 = yXMLtoGLOBAL(xmlMinPoint.Y.Value);
                            tmpZ2 = zXMLtoGLOBAL(xmlMinPoint.Z.Value);
                        }
                    }
                }
            }

            xmin = Math.Min(tmpX1, tmpX2);
            ymin = Math.Min(tmpY1, tmpY2);
            zmin = Math.Min(tmpZ1, tmpZ2);
            xmax = Math.Max(tmpX1, tmpX2);
            ymax = Math.Max(tmpY1, tmpY2);
            zmax = Math.Max(tmpZ1, tmpZ2);
        }

        /// <summary>
        /// Writes straight into the x, y and z fields of the two caller vectors, so the caller
        /// supplies the storage. A null vector means nothing is written.
        /// </summary>
        public void GetXMLStiffenerBoundingBox(GRAPI.BeamsType xmlStiffener, Vector pmin, Vector pmax)
        {
            if (xmlStiffener == null)
            {
                return;
            }

            if (pmin == null || pmax == null)
            {
                return;
            }

            GetXMLStiffenerBoundingBox(
                xmlStiffener,
                ref pmin.x,
                ref pmin.y,
                ref pmin.z,
                ref pmax.x,
                ref pmax.y,
                ref pmax.z
                );
        }

        /// <summary>
        /// Start point of the stored unit normal, converted to global coordinates. The ref outputs
        /// keep their incoming values when any element on the path is missing.
        /// </summary>
        public void GetXMLStiffenerNormalVectorSP(
            GRAPI.BeamsType xmlStiffener,
            ref double x,
            ref double y,
            ref double z
            )
        {
            if (xmlStiffener == null)
            {
                return;
            }

            if (xmlStiffener.UnitNormalVector != null)
            {
                if (xmlStiffener.UnitNormalVector.Count > 0)
                {
                    GRAPI.UnitVector2Type xmlVector = xmlStiffener.UnitNormalVector.First;

                    if (xmlVector != null)
                    {
                        if (xmlVector.StartPoint != null)
                        {
                            if (xmlVector.StartPoint.Count > 0)
                            {
                                GRAPI.PointType xmlPt = xmlVector.StartPoint.First;

                                if (xmlPt != null)
                                {
                                    x = xXMLtoGLOBAL(xmlPt.X.Value);
                                    y = yXMLtoGLOBAL(xmlPt.Y.Value);
                                    z = zXMLtoGLOBAL(xmlPt.Z.Value);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the ref version in a new Vector. Returns null only for a null stiffener; otherwise
        /// the vector stays as constructed when the normal data is missing.
        /// </summary>
        public Vector GetXMLStiffenerNormalVectorSP(GRAPI.BeamsType xmlStiffener)
        {
            if (xmlStiffener == null)
            {
                return null;
            }

            Vector vect = new Vector();

            GetXMLStiffenerNormalVectorSP(xmlStiffener, ref vect.x, ref vect.y, ref vect.z);

            return vect;
        }

        /// <summary>
        /// Mirror of the start-point reader, taking the EndPoint of the first UnitNormalVector. The
        /// outputs are untouched when data is missing.
        /// </summary>
        public void GetXMLStiffenerNormalVectorEP(
            GRAPI.BeamsType xmlStiffener,
            ref double x,
            ref double y,
            ref double z
            )
        {
            if (xmlStiffener == null)
            {
                return;
            }

            if (xmlStiffener.UnitNormalVector != null)
            {
                if (xmlStiffener.UnitNormalVector.Count > 0)
                {
                    GRAPI.UnitVector2Type xmlVector = xmlStiffener.UnitNormalVector.First;

                    if (xmlVector != null)
                    {
                        if (xmlVector.EndPoint != null)
                        {
                            if (xmlVector.EndPoint.Count > 0)
                            {
                                GRAPI.PointType xmlPt = xmlVector.EndPoint.First;

                                if (xmlPt != null)
                                {
                                    x = xXMLtoGLOBAL(xmlPt.X.Value);
                                    y = yXMLtoGLOBAL(xmlPt.Y.Value);
                                    z = zXMLtoGLOBAL(xmlPt.Z.Value);
                                }
                            }
                        }
                    }
                }
            }
        }

        public Vector GetXMLStiffenerNormalVectorEP(GRAPI.BeamsType xmlStiffener)
        {
            if (xmlStiffener == null)
            {
                return null;
            }

            Vector vect = new Vector();

            GetXMLStiffenerNormalVectorEP(xmlStiffener, ref vect.x, ref vect.y, ref vect.z);

            return vect;
        }

        /// <summary>
        /// Rebuilds the normal direction as end point minus start point and then normalises it, so
        /// it points from the stored start toward the stored end. The 0.1 step in
        /// IsStiffenerAboveDeck scales this unit length.
        /// </summary>
        public Vector GetXMLStiffenerNormalVector(GRAPI.BeamsType xmlStiffener)
        {
            if (xmlStiffener == null)
            {
                return null;
            }

            Vector vectSP = GetXMLStiffenerNormalVectorSP(xmlStiffener);
            Vector vectEP = GetXMLStiffenerNormalVectorEP(xmlStiffener);
            Vector vect = Vector.sub(vectEP, vectSP);
            vect.unit();

            return vect;
        }

        /// <summary>
        /// Returns the angle between the normal and whichever of +Z or -Z lies on the same side as
        /// the normal's z component; a z of exactly 0 takes -Z. If Vector.angle returns degrees, as
        /// the comparisons with 90 elsewhere here assume, the result lies between 0 and 90.
        /// Example: normal (0, 0.6, -0.8) picks -Z and gives about 36.87. A zero-length normal
        /// returns 0.
        /// </summary>
        public double GetXMLStiffenerAlphaFlange(GRAPI.BeamsType xmlStiffener)
        {
            if (xmlStiffener == null)
            {
                return 0.0;
            }

            double alpha = 0.0;

            Vector vectNormal = GetXMLStiffenerNormalVector(xmlStiffener);
            if (vectNormal != null)
            {
                if (vectNormal.length() > 0.0)
                {
                    Vector vectZ = new Vector();
                    if (vectNormal.z > 0.0)
                    {
                        vectZ.init(0.0, 0.0, 1.0);
                    }
                    else
                    {
                        vectZ.init(0.0, 0.0, -1.0);
                    }

                    alpha = vectZ.angle(vectNormal);
                }
            }

            return alpha;
        }

        /// <summary>
        /// Estimates the web direction from the bounding box. Of the box's four space diagonals,
        /// the one most nearly perpendicular to the normal becomes the connection direction, and
        /// its cross product with the normal gives a vector across the web. The result is the angle
        /// between that vector and +Z or -Z, whichever its z component points toward.
        /// </summary>
        public double GetXMLStiffenerAlphaWeb(GRAPI.BeamsType xmlStiffener)
        {
            if (xmlStiffener == null)
            {
                return 0.0;
            }

            Vector vectPmin = new Vector();
            Vector vectPmax = new Vector();
            GetXMLStiffenerBoundingBox(xmlStiffener, vectPmin, vectPmax);
            Vector vectN = GetXMLStiffenerNormalVector(xmlStiffener);
            Vector vectConnection = new Vector();

            // First, we get plane
            List<Vector> posListPlane = new List<Vector>();
            // These are the four corners of the bottom face (z = pmin.z). Each is paired by index
            // with the diagonally opposite top-face corner in posListOtherPlane, so each pair
            // spans one space diagonal of the box.
            posListPlane.Add(new Vector(vectPmin.x, vectPmin.y, vectPmin.z));
            posListPlane.Add(new Vector(vectPmin.x, vectPmax.y, vectPmin.z));
            posListPlane.Add(new Vector(vectPmax.x, vectPmax.y, vectPmin.z));
            posListPlane.Add(new Vector(vectPmax.x, vectPmin.y, vectPmin.z));
            List<Vector> posListOtherPlane = new List<Vector>();
            posListOtherPlane.Add(new Vector(vectPmax.x, vectPmax.y, vectPmax.z));
            posListOtherPlane.Add(new Vector(vectPmax.x, vectPmin.y, vectPmax.z));
            posListOtherPlane.Add(new Vector(vectPmin.x, vectPmin.y, vectPmax.z));
            posListOtherPlane.Add(new Vector(vectPmin.x, vectPmax.y, vectPmax.z));

            // Now find the most perpendicular
            double diffAngDeviationFromPerpendicular = 90.0;
            // Starts from a deviation of 90 and uses strict less-than. So the first diagonal wins
            // ties, a diagonal exactly parallel to the normal is never chosen, and if none
            // qualifies vectConnection keeps its constructed value.
            for (int i = 0; i < posListPlane.Count; i++)
            {
                Vector vectSP = posListPlane[i];
                Vector vectEP = posListOtherPlane[i];
                Vector vectCurrent = Vector.sub(vectEP, vectSP);
                double tmpAngle = vectCurrent.angle(vectN);
                if (Math.Abs(tmpAngle - 90.0) < diffAngDeviationFromPerpendicular)
                {
                    diffAngDeviationFromPerpendicular = Math.Abs(tmpAngle - 90.0);
                    vectConnection.copy(vectCurrent);
                }
            }

            // Taken across the chosen diagonal and the normal. The ±Z choice below keeps the
            // reported angle on the side of its z component, with a z of exactly 0 taking -Z.
            Vector vectNY = Vector.cross(vectConnection, vectN);

            Vector vectZ = new Vector();
            if (vectNY.z > 0.0)
            {
                vectZ.init(0.0, 0.0, 1.0);
            }
            else
            {
                vectZ.init(0.0, 0.0, -1.0);
            }

            return vectZ.angle(vectNY);
        }

        /// <summary>
        /// Converts the rule-side length with lengthRULEtoXML before storing it. Nothing is written
        /// when the CorrosionAddition element object is null.
        /// </summary>
        public void SetXMLStiffenerCorrosionAddition(GRAPI.BeamsType xmlStiffener, double corrosionAddition)
        {
            if (xmlStiffener == null)
            {
                return;
            }

            corrosionAddition = lengthRULEtoXML(corrosionAddition);

            if (xmlStiffener.CorrosionAddition != null)
            {
                xmlStiffener.CorrosionAddition.Value = corrosionAddition;
            }
        }

        /// <summary>
        /// Returns 0 when the value is absent; otherwise returns the stored value converted with
        /// lengthXMLtoRULE.
        /// </summary>
        public double GetXMLStiffenerCorrosionAddition(GRAPI.BeamsType xmlStiffener)
        {
            if (xmlStiffener == null)
            {
                return 0.0;
            }

            double corrosionAddition = 0.0;
            if (xmlStiffener.CorrosionAddition != null)
            {
                if (xmlStiffener.CorrosionAddition.Exists())
                {
                    corrosionAddition = lengthXMLtoRULE(xmlStiffener.CorrosionAddition.Value);
                }
            }

            return corrosionAddition;
        }

        /// <summary>
        /// Static, so it needs no ship context. The value is written only when the StructureType
        /// element object exists.
        /// </summary>
        public static void SetXMLStiffenerStructureType(GRAPI.BeamsType xmlStiffener, int structureType)
        {
            if (xmlStiffener == null)
            {
                return;
            }

            if (xmlStiffener.StructureType != null)
            {
                xmlStiffener.StructureType.Value = structureType;
            }
        }

        /// <summary>
        /// A missing type and a stored type of 0 both return 0, so callers cannot tell them apart.
        /// </summary>
        public static int GetXMLStiffenerStructureType(GRAPI.BeamsType xmlStiffener)
        {
            if (xmlStiffener == null)
            {
                return 0;
            }

            int structType = 0;

            if (xmlStiffener.StructureType != null)
            {
                if (xmlStiffener.StructureType.Exists())
                {
                    structType = xmlStiffener.StructureType.Value;
                }
            }

            return structType;
        }

        /// <summary>
        /// Any non-zero stored value counts as having a face plate, and absent values read as
        /// false.
        /// </summary>
        public static bool GetXMLStiffenerFacePlate(GRAPI.BeamsType xmlStiffener)
        {
            if (xmlStiffener == null)
            {
                return false;
            }

            bool facePlate = false;
            if (xmlStiffener.FacePlate != null)
            {
                if (xmlStiffener.FacePlate.Exists())
                {
                    facePlate = xmlStiffener.FacePlate.Value != 0;
                }
            }

            return facePlate;
        }

        /// <summary>
        /// Tests for full containment with inclusive bounds on all three axes. The stiffener box
        /// comes from GetXMLStiffenerBoundingBox, so a stiffener with no bounding-box data is
        /// tested as the single point (0, 0, 0).
        /// </summary>
        public bool IsXMLStiffenerInsideBox(GRAPI.BeamsType xmlStiffener, Vector pmin, Vector pmax)
        {
            if (xmlStiffener == null)
            {
                return false;
            }

            if (pmin == null)
            {
                return false;
            }

            if (pmax == null)
            {
                return false;
            }

            Vector vectPmin = new Vector();
            Vector vectPmax = new Vector();
            GetXMLStiffenerBoundingBox(xmlStiffener, vectPmin, vectPmax);

            bool x = vectPmin.x >= pmin.x && vectPmax.x <= pmax.x;
            bool y = vectPmin.y >= pmin.y && vectPmax.y <= pmax.y;
            bool z = vectPmin.z >= pmin.z && vectPmax.z <= pmax.z;

            return x && y && z;
        }

        /// <summary>
        /// Tests the axes in turn and returns false at the first axis that fails. On an axis where
        /// the stiffener's extent is below 1e-6 there is no length to overlap, so the flat
        /// coordinate must lie inside the box range, bounds inclusive. Every other axis needs
        /// GetOverlapLength of the two ranges to exceed 1e-6.
        /// </summary>
        public bool IsXMLStiffenerInsideOrPartlyInsideBox(GRAPI.BeamsType xmlStiffener, Vector pmin, Vector pmax)
        {
            if (xmlStiffener == null)
            {
                return false;
            }

            if (pmin == null)
            {
                return false;
            }

            if (pmax == null)
            {
                return false;
            }

            Vector vectPmin = new Vector();
            Vector vectPmax = new Vector();
            GetXMLStiffenerBoundingBox(xmlStiffener, vectPmin, vectPmax);

            bool x = false;
            // Example: a stiffener with z from 3.0 to 3.0 passes on z only if 3.0 lies between
            // pmin.z and pmax.z, either end included.
            if (vectPmax.x - vectPmin.x < 0.000001)
            {
                x = vectPmin.x >= pmin.x && vectPmax.x <= pmax.x;
            }
            else
            {
                x = GetOverlapLength(vectPmin.x, vectPmax.x, pmin.x, pmax.x) > 0.000001;
            }

            if (!x)
            {
                return false;
            }

            bool y = false;
            if (vectPmax.y - vectPmin.y < 0.000001)
            {
                y = vectPmin.y >= pmin.y && vectPmax.y <= pmax.y;
            }
            else
            {
                y = GetOverlapLength(vectPmin.y, vectPmax.y, pmin.y, pmax.y) > 0.000001;
            }

            if (!y)
            {
                return false;
            }

            bool z = false;
            if (vectPmax.z - vectPmin.z < 0.000001)
            {
                z = vectPmin.z >= pmin.z && vectPmax.z <= pmax.z;
            }
            else
            {
                z = GetOverlapLength(vectPmin.z, vectPmax.z, pmin.z, pmax.z) > 0.000001;
            }

            if (!z)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Picks one of the four space diagonals of the bounding box as the start and end points:
        /// the one whose angle to the normal is closest to 90. The start always takes the box's
        /// minimum z and the end its maximum z. Returns false, leaving sp and ep untouched, for a
        /// null argument or a degenerate box; otherwise returns true.
        /// </summary>
        public bool GetXMLStiffenerEndPoints(GRAPI.BeamsType xmlStiffener, Vector sp, Vector ep)
        {
            if (xmlStiffener == null)
            {
                return false;
            }

            if (sp == null)
            {
                return false;
            }

            if (ep == null)
            {
                return false;
            }

            Vector vectPmin = new Vector();
            Vector vectPmax = new Vector();
            GetXMLStiffenerBoundingBox(xmlStiffener, vectPmin, vectPmax);
            // A box collapsed to one point within 1e-6 offers no diagonal to choose, so the method
            // stops here.
            if (vectPmin.distance(vectPmax) < 0.000001)
            {
                return false;
            }

            Vector vectN = GetXMLStiffenerNormalVector(xmlStiffener);

            // 180 exceeds any deviation from 90 that an angle between 0 and 180 can have, so the
            // first diagonal is always accepted and sp and ep are always written on this path.
            // Later diagonals replace it only when strictly closer to perpendicular.
            double smallestDist = 180.0;
            for (int i = 0; i < 4; i++)
            {
                Vector vectSPtmp = new Vector();
                Vector vectEPtmp = new Vector();

                switch (i)
                {
                    case 0:
                        vectSPtmp.init(vectPmin.x, vectPmin.y, vectPmin.z);
                        vectEPtmp.init(vectPmax.x, vectPmax.y, vectPmax.z);
                        break;
                    case 1:
                        vectSPtmp.init(vectPmax.x, vectPmin.y, vectPmin.z);
                        vectEPtmp.init(vectPmin.x, vectPmax.y, vectPmax.z);
                        break;
                    case 2:
                        vectSPtmp.init(vectPmax.x, vectPmax.y, vectPmin.z);
                        vectEPtmp.init(vectPmin.x, vectPmin.y, vectPmax.z);
                        break;
                    case 3:
                        vectSPtmp.init(vectPmin.x, vectPmax.y, vectPmin.z);
                        vectEPtmp.init(vectPmax.x, vectPmin.y, vectPmax.z);
                        break;
                    default:
                        break;
                }

                // Deviation of this diagonal's angle to the normal from 90; a smaller value means
                // closer to perpendicular.
                double angle = Vector.sub(vectEPtmp, vectSPtmp).angle(vectN);
                double dist = Math.Abs(90 - angle);
                if (dist < smallestDist)
                {
                    smallestDist = dist;
                    sp.copy(vectSPtmp);
                    ep.copy(vectEPtmp);
                }
            }

            return true;
        }

        /// <summary>
        /// Outputs are the stored properties divided by 1000, the same scaling applied below to the
        /// library's millimetre flange values. When csStiffener or its Properties is null, the ref
        /// arguments keep their incoming values.
        /// </summary>
        public static void GetCSStiffenerDimensions(MStiffener csStiffener, ref double h, ref double tw, ref double bf, ref double tf)
        {
            if (csStiffener == null)
            {
                return;
            }

            if (csStiffener.Properties == null)
            {
                return;
            }

            h = csStiffener.Properties.h / 1000.0;
            tw = csStiffener.Properties.tw / 1000.0;
            bf = csStiffener.Properties.bf / 1000.0;
            tf = csStiffener.Properties.tf / 1000.0;

            // For StType 20 to 29 and 121, bf and tf are replaced by the equivalent flange width
            // and thickness that the profile library calculates, while h and tw keep their stored
            // values. The library receives the unscaled property values.
            if ((csStiffener.Properties.StType >= 20 && csStiffener.Properties.StType <= 29) ||
                (csStiffener.Properties.StType == 121))
            {
                long tempType = csStiffener.Properties.StType;
                GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileType profiledType = GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileTypeEnums.GetProfileTypeEnumFromIntegerValue(tempType, (GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileType)10);
                double h1 = csStiffener.Properties.h;
                double tw1 = csStiffener.Properties.tw;
                double bf1 = csStiffener.Properties.bf;
                double tf1 = csStiffener.Properties.tf;
                GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.StiffenerProfile profile = GALDALOR.Nauticus.Hull.ProfileLibrary.Library.GetProfile(
                new GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.IdentificationData(profiledType, csStiffener.Properties.RussianCode, h1, tw1, bf1, tf1)
                );
                double bfEq = profile.ResultsFromCalculation.EquivFlangeWidthInMillimeter;
                double tfEq = profile.ResultsFromCalculation.EquivFlangeThickInMillimeter;

                bf = bfEq / 1000.0;
                tf = tfEq / 1000.0;
            }
        }

        /// <summary>
        /// Takes the gross dimensions first, then passes this stiffener's corrosion addition at
        /// xPos together with tw and tf to CalculateNetScantling; h and bf stay gross. With no
        /// corrosion command the gross values are returned unchanged.
        /// </summary>
        public static void GetCSStiffenerDimensionsNet(MStiffener csStiffener, double xPos, FEMCommands_CorrosionAdditions corrAddCmd, ref double h, ref double tw, ref double bf, ref double tf)
        {
            if (csStiffener == null)
            {
                return;
            }

            GetCSStiffenerDimensions(csStiffener, ref h, ref tw, ref bf, ref tf);

            if (corrAddCmd != null)
            {
                double corrAdd = corrAddCmd.GetCrossSectionStiffenerCorrosionAddition(csStiffener, xPos);
                tw = corrAddCmd.CalculateNetScantling(tw, corrAdd);
                tf = corrAddCmd.CalculateNetScantling(tf, corrAdd);
            }
        }

        /// <summary>
        /// Returns a point in the cross-section plane with x fixed at 0 and Y and Z scaled by
        /// 1/1000 like the dimensions. A missing stiffener or position gives a freshly constructed
        /// Vector instead.
        /// </summary>
        public static Vector GetCSStiffenerPosition(MStiffener csStiffener)
        {
            if (csStiffener == null)
            {
                return new Vector();
            }

            if (csStiffener.Position == null)
            {
                return new Vector();
            }

            return new Vector(0.0, csStiffener.Position.Y / 1000.0, csStiffener.Position.Z / 1000.0);
        }

        /// <summary>
        /// Web thickness times the web height below the flange, plus flange width times flange
        /// thickness. Example: h 0.3, tw 0.012, bf 0.1 and tf 0.015 give 0.012 × 0.285 + 0.1 ×
        /// 0.015 = 0.00492. The equivalent flange values apply for the StType ranges handled in
        /// GetCSStiffenerDimensions.
        /// </summary>
        public static double GetCSStiffenerArea(MStiffener csStiffener)
        {
            if (csStiffener == null)
            {
                return 0.0;
            }

            double h = 0.0;
            double tw = 0.0;
            double bf = 0.0;
            double tf = 0.0;
            GetCSStiffenerDimensions(csStiffener, ref h, ref tw, ref bf, ref tf);

            return tw * (h - tf) + tf * bf;
        }

        /// <summary>
        /// Same formula on net dimensions, so only the web and flange thicknesses reflect the
        /// corrosion addition at xPos.
        /// </summary>
        public static double GetCSStiffenerAreaNet(MStiffener csStiffener, double xPos, FEMCommands_CorrosionAdditions corrAddCmd)
        {
            if (csStiffener == null)
            {
                return 0.0;
            }

            double h = 0.0;
            double tw = 0.0;
            double bf = 0.0;
            double tf = 0.0;
            GetCSStiffenerDimensionsNet(csStiffener, xPos, corrAddCmd, ref h, ref tw, ref bf, ref tf);

            return tw * (h - tf) + tf * bf;
        }

        /// <summary>
        /// Returns the area centroid as a vector measured from the web base: web area at half the
        /// web height plus flange area at flange mid-thickness, divided by the total area. With the
        /// numbers from GetCSStiffenerArea's example, (0.00342 × 0.1425 + 0.0015 × 0.2925) /
        /// 0.00492 ≈ 0.188.
        /// </summary>
        public static Vector GetCSStiffenerOffsetVector(MStiffener csStiffener)
        {
            if (csStiffener == null)
            {
                return new Vector();
            }

            if (csStiffener.Properties == null)
            {
                return new Vector();
            }

            double area = GetCSStiffenerArea(csStiffener);
            // Avoid division by zero...
            if (area <= 0.0)
            {
                return new Vector(0.0, 0.0, 0.0);
            }

            double h = 0.0;
            double tw = 0.0;
            double bf = 0.0;
            double tf = 0.0;
            GetCSStiffenerDimensions(csStiffener, ref h, ref tw, ref bf, ref tf);

            double offset = (tw * (h - tf) * (h - tf) / 2 + bf * tf * (h - tf / 2)) / area;

            // AngleWeb goes to Math.Cos and Math.Sin, so it is read in radians, measured in the
            // Y-Z plane from +Y. The unit direction is then scaled to the centroid distance.
            // Example: AngleWeb π/2 with offset 0.188 gives about (0, 0, 0.188).
            Vector vector = new Vector(0.0, Math.Cos(csStiffener.Properties.AngleWeb), Math.Sin(csStiffener.Properties.AngleWeb));
            vector.unit();
            vector.scale(offset);

            return vector;
        }

        /// <summary>
        /// Finds the panel segment holding the stiffener by comparing curve lengths along the
        /// panel. It returns the first segment whose start-to-end range, widened by 1e-6 at both
        /// ends, contains the stiffener's length. A stiffener exactly on a shared node therefore
        /// matches the earlier segment in list order. Returns null when the position, the panel or
        /// a matching segment is missing.
        /// </summary>
        public static MSegment GetCSStiffenerSegment(MStiffener stiffener)
        {
            if (stiffener == null)
            {
                return null;
            }

            if (stiffener.Position == null)
            {
                return null;
            }

            MPanel panel = stiffener.Panel;
            if (panel == null)
            {
                return null;
            }

            // Segment ends are measured with the same curLen call, so all three lengths share one
            // reference along the panel.
            double curLen2Stiff = panel.curLen(stiffener.Position);

            MSegment ret = null;
            for (int i = 0; i < stiffener.Panel.Segments.Count && ret == null; i++)
            {
                MSegment current = stiffener.Panel.Segments[i];
                double distSegmentStart = panel.curLen(current.StartNode);
                double distSegmentEnd = panel.curLen(current.EndNode);

                if (curLen2Stiff > (distSegmentStart - 0.000001) &&
                    curLen2Stiff < (distSegmentEnd + 0.000001))
                {
                    ret = current;
                }
            }

            return ret;
        }

        /// <summary>
        /// Decides which compartment lies on the stiffener's side of its plating and which lies
        /// opposite. The segment direction at xPos and the x axis give a normal to the segment, and
        /// the sign of its dot product with the centroid offset picks the right or left cell. Both
        /// outputs are untouched when no segment is found; otherwise both are overwritten, possibly
        /// with null.
        /// </summary>
        public static void GetCSStiffenerCompartments(MStiffener csStiffener, double xPos, ref MCompartment csComp, ref MCompartment csCompOtherSide)
        {
            if (csStiffener == null)
            {
                return;
            }

            MSegment currentSegment = GetCSStiffenerSegment(csStiffener);
            if (currentSegment == null)
            {
                return;
            }

            Vector vOffset = GetCSStiffenerOffsetVector(csStiffener);

            // Both ends get x = xPos, so the segment direction has no x component and stays within
            // the section plane.
            Vector segP1 = new Vector(xPos, 0.0, 0.0);
            FEMCommands_CrossSections.GetCrossSectionSegmentSP(currentSegment, ref segP1.y, ref segP1.z);
            Vector segP2 = new Vector(xPos, 0.0, 0.0);
            FEMCommands_CrossSections.GetCrossSectionSegmentEP(currentSegment, ref segP2.y, ref segP2.z);
            Vector segP = Vector.sub(segP2, segP1);
            segP.unit();

            Vector outterNormal = new Vector(1.0, 0.0, 0.0);
            Vector planeNormal = Vector.cross(segP, outterNormal);

            MCompartment compRight = null;
            if (currentSegment.RightCell != null)
            {
                if (currentSegment.RightCell.Compartment != null)
                {
                    compRight = currentSegment.RightCell.Compartment;
                }
            }

            MCompartment compLeft = null;
            if (currentSegment.LeftCell != null)
            {
                if (currentSegment.LeftCell.Compartment != null)
                {
                    compLeft = currentSegment.LeftCell.Compartment;
                }
            }

            // First assume that the stiffener is put on the port side
            if (planeNormal.dot(vOffset) > 0.0)
            {
                // A positive dot product means the offset points the way planeNormal does, which
                // maps to the right cell; zero or negative falls to the left cell.
                csComp = compRight;
                csCompOtherSide = compLeft;
            }
            else
            {
                csComp = compLeft;
                csCompOtherSide = compRight;
            }

            // Then, if Y is zero ... It belongs to both sides....
            if (csComp == null && Math.Abs(segP1.y) < 0.001 && Math.Abs(segP2.y) < 0.001)
            {
                // Segments with both ends within 0.001 of y = 0 get the missing side filled from
                // the other side. Example: a centreline segment with only a right cell returns
                // that compartment in both outputs.
                csComp = csCompOtherSide;
            }

            if (csCompOtherSide == null && Math.Abs(segP1.y) < 0.001 && Math.Abs(segP2.y) < 0.001)
            {
                csCompOtherSide = csComp;
            }
        }

        /// <summary>
        /// Compares the value GetXMLStiffenerStructureType returns, so structureType 0 also matches
        /// stiffeners with no stored type.
        /// </summary>
        public bool IsXMLStiffenerOfType(GRAPI.BeamsType xmlStiffener, int structureType)
        {
            if (xmlStiffener == null)
            {
                return false;
            }

            return (GetXMLStiffenerStructureType(xmlStiffener) == structureType);
        }

        /// <summary>
        /// Uses the start point of the stored normal as the stiffener's position and finds the
        /// cross section at its x, then that section's weather-deck height at its y. It tests a
        /// point 0.1 along the unit normal from there, and the stiffener counts as above deck only
        /// when that point is strictly higher. No cross section at x gives false.
        /// </summary>
        public bool IsStiffenerAboveDeck(GRAPI.BeamsType xmlStiffener)
        {
            if (xmlStiffener == null)
            {
                return false;
            }

            bool aboveDeck = false;

            Vector posSP = GetXMLStiffenerNormalVectorSP(xmlStiffener);
            Vector normVect = GetXMLStiffenerNormalVector(xmlStiffener);

            MCrossSection crossSec = crossSecCmd.GetCrossSectionAtX(posSP.x, null);

            if (crossSec != null)
            {
                double heightWD = crossSecCmd.GetCrossSectionWeatherDeckHeight(crossSec, posSP.y);

                if ((posSP.z + normVect.z * 0.1) > heightWD)
                {
                    aboveDeck = true;
                }
            }

            return aboveDeck;
        }

        /// <summary>
        /// Matches by reference on the underlying XML node, so two different BeamsType objects
        /// wrapping the same node count as present. Entries that are null or have no node are
        /// skipped, and the scan stops at the first match.
        /// </summary>
        public static bool isXMLStiffenerInArray(GRAPI.BeamsType xmlStiffener, List<GRAPI.BeamsType> array)
        {
            if (xmlStiffener == null)
            {
                return false;
            }

            if (xmlStiffener.Node == null)
            {
                return false;
            }

            if (array == null)
            {
                return false;
            }

            bool found = false;
            for (int i = 0; (i < array.Count && found == false); i++)
            {
                GRAPI.BeamsType element = array[i];
                if (element != null)
                {
                    if (element.Node != null)
                    {
                        // References are compared
                        found = (element.Node == xmlStiffener.Node);
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// Writes into the stiffener's XML node through AddZone under the CorrosionAdditionZones
        /// name. A stiffener without a node is left unchanged.
        /// </summary>
        public static void AddCorrosionAdditionZone(GRAPI.BeamsType xmlStiffener, Zone zone)
        {
            if (xmlStiffener == null)
            {
                return;
            }

            if (zone == null)
            {
                return;
            }

            System.Xml.XmlNode node = xmlStiffener.Node;

            if (node != null)
            {
                AddZone(node, "CorrosionAdditionZones", zone);
            }

        }

        /// <summary>
        /// Adds the zones one at a time in list order; null entries are passed on and ignored by
        /// the single-zone method.
        /// </summary>
        public static void AddCorrosionAdditionZones(GRAPI.BeamsType xmlStiffener, List<Zone> zones)
        {
            if (xmlStiffener == null)
            {
                return;
            }

            if (zones == null)
            {
                return;
            }

            for (int i = 0; i < zones.Count; i++)
            {
                AddCorrosionAdditionZone(xmlStiffener, zones[i]);
            }
        }

        /// <summary>
        /// Appends into the caller's list the zones stored under the same CorrosionAdditionZones
        /// name that the add and delete methods use.
        /// </summary>
        public static void GetCorrosionAdditionZones(GRAPI.BeamsType xmlStiffener, List<Zone> zones)
        {
            if (xmlStiffener == null)
            {
                return;
            }
            if (zones == null)
            {
                return;
            }

            System.Xml.XmlNode node = xmlStiffener.Node;

            if (node != null)
            {
                GetZones(node, "CorrosionAdditionZones", zones);
            }

        }

        /// <summary>
        /// Removes the zones under the CorrosionAdditionZones name through DeleteZones. Stiffeners
        /// without an XML node are ignored.
        /// </summary>
        public static void DeleteCorrosionAdditionZones(GRAPI.BeamsType xmlStiffener)
        {
            if (xmlStiffener == null)
            {
                return;
            }

            System.Xml.XmlNode node = xmlStiffener.Node;

            if (node != null)
            {
                DeleteZones(node, "CorrosionAdditionZones");
            }

        }

        /// <summary>
        /// Groups stiffeners by ID and keeps input order within each group. Stiffeners without an
        /// ID, and null entries, all land in the one group keyed by the value GetXMLStiffenerID
        /// returns for them. A null input gives an empty dictionary rather than null.
        /// </summary>
        public static Dictionary<string, List<GRAPI.BeamsType>> CreateDictionaryId(List<GRAPI.BeamsType> stiffeners)
        {
            Dictionary<string, List<GRAPI.BeamsType>> retDict = new Dictionary<string, List<GRAPI.BeamsType>>();

            if (stiffeners == null)
            {
                return retDict;
            }

            foreach (GRAPI.BeamsType iter in stiffeners)
            {
                string id = GetXMLStiffenerID(iter);

                List<GRAPI.BeamsType> arrayBeams = null;

                // TryGetValue fetches the existing group, so repeated IDs are appended to it. Add
                // runs only for the first stiffener with a given ID and so never meets a duplicate
                // key.
                if (retDict.TryGetValue(id, out arrayBeams))
                {
                    arrayBeams.Add(iter);
                }
                else
                {
                    arrayBeams = new List<GRAPI.BeamsType>();
                    arrayBeams.Add(iter);

                    retDict.Add(id, arrayBeams);
                }
            }

            return retDict;
        }
    }
}
