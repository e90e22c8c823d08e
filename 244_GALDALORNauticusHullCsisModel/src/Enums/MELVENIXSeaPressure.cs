/*
 * Labels sea-pressure types and offers two selections of them. ShortText(int) maps codes 0 to 9 to
 * texts such as "Static + Dynamic" or "Dynamic heeled (container)", and the enum overload casts
 * and delegates to it. DataSource and DataSourceFatigue each pick six enum members in their own
 * order, and only Static and NoPressure appear in both. Each read builds a new list, so callers
 * may change it freely.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    public class MELVENIXSeaPressureEntry
    {
        private int _pressureType;
        private string _displayString;

        public MELVENIXSeaPressureEntry(int pressureType, string displayString)
        {
            _pressureType = pressureType;
            _displayString = displayString;
        }

        public int PressureType
        {
            get { return _pressureType; }
            set { _pressureType = value; }
        }

        public string DisplayString
        {
            get { return _displayString; }
            set { _displayString = value; }
        }
    }

    public class MELVENIXSeaPressure
    {
        static public string ShortText(int type)
        {
            // The default is "No pressure", matching code 3, so an unmatched code such as 10 shows
            // as no pressure.
            string retVal = "No pressure";
            switch (type)
            {
                case 0: retVal = "Static"; break;
                case 1: retVal = "Static + Dynamic"; break;
                case 2: retVal = "Heeled (general)"; break;
                case 3: retVal = "No pressure"; break;
                case 4: retVal = "Dynamic (roll)"; break;
                case 5: retVal = "Dynamic (pitch)"; break;
                case 6: retVal = "Dynamic (max of pitch and roll)"; break;
                case 7: retVal = "Static heeled"; break;
                case 8: retVal = "Heeled (container)"; break;
                case 9: retVal = "Dynamic heeled (container)"; break;
            }
            return retVal;
        }

        static public string ShortText(MELVENIXSeaPressureEnum type)
        {
            // Text depends on each enum member's numeric value lining up with the int cases above.
            return ShortText((int)type);
        }

        static public System.Collections.ArrayList DataSource
        {
            get
            {
                // Entries are not in numeric order, and NoPressure comes last, so list position
                // cannot stand in for the code; read PressureType instead. The roll, pitch, max
                // and container dynamic types are absent here and appear only in
                // DataSourceFatigue.
                return new System.Collections.ArrayList()
                {
                    new MELVENIXSeaPressureEntry((int)MELVENIXSeaPressureEnum.Static, ShortText(MELVENIXSeaPressureEnum.Static)),
                    new MELVENIXSeaPressureEntry((int)MELVENIXSeaPressureEnum.StaticDynamic, ShortText(MELVENIXSeaPressureEnum.StaticDynamic)),
                    new MELVENIXSeaPressureEntry((int)MELVENIXSeaPressureEnum.Heeled, ShortText(MELVENIXSeaPressureEnum.Heeled)),
                    new MELVENIXSeaPressureEntry((int)MELVENIXSeaPressureEnum.HeeledContainer, ShortText(MELVENIXSeaPressureEnum.HeeledContainer)),
                    new MELVENIXSeaPressureEntry((int)MELVENIXSeaPressureEnum.StaticHeeled, ShortText(MELVENIXSeaPressureEnum.StaticHeeled)),
                    new MELVENIXSeaPressureEntry((int)MELVENIXSeaPressureEnum.NoPressure, ShortText(MELVENIXSeaPressureEnum.NoPressure)),
                };
            }
        }

        static public System.Collections.ArrayList DataSourceFatigue
        {
            get
            {
                // Starts with the four dynamic types and ends with Static and NoPressure.
                // StaticDynamic, Heeled, HeeledContainer and StaticHeeled are not offered in this
                // list.
                return new System.Collections.ArrayList()
                {
                    new MELVENIXSeaPressureEntry((int)MELVENIXSeaPressureEnum.DynamicRoll, ShortText(MELVENIXSeaPressureEnum.DynamicRoll)),
                    new MELVENIXSeaPressureEntry((int)MELVENIXSeaPressureEnum.DynamicPitch, ShortText(MELVENIXSeaPressureEnum.DynamicPitch)),
                    new MELVENIXSeaPressureEntry((int)MELVENIXSeaPressureEnum.DynamicMaxPitchRoll, ShortText(MELVENIXSeaPressureEnum.DynamicMaxPitchRoll)),
                    new MELVENIXSeaPressureEntry((int)MELVENIXSeaPressureEnum.DynamicHeeledContainer, ShortText(MELVENIXSeaPressureEnum.DynamicHeeledContainer)),
                    new MELVENIXSeaPressureEntry((int)MELVENIXSeaPressureEnum.Static, ShortText(MELVENIXSeaPressureEnum.Static)),
                    new MELVENIXSeaPressureEntry((int)MELVENIXSeaPressureEnum.NoPressure, ShortText(MELVENIXSeaPressureEnum.NoPressure)),
                };
            }
        }
    }
}
