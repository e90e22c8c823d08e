/*
 * Labels container heights and lists them as entries. ShortText(int) maps codes 0 to 3 to heights
 * in feet and inches. The enum overload casts and delegates to it, so both give the same text for
 * the same number. DataSource pairs each of four enum members with its label in a new list on
 * every read.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    public class MELVENIXContainerHeightEntry
    {
        private int _containerHeight;
        private string _displayString;

        public MELVENIXContainerHeightEntry(int containerHeight, string displayString)
        {
            _containerHeight = containerHeight;
            _displayString = displayString;
        }

        public int ContainerHeight
        {
            get { return _containerHeight; }
            set { _containerHeight = value; }
        }

        public string DisplayString
        {
            get { return _displayString; }
            set { _displayString = value; }
        }
    }

    public class MELVENIXContainerHeight
    {
        static public string ShortText(int type)
        {
            // Codes outside 0 to 3, such as 4 or -1, give "<undefined>".
            string retVal = "<undefined>";
            switch (type)
            {
                case 0: retVal = "8'"; break;
                case 1: retVal = "8'6\" (Standard)"; break;
                case 2: retVal = "9'"; break;
                case 3: retVal = "9'6\" (High Cube)"; break;
            }
            return retVal;
        }

        static public string ShortText(MELVENIXContainerHeightEnum type)
        {
            // The label depends only on the enum's numeric value, so renumbering
            // MELVENIXContainerHeightEnum changes which text each member gets.
            return ShortText((int)type);
        }

        static public System.Collections.ArrayList DataSource
        {
            get
            {
                // Keys are enum casts, so each entry's ContainerHeight is also the code
                // ShortText(int) switches on.
                return new System.Collections.ArrayList()
                {
                    new MELVENIXContainerHeightEntry((int)MELVENIXContainerHeightEnum.ft8, ShortText(MELVENIXContainerHeightEnum.ft8)),
                    new MELVENIXContainerHeightEntry((int)MELVENIXContainerHeightEnum.ft8inc6, ShortText(MELVENIXContainerHeightEnum.ft8inc6)),
                    new MELVENIXContainerHeightEntry((int)MELVENIXContainerHeightEnum.ft9, ShortText(MELVENIXContainerHeightEnum.ft9)),
                    new MELVENIXContainerHeightEntry((int)MELVENIXContainerHeightEnum.ft9inc6, ShortText(MELVENIXContainerHeightEnum.ft9inc6))
                };
            }
        }
    }
}
