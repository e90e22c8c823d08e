/*
 * Creates a facet surface from a two-dimensional grid of points. Create first checks that every
 * 2×2 cell of neighbouring points is a valid planar set and throws otherwise. It then opens an
 * undo scope with a script line that stores the grid as a list of rows. Last, it creates one
 * definition point per grid entry at the same indices and optionally builds the surface.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts.UndoRedo;
using GALDALOR.Commons.SurfaceGeometry;
using SurfaceGeometryConcepts;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceConcepts.Commands
{
    public class CreateFacetSurfaceCommand
    {
        /// <summary>
        /// The first array dimension becomes the outer list, so a 3×2 table becomes three rows of
        /// two points each.
        /// </summary>
        private static string GetScriptString(GeometryPartConceptModel part, string name, PointInput[,] pointTable)
        {
            var twodlst = new List<List<PointInput>>();
            for (int i = 0; i < pointTable.GetLength(0); i++)
            {
                twodlst.Add(new List<PointInput>());
                for (int j = 0; j < pointTable.GetLength(1); j++)
                {
                    twodlst.Last().Add(pointTable[i, j]);
                }
            }

            var args = new List<object>() { part, name, twodlst };

            return GeometryScriptCommandsBase.GetScriptCommand("CreateFacetSurface", part.ScriptableName + "_" + name, args.ToArray());
        }

        public static FacetSurfaceConcept Create(GeometryPartConceptModel part, string name, PointInput[,] points, bool buildGeometry = true)
        {
            // Validation runs before the undo scope is opened, so bad input throws
            // GenericGeometryException with the returned error and no surface is created.
            if (!ValidateFacets(points, out string error))
            {
                throw new GenericGeometryException(error);
            }

            using GeometryUndoTransactionScope scope = part.BeginGeometryUndoScope(
                GetScriptString(part, name, points),
                "Create facet surface");

            FacetSurfaceConcept surface = part.CreateFacetSurfaceConcept(name);

            using (_ = new InitializationScope())
            {
                for (var j = 0; j < points.GetLength(0); j++)
                {
                    for (var k = 0; k < points.GetLength(1); k++)
                    {
                        var node = surface.CreateDefinitionPoint(j, k);
                        SurfaceGeometryConceptsCommands.DefinePointConceptFromPointInput(node, points[j, k]);
                    }
                }
            }

            if (buildGeometry)
            {
                SurfaceGeometryConceptsCommands.OnSurfaceCreated(surface, true);
            }

            scope.Complete();
            return surface;
        }

        /// <summary>
        /// Checks each cell formed by points at (m,n), (m+1,n), (m,n+1) and (m+1,n+1); a 3×2 grid
        /// has two cells, while a grid with a single row or column has none and passes.
        /// </summary>
        private static bool ValidateFacets(PointInput[,] allPoints, out string error)
        {
            error = null;

            for (int m = 0; m < allPoints.GetLength(0) - 1; m++)
            {
                for (int n = 0; n < allPoints.GetLength(1) - 1; n++)
                {
                    if (!SurfaceGeometryConceptsCommands.ArePointsOnPlanarSurfaceValid(new[]
                    {
                        allPoints[m, n], allPoints[m + 1, n], allPoints[m, n + 1], allPoints[m + 1, n + 1],
                    }, out error))
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
