using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using Button = ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.LongitudinalStrength.Plugin.Commands;
using GALDALOR.Nauticus.LongitudinalStrength.Plugin.ViewModels;

namespace GALDALOR.Nauticus.LongitudinalStrength.Plugin.UserControls
{
    /// <summary>
    /// The hull girder loads ribbon: the kind of curves shown, taken by the curve view model, and the curve commands,
    /// taken from the DataContext (the plugin's LongitudinalStrengthCommands). The Nauticus Hull program merges its Ribbon's
    /// tab, the Longitudinal strength category's, into its own by label.
    /// </summary>
    public class LongitudinalStrengthRibbon : UserControl, IUserControl
    {
        public LongitudinalStrengthRibbon(CurveViewModel curveViewModel)
        {
            var panel = new Group { Id = "LongitudinalStrengthGroup", Label = "Hull girder loads" };
            foreach (var kind in new[] { "Bending", "Shear", "BiMoments", "Moment", "Other" })
                AddToggle(panel, new RadioButton { Content = kind, GroupName = "Kind" }, curveViewModel, "Is" + kind);
            AddToggle(panel, new CheckBox { Content = "Still water" }, curveViewModel, nameof(CurveViewModel.IsStillWater));
            AddToggle(panel, new CheckBox { Content = "Paired curves" }, curveViewModel, nameof(CurveViewModel.ShowPairedCurves));
            AddButton(panel, "Reset curves", nameof(LongitudinalStrengthCommands.ResetCurvesCommand));
            AddButton(panel, "Add user curve", nameof(LongitudinalStrengthCommands.AddUserCurveCommand));
            AddButton(panel, "Remove user curve", nameof(LongitudinalStrengthCommands.RemoveUserCurveCommand));
            AddButton(panel, "Clear values", nameof(LongitudinalStrengthCommands.ClearCurveValuesCommand));
            AddButton(panel, "Import values", nameof(LongitudinalStrengthCommands.ImportFromExcelCommand));
            AddButton(panel, "Add special operations curve", nameof(LongitudinalStrengthCommands.AddSpecialOperationCurveCommand));
            AddButton(panel, "Remove special operations curve", nameof(LongitudinalStrengthCommands.RemoveSpecialOperationCurveCommand));
            AddButton(panel, "Add fatigue curve", nameof(LongitudinalStrengthCommands.AddFatigueCurveCommand));
            AddButton(panel, "Remove fatigue curve", nameof(LongitudinalStrengthCommands.RemoveFatigueCurveCommand));
            var tab = new Tab { Label = "Longitudinal strength" };
            tab.Items.Add(panel);
            var ribbon = new Ribbon();
            ribbon.Tabs.Add(tab);
            Content = ribbon;
        }

        private static void AddToggle(ItemsControl panel, ToggleButton toggle, CurveViewModel curveViewModel, string property)
        {
            toggle.SetBinding(ToggleButton.IsCheckedProperty, new Binding(property) { Source = curveViewModel });
            panel.Items.Add(toggle);
        }

        private static void AddButton(ItemsControl panel, string text, string command)
        {
            var button = new Button { Label = text };
            button.SetBinding(Button.CommandProperty, command);
            panel.Items.Add(button);
        }

        object IUserControl.Tag => Tag;
    }
}
