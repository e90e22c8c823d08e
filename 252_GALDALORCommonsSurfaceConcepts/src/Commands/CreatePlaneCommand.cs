/*
 * Creates plane objects in a part in three forms: at a value along a coordinate axis, through
 * three points, or through one point with a normal. Each public variant opens an undo scope with a
 * script line from a matching GetScriptString overload. It then creates the plane, sets its inputs
 * and plane type inside an InitializationScope, and optionally builds it before completing the
 * scope. The PointConcept overload converts its points and delegates to the PointInput overload.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts.UndoRedo;
using GALDALOR.Commons.SurfaceGeometry;
using SurfaceGeometryConcepts;
using System.Collections.Generic;
using System.ComponentModel;

namespace GALDALOR.Commons.SurfaceConcepts.Commands
{
    public class CreatePlaneCommand
    {
        /// <summary>
        /// Undefined throws InvalidEnumArgumentException; X, Y and Z select the script keyword.
        /// Unlike the point-based variants, the object name here is the plain name without the
        /// part's scriptable prefix.
        /// </summary>
        private static string GetScriptString(GeometryPartConceptModel part, string name, EnumCoordinate axis, string value)
        {
            var planeTypeKeyword = "";
            switch (axis)
            {
                case EnumCoordinate.Undefined:
                    throw new InvalidEnumArgumentException();
                case EnumCoordinate.X:
                    planeTypeKeyword = "XPlane3d";
                    break;
                case EnumCoordinate.Y:
                    planeTypeKeyword = "YPlane3d";
                    break;
                case EnumCoordinate.Z:
                    planeTypeKeyword = "ZPlane3d";
                    break;
            }

            // The part, name and parsed length are wrapped as one list inside the argument array,
            // the same shape the point-based overloads use.
            return GeometryScriptCommandsBase.GetScriptCommand(planeTypeKeyword, name, new object[] { new List<object>() { part, name, new LengthParameter(value) } });
        }

        private static string GetScriptString(GeometryPartConceptModel part, string name, PointInput point1, PointInput point2, PointInput point3)
        {
            var args = new List<object> { part, name, point1, point2, point3 };
            return GeometryScriptCommandsBase.GetScriptCommand("Plane", part.ScriptableName + "_" + name, new object[] { args });
        }

        private static string GetScriptString(GeometryPartConceptModel part, string name, PointInput point1, Vector3D normal)
        {
            var args = new List<object> { part, name, point1, normal };
            return GeometryScriptCommandsBase.GetScriptCommand("Plane", part.ScriptableName + "_" + name, new object[] { args });
        }

        /// <summary>
        /// The plane lies normal to the given axis at the given length, and PlaneType marks it as
        /// an axis intersection.
        /// </summary>
        public static PlaneObjectConcept CreatePlane(GeometryPartConceptModel part, string name, EnumCoordinate axis, string value, bool buildGeometry = true)
        {
            using GeometryUndoTransactionScope scope = part.BeginGeometryUndoScope(
                GetScriptString(part, name, axis, value),
                "Create plane");

            PlaneObjectConcept plane = part.CreatePlaneObjectConcept(name);
            using (_ = new InitializationScope())
            {
                plane.Axis = axis.ToEnumIntersectPlane();
                plane.PlaneValue = new LengthParameter(value);
                plane.PlaneType = EnumPlaneType.IntersectAxis;

            }

            if (buildGeometry)
            {
                SurfaceGeometryConceptsCommands.OnSurfaceCreated(plane, true);
            }

            scope.Complete();
            return plane;
        }

        public static PlaneObjectConcept CreatePlane(GeometryPartConceptModel part, string name, PointConcept point1, PointConcept point2, PointConcept point3, bool buildGeometry = true)
        {
            return CreatePlane(part, name, new PointInput(point1), new PointInput(point2), new PointInput(point3), buildGeometry);
        }

        public static PlaneObjectConcept CreatePlane(GeometryPartConceptModel part, string name, PointInput point1, PointInput point2, PointInput point3, bool buildGeometry = true)
        {
            using GeometryUndoTransactionScope scope = part.BeginGeometryUndoScope(
                GetScriptString(part, name, point1, point2, point3),
                "Create plane");

            PlaneObjectConcept plane = part.CreatePlaneObjectConcept(name);
            using (_ = new InitializationScope())
            {
                // Points are created in argument order, so the plane's point list matches point1,
                // point2, point3.
                SetNewPoint(plane, point1);
                SetNewPoint(plane, point2);
                SetNewPoint(plane, point3);

                plane.PlaneType = EnumPlaneType.ThreePoint;
            }

            if (buildGeometry)
            {
                SurfaceGeometryConceptsCommands.OnSurfaceCreated(plane, true);
            }

            scope.Complete();
            return plane;
        }

        public static PlaneObjectConcept CreatePlane(GeometryPartConceptModel part, string name, PointInput point1, Vector3D normal, bool buildGeometry = true)
        {
            using GeometryUndoTransactionScope scope = part.BeginGeometryUndoScope(
                GetScriptString(part, name, point1, normal),
                "Create plane");

            PlaneObjectConcept plane = part.CreatePlaneObjectConcept(name);
            using (_ = new InitializationScope())
            {
                // The single point fixes the plane's location and the normal its orientation.
                SetNewPoint(plane, point1);
                plane.Normal = normal;

                plane.PlaneType = EnumPlaneType.PointNormal;
            }

            if (buildGeometry)
            {
                SurfaceGeometryConceptsCommands.OnSurfaceCreated(plane, true);
            }

            scope.Complete();
            return plane;
        }

        /// <summary>
        /// Adds a new point to the plane and fills it from the input; callers decide how many
        /// points a plane type receives.
        /// </summary>
        private static void SetNewPoint(PlaneObjectConcept plane, PointInput input)
        {
            var point = plane.CreatePoint();

            SurfaceGeometryConceptsCommands.DefinePointConceptFromPointInput(point, input);
        }
    }
}
