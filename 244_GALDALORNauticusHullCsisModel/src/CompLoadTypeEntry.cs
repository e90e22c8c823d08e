/*
 * Holds an integer rule code together with the text shown for it; the constructor sets both, and
 * the read-write properties can replace them later.
 */
using System;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
    public class CompLoadTypeEntry
    {
        /// <summary>
        /// Neither argument is checked, so a null display string is stored as given.
        /// </summary>
        public CompLoadTypeEntry(int ruleCode, String displayString)
        {
            _ruleCode = ruleCode;
            _displayString = displayString;
        }

        public int RuleCode
        {
            get
            {
                return _ruleCode;
            }
            set
            {
                _ruleCode = value;
            }
        }

        public string DisplayString
        {
            get
            {
                return _displayString;
            }
            set
            {
                _displayString = value;
            }
        }

        private int _ruleCode;
        private string _displayString;

    }
}
