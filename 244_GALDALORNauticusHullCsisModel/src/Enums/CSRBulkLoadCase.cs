/*
 * Maps each CSRBulkLoadCaseEnum value to a short label and builds a list of key-and-label pairs
 * from those labels. CSRBulkLoadCaseEntry holds one pair. CSRBulkLoadCase.ShortText produces each
 * label, and DataSource calls it once per load case to fill each entry. The list is rebuilt on
 * every read of DataSource, so callers share no state and may change what they get.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    /// <summary>
    /// Mutable pair of an integer load-case key and its display text. Both setters let a caller
    /// renumber or relabel an entry after it is built.
    /// </summary>
    public class CSRBulkLoadCaseEntry
    {
        private int _loadCase;
        private string _displayString;

        public CSRBulkLoadCaseEntry(int loadCase, string displayString)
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

    public class CSRBulkLoadCase
    {
        static public string ShortText(CSRBulkLoadCaseEnum type)
        {
            // Starts from "<undefined>", so any value without a case below still yields text
            // rather than null. This includes an integer cast to the enum that matches no member.
            string retVal = "<undefined>";
            switch (type)
            {
                case CSRBulkLoadCaseEnum.Undefined: retVal = "<undefined>"; break;
                case CSRBulkLoadCaseEnum.H1: retVal = "H1"; break;
                case CSRBulkLoadCaseEnum.H2: retVal = "H2"; break;
                case CSRBulkLoadCaseEnum.F1: retVal = "F1"; break;
                case CSRBulkLoadCaseEnum.F2: retVal = "F2"; break;
                case CSRBulkLoadCaseEnum.R1: retVal = "R1"; break;
                case CSRBulkLoadCaseEnum.R2: retVal = "R2"; break;
                case CSRBulkLoadCaseEnum.P1: retVal = "P1"; break;
                case CSRBulkLoadCaseEnum.P2: retVal = "P2"; break;
                case CSRBulkLoadCaseEnum.Harbour: retVal = "Harbour"; break;
                case CSRBulkLoadCaseEnum.Static: retVal = "Static"; break;
            }
            return retVal;
        }

        static public System.Collections.ArrayList DataSource
        {
            get
            {
                // Keys are the literals 1 to 10 in list order, not casts of the enum, so Undefined
                // has no entry. A new load case needs both a ShortText case and a line here with
                // the next number, for example 11.
                return new System.Collections.ArrayList()
                {
                    new CSRBulkLoadCaseEntry(1, ShortText(CSRBulkLoadCaseEnum.H1)),
                    new CSRBulkLoadCaseEntry(2, ShortText(CSRBulkLoadCaseEnum.H2)),
                    new CSRBulkLoadCaseEntry(3, ShortText(CSRBulkLoadCaseEnum.F1)),
                    new CSRBulkLoadCaseEntry(4, ShortText(CSRBulkLoadCaseEnum.F2)),
                    new CSRBulkLoadCaseEntry(5, ShortText(CSRBulkLoadCaseEnum.R1)),
                    new CSRBulkLoadCaseEntry(6, ShortText(CSRBulkLoadCaseEnum.R2)),
                    new CSRBulkLoadCaseEntry(7, ShortText(CSRBulkLoadCaseEnum.P1)),
                    new CSRBulkLoadCaseEntry(8, ShortText(CSRBulkLoadCaseEnum.P2)),
                    new CSRBulkLoadCaseEntry(9, ShortText(CSRBulkLoadCaseEnum.Harbour)),
                    new CSRBulkLoadCaseEntry(10, ShortText(CSRBulkLoadCaseEnum.Static))
                };
            }
        }
    }
}
