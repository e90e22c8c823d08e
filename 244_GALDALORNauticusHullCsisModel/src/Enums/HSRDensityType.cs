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
    public class HSRDensityTypeEntry
    {
        /// <summary>
        /// Constructor based on number of members of this class set out by its owner.
        /// </summary>
        /// <param name="densityType"></param>
        public HSRDensityTypeEntry(int densityType, string displayString)
        {
            _densityType   = densityType;
            _displayString  = displayString;
        }

        private int    _densityType;
        private string _displayString;

        public int  DensityType
        {
            get { return (_densityType); }
            set { _densityType = value; }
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
    public class HSRDensityType
    {
        public static string ShortText(int type)
        {
            // Undefined and unlisted values both give "<undefined>".
            string tok = "<undefined>";
            switch (type)
            {
                case (int) HSRDensityTypeEnum.Undefined:
                    tok = "<undefined>";
                    break;
                // The Lowest member is labelled "Fully filled" and Highest is labelled "Partially
                // filled". Match the labels by member when editing, not by the words.
                case (int) HSRDensityTypeEnum.Lowest:
                    tok = "Fully filled";
                    break;
                case (int) HSRDensityTypeEnum.Highest:
                    tok = "Partially filled";
                    break;
                case (int) HSRDensityTypeEnum.Density1p78:
                    tok = "Load density 1.78";
                    break;
                case (int) HSRDensityTypeEnum.Liquified:
                    tok = "Liquified";
                    break;
            }
            
            return tok;
        }

        public static string ShortText(HSRDensityTypeEnum type)
        {
            return(HSRDensityType.ShortText((int) type));
        }
        
        public static ArrayList DataSource
        {
            get {
                // Only the two filling choices. The other lists extend this one and keep the same
                // first two entries in the same order.
                return new ArrayList()
                    {
                        //Hard coded values
                        new HSRDensityTypeEntry((int) HSRDensityTypeEnum.Lowest,  HSRDensityType.ShortText(HSRDensityTypeEnum.Lowest)),    //"Fully filled"
                        new HSRDensityTypeEntry((int) HSRDensityTypeEnum.Highest, HSRDensityType.ShortText(HSRDensityTypeEnum.Highest)),   //"Partially filled"
                    };
                }
        }

        /// <summary>
        /// Up until Bureau Veritas Common Rule 2017 they have not been allowing Liquified density type other than for Pressure part
        /// </summary>
        public static ArrayList DataSourceBCLIQ
        {
            get {
                // Adds Liquified after the two filling choices.
                return new ArrayList()
                    {
                        //Hard coded values
                        new HSRDensityTypeEntry((int) HSRDensityTypeEnum.Lowest,    HSRDensityType.ShortText(HSRDensityTypeEnum.Lowest)),    //"Fully filled"
                        new HSRDensityTypeEntry((int) HSRDensityTypeEnum.Highest,   HSRDensityType.ShortText(HSRDensityTypeEnum.Highest)),   //"Partially filled"
                        new HSRDensityTypeEntry((int) HSRDensityTypeEnum.Liquified, HSRDensityType.ShortText(HSRDensityTypeEnum.Liquified))  //"Liquified"
                    };
                }
        }

        public static ArrayList DataSourceBCLIQ2
        {
            get {
                // Same entries and order as DataSourceBCLIQ. A change to one list is not carried
                // to the other.
                return new ArrayList()
                    {
                        //Hard coded values
                        new HSRDensityTypeEntry((int) HSRDensityTypeEnum.Lowest,    HSRDensityType.ShortText(HSRDensityTypeEnum.Lowest)),    //"Fully filled"
                        new HSRDensityTypeEntry((int) HSRDensityTypeEnum.Highest,   HSRDensityType.ShortText(HSRDensityTypeEnum.Highest)),   //"Partially filled"
                        new HSRDensityTypeEntry((int) HSRDensityTypeEnum.Liquified, HSRDensityType.ShortText(HSRDensityTypeEnum.Liquified))  //"Liquified"
                    };
                }
        }




        public static ArrayList DataSourceFlooding
        {
            get {
                // The fixed-density option (Density1p78) is offered only in this list.
                return new ArrayList()
                    {                        
                        new HSRDensityTypeEntry((int) HSRDensityTypeEnum.Lowest, HSRDensityType.ShortText(HSRDensityTypeEnum.Lowest)),          //"Fully filled"
                        new HSRDensityTypeEntry((int) HSRDensityTypeEnum.Highest, HSRDensityType.ShortText(HSRDensityTypeEnum.Highest)),        //"Partially filled"
                        new HSRDensityTypeEntry((int) HSRDensityTypeEnum.Density1p78, HSRDensityType.ShortText(HSRDensityTypeEnum.Density1p78)) //"Load density 1.78"
                    };
            }
        }
    }
}
