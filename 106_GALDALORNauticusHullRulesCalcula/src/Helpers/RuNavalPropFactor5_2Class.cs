/*
 * Wraps each ERuNavalPropFactor5_2Type value in an object whose Name is a localized string from
 * Resources, and builds one static list with a wrapper per value on first use. Every reader of
 * RuNavalPropFactor5_2List gets that same collection instance.
 */
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties;
using System;
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers
{
    public class RuNavalPropFactor5_2Class
    {
        /// <summary>
        /// Values are fixed at 0 to 2, so a cast such as (ERuNavalPropFactor5_2Type)1 gives
        /// ShipSavetyEqu, whose spelling the resource key repeats.
        /// </summary>
        public enum ERuNavalPropFactor5_2Type
        {
            Fixed = 0,
            ShipSavetyEqu = 1,
            Nonfixed = 2
        }

        public RuNavalPropFactor5_2Class(ERuNavalPropFactor5_2Type _RuNavalPropFactor5_2Type)
        {
            RuNavalPropFactor5_2Type = _RuNavalPropFactor5_2Type;
        }

        public ERuNavalPropFactor5_2Type RuNavalPropFactor5_2Type { get; set; }

        private static ObservableCollection<RuNavalPropFactor5_2Class> _RuNavalPropFactor5_2List;
        public static ObservableCollection<RuNavalPropFactor5_2Class> RuNavalPropFactor5_2List
        {
            get
            {
                // The null check makes the list build once; the loop adds three wrappers in value
                // order, with Fixed first.
                if (_RuNavalPropFactor5_2List == null)
                {
                    _RuNavalPropFactor5_2List = new ObservableCollection<RuNavalPropFactor5_2Class>();
                    foreach (ERuNavalPropFactor5_2Type EnumValue in Enum.GetValues(typeof(ERuNavalPropFactor5_2Type)))
                    {
                        _RuNavalPropFactor5_2List.Add(new RuNavalPropFactor5_2Class(EnumValue));
                    }
                }
                return _RuNavalPropFactor5_2List;
            }

        }

        public string Name
        {
            get
            {
                // An int cast to the enum with no matching member, such as 3, matches no case and
                // the getter returns null.
                switch (RuNavalPropFactor5_2Type)
                {
                    case ERuNavalPropFactor5_2Type.Fixed:
                        return Resources.RuNavalPropFactor5_2_Fixed;
                    case ERuNavalPropFactor5_2Type.ShipSavetyEqu:
                        return Resources.RuNavalPropFactor5_2_ShipSavetyEqu;
                    case ERuNavalPropFactor5_2Type.Nonfixed:
                        return Resources.RuNavalPropFactor5_2_Nonfixed;
                }
                return null;
            }
        }
    }
}
