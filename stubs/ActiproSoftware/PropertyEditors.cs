// Stand-in for ActiproSoftware's WPF property editors (not served by a registry): the editor types that view
// models name in their [Editor] attributes; the stand-in property grid draws no editor.
namespace ActiproSoftware.Windows.Controls.Grids.PropertyEditors
{
    /// <summary>The editor of one property in the grid.</summary>
    public class PropertyEditor
    {
        /// <summary>The resource key of the template that shows the value; null takes the grid's default.</summary>
        public virtual object ValueTemplateKey
        {
            get { return null; }
        }

        /// <summary>The name of the property the editor is for.</summary>
        public string PropertyName { get; set; }

        /// <summary>The template (a DataTemplate) that shows the value; typed object so the editor loads without WPF.</summary>
        public object ValueTemplate { get; set; }
    }

    /// <summary>A text editor that offers only the standard values of the property's type converter.</summary>
    public class LimitedStringPropertyEditor : PropertyEditor
    {
    }
}
