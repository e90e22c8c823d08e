/*
 * Serves as a base for commands on several segments. It is enabled when multiple segments are
 * selected, but hidden if any of them lies in a calculation part.
 */
using System.Linq;
using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public abstract class MultipleSegmentsCommandBase : ContextCommandBase
    {
        public override bool IsVisible(ContextMenuContext context)
        {
            if (context.AreMultipleSegmentsSelected)
            {
                // Each segment's panel's parent part is tested. A single calculation part anywhere
                // in the selection hides the entry.
                return context.SelectedSegments.All(s => !IsPartCalculationPart(s.ParentPanel.ParentPart));
            }

            return false;
        }

        public override bool IsEnabled(ContextMenuContext context)
        {
            return context.AreMultipleSegmentsSelected;
        }
    }
}
