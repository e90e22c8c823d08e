/*
 * Property-grid filter that removes the whole categories the assigned stiffener connection view
 * model asks to hide. Items that are not categories are kept, and so is everything when no view
 * model is set.
 */
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using ActiproSoftware.Windows.Data.Filtering;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;

namespace GALDALOR.Nauticus.Scantlings.Plugin.DataFactories
{
    public class ConnectionPropertyFilter : DataFilterBase
    {
        internal StiffenerConnectionVM VM { get; set; }

        public override DataFilterResult Filter(object item, object context)
        {
            ICategoryModel cat = item as ICategoryModel;
            if (cat != null)
            {
                if (VM?.HideCategory(cat.Name) ?? false)
                {
                    return DataFilterResult.Excluded;
                }
            }
            return DataFilterResult.Included;
        }
    }
}
