/*
 * Offers the choices for the fQ propeller factor as one shared, observable list of wrapper
 * objects, each pairing an ERuYachtPropFactorfQType value with a display name from resources. The
 * list getter fills the collection once from the enum and returns the same instances afterwards.
 */
using System;
using System.Resources;
using System.Collections.ObjectModel;


namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers
{
    public class RuYachtPropFactorfQClass
    {
        /// <summary>
        /// Explicit values 0 to 2 set the list order, since Enum.GetValues returns members sorted
        /// by value.
        /// </summary>
        public enum ERuYachtPropFactorfQType
        {
           Fixed = 0,
           ShipSavetyEqu = 1,
           Nonfixed = 2
        }

        /// <summary>
        /// Built on the first read of RuYachtPropFactorfQList and never rebuilt, so every caller
        /// shares the same entries.
        /// </summary>
        static ObservableCollection<RuYachtPropFactorfQClass> _RuYachtPropFactorfQList = null;

        public RuYachtPropFactorfQClass(ERuYachtPropFactorfQType _RuYachtPropFactorfQType)
        {
            RuYachtPropFactorfQType = _RuYachtPropFactorfQType;
        }

        #region Public Properties
        /// <summary>
        /// Settable, so changing an entry of the shared list changes it for every holder.
        /// </summary>
        public ERuYachtPropFactorfQType RuYachtPropFactorfQType
        {
            get;
            set;
        }

        public static ObservableCollection<RuYachtPropFactorfQClass> RuYachtPropFactorfQList
        {
            get
            {
                if (_RuYachtPropFactorfQList == null)
                {
                    _RuYachtPropFactorfQList = new ObservableCollection<RuYachtPropFactorfQClass>();

                    foreach (ERuYachtPropFactorfQType ruYachtPropFactorfQType in Enum.GetValues(typeof(RuYachtPropFactorfQClass.ERuYachtPropFactorfQType)))
                    {
                        _RuYachtPropFactorfQList.Add(new RuYachtPropFactorfQClass(ruYachtPropFactorfQType));
                    }
                }

                return _RuYachtPropFactorfQList;
            }
        }

        public string Name
        {
            get
            {
                // Resource text is fetched on each read and so follows the current resource
                // culture.
                switch (this.RuYachtPropFactorfQType)
                {
                        case ERuYachtPropFactorfQType.Fixed:
                        return Properties.Resources.RuYachtPropFactorfQ_Fixed;

                        case ERuYachtPropFactorfQType.ShipSavetyEqu:
                        return Properties.Resources.RuYachtPropFactorfQ_ShipSavetyEqu;

                        case ERuYachtPropFactorfQType.Nonfixed:
                        return Properties.Resources.RuYachtPropFactorfQ_Nonfixed;

                   // Only a value outside 0 to 2, e.g. (ERuYachtPropFactorfQType)3, reaches here
                   // and gives null.
                   default:
                        return null;
                }
            }
        }
        #endregion
    }
}
