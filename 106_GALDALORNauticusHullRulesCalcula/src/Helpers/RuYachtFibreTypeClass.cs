/*
 * Offers the fixed set of fibre types as one shared, observable list of wrapper objects, each
 * pairing an ERuYachtFibreType value with a display name. The static list getter fills the
 * collection once from the enum's values and returns the same instances afterwards. Name looks up
 * the resource string for the wrapped value each time it is read.
 */
using System;
using System.Resources;
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers
{
    public class RuYachtFibreTypeClass
    {
        /// <summary>
        /// Values 0 to 7 are explicit, and the list follows that order because Enum.GetValues
        /// returns members sorted by value.
        /// </summary>
        public enum ERuYachtFibreType
        {
           EGlass = 0,
           Aramid = 1,
           HSCarbon = 2,
           HMCarbon = 3,
           UserDefined1 = 4,
           UserDefined2 = 5,
           UserDefined3 = 6,
           UserDefined4 = 7
        }

        /// <summary>
        /// Created on the first read of RuYachtFibreTypeList and never rebuilt, so every caller
        /// gets the same entries.
        /// </summary>
        static ObservableCollection<RuYachtFibreTypeClass> _RuYachtFibreTypeList = null;

        public RuYachtFibreTypeClass(ERuYachtFibreType _RuYachtFibreType)
        {
            RuYachtFibreType = _RuYachtFibreType;
        }

        #region Public Properties
        /// <summary>
        /// Settable, so changing an entry taken from the shared list changes it for every holder of
        /// that list.
        /// </summary>
        public ERuYachtFibreType RuYachtFibreType
        {
            get;
            set;
        }

        public static ObservableCollection<RuYachtFibreTypeClass> RuYachtFibreTypeList
        {
            get
            {
                if (_RuYachtFibreTypeList == null)
                {
                    _RuYachtFibreTypeList = new ObservableCollection<RuYachtFibreTypeClass>();

                    foreach (ERuYachtFibreType ruYachtFibreType in Enum.GetValues(typeof(RuYachtFibreTypeClass.ERuYachtFibreType)))
                    {
                        _RuYachtFibreTypeList.Add(new RuYachtFibreTypeClass(ruYachtFibreType));
                    }
                }

                return _RuYachtFibreTypeList;
            }
        }

        public string Name
        {
            get
            {
                // Read on every access, so the text follows the resource culture in effect at that
                // moment rather than when the list was built.
                switch (this.RuYachtFibreType)
                {
                    case ERuYachtFibreType.Aramid:
                        return Properties.Resources.RuYachtFibreType_Aramid;

                    case ERuYachtFibreType.EGlass:
                        return Properties.Resources.RuYachtFibreType_EGlass;

                    case ERuYachtFibreType.HMCarbon:
                        return Properties.Resources.RuYachtFibreType_HMCarbon;

                    case ERuYachtFibreType.HSCarbon:
                        return Properties.Resources.RuYachtFibreType_HSCarbon;

                    case ERuYachtFibreType.UserDefined1:
                        return Properties.Resources.RuYachtFibreType_UserDefined1;

                    case ERuYachtFibreType.UserDefined2:
                        return Properties.Resources.RuYachtFibreType_UserDefined2;

                    case ERuYachtFibreType.UserDefined3:
                        return Properties.Resources.RuYachtFibreType_UserDefined3;

                    case ERuYachtFibreType.UserDefined4:
                        return Properties.Resources.RuYachtFibreType_UserDefined4;

                    // Reached only by a value outside the eight declared members, e.g.
                    // (ERuYachtFibreType)8, which gives null.
                    default:
                        return null;
                }
            }
        }
        #endregion
    }
}
