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
    public class HSRHogSagEntry
    {
        /// <summary>
        /// Constructor based on number of members of this class set out by its owner.
        /// </summary>
        /// <param name="HogSag"></param>
        public HSRHogSagEntry(int HogSag, string displayString)
        {
            // Only the value 1 is taken as sagging. Every other number, including any value that
            // is not in HSRHogSagEnum, becomes hogging (false).
            _sagging    = HogSag == 1;
            _displayString = displayString;
        }

        /// <summary>
        /// Only a bool is kept, not the number passed in, so an entry cannot hold any third state
        /// beyond hog and sag.
        /// </summary>
        private bool   _sagging;
        private string  _displayString;

        public bool Sagging
        {
            get { return (_sagging); }
            set { _sagging = value; }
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
    public class HSRHogSag
    {
        public static string ShortText(int type)
        {
            // Values other than Hog and Sag give "<undefined>", but the entry constructor still
            // maps them to hogging.
            string tok = "<undefined>";
            switch (type)
            {
                case (int) HSRHogSagEnum.Hog:
                    tok = "Hog";
                    break;
                case (int) HSRHogSagEnum.Sag:
                    tok = "Sag";
                    break;
            }
            
            return tok;
        }

        public static string ShortText(HSRHogSagEnum type)
        {
            return(HSRHogSag.ShortText((int) type));
        }
        
        public static ArrayList DataSource
        {
            get {
                return new ArrayList()
                    {
                        //Hard coded values
                        new HSRHogSagEntry((int) HSRHogSagEnum.Hog, HSRHogSag.ShortText(HSRHogSagEnum.Hog)),     //"Hog"
                        new HSRHogSagEntry((int) HSRHogSagEnum.Sag, HSRHogSag.ShortText(HSRHogSagEnum.Sag))      //"Sag"
                    };
                }
        }
    }
}
