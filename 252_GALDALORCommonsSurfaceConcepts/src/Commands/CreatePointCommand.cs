/*
 * Builds a point concept on a geometry part from a mix of coordinate expressions and surfaces,
 * then records an undo/redo entry for it. Each public Create overload picks a private builder by
 * which of x, y and z are given as surfaces. Three strings give a plain coordinate point. One
 * surface and two strings give a surface-plane-plane point, two surfaces and one string give a
 * two-surfaces-one-plane point, and three surfaces give a three-surface intersection. Every
 * builder creates the point through the part, sets its definition inside an InitializationScope
 * and calls BuildGeometry. Only after that does CreateNewInstanceUndoRedoAction register the
 * creation, with a script line built from the same inputs in x, y, z order.
 */
namespace GALDALOR.Commons.SurfaceConcepts.Commands
{
    using System.Runtime.CompilerServices;
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.Plugin.Service;
    using GALDALOR.Commons.Plugin.Service.UndoRedo;
    using GALDALOR.Commons.SurfaceGeometry;
    using GALDALOR.Commons.SurfaceConcepts;
    using GALDALOR.Commons.SurfaceGeometry.Services;
    using OBBEBEX.Sigma.ApplicationCore;
    using GALDALOR.Commons.Plugin.Service.Model;

    public static class CreatePointCommand
    {
        public static PointConcept Create(GeometryPartConceptModel part, string name, string x, string y, string z)
        {
            var point = CreatePointConcept(part, name, x, y, z);
            // Unlike the other overloads, the script line here is built from the point's X, Y and
            // Z parameters after they were assigned, not from the raw expression strings.
            CreateNewInstanceUndoRedoAction(point, point.X, point.Y, point.Z, name);
            return point;
        }

        public static PointConcept Create(GeometryPartConceptModel part, string name, SurfaceConceptBase x, SurfaceConceptBase y, SurfaceConceptBase z)
        {
            // With three SurfaceConceptBase arguments this resolves to the three-surface
            // intersection builder.
            var point = CreatePointConcept(part, name, x, y, z);
            CreateNewInstanceUndoRedoAction(point, x, y, z, name);
            return point;
        }

        public static PointConcept Create(GeometryPartConceptModel part, string name, SurfaceConceptBase intersectionSurface, string y, string z)
        {
            // The surface stands in the X slot, so the two fixed coordinates are Y and Z. For
            // example, Create(part, "P1", s, "2", "3") intersects s with the plane at Y = 2 and
            // the plane at Z = 3.
            var point = CreatePointConcept(part, name, intersectionSurface, EnumCoordinate.Y, y, EnumCoordinate.Z, z);
            CreateNewInstanceUndoRedoAction(point, intersectionSurface, y, z, name);
            return point;
        }

        public static PointConcept Create(GeometryPartConceptModel part, string name, string x, SurfaceConceptBase intersectionSurface, string z)
        {
            var point = CreatePointConcept(part, name, intersectionSurface, EnumCoordinate.X, x, EnumCoordinate.Z, z);
            CreateNewInstanceUndoRedoAction(point, x, intersectionSurface, z, name);
            return point;
        }

        public static PointConcept Create(GeometryPartConceptModel part, string name, string x, string y, SurfaceConceptBase intersectionSurface)
        {
            var point = CreatePointConcept(part, name, intersectionSurface, EnumCoordinate.X, x, EnumCoordinate.Y, y);
            CreateNewInstanceUndoRedoAction(point, x, y, intersectionSurface, name);
            return point;
        }

        public static PointConcept Create(GeometryPartConceptModel part, string name, SurfaceConceptBase intersectionSurface1, SurfaceConceptBase intersectionSurface2, string z)
        {
            // Both surfaces stand in the X and Y slots, so only Z is a fixed plane, and the point
            // is where the two surfaces meet that Z plane.
            var point = CreatePointConcept(part, name, intersectionSurface1, intersectionSurface2, EnumCoordinate.Z, z);
            CreateNewInstanceUndoRedoAction(point, intersectionSurface1, intersectionSurface2, z, name);
            return point;
        }


        public static PointConcept Create(GeometryPartConceptModel part, string name, SurfaceConceptBase intersectionSurface1, string y, SurfaceConceptBase intersectionSurface2)
        {
            var point = CreatePointConcept(part, name, intersectionSurface1, intersectionSurface2, EnumCoordinate.Y, y);
            CreateNewInstanceUndoRedoAction(point, intersectionSurface1, y, intersectionSurface2, name);
            return point;
        }


        public static PointConcept Create(GeometryPartConceptModel part, string name, string x, SurfaceConceptBase intersectionSurface1, SurfaceConceptBase intersectionSurface2)
        {
            var point = CreatePointConcept(part, name, intersectionSurface1, intersectionSurface2, EnumCoordinate.X, x);
            CreateNewInstanceUndoRedoAction(point, x, intersectionSurface1, intersectionSurface2, name);
            return point;
        }

        private static PointConcept CreatePointConcept(GeometryPartConceptModel part, string name, string x, string y, string z)
        {
            // The return sits inside the using block, so the scope is disposed only after the
            // expressions are set and BuildGeometry has run.
            using (new InitializationScope(false, false))
            {
                var point = part.CreatePointConcept(name);
                point.X.Expression = x;
                point.Y.Expression = y;
                point.Z.Expression = z;
                point.BuildGeometry();

                return point;
            }
        }

        /// <summary>
        /// Handles the one-surface cases: each axis is turned into an intersect plane by
        /// ToEnumIntersectPlane, and its expression is wrapped in a LengthParameter as that plane's
        /// offset.
        /// </summary>
        private static PointConcept CreatePointConcept(GeometryPartConceptModel part, string name,
           SurfaceConceptBase intersectionSurface, EnumCoordinate coordAxis1, string coord1,
           EnumCoordinate coordAxis2, string coord2)
        {
            using (new InitializationScope(false, false))
            {
                var point = part.CreatePointConcept(name);
                var surfacePlanePlanePointDefinition = new SurfacePlanePlanePointDefinition();
                // The single surface goes into the Surfaces collection rather than a fixed slot.
                surfacePlanePlanePointDefinition.Surfaces.Add(intersectionSurface);
                surfacePlanePlanePointDefinition.Plane1 = coordAxis1.ToEnumIntersectPlane();
                surfacePlanePlanePointDefinition.Plane1Value = new LengthParameter(coord1);
                surfacePlanePlanePointDefinition.Plane2 = coordAxis2.ToEnumIntersectPlane();
                surfacePlanePlanePointDefinition.Plane2Value = new LengthParameter(coord2);
                // The definition is fully filled in before it is assigned to the point, and
                // BuildGeometry runs after that.
                point.Definition = surfacePlanePlanePointDefinition;
                point.BuildGeometry();

                return point;
            }
        }

        private static PointConcept CreatePointConcept(GeometryPartConceptModel part, string name, SurfaceConceptBase surface1, SurfaceConceptBase surface2, SurfaceConceptBase surface3)
        {
            using (new InitializationScope(false, false))
            {
                var point = part.CreatePointConcept(name);
                var intersect3SurfacesDefinition = new Intersect3SurfacesPointDefinition();
                intersect3SurfacesDefinition.Surface1 = surface1;
                intersect3SurfacesDefinition.Surface2 = surface2;
                intersect3SurfacesDefinition.Surface3 = surface3;
                point.Definition = intersect3SurfacesDefinition;
                point.BuildGeometry();

                return point;
            }
        }

        /// <summary>
        /// Handles the two-surface cases: both surfaces plus one axis plane whose offset is the
        /// given expression.
        /// </summary>
        private static PointConcept CreatePointConcept(
            GeometryPartConceptModel part,
            string name,
            SurfaceConceptBase surface1,
            SurfaceConceptBase surface2,
            EnumCoordinate coordAxis,
            string coord)
        {
            using (new InitializationScope(false, false))
            {
                var point = part.CreatePointConcept(name);
                var intersect2SurfaceDefinition = new Intersect2Surfaces1PlanePointDefinition();
                intersect2SurfaceDefinition.Surface1 = surface1;
                intersect2SurfaceDefinition.Surface2 = surface2;
                intersect2SurfaceDefinition.Plane = coordAxis.ToEnumIntersectPlane();
                intersect2SurfaceDefinition.PlaneValue = new LengthParameter(coord);
                point.Definition = intersect2SurfaceDefinition;
                point.BuildGeometry();

                return point;
            }
        }

        /// <summary>
        /// Adds nothing when the point's parent is not a GeometryPartConceptModel, or when no
        /// IUndoRedoService is registered. Otherwise it records a new-instance action at index
        /// part.Points.Count - 1, the last entry in part.Points, with the script text
        /// "&lt;ScriptableName&gt; = &lt;Point command&gt;".
        /// </summary>
        private static void CreateNewInstanceUndoRedoAction(PointConcept point, object xPos, object yPos, object zPos, string name)
        {
            var undoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
            if (!(point.GetParent() is GeometryPartConceptModel part))
            {
                return;
            }

            if (undoService != null)
            {
                // The x, y and z arguments may each be a string, a parameter or a surface, and are
                // passed in axis order so the script reproduces the same Create overload.
                undoService.AddUndoRedoAction(
                    new NewInstanceUndoRedoAction(part, part.Points, point, part.Points.Count - 1,
                        point.ScriptableName, $@"{point.ScriptableName} = " +
                        $"{GeometryScriptCommandsBase.GetScriptCommand("Point", null, part, xPos, yPos, zPos, name)}"));
            }
        }
    }
}
