/*
 * Toolbar entry with no members; the template selector and TryAddSeparator recognise it as a
 * separator.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class ToolBarSeparatorViewModel : ToolBarItemViewModel
    {
    }
}
