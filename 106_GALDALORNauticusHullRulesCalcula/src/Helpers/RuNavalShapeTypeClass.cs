/*
 * Maps each ERuNavalShapeType value to a localized name from Resources and exposes one static,
 * lazily created collection of wrappers, one per value, for use as a choice list. Name is computed
 * on every read from the current RuNavalShapeType, so reassigning the property changes the text
 * shown. A new enum member needs a matching case in Name, or its entry reads null.
 */
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties;
using System;
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers
{
    public class RuNavalShapeTypeClass
    {
        /// <summary>
        /// Explicit values 0 to 7 keep GetValues order equal to the declared order, so
        /// ElasticStrengthCalculation heads the list and FlatBars ends it.
        /// </summary>
        public enum ERuNavalShapeType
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

        public RuNavalShapeTypeClass(ERuNavalShapeType _RuNavalShapeType)
        {
            RuNavalShapeType = _RuNavalShapeType;
        }

        public ERuNavalShapeType RuNavalShapeType { get; set; }

        private static ObservableCollection<RuNavalShapeTypeClass> _RuNavalShapeTypeList;
        public static ObservableCollection<RuNavalShapeTypeClass> RuNavalShapeTypeList
        {
            get
            {
                // Only the first read fills the collection with eight wrappers; after that the
                // same instance is returned unchanged.
                if (_RuNavalShapeTypeList == null)
                {
                    _RuNavalShapeTypeList = new ObservableCollection<RuNavalShapeTypeClass>();
                    foreach (ERuNavalShapeType EnumValue in Enum.GetValues(typeof(ERuNavalShapeType)))
                    {
                        _RuNavalShapeTypeList.Add(new RuNavalShapeTypeClass(EnumValue));
                    }
                }
                return _RuNavalShapeTypeList;
            }

        }

        public string Name
        {
            get
            {
                // Each case reads a ShapeType_ resource key; a value outside 0 to 7 skips every
                // case and returns null.
                switch (RuNavalShapeType)
                {
                    case ERuNavalShapeType.ElasticStrengthCalculation:
                        return Resources.ShapeType_ElasticStrengthCalculation;
                    case ERuNavalShapeType.Plates:
                        return Resources.ShapeType_Plates;
                    case ERuNavalShapeType.SandwichPanels:
                        return Resources.ShapeType_SandwichPanels;
                    case ERuNavalShapeType.CorrugatedBulkheads:
                        return Resources.ShapeType_CorrugatedBulkheads;
                    case ERuNavalShapeType.TProfiles:
                        return Resources.ShapeType_TProfiles;
                    case ERuNavalShapeType.RolledAngleBars:
                        return Resources.ShapeType_RolledAngleBars;
                    case ERuNavalShapeType.BulpProfiles:
                        return Resources.ShapeType_BulpProfiles;
                    case ERuNavalShapeType.FlatBars:
                        return Resources.ShapeType_FlatBars;
                }
                return null;
            }
        }
    }
}
