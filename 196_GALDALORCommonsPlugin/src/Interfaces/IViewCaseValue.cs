/*
 * Declares a settable numeric value paired with a display label and tooltip text.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IViewCaseValue
    {
        double Value { get; set; }
        string Label { get; set; }
        string ToolTip { get; set; }
    }
}
