/*
 * Creates a polygon surface from a list of point inputs as one undoable geometry transaction.
 * Create first cleans and checks the input with GetValidPoints, and throws
 * GenericGeometryException with its message if the check fails. It then opens an undo scope with a
 * script line and creates the polygon surface on the part. Inside an InitializationScope it adds
 * one definition point for each cleaned input, then calls OnSurfaceCreated and completes the
 * scope.
 */
namespace GALDALOR.Commons.SurfaceConcepts.Commands
{
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.Plugin.Service;
    using GALDALOR.Commons.Plugin.Service.Model;
    using GALDALOR.Commons.SurfaceConcepts.UndoRedo;
    using GALDALOR.Commons.SurfaceGeometry;
    using System.Collections.Generic;
    using System.Linq;

    public static class CreatePolygonCommand
    {
        private static string GetScriptString(GeometryPartConceptModel part, string name, IEnumerable<PointInput> points)
        {
            var parameters = new List<object> { part, name };
            parameters.AddRange(points);
            return GeometryScriptCommandsBase.GetScriptCommand("CreatePolygonSurface", name, parameters);
        } 

        public static PolygonSurfaceConcept Create(GeometryPartConceptModel part, string name, IList<PointInput> points)
        {
            if (!GetValidPoints(points, out var validPoints, out var error))
                throw new GenericGeometryException(error);

            // The script line is built from the input list as given, not from the cleaned list.
            using (var geometryUndoTransactionScope = part.BeginGeometryUndoScope(GetScriptString(part, name, points), "Create polygon surface"))
            {
                var polygonSurfaceConcept = part.CreatePolygonSurfaceConcept(name);

                using (new InitializationScope())
                {
                    foreach (var point in validPoints)
                    {
                        // Each cleaned input becomes a new definition point on the polygon, in
                        // list order.
                        SurfaceGeometryConceptsCommands.DefinePointConceptFromPointInput(polygonSurfaceConcept.CreateDefinitionPoint(), point);
                    }
                }

                polygonSurfaceConcept.OnSurfaceCreated();
                // Complete is reached only if nothing above threw, so a failure leaves the undo
                // scope incomplete.
                geometryUndoTransactionScope.Complete();

                return polygonSurfaceConcept;
            }
        }

        // Need at least 3 valid points
        // Remove first/last point if they are on top of each other
        private static bool GetValidPoints(IList<PointInput> allPoints, out IList<PointInput> validPoints, out string error)
        {
            error = null;
            // Works on a copy, so removals never change the caller's list. A null input leaves
            // validPoints null and fails the count check below.
            validPoints = allPoints?.ToList();

            if (allPoints == null || allPoints.Count < 3)
            {
                error = "Error creating polygon surface: Less than 3 points defined.";
                return false;
            }

            // A closing point that repeats the first within snap tolerance is dropped. For
            // example, [A, B, C, A'] with A' within snap of A becomes [A, B, C].
            if (validPoints.Count > 2 && validPoints[0].DistanceToSquared(validPoints.Last()) < Tolerance.SnapSquared)
            {
                validPoints.RemoveAt(validPoints.Count - 1);
            }

            // check and remove duplicate points
            if (validPoints.Count > 2)
            {
                // Walks backwards so that RemoveAt never shifts an index still to be visited. Only
                // neighbours are compared, so [A, B, B', C] becomes [A, B, C], while a repeat that
                // is not adjacent stays.
                for (int i = validPoints.Count - 1; i > 0; i--)
                {
                    if (validPoints[i].DistanceToSquared(validPoints[i - 1]) < Tolerance.SnapSquared)
                    {
                        validPoints.RemoveAt(i);
                    }
                }
            }

            // Removals can bring a list that passed the first count check below three points, so
            // the count is checked again.
            if (validPoints.Count < 3)
            {
                error = "Error creating polygon surface: Less than 3 points defined.";
                return false;
            }

            // The last check is planarity, and that check supplies the error text.
            return validPoints.ArePointsOnPlanarSurfaceValid(out error);
        }
    }
}
