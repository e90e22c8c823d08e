/*
 * Labels CSRTankFatigueInternalPressureEnum values by the acceleration named in each member and
 * lists all five as entries. ShortText writes each as a short acceleration symbol; for example,
 * DueToNegTransverseAcc gives "Due to -a_t". DataSource keys each
 * CSRTankFatigueInternalPressureEntry with the enum's integer value. Each read of DataSource
 * builds a new list.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    /// <summary>
    /// Pairs an integer pressure-type key with its label. Both properties are settable.
    /// </summary>
    public class CSRTankFatigueInternalPressureEntry
    {
        private int _pressureType;
        private string _displayString;

        public CSRTankFatigueInternalPressureEntry(int pressureType, string displayString)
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

    public class CSRTankFatigueInternalPressure
    {
        static public string ShortText(CSRTankFatigueInternalPressureEnum type)
        {
            // Unmatched values fall back to "No pressure", so by label alone they cannot be told
            // apart from NoPressure.
            string retVal = "No pressure";
            switch (type)
            {
                case CSRTankFatigueInternalPressureEnum.NoPressure: retVal = "No pressure"; break;
                case CSRTankFatigueInternalPressureEnum.DueToLongitudinalAcc: retVal = "Due to a_lng"; break;
                case CSRTankFatigueInternalPressureEnum.DueToPosTransverseAcc: retVal = "Due to +a_t"; break;
                case CSRTankFatigueInternalPressureEnum.DueToNegTransverseAcc: retVal = "Due to -a_t"; break;
                case CSRTankFatigueInternalPressureEnum.DueToVerticalAcc: retVal = "Due to a_v"; break;
            }
            return retVal;
        }

        static public System.Collections.ArrayList DataSource
        {
            get
            {
                // The order is NoPressure, then longitudinal, positive transverse, negative
                // transverse and vertical. Keys come from casting, so a list position need not
                // equal the key.
                return new System.Collections.ArrayList()
                {
                    new CSRTankFatigueInternalPressureEntry((int)CSRTankFatigueInternalPressureEnum.NoPressure, ShortText(CSRTankFatigueInternalPressureEnum.NoPressure)),
                    new CSRTankFatigueInternalPressureEntry((int)CSRTankFatigueInternalPressureEnum.DueToLongitudinalAcc, ShortText(CSRTankFatigueInternalPressureEnum.DueToLongitudinalAcc)),
                    new CSRTankFatigueInternalPressureEntry((int)CSRTankFatigueInternalPressureEnum.DueToPosTransverseAcc, ShortText(CSRTankFatigueInternalPressureEnum.DueToPosTransverseAcc)),
                    new CSRTankFatigueInternalPressureEntry((int)CSRTankFatigueInternalPressureEnum.DueToNegTransverseAcc, ShortText(CSRTankFatigueInternalPressureEnum.DueToNegTransverseAcc)),
                    new CSRTankFatigueInternalPressureEntry((int)CSRTankFatigueInternalPressureEnum.DueToVerticalAcc, ShortText(CSRTankFatigueInternalPressureEnum.DueToVerticalAcc))
                };
            }
        }
    }
}
