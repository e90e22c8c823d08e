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
    public class HSRMomentCorrectionEntry
    {
        /// <summary>
        /// Constructor based on number of members of this class set out by its owner.
        /// </summary>
        /// <param name="BMCorrection"></param>
        public HSRMomentCorrectionEntry(int BMCorrection, string displayString)
        {
            // The value is stored as given; nothing checks it against HSRMomentCorrectionEnum, so
            // an unknown number only shows up later as "<undefined>" text.
            _BMCorrection   = BMCorrection;
            _displayString  = displayString;
        }

        private int    _BMCorrection;
        private string _displayString;

        public int  BMCorrection
        {
            get { return (_BMCorrection); }
            set { _BMCorrection = value; }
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
    public class HSRMomentCorrection
    {
        public static string ShortText(int type)
        {
            // Any value without a case below falls through to this default, so a new enum member
            // shows as "<undefined>" until a case is added here.
            string tok = "<undefined>";
            
            switch (type)
            {
                case (int) HSRMomentCorrectionEnum.No:
                    tok = "No";
                    break;
                case (int) HSRMomentCorrectionEnum.Yes:
                    tok = "Yes";
                    break;
            }
            
            return tok;
        }

        public static string ShortText(HSRMomentCorrectionEnum type)
        {
            return(HSRMomentCorrection.ShortText((int) type));
        }
        
        /// <summary>
        /// Each read builds a new list, so a caller may reorder or edit it without affecting other
        /// lists. Yes is listed before No, so a list that picks its first item by default starts on
        /// Yes.
        /// </summary>
        public static ArrayList DataSource
        {
            get {
                return new ArrayList()
                    {
                        new HSRMomentCorrectionEntry((int) HSRMomentCorrectionEnum.Yes, HSRMomentCorrection.ShortText(HSRMomentCorrectionEnum.Yes)),  //"Yes"
                        new HSRMomentCorrectionEntry((int) HSRMomentCorrectionEnum.No,  HSRMomentCorrection.ShortText(HSRMomentCorrectionEnum.No )),  //"No"
                    };
                }
        }
    }
}
