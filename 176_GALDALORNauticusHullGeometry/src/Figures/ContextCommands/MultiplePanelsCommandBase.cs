/*
 * Serves as a base for commands on several plates: visible and enabled exactly when multiple
 * plates are selected.
 */
namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public abstract class MultiplePanelsCommandBase : ContextCommandBase
    {
        public override bool IsVisible(ContextMenuContext context)
        {
            return context.AreMultiplePlatesSelected;
        }

        public override bool IsEnabled(ContextMenuContext context)
        {
            return context.AreMultiplePlatesSelected;
        }
    }
}
