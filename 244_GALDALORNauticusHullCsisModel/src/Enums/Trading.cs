/*
 * Supplies the trading area choices. ShortText maps 0 to "World Wide" and 1 to "North Atlantic",
 * and DataSource pairs each TradingEnum value with that text in a TradingEntry for binding to a
 * list.
 */
using System.Collections;

namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    public class TradingEntry
    {
        private int _trading;
        private string _displayString;

        public TradingEntry(int trading,
                                  string displayString)
        {
            _trading = trading;
            _displayString = displayString;
        }

        /// <summary>The Trading area</summary>
        public int Trading
        {
            get { return _trading; }
            set { _trading = value; }
        }

        public string DisplayString
        {
            get { return _displayString; }
            set { _displayString = value; }
        }
    }
    public class Trading
    {
        public Trading()
        {
        }

        /// <summary>
        /// Returns the Short text (used in user interface) for Trading</summary>
        /// <param name="type">
        /// Trading Area type</param>
        /// <returns>
        /// text string</returns>
        public static string ShortText(int type)
        {
            // Unlike lookups that reserve 0 for an undefined value, here 0 is a real choice, so
            // only codes other than 0 and 1 give "<undefined>".
            string retStr = "<undefined>";
            switch (type)
            {
                case 0: retStr = "World Wide"; break;
                case 1: retStr = "North Atlantic"; break;
            }
            return retStr;
        }
        public static string ShortText(TradingEnum type)
        {
            // Correct only while the enum values stay 0 and 1, since the int switch is used.
            return ShortText((int)type);
        }
        /// <summary>
        /// Returns the data source for the Trading.</summary>
        /// <returns>
        /// <br></br>The Trading data source.</returns>
        public static ArrayList DataSource
        {
            get
            {
                // A fresh list is built on every read, with world wide first.
                ArrayList dataSource = new ArrayList();
                dataSource.Add(new TradingEntry((int)TradingEnum.WorldWide, ShortText(TradingEnum.WorldWide)));
                dataSource.Add(new TradingEntry((int)TradingEnum.NorthAtlatic, ShortText(TradingEnum.NorthAtlatic)));
                return dataSource;
            }
        }
    }
}
