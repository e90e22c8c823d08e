/*
 * Contract for a profile-plot drawing strategy: it draws into a set of figures, reports its
 * largest positive and most negative values, and updates its drawing and plot scales.
 */
using System.Collections.Generic;
using DynamicGeometry;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot
{
   public interface IProfilePlotStrategy
   {
      #region Methods

      #region Public Methods

      void Draw();

      IEnumerable<IFigure> Figures { get; }

      double GetMaximumPositiveValue();

      double GetMinimumNegativeValue();

      bool UpdateDrawingScale(double newValue);

      void UpdatePlotScale();

      #endregion Public Methods

      #endregion Methods
   }
}
