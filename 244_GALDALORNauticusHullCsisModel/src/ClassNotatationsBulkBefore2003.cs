/*
 * Maps the bulk carrier class notations used before 2003 to display texts, using each value's
 * position in the enum as the shared key. EnumFromIndex and IndexOfEnum convert between position
 * and value. ShortTextOfIndex looks a position up in the text table, and ShortText chains both so
 * that an enum or int value yields its text.
 */
using System;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
    public class ClassNotatationsBulkBefore2003
    {
        /// <summary>
        /// Bulk carrier class notations before 2003
        /// </summary>
        public enum Types
        {
            /// <summary>
            /// None
            /// </summary>
            none = 0,
            BULKCARRIER,
            BULKCARRIER_HC,
            BULKCARRIER_HCE,
            BULKCARRIER_HCEA
        }

        /// <summary>
        /// Entries line up with the enum positions, so position 0 (none) shows as an empty string.
        /// </summary>
        static string[] shortTextArray = { "",
                "Bulk Carrier",
                "Bulk Carrier HC",
                "Bulk Carrier HC/E",
                "Bulk Carrier HC/EA"
        };

        static Type EnumType
        {
            get { return typeof(Types); }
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
                // Positions follow Enum.GetValues order, which is sorted by value; here the values
                // run 0 to 4, so position equals value. An index outside that range throws and
                // falls to the catch, which returns 0.
                return ((int[])Enum.GetValues(EnumType))[iIndex];
            }
            catch
            {
                return 0;
            }
        }

        public static int IndexOfEnum(object enumValue)
        {
            // Only a value of this enum or a boxed int is matched; any other type returns -1, and
            // a null argument throws at GetType.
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
            if (shortTextArray == null || arr.Length > shortTextArray.Length)
            {
                return (arr);
            }

            return shortTextArray;
        }


        public static string ShortTextOfIndex(int index)
        {
            if (index < 0 || index >= Count)
            {
                return ("Invalid");
            }

            return (GetShortTextArray()[index]);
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
                stringNamenotation = "Error";
            }

            return stringNamenotation;
        }
    }
}
