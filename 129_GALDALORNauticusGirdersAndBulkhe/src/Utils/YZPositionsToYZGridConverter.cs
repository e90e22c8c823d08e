/*
 * Copies the YZ grid rows held in a YZPositions object into a YZGrid's grid line inputs, then
 * rebuilds the grid positions. CanConvertFromYZPositionsToYZGrid allows the copy only into a null
 * or empty grid from positions that hold at least one row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils;

public static class YZPositionsToYZGridConverter
{
    public static bool CanConvertFromYZPositionsToYZGrid(YZPositions yzPositions, YZGrid yzGrid)
    {
        return !IsDefined(yzGrid) && IsDefined(yzPositions);
    }

    public static void ConvertFromYZPositionsToYZGrid(YZPositions yzPositions, YZGrid yzGrid)
    {
        var gridRows = GetGridRows(yzPositions);
        // With no source rows the target grid is left untouched, not cleared.
        if (gridRows.Count <= 0)
        {
            return;
        }

        yzGrid.Clear();

        int defaultName = 0;

        foreach (var row in gridRows)
        {

            var name = row.Name;

            // Blank names get numbered defaults counted only over blank rows, so names "A", "" and
            // " " become A, GridLine0 and GridLine1.
            if (String.IsNullOrWhiteSpace(name))
            {
                name = "GridLine" + defaultName;
                defaultName++;
            }

            // Start coordinates are divided by 1000 before wrapping, so a Ystart of 2500 becomes a
            // LengthParameter of 2.5; a missing start stays null.
            yzGrid.GridLineInputs.Add(
                new GridLineInput
                {
                    Name = name,
                    Count = (int)row.No,
                    Spacing = (int)row.Spacing,
                    Y = row.Ystart != null ? new GALDALOR.Commons.Plugin.Service.Model.LengthParameter(row.Ystart.Value / 1000) : null,
                    Z = row.Zstart != null ? new GALDALOR.Commons.Plugin.Service.Model.LengthParameter(row.Zstart.Value / 1000) : null,
                    Symmetry = ConvertFromSymmetryString(row.Sym)
                });
        }

        // Positions are rebuilt once, after every input has been added.
        yzGrid.BuildGridPositions();
    }

    /// <summary>
    /// Exact, case-sensitive match; null or any other text, such as "p", maps to N.
    /// </summary>
    static EnumSymmetry ConvertFromSymmetryString(String sym)
    {
        if (sym == "P")
            return EnumSymmetry.P;
        if (sym == "P+S")
            return EnumSymmetry.PandS;
        if (sym == "S")
            return EnumSymmetry.S;
        return EnumSymmetry.N;
    }

    /// <summary>
    /// Rows of all XZ grid entries are flattened in list order.
    /// </summary>
    static List<YZGridRow> GetGridRows(YZPositions yzPositions)
    {
        return yzPositions.XZGridList.SelectMany(g => g.YZGrids).ToList();
    }

    static bool IsDefined(YZPositions yzPositions)
    {
        return GetGridRows(yzPositions).Count > 0;
    }

    static bool IsDefined(YZGrid yzGrid)
    {
        if (yzGrid == null)
        {
            return false;
        }
        return yzGrid.GridLineInputs.Count > 0;
    }


}
