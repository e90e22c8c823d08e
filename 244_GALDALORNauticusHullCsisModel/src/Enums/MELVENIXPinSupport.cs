/*
 * Labels pin-support directions and offers two selections of them. ShortText(int) maps 0 to 3 to
 * "X", "Y", "XY" and "Z", and the enum overload casts and delegates to it. DataSource lists X, Y
 * and XY, while DataSourceMPV lists X, XY and Z. Each read of either list builds it anew.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    public class MELVENIXPinSupportEntry
    {
        private int _pinSupport;
        private string _displayString;

        public MELVENIXPinSupportEntry(int pinSupport, string displayString)
        {
            _pinSupport = pinSupport;
            _displayString = displayString;
        }

        public int PinSupport
        {
            get { return _pinSupport; }
            set { _pinSupport = value; }
        }

        public string DisplayString
        {
            get { return _displayString; }
            set { _displayString = value; }
        }
    }

    public class MELVENIXPinSupport
    {
        static public string ShortText(int type)
        {
            // Codes outside 0 to 3 return "<undefined>".
            string retVal = "<undefined>";
            switch (type)
            {
                case 0: retVal = "X"; break;
                case 1: retVal = "Y"; break;
                case 2: retVal = "XY"; break;
                case 3: retVal = "Z"; break;
            }
            return retVal;
        }

        static public string ShortText(MELVENIXPinSupportEnum type)
        {
            // Labels follow the enum's numeric values, so X, Y, XY and Z must stay aligned with
            // the cases above.
            return ShortText((int)type);
        }

        static public System.Collections.ArrayList DataSource
        {
            get
            {
                // Z has a label but no entry here, so it can only be chosen from DataSourceMPV.
                return new System.Collections.ArrayList()
                {
                    new MELVENIXPinSupportEntry((int)MELVENIXPinSupportEnum.X, ShortText(MELVENIXPinSupportEnum.X)),
                    new MELVENIXPinSupportEntry((int)MELVENIXPinSupportEnum.Y, ShortText(MELVENIXPinSupportEnum.Y)),
                    new MELVENIXPinSupportEntry((int)MELVENIXPinSupportEnum.XY, ShortText(MELVENIXPinSupportEnum.XY))
                };
            }
        }

        static public System.Collections.ArrayList DataSourceMPV
        {
            get
            {
                // Y is left out and Z is added, so the two lists share only X and XY.
                return new System.Collections.ArrayList()
                {
                    new MELVENIXPinSupportEntry((int)MELVENIXPinSupportEnum.X, ShortText(MELVENIXPinSupportEnum.X)),
                    new MELVENIXPinSupportEntry((int)MELVENIXPinSupportEnum.XY, ShortText(MELVENIXPinSupportEnum.XY)),
                    new MELVENIXPinSupportEntry((int)MELVENIXPinSupportEnum.Z, ShortText(MELVENIXPinSupportEnum.Z))
                };
            }
        }
    }
}
