using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    /// <summary>
    /// Checkable menu item that toggles waterline visibility on the current drawing.
    /// </summary>
    public class ShowWaterLinesCommand : ContextCommandBase
    {
        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public ShowWaterLinesCommand()
        {
        }

        /// <summary>
        /// Constructor accepting a <see cref="DynamicGeometry.Drawing"/>
        /// </summary>
        /// <param name="drawing">drawing relating to the command</param>
        public ShowWaterLinesCommand(DynamicGeometry.Drawing drawing)
        {
            Drawing = drawing;
        }

        #endregion

        #region ContextCommandBase Implementation

        /// <summary>
        /// title to show in a menu
        /// </summary>
        public override string DisplayTitle => "Show waterlines";

        /// <summary>
        /// drawing relating to the command
        /// </summary>
        public DynamicGeometry.Drawing Drawing { get; private set; }

        /// <summary>
        /// build the menu
        /// </summary>
        /// <param name="context">Context containing information for which to construct the menu</param>
        /// <returns>The constructed Menu</returns>
        public override object BuildMenu(ContextMenuContext context)
        {
            // Returns null when there is no base menu, no ship data or no drawing, so the item is
            // not shown.
            if(!(base.BuildMenu(context) is MenuItem menu))
                return null;

            var workspace = PluginWorkspace.CurrentInstance();
            var modelDataRoot = workspace?.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
            if (modelDataRoot == null)
                return null;

            var drawing = context?.Drawing;
            if (drawing == null)
                return null;

            // Keeps the stored Drawing in step with the drawing of the current context.
            if (!ReferenceEquals(Drawing, drawing))
                Drawing = drawing;

            menu.IsCheckable = true;
            menu.IsChecked = Drawing.WaterLinesVisible;
            menu.IsEnabled = true;
            return menu;
        }

        /// <summary>
        /// Execute the command
        /// </summary>
        /// <param name="context">Context containing information on which to execute the Command</param>
        /// <param name="args">Additional information about how the command is executed. E.g. keyboard input</param>
        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
            var drawing = context?.Drawing;
            if (drawing == null)
                return;

            if (!ReferenceEquals(Drawing, drawing))
                Drawing = drawing;

            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            // The flag is flipped from its stored value rather than read from IsChecked, so both
            // always agree.
            Drawing.WaterLinesVisible = !Drawing.WaterLinesVisible;
            // A new command instance carrying the drawing is published so that views can redraw.
            eventAggregator.Publish(new ShowWaterLinesCommand(Drawing));
        }

        /// <summary>
        /// command is enabled in the provided context
        /// </summary>
        /// <param name="context">context to check for</param>
        /// <returns>true if commands are enabled</returns>
        public override bool IsEnabled(ContextMenuContext context)
        {
            // Enabled only in the X or Y projection views; a null context or projection disables
            // it.
            bool isEnabled = false;
            if (context != null)
            {
                if (context.Projection2D?.Projection != null)
                {
                    isEnabled = context.Projection2D.Projection.IsX() || context.Projection2D.Projection.IsY();
                }
            }

            return isEnabled;
        }

        /// <summary>
        /// command is visible in the provided context
        /// </summary>
        /// <param name="context">context to check for</param>
        /// <returns>true if commands are enabled</returns>
        public override bool IsVisible(ContextMenuContext context)
        {
            // Toggle waterline is only available when nothing is selected
            return context.NothingSelected;
        }

        #endregion
    }
}
