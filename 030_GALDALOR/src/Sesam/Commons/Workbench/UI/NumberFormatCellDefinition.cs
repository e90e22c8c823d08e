/*
 * Marks a cell for editing in the number format editor.
 */
using PropertyTools.Wpf;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class NumberFormatCellDefinition : CellDefinition
    {
    }
}
