/*
 * A WPF Binding built from a property path, whose converter culture depends on a static flag.
 */
using System.Windows;
using System.Windows.Data;
using GaldalorBrixUnits = GALDALOR.Brix.Units;

namespace GALDALOR.Nauticus.Hull.ProfileWindows.ViewModel
{
    public class CustomBinding : Binding
    {
        public CustomBinding(PropertyPath path)
        {
            // Otherwise ConverterCulture stays null, and WPF then converts values using the target
            // element's Language.
            if(SingeltonVariable.CalledFrom3Dbeam)
                ConverterCulture = System.Globalization.CultureInfo.CurrentCulture;

            Path = path;
        }
    }
}
