/*
 * Applies boundary-condition cards to the Nastran grid list. For each Bndof card, the Sesam node
 * number is mapped to a target grid id, and the matching Grid is replaced by a copy whose CD holds
 * the card's TRANSD value. GetGrid returns the list position, so the copy lands in the same slot.
 * A failure on any card is rethrown wrapped with that card and the whole list, which stops the
 * remaining cards.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.Common.CardModel;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Geometry;
using GALDALOR.Sesam.Converters.Sesam.Sif.Constraints;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Contraints;

internal class BndofConverter
{
    public static void ConvertCoordinateSystemsForBoundaryConditions(CardContainer<Bndof> bndofList, List<Grid> gridList,
        SesamNodesNumbering nodesNumbering)
    {
        foreach (Bndof bndof in bndofList)
        {
            try
            {
                ModifyGridInGridList(gridList, nodesNumbering.GetTargetId(bndof.NODENO), bndof.TRANSD);
            }
            catch (Exception exception)
            {
                throw new CardConversionException<Bndof>(bndof, bndofList, exception);
            }
        }
    }

    /// <summary>
    /// A grid id with no match leaves the list unchanged. When two cards name the same node, the
    /// later card's CD wins, because it copies the grid that was already replaced.
    /// </summary>
    private static void ModifyGridInGridList(List<Grid> gridList, int gridId, int referenceToCord2r)
    {
        Grid grid = GetGrid(gridList, gridId, out int index);
        if (grid != null)
        {
            // new because in grid object the coordinate should be without a read only property
            var conversionGrid = grid;
            var newGrid = new Grid
            {
                Id = conversionGrid.Id,
                CP = conversionGrid.CP,
                X = conversionGrid.X,
                Y = conversionGrid.Y,
                Z = conversionGrid.Z,
                CD = referenceToCord2r
            };
            gridList[index] = newGrid;
        }
    }

    /// <summary>
    /// Only the first grid with the id is returned, and index is its position. When there is no
    /// match the result is null, and the index is then never used.
    /// </summary>
    private static Grid GetGrid(IEnumerable<Grid> gridList, int gridId, out int index)
    {
        index = 0;
        foreach (Grid grid in gridList)
        {
            if (grid.Id == gridId)
            {
                return grid;
            }

            index++;
        }

        return null;
    }
}
