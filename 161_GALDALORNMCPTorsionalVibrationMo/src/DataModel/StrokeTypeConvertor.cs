namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    using System.ComponentModel;

    /// <summary>
    /// Drop-down of the stroke counts a diesel engine accepts: "2" or "4".
    /// </summary>
    public class StrokeTypeConvertor : CustomizeStringConverter
    {
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new[] { "2", "4" });
        }
    }
}
