using System.ComponentModel;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// Shows a shaft element in the property grid as an expandable node with its own properties.
    /// </summary>
    class ShaftTypeConverter : ExpandableObjectConverter
    {
    }
}
