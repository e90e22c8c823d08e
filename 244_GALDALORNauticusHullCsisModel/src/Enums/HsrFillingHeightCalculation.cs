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
    public class HsrFillingHeightCalcEntry
    {
        /// <summary>
        /// Constructor based on number of members of this class set out by its owner.
        /// </summary>
        /// <param name="calculation"></param>
        public HsrFillingHeightCalcEntry(int calculation, string displayString)
        {
            // Values are stored as given, with no check against HsrFillingHeightCalcEnum.
            Calculation = calculation;
            DisplayString = displayString;
        }

        public int Calculation { get; set; }

        public string DisplayString { get; set; }
    }
    
    /// <summary>
    /// This class allows handling of specific literals set out by owner as to their local presentation.
    /// Changing the literals in function body redefines the underlying values of the enumerated type.
    /// </summary>
    public class HsrFillingHeightCalculation
    {
        public static string ShortText(int type)
        {
            string tok = "<undefined>";
            switch (type)
            {
                // Undefined reads as a prompt, "Please select", not "<undefined>". Other unknown
                // values still give "<undefined>".
                case (int) HsrFillingHeightCalcEnum.NotSelect:
                    tok = "Please select";
                    break;
                case (int) HsrFillingHeightCalcEnum.GenieCalc:
                    tok = "Let GeniE calculate";
                    break;
                case (int) HsrFillingHeightCalcEnum.NhDefault:
                    tok = "Let NH calculate";
                    break;
                case (int) HsrFillingHeightCalcEnum.Specified:
                    tok = "User Specified";
                    break;
            }
            
            return tok;
        }

        public static string ShortText(HsrFillingHeightCalcEnum application)
        {
            return(HsrFillingHeightCalculation.ShortText((int) application));
        }

        /// <summary>
        /// What is currently found on the RC for HeavyBulk , so these ones should also
        /// apply for GeneralCargo, ContainerCarrier, MultiPurpose, MultiPurpose (with hold filling height).
        /// </summary>
        public static ArrayList DataSourceHeavyBulk
        {
            get
            {
                // Undefined is left out, so the "Please select" prompt is never one of the
                // choices. The GeniE option comes first.
                return new ArrayList()
                    {
                        //Hard coded values
                        new HsrFillingHeightCalcEntry((int) HsrFillingHeightCalcEnum.GenieCalc, HsrFillingHeightCalculation.ShortText(HsrFillingHeightCalcEnum.GenieCalc)),         //"Let GeniE calculate"
                        new HsrFillingHeightCalcEntry((int) HsrFillingHeightCalcEnum.NhDefault, HsrFillingHeightCalculation.ShortText(HsrFillingHeightCalcEnum.NhDefault)),         //"Let NH calculate"
                        new HsrFillingHeightCalcEntry((int) HsrFillingHeightCalcEnum.Specified, HsrFillingHeightCalculation.ShortText(HsrFillingHeightCalcEnum.Specified))          //"User Specified"

                    };
            }
        }

        public static ArrayList DataSourceHeavyBulkForBDF
        {
            get
            {
                // Same as DataSourceHeavyBulk without the GenieCalc option. NhDefault is now the
                // first entry.
                return new ArrayList()
                    {
                        //Hard coded values
                        new HsrFillingHeightCalcEntry((int) HsrFillingHeightCalcEnum.NhDefault, HsrFillingHeightCalculation.ShortText(HsrFillingHeightCalcEnum.NhDefault)),         //"Let NH calculate"
                        new HsrFillingHeightCalcEntry((int) HsrFillingHeightCalcEnum.Specified, HsrFillingHeightCalculation.ShortText(HsrFillingHeightCalcEnum.Specified))          //"User Specified"
                    };
            }
        }
    }
}
