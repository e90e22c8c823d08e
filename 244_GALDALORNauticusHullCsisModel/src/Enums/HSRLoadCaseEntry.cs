/*
 * Holds an integer load-case key with its display text, both readable and settable. No labels or
 * list are built here, so callers supply both values.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    public class HSRLoadCaseEntry
    {
        private int _loadCase;
        private string _displayString;

        public HSRLoadCaseEntry(int loadCase, string displayString)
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
}
