using System;
using System.Globalization;
using System.Windows.Data;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Converters
{
    /// <summary>
    /// True when a position has a compartment on its P2 side too; false on the outer shell and the exposed decks and
    /// superstructure/deckhouse walls, where the sea or the weather is on the other side.
    /// </summary>
    public class IsComp2ApplicableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is int) && !(value is MEnumLevel1))
                return false;
            switch ((MEnumLevel1)(int)value)
            {
                case MEnumLevel1.GBOTTOM:
                case MEnumLevel1.SBOTTOM:
                case MEnumLevel1.DBOTTOM:
                case MEnumLevel1.BILGE:
                case MEnumLevel1.SIDE:
                case MEnumLevel1.SHEER:
                case MEnumLevel1.STRDECK:
                case MEnumLevel1.WEATHERDECK:
                case MEnumLevel1.FCLE_DECK:
                case MEnumLevel1.POOP_DECK:
                case MEnumLevel1.HSIDECOAMING:
                case MEnumLevel1.HENDCOAMING:
                case MEnumLevel1.HOUSE_FRONT:
                case MEnumLevel1.HOUSE_SIDE:
                case MEnumLevel1.HOUSE_AFT:
                case MEnumLevel1.HOUSE_TOP:
                case MEnumLevel1.SUPER_FRONT:
                case MEnumLevel1.SUPER_SIDE:
                case MEnumLevel1.SUPER_AFT:
                case MEnumLevel1.SUPER_TOP:
                case MEnumLevel1.HATCHCOVER_WD:
                case MEnumLevel1.TRANSOM:
                case MEnumLevel1.WETDECK:
                    return false;
            }
            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
