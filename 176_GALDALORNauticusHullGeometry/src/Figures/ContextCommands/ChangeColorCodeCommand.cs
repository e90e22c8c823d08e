/*
 * Stands for one verification colour case as a context-menu entry and, when clicked, publishes a
 * colour-plot event for that case through the event aggregator. Visibility and the event's title,
 * unit, legend header, decimals and description all come from the case object. The case object
 * combines these with flags from the menu context and with the rules that apply to the ship data
 * in the current workspace. The structural-part mode sent with the event depends on whether the
 * view is the global model, a cross section or a transverse bulkhead.
 */
using System.Linq;
using System.Windows;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Obrezo.Commons.PresentationCore.Utils;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    using ShipData = GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData;

    public class ChangeColorCodeCommand : ContextCommandBase
    {
        /// <summary>
        /// The case this entry stands for, fixed at construction, so each instance yields one menu
        /// line.
        /// </summary>
        private readonly VerificationColorCase _selectedCase;

        public static bool ResultsAvailable = false;

        public ChangeColorCodeCommand(VerificationColorCase selectedCase)
        {
            _selectedCase = selectedCase;
        }

        public override string DisplayTitle => _selectedCase.GetDisplayTitle();

        public override bool IsVisible(ContextMenuContext context)
        {
            // Colour plots are offered only on an empty selection.
            if (!context.NothingSelected)
            {
                return false;
            }
            // For visibility, the global model seen outside a cross section counts as a transverse
            // bulkhead.
            var isTransverseBulkhead = context.IsTransverseBulkhead ||
                                       (context.IsGlobalModel && !context.IsCrossSection);
            return _selectedCase.IsVisible(context.PanelViewMode, IsHSLC(), IsCsrh(), isTransverseBulkhead,
                                                context.IsSpanSelectionMode, context.IsGlobalModel, context.IsCrossSectionAndUseGen2Connections, false);}

        public override bool IsEnabled(ContextMenuContext context)
        {
            return _selectedCase.IsEnabled();
        }

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
            var eventToPublish = GetColorPlotData(context);
            if (eventToPublish == null)
            {
                return;
            }
            ServiceContainer.Current.Resolve<IEventAggregator>().Publish(eventToPublish);
        }

        public ColorPlotDataChanged GetColorPlotData(ContextMenuContext context)
        {
            // In the global model this is GlobalModelCrossSectionPartOnly inside a cross section
            // and GlobalModel otherwise; outside it, a transverse bulkhead gives
            // TransverseBulkheadOnly and anything else gives CrossSectionPartOnly.
            var structuralPartMode = context.IsGlobalModel
                ? (context.IsCrossSection ? ColorCodeStructuralPartMode.GlobalModelCrossSectionPartOnly : ColorCodeStructuralPartMode.GlobalModel)
                : (context.IsTransverseBulkhead ? ColorCodeStructuralPartMode.TransverseBulkheadOnly : ColorCodeStructuralPartMode.CrossSectionPartOnly);

            var eventToPublish = new ColorPlotDataChanged(null)
            {
                ElementColorCase = ElementColorCase.VerificationPlot,
                VerificationColorCase = _selectedCase,
                TableHeader = LegendHeader,
                PlottedPropertyName = _selectedCase.GetPlottedPropertyName(DisplayTitle),
                Unit = _selectedCase.GetUnit(),
                Description = _selectedCase.GetDescription(DisplayTitle),
                LegendNumberOfDecimals = _selectedCase.GetNumberNumberOfDecimals(),
                StructuralPartMode = structuralPartMode
            };

            return eventToPublish;
        }

        private string LegendHeader => _selectedCase.GetLegendHeader();

        private ShipData ShipData
        {
            get 
            {
                // Without a plugin workspace there is no ship data, so IsCsrh and IsHSLC both
                // return false.
                if (!(ServiceContainer.Current.Resolve<GALDALOR.Commons.Plugin.Service.IWorkspaceService>()?.CurrentWorkspace is PluginWorkspace pluginWorkspace))
                {
                    return null;
                }
                // SingleOrDefault yields null when the workspace holds no ship data and throws
                // when it holds more than one.
                return pluginWorkspace.Children.OfType<ShipData>().SingleOrDefault();
            }
        }

        private bool IsCsrh()
        {
            return ShipData != null && ShipData.ApplicableRules.CsisShipData.IsCSR_H();
        }

        private bool IsHSLC()
        {
            return ShipData != null && ShipData.ApplicableRules.IsObbeBexHSLC;
        }
    }
}
