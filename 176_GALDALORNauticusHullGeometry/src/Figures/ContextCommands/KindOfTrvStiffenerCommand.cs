/*
 * Adds a checkable context-menu entry that shows or hides transverse stiffener spans in a cross
 * section. It is offered only in scantlings or results view mode, when nothing, stiffeners or
 * transverse stiffener spans are selected. Execute flips the static
 * TrvStiffener2DIntersect.ShowSpans flag and publishes a VisibilityFilterChanged message carrying
 * the workspace's volume filter entry. It then refreshes the selection, and BuildMenu mirrors the
 * flag as the check mark.
 */
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Commons.StructuralModel;
using OBBEBEX.Sigma.ApplicationCore;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public class KindOfTrvStiffenerCommand : ContextCommandBase
    {
        public override string DisplayTitle => "View trv. stiffener spans";

        public override bool IsVisible(ContextMenuContext context) 
        {
            // Any of these selection states qualifies. With a mixed or other selection the entry
            // stays hidden.
            if (context.NothingSelected || context.IsSingleStiffenerSelected || context.AreMultipleStiffenersSelected || context.IsSingleTrvStiffenerSpanSelected || context.AreMultipleTrvStiffenersSpanSelected)
            {
                if (context.IsCurrentViewModeScantlings || context.IsCurrentViewModeResults)
                {
                    // Even in the right mode, the entry shows only when the current view is a
                    // cross section.
                    return context.IsCrossSection;
                }
            }

            return false;
        }  
 
        public override bool IsEnabled(ContextMenuContext context) 
        {
             return true;
        } 

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
            // The flag is static, so one toggle affects every drawing that reads it, not just this
            // context.
            TrvStiffener2DIntersect.ShowSpans = !TrvStiffener2DIntersect.ShowSpans;

            var eventAggregator = ServiceContainer.Current.Resolve<GALDALOR.Sesam.Commons.ApplicationCore.IEventAggregator>();
            var volumeFilter = context.Workspace.FilterContext.Get(GALDALOR.Commons.Plugin.Model.SelectionFilterEnum.Volume);
            eventAggregator.Publish(new VisibilityFilterChanged()
            {
                Sender = this, 
                FilterEntry = volumeFilter
            });

            context.UpdateSelection();
        }

        public override object BuildMenu(ContextMenuContext context)
        {
            var menu = base.BuildMenu(context);

            if (menu is MenuItem menuItem)
            {
                // The check mark is read from the shared flag each time the menu is built, so it
                // matches the state after the last toggle.
                menuItem.IsChecked = TrvStiffener2DIntersect.ShowSpans;
            }

            return menu;
        }
    }
}
