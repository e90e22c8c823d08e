/*
 * Labels hatch-cover numbers in two ways over the same MELVENIXHatchCoverNoEnum and
 * MELVENIXHatchCoverNoEntry. MELVENIXHatchCoverNo maps 0 to "Deck" and 1 to 4 to their digits, and
 * lists all five. HatchCoverForMpv maps 0 to "Deck" and 1 to "Hatch", and lists only those two.
 * Each class's enum overload casts and delegates to its own int overload, and each DataSource read
 * builds a new list.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    /// <summary>
    /// Pairs an integer hatch-cover key with its label. HatchCoverForMpv reuses this type, so the
    /// same key can carry different text depending on which class built the entry.
    /// </summary>
    public class MELVENIXHatchCoverNoEntry
    {
        private int _hatchCoverNo;
        private string _displayString;

        public MELVENIXHatchCoverNoEntry(int hatchCoverNo, string displayString)
        {
            _hatchCoverNo = hatchCoverNo;
            _displayString = displayString;
        }

        public int HatchCoverNo
        {
            get { return _hatchCoverNo; }
            set { _hatchCoverNo = value; }
        }

        public string DisplayString
        {
            get { return _displayString; }
            set { _displayString = value; }
        }
    }

    public class MELVENIXHatchCoverNo
    {
        static public string ShortText(int type)
        {
            // Numbers outside 0 to 4 give "<undefined>".
            string retVal = "<undefined>";
            switch (type)
            {
                case 0: retVal = "Deck"; break;
                case 1: retVal = "1"; break;
                case 2: retVal = "2"; break;
                case 3: retVal = "3"; break;
                case 4: retVal = "4"; break;
            }
            return retVal;
        }

        static public string ShortText(MELVENIXHatchCoverNoEnum type)
        {
            return ShortText((int)type);
        }

        static public System.Collections.ArrayList DataSource
        {
            get
            {
                // Keys are enum casts, in order from DeckPanel to No4.
                return new System.Collections.ArrayList()
                {
                    new MELVENIXHatchCoverNoEntry((int)MELVENIXHatchCoverNoEnum.DeckPanel, ShortText(MELVENIXHatchCoverNoEnum.DeckPanel)),
                    new MELVENIXHatchCoverNoEntry((int)MELVENIXHatchCoverNoEnum.No1, ShortText(MELVENIXHatchCoverNoEnum.No1)),
                    new MELVENIXHatchCoverNoEntry((int)MELVENIXHatchCoverNoEnum.No2, ShortText(MELVENIXHatchCoverNoEnum.No2)),
                    new MELVENIXHatchCoverNoEntry((int)MELVENIXHatchCoverNoEnum.No3, ShortText(MELVENIXHatchCoverNoEnum.No3)),
                    new MELVENIXHatchCoverNoEntry((int)MELVENIXHatchCoverNoEnum.No4, ShortText(MELVENIXHatchCoverNoEnum.No4))
                };
            }
        }
    }

    /// <summary>
    /// Alternative labelling of the same keys: No1 shows as "Hatch" here but as "1" through
    /// MELVENIXHatchCoverNo, and only DeckPanel and No1 are listed.
    /// </summary>
    public class HatchCoverForMpv
    {
        /// <summary>
        /// Only 0 and 1 have labels here, so No2 to No4 read "&lt;undefined&gt;" through this
        /// class, while MELVENIXHatchCoverNo gives them numbers.
        /// </summary>
        static public string ShortText(int type)
        {
            string retVal = "<undefined>";
            switch (type)
            {
                case 0:
                    retVal = "Deck";
                    break;
                case 1:
                    retVal = "Hatch";
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Delegates to this class's int overload, not to MELVENIXHatchCoverNo's, so the two-label
        /// mapping applies.
        /// </summary>
        static public string ShortText(MELVENIXHatchCoverNoEnum type)
        {
            return ShortText((int)type);
        }

        static public System.Collections.ArrayList DataSource
        {
            get
            {
                // Built from this class's ShortText, giving "Deck" and "Hatch" under keys cast
                // from DeckPanel and No1.
                return new System.Collections.ArrayList()
                {
                    new MELVENIXHatchCoverNoEntry((int)MELVENIXHatchCoverNoEnum.DeckPanel, ShortText(MELVENIXHatchCoverNoEnum.DeckPanel)),
                    new MELVENIXHatchCoverNoEntry((int)MELVENIXHatchCoverNoEnum.No1, ShortText(MELVENIXHatchCoverNoEnum.No1)),
            };
            }
        }
    }
}
