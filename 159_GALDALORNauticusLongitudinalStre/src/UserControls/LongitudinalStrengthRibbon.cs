using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.LongitudinalStrength.Plugin.Commands;
using GALDALOR.Nauticus.LongitudinalStrength.Plugin.ViewModels;

namespace GALDALOR.Nauticus.LongitudinalStrength.Plugin.UserControls
{
    /// <summary>
    /// The hull girder loads ribbon: the kind of curves shown, taken by the curve view model, and the curve commands,
    /// taken from the DataContext (the plugin's LongitudinalStrengthCommands).
    /// </summary>
    public class LongitudinalStrengthRibbon : UserControl, IUserControl
    {
        public LongitudinalStrengthRibbon(CurveViewModel curveViewModel)
        {
            var panel = new WrapPanel();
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
            Content = panel;
        }

        private static void AddToggle(Panel panel, ToggleButton toggle, CurveViewModel curveViewModel, string property)
        {
            toggle.SetBinding(ToggleButton.IsCheckedProperty, new Binding(property) { Source = curveViewModel });
            panel.Children.Add(toggle);
        }

        private static void AddButton(Panel panel, string text, string command)
        {
            var button = new Button { Content = text };
            button.SetBinding(Button.CommandProperty, command);
            panel.Children.Add(button);
        }

        object IUserControl.Tag => Tag;
    }
}
