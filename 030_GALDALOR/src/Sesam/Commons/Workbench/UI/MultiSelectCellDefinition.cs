/*
 * Marks a selector cell for editing in a multi-select combo box.
 */
using PropertyTools.Wpf;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class MultiSelectCellDefinition : SelectorCellDefinition
    {
    }
}
