/*
 * Supplies the choices for the number of wheels in a group, 1 to 3. ShortText switches directly on
 * WheelsInGroupEnum and returns the count as text, and DataSource pairs each of the three members,
 * cast to int, with that text in a WheelsInGroupEntry.
 */
using System.Collections;

namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    public class WheelsInGroupEntry
    {
        private int _number;
        private string _displayString;

        public WheelsInGroupEntry(int number,
                                  string displayString)
        {
            _number = number;
            _displayString = displayString;
        }

        /// <summary>The WheelsInGroup number</summary>
        public int Number
        {
            get { return _number; }
            set { _number = value; }
        }

        public string DisplayString
        {
            get { return _displayString; }
            set { _displayString = value; }
        }
    }

    public class WheelsInGroup
    {
        public WheelsInGroup()
        {
        }

        public static string ShortText(WheelsInGroupEnum wheelsInGroup)
        {
            // Spelled "<Undefined>" with a capital U, unlike the "<undefined>" of the other
            // lookups, so text comparisons must match this case exactly. Any value that is not
            // One, Two or Three gives it, and there is no int overload, so integer codes must be
            // cast first.
            string retStr = "<Undefined>";
            switch (wheelsInGroup)
            {
                case WheelsInGroupEnum.One: retStr = "1"; break;
                case WheelsInGroupEnum.Two: retStr = "2"; break;
                case WheelsInGroupEnum.Three: retStr = "3"; break;
            }
            return retStr;
        }

        /// <summary>
        /// Returns the data source for the WheelsInGroup.</summary>
        /// <returns>
        /// <br></br>The WheelsInGroup data source.</returns>
        public static ArrayList DataSource
        {
            get
            {
                // A new list is built on each read, ordered One, Two, Three.
                ArrayList dataSource = new ArrayList();
                dataSource.Add(new WheelsInGroupEntry((int)WheelsInGroupEnum.One, ShortText(WheelsInGroupEnum.One)));
                dataSource.Add(new WheelsInGroupEntry((int)WheelsInGroupEnum.Two, ShortText(WheelsInGroupEnum.Two)));
                dataSource.Add(new WheelsInGroupEntry((int)WheelsInGroupEnum.Three, ShortText(WheelsInGroupEnum.Three)));
                return dataSource;
            }
        }
    }
}
