/*
 * Holds one or two midship values with their labels for display. ShowValue2 is true only when a
 * second value is set, and no property raises change notifications.
 */
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Nauticus.LongitudinalStrength.Plugin.ViewModels
{
    internal class MidshipCurveValueViewModel : Observable
    {
        public MidshipCurveValueViewModel(double midshipValue)
        {
            MidshipValue = midshipValue;
        }

        public double MidshipValue { get; set; }

        public double? MidshipValue2 { get; set; }

        public string ValueText { get; set; } = "Midship value:";

        public string ValueText2 { get; set; } = "Midship value:";

        public bool ShowValue2 => this.MidshipValue2 != null;
    }
}
