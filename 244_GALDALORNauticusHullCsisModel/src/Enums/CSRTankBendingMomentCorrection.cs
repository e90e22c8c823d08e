/*
 * Labels the two CSRTankBendingMomentCorrectionEnum values and lists them as key-and-label
 * entries. ShortText turns Yes into "Always" and No into "Never". DataSource pairs each label with
 * the enum's own integer value, so the keys follow the enum rather than a fixed count.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    public class CSRTankBendingMomentCorrectionEntry
    {
        private int _BMCorrection;
        private string _displayString;

        public CSRTankBendingMomentCorrectionEntry(int BMCorrection, string displayString)
        {
            _BMCorrection = BMCorrection;
            _displayString = displayString;
        }

        public int BMCorrection
        {
            get { return _BMCorrection; }
            set { _BMCorrection = value; }
        }

        public string DisplayString
        {
            get { return _displayString; }
            set { _displayString = value; }
        }
    }

    public class CSRTankBendingMomentCorrection
    {
        static public string ShortText(CSRTankBendingMomentCorrectionEnum type)
        {
            // Any value other than Yes or No falls through to "<undefined>".
            string retVal = "<undefined>";
            switch (type)
            {
                case CSRTankBendingMomentCorrectionEnum.Yes: retVal = "Always"; break;
                case CSRTankBendingMomentCorrectionEnum.No: retVal = "Never"; break;
            }
            return retVal;
        }

        static public System.Collections.ArrayList DataSource
        {
            get
            {
                // Keys are cast from the enum, so casting an entry's BMCorrection back to the enum
                // gives the original member.
                return new System.Collections.ArrayList()
                {
                    new CSRTankBendingMomentCorrectionEntry((int)CSRTankBendingMomentCorrectionEnum.Yes, ShortText(CSRTankBendingMomentCorrectionEnum.Yes)),
                    new CSRTankBendingMomentCorrectionEntry((int)CSRTankBendingMomentCorrectionEnum.No, ShortText(CSRTankBendingMomentCorrectionEnum.No))
                };
            }
        }
    }
}
