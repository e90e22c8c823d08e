/*
 * Labels stanchion positions and lists the two choices. ShortText(int) has cases only for 1 ("Deck
 * corner") and 2 ("User specified"), and the enum overload casts and delegates to it. DataSource
 * pairs DeckCorner and UserSpecified with their labels in a new list on each read.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    public class StanchionsPosEntry
    {
        private int _position;
        private string _displayString;

        public StanchionsPosEntry(int position, string displayString)
        {
            _position = position;
            _displayString = displayString;
        }

        public int Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public string DisplayString
        {
            get { return _displayString; }
            set { _displayString = value; }
        }
    }

    public class StanchionsPos
    {
        static public string ShortText(int type)
        {
            // There is no case for 0, so a zero code, which is the default of an int field, shows
            // "<undefined>".
            string retVal = "<undefined>";
            switch (type)
            {
                case 1: retVal = "Deck corner"; break;
                case 2: retVal = "User specified"; break;
            }
            return retVal;
        }

        static public string ShortText(StanchionsPosEnum type)
        {
            return ShortText((int)type);
        }

        static public System.Collections.ArrayList DataSource
        {
            get
            {
                // Keys come from enum casts, so the labels above appear only if DeckCorner and
                // UserSpecified have the values 1 and 2.
                return new System.Collections.ArrayList()
                {
                    new StanchionsPosEntry((int)StanchionsPosEnum.DeckCorner, ShortText(StanchionsPosEnum.DeckCorner)),
                    new StanchionsPosEntry((int)StanchionsPosEnum.UserSpecified, ShortText(StanchionsPosEnum.UserSpecified))
                };
            }
        }
    }
}
