/*
 * Offers the element kinds used with a minimum thickness as one shared, observable list of wrapper
 * objects, each pairing an ERuYachtTminElementType value with a display name from resources. The
 * static list getter fills the collection once from the enum and returns the same instances
 * afterwards; Name looks up the resource text when read.
 */
using System;
using System.Resources;
using System.Collections.ObjectModel;


namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers
{
    public class RuYachtTminElementTypeClass
    {
        /// <summary>
        /// Explicit values 0 to 3 set the list order, since Enum.GetValues returns members sorted
        /// by value.
        /// </summary>
        public enum ERuYachtTminElementType
        {
          FlatPlateKeel = 0,
          Shell = 1,
          ChainLocker = 2,
          AllStrengthRelevantPlating = 3
        }

        /// <summary>
        /// Filled on the first read of RuYachtTminElementTypeList and never rebuilt, so every
        /// caller shares the same entries.
        /// </summary>
        static ObservableCollection<RuYachtTminElementTypeClass> _RuYachtTminElementTypeList = null;

        public RuYachtTminElementTypeClass(ERuYachtTminElementType _RuYachtTminElementType)
        {
            RuYachtTminElementType = _RuYachtTminElementType;
        }

        #region Public Properties
        /// <summary>
        /// Settable, so changing an entry of the shared list changes it for every holder.
        /// </summary>
        public ERuYachtTminElementType RuYachtTminElementType
        {
            get;
            set;
        }

        public static ObservableCollection<RuYachtTminElementTypeClass> RuYachtTminElementTypeList
        {
            get
            {
                // The null check is the only guard, so later reads return the first-built list
                // unchanged.
                if (_RuYachtTminElementTypeList == null)
                {
                    _RuYachtTminElementTypeList = new ObservableCollection<RuYachtTminElementTypeClass>();

                    foreach (ERuYachtTminElementType ruYachtTminElementType in Enum.GetValues(typeof(RuYachtTminElementTypeClass.ERuYachtTminElementType)))
                    {
                        _RuYachtTminElementTypeList.Add( new RuYachtTminElementTypeClass(ruYachtTminElementType) );
                    }
                }

                return _RuYachtTminElementTypeList;
            }
        }

        public string Name
        {
            get
            {
                // Resource text is fetched on each access and so follows the resource culture
                // active at that time.
                switch(this.RuYachtTminElementType)
                {
                        case ERuYachtTminElementType.FlatPlateKeel:
                        return Properties.Resources.RuYachtTminElementType_FlatPlateKeel;

                        case ERuYachtTminElementType.Shell:
                        return Properties.Resources.RuYachtTminElementType_Shell;

                        case ERuYachtTminElementType.ChainLocker:
                        return Properties.Resources.RuYachtTminElementType_ChainLocker;

                        case ERuYachtTminElementType.AllStrengthRelevantPlating:
                        return Properties.Resources.RuYachtTminElementType_AllStrengthRelevantPlating;

                    // Reached only by a value outside 0 to 3, e.g. (ERuYachtTminElementType)4,
                    // which gives null.
                    default:
                        return null;
                }
            }
        }
        #endregion
    }
}
