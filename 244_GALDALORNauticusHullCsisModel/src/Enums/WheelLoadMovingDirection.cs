/*
 * Supplies the choices for how a wheel load may move. ShortText maps 1 to "Moves free", 2 to
 * "Along ship" and 3 to "Across ship", and DataSource wraps the three WheelLoadMovingDirectionEnum
 * values with those texts in WheelLoadMovingDirectionEntry objects. The enum overload of ShortText
 * casts to int, so the two overloads give the same text for the same value.
 */
using System.Collections;

namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    public class WheelLoadMovingDirectionEntry
    {
        private int _direction;
        private string _displayString;

        /// <summary>
        /// Direction holds the enum value as a plain int so a list control can bind to it, and both
        /// properties can be set after construction.
        /// </summary>
        public WheelLoadMovingDirectionEntry(int direction,
                                             string displayString)
        {
            _direction = direction;
            _displayString = displayString;
        }

        /// <summary>The WheelLoadMovingDirection area</summary>
        public int Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        public string DisplayString
        {
            get { return _displayString; }
            set { _displayString = value; }
        }
    }
    public class WheelLoadMovingDirection
    {
        public WheelLoadMovingDirection()
        {
        }

        /// <summary>
        /// Returns the Short text (used in user interface) for WheelLoadMovingDirection</summary>
        /// <param name="type">
        /// WheelLoadMovingDirection Area type</param>
        /// <returns>
        /// text string</returns>
        public static string ShortText(int type)
        {
            // There is no case for 0, so 0 and any code outside 1 to 3 give this text.
            string retStr = "<undefined>";
            switch (type)
            {
                case 1: retStr = "Moves free"; break;
                case 2: retStr = "Along ship"; break;
                case 3: retStr = "Across ship"; break;
            }
            return retStr;
        }
        public static string ShortText(WheelLoadMovingDirectionEnum type)
        {
            return ShortText((int)type);
        }
        /// <summary>
        /// Returns the data source for the WheelLoadMovingDirection.</summary>
        /// <returns>
        /// <br></br>The WheelLoadMovingDirection data source.</returns>
        public static ArrayList DataSource
        {
            get
            {
                // Each read returns a new list in the order free, along ship, across ship.
                ArrayList dataSource = new ArrayList();
                dataSource.Add(new WheelLoadMovingDirectionEntry((int)WheelLoadMovingDirectionEnum.Free, ShortText(WheelLoadMovingDirectionEnum.Free)));
                dataSource.Add(new WheelLoadMovingDirectionEntry((int)WheelLoadMovingDirectionEnum.AlongShip, ShortText(WheelLoadMovingDirectionEnum.AlongShip)));
                dataSource.Add(new WheelLoadMovingDirectionEntry((int)WheelLoadMovingDirectionEnum.AcrossShip, ShortText(WheelLoadMovingDirectionEnum.AcrossShip)));
                return dataSource;
            }
        }
    }
}
