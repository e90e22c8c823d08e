/*
 * Turns one CSIS heavy-unit or equipment load object into XML point loads under its load
 * condition. For loads that are not equipment, it also adds stiff beams from the load point to
 * each support point. SaveToNearestXmlStructureSupportPoints is the entry point: it reads the
 * centre of gravity in millimetres and converts it to metres, takes the size and load condition
 * from the first point row, and drops loads whose condition is not selected. It then builds the
 * force from mass and the parsed acceleration (gravity included) and finds or creates the XML load
 * condition. Equipment loads are split into one, two or four foot loads; other loads get one
 * snapped point load plus deduplicated stiff beams. State shared across calls is the static beam
 * counter, the growing xmlStiffBeams list and the isAddingStiffBeams and maxLengthMass ref
 * outputs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Tri = GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using CsisModel = GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.ShipRules.Common
{
    public static class HeavyEquipmentLoad
    {
        /// <summary>
        /// Number appended to "StiffBeam" to form each new beam ID. It is raised only when a beam
        /// is actually appended, and since it is static it carries over between calls and is never
        /// reset in this class.
        /// </summary>
        public static int NextStiffBeamNumber;

        /// <summary>
        /// Looks for an XML load condition whose ID equals the CSIS load condition ID and returns
        /// the first match. If none matches, it appends a new one with draught 0 and a fixed
        /// description, so later calls with the same condition reuse it. Any exception shows a
        /// message box and is rethrown, so the caller's catch then shows a second message.
        /// </summary>
        private static GRAPI.LoadConditionType GetXmlLoadCond(GRAPI.LoadConditionsType lcs, CsisModel.CompAndLoadsDS.CLoadCondition loadCond)
        {
            try
            {
                string loadCaseID = FEMCommands_LoadConditions.GetCSISLoadConditionID(loadCond);
                foreach (GRAPI.LoadConditionType lc in lcs.LoadCondition)
                {
                    if (lc.LoadConditionID.Value == loadCaseID)
                    {
                        return lc;
                    }
                }
                GRAPI.LoadConditionType newLoadCond = lcs.LoadCondition.Append();
                newLoadCond.LoadConditionID.Value = loadCaseID;
                newLoadCond.LoadConditionName.Value = FEMCommands_Parent.GetValidGenieName(FEMCommands_LoadConditions.GetCSISLoadConditionName(loadCond));
                newLoadCond.Description.Value = "Heavy Unit or Equipment load";
                newLoadCond.Draught.Value = 0;
                return newLoadCond;
            }
            catch
            {
                MessageBox.Show("Error in GetXmlLoadCond for Heavy unit loads", "Unexpected Error");
                throw;
            }
        }

        /// <summary>
        /// A null load condition or one with no OID is never exported. Otherwise the OID must equal
        /// one of the selected IDs exactly; an empty selection list therefore exports nothing.
        /// </summary>
        private static bool IsLoadCaseSelectedForExport(CsisModel.CompAndLoadsDS.CLoadCondition loadCond, List<string> selectedLoadConditionIDs)
        {
            if (loadCond == null || loadCond.IsC_OIDNull()) return false;
            string loadCaseID = loadCond.C_OID;
            foreach (string selectedLoadCaseID in selectedLoadConditionIDs)
            {
                if (loadCaseID == selectedLoadCaseID) return true;
            }
            return false;
        }



        /// <summary>
        /// Classification rests only on a case-sensitive "Eq" substring in the name, so "Equipment"
        /// matches but "eq" does not. A null name counts as not equipment.
        /// </summary>
        private static bool IsEquipmentLoad(CsisModel.CompAndLoadsDS.CLoadObject loadObj)
        {
            if (loadObj == null || loadObj.IsmNameNull()) return false;

            if (loadObj.mName.Contains("Eq"))
                return true;

            return false;
        }

        /// <summary>
        /// Returns silently if lcs, loadObj or loadCondCommand is null. Any later exception is
        /// caught here and shown in a message box, and XML nodes appended before the failure remain
        /// in the document.
        /// </summary>
        public static void SaveToNearestXmlStructureSupportPoints(GRAPI.LoadConditionsType lcs,
                  FEMCommands_LoadConditions loadCondCommand,
                  List<string> selectedLoadConditionIDs,
                  CsisModel.CompAndLoadsDS.CLoadObject loadObj, 
                  List<GRAPI.PlatesType> xmlPlates,
                  List<GRAPI.BeamsType> xmlStiffeners,
                  List<GRAPI.BeamsType> xmlStiffBeams,
                  GRAPI.SystemType xmlSystem,
                  ref bool isAddingStiffBeams,
                  ref double maxLengthMass)
        {
            if (lcs == null) return;
            if (loadObj == null) return;
            if (loadCondCommand == null) return;
            try
            {
                double xCOG = 0.0;
                double yCOG = 0.0;
                double zCOG = 0.0;
                // A missing centre-of-gravity component defaults to 0 millimetres rather than
                // skipping the load.
                if (!loadObj.IsmXcogNull()) xCOG = loadObj.mXcog;
                if (!loadObj.IsmYcogNull()) yCOG = loadObj.mYcog;
                if (!loadObj.IsmZcogNull()) zCOG = loadObj.mZcog;

                // C.O.G in METER
                Tri.Vector P = new Tri.Vector(0.001 * xCOG, 0.001 * yCOG, 0.001 * zCOG);

                // 1: Size and load condition from the first point
                double xSize = 0.0;
                double ySize = 0.0;
                double zSize = 0.0;
                CsisModel.CompAndLoadsDS.CLoadCondition loadCond = null;
                // Point row 0 is read as the unit's dimensions, not as a location, and its first
                // point load supplies the load condition. With no rows or no point loads, loadCond
                // stays null and the selection check below returns early.
                CsisModel.CompAndLoadsDS.CPoint[] pointRows = loadObj.GetCPointRows();
                if (pointRows.Length > 0)
                {
                    CsisModel.CompAndLoadsDS.CPoint firstPoint = pointRows[0];
                    if (!firstPoint.IsmXPosNull()) xSize = firstPoint.mXPos;
                    if (!firstPoint.IsmYPosNull()) ySize = firstPoint.mYPos;
                    if (!firstPoint.IsmZPosNull()) zSize = firstPoint.mZPos;
                    CsisModel.CompAndLoadsDS.CPointLoad[] pointLoads = firstPoint.GetCPointLoadRows();
                    if (pointLoads.Length > 0) loadCond = pointLoads[0].CLoadCondition;
                }
                // Returning here, before GetXmlLoadCond, keeps unselected loads from creating
                // empty load conditions.
                if (!IsLoadCaseSelectedForExport(loadCond, selectedLoadConditionIDs)) return;

                // 3:Accelerations
                double mass = 0.0;
                Tri.Vector g = new Tri.Vector(0, 0, 0);
                if (!loadObj.IsmMassNull()) mass = loadObj.mMass;
                // Without an assembly ID, g stays zero, so the force is zero, because gravity is
                // added only inside ParseStoredAccelerationValues. A point load is still written
                // in that case.
                if (!loadObj.IsmAssemblyIdNull())
                {
                    string assemblyIDString = loadObj.mAssemblyId;
                    g = ParseStoredAccelerationValues(loadCondCommand, loadCond, P, assemblyIDString);
                }
                // Force opposes the acceleration: mass 1000 with g = (0, 0, 9.81) gives force (0,
                // 0, -9810).
                Tri.Vector force = new Tri.Vector(-mass * g.x, -mass * g.y, -mass * g.z);

                // 2: Loadcondition
                GRAPI.LoadConditionType xmlLoadCond = GetXmlLoadCond(lcs, loadCond);
                    
                if (IsEquipmentLoad(loadObj))
                {
                    // Dimensions from point row 0 are converted from millimetres to metres, like
                    // the centre of gravity.
                    Tri.Vector equipmentSize = new Tri.Vector(0.001 * xSize, 0.001 * ySize, 0.001 * zSize);   
                    var pnts = GetEquipmentPointAndLoads(P, equipmentSize, force);
                    foreach (var p in pnts)
                    {
                        bool isOnStiffener = false;
                        // Each foot position is snapped to a plate or stiffener within the
                        // tolerance, and the PointLoad is moved to the snapped point. Only the
                        // snapped position is written to XML.
                        double positionTolerance = loadCondCommand.PointLoadPosTolerance;

                        Tri.Vector posN = p.GetPosition();
                        Tri.Vector loadPos = loadCondCommand.GetLoadApplicationPoint(xmlPlates, xmlStiffeners, posN, positionTolerance, ref isOnStiffener);
                        p.SetPosition(loadPos);


                        GRAPI.PointLoadType xmlLoad = xmlLoadCond.PointLoad.Append();
                        GRAPI.PointType xmlPos = xmlLoad.Position.Append();
                        xmlPos.X.Value = loadCondCommand.xGLOBALtoXML(loadPos.x);
                        xmlPos.Y.Value = loadCondCommand.yGLOBALtoXML(loadPos.y);
                        xmlPos.Z.Value = loadCondCommand.zGLOBALtoXML(loadPos.z);

                        Tri.Vector frc = p.GetForce();
                        xmlLoad.FX.Value = loadCondCommand.forceRULEtoXML(frc.x);
                        xmlLoad.FY.Value = loadCondCommand.forceRULEtoXML(frc.y);
                        xmlLoad.FZ.Value = loadCondCommand.forceRULEtoXML(frc.z);

                        Tri.Vector mnt = p.GetMoment();
                        // Only non-zero moment components are written, so one- and two-foot loads
                        // may carry MX or MY while other components stay unset.
                        if (Math.Abs(mnt.x) > 0) xmlLoad.MX.Value = loadCondCommand.momentRULEtoXML(mnt.x);
                        if (Math.Abs(mnt.y) > 0) xmlLoad.MY.Value = loadCondCommand.momentRULEtoXML(mnt.y);
                        if (Math.Abs(mnt.z) > 0) xmlLoad.MZ.Value = loadCondCommand.momentRULEtoXML(mnt.z);
                    }
                }
                else
                {
                    // A non-equipment load becomes a single point load at the snapped centre of
                    // gravity, carrying the full force and no moment.
                    bool isOnStiffener = false;
                    double positionTolerance = loadCondCommand.PointLoadPosTolerance;
                    Tri.Vector loadPos = loadCondCommand.GetLoadApplicationPoint(xmlPlates, xmlStiffeners, P, positionTolerance, ref isOnStiffener);

                    GRAPI.PointLoadType xmlLoad = xmlLoadCond.PointLoad.Append();
                    GRAPI.PointType xmlPos = xmlLoad.Position.Append();
                    xmlPos.X.Value = loadCondCommand.xGLOBALtoXML(loadPos.x);
                    xmlPos.Y.Value = loadCondCommand.yGLOBALtoXML(loadPos.y);
                    xmlPos.Z.Value = loadCondCommand.zGLOBALtoXML(loadPos.z);
                    xmlLoad.FX.Value = loadCondCommand.forceRULEtoXML(force.x);
                    xmlLoad.FY.Value = loadCondCommand.forceRULEtoXML(force.y);
                    xmlLoad.FZ.Value = loadCondCommand.forceRULEtoXML(force.z);

                    // Add Support stiff beams - not for equipment 
                    if (loadObj.GetCPointRows().Length > 1 && !isOnStiffener)
                    {
                        // Stiff beams are added only when there is more than one point row and the
                        // load point did not snap onto a stiffener. Indexing starts at 1 because
                        // row 0 holds the dimensions.
                        for (int i = 1; i < loadObj.GetCPointRows().Length; i++)
                        {
                            double xsupp = 0.0;
                            double ysupp = 0.0;
                            double zsupp = 0.0;
                            var loadSupp = loadObj.GetCPointRows()[i];
                            if (!loadSupp.IsmXPosNull()) xsupp = 0.001 * loadObj.GetCPointRows()[i].mXPos;
                            if (!loadSupp.IsmYPosNull()) ysupp = 0.001 * loadObj.GetCPointRows()[i].mYPos;
                            if (!loadSupp.IsmZPosNull()) zsupp = 0.001 * loadObj.GetCPointRows()[i].mZPos;
                            Tri.Vector suppositionLoad = new Tri.Vector(xsupp, ysupp, zsupp);

                            bool isSuppsOnStiffener = false;
                            // Each support point is snapped the same way, but whether it lands on
                            // a stiffener does not affect beam creation.
                            Tri.Vector suppPos = loadCondCommand.GetLoadApplicationPoint(xmlPlates, xmlStiffeners, suppositionLoad, positionTolerance, ref isSuppsOnStiffener);

                            // The start point reuses the XML coordinates already written for the
                            // load, and the end point is converted the same way. Both are
                            // therefore in XML units, which the 1e-3 duplicate check compares.
                            Tri.Point3D startPnt = new Tri.Point3D(
                                xmlPos.X.Value,
                                xmlPos.Y.Value,
                                xmlPos.Z.Value);
                            Tri.Point3D endPnt = new Tri.Point3D(
                                loadCondCommand.xGLOBALtoXML(suppPos.x),
                                loadCondCommand.yGLOBALtoXML(suppPos.y),
                                loadCondCommand.zGLOBALtoXML(suppPos.z));

                            // A beam is added only if no existing beam has the same start and end
                            // within tolerance. Across several calls, each distinct
                            // load-to-support pair therefore yields one beam.
                            if (IsNotExistingStiffBeam(xmlStiffBeams, startPnt, endPnt))
                            {
                                // Add the actual if nearest one is not existing
                                GRAPI.BeamsType stiffBeam = xmlSystem.Beams.Append();
                                GRAPI.BeamLineType stiffLine = stiffBeam.BeamLine.Append();
                                GRAPI.PointType startP = stiffLine.StartPoint.Append();
                                startP.X.Value = startPnt.X;
                                startP.Y.Value = startPnt.Y;
                                startP.Z.Value = startPnt.Z;

                                GRAPI.PointType endP = stiffLine.EndPoint.Append();
                                endP.X.Value = endPnt.X;
                                endP.Y.Value = endPnt.Y;
                                endP.Z.Value = endPnt.Z;


                                // Length is measured in XML units and converted back to rule units
                                // for the length-times-mass figure.
                                Tri.Vector stiffDir = new Tri.Vector(endP.X.Value - startP.X.Value, endP.Y.Value - startP.Y.Value, endP.Z.Value - startP.Z.Value);
                                double stiffLength = loadCondCommand.lengthXMLtoRULE(stiffDir.length());

                                GRAPI.UnitVector2Type secondNormalVector = stiffBeam.UnitNormalVector.Append();
                                GRAPI.PointType secondNVStart = secondNormalVector.StartPoint.Append();
                                GRAPI.PointType secondNVEnd = secondNormalVector.EndPoint.Append();
                                secondNVStart.X.Value = xmlPos.X.Value;
                                secondNVStart.Y.Value = xmlPos.Y.Value;
                                secondNVStart.Z.Value = xmlPos.Z.Value;
                                stiffDir.unit();
                                // The offset (-dz, -dz, dx + dy) from the unit direction is
                                // perpendicular to the beam, since its dot product with (dx, dy,
                                // dz) is zero. For a beam along x, (1, 0, 0) gives (0, 0, 1), a
                                // vertical normal.
                                secondNVEnd.X.Value = xmlPos.X.Value - stiffDir.z;
                                secondNVEnd.Y.Value = xmlPos.Y.Value - stiffDir.z;
                                secondNVEnd.Z.Value = xmlPos.Z.Value + stiffDir.x + stiffDir.y;

                                stiffBeam.BeamID.Value = "StiffBeam" + NextStiffBeamNumber.ToString();
                                stiffBeam.MaterialRef.Value = "StiffBeamMat";
                                stiffBeam.SectionRef.Value = "StiffBeamProp";
                                stiffBeam.StructureType.Value = 0;

                                // Keeps the largest length-times-mass seen across every beam added
                                // through this ref, for the caller to use after all loads are
                                // processed.
                                double mass3Rul = stiffLength * mass;
                                if (mass3Rul > maxLengthMass) maxLengthMass = mass3Rul;

                                // Adding the beam to xmlStiffBeams lets later supports in this
                                // call, and later calls, detect it as existing.
                                NextStiffBeamNumber++;
                                isAddingStiffBeams = true;
                                xmlStiffBeams.Add(stiffBeam);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error in saving Heavy unit loads: " + e.Message, "Unexpected Error");

            }
        }

        /// <summary>
        /// Returns false as soon as any beam matches both endpoints within 1e-3 on every
        /// coordinate, otherwise true; an empty list returns true. Direction matters, so a reversed
        /// beam does not match. Beams without a beam line or points are ignored.
        /// </summary>
        private static bool IsNotExistingStiffBeam(List<GRAPI.BeamsType> xmlStiffBeams, Tri.Point3D startPnt, Tri.Point3D endPnt)
        {
            foreach (var stiffeners in xmlStiffBeams)
            {
                var stiffStart = stiffeners.BeamLine?.First?.StartPoint.First;
                var stiffEnd = stiffeners.BeamLine?.First?.EndPoint.First;
                if (stiffStart != null && stiffEnd != null)
                {
                    if (Math.Abs(stiffStart.X.Value - startPnt.X) < 1.0E-3 &&
                        Math.Abs(stiffStart.Y.Value - startPnt.Y) < 1.0E-3 &&
                        Math.Abs(stiffStart.Z.Value - startPnt.Z) < 1.0E-3 &&
                        Math.Abs(stiffEnd.X.Value - endPnt.X) < 1.0E-3 &&
                        Math.Abs(stiffEnd.Y.Value - endPnt.Y) < 1.0E-3 &&
                        Math.Abs(stiffEnd.Z.Value - endPnt.Z) < 1.0E-3)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Splits the centre-of-gravity force into foot loads. eqSize.z is used as the foot level,
        /// so every foot sits at z = cog.z - d = eqSize.z, and d is the lever arm from feet to
        /// centre of gravity. w2 and l2 are half the absolute x and y sizes, which choose one, two
        /// or four feet.
        /// </summary>
        private static List<PointLoad> GetEquipmentPointAndLoads(Tri.Vector cog, Tri.Vector eqSize, Tri.Vector forceAtCog)
        {
            List<PointLoad> res = new List<PointLoad>();
            double hg = eqSize.z;
            double w2 = Math.Abs(eqSize.x) / 2;
            double l2 = Math.Abs(eqSize.y) / 2;
            double d = cog.z - hg;
            // Resolves the overturning from a horizontal force at height d into a vertical pair
            // across the footprint. Fx = 1000, d = 2 and an x size of 4 give dxd = 500. Adding and
            // subtracting 500 on feet 4 apart restores a couple of 2000 = Fx * d.
            double dxd = w2 > 0 ? forceAtCog.x * d / Math.Abs(eqSize.x) : 0;
            double dyl = l2 > 0 ? forceAtCog.y * d / Math.Abs(eqSize.y) : 0;
            // With no footprint, one load at (cog.x, cog.y, foot level) carries the full force and
            // a moment of (Fy * d, Fx * d, 0) as coded.
            if (w2 <= 0.0 && l2 <= 0.0)
            {
                Tri.Vector pos = new Tri.Vector(cog.x, cog.y, cog.z - d);
                Tri.Vector frc = new Tri.Vector(forceAtCog);
                Tri.Vector mnt = new Tri.Vector(forceAtCog.y * d, forceAtCog.x * d, 0);
                PointLoad p = new PointLoad(pos, "");
                p.SetForce(frc);
                p.SetMoment(mnt);
                res.Add(p);
                return res;
            }

            // With zero x size, two feet at y ± l2 each take half the force. Their vertical parts
            // are shifted by +dyl and -dyl so the sum stays Fz, and both carry the same moment
            // (0.5 * Fy * d, 0, 0).
            if (w2 <= 0.0)
            {
                Tri.Vector pos = new Tri.Vector(cog.x, cog.y - l2, cog.z - d);
                Tri.Vector frc = new Tri.Vector(0.50 * forceAtCog.x, 0.50 * forceAtCog.y, 0.50 * forceAtCog.z + dyl);
                Tri.Vector mnt = new Tri.Vector(0.5 * forceAtCog.y * d, 0, 0);
                PointLoad p = new PointLoad(pos, "");
                p.SetForce(frc);
                p.SetMoment(mnt);
                res.Add(p);

                Tri.Vector pos1 = new Tri.Vector(cog.x, cog.y + l2, cog.z - d);
                Tri.Vector frc1 = new Tri.Vector(0.50 * forceAtCog.x, 0.50 * forceAtCog.y, 0.50 * forceAtCog.z - dyl);
                PointLoad p1 = new PointLoad(pos1, "");
                p1.SetForce(frc1);
                p1.SetMoment(mnt);
                res.Add(p1);

                return res;
            }

            // With zero y size, the same split is made along x with dxd, and each foot carries the
            // moment (0, 0.5 * Fx * d, 0).
            if (l2 <= 0.0)
            {
                Tri.Vector pos = new Tri.Vector(cog.x - w2, cog.y, cog.z - d);
                Tri.Vector frc = new Tri.Vector(0.50 * forceAtCog.x, 0.50 * forceAtCog.y, 0.50 * forceAtCog.z + dxd);
                Tri.Vector mnt = new Tri.Vector(0, 0.5 * forceAtCog.x * d, 0);
                PointLoad p = new PointLoad(pos, "");
                p.SetForce(frc);
                p.SetMoment(mnt);
                res.Add(p);

                Tri.Vector pos1 = new Tri.Vector(cog.x + w2, cog.y, cog.z - d);
                Tri.Vector frc1 = new Tri.Vector(0.50 * forceAtCog.x, 0.50 * forceAtCog.y, 0.50 * forceAtCog.z - dxd);
                PointLoad p1 = new PointLoad(pos1, "");
                p1.SetForce(frc1);
                p1.SetMoment(mnt);
                res.Add(p1);

                return res;
            }


            // With both sizes present, four corner feet each take a quarter of the force, with the
            // vertical part shifted by half of dxd and half of dyl. No moments are set here. For
            // Fz = -40000, dxd = 500 and dyl = 0, the feet at -w2 get -9750 and those at +w2 get
            // -10250, summing to -40000.
            Tri.Vector pos4000 = new Tri.Vector(cog.x - w2, cog.y - l2, cog.z - d);
            Tri.Vector frc4000 = new Tri.Vector(0.25 * forceAtCog.x, 0.25 * forceAtCog.y, 0.25 * forceAtCog.z + 0.5 * dxd + 0.5 * dyl);
            PointLoad p4000 = new PointLoad(pos4000, "");
            p4000.SetForce(frc4000);
            res.Add(p4000);

            Tri.Vector pos4001 = new Tri.Vector(cog.x - w2, cog.y + l2, cog.z - d);
            Tri.Vector frc4001 = new Tri.Vector(0.25 * forceAtCog.x, 0.25 * forceAtCog.y, 0.25 * forceAtCog.z + 0.5 * dxd - 0.5 * dyl);
            PointLoad p4001 = new PointLoad(pos4001, "");
            p4001.SetForce(frc4001);
            res.Add(p4001);

            Tri.Vector pos4002 = new Tri.Vector(cog.x + w2, cog.y - l2, cog.z - d);
            Tri.Vector frc4002 = new Tri.Vector(0.25 * forceAtCog.x, 0.25 * forceAtCog.y, 0.25 * forceAtCog.z - 0.5 * dxd + 0.5 * dyl);
            PointLoad p4002 = new PointLoad(pos4002, "");
            p4002.SetForce(frc4002);
            res.Add(p4002);

            Tri.Vector pos4003 = new Tri.Vector(cog.x + w2, cog.y + l2, cog.z - d);
            Tri.Vector frc4003 = new Tri.Vector(0.25 * forceAtCog.x, 0.25 * forceAtCog.y, 0.25 * forceAtCog.z - 0.5 * dxd - 0.5 * dyl);
            PointLoad p4003 = new PointLoad(pos4003, "");
            p4003.SetForce(frc4003);
            res.Add(p4003);

            return res;
        }

        /// <summary>
        /// The stored string picks the source by substring, checked in order and case-sensitive:
        /// "Rule" first, then "Enve", then a literal vector. A string matching none, or a vector
        /// with fewer than three tokens, leaves zero acceleration before gravity is added.
        /// </summary>
        private static Tri.Vector ParseStoredAccelerationValues(FEMCommands_LoadConditions loadCondCommand,
            CsisModel.CompAndLoadsDS.CLoadCondition loadCond,
            Tri.Vector cogInMeter, string storedString)
        {
            // values are stored in units of m/s^2
            double ax = 0.0;
            double ay = 0.0;
            double az = 0.0;

            if (storedString.Contains("Rule"))
            {
                // this means these accelerations were obtained from the user input previously.
                loadCondCommand.GetAccelerationsRuleLoad(loadCond, cogInMeter.x, cogInMeter.y,cogInMeter.z,
                    ref ax, ref ay, ref az);
            }
            else if (storedString.Contains("Enve"))
            {
                // this means these accelerations were calculated previously at the application point.
                loadCondCommand.GetAccelerationsHeavyUnitEnvelope(loadCond, cogInMeter.x, cogInMeter.y, cogInMeter.z,
                    ref  ax, ref  ay,ref  az);
            }
            else
            {
                // Basic <$x; $y; $z> notation by which a user may manually enter the accelerations.
                if (storedString.Contains("<"))
                {
                    // Splitting on angle brackets, semicolons and spaces with empty entries
                    // removed turns "<1.5; 0; 2>" into "1.5", "0" and "2". After gravity is added,
                    // the result is (1.5, 0, 11.81).
                    string[] tokens = storedString.Split(new char[] { '<', ';', '>', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (tokens.Length >= 3)
                    {
                        // Invariant culture makes the decimal point always a period. A token that
                        // cannot be parsed throws FormatException, which the caller's catch
                        // reports.
                        ax = double.Parse(tokens[0], System.Globalization.CultureInfo.InvariantCulture);
                        ay = double.Parse(tokens[1], System.Globalization.CultureInfo.InvariantCulture);
                        az = double.Parse(tokens[2], System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
            }

            // You need to add gravity to the vertical acceleration
            return new Tri.Vector(ax, ay, (az + 9.81));
        }
    }
}
