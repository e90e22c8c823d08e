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
    public class HSRShearForceCorrectionEntry
    {
        /// <summary>
        /// Constructor based on number of members of this class set out by its owner.
        /// </summary>
        /// <param name="SFCorrection"></param>
        public HSRShearForceCorrectionEntry(int SFCorrection, string displayString)
        {
            _SFCorrection   = SFCorrection;
            _displayString  = displayString;
        }

        private int    _SFCorrection;
        private string _displayString;

        public int  SFCorrection
        {
            get { return (_SFCorrection); }
            set { _SFCorrection = value; }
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
    public class HSRShearForceCorrection
    {
        public static string ShortText(int type)
        {
            // Unknown values, including any member added to HSRShearForceCorrectionEnum without a
            // case here, come back as "<undefined>".
            string tok = "<undefined>";
            switch (type)
            {
                case (int) HSRShearForceCorrectionEnum.No:
                    tok = "No";
                    break;
                case (int) HSRShearForceCorrectionEnum.Yes:
                    // The label for Yes differs from its member name, so the user sees "Yes (Max
                    // SFLC)" rather than a bare "Yes".
                    tok = "Yes (Max SFLC)";
                    break;
                case (int) HSRShearForceCorrectionEnum.OnlyIfTargetExceeded:
                    tok = "If target exceeded";
                    break;
            }
            
            return tok;
        }

        public static string ShortText(HSRShearForceCorrectionEnum type)
        {
            return(HSRShearForceCorrection.ShortText((int) type));
        }
        
        /// <summary>
        /// Offers all three choices, with Yes first. Use DataSourceLight where OnlyIfTargetExceeded
        /// must not be offered.
        /// </summary>
        public static ArrayList DataSource
        {
            get {
                return new ArrayList()
                    {
                        //Hard coded values
                        new HSRShearForceCorrectionEntry((int) HSRShearForceCorrectionEnum.Yes, HSRShearForceCorrection.ShortText(HSRShearForceCorrectionEnum.Yes)),  //"Yes (Max SFLC)"
                        new HSRShearForceCorrectionEntry((int) HSRShearForceCorrectionEnum.No,  HSRShearForceCorrection.ShortText(HSRShearForceCorrectionEnum.No )),  //"No"
                        new HSRShearForceCorrectionEntry((int) HSRShearForceCorrectionEnum.OnlyIfTargetExceeded, HSRShearForceCorrection.ShortText(HSRShearForceCorrectionEnum.OnlyIfTargetExceeded)),  //"If target exceeded"
                    };
                }
        }

        /// <summary>
        /// If target cannot be exceeded, we only allow no or yes
        /// </summary>
        public static ArrayList DataSourceLight
        {
            get
            {
                // Same first two entries, in the same order, as DataSource without
                // OnlyIfTargetExceeded, so a stored Yes or No value is in both lists.
                return new ArrayList()
                    {
                        //Hard coded values
                        new HSRShearForceCorrectionEntry((int) HSRShearForceCorrectionEnum.Yes, HSRShearForceCorrection.ShortText(HSRShearForceCorrectionEnum.Yes)), //"Yes (Max SFLC)"
                        new HSRShearForceCorrectionEntry((int) HSRShearForceCorrectionEnum.No, HSRShearForceCorrection.ShortText(HSRShearForceCorrectionEnum.No))    //"No"
                    };
            }
        }
    }
}
