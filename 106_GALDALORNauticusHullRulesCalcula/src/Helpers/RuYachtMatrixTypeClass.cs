/*
 * Offers the matrix types as one shared, observable list of wrapper objects, each pairing an
 * ERuYachtMatrixType value with a display name looked up from resources. The list getter fills the
 * collection from the enum once and then returns the same instances.
 */
using System;
using System.Resources;
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers
{
    public class RuYachtMatrixTypeClass
    {
        /// <summary>
        /// Explicit values 0 to 3 set the list order, since Enum.GetValues returns members sorted
        /// by value.
        /// </summary>
        public enum ERuYachtMatrixType
        {
            Polyester = 0,
            Epoxy = 1,
            UserDefined1 = 2,
            UserDefined2 = 3
        }

        static ObservableCollection<RuYachtMatrixTypeClass> _RuYachtMatrixTypeList = null;

        public RuYachtMatrixTypeClass(ERuYachtMatrixType _RuYachtMatrixType)
        {
            RuYachtMatrixType = _RuYachtMatrixType;
        }

        #region Public Properties
        public ERuYachtMatrixType RuYachtMatrixType
        {
            get;
            set;
        }

        public static ObservableCollection<RuYachtMatrixTypeClass> RuYachtMatrixTypeList
        {
            get
            {
                // Filled only on the first read; later reads return the same collection and
                // entries.
                if (_RuYachtMatrixTypeList == null)
                {
                    _RuYachtMatrixTypeList = new ObservableCollection<RuYachtMatrixTypeClass>();

                    foreach (ERuYachtMatrixType ruYachtMatrixType in Enum.GetValues(typeof(RuYachtMatrixTypeClass.ERuYachtMatrixType)))
                    {
                        _RuYachtMatrixTypeList.Add(new RuYachtMatrixTypeClass(ruYachtMatrixType));
                    }
                }

                return _RuYachtMatrixTypeList;
            }
        }

        public string Name
        {
            get
            {
                // The resource text is fetched on each read, so it follows the current resource
                // culture.
                switch (this.RuYachtMatrixType)
                {
                    case ERuYachtMatrixType.Epoxy:
                        return Properties.Resources.RuYachtMatrixType_Epoxy;

                    case ERuYachtMatrixType.Polyester:
                        return Properties.Resources.RuYachtMatrixType_Polyester;

                    case ERuYachtMatrixType.UserDefined1:
                        return Properties.Resources.RuYachtMatrixType_UserDefined1;

                    case ERuYachtMatrixType.UserDefined2:
                        return Properties.Resources.RuYachtMatrixType_UserDefined2;

                    // A value outside 0 to 3, such as (ERuYachtMatrixType)4, gives the literal
                    // text "unknown" here rather than null.
                    default:
                        return "unknown";
                }
            }
        }
        #endregion
    }
}
