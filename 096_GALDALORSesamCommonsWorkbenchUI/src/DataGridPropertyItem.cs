/*
 * Extends a PropertyTools property item with header binding paths, header format strings and grid
 * flags. The property control factory reads these when it builds a data grid control and its row
 * context menu.
 */
using System.ComponentModel;
using PropertyTools.Wpf;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class DataGridPropertyItem : PropertyItem
    {
        public DataGridPropertyItem(PropertyDescriptor propertyDescriptor, PropertyDescriptorCollection propertyDescriptors)
            : base(propertyDescriptor, propertyDescriptors)
        {
        }

        public string ColumnHeaderPath { get; set; }

        public string RowHeaderPath { get; set; }

        public string ColumnHeaderFormatString { get; set; }

        public string RowHeaderFormatString { get; set; }

        public bool AutoResizeColumns { get; set; }

        public bool CanMultipleEdit { get; set; }

        public bool CanEditByGroup { get; set; }
    }

}
