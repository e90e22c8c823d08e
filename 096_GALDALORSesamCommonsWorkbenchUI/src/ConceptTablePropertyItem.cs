namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    using System.ComponentModel;

    using PropertyTools.Wpf;

    /// <summary>
    /// Property item for a property shown as a concept table; it holds the header paths, format
    /// strings and column sizing used for that table.
    /// </summary>
    public class ConceptTablePropertyItem : PropertyItem
    {
        public ConceptTablePropertyItem(PropertyDescriptor propertyDescriptor, PropertyDescriptorCollection propertyDescriptors) : base(propertyDescriptor, propertyDescriptors)
        {
        } 

        /// <summary>
        /// Gets or sets the property path for column header.
        /// </summary>
        /// <value>The header path.</value>
        public string ColumnHeaderPath { get; set; }

        /// <summary>
        /// Gets or sets the property path for row header.
        /// </summary>
        /// <value>The header path.</value>
        public string RowHeaderPath { get; set; }

        /// <summary>
        /// Gets or sets the format string of column header (the property value is first converted to string).
        /// </summary>
        /// <value>The header format string.</value>
        public string ColumnHeaderFormatString { get; set; }
    
        /// <summary>
        /// Gets or sets the format string of row header (the property value is first converted to string).
        /// </summary>
        /// <value>The header format string.</value>
        public string RowHeaderFormatString { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether columns are resized automatically.
        /// </summary>
        /// <value>
        /// <c>true</c> if automatic width resizing is enabled, false otherwise.
        /// </value>
        public bool AutoResizeColumns { get; set; }
    }
}
