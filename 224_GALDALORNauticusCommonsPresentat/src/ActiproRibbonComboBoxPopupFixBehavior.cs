/*
 * Attached boolean property that, when set to true on a ComboBox, waits for the control's Loaded
 * event, finds the popup named PART_Popup in its template and replaces its placement with a custom
 * callback. The callback offers two candidate positions, both left-aligned with the combo box:
 * first directly beneath it (offset down by the combo box height), then directly above it (offset
 * up by the popup height). WPF uses the first candidate that fits on screen.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace GALDALOR.Nauticus.Commons.PresentationCore
{
    public static class ActiproRibbonComboBoxPopupFixBehavior
    {
        public static readonly DependencyProperty EnablePopupFixProperty =
            DependencyProperty.RegisterAttached("EnablePopupFix", typeof(bool),
                typeof(ActiproRibbonComboBoxPopupFixBehavior), new PropertyMetadata(false, OnEnablePopupFixChanged));

        public static void SetEnablePopupFix(DependencyObject element, bool value)
        {
            element.SetValue(EnablePopupFixProperty, value);
        }

        public static bool GetEnablePopupFix(DependencyObject element)
        {
            return (bool)element.GetValue(EnablePopupFixProperty);
        }

        private static void OnEnablePopupFixChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only a true value set on a ComboBox attaches anything; false, or any other element
            // type, does nothing.
            if (d is ComboBox comboBox && (bool)e.NewValue)
            {
                comboBox.Loaded += (sender, args) =>
                {
                    // The lookup waits for Loaded because the template is applied by then; if the
                    // template has no Popup of that name the popup is left unchanged.
                    if (comboBox.Template?.FindName("PART_Popup", comboBox) is Popup popup)
                    {
                        popup.Placement = PlacementMode.Custom;
                        popup.AllowsTransparency = true;
                        popup.PlacementTarget = comboBox;

                        popup.CustomPopupPlacementCallback = (popupSize, targetSize, offset) =>
                        {
                            var topPlacement = new CustomPopupPlacement(new Point(0, targetSize.Height), PopupPrimaryAxis.Horizontal);
                            var bottomPlacement = new CustomPopupPlacement(new Point(0, -popupSize.Height), PopupPrimaryAxis.Horizontal);
                            return new[] { topPlacement, bottomPlacement };
                        };
                    }
                };
            }
        }
    }
}
