using System;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls.Editors;

namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
    /// <summary>
    /// Enum editor that closes its drop-down as soon as a value is picked.
    /// </summary>
    public class EnumEditBoxCustom : EnumEditBox
    {
        /// <summary>
        /// Called when the value changes; closes the drop-down if it is open.
        /// </summary>
        /// <param name="e">A <see cref="PropertyChangedRoutedEventArgs{T}"/> that contains event data.</param>
        protected override void OnValueChanged(PropertyChangedRoutedEventArgs<Enum> e)
        {
            // The base handler runs first so the new value is applied before the drop-down closes.
            base.OnValueChanged(e);
            if (this.IsDropDownOpen)
                this.IsDropDownOpen = false;
        }
    }
}
