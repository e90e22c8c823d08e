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
    public class TargetTMPositionEntry
    {
        /// <summary>
        /// Constructor based on number of members of this class set out by its owner.
        /// </summary>
        /// <param name="position"></param>
        public TargetTMPositionEntry(int position, string displayString)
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
    public class TargetTMPosition
    {
        public static string ShortText(int type)
        {
            // Undefined and unlisted values give "<undefined>".
            string tok = "<undefined>";
            switch (type)
            {
                case (int) TargetTMPositionEnum.Undefined:
                    tok = "<undefined>";
                    break;
                case (int) TargetTMPositionEnum.AftBhd:
                    tok = "Aft bhd";
                    break;
                case (int) TargetTMPositionEnum.FwdBhd:
                    tok = "Fwd bhd";
                    break;
                case (int) TargetTMPositionEnum.MiddleOfHold:
                    tok = "Mid length of hold";
                    break;
                case (int) TargetTMPositionEnum.Calculate:
                    tok = "Calculate";
                    break;
                case (int) TargetTMPositionEnum.NA:
                    tok = "N/A";
                    break;
            }
            
            return tok;
        }

        public static string ShortText(TargetTMPositionEnum type)
        {
            return(TargetTMPosition.ShortText((int) type));
        }
        
        public static ArrayList DataSourceCalculation
        {
            get {
                // Calculate and NA are offered here but MiddleOfHold is not.
                return new ArrayList()
                    {
                        new TargetTMPositionEntry((int) TargetTMPositionEnum.AftBhd,      TargetTMPosition.ShortText(TargetTMPositionEnum.AftBhd)     ),              
                        new TargetTMPositionEntry((int) TargetTMPositionEnum.FwdBhd,      TargetTMPosition.ShortText(TargetTMPositionEnum.FwdBhd)     ),              
                        new TargetTMPositionEntry((int) TargetTMPositionEnum.Calculate,   TargetTMPosition.ShortText(TargetTMPositionEnum.Calculate)  ),              
                        new TargetTMPositionEntry((int) TargetTMPositionEnum.NA,          TargetTMPosition.ShortText(TargetTMPositionEnum.NA)         )              
                        
                    };
                }
        }

        public static ArrayList DataSourceApplication
        {
            get {
                // Swaps Calculate and NA for MiddleOfHold. A value picked in one list may be
                // missing from the other.
                return new ArrayList()
                    {
                        new TargetTMPositionEntry((int) TargetTMPositionEnum.AftBhd,      TargetTMPosition.ShortText(TargetTMPositionEnum.AftBhd)     ),              
                        new TargetTMPositionEntry((int) TargetTMPositionEnum.FwdBhd,      TargetTMPosition.ShortText(TargetTMPositionEnum.FwdBhd)     ),              
                        new TargetTMPositionEntry((int) TargetTMPositionEnum.MiddleOfHold,  TargetTMPosition.ShortText(TargetTMPositionEnum.MiddleOfHold) )              
                    };
        }        
        }
    }
}
