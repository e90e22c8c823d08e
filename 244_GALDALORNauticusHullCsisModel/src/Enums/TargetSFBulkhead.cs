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
    public class TargetSFBulkheadEntry
    {
        /// <summary>
        /// Constructor based on number of members of this class set out by its owner.
        /// </summary>
        /// <param name="position"></param>
        public TargetSFBulkheadEntry(int position, string displayString)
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
    public class TargetSFBulkhead
    {
        public static string ShortText(int type)
        {
            // Undefined and unlisted values give "<undefined>".
            string tok = "<undefined>";
            switch (type)
            {
                case (int) TargetSFBulkheadEnum.Undefined:
                    tok = "<undefined>";
                    break;
                case (int) TargetSFBulkheadEnum.Aft:
                    // Same labels as TargetTMPosition's AftBhd and FwdBhd, but they belong to a
                    // different enum, so the number values need not match.
                    tok = "Aft bhd";
                    break;
                case (int) TargetSFBulkheadEnum.Forward:
                    tok = "Fwd bhd";
                    break;
                case (int) TargetSFBulkheadEnum.Calculate:
                    tok = "Calculate";
                    break;
            }
            
            return tok;
        }

        public static string ShortText(TargetSFBulkheadEnum type)
        {
            return(TargetSFBulkhead.ShortText((int) type));
        }
        
        public static ArrayList DataSource
        {
            get {
                // Undefined is never offered. The bulkhead choices come before Calculate.
                return new ArrayList()
                    {
                        new TargetSFBulkheadEntry((int) TargetSFBulkheadEnum.Aft,       TargetSFBulkhead.ShortText(TargetSFBulkheadEnum.Aft)),          
                        new TargetSFBulkheadEntry((int) TargetSFBulkheadEnum.Forward,   TargetSFBulkhead.ShortText(TargetSFBulkheadEnum.Forward)),          
                        new TargetSFBulkheadEntry((int) TargetSFBulkheadEnum.Calculate, TargetSFBulkhead.ShortText(TargetSFBulkheadEnum.Calculate))    
                    };
                }
        }
    }
}
