/*
 * Property grid filter matching only a category accessor named "Misc", and only while enabled.
 */
using ActiproSoftware.Windows.Controls.PropertyGrid.Primitives;

namespace GALDALOR.Commons.SurfaceGeometry.Helpers
{
    public class CustomFilter : DataFilter
    {
        public override bool Filter(IDataAccessor dataAccessor)
        {
            if (this.IsEnabled is true)
            {
                if (dataAccessor is ICategoryDataAccessor typedAccessor && "Misc" == typedAccessor.DisplayName)
                {
                    return true;
                }
            }
            // Disabled state, non-category accessors and other names all return false.
            return false;
        }
    }
}
