/*
 * Puts the drawing into single-segment add-node mode by publishing an AddNodeModeChanged message
 * through the resolved event aggregator. The entry never appears in the global model. Otherwise it
 * is visible and enabled when the base rules allow it or when the selected segments lie on the
 * same panel.
 */
using System.Windows;
using System.Windows.Controls;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GuiLabs.Undo;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public class AddNodeSingleSegmentCommand : SingleGeometrySegmentCommandBase
    {
        public override string DisplayTitle => "Add segments to panel";
        
        public override bool IsVisible(ContextMenuContext context)
        {
            if (context.IsGlobalModel)
            {
                return false;
            }

            return base.IsVisible(context) || context.AreSegmentsOnSamePanelSelected;
        }

        public override bool IsEnabled(ContextMenuContext context)
        {
            return base.IsEnabled(context) || context.AreSegmentsOnSamePanelSelected;
        }

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
           // Execute checks IsSingleSegmentSelected rather than the base rules. If neither
           // condition holds, nothing is published.
           if (context.IsSingleSegmentSelected || context.AreSegmentsOnSamePanelSelected)
            {
                ServiceContainer.Current.Resolve<IEventAggregator>().Publish(new AddNodeModeChanged()
                {
                    Mode = AddNodeMode.SingleSegment
                });
            }
        }
    }
}
