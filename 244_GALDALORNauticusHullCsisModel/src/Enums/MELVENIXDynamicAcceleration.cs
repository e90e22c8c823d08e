/*
 * Labels dynamic acceleration directions and lists them as entries. ShortText(int) maps 0 to 3 to
 * "<None>", "Longitudinal", "Transverse" and "Vertical", and the enum overload casts and delegates
 * to it. DataSource pairs each of the four enum members with its label in a new list on each read.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    public class MELVENIXDynamicAccelerationEntry
    {
        private int _acceleration;
        private string _displayString;

        public MELVENIXDynamicAccelerationEntry(int acceleration, string displayString)
        {
            _acceleration = acceleration;
            _displayString = displayString;
        }

        public int Acceleration
        {
            get { return _acceleration; }
            set { _acceleration = value; }
        }

        public string DisplayString
        {
            get { return _displayString; }
            set { _displayString = value; }
        }
    }

    public class MELVENIXDynamicAcceleration
    {
        static public string ShortText(int type)
        {
            // The fallback is "<None>", the same text as code 0, so an unknown value shows as no
            // acceleration.
            string retVal = "<None>";
            switch (type)
            {
                case 0: retVal = "<None>"; break;
                case 1: retVal = "Longitudinal"; break;
                case 2: retVal = "Transverse"; break;
                case 3: retVal = "Vertical"; break;
            }
            return retVal;
        }

        static public string ShortText(MELVENIXDynamicAccelerationEnum type)
        {
            // Which label a member gets depends on its numeric value lining up with the int cases
            // above.
            return ShortText((int)type);
        }

        static public System.Collections.ArrayList DataSource
        {
            get
            {
                // Keys are enum casts. None is included, so "no acceleration" is itself a
                // selectable entry.
                return new System.Collections.ArrayList()
                {
                    new MELVENIXDynamicAccelerationEntry((int)MELVENIXDynamicAccelerationEnum.None, ShortText(MELVENIXDynamicAccelerationEnum.None)),
                    new MELVENIXDynamicAccelerationEntry((int)MELVENIXDynamicAccelerationEnum.Longitudinal, ShortText(MELVENIXDynamicAccelerationEnum.Longitudinal)),
                    new MELVENIXDynamicAccelerationEntry((int)MELVENIXDynamicAccelerationEnum.Transverse, ShortText(MELVENIXDynamicAccelerationEnum.Transverse)),
                    new MELVENIXDynamicAccelerationEntry((int)MELVENIXDynamicAccelerationEnum.Vertical, ShortText(MELVENIXDynamicAccelerationEnum.Vertical))
                };
            }
        }
    }
}
