/*
 * Marks a selector cell for display and editing as a concept reference.
 */
using PropertyTools.Wpf;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class ReferenceCellDefinition : SelectorCellDefinition
    {
    }
}
