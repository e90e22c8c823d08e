/*
 * Labels CSRTankShearForceCorrectionEnum values and lists them as entries. Unlike the
 * bending-moment correction, it has a third choice, OnlyIfTargetExceeded, shown as "If target
 * exceeded". DataSource keys each CSRTankShearForceCorrectionEntry with the enum's integer value
 * and returns a new list on each read.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    public class CSRTankShearForceCorrectionEntry
    {
        private int _SFCorrection;
        private string _displayString;

        public CSRTankShearForceCorrectionEntry(int SFCorrection, string displayString)
        {
            _SFCorrection = SFCorrection;
            _displayString = displayString;
        }

        public int SFCorrection
        {
            get { return _SFCorrection; }
            set { _SFCorrection = value; }
        }

        public string DisplayString
        {
            get { return _displayString; }
            set { _displayString = value; }
        }
    }

    public class CSRTankShearForceCorrection
    {
        static public string ShortText(CSRTankShearForceCorrectionEnum type)
        {
            // Values other than the three listed give "<undefined>".
            string retVal = "<undefined>";
            switch (type)
            {
                case CSRTankShearForceCorrectionEnum.Yes: retVal = "Always"; break;
                case CSRTankShearForceCorrectionEnum.No: retVal = "Never"; break;
                case CSRTankShearForceCorrectionEnum.OnlyIfTargetExceeded: retVal = "If target exceeded"; break;
            }
            return retVal;
        }

        static public System.Collections.ArrayList DataSource
        {
            get
            {
                // All three named choices appear, so every value ShortText labels can be selected
                // from this list; only the fallback cannot.
                return new System.Collections.ArrayList()
                {
                    new CSRTankShearForceCorrectionEntry((int)CSRTankShearForceCorrectionEnum.Yes, ShortText(CSRTankShearForceCorrectionEnum.Yes)),
                    new CSRTankShearForceCorrectionEntry((int)CSRTankShearForceCorrectionEnum.No, ShortText(CSRTankShearForceCorrectionEnum.No)),
                    new CSRTankShearForceCorrectionEntry((int)CSRTankShearForceCorrectionEnum.OnlyIfTargetExceeded, ShortText(CSRTankShearForceCorrectionEnum.OnlyIfTargetExceeded))
                };
            }
        }
    }
}
