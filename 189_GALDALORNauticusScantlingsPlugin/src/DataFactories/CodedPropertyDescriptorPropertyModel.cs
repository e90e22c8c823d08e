using System.ComponentModel;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using ActiproSoftware.Windows.Controls.Grids.PropertyEditors;

namespace GALDALOR.Nauticus.Scantlings.Plugin.DataFactories
{
    /// <summary>
    /// A property row that a data factory builds in code: a property of its target read through its descriptor, with the
    /// category, description and value editor the factory gives it.
    /// </summary>
    public class CodedPropertyDescriptorPropertyModel : PropertyDescriptorPropertyModel, IPropertyModel
    {
        private string category;

        public CodedPropertyDescriptorPropertyModel(object target, PropertyDescriptor propertyDescriptor) : base(target, propertyDescriptor)
        {
        }

        /// <summary>The category path (levels split by a backslash); the descriptor's category until one is given.</summary>
        public new string Category
        {
            get { return base.Category; }
            set { category = value; }
        }

        protected override string CategoryCore => category ?? base.CategoryCore;

        public string Description { get; set; }

        /// <summary>The editor whose template shows the value, instead of the one chosen by the value's type.</summary>
        public PropertyEditor ValuePropertyEditor { get; set; }
    }
}
