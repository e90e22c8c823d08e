/*
 * Stores a reference point choice and its X, Y and Z coordinates as one text value and reads it
 * back. The writer joins the enum's integer and the three numbers with " ; ", and the reader
 * splits on the same separator and parses field by field. Both use the invariant culture, so the
 * decimal separator is always '.' whatever the user's locale. Display texts and the list of
 * choices come from HsrFillingHeightCalculation.
 */
using System;
using System.Collections;

namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    public class HsrReferencePointCalcEntry
    {
        public HsrReferencePointCalcEntry(Int32 calculation, string displayString)
        {
            Calculation = calculation;
            DisplayString = displayString;
        }

        public Int32 Calculation { get; set; }
        public string DisplayString { get; set; }
    }

    public class HsrReferencePointCalculation
    {
        private const string ValueSplitter = " ; ";

        public HsrReferencePointCalculation()
        { }

        public static string ReferencePointInputToStorageString(HsrReferencePointCalcEnum selection, double refPointX, double refPointY, double refPointZ)
        {
            // For example, a selection with value 2 and the point (1.5, -3, 10) gives "2 ; 1.5 ;
            // -3 ; 10".
            return (((int)selection).ToString() + ValueSplitter +
                    refPointX.ToString(System.Globalization.CultureInfo.InvariantCulture) + ValueSplitter +
                    refPointY.ToString(System.Globalization.CultureInfo.InvariantCulture) + ValueSplitter +
                    refPointZ.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
        public static void StorageStringToReferencePointInput(String storageString, out HsrReferencePointCalcEnum selection, out double refPointX, out double refPointY, out double refPointZ)
        {                  
            // Default value
            selection = HsrReferencePointCalcEnum.NotSelect;
            refPointX = 0;
            refPointY = 0;
            refPointZ = 0;

            // A null string throws here. An empty string splits into one empty field, which
            // Int32.Parse then rejects with a FormatException.
            string[] stArrValues = storageString.Split(new String[] { ValueSplitter }, StringSplitOptions.None);

            if (stArrValues.Length > 0)
            {
                int calculationMethod = Int32.Parse(stArrValues[0]);
                // The cast does not check the value, so an integer with no matching enum member is
                // passed on as is.
                selection = (HsrReferencePointCalcEnum)calculationMethod;
            }
            // Fields that are missing keep the defaults set above: "1 ; 2.5" gives X 2.5 with Y
            // and Z 0. Fields after the fourth are ignored.
            if (stArrValues.Length > 1)
            {
                refPointX = Double.Parse(stArrValues[1], System.Globalization.CultureInfo.InvariantCulture);
            }
            if (stArrValues.Length > 2)
            {
                refPointY = Double.Parse(stArrValues[2], System.Globalization.CultureInfo.InvariantCulture);
            }
            if (stArrValues.Length > 3)
            {
                refPointZ = Double.Parse(stArrValues[3], System.Globalization.CultureInfo.InvariantCulture);
            }
        }
        
        private static string ShortText(HsrReferencePointCalcEnum refPointType)
        {
            return HsrFillingHeightCalculation.ShortText((Int32)refPointType);
        }
      
        static public ArrayList DataSourceForCompartmentLoad
        {
            get
            {
                return HsrFillingHeightCalculation.DataSourceHeavyBulk;
            }
        }
    }
}
