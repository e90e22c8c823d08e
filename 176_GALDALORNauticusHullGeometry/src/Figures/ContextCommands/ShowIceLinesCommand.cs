using System.Linq;
using System.Windows;
using System.Windows.Controls;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    /// <summary>
    /// Context menu holding two toggles, one for ice waterlines and one for ice regions, on the
    /// current drawing.
    /// </summary>
    public class ShowIceLinesCommand : ContextCommandBase
    {
        #region MemberVariables

        /// <summary>
        /// Carried in CommandParameter on each sub-item so Execute can tell which toggle was
        /// clicked.
        /// </summary>
        private enum EnumWaterlineContent
        {
            Ice,
            IceRegions
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public ShowIceLinesCommand()
        {
        }

        /// <summary>
        /// Constructor accepting a <see cref="DynamicGeometry.Drawing"/>
        /// </summary>
        /// <param name="drawing">drawing relating to the command</param>
        public ShowIceLinesCommand(DynamicGeometry.Drawing drawing)
        {
            // Used when the command is published as an event, so subscribers get the drawing whose
            // visibility changed.
            Drawing = drawing;
        }

        #endregion

        #region ContextCommandBase Implementation

        /// <summary>
        /// title to show in a menu
        /// </summary>
        public override string DisplayTitle => "Ice";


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
            // menu is used directly further down, so a null base menu would fail when IsEnabled is
            // set on it.
            var menu = base.BuildMenu(context) as MenuItem;

            var workspace = PluginWorkspace.CurrentInstance();
            var modelDataRoot = workspace?.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
            // Without ship data the rules cannot be read, so no menu is shown.
            if (modelDataRoot == null)
                return null;

            var drawing = context?.Drawing;
            if (drawing == null)
                return null;

            // Keeps the stored Drawing in step with the drawing of the current context.
            if (!ReferenceEquals(Drawing, drawing))
                Drawing = drawing;

            // Ice waterlines need an ice class above zero, and are turned off under the HSLC rule
            // set.
            var shouldBeEnabled = modelDataRoot.ApplicableRules.Ice > 0 && !modelDataRoot.ApplicableRules.IsObbeBexHSLC;
            menu.IsEnabled = shouldBeEnabled;

            // add waterline toggle
            var toggleWaterlineOption = new MenuItem()
            {
                Header = "Show ice waterlines "
            };
            toggleWaterlineOption.IsCheckable = true;
            // Shows as checked only while the toggle is enabled, so a hidden rule state never
            // appears checked.
            toggleWaterlineOption.IsChecked = shouldBeEnabled && Drawing.IceWaterLinesVisible;
            toggleWaterlineOption.IsEnabled = shouldBeEnabled;
            toggleWaterlineOption.CommandParameter = EnumWaterlineContent.Ice;
            menu?.Items.Add(toggleWaterlineOption);

            // add waterline regions toggle
            var shouldBeEnabledIceRegion = modelDataRoot.ApplicableRules.Ice >= GALDALOR.Nauticus.ShipData.Plugin.Model.Enums.IceType.Ip
                                          && !modelDataRoot.ApplicableRules.IsObbeBexHSLC;

            toggleWaterlineOption = new MenuItem()
            {
                Header = "Show ice regions"
            };
            toggleWaterlineOption.IsCheckable = true;
            toggleWaterlineOption.IsChecked = shouldBeEnabledIceRegion && Drawing.IceRegionsVisible;
            toggleWaterlineOption.IsEnabled = shouldBeEnabledIceRegion;
            toggleWaterlineOption.CommandParameter = EnumWaterlineContent.IceRegions;
            menu?.Items.Add(toggleWaterlineOption);

            return menu;
        }

        /// <summary>
        /// Execute the command
        /// </summary>
        /// <param name="context">Context containing information on which to execute the Command</param>
        /// <param name="args">Additional information about how the command is executed. E.g. keyboard input</param>
        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
            // Clicks without a CommandParameter, such as on the parent item, do nothing.
            var menuItem = args.OriginalSource as MenuItem;
            var enumData = menuItem?.CommandParameter;
            if (enumData == null)
                return;

            var drawing = context?.Drawing;
            if (drawing == null)
                return;

            if (!ReferenceEquals(Drawing, drawing))
                Drawing = drawing;

            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            // Flips the chosen visibility flag; any other value returns early without publishing.
            switch ((EnumWaterlineContent)enumData)
            {
                case EnumWaterlineContent.Ice:
                    Drawing.IceWaterLinesVisible = !Drawing.IceWaterLinesVisible;
                    break;
                case EnumWaterlineContent.IceRegions:
                    Drawing.IceRegionsVisible = !Drawing.IceRegionsVisible;
                    break;
                default:
                    return;
            }

            // A new command instance carrying the drawing is published so that views can redraw.
            eventAggregator.Publish(new ShowIceLinesCommand(Drawing));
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
