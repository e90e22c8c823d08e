/*
 * Lists and converts enum members used as attribute keys. Members whose names start with a given
 * prefix are collected from AttrShip or another enum, either as name and number pairs or as typed
 * enum values. Raw integers are turned back into AttrShip or AttrComp values.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel
{
    using global::System;
    using global::System.Collections;

    public class AttributeInfo
    {
        #region GetShipAttributes
        /// <summary>
        /// The four typed getters differ only in the name prefix they pass to GetAttrShip. Each
        /// returns the AttrShip members whose names begin with that prefix, in the order
        /// Enum.GetNames gives them.
        /// </summary>
        public static AttrSet[] GetAttrShipString()
        {
            return GetAttrShip("IDAS_SHIP_");
        }
        public static AttrSet[] GetAttrShipBool()
        {
            return GetAttrShip("IDAB_SHIP_");
        }
        public static AttrSet[] GetAttrShipLong()
        {
            return GetAttrShip("IDAL_SHIP_");
        }
        public static AttrSet[] GetAttrShipDouble()
        {
            return GetAttrShip("IDAD_SHIP_");
        }
        public static AttrSet[] GetAttrShip(string startswith)
        {
            return GetAttributes(typeof(AttrShip), startswith);
        }
        public static Array GetAttributeEnums(Type enumtype, string startswith)
        {
            string[] names = Enum.GetNames(enumtype);
            var values = (Int32[])Enum.GetValues(enumtype);
            ArrayList list = new ArrayList();

            for (int i = 0; i < names.Length; i++)
            {
                if (names[i].StartsWith(startswith) == true)
                {
                    // Parsing the matched name yields the boxed enum value, so ToArray(enumtype)
                    // builds an array of the enum type itself rather than of int.
                    object o = Enum.Parse(enumtype, names[i]);
                    list.Add(o);
                }
            }
            return list.ToArray(enumtype);
        }
        public static AttrSet[] GetAttributes(Type enumtype, string startswith)
        {
            ArrayList alret = new ArrayList();
            string[] names = Enum.GetNames(enumtype);
            Int32[] values = (Int32[])Enum.GetValues(enumtype);

            if (names.Length != values.Length)
            {
                return null;
            }

            for (int i = 0; i < names.Length; i++)
            {
                if (names[i].StartsWith(startswith) == true)
                {
                    // Each match keeps both its name and its number; an enum with no matching name
                    // gives an empty array, not null.
                    AttrSet onset = new AttrSet();
                    onset.Name = names[i];
                    onset.Num = values[i];
                    alret.Add(onset);
                }
            }
            return (AttrSet[])alret.ToArray(typeof(AttrSet));
        }
        #endregion GetShipAttributes

        #region shipdataset
        public static AttrShip ToAttrShip(Int64 atr)
        {
            // Enum.ToObject does not check that the number is a defined member, so an unknown code
            // comes back as an AttrShip holding that number.
            return (AttrShip)System.Enum.ToObject(typeof(AttrShip), atr);
        }
        #endregion shipdataset

        #region CompartmentDataset
        public static AttrComp ToAttrComp(Int64 atr)
        {
            return (AttrComp)System.Enum.ToObject(typeof(AttrComp), atr);
        }
        #endregion

    }
}
