/*
 * Offers the two plating orientations as one shared, observable list of wrapper objects, each
 * pairing an ERuYachtOrientationType value with a display name from resources. The list getter
 * builds the collection once from the enum and returns the same instances on later reads.
 */
using System;
using System.Resources;
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers
{
    public class RuYachtOrientationTypeClass
    {
        /// <summary>
        /// The two explicit values, 0 and 1, fix the list order because Enum.GetValues returns
        /// members sorted by value.
        /// </summary>
        public enum ERuYachtOrientationType
        {
           Longitudinal = 0,
           Transverse = 1
        }

        static ObservableCollection<RuYachtOrientationTypeClass> _RuYachtOrientationTypeList = null;

        public RuYachtOrientationTypeClass(ERuYachtOrientationType _RuYachtOrientationType)
        {
            RuYachtOrientationType = _RuYachtOrientationType;
        }

        #region Public Properties
        public ERuYachtOrientationType RuYachtOrientationType
        {
            get;
            set;
        }

        public static ObservableCollection<RuYachtOrientationTypeClass> RuYachtOrientationTypeList
        {
            get
            {
                // Built once on first access; since entries are shared and their type property is
                // settable, changing one changes it for every holder.
                if (_RuYachtOrientationTypeList == null)
                {
                    _RuYachtOrientationTypeList = new ObservableCollection<RuYachtOrientationTypeClass>();

                    foreach (ERuYachtOrientationType ruYachtOrientationType in Enum.GetValues(typeof(RuYachtOrientationTypeClass.ERuYachtOrientationType)))
                    {
                        _RuYachtOrientationTypeList.Add(new RuYachtOrientationTypeClass(ruYachtOrientationType));
                    }
                }

                return _RuYachtOrientationTypeList;
            }
        }

        public string Name
        {
            get
            {
                // Looked up on each read, so the text follows the resource culture active at that
                // time.
                switch (this.RuYachtOrientationType)
                {
                    case ERuYachtOrientationType.Longitudinal:
                        return Properties.Resources.OrientationType_Longitudinal;

                    case ERuYachtOrientationType.Transverse:
                        return Properties.Resources.OrientationType_Transverse;

                    // Only a value other than 0 or 1, e.g. (ERuYachtOrientationType)2, reaches
                    // here and gives null.
                    default:
                        return null;
                }
            }
        }
        #endregion
    }
}
