/*
 * Turns three lists of 2D intersections, one per axis, into a JSON tank-plan model and writes it
 * to a file. BuildTankPlan rebuilds the plan in a static field, replacing any earlier one, and
 * SaveJsonTankPlan serialises whatever that field holds, so building must come first. For each
 * intersection the level is the first projection point's coordinate on that list's axis.
 * ExportCompartment2D then fills each compartment's name, centre of gravity, external guid and
 * cell outlines.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.SurfaceGeometryJson.Model;

namespace GALDALOR.Commons.SurfaceGeometry.Helpers
{
    public class JsonIntersect2DExporter
    {
        /// <summary>
        /// Shared between the two public methods and null until BuildTankPlan first runs; because
        /// it is static, a second build discards the first plan.
        /// </summary>
        private static JsonTankPlan _tankPlan;

        public static void BuildTankPlan(List<Intersection2D> xIntersections, List<Intersection2D> yIntersections, List<Intersection2D> zIntersections)
        {
            _tankPlan = new JsonTankPlan();

            foreach (var intersection in xIntersections)
            {
                // The level is P1's coordinate on the cut axis, e.g. a plane with P1.X = 12.5
                // gives Level 12.5; the Y and Z loops read P1.Y and P1.Z instead.
                var jsonIntersection = new JsonIntersection2D
                {
                    Level = ((Projection2D)intersection.Projection).P1.X
                };
                _tankPlan.IntersectionsX.Add(jsonIntersection);

                foreach (var comp in intersection.Compartments)
                {
                    var jsonComp = new JsonCompartment2D();
                    // The compartment is added before it is filled; that still works because the
                    // list holds the same object that ExportCompartment2D then fills.
                    jsonIntersection.Compartments.Add(jsonComp);

                    ExportCompartment2D(comp, jsonComp);
                }
            }

            foreach (var intersection in yIntersections)
            {
                var jsonIntersection = new JsonIntersection2D
                {
                    Level = ((Projection2D)intersection.Projection).P1.Y
                };
                _tankPlan.IntersectionsY.Add(jsonIntersection);

                foreach (var comp in intersection.Compartments)
                {
                    var jsonComp = new JsonCompartment2D();
                    jsonIntersection.Compartments.Add(jsonComp);

                    ExportCompartment2D(comp, jsonComp);
                }
            }

            foreach (var intersection in zIntersections)
            {
                var jsonIntersection = new JsonIntersection2D
                {
                    Level = ((Projection2D)intersection.Projection).P1.Z
                };
                _tankPlan.IntersectionsZ.Add(jsonIntersection);

                foreach (var comp in intersection.Compartments)
                {
                    var jsonComp = new JsonCompartment2D();
                    jsonIntersection.Compartments.Add(jsonComp);

                    ExportCompartment2D(comp, jsonComp);
                }
            }
        }

        private static void ExportCompartment2D(ICompartment2D comp, JsonCompartment2D jcomp)
        {
            jcomp.CsisCompartment = comp.CsisCompartment;
            var c3D = ((Compartment2D)comp).Compartment3D;
            // A CCompartment reference supplies its mName; any other reference falls back to the
            // 3D compartment's imported name.
            if (comp.CsisReference is Nauticus.Hull.CsisModel.CompAndLoadsDS.CCompartment cRef)
            {
                jcomp.Name = cRef.mName;
            }
            else
            {
                jcomp.Name = c3D.ImportedName;
            }
            // The centre of gravity comes from the whole 3D compartment, not from this section's
            // cells.
            jcomp.CgX = c3D.CgX;
            jcomp.CgY = c3D.CgY;
            jcomp.CgZ = c3D.CgZ;
            jcomp.ExternalGuid = c3D.ImportedGuid;

            foreach (var cell in comp.Cells)
            {
                var jcell = new JsonCell2D();
                jcomp.Cells.Add(jcell);

                // Only X and Y of each polygon point are kept, in the order CreatePolygonPoints
                // returns them.
                foreach (var point in cell.CreatePolygonPoints())
                {
                    var jpoint = new JsonPoint2D(point.X, point.Y);
                    jcell.Points.Add(jpoint);
                }
            }
        }

        public static void SaveJsonTankPlan(string fileNamePath, bool writeFormatted)
        {
            JsonTankPlanSerializer.SaveJson(fileNamePath, _tankPlan, writeFormatted);
        }
    }
}
