using System.Collections;

namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    /// <summary>
    /// Access class for any data member information to be exposed through the ArrayList interface. 
    /// Use this with all collection member items exposed as ArrayList.
    /// </summary>
    /// <example> 
    /// &lt; DropDown(ArrayList get DataSource) &gt;
    /// &lt; A(==) &gt;
    /// &lt; ListItem(1, DropDown.DataSource.Members) &gt;
    /// &lt; ListItem(2, DropDown.DataSource.Employees) &gt;
    /// &lt; /A &gt;
    /// &lt; /DropDown &gt;
    /// </example>
    public class TargetCalculationPositionEntry
    {
        /// <summary>
        /// Constructor based on number of members of this class set out by its owner.
        /// </summary>
        /// <param name="position"></param>
        public TargetCalculationPositionEntry(int position, string displayString)
        {
            _position   = position;
            _displayString  = displayString;
        }

        private int    _position;
        private string _displayString;

        public int  Position
        {
            get { return (_position); }
            set { _position = value; }
        }

        public string DisplayString
        {
            get { return (_displayString); }
            set { _displayString = value; }
        }
    }
    
    /// <summary>
    /// This class allows handling of specific literals set out by owner as to their local presentation.
    /// Changing the literals in function body redefines the underlying values of the enumerated type.
    /// </summary>
    public class TargetCalculationPosition
    {
        public static string ShortText(int type)
        {
            // Undefined and unlisted values give "<undefined>".
            string tok = "<undefined>";
            switch (type)
            {
                case (int) TargetCalculationPositionEnum.Undefined:
                    tok = "<undefined>";
                    break;
                case (int) TargetCalculationPositionEnum.MaxWithinMidHold:
                    tok = "Max within mid-hold";
                    break;
                case (int) TargetCalculationPositionEnum.MaxWithin04LAmidships:
                    tok = "Max within 0.4L amidships";
                    break;
                case (int) TargetCalculationPositionEnum.AtAllWFandBHDPositions:
                    tok = "At WF and BHD positions";
                    break;
                case (int) TargetCalculationPositionEnum.At05LFromAE:
                    tok = "At 0.5L from AE";
                    break;
                // This label reads "At both tranverse BHDs". It is the text the user sees, so keep
                // it as it is unless every place that compares against it changes too.
                case (int) TargetCalculationPositionEnum.AtBothTransverseBHDs:
                    tok = "At both tranverse BHDs";
                    break;
                case (int) TargetCalculationPositionEnum.MaxBetween03Land065L:
                    tok = "Max between 0.3L and 0.65L";
                    break;
                case (int) TargetCalculationPositionEnum.AtMiddleOfHold:
                    tok = "At middle of mid-hold";
                    break;
                    
            }
            
            return tok;
        }

        public static string ShortText(TargetCalculationPositionEnum type)
        {
            return(TargetCalculationPosition.ShortText((int) type));
        }
        
        public static ArrayList DataSourceVBM
        {
            get {
                // The vertical list offers only MaxWithinMidHold and AtAllWFandBHDPositions. The
                // other members have labels but are in no list.
                return new ArrayList()
                    {
                        new TargetCalculationPositionEntry((int) TargetCalculationPositionEnum.MaxWithinMidHold,  TargetCalculationPosition.ShortText(TargetCalculationPositionEnum.MaxWithinMidHold) ),              
                        new TargetCalculationPositionEntry((int) TargetCalculationPositionEnum.AtAllWFandBHDPositions,  TargetCalculationPosition.ShortText(TargetCalculationPositionEnum.AtAllWFandBHDPositions) )              
                    };
                }
        }

        public static ArrayList DataSourceHBM
        {
            get {
                // Shares AtAllWFandBHDPositions with DataSourceVBM but starts with AtMiddleOfHold
                // instead.
                return new ArrayList()
                    {
                        new TargetCalculationPositionEntry((int) TargetCalculationPositionEnum.AtMiddleOfHold,  TargetCalculationPosition.ShortText(TargetCalculationPositionEnum.AtMiddleOfHold) ),              
                        new TargetCalculationPositionEntry((int) TargetCalculationPositionEnum.AtAllWFandBHDPositions,  TargetCalculationPosition.ShortText(TargetCalculationPositionEnum.AtAllWFandBHDPositions) )              
                        
                    };
                }
        }
        

    }
}
