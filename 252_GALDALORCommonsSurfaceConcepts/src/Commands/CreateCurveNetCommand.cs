/*
 * Creates a surface defined through a net of curves, where the input objects may be curves or
 * points. Both overloads create the surface, fill a ThroughCurvesSurfaceDefinition inside an
 * InitializationScope, assign it and optionally signal creation. The first takes separate u and v
 * arrays and always searches implicit intersections and builds; the second takes one array with
 * both steps optional. AddCurves turns each usable input into a curve in the definition's list.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts.Commands
{
    public static class CreateCurveNetCommand
    {
        public static SurfaceConcept CreateSurfaceConcept(GeometryPartConceptModel part, string name, object[] uCurves, object[] vCurves)
        {
            // define the output surface
            SurfaceConcept surface = part.CreateSurfaceConcept(name);

            using (_ = new InitializationScope())
            {
                ThroughCurvesSurfaceDefinition surfaceDefinition = new ThroughCurvesSurfaceDefinition();

                // U curves are appended before v curves into the same list, so their order in the
                // definition follows the call order here.
                AddCurves(part, surfaceDefinition, uCurves);
                AddCurves(part, surfaceDefinition, vCurves);

                surfaceDefinition.FindImplicitCurveIntersections();

                surface.Definition = surfaceDefinition;

                // Unlike the other overload, creation is signalled while still inside the
                // InitializationScope.
                SurfaceGeometryConceptsCommands.OnSurfaceCreated(surface, true);
            }

            return surface;
        }

        public static SurfaceConcept CreateSurfaceConcept(
            GeometryPartConceptModel part,
            string name,
            object[] curves,
            bool buildGeometry = true,
            bool implicitCurveIntersections = true)
        {
            // define the output surface
            SurfaceConcept surface = part.CreateSurfaceConcept(name);

            using (_ = new InitializationScope())
            {
                ThroughCurvesSurfaceDefinition surfaceDefinition = new ThroughCurvesSurfaceDefinition();

                AddCurves(part, surfaceDefinition, curves);

                if (implicitCurveIntersections)
                {
                    surfaceDefinition.FindImplicitCurveIntersections();
                }

                surface.Definition = surfaceDefinition;

                if (buildGeometry)
                {
                    SurfaceGeometryConceptsCommands.OnSurfaceCreated(surface, true);
                }
            }

            return surface;
        }

        /// <summary>
        /// Objects that are neither CurveConcept nor PointConcept are skipped without error. A
        /// point becomes a new straight curve created in the part under a default name, holding
        /// that single point and rebuilt before it is added.
        /// </summary>
        private static void AddCurves(GeometryPartConceptModel part, ThroughCurvesSurfaceDefinition surfDef, object[] curves)
        {
            // Scripting and parametric runs in PreBuild from the objects taken from PartConcept
            // resulting in wrongly defined surface instances
            // Protect against wrongly defined objects for both curves and points, to not fail horribly
            foreach (var o in curves)
            {
                CurveConcept curve = o as CurveConcept;
                if (curve != null)
                {
                    surfDef.Curves.Add(curve);
                }

                PointConcept point = o as PointConcept;
                if (point != null)
                {
                    var straightCurve = CurveConcept.Create(
                        part,
                        GeometryScriptCommands.GetDefaultCurveName(),
                        null,
                        "ggStraight");
                    straightCurve.addPoint(point);
                    straightCurve.rebuild();
                    surfDef.Curves.Add(straightCurve);
                }
            }
        }
    }
}
