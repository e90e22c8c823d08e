using System.Windows.Media;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot
{
   /// <summary> 
   /// Interface for the type that is displayed in the Cross Section Profile plot.
   /// Allows for info such as color and tooltip to be defined generically for generating the plot legend.
   /// </summary> 
   public interface IProfilePlotData
   {
      /// <summary>
      /// Max and min values give the range this entry covers in the legend.
      /// </summary>
      double MaxValue { get; }

      double MinValue { get; }

      Color Color { get; }

      string ToolTip { get; }
   }
}
