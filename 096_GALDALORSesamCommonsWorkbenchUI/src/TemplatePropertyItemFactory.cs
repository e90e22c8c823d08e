using System.ComponentModel;
using GALDALOR.Sesam.Commons.ApplicationCore;
using PropertyTools.Wpf;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    /// <summary>
    /// Property factory creating reference items filtered by the given reference property type
    /// </summary>
    public class TemplatePropertyItemFactory : PropertyItemFactory
    {
        #region Fields
        /// <summary>
        /// Source property type handed to every filtered reference item this factory creates; set
        /// once per factory.
        /// </summary>
        private readonly string referencePropertyType;
        #endregion
        #region Construction
        public TemplatePropertyItemFactory(ILocalizationService localizationService, string referencePropertyType, IWorkspaceService workspaceService = null, PropertyViewType viewType = PropertyViewType.PropertiesView)
            : base(localizationService, workspaceService, viewType)
        {
            this.referencePropertyType = referencePropertyType;
        }
        /// <summary>
        /// Factory method for property items.
        /// </summary>
        /// <param name="pd">
        /// A property descriptor. 
        /// </param>
        /// <param name="properties">
        /// A collection of property descriptors.
        /// </param>
        /// <returns>
        /// An instance of a PropertyItem (or null if no applicable item is found).
        /// </returns>
        protected override PropertyItem CreateCore(PropertyDescriptor pd, PropertyDescriptorCollection properties)
        {
            PropertyItem retVal;

            // Only properties whose type can be assigned to the reference interface get the
            // filtered item; all others fall through to the base factory unchanged.
            if (ReferenceInterface.IsAssignableFrom(pd.PropertyType))
            {
                retVal = new FilteredReferencePropertyItem(pd, properties, WorkspaceService, referencePropertyType);
            }
            else
            {
                // For anything else, call the default property item factory
                retVal = base.CreateCore(pd, properties);
            }

            return retVal;
        }
        #endregion
    }
}
