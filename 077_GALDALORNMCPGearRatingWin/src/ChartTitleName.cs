/*
 * Holds string constants for four stress charts: contact stress and tooth root stress, each for
 * pinion and wheel. ChartTitleName gives the title text, and PicType gives a chart-type label
 * under the same member name.
 */
using System.Windows.Forms;
using ChartFX.WinForms;
using GALDALOR.NMCP.GearRating.Model;

namespace GALDALOR.NMCP.GearRating.Win
{
    /// <summary>
    /// chart title
    /// </summary>
    public static class ChartTitleName
    {
        /// <summary>
        /// chart title name 
        /// </summary>
        public const string _contactStressPinion = "Contact Stress - Pinion";
        public const string _contactStressWheel = "Contact Stress - Wheel";
        /// <summary>
        /// Tooth root titles keep the "stress - gear" form used by the contact titles.
        /// </summary>
        public const string _toothRootStressPinion = "Tooth root Stress - Pinion";
        public const string _toothRootStressWheel = "Tooth root Stress - Wheel";
    }

    /// <summary>
    /// Chart type
    /// </summary>
    public static class PicType
    {
        /// <summary>
        /// chart type
        /// </summary>      
        public const string _contactStressPinion = "Contact Stress Chart Pinion";
        /// <summary>
        /// Each type label puts "Chart" where the matching title has a dash.
        /// </summary>
        public const string _contactStressWheel = "Contact Stress Chart Wheel";
        public const string _toothRootStressPinion = "Tooth root Stress Chart Pinion";
        public const string _toothRootStressWheel = "Tooth root Stress Chart Wheel";
    }
}
