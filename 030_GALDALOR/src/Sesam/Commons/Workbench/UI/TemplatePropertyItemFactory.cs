/*
 * Customises the property grid so that reference-typed properties get a
 * FilteredReferencePropertyItem restricted by a reference property type string given at
 * construction, while every other property keeps the base operator's item.
 */
using System.ComponentModel;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using PropertyTools.Wpf;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class TemplatePropertyItemFactory : LocalPropertyGridOperator
    {
        private readonly string referencePropertyType;

        public TemplatePropertyItemFactory(ILocalizationService localizationService, string referencePropertyType, IWorkspaceService workspaceService = null, PropertyViewType viewType = PropertyViewType.PropertiesView)
            : base(localizationService, workspaceService, viewType)
        {
            this.referencePropertyType = referencePropertyType;
        }

        protected override PropertyItem CreateCore(PropertyDescriptor pd, PropertyDescriptorCollection properties)
        {
            PropertyItem item;
            // A property counts as a reference when its type is assignable to ReferenceInterface;
            // the stored filter string and the base class's WorkspaceService are handed to the
            // item.
            if (ReferenceInterface.IsAssignableFrom(pd.PropertyType))
            {
                item = new FilteredReferencePropertyItem(pd, properties, this.WorkspaceService, this.referencePropertyType);
            }
            else
            {
                item = base.CreateCore(pd, properties);
            }

            return item;
        }
    }
}
