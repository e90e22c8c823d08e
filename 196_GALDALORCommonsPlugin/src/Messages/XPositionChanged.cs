/*
 * Carries an x position as text and a cross-section summary flag.
 */
namespace GALDALOR.Commons.Plugin.Messages
{
    using GALDALOR.Commons.Plugin.Interfaces;

    public class XPositionChanged
    {
        public string XPosition { get; set; }

        public bool IsCrossSectionSummary { get; set; }
    }

}
