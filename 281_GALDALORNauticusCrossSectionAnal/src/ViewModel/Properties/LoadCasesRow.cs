/*
 * One grid row, made of a load-case entry plus its cells, one per loading condition, which the
 * indexer looks up by condition name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties;

public class LoadCasesRow: Observable
{
    private readonly List<LoadCaseCell> _cells;
    private readonly LoadCaseEntry _loadCaseEntry;

    public LoadCasesRow(LoadCaseEntry loadCaseEntry, List<LoadCaseCell> cells)
    {
        _loadCaseEntry = loadCaseEntry;
        _cells = cells;
    }

    public List<LoadCaseCell> Cells => _cells;

    public LoadCaseEntry LoadCaseEntry => _loadCaseEntry;

    /// <summary>
    /// Returns the first cell whose condition name matches, or null when none does.
    /// </summary>
    public LoadCaseCell this[string loadingCondition] => Cells.FirstOrDefault(a => a.LoadingCondition == loadingCondition);
}
