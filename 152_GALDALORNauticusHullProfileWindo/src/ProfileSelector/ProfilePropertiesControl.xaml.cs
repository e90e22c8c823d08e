/*
 * Shows the calculated section properties of a hull profile as text in a fixed set of text boxes.
 * Assigning ProfileProperties first sets the static display units for length, area, section
 * modulus and second moment of area. It then fills each box through PrintProperty, which formats
 * one quantity with two decimals in the invariant culture. Assigning null blanks the boxes
 * instead, with the first one reading "null". SetTitle changes the heading separately from the
 * values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Brix.Units;
using System.Globalization;

namespace GALDALOR.Nauticus.Hull.ProfileWindows.ProfileSelector
{
    /// <summary>
    /// Interaction logic for ProfilePropertiesControl.xaml
    /// </summary>
    public partial class ProfilePropertiesControl : UserControl
    {
        /// <summary>
        /// Last value passed to the ProfileProperties setter; it is read only inside that setter,
        /// since the property has no getter.
        /// </summary>
        PropertiesForDisplayInControls calcProp;

        public ProfilePropertiesControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Write-only: each assignment rewrites every box in one pass, so callers refresh the
        /// display by assigning a new object or clear it by assigning null.
        /// </summary>
        public PropertiesForDisplayInControls ProfileProperties {
            set {
                calcProp = value;
                // DisplayUnit is reached through the type name, so it is static and shared by
                // every Quantity of that type, not only this control; the setter leaves these four
                // units at the values chosen here, with area ending back at cm².
                Quantity<Length>.DisplayUnit = Length.Millimeter;
                Quantity<Area>.DisplayUnit = Area.CentimeterSquared;
                Quantity<SectionModulus>.DisplayUnit = SectionModulus.CentimeterCubed;
                Quantity<SecondMomentOfArea>.DisplayUnit = SecondMomentOfArea.CentimeterTotheFourth;

                // The invariant number format keeps the decimal separator a period whatever the
                // user's regional settings, so the same figures read the same on every machine.
                IFormatProvider objFormatProv = CultureInfo.InvariantCulture.NumberFormat;
                {
                    if (this.calcProp != null)
                    {
                        // Single quantities inside a non-null object may still be null;
                        // PrintProperty shows those as N.A. instead of throwing.
                        CrossSectAreaBox.Text = PrintProperty(calcProp.CrossSectionArea, objFormatProv);
                        WeightPerMetrBox.Text = PrintProperty(calcProp.WeightPerMeter, objFormatProv);
                        // Paint area per metre is shown in square metres, so the shared area unit
                        // is switched for this one box only...
                        Quantity<Area>.DisplayUnit = Area.MeterSquared;
                        PaintAreaPerMBox.Text = PrintProperty(calcProp.PaintAreaPerMeter, objFormatProv);
                        // ...and switched back to cm² before the shear areas, which must match the
                        // cross-section area above; moving a line between these two switches
                        // changes the unit it is printed in.
                        Quantity<Area>.DisplayUnit = Area.CentimeterSquared;
                        ShearAreaYDirBox.Text = PrintProperty(calcProp.ShearAreaY, objFormatProv);
                        ShearAreaZDirBox.Text = PrintProperty(calcProp.ShearAreaZ, objFormatProv);
                        GravityCentrYBox.Text = PrintProperty(calcProp.GravityCentreY, objFormatProv);
                        GravityCentrZBox.Text = PrintProperty(calcProp.GravityCentreZ, objFormatProv);
                        GlobalGCentrYBox.Text = PrintProperty(calcProp.GravityCentreGlobalAxisY, objFormatProv);
                        GlobalGCentrZBox.Text = PrintProperty(calcProp.GravityCentreGlobalAxisZ, objFormatProv);
                        ShearCentreYdBox.Text = PrintProperty(calcProp.ShearCentreY, objFormatProv);
                        ShearCentreZdBox.Text = PrintProperty(calcProp.ShearCentreZ, objFormatProv);
                        InertiaMomIxxBox.Text = PrintProperty(calcProp.Ixx, objFormatProv);
                        InertiaMomIyyBox.Text = PrintProperty(calcProp.Iyy, objFormatProv);
                        InertiaMomIzzBox.Text = PrintProperty(calcProp.Izz, objFormatProv);
                        InertiaMomIyzBox.Text = PrintProperty(calcProp.Iyz, objFormatProv);
                        GlobalIMomIyyBox.Text = PrintProperty(calcProp.IyyGlobalAxis, objFormatProv);
                        GlobalIMomIzzBox.Text = PrintProperty(calcProp.IzzGlobalAxis, objFormatProv);
                        GlobalIMomIyzBox.Text = PrintProperty(calcProp.IyzGlobalAxis, objFormatProv);
                        SectionModulYBox.Text = PrintProperty(calcProp.Wy, objFormatProv);
                        SectModulYTopBox.Text = PrintProperty(calcProp.WyTop, objFormatProv);
                        SectModulYBotBox.Text = PrintProperty(calcProp.WyBot, objFormatProv);
                        SectionModulZBox.Text = PrintProperty(calcProp.Wz, objFormatProv);
                        SectModZTopLeBox.Text = PrintProperty(calcProp.WzTopPos, objFormatProv);
                        SectModZTopRiBox.Text = PrintProperty(calcProp.WzTopNeg, objFormatProv);
                        SectModZBotLeBox.Text = PrintProperty(calcProp.WzBotPos, objFormatProv);
                        SectModZBotRiBox.Text = PrintProperty(calcProp.WzBotNeg, objFormatProv);
                        DistTotHeightBox.Text = PrintProperty(calcProp.TotalHeight, objFormatProv);
                        DistZTopFlangBox.Text = PrintProperty(calcProp.CoordinateTopZ, objFormatProv);
                        DistZBottomPlBox.Text = PrintProperty(calcProp.CoordinateBottomZ, objFormatProv);
                        DistTotlWidthBox.Text = PrintProperty(calcProp.TotalWidth, objFormatProv);
                        DistYTopFLeftBox.Text = PrintProperty(calcProp.CoordinateTopLeftY, objFormatProv);
                        DistYTopRightBox.Text = PrintProperty(calcProp.CoordinateTopRightY, objFormatProv);
                        DistYBottomLeBox.Text = PrintProperty(calcProp.CoordinateBottomLeftY, objFormatProv);
                        DistYBottomRiBox.Text = PrintProperty(calcProp.CoordinateBottomRightY, objFormatProv);
                        SecModWyPlasticB.Text = PrintProperty(calcProp.WyPlastic, objFormatProv);
                        SecModWzPlasticB.Text = PrintProperty(calcProp.WzPlastic, objFormatProv);
                    }
                    else
                    {
                        // Only the first box gets the literal text "null" to mark that no
                        // properties were supplied; the rest are blanked so values from an earlier
                        // profile do not stay on screen.
                        CrossSectAreaBox.Text = "null";
                        WeightPerMetrBox.Text = string.Empty;
                        PaintAreaPerMBox.Text = string.Empty;
                        ShearAreaYDirBox.Text = string.Empty;
                        ShearAreaZDirBox.Text = string.Empty;
                        GravityCentrYBox.Text = string.Empty;
                        GravityCentrZBox.Text = string.Empty;
                        GlobalGCentrYBox.Text = string.Empty;
                        GlobalGCentrZBox.Text = string.Empty;
                        ShearCentreYdBox.Text = string.Empty;
                        ShearCentreZdBox.Text = string.Empty;
                        InertiaMomIxxBox.Text = string.Empty;
                        InertiaMomIyyBox.Text = string.Empty;
                        InertiaMomIzzBox.Text = string.Empty;
                        InertiaMomIyzBox.Text = string.Empty;
                        GlobalIMomIyyBox.Text = string.Empty;
                        GlobalIMomIzzBox.Text = string.Empty;
                        GlobalIMomIyzBox.Text = string.Empty;
                        SectionModulYBox.Text = string.Empty;
                        SectModulYTopBox.Text = string.Empty;
                        SectModulYBotBox.Text = string.Empty;
                        SectionModulZBox.Text = string.Empty;
                        SectModZTopLeBox.Text = string.Empty;
                        SectModZTopRiBox.Text = string.Empty;
                        SectModZBotLeBox.Text = string.Empty;
                        SectModZBotRiBox.Text = string.Empty;
                        DistTotHeightBox.Text = string.Empty;
                        DistZTopFlangBox.Text = string.Empty;
                        DistZBottomPlBox.Text = string.Empty;
                        DistTotlWidthBox.Text = string.Empty;
                        DistYTopFLeftBox.Text = string.Empty;
                        DistYTopRightBox.Text = string.Empty;
                        DistYBottomLeBox.Text = string.Empty;
                        DistYBottomRiBox.Text = string.Empty;
                        SecModWyPlasticB.Text = string.Empty;
                        SecModWzPlasticB.Text = string.Empty;
                    }
                }
            } 
        }

        /// <summary>
        /// Sets the heading shown above the property list; it does not touch the values or the
        /// display units.
        /// </summary>
        public void SetTitle(string newTitle)
        {
            PropertiesTitleLabel.Text = newTitle;
        }

        /// <summary>
        /// Turns one quantity into display text: a null quantity gives "N.A.", otherwise the
        /// quantity formats itself with the pattern "0.00" and the given provider, so a value of
        /// 7.5 in the current display unit comes out with the digits 7.50.
        /// </summary>
        private static string PrintProperty(Quantity prop, IFormatProvider objFormatProv)
        {
            if (prop == null)
            {
                return "N.A.";
            }
            else
                return prop.ToString("0.00", objFormatProv);

        }
    }
}
