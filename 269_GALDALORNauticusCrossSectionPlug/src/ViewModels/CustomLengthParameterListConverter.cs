/*
 * Lets the property grid add entries to an expandable length-parameter list, each new entry being
 * a default LengthParameter.
 */
using ActiproSoftware.Windows.Controls.PropertyGrid.Primitives;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    public class CustomLengthParameterListConverter : ExpandableCollectionConverter
    {
        public override object CreateItem(IPropertyDataAccessor propertyDataAccessor)
        {
            return new LengthParameter();
        }
    }
}
