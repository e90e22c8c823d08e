/*
 * Supplies the choices for how the torsional moment is given. ShortText maps code 1 to "Give
 * value" and 2 to "Give container data", and DataSource wraps both codes with their texts in
 * TorsionalMomentCalcEntry objects for a list. The enum overload casts to int and reuses the same
 * switch.
 */
using System.Collections;

namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    public class TorsionalMomentCalcEntry
    {
        private int _value;
        private string _displayString;

        /// <summary>
        /// Both members have public setters, so an entry can be changed after it has been put in a
        /// list.
        /// </summary>
        public TorsionalMomentCalcEntry(int value,
                                        string displayString)
        {
            _value = value;
            _displayString = displayString;
        }

        /// <summary>The TorsionalMomentCalc value</summary>
        public int Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public string DisplayString
        {
            get { return _displayString; }
            set { _displayString = value; }
        }
    }
    public class TorsionalMomentCalc
    {
        public TorsionalMomentCalc()
        {
        }

        /// <summary>
        /// Returns the Short text (used in user interface) for TorsionalMomentCalc</summary>
        /// <param name="type">
        /// TorsionalMomentCalc type</param>
        /// <returns>
        /// text string</returns>
        public static string ShortText(int type)
        {
            // Code 0 and anything above 2 have no case and keep this text.
            string retStr = "<undefined>";
            switch (type)
            {
                case 1: retStr = "Give value"; break;
                case 2: retStr = "Give container data"; break;
            }
            return retStr;
        }
        public static string ShortText(TorsionalMomentCalcEnum type)
        {
            return ShortText((int)type);
        }
        /// <summary>
        /// Returns the data source for the TorsionalMomentCalc.</summary>
        /// <returns>
        /// <br></br>The TorsionalMomentCalc data source.</returns>
        public static ArrayList DataSource
        {
            get
            {
                // Built anew on each read, with the two choices in a fixed order, value first.
                ArrayList dataSource = new ArrayList();
                dataSource.Add(new TorsionalMomentCalcEntry((int)TorsionalMomentCalcEnum.GiveValue, ShortText(TorsionalMomentCalcEnum.GiveValue)));
                dataSource.Add(new TorsionalMomentCalcEntry((int)TorsionalMomentCalcEnum.GiveConatinerData, ShortText(TorsionalMomentCalcEnum.GiveConatinerData)));
                return dataSource;
            }
        }
    }
}
