/*
 * Serves as a base for commands on several stiffeners. It is visible and enabled when multiple
 * stiffeners, or multiple transverse plate stiffeners, are selected.
 */
namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public abstract class MultipleStiffenersCommandBase : ContextCommandBase
    {
        public override bool IsVisible(ContextMenuContext context)
        {
            return context.AreMultipleStiffenersSelected || context.AreMultipleTrvPlateStiffenersSelected;
        }

        public override bool IsEnabled(ContextMenuContext context)
        {
            return context.AreMultipleStiffenersSelected || context.AreMultipleTrvPlateStiffenersSelected;
        }
    }
}
