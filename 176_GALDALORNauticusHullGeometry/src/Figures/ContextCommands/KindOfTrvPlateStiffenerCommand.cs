/*
 * Context-menu toggle that switches the static TrvPlateStiffener2DIntersect.ShowSpans flag on and
 * off. After each toggle, Execute publishes a VisibilityFilterChanged event carrying the
 * transverse bulkhead plate stiffener filter entry and refreshes the selection. BuildMenu ticks
 * the item to mirror the flag.
 */
using System.Windows;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.Plugin.Service;
using System.Windows.Controls;
using GALDALOR.Nauticus.HullGeometry.ViewModel;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public class KindOfTrvPlateStiffenerCommand : ContextCommandBase
    {
        public override string DisplayTitle { get { return "View stiffener spans"; } }

        public override bool IsVisible(ContextMenuContext context)
        {
            // Shown with no selection or with transverse plate stiffeners or spans selected. It
            // also requires the scantlings or results view, and appears only outside cross
            // sections, in a transverse bulkhead or the global model.
            if ((context.NothingSelected || context.IsSingleTrvPlateStiffenerSelected || context.AreMultipleTrvPlateStiffenersSelected 
                || context.IsSingleTrvPlateStiffenerSpanSelected || context.AreMultipleTrvPlateStiffenersSpanSelected) 
                && (context.IsCurrentViewModeScantlings || context.IsCurrentViewModeResults) && 
                (!context.IsCrossSection && (context.IsTransverseBulkhead || context.IsGlobalModel)))
            {
                return true;
            }
            return false;
        }

        public override bool IsEnabled(ContextMenuContext context)
        {
            return true;
        }

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
            // The flag is static, so the new value is shared process-wide rather than held per
            // menu or context.
            TrvPlateStiffener2DIntersect.ShowSpans = !TrvPlateStiffener2DIntersect.ShowSpans;

            IEventAggregator eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            ViewFilterEntry filter = context.Workspace.FilterContext.Get(SelectionFilterEnum.TrvBulkPlateStiffener);
            eventAggregator.Publish(new VisibilityFilterChanged
            {
                Sender = this, 
                FilterEntry = filter
            });

            context.UpdateSelection();
        }
        public override object BuildMenu(ContextMenuContext context)
        {
            var result=base.BuildMenu(context);
            MenuItem menu = result as MenuItem;
            // The tick is set only when the base menu is a MenuItem.
            if (menu != null)
            {
                menu.IsChecked=TrvPlateStiffener2DIntersect.ShowSpans;
            }
            return result;
        }
    }
}
