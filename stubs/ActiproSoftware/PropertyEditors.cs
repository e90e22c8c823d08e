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
    }

    /// <summary>A text editor that offers only the standard values of the property's type converter.</summary>
    public class LimitedStringPropertyEditor : PropertyEditor
    {
    }
}
