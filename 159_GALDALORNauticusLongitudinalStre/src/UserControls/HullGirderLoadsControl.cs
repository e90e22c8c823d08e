using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.LongitudinalStrength.Plugin.Commands;
using GALDALOR.Nauticus.LongitudinalStrength.Plugin.Utils;
using GALDALOR.Nauticus.LongitudinalStrength.Plugin.ViewModels;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.LongitudinalStrength.Plugin.UserControls
{
    /// <summary>
    /// Edit view of the ship's curves: the curve list of the chosen kind and the values of the selected user curve;
    /// the chart series follow the selected curve.
    /// </summary>
    public class HullGirderLoadsControl : UserControl, IUserControl
    {
        public HullGirderLoadsControl()
        {
            var curves = new DataGrid { IsReadOnly = true, AutoGenerateColumns = false };
            curves.Columns.Add(new DataGridTextColumn { Header = "Description", Binding = new Binding(nameof(Curve.DescriptionVisual)) });
            curves.Columns.Add(new DataGridTextColumn { Header = "Hog or sag", Binding = new Binding(nameof(Curve.HogOrSagVisual)) });
            curves.Columns.Add(new DataGridTextColumn { Header = "Condition", Binding = new Binding(nameof(Curve.MCondition)) });
            curves.Columns.Add(new DataGridTextColumn { Header = "Rules", Binding = new Binding(nameof(Curve.MShipType)) });
            curves.SetBinding(ItemsControl.ItemsSourceProperty, "MomCurves.CurveCollectionView");
            curves.SetBinding(Selector.SelectedItemProperty, new Binding(nameof(CurveViewModel.SelectedCurve)) { Mode = BindingMode.TwoWay });

            var values = new DataGrid { AutoGenerateColumns = false };
            values.Columns.Add(new DataGridTextColumn { Header = "Frame", Binding = new Binding(nameof(CurveValue.MFrame)) });
            values.Columns.Add(new DataGridTextColumn { Header = "xAP [m]", Binding = new Binding(nameof(CurveValue.MXAP)) });
            values.Columns.Add(new DataGridTextColumn { Header = "Rule value", Binding = new Binding(nameof(CurveValue.MValueByRule)), IsReadOnly = true });
            values.Columns.Add(new DataGridTextColumn { Header = "User value", Binding = new Binding(nameof(CurveValue.MValueByUser)) });
            values.SetBinding(ItemsControl.ItemsSourceProperty, "SelectedUserCurve.CurveValues");
            values.SetBinding(Selector.SelectedItemProperty, new Binding(nameof(CurveViewModel.SelectedCurveValue)) { Mode = BindingMode.TwoWay });

            var grid = new UniformGrid { Rows = 1 };
            grid.Children.Add(curves);
            grid.Children.Add(values);
            Content = grid;
        }

        public CurveViewModel CurveViewModel
        {
            get => DataContext as CurveViewModel;
            set => DataContext = value;
        }

        public LongitudinalStrengthCommands LongitudinalCommands { get; set; }

        /// <summary>Shows the curves the user selects and draws the selected curve anew when it changes.</summary>
        public void DoSubscribeOnEvents()
        {
            ServiceContainer.Current.Resolve<IEventAggregator>()?.Subscribe<SelectionChanged>(s => CurveViewModel?.SelectionChanged(s));
            CurveViewModel.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(CurveViewModel.SelectedCurve))
                    new CurvePlotHelper(CurveViewModel).GenerateCurves();
            };
        }

        object IUserControl.Tag => Tag;
    }
}
