namespace GALDALOR.Commons.Plugin.Messages
{
    /// <summary>
    /// Share information between ribbon and the output window to show the range slider
    /// </summary>
    public class RangeSliderVisibleChanged
    {
        /// <summary>
        /// The values are not checked here, so receivers cannot rely on Minimum &lt;= LowerValue
        /// &lt;= UpperValue &lt;= Maximum.
        /// </summary>
        public bool IsShown { get; set; }
        public double Maximum { get; set; }
        public double Minimum { get; set; }
        public double LowerValue { get; set; }
        public double UpperValue { get; set; }
    }
}
