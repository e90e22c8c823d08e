/*
 * Builds the untrimmed owner for a faceted surface from a grid of points, where each 2×2 block of
 * neighbouring points becomes one facet. A single block becomes one independent owner with its
 * geometry built. Otherwise the facets are grouped under a combined surface or kept as independent
 * surfaces, depending on SplitAtKnuckleLines. For scripting, the grid is passed as nested lists so
 * that it prints as rows of points.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts.Commands;
public class Global3DModelFacetedSurfaceWizardInput : Global3DModelSurfaceWizardInput
{
    public Global3DModelFacetedSurfaceWizardInput()
    {
        AllowFreeEdges = true;
    }

    /// <summary>
    /// Indexed [row, column]; each pair of neighbouring rows and columns gives the corners of one
    /// facet.
    /// </summary>
    public PointInput[,] PointTable { get; set; }

    protected override string ScriptMethodName => "CreateFacetedSurface";

    private protected override Global3DModelOwnerSurface CreateUntrimmedOwnerGeometry()
    {
        var splittedPointTables = SplitPointTable(PointTable);

        // Only a 2×2 table yields exactly one cell, and in that case the original table is passed
        // on directly.
        if (splittedPointTables.Count == 1)
        {
            var facet = CreateFacetSurfaceCommand.Create(Part, GetUntrimmedOwnerName(), PointTable,
                buildGeometry: true);
            return Global3DModelOwnerSurface.CreateIndependentOwner(facet);
        }

        if (SplitAtKnuckleLines == SplitOptions.SplitToSubSurfaces)
        {
            var untrimmedOwnerFacets = new List<SurfaceConceptBase>();
            for (var i = 0; i < splittedPointTables.Count; i++)
            {
                var pointTable = splittedPointTables[i];

                // Each facet is named with its cell index in SplitPointTable order, such as " 0"
                // or " 1".
                var facet = CreateFacetSurfaceCommand.Create(Part,
                    GetUntrimmedOwnerName() + " " + i, pointTable, buildGeometry: false);
                untrimmedOwnerFacets.Add(facet);
            }

            var combinedFacet = CreateCombinedSurfaceCommand.Create(Part,
                GetUntrimmedOwnerName(), untrimmedOwnerFacets, buildGeometry: false, enableScantlingsModelling: false);
            
            SurfaceGeometryConceptsCommands.OnIndependentSurfacesCreated(Part, untrimmedOwnerFacets, true);

            return Global3DModelOwnerSurface.CreateCombinedOwner(combinedFacet);
        }
        
        if (SplitAtKnuckleLines == SplitOptions.SplitToIndependentSurfaces)
        {
            var untrimmedOwnerFacets = new List<SurfaceConceptBase>();
            for (var i = 0; i < splittedPointTables.Count; i++)
            {
                var facetTable = splittedPointTables[i];

                // Here too the facets are created with buildGeometry false, as in the sub-surface
                // branch.
                var facet = CreateFacetSurfaceCommand.Create(Part,
                    GetUntrimmedOwnerName() + " " + i, facetTable, buildGeometry: false);

                untrimmedOwnerFacets.Add(facet);
            }

            SurfaceGeometryConceptsCommands.OnIndependentSurfacesCreated(Part, untrimmedOwnerFacets, true);

            return Global3DModelOwnerSurface.CreateIndependentOwners(untrimmedOwnerFacets);
        }

        // Reached for any other split option when the table does not split into exactly one cell.
        throw new System.Exception("Error on " + Name + " - Not able to create owner surface");
    }

    protected override List<object> GetGeometryScriptParameters()
    {
        // Copies the 2D array row by row into nested lists, which the script writer prints as
        // nested brackets: a 2×3 table gives [[p00, p01, p02], [p10, p11, p12]]. The outer list is
        // wrapped once more so that it counts as a single argument.
        var result = new List<List<PointInput>>();
        for (var rowCounter = 0; rowCounter < PointTable.GetLength(0); rowCounter++)
        {
            result.Add(new List<PointInput>());
            for (var columnCounter = 0; columnCounter < PointTable.GetLength(1); columnCounter++)
            {
                result.Last().Add(PointTable[rowCounter, columnCounter]);
            }
        }
        
        return new List<object>{ result };
    }
    /// <summary>
    /// A table of R rows and C columns yields (R-1)×(C-1) cells, ordered by i and then j. A 3×3
    /// table gives 4 cells, and neighbouring cells share the points on their common edge. A table
    /// with only one row or one column yields no cells.
    /// </summary>
    private static List<PointInput[,]> SplitPointTable(PointInput[,] pointTable)
    {
        var result = new List<PointInput[,]>();

        // Split table by columns
        for (var i = 0; i < pointTable.GetLength(0) - 1; i++)
        {
            // Split table by rows
            for (var j = 0; j < pointTable.GetLength(1) - 1; j++)
            {
                var sqPoints = new PointInput[2, 2];
                // The corner layout keeps the table's orientation: the first index comes from i or
                // i+1 and the second from j or j+1.
                sqPoints[0, 0] = pointTable[i, j];
                sqPoints[1, 0] = pointTable[i + 1, j];
                sqPoints[0, 1] = pointTable[i, j + 1];
                sqPoints[1, 1] = pointTable[i + 1, j + 1];

                result.Add(sqPoints);
            }
        }

        return result;
    }
}
