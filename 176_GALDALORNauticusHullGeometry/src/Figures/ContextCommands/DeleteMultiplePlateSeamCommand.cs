/*
 * Menu entry for deleting several plate seams at once. It is shown and enabled only when multiple
 * seams are selected, and its deleting behaviour comes from DeletePlateSeamCommandBase.
 */
namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public class DeleteMultiplePlateSeamCommand : DeletePlateSeamCommandBase
    {
        public override string DisplayTitle
        {
            get { return "Delete plate seams"; }
        }

        public override bool IsVisible(ContextMenuContext context)
        {
            return context.AreMultiplePlateSeamSelected;
        }

        public override bool IsEnabled(ContextMenuContext context)
        {
            return IsVisible(context);
        }
    }
}
