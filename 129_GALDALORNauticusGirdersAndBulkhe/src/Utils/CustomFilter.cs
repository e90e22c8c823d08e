/*
 * Property-grid filter that picks out one category by its display name.
 */
using ActiproSoftware.Windows.Controls.PropertyGrid.Primitives;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils
{
    public class CustomFilter : DataFilter
    {
        public override bool Filter(IDataAccessor dataAccessor)
        {
            if (IsEnabled)
            {
                // Only category accessors are checked; an accessor for a single property never
                // matches.
                if (dataAccessor is ICategoryDataAccessor categoryAccessor)
                {
                    if ("Misc" == categoryAccessor.DisplayName)
                    {
                        return true;
                    }
                }
            }

            // Reached when the filter is disabled or the accessor is not the "Misc" category.
            return false;
        }
    }
}
