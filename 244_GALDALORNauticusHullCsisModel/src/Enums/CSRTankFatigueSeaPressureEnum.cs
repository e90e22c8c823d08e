/*
 * Labels CSRTankFatigueSeaPressureEnum values and lists all three as key-and-label entries.
 * ShortText gives "No pressure", "Dynamic Sb" or "Dynamic Po". DataSource keys each
 * CSRTankFatigueSeaPressureEntry by the enum's integer value. A new list is made on each read.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    /// <summary>
    /// Holds one pressure-type key and its text. Both are settable.
    /// </summary>
    public class CSRTankFatigueSeaPressureEntry
    {
        private int _pressureType;
        private string _displayString;

        public CSRTankFatigueSeaPressureEntry(int pressureType, string displayString)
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

    public class CSRTankFatigueSeaPressure
    {
        static public string ShortText(CSRTankFatigueSeaPressureEnum type)
        {
            // The default is "No pressure" rather than "<undefined>", so an unknown value shows
            // the same text as NoPressure.
            string retVal = "No pressure";
            switch (type)
            {
                case CSRTankFatigueSeaPressureEnum.NoPressure: retVal = "No pressure"; break;
                case CSRTankFatigueSeaPressureEnum.DynamicStarboard: retVal = "Dynamic Sb"; break;
                case CSRTankFatigueSeaPressureEnum.DynamicPort: retVal = "Dynamic Po"; break;
            }
            return retVal;
        }

        static public System.Collections.ArrayList DataSource
        {
            get
            {
                // Keys come from enum casts, so a selected entry's PressureType can be cast
                // straight back to the enum.
                return new System.Collections.ArrayList()
                {
                    new CSRTankFatigueSeaPressureEntry((int)CSRTankFatigueSeaPressureEnum.NoPressure, ShortText(CSRTankFatigueSeaPressureEnum.NoPressure)),
                    new CSRTankFatigueSeaPressureEntry((int)CSRTankFatigueSeaPressureEnum.DynamicStarboard, ShortText(CSRTankFatigueSeaPressureEnum.DynamicStarboard)),
                    new CSRTankFatigueSeaPressureEntry((int)CSRTankFatigueSeaPressureEnum.DynamicPort, ShortText(CSRTankFatigueSeaPressureEnum.DynamicPort))
                };
            }
        }
    }
}
