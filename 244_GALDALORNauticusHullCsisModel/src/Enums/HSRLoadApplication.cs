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
    public class HSRLoadApplicationEntry
    {
        /// <summary>
        /// Constructor based on number of members of this class set out by its owner.
        /// </summary>
        /// <param name="application"></param>
        public HSRLoadApplicationEntry(int application, string displayString)
        {
            // Stored as given, with no check against HSRLoadApplicationEnum.
            _application    = application;
            _displayString  = displayString;
        }

        private int    _application;
        private string _displayString;

        public int  Application
        {
            get { return (_application); }
            set { _application = value; }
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
    public class HSRLoadApplication
    {
        public static string ShortText(int type)
        {
            // Only General and TrvBhd have labels. Any other value gives "<undefined>".
            string tok = "<undefined>";
            switch (type)
            {
                case (int) HSRLoadApplicationEnum.General:
                    tok = "General";
                    break;
                case (int) HSRLoadApplicationEnum.TrvBhd:
                    tok = "Transverse bulkhead";
                    break;
            }
            
            return tok;
        }

        public static string ShortText(HSRLoadApplicationEnum application)
        {
            return(HSRLoadApplication.ShortText((int) application));
        }
        
        public static ArrayList DataSource
        {
            get {
                // A new list is built on each read. General is listed first.
                return new ArrayList()
                    {
                        new HSRLoadApplicationEntry((int) HSRLoadApplicationEnum.General, HSRLoadApplication.ShortText(HSRLoadApplicationEnum.General)),  
                        new HSRLoadApplicationEntry((int) HSRLoadApplicationEnum.TrvBhd,  HSRLoadApplication.ShortText(HSRLoadApplicationEnum.TrvBhd) )          
                    };
                }
        }
    }
}
