/*
 * Converts loads held in ship (CSIS) coordinates and rule units into entries of the GRAPI XML
 * model. It covers point, line, surface pressure, surface traction and heavy-equipment loads, and
 * also logs them, looks up CSIS loading conditions and interpolates pressures from a grid. Loads
 * are first collected in _pointLoads, _lineLoads and _surfaceLoads; the CreateXML methods then
 * append them to the load condition held in _xmlCurrentLC, so that field must be set before they
 * are called. Point and line loads outside the XML model bounding box, widened by a tolerance, are
 * dropped. LogPointLoads reorders _pointLoads in place, so it changes the order in which later
 * exports write them. A position-keyed dictionary caches load points, and the CSIS dataset lookups
 * skip deleted and detached rows.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System;
using System.Data;
using System.Globalization;

using GRAPI;

using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.ProfileLibrary;

namespace GALDALOR.ShipRules.Common
{
    public partial class FEMCommands_LoadConditions : FEMCommands_Parent
    {
        #region Point loads

        /// <summary>
        /// Writes one XML PointLoad into the current load condition for each collected point load
        /// inside the model box. Does nothing if there are no loads or no current load condition.
        /// </summary>
        protected void CreateXMLPointLoads()
        {
            if (_pointLoads == null)
            {
                return;
            }

            if (_xmlCurrentLC == null)
            {
                return;
            }

            // The box is filled by GetXMLModelBoundingBox once per call and shared by every load
            // in the loop, so it must reflect the final XML model before this runs.
            Vector modelMin = new Vector();
            Vector modelMax = new Vector();
            GetXMLModelBoundingBox(modelMin, modelMax);

            // Loop through all the point loads

            foreach (PointLoad pointLoad in _pointLoads)
            {
                // Get the CSIS position of the point load
                Vector csisPos = pointLoad.GetPosition();

                // Check if the point is inside the model bounding box
                if (csisPos.isInsideBoundingBox(modelMin, modelMax, PointLoadPosTolerance))
                {
                    // Transform CSIS to GRAPI position and convert to XML units

                    double x = xGLOBALtoXML(csisPos.x);
                    double y = yGLOBALtoXML(csisPos.y);
                    double z = zGLOBALtoXML(csisPos.z);

                    // Transform CSIS to GRAPI values and convert to XML units

                    Vector force = pointLoad.GetForce();

                    // Force and moment components use the rule-to-XML force and moment
                    // conversions, with no coordinate shift. Only the position goes through the
                    // GLOBAL-to-XML conversions.
                    double fx = forceRULEtoXML(force.x);
                    double fy = forceRULEtoXML(force.y);
                    double fz = forceRULEtoXML(force.z);

                    Vector moment = pointLoad.GetMoment();

                    double mx = momentRULEtoXML(moment.x);
                    double my = momentRULEtoXML(moment.y);
                    double mz = momentRULEtoXML(moment.z);

                    // Create point load

                    PointLoadType xmlPointLoad = _xmlCurrentLC.PointLoad.Append();

                    // Each exported load gets exactly one Position child, followed by its three
                    // force and three moment components.
                    PointType xmlPointLoadPos = xmlPointLoad.Position.Append();

                    xmlPointLoadPos.X.Value = x;
                    xmlPointLoadPos.Y.Value = y;
                    xmlPointLoadPos.Z.Value = z;

                    xmlPointLoad.FX.Value = fx;
                    xmlPointLoad.FY.Value = fy;
                    xmlPointLoad.FZ.Value = fz;

                    xmlPointLoad.MX.Value = mx;
                    xmlPointLoad.MY.Value = my;
                    xmlPointLoad.MZ.Value = mz;
                }
            }
        }

        /// <summary>
        /// Sorts _pointLoads in place, then writes a table to the log: a header, one row per load,
        /// and a totals row. The flags decide whether force and moment columns appear and whether
        /// they are summed.
        /// </summary>
        protected void LogPointLoads(string header, bool incForces = true, bool incMoments = true)
        {
            if (_pointLoads == null)
            {
                return;
            }

            // An empty list writes nothing, not even the header line.
            if (_pointLoads.Count <= 0)
            {
                return;
            }

            // Sort list by increasing x, then increasing y positions

            double sortTol = PointLoadPosTolerance / 2;

            // Exchange sort: each pair (i1, i2) with i2 after i1 is compared, and the pair is
            // swapped when the later load should come first. Positions count as equal on an axis
            // when they differ by less than sortTol.
            for (int i1 = 0; i1 < (_pointLoads.Count - 1); i1++)
            {
                for (int i2 = (i1 + 1); i2 < _pointLoads.Count; i2++)
                {
                    PointLoad pointLoad1 = _pointLoads[i1];
                    PointLoad pointLoad2 = _pointLoads[i2];

                    Vector pos1 = pointLoad1.GetPosition();
                    Vector pos2 = pointLoad2.GetPosition();

                    bool swapThem = false;

                    // Example with PointLoadPosTolerance 0.01, so sortTol is 0.005. Two loads at x
                    // 1.000 and x 1.003 count as the same x and are ordered by y, then by z. Loads
                    // at x 1.000 and x 1.010 are ordered by x alone.
                    if (Math.Abs(pos2.x - pos1.x) < sortTol)
                    {
                        if (Math.Abs(pos2.y - pos1.y) < sortTol)
                        {
                            if (pos2.z < pos1.z)
                            {
                                swapThem = true;
                            }
                        }
                        else
                        {
                            if (pos2.y < pos1.y)
                            {
                                swapThem = true;
                            }
                        }
                    }
                    else
                    {
                        if (pos2.x < pos1.x)
                        {
                            swapThem = true;
                        }
                    }

                    // The swap writes back into _pointLoads, so the new order outlives this method
                    // and affects any later export or log of the same list.
                    if (swapThem)
                    {
                        _pointLoads[i1] = pointLoad2;
                        _pointLoads[i2] = pointLoad1;
                    }
                }
            }

            // Log point loads

            LogFileNewLine(1);
            LogFileText(header);

            string line = "";

            // Every column is 10 characters wide and right-aligned, so headers and values line up.
            line += "x".PadLeft(10);
            line += "y".PadLeft(10);
            line += "z".PadLeft(10);

            if (incForces)
            {
                line += "Fx".PadLeft(10);
                line += "Fy".PadLeft(10);
                line += "Fz".PadLeft(10);
            }

            if (incMoments)
            {
                line += "Mx".PadLeft(10);
                line += "My".PadLeft(10);
                line += "Mz".PadLeft(10);
            }

            LogFileText(line);

            // The totals start at zero and are only added to in the blocks guarded by incForces
            // and incMoments, so a column left out also stays out of the totals.
            Vector forceTotal = new Vector();
            Vector momentTotal = new Vector();

            foreach (PointLoad pointLoad in _pointLoads)
            {
                line = "";

                Vector pos = pointLoad.GetPosition();

                // Positions are scaled by 1000 and rounded to whole numbers with halves going away
                // from zero. For example, 12.3456 becomes 12346 and -0.0005 becomes -1.
                pos.x = Math.Round(pos.x * 1000, 0, MidpointRounding.AwayFromZero);
                pos.y = Math.Round(pos.y * 1000, 0, MidpointRounding.AwayFromZero);
                pos.z = Math.Round(pos.z * 1000, 0, MidpointRounding.AwayFromZero);

                line += pos.x.ToString(CultureInfo.InvariantCulture).PadLeft(10);
                line += pos.y.ToString(CultureInfo.InvariantCulture).PadLeft(10);
                line += pos.z.ToString(CultureInfo.InvariantCulture).PadLeft(10);

                if (incForces)
                {
                    Vector force = pointLoad.GetForce();
                    forceTotal.add(force);

                    double fx = Math.Round(force.x, 1, MidpointRounding.AwayFromZero);
                    double fy = Math.Round(force.y, 1, MidpointRounding.AwayFromZero);
                    double fz = Math.Round(force.z, 1, MidpointRounding.AwayFromZero);

                    // Forces and moments are shown with one decimal. "F01" formatting uses the
                    // current culture, unlike the invariant-culture position and total columns.
                    line += fx.ToString("F01").PadLeft(10);
                    line += fy.ToString("F01").PadLeft(10);
                    line += fz.ToString("F01").PadLeft(10);
                }

                if (incMoments)
                {
                    Vector moment = pointLoad.GetMoment();
                    momentTotal.add(moment);

                    double mx = Math.Round(moment.x, 1, MidpointRounding.AwayFromZero);
                    double my = Math.Round(moment.y, 1, MidpointRounding.AwayFromZero);
                    double mz = Math.Round(moment.z, 1, MidpointRounding.AwayFromZero);

                    line += mx.ToString("F01").PadLeft(10);
                    line += my.ToString("F01").PadLeft(10);
                    line += mz.ToString("F01").PadLeft(10);
                }

                LogFileText(line);
            }

            line = "";

            // The totals row puts "Total" in the x column and leaves the y and z columns blank, so
            // the sums line up under the force and moment headers.
            line += "Total".PadLeft(10);
            line += "".PadLeft(10);
            line += "".PadLeft(10);

            if (incForces)
            {
                // Totals are rounded to whole numbers away from zero; for example, a summed Fx of
                // 1234.5 prints as 1235.
                double fx = Math.Round(forceTotal.x, 0, MidpointRounding.AwayFromZero);
                double fy = Math.Round(forceTotal.y, 0, MidpointRounding.AwayFromZero);
                double fz = Math.Round(forceTotal.z, 0, MidpointRounding.AwayFromZero);

                line += fx.ToString(CultureInfo.InvariantCulture).PadLeft(10);
                line += fy.ToString(CultureInfo.InvariantCulture).PadLeft(10);
                line += fz.ToString(CultureInfo.InvariantCulture).PadLeft(10);
            }

            if (incMoments)
            {
                double mx = Math.Round(momentTotal.x, 0, MidpointRounding.AwayFromZero);
                double my = Math.Round(momentTotal.y, 0, MidpointRounding.AwayFromZero);
                double mz = Math.Round(momentTotal.z, 0, MidpointRounding.AwayFromZero);

                line += mx.ToString(CultureInfo.InvariantCulture).PadLeft(10);
                line += my.ToString(CultureInfo.InvariantCulture).PadLeft(10);
                line += mz.ToString(CultureInfo.InvariantCulture).PadLeft(10);
            }

            LogFileText(line);
        }

        // Used to determine if point loads are close enough to include
        public double PointLoadPosTolerance
        {
            // The same tolerance widens the model box in CreateXMLPointLoads and, halved, sets the
            // equality band used when LogPointLoads sorts.
            get
            {
                return _pointLoadPosTolerance;
            }
            set
            {
                _pointLoadPosTolerance = value;
            }
        }

        /*
         * Copy heavy unit loading information to Xml
         */
        protected void CopyHeavyUnitLoadsToXml()
        {
            // Works only when the GRAPI root has at least one System2 entry, and then only on the
            // first. A missing CSIS ship or load-object table leaves the XML untouched apart from
            // the load-conditions node created below.
            if (_GRAPIRoot != null && _GRAPIRoot.System2 != null && _GRAPIRoot.System2.Count > 0)
            {
                SystemType xmlSystem = _GRAPIRoot.System2.First;

                // Makes sure a LoadConditions node exists, so At(0) below always returns one.
                if (xmlSystem.LoadConditions.Count < 1)
                {
                    xmlSystem.LoadConditions.Append();            
                }
                LoadConditionsType xmlLoadConditions = xmlSystem.LoadConditions.At(0);

                List<PlatesType> xmlPlates = new List<PlatesType>();
                List<BeamsType> xmlStiffeners = new List<BeamsType>();

                // Collects all XML plates and stiffeners once. They are passed to every
                // heavy-equipment save so support points can be searched on them.
                PlateCmd.GetXMLPlatesAll(xmlPlates);
                StiffCmd.GetXMLStiffenersAll(xmlStiffeners);

                bool bCreateStiffSection = false;
                double maxLengthMass = 0;

                // Save loading information from Heavy Equipment objects
                if (ShipHM != null && ShipHM.CsisShip != null && ShipHM.CsisShip.CompAndLoads.DataSet.CLoadObjectTable != null)
                {
                    CompAndLoadsDS.CLoadObjectDataTable csisLoadObjects = ShipHM.CsisShip.CompAndLoads.DataSet.CLoadObjectTable;
                    List<BeamsType> xmlCreatedStiffeners = new List<BeamsType>();
                    foreach (BeamsType xmlStiffenerBeam in xmlStiffeners)
                    {
                        // Stiffeners whose BeamID contains "StiffBeam" are counted as beams
                        // created in an earlier run. Only these are passed on as already-created
                        // stiffeners.
                        if (xmlStiffenerBeam.BeamID.Exists() && xmlStiffenerBeam.BeamID.Value.Contains("StiffBeam"))
                            xmlCreatedStiffeners.Add(xmlStiffenerBeam);
                    }
                    // Numbering of new stiffener beams continues after the existing ones; with 3
                    // existing "StiffBeam" beams, the next one is number 4.
                    HeavyEquipmentLoad.NextStiffBeamNumber = xmlCreatedStiffeners.Count + 1;

                    foreach (DataRow csisLoadObjectRow in csisLoadObjects.Select())
                    {
                        CompAndLoadsDS.CLoadObject csisLoadObject = (CompAndLoadsDS.CLoadObject)csisLoadObjectRow;

                        // Both ref values build up over all load objects. Once any call sets
                        // bCreateStiffSection it stays true, and maxLengthMass carries the value
                        // returned through the ref across calls.
                        HeavyEquipmentLoad.SaveToNearestXmlStructureSupportPoints(
                            xmlLoadConditions, this, _csisLoadConditionIDs, csisLoadObject, xmlPlates, xmlStiffeners, xmlCreatedStiffeners, xmlSystem, ref bCreateStiffSection, ref maxLengthMass);
                    }

                    // The shared material and section are created only once, after every load
                    // object is processed, and only if some call asked for created stiffeners.
                    if (bCreateStiffSection)
                    {
                        CreateMaterialIfNotFound("StiffBeamMat", xmlSystem);
                        CreateStiffSectionIfNotFound("StiffBeamProp", maxLengthMass, xmlSystem);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a linear isotropic material with the given name to the first Materials node, unless
        /// one with that name already exists. A Materials node is created first when none exists.
        /// </summary>
        private void CreateMaterialIfNotFound(string materialReference, SystemType xmlSystem)
        {
            if (xmlSystem.Materials.Count <= 0)
            {
                xmlSystem.Materials.Append();
            }

            // Only LinearIsotropic entries are matched by name; materials of other kinds never
            // stop a new one from being added.
            for (int mat = 0; mat < xmlSystem.Materials.First.Material.Count; mat++)
            {
                MaterialType xmlMaterial = xmlSystem.Materials.First.Material.At(mat);
                if (xmlMaterial.LinearIsotropic.Exists &&
                    xmlMaterial.LinearIsotropic.First.Name.Value == materialReference)
                {
                    return;
                }
            }

            // Young's modulus goes through the pressure conversion. Density is zero, so beams
            // given this material add no mass of their own.
            LinearIsotropicType xmlNewMaterial = xmlSystem.Materials.First.Material.Append().LinearIsotropic.Append();
            xmlNewMaterial.Name.Value = materialReference;
            xmlNewMaterial.Youngs_Modulus.Value = pressureRULEtoXML(210e6);
            xmlNewMaterial.Density2.Value = 0;
            xmlNewMaterial.Poissons_Ratio.Value = 0.3;
            xmlNewMaterial.Damping.Value = 0.01;
            xmlNewMaterial.Thermal_Expansion.Value = 1.0e-3;
        }

        /// <summary>
        /// Adds a general profile section with the given name to the first Sections node, unless
        /// one with that name already exists. Its properties are scaled from maxLengthMass.
        /// </summary>
        private void CreateStiffSectionIfNotFound(string sectionReference, double maxLengthMass, SystemType xmlSystem)
        {
            if (xmlSystem.Sections.Count <= 0)
            {
                xmlSystem.Sections.Append();
            }

            for (int sec = 0; sec < xmlSystem.Sections.First.Section.Count; sec++)
            {
                SectionType xmlSection = xmlSystem.Sections.First.Section.At(sec);
                if (xmlSection.GeneralSection.Exists &&
                    xmlSection.GeneralSection.First.GeneralProfile.Exists &&
                    xmlSection.GeneralSection.First.GeneralProfile.First.Name.Value == sectionReference)
                {
                    return;
                }
            }

		    // Scale section
		    double scaleFactor = 0.01;
		    // Scale factor by maxLengthMass: above 10000 gives 10, above 1000 gives 1, above 100
		    // gives 0.1, and anything else gives 0.01. For example, 2500 gives 1.0, so Area2 is 1
		    // × factorToXML², and 50 gives 0.01.
		    if (maxLengthMass > 10000)
			    scaleFactor = 10.0;
		    else if (maxLengthMass > 1000)
			    scaleFactor = 1.0;
		    else if (maxLengthMass > 100)
			    scaleFactor = 0.1;

    	    GeneralProfileType xmlNewSection = xmlSystem.Sections.First.Section.Append().GeneralSection.Append().GeneralProfile.Append();
    	    // factorToXML converts one rule length unit into XML units. Each property is raised to
    	    // the power of its dimension: area and shear areas squared, section moduli and the sy,
    	    // sz values cubed, and second moments to the fourth power.
    	    double factorToXML = lengthRULEtoXML(1);
	        xmlNewSection.Name.Value = sectionReference;
	        xmlNewSection.Area2.Value = 1 * scaleFactor * factorToXML * factorToXML;
	        xmlNewSection.Ix.Value = 0.01 * scaleFactor * Math.Pow(factorToXML, 4);
	        xmlNewSection.Iy.Value = 0.01 * scaleFactor * Math.Pow(factorToXML, 4);
	        xmlNewSection.Iz.Value = 0.01 * scaleFactor * Math.Pow(factorToXML, 4);
	        xmlNewSection.Iyz.Value = 0;
	        xmlNewSection.Shary.Value = 0.05 * scaleFactor * Math.Pow(factorToXML, 2);
	        xmlNewSection.Sharz.Value = 0.05 * scaleFactor * Math.Pow(factorToXML, 2);
	        xmlNewSection.Wxmin.Value = 0.01 * scaleFactor * Math.Pow(factorToXML, 3);
	        xmlNewSection.Wymin.Value = 0.01 * scaleFactor * Math.Pow(factorToXML, 3);
	        xmlNewSection.Wzmin.Value = 0.01 * scaleFactor * Math.Pow(factorToXML, 3);
	        xmlNewSection.Shceny.Value = 0;
	        xmlNewSection.Shcenz.Value = 0;
	        xmlNewSection.sy.Value = 0.01 * scaleFactor * Math.Pow(factorToXML, 3);
	        xmlNewSection.sz.Value = 0.01 * scaleFactor * Math.Pow(factorToXML, 3);
        }

        #endregion


        #region Line loads

        /// <summary>
        /// Null loads are ignored. The list is created on first use, so _lineLoads stays null until
        /// a load is added.
        /// </summary>
        protected void AddLineLoad(LineLoad lineLoad)
        {
            if (lineLoad == null)
            {
                return;
            }

            if (_lineLoads == null)
            {
                _lineLoads = new List<LineLoad>();
            }

            _lineLoads.Add(lineLoad);
        }

        /// <summary>
        /// Returns the first stored line load whose end points match sp and ep within
        /// _lineLoadPosTolerance, as judged by hasSameEndPoints. Returns null for a null point, no
        /// list or no match.
        /// </summary>
        protected LineLoad GetLineLoad(Vector sp, Vector ep)
        {
			if(sp == null)
			{
			    return null;
			}
			
			if(ep == null)
			{
			    return null;
			}

            if (_lineLoads == null)
            {
                return null;
            }

            LineLoad lineLoadFound = null;

            // The loop condition ends the search at the first match, so with duplicates the
            // earliest-added load wins.
            for (int i = 0; i < _lineLoads.Count && lineLoadFound == null; i++)
            {
                LineLoad lineLoad = _lineLoads[i];

                if (lineLoad.hasSameEndPoints(sp, ep, _lineLoadPosTolerance))
                {
                    lineLoadFound = lineLoad;
                }
            }

            return lineLoadFound;
        }

        /// <summary>
        /// Convenience overload that builds the two end vectors from coordinates and defers to the
        /// vector version.
        /// </summary>
        protected LineLoad GetLineLoad(double spx, double spy, double spz, double epx, double epy, double epz)
        {
            Vector sp = new Vector(spx, spy, spz);
            Vector ep = new Vector(epx, epy, epz);

            return GetLineLoad(sp, ep);
        }


        /// <summary>
        /// Empties the list but keeps the same list object; a list that was never created stays
        /// null.
        /// </summary>
        protected void ClearLineLoads()
        {
            if (_lineLoads == null)
            {
                return;
            }

            _lineLoads.Clear();
        }


        /// <summary>
        /// Writes one XML LineLoad per collected line load into the current load condition. Does
        /// nothing without loads or a current load condition.
        /// </summary>
        protected void CreateXMLLineLoads()
        {
            if (_lineLoads == null)
            {
                return;
            }

            if (_xmlCurrentLC == null)
            {
                return;
            }

            Vector modelMin = new Vector();
            Vector modelMax = new Vector();
            GetXMLModelBoundingBox(modelMin, modelMax);

            // Loop through all the line loads

            foreach (LineLoad lineLoad in _lineLoads)
            {
                // Get the CSIS position of the line load
                Vector csisPosSP = lineLoad.GetSP();
                // A line load is exported only if both end points pass the box test below. A load
                // with one end outside is dropped whole, not clipped.
                Vector csisPosEP = lineLoad.GetEP();

                // Check if the point is inside the model bounding box
                if (csisPosSP.isInsideBoundingBox(modelMin, modelMax, LineLoadPosTolerance) 
                    && csisPosEP.isInsideBoundingBox(modelMin, modelMax, LineLoadPosTolerance))
                {
                    // Transform CSIS to GRAPI position and convert to XML units

                    double spx = xGLOBALtoXML(csisPosSP.x);
                    double spy = yGLOBALtoXML(csisPosSP.y);
                    double spz = zGLOBALtoXML(csisPosSP.z);
                    double epx = xGLOBALtoXML(csisPosEP.x);
                    double epy = yGLOBALtoXML(csisPosEP.y);
                    double epz = zGLOBALtoXML(csisPosEP.z);

                    // Transform CSIS to GRAPI intensity and convert to XML units

                    Vector intensity = lineLoad.GetIntensity();

                    // Each intensity component is converted separately with
                    // springStiffnessRULEtoXML before being written as px, py and pz.
                    double fx = springStiffnessRULEtoXML(intensity.x);
                    double fy = springStiffnessRULEtoXML(intensity.y);
                    double fz = springStiffnessRULEtoXML(intensity.z);

                    // Create line load

                    LineLoadType xmlLineLoad = _xmlCurrentLC.LineLoad.Append();

		            // Each exported load gets exactly one start point and one end point, already
		            // in XML coordinates.
		            PointType xmlLineLoadSP = xmlLineLoad.StartPoint.Append();
		            PointType xmlLineLoadEP = xmlLineLoad.EndPoint.Append();

		            xmlLineLoadSP.X.Value = spx;
		            xmlLineLoadSP.Y.Value = spy;
		            xmlLineLoadSP.Z.Value = spz;
		            xmlLineLoadEP.X.Value = epx;
		            xmlLineLoadEP.Y.Value = epy;
		            xmlLineLoadEP.Z.Value = epz;
		            xmlLineLoad.px.Value = fx;
		            xmlLineLoad.py.Value = fy;
		            xmlLineLoad.pz.Value = fz;
                }
            }
        }

        // Used to determine if line loads are close enough to include
        public double LineLoadPosTolerance
        {
            // Widens the model box when line-load end points are tested in CreateXMLLineLoads.
            get
            {
                return _lineLoadPosTolerance;
            }
            set
            {
                _lineLoadPosTolerance = value;
            }
        }


        /// <summary>
        /// Joins pairs of line loads with nearly equal intensity and the same direction that share
        /// an end point, extending the first load and removing the second. The list is changed in
        /// place.
        /// </summary>
        protected static void MergeLineLoads(List<LineLoad> lineLoads, double intensityTol)
        {
            if (lineLoads == null)
            {
                return;
            }

            for (int i1 = 0; i1 < (lineLoads.Count - 1); i1++)
            {
                for (int i2 = (i1 + 1); i2 < lineLoads.Count; i2++)
                {
                    LineLoad lineLoad1 = lineLoads[i1];
                    LineLoad lineLoad2 = lineLoads[i2];

                    Vector intensity1 = lineLoad1.GetIntensity();
                    Vector intensity2 = lineLoad2.GetIntensity();

                    // Intensities are compared as vectors; two loads only qualify when the
                    // distance between their intensity vectors is below intensityTol.
                    if (intensity1.distance(intensity2) < intensityTol)
                    {
                        // Find angle between line loads

                        Vector dir1 = Vector.sub(lineLoad1.GetSP(), lineLoad1.GetEP());
                        Vector dir2 = Vector.sub(lineLoad2.GetSP(), lineLoad2.GetEP());

                        // Angles above 90 are capped at 90, so any pair not within 0.01 of
                        // parallel fails the merge test below.
                        double ang = dir1.angle(dir2);
                        if (ang > 90.0)
                        {
                            ang = 90.0;
                        }

                        if (ang < 0.01)
                        {
                            // Determine if can merge two line loads

                            bool merge = false;

                            // In each case the shared end of lineLoad1, matched within 0.0001, is
                            // moved to the opposite end of lineLoad2. For example, if lineLoad1
                            // ends where lineLoad2 starts, lineLoad1's end moves to lineLoad2's
                            // end.
                            if (lineLoad1.GetSP().distance(lineLoad2.GetSP()) < 0.0001)
                            {
                                lineLoad1.SetSP(lineLoad2.GetEP());
                                merge = true;
                            }
                            else if (lineLoad1.GetSP().distance(lineLoad2.GetEP()) < 0.0001)
                            {
                                lineLoad1.SetSP(lineLoad2.GetSP());
                                merge = true;
                            }
                            else if (lineLoad1.GetEP().distance(lineLoad2.GetSP()) < 0.0001)
                            {
                                lineLoad1.SetEP(lineLoad2.GetEP());
                                merge = true;
                            }
                            else if (lineLoad1.GetEP().distance(lineLoad2.GetEP()) < 0.0001)
                            {
                                lineLoad1.SetEP(lineLoad2.GetSP());
                                merge = true;
                            }

                            // After removal the inner index steps back, so the load that shifted
                            // into slot i2 is still compared with the now-extended lineLoad1.
                            if (merge)
                            {
                                // Remove line load at i2

                                lineLoads.RemoveAt(i2);
                                i2--;
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Surface loads

        /// <summary>
        /// Null loads are ignored, and the list is created on first use, as for line loads.
        /// </summary>
        protected void AddSurfaceLoad(SurfaceLoad surfaceLoad)
        {
            if (surfaceLoad == null)
            {
                return;
            }

            if (_surfaceLoads == null)
            {
                _surfaceLoads = new List<SurfaceLoad>();
            }

            _surfaceLoads.Add(surfaceLoad);
        }


        /// <summary>
        /// Empties the list but keeps the same list object; a list never created stays null.
        /// </summary>
        protected void ClearSurfaceLoads()
        {
            if (_surfaceLoads == null)
            {
                return;
            }

            _surfaceLoads.Clear();
        }


        /// <summary>
        /// Writes one SurfacePressureLoad per surface load. Unlike point and line loads, nothing is
        /// filtered by the model bounding box.
        /// </summary>
        protected void CreateXMLSurfaceLoads()
        {
            if (_surfaceLoads == null)
            {
                return;
            }

            if (_xmlCurrentLC == null)
            {
                return;
            }

            foreach (SurfaceLoad surfaceLoad in _surfaceLoads)
            {
                SurfacePressureLoadType xmlSurfaceLoad = _xmlCurrentLC.SurfacePressureLoad.Append();

                PolygonType xmlPolygon = xmlSurfaceLoad.Polygon.Append();

                // One polygon point is written per pressure point, in list order, each carrying
                // its own converted pressure.
                foreach (PressurePoint pressurePoint in surfaceLoad.ApplicationAreaPolygon)
                {
                    PolygonPointType xmlPoint = xmlPolygon.PolygonPoint.Append();

                    xmlPoint.X.Value = xGLOBALtoXML(pressurePoint.Position.x);
                    xmlPoint.Y.Value = yGLOBALtoXML(pressurePoint.Position.y);
                    xmlPoint.Z.Value = zGLOBALtoXML(pressurePoint.Position.z);
                    xmlPoint.p.Value = pressureRULEtoXML(pressurePoint.Pressure);
                }

                // The plate IDs are copied as given into a single Plates node per load; an empty
                // ID list gives an empty Plates node.
                PlatesType2 xmlPlates = xmlSurfaceLoad.Plates.Append();

                foreach (string plateId in surfaceLoad.PlateIDs)
                {
                    xmlPlates.Plate.Append().PlateId.Value = plateId;
                }
            }
        }


        /// <summary>
        /// Writes the same polygons and plates as CreateXMLSurfaceLoads, but as SurfaceTractionLoad
        /// entries carrying each point's Traction value in place of its Pressure.
        /// </summary>
        protected void CreateXMLSurfaceTransverseTractionLoads()
        {
            if (_surfaceLoads == null)
            {
                return;
            }

            if (_xmlCurrentLC == null)
            {
                return;
            }

            foreach (SurfaceLoad surfaceLoad in _surfaceLoads)
            {
                SurfaceTractionLoadType xmlSurfaceLoad = _xmlCurrentLC.SurfaceTractionLoad.Append();

                PolygonType2 xmlPolygon = xmlSurfaceLoad.Polygon.Append();

                foreach (PressurePoint pressurePoint in surfaceLoad.ApplicationAreaPolygon)
                {
                    PolygonPointType2 xmlPoint = xmlPolygon.PolygonPoint.Append();

                    xmlPoint.X.Value = xGLOBALtoXML(pressurePoint.Position.x);
                    xmlPoint.Y.Value = yGLOBALtoXML(pressurePoint.Position.y);
                    xmlPoint.Z.Value = zGLOBALtoXML(pressurePoint.Position.z);
                    // The traction value is converted with the same pressure conversion as
                    // ordinary pressure.
                    xmlPoint.p.Value = pressureRULEtoXML(pressurePoint.Traction);
                }

                PlatesType3 xmlPlates = xmlSurfaceLoad.Plates.Append();

                foreach (string plateId in surfaceLoad.PlateIDs)
                {
                    xmlPlates.Plate.Append().PlateId.Value = plateId;
                }

                // Specify the direction of the traction
                LoadDirectionType xmlLoadDirection = xmlSurfaceLoad.LoadDirection.Append();


                // The load direction is fixed for every traction load as the vector from (0,0,0)
                // to (0,1,0), that is along the XML y axis, whatever the polygon's orientation.
                PointType xmlFirstDirPoint = xmlLoadDirection.FirstPoint.Append();
                xmlFirstDirPoint.X.Value = 0.0;
                xmlFirstDirPoint.Y.Value = 0.0;
                xmlFirstDirPoint.Z.Value = 0.0;

                PointType xmlSecondDirPoint = xmlLoadDirection.SecondPoint.Append();
                xmlSecondDirPoint.X.Value = 0.0;
                xmlSecondDirPoint.Y.Value = 1.0;
                xmlSecondDirPoint.Z.Value = 0.0;

            }
        }

        // Log summed surface loads to log file for verification
        protected void LogSurfaceLoads()
        {
            // Check no surface loads
            if (_surfaceLoads == null || _surfaceLoads.Count <= 0)
            {
                return;
            }

            // Output results to a log file
            LogFileNewLine(1);

            // Logs every polygon point of every surface load, with a blank line after each load's
            // points. Positions are scaled by 1000 and rounded to whole numbers; pressure and
            // traction are rounded to two decimals.
            LogFileText("Applied surface loads (polygon + pressure):", 1);

            string line = "";

            line += "x [mm]".PadLeft(10);
            line += "y [mm]".PadLeft(10);
            line += "z [mm]".PadLeft(10);
            line += "p [kN/m^2]".PadLeft(13);
            line += "py [kN/m^2]".PadLeft(13);

            LogFileText(line);

            foreach (SurfaceLoad surfaceLoad in _surfaceLoads)
            {
                foreach (PressurePoint pressurePoint in surfaceLoad.ApplicationAreaPolygon)
                {
                    line = "";
                    Vector position = pressurePoint.Position;
                    double x = Math.Round(position.x * 1000.0, 0, MidpointRounding.AwayFromZero);
                    double y = Math.Round(position.y * 1000.0, 0, MidpointRounding.AwayFromZero);
                    double z = Math.Round(position.z * 1000.0, 0, MidpointRounding.AwayFromZero);
                    double p = Math.Round(pressurePoint.Pressure, 2, MidpointRounding.AwayFromZero);
                    double py = Math.Round(pressurePoint.Traction, 2, MidpointRounding.AwayFromZero);
                    line += x.ToString(CultureInfo.InvariantCulture).PadLeft(10);
                    line += y.ToString(CultureInfo.InvariantCulture).PadLeft(10);
                    line += z.ToString(CultureInfo.InvariantCulture).PadLeft(10);
                    line += p.ToString(CultureInfo.InvariantCulture).PadLeft(13);
                    // The traction column is only added when the rounded traction is non-zero, so
                    // rows without traction have one column fewer.
                    if (Math.Abs(py) > 0)
                    {
                        line += py.ToString(CultureInfo.InvariantCulture).PadLeft(13);
                    }
                    LogFileText(line);
                }

                LogFileNewLine(1);
            }

        }

        #endregion Surface loads


        #region Load Point Cache


        // Key to dictionary of cached load points - based on position with rounding
        private String GetCachedLoadPointKey(Vector loadPoint)
        {
            // Builds the dictionary key from the position scaled by 1000 and rounded away from
            // zero, so points within about half a thousandth of a unit share a key. A null
            // position gives an empty key.
            if (loadPoint == null)
            {
                return "";
            }

            // Example: (1.2345, -0.5, 0) becomes 1234.5, -500 and 0; rounding away from zero gives
            // the key "1235;-500;0".
            double x = Math.Round(loadPoint.x * 1000.0, 0, MidpointRounding.AwayFromZero);
            double y = Math.Round(loadPoint.y * 1000.0, 0, MidpointRounding.AwayFromZero);
            double z = Math.Round(loadPoint.z * 1000.0, 0, MidpointRounding.AwayFromZero);

            return x.ToString(CultureInfo.InvariantCulture) + ";" + y.ToString(CultureInfo.InvariantCulture) + ";" + z.ToString(CultureInfo.InvariantCulture);
        }

        // Add cached load point
        protected void AddCachedLoadPoint(Vector position, Vector loadPoint)
        {
            // Stores loadPoint under the key for position. The dictionary _cachedLoadPoints must
            // already exist, and null positions or load points are ignored.
            if (position == null)
            {
                return;
            }

            if (loadPoint == null)
            {
                return;
            }


            // Only the first load point for a key is kept; later positions that round to the same
            // key are ignored, which also keeps Dictionary.Add from throwing on a duplicate key.
            if (GetCachedLoadPoint(position) == null)
            {
                String key = GetCachedLoadPointKey(position);

                _cachedLoadPoints.Add(key, loadPoint);
            }
        }

        // Get cached load point
        protected Vector GetCachedLoadPoint(Vector position)
        {
            if (position == null)
            {
                return null;
            }

            String key = GetCachedLoadPointKey(position);
            Vector loadPoint;

            // TryGetValue leaves loadPoint null on a miss, so callers get null both for an unknown
            // position and for a null input.
            _cachedLoadPoints.TryGetValue(key, out loadPoint);

            return loadPoint;
        }



        /// <summary>
        /// Based on input, get CSIS loading condition.
        /// Can return null.
        /// </summary>
        /// <param name="Id">Id</param>
        public CompAndLoadsDS.CLoadCondition GetCSISLoadConditionById(String Id)
        {
            // Check data object
            if (_csisCompAndLoadsDS == null)
            {
                // Returns null when no CSIS components-and-loads dataset is loaded.
                return null;
            }

            // Search for load
            CompAndLoadsDS.CLoadCondition loadingCondition = null;

            // Scans rows in table order and stops at the first live row whose C_OID equals Id.
            // Rows with a null C_OID never match.
            for (int i = 0; i < _csisCompAndLoadsDS.CLoadConditionTable.Count && loadingCondition == null; i++)
            {
                CompAndLoadsDS.CLoadCondition item = _csisCompAndLoadsDS.CLoadConditionTable[i];

                // Ignore detached or deleted rows
                if (item != null && item.RowState != DataRowState.Deleted && item.RowState != DataRowState.Detached && !item.IsC_OIDNull() &&
                    item.C_OID == Id)
                {
                    loadingCondition = item;
                }
            }

            // Return found row
            return loadingCondition;
        }

        /// <summary>
        /// Based on input, get CSIS loading conditions of a specified loading condition type.
        /// The input list is cleared before loading conditions are added to it.
        /// </summary>
        /// <param name="lcType">The loading condition type</param>
        /// <param name="loadingConditions">List of CSIS loads</param>
        public void GetCSISLoadingConditionsByType(int lcType, List<CompAndLoadsDS.CLoadCondition> loadingConditions)
        {
            // Check inputs
            if (loadingConditions == null)
            {
                // Appends to the caller's list; rows already in the list are kept.
                return;
            }

            // Check data object
            if (_csisCompAndLoadsDS == null)
            {
                return;
            }

            // Get load of the loading condition type
            foreach (CompAndLoadsDS.CLoadCondition row in _csisCompAndLoadsDS.CLoadConditionTable)
            {
                // Only live rows with a type are considered. A row is also taken when the FE
                // analysis filter is empty, when the row has no analysis id, or when its id equals
                // FeAnalysisId, and then only if its type equals lcType.
                if (row.RowState != DataRowState.Detached && row.RowState != DataRowState.Deleted && !row.IsmTypeNull())
                {
                    // Check for FE analysis ID. If analysis Id is missing, add to all lists
                    if (String.IsNullOrEmpty(FeAnalysisId) || row.IsmFeAnalysisLoadIdNull() || row.mFeAnalysisLoadId == FeAnalysisId)
                    {
                        if (row.mType == lcType)
                        {
                            loadingConditions.Add(row);
                        }
                    }
                }
            }
        }

        /*
         * Standard load conditions
         * To be implemented in child classes
         */
        public virtual void GetCSISLoadingConditions(bool fatigue, List<CompAndLoadsDS.CLoadCondition> loadingConditions)
        {
            // The base version adds nothing, so the caller's list is unchanged unless a derived
            // class overrides it.
            return;
        }

        /*
         * Prescriptive load conditions
         * To be implemented in child classes
         */
        public virtual void GetCSISLoadingConditionsPrescr(bool fatigue, List<CompAndLoadsDS.CLoadCondition> loadingConditions)
        {
            // The base version adds nothing, as with GetCSISLoadingConditions.
            return;
        }

        /*
         * Perform trilinear interpolation to get the pressure at a specified position.
         * The values for calculation are from the discretized pressure pattern.
         * x, y and z refer to the local ship coordinate system.
         */
        public double InterpolatePressureFromGrid(List<double> xPos, List<double> yPos, List<double> zPos, List<double> pressure, 
                                                  Vector calcPos)
        {
            // Check input
            if (xPos == null || yPos == null || zPos == null ||
                pressure == null || calcPos == null)
            {
                // Null inputs give a pressure of zero rather than an error.
                return 0;
            }
            // The pressure list must hold one value per grid node; for example, 3 x, 2 y and 2 z
            // positions need exactly 12 pressures, otherwise zero is returned.
            if (xPos.Count * yPos.Count * zPos.Count != pressure.Count)
            {
                return 0;
            }

            // Determine values needed for calculation
            Vector corner1 = new Vector();
            Vector corner2 = new Vector();
            bool inGrid = false;
            // Finds the first cell, in x-then-y-then-z order, whose box contains calcPos. Each
            // loop condition stops before the next pass, so corner1 and corner2 keep the corners
            // of the cell found. An axis with fewer than two positions means no cell is tested.
            for (int x = 0; x < xPos.Count - 1 && !inGrid; x++)
            {
                for (int y = 0; y < yPos.Count - 1 && !inGrid; y++)
                {
                    for (int z = 0; z < zPos.Count - 1 && !inGrid; z++)
                    {
                        corner1.x = xPos[x];
                        corner1.y = yPos[y];
                        corner1.z = zPos[z];
                        corner2.x = xPos[x + 1];
                        corner2.y = yPos[y + 1];
                        corner2.z = zPos[z + 1];

                        inGrid = (IsInsideBoundingBox(corner1, corner2, calcPos));
                    }
                }
            }

            // A position outside every cell yields zero pressure, not an extrapolated value.
            if (!inGrid)
            {
                return 0;
            }

            // Get pressures from the 8 corners of the cell
            double p000 = GetPressureAtPoint(xPos, yPos, zPos, pressure, new Vector(corner1.x, corner1.y, corner1.z));
            // The lower-z face is combined first: two interpolations along x, then one along y
            // give p0.
            double p100 = GetPressureAtPoint(xPos, yPos, zPos, pressure, new Vector(corner2.x, corner1.y, corner1.z));
            double p010 = GetPressureAtPoint(xPos, yPos, zPos, pressure, new Vector(corner1.x, corner2.y, corner1.z));
            double p110 = GetPressureAtPoint(xPos, yPos, zPos, pressure, new Vector(corner2.x, corner2.y, corner1.z));

            // Perform interpolation between points in x direction
            double p00 = InterpolateValue(corner1.x, corner2.x, p000, p100, calcPos.x);
            double p10 = InterpolateValue(corner1.x, corner2.x, p010, p110, calcPos.x);

            // Perform interpolation between points in y direction
            double p0 = InterpolateValue(corner1.y, corner2.y, p00, p10, calcPos.y);

            // The upper-z face is combined the same way to give p1. The result is then
            // interpolated between p0 and p1 along z.
            double p001 = GetPressureAtPoint(xPos, yPos, zPos, pressure, new Vector(corner1.x, corner1.y, corner2.z));
            double p101 = GetPressureAtPoint(xPos, yPos, zPos, pressure, new Vector(corner2.x, corner1.y, corner2.z));
            double p011 = GetPressureAtPoint(xPos, yPos, zPos, pressure, new Vector(corner1.x, corner2.y, corner2.z));
            double p111 = GetPressureAtPoint(xPos, yPos, zPos, pressure, new Vector(corner2.x, corner2.y, corner2.z));

            // Perform interpolation between points in x direction
            double p01 = InterpolateValue(corner1.x, corner2.x, p001, p101, calcPos.x);
            double p11 = InterpolateValue(corner1.x, corner2.x, p011, p111, calcPos.x);

            // Perform interpolation between points in y direction
            double p1 = InterpolateValue(corner1.y, corner2.y, p01, p11, calcPos.y);

            // Perform interpolation between points in z direction
            return InterpolateValue(corner1.z, corner2.z, p0, p1, calcPos.z);
        }

        #endregion Load Point Cache
    }
}
