/*
 * Decides which rows of a property grid stay visible. Leaf properties are kept or hidden by asking
 * the view model about their name, and categories are judged recursively from their children.
 * ViewModel must be set before any filtering runs.
 */
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using ActiproSoftware.Windows.Data.Filtering;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;

namespace GALDALOR.Commons.SurfaceGeometry.UserControls
{
    public class SurfaceConceptBasePropertiesFilter : DataFilterBase
    {
        /// <summary>
        /// Public field set from outside; Filter dereferences it for every leaf property.
        /// </summary>
        public SurfaceConceptBasePropertiesViewModel ViewModel;

        public override DataFilterResult Filter(object item, object context)
        {
            DataFilterResult filterResult = DataFilterResult.Included;
            // A category stays when at least one child is included. A category whose children are
            // all excluded is hidden, and an empty category stays.
            if (item is ICategoryModel)
            {
                foreach (IDataModel model in ((ICategoryModel) item).Children)
                {
                    // Recursing lets nested categories be judged by the same rule.
                    if (Filter(model, context) == DataFilterResult.Included)
                    {
                        filterResult = DataFilterResult.Included;
                        break;
                    }
                    filterResult = DataFilterResult.Excluded;
                }
            }
            else if (item is IDataModel)
            {
                // Items that are neither categories nor data models stay included.
                if (!ViewModel.FilterPropertiesForPosition(((IDataModel) item).Name))
                    filterResult = DataFilterResult.Excluded;
            }
            return filterResult;
        }
    }
}
