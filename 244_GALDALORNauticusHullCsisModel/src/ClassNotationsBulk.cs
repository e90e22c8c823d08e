/*
 * Gives display texts for the bulk carrier notations of EnumClassNotationsBulk, keyed by each
 * value's position in that enum. ShortText turns an enum or int value into a position through
 * IndexOfEnum, then into text through ShortTextOfIndex. It returns "Undefined" when no member
 * matches and "Error" when the lookup throws.
 */
using System;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
    public class ClassNotationsBulk
    {
        static string[] shortTextArray = {"",
                "Bulk Carrier BC-C",
                "Bulk Carrier BC-B",
                "Bulk Carrier BC-A",
                "Bulk Carrier BC-B*",
                "BC-B-H Grab",
                "IBS Grab"
        };

        static Type EnumType
        {
            get { return typeof(EnumClassNotationsBulk); }
        }


        public static int Count
        {
            get
            {
                return Enum.GetValues(EnumType).Length;
            }
        }


        public static object EnumFromIndex(int iIndex)
        {
            try
            {
                return ((int[])Enum.GetValues(EnumType))[iIndex];
            }
            catch
            {
                return 0;
            }
        }

        public static int IndexOfEnum(object enumValue)
        {
            if (enumValue.GetType() == EnumType || enumValue.GetType() == typeof(int))
            {
                var arr = Enum.GetValues(EnumType);
                for (int iI = 0; iI < arr.Length; iI++)
                {
                    if ((int)arr.GetValue(iI) == (int)enumValue)
                    {
                        return (iI);
                    }
                }
            }

            return -1;
        }

        public static string[] GetShortTextArray()
        {
            var arr = Enum.GetNames(EnumType);
            // If the enum has more members than the seven table entries, the raw member names are
            // returned instead, so indexing up to Count never runs past the array.
            if (shortTextArray == null || arr.Length > shortTextArray.Length)
            {
                return (arr);
            }

            return shortTextArray;
        }


        public static string ShortTextOfIndex(int index)
        {
            // The check is against Count rather than the table length, so a position is valid
            // exactly when the enum has a member there.
            if (index < 0 || index >= ClassNotationsBulk.Count)
            {
                return ("Invalid");
            }

            return (ClassNotationsBulk.GetShortTextArray()[index]);
        }

        public static string ShortText(object enumval)
        {
            string stringNamenotation = "Undefined";

            try
            {
                int iIndex = IndexOfEnum(enumval);
                if (iIndex >= 0)
                {
                    stringNamenotation = ShortTextOfIndex(iIndex);
                }
            }
            catch
            {
                // A null value throws inside IndexOfEnum and is reported here as "Error" instead
                // of propagating.
                stringNamenotation = "Error";
            }

            return stringNamenotation;
        }
    }
}
