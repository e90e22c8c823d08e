/*
 * Labels CSRTankDynamicLoadCaseEnum values with short codes and lists them as numbered entries.
 * ShortText reduces each case to its number and sub-letter; for example, LC5b becomes "5b".
 * DataSource wraps the nine labels in CSRTankDynamicLoadCaseEntry objects. Each read of DataSource
 * builds a new list.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    /// <summary>
    /// Pairs an integer load-case key with its label. Both values can be changed after
    /// construction.
    /// </summary>
    public class CSRTankDynamicLoadCaseEntry
    {
        private int _loadCase;
        private string _displayString;

        public CSRTankDynamicLoadCaseEntry(int loadCase, string displayString)
        {
            _loadCase = loadCase;
            _displayString = displayString;
        }

        public int LoadCase
        {
            get { return _loadCase; }
            set { _loadCase = value; }
        }

        public string DisplayString
        {
            get { return _displayString; }
            set { _displayString = value; }
        }
    }

    public class CSRTankDynamicLoadCase
    {
        static public string ShortText(CSRTankDynamicLoadCaseEnum type)
        {
            // Any value without a case below returns "<undefined>".
            string retVal = "<undefined>";
            switch (type)
            {
                case CSRTankDynamicLoadCaseEnum.LC1: retVal = "1"; break;
                case CSRTankDynamicLoadCaseEnum.LC2: retVal = "2"; break;
                case CSRTankDynamicLoadCaseEnum.LC3: retVal = "3"; break;
                case CSRTankDynamicLoadCaseEnum.LC4: retVal = "4"; break;
                case CSRTankDynamicLoadCaseEnum.LC5a: retVal = "5a"; break;
                case CSRTankDynamicLoadCaseEnum.LC5b: retVal = "5b"; break;
                case CSRTankDynamicLoadCaseEnum.LC6a: retVal = "6a"; break;
                case CSRTankDynamicLoadCaseEnum.LC6b: retVal = "6b"; break;
                case CSRTankDynamicLoadCaseEnum.Harbour: retVal = "Harbour"; break;
            }
            return retVal;
        }

        static public System.Collections.ArrayList DataSource
        {
            get
            {
                // Keys run 1 to 9 by position, not by enum cast: LC5a gets 5, LC5b gets 6, LC6a
                // gets 7, LC6b gets 8 and Harbour gets 9. From LC5a onward, therefore, the key is
                // a list position and not the digit shown in the label.
                return new System.Collections.ArrayList()
                {
                    new CSRTankDynamicLoadCaseEntry(1, ShortText(CSRTankDynamicLoadCaseEnum.LC1)),
                    new CSRTankDynamicLoadCaseEntry(2, ShortText(CSRTankDynamicLoadCaseEnum.LC2)),
                    new CSRTankDynamicLoadCaseEntry(3, ShortText(CSRTankDynamicLoadCaseEnum.LC3)),
                    new CSRTankDynamicLoadCaseEntry(4, ShortText(CSRTankDynamicLoadCaseEnum.LC4)),
                    new CSRTankDynamicLoadCaseEntry(5, ShortText(CSRTankDynamicLoadCaseEnum.LC5a)),
                    new CSRTankDynamicLoadCaseEntry(6, ShortText(CSRTankDynamicLoadCaseEnum.LC5b)),
                    new CSRTankDynamicLoadCaseEntry(7, ShortText(CSRTankDynamicLoadCaseEnum.LC6a)),
                    new CSRTankDynamicLoadCaseEntry(8, ShortText(CSRTankDynamicLoadCaseEnum.LC6b)),
                    new CSRTankDynamicLoadCaseEntry(9, ShortText(CSRTankDynamicLoadCaseEnum.Harbour))
                };
            }
        }
    }
}
