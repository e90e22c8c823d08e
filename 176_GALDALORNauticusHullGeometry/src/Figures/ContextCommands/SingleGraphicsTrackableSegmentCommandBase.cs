using GALDALOR.Commons.SurfaceConcepts;
using System.Linq;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    /// <summary>
    /// Base class for commands on GraphicsTrackableSegment contexts
    /// </summary>
    /// <seealso cref="GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands.ContextCommandBase" />
    public abstract class SingleGraphicsTrackableSegmentCommandBase : ContextCommandBase
    {
        /// <summary>
        /// Determnes whether the command should be visible in the given context.
        /// </summary>
        /// <param name="context">The context in which the command may be presented.</param>
        /// <returns>True if the command should be visible.</returns>

        public override bool IsVisible(ContextMenuContext context)
        {
            // A single trackable segment depends on its curve's CanDelete.
            if (context.IsSingleGraphicsTrackableSegmentSelected)
            {
                return context.SelectedGraphicsTrackableCurve.CanDelete;
            }
            else if (context.AreReferenceCurvesOnSamePanelSelected)
            {
                // For reference curves on the same panel, one deletable curve is enough to show
                // the command.
                return (context.SelectedReferenceCurves.Any(c => c.CanDelete));
            }
            return false;
        }

        /// <summary>
        /// Determines whether the command is enabled in the given context.
        /// </summary>
        /// <param name="context">The context in which the command may be presented.</param>
        /// <returns>True if the command should be enabled.</returns>
        public override bool IsEnabled(ContextMenuContext context)
        {
            // Enabled under exactly the same conditions as visible, so a command that is shown can
            // always be used.
            return IsVisible(context);
        }
    }
}
