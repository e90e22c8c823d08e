/*
 * Labels container lengths and offers two lists of them. ShortText(int) maps 0 to "20'" and 1 to
 * "40'", and the enum overload delegates through a cast. DataSource lists both lengths, while
 * DataSource20ft lists only the 20-foot one, so a caller bound to it can pick nothing else.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    public class MELVENIXContainerLengthEntry
    {
        private int _containerLengt;
        private string _displayString;

        public MELVENIXContainerLengthEntry(int containerLength, string displayString)
        {
            _containerLengt = containerLength;    
            _displayString = displayString;
        }

        public int ContainerLength
        {
            get { return _containerLengt; }
            set { _containerLengt = value; }
        }

        public string DisplayString
        {
            get { return _displayString; }
            set { _displayString = value; }
        }
    }

    public class MELVENIXContainerLength
    {
        static public string ShortText(int type)
        {
            // Any code other than 0 or 1 returns "<undefined>".
            string retVal = "<undefined>";
            switch (type)
            {
                case 0: retVal = "20'"; break;
                case 1: retVal = "40'"; break;
            }
            return retVal;
        }

        static public string ShortText(MELVENIXContainerLengthEnum type)
        {
            // The text depends on ft20 and ft40 having the numeric values matched above.
            return ShortText((int)type);
        }

        static public System.Collections.ArrayList DataSource
        {
            get
            {
                return new System.Collections.ArrayList()
                {
                    new MELVENIXContainerLengthEntry((int)MELVENIXContainerLengthEnum.ft20, ShortText(MELVENIXContainerLengthEnum.ft20)),
                    new MELVENIXContainerLengthEntry((int)MELVENIXContainerLengthEnum.ft40, ShortText(MELVENIXContainerLengthEnum.ft40))
                };
            }
        }

        /// <summary>
        /// Holds the same single entry as the first item of DataSource, built anew on each read.
        /// </summary>
        static public System.Collections.ArrayList DataSource20ft
        {
            get
            {
                return new System.Collections.ArrayList()
                {
                    new MELVENIXContainerLengthEntry((int)MELVENIXContainerLengthEnum.ft20, ShortText(MELVENIXContainerLengthEnum.ft20))
                };
            }
        }
    }
}
