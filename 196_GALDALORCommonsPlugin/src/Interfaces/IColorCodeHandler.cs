namespace GALDALOR.Commons.Plugin.Interfaces
{
    using System.Collections.Generic;
    using OBBEBEX.One.Graphics;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Defines a consumer that performs color coding
    /// </summary>
    public interface IColorCodeHandler
    {
        /// <summary>
        /// Gets or sets whether this consumer can perform highlighting
        /// </summary>
        bool CanHighlight { get; }

        /// <summary>
        /// Only a setter is exposed, so callers push the value and cannot read it back.
        /// </summary>
        double LegendFontSize { set; }

        double LegendPadding { set; }

        /// <summary>
        /// Performs the color coding
        /// </summary>
        void PerformColorCoding(IColorPlotDataChanged colorPlotData, int selectedViewCaseIndex, out List<ColorCodeLegendEntry> colorcodeLegend);


        /// <summary>
        /// Performs the highlighting
        /// </summary>
        void PerformHighLighting(List<Color> colors, int selectedViewCaseIndex);

        /// <summary>
        /// Returns whether the entry count was accepted.
        /// </summary>
        bool UpdateNumberOfEntries(int numberOFEntries);

        /// <summary>
        /// Returns whether the percent-step text was accepted.
        /// </summary>
        bool UpdateLegendPercentSteps(string legendPercentSteps);

        void SetMaxHeightFromWindow(double height);

        /// <summary>
        /// Legend paging. SelectPage returns the items on page no out of the given list.
        /// </summary>
        int GetNumberOfPages(Collection<LegendItem> legendItems);
        Collection<LegendItem> SelectPage(int no, Collection<LegendItem> legendItems);
    }
}
