/*
 * Base for commands that are visible only while the current view mode is compartments.
 */
namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public abstract class CompartmentsCommandBase : ContextCommandBase
    {

		public override bool IsVisible(ContextMenuContext context)
		{
            return context.IsCurrentViewModeCompartments;
		}
	}
}
