/*
 * Switches cross-section plates between filled and outline drawing in the scantlings view. The
 * fill state is a static property shared by all instances. BuildMenu shows the item checked when
 * fill is off, and a click stores the inverse of the check mark and publishes FillStyleChanged
 * with the new state.
 */
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public class ChangeIsFilledCommand : ContextCommandBase
    {
        private string _dynamicTitle;

        public override string DisplayTitle => _dynamicTitle;

        public override bool IsVisible(ContextMenuContext context)
        {
            // Shown only in the scantlings view of a model that is neither a transverse bulkhead
            // nor the global model, with no transverse plate, stiffener, surface or span selected.
            // The title is set here, so IsVisible must run before the menu is built.
            if (!context.IsTransverseBulkhead && context.IsCurrentViewModeScantlings &&
                context.SelectedTrvPlateStiffener == null &&
                context.SelectedTrvPlate == null &&
                context.SelectedTrvSurface == null &&
                context.SelectedTrvStiffenersSpan == null &&
                !context.IsGlobalModel)
            {
                _dynamicTitle = context.IsGeneralCrossSection ? "Show outline of plates" : "Show outline of longitudinal plates";
                return true;
            }
            return false;
        }

        public override bool IsEnabled(ContextMenuContext context)
        {
            return true;
        }

        public static bool IsFilled { get; private set; } = true;

        public override bool IsCheckable => true;

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
            var menuItem = args.OriginalSource as MenuItem;
            if (menuItem == null)
            {
                return;
            }
            // A checked item means outlines are shown, so fill is the negation of the check state.
            IsFilled = !menuItem.IsChecked;
            ServiceContainer.Current.Resolve<IEventAggregator>().Publish(new FillStyleChanged(IsFilled));
        }

        public override object BuildMenu(ContextMenuContext context)
        {
            var menuItem = base.BuildMenu(context) as MenuItem;
            if (menuItem != null)
            {
                menuItem.IsChecked = !IsFilled;
            }
            return menuItem;
        }

        /// <summary>
        /// Changes the shared state without publishing an event.
        /// </summary>
        public static void SetDefault(bool isFilled)
        {
            IsFilled = isFilled;
        }
    }
}
