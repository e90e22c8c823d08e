/*
 * Offers the structural shape types as one shared, observable list of wrapper objects, each
 * pairing an ERuYachtShapeType value with a display name from resources. The static list getter
 * fills the collection once from the enum's values and returns the same instances on every later
 * read. Name maps the wrapped value to its resource text at the moment it is read.
 */
using System;
using System.Resources;
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers
{
    public class RuYachtShapeTypeClass
    {
        /// <summary>
        /// Values 0 to 7 are explicit; the list follows them in that order because Enum.GetValues
        /// returns members sorted by value, so renumbering a member moves it in the list.
        /// </summary>
        public enum ERuYachtShapeType
        {
            ElasticStrengthCalculation = 0,
            Plates = 1,
            SandwichPanels = 2,
            CorrugatedBulkheads = 3,
            TProfiles = 4,
            RolledAngleBars = 5,
            BulpProfiles = 6,
            FlatBars = 7
        }

        /// <summary>
        /// Created on the first read of RuYachtShapeTypeList and never cleared or rebuilt.
        /// </summary>
        static ObservableCollection<RuYachtShapeTypeClass> _RuYachtShapeTypeList = null;

        public RuYachtShapeTypeClass(ERuYachtShapeType _RuYachtShapeType)
        {
            RuYachtShapeType = _RuYachtShapeType;
        }

        #region Public Properties
        /// <summary>
        /// Settable, so changing an entry taken from the shared list changes it for every holder of
        /// that list.
        /// </summary>
        public ERuYachtShapeType RuYachtShapeType
        {
            get;
            set;
        }

        public static ObservableCollection<RuYachtShapeTypeClass> RuYachtShapeTypeList
        {
            get
            {
                // The null check is the only guard, so the first read builds the list and every
                // later read returns it unchanged.
                if (_RuYachtShapeTypeList == null)
                {
                    _RuYachtShapeTypeList = new ObservableCollection<RuYachtShapeTypeClass>();

                    foreach (ERuYachtShapeType ruYachtShapeType in Enum.GetValues(typeof(RuYachtShapeTypeClass.ERuYachtShapeType)))
                    {
                        _RuYachtShapeTypeList.Add(new RuYachtShapeTypeClass(ruYachtShapeType));
                    }
                }

                return _RuYachtShapeTypeList;
            }
        }

        public string Name
        {
            get
            {
                // Looked up on each access, so the text follows the resource culture active at
                // that time rather than when the list was built.
                switch (this.RuYachtShapeType)
                {
                    case ERuYachtShapeType.ElasticStrengthCalculation:
                        return Properties.Resources.ShapeType_ElasticStrengthCalculation;

                    case ERuYachtShapeType.Plates:
                        return Properties.Resources.ShapeType_Plates;

                    case ERuYachtShapeType.SandwichPanels:
                        return Properties.Resources.ShapeType_SandwichPanels;

                    case ERuYachtShapeType.CorrugatedBulkheads:
                        return Properties.Resources.ShapeType_CorrugatedBulkheads;

                    case ERuYachtShapeType.TProfiles:
                        return Properties.Resources.ShapeType_TProfiles;

                    case ERuYachtShapeType.RolledAngleBars:
                        return Properties.Resources.ShapeType_RolledAngleBars;

                    case ERuYachtShapeType.BulpProfiles:
                        return Properties.Resources.ShapeType_BulpProfiles;

                    case ERuYachtShapeType.FlatBars:
                        return Properties.Resources.ShapeType_FlatBars;

                    // Reached only by a value outside the eight declared members, e.g.
                    // (ERuYachtShapeType)8, which gives null.
                    default:
                        return null;
                }
            }
        }
        #endregion
    }
}
