/*
 * Shared plotting for profile strategies. PlotData stores the data, records the overall min and
 * max, and scales every element so the largest magnitude spans the unit length. It creates one
 * rectangle figure per element and adds them all to the drawing. UpdateDrawingScale changes the
 * unit length, and UpdatePlotScale then regenerates the points of the existing figures; the
 * handler calls them in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Nauticus.HullGeometry.Figures;
using DynamicGeometry;
using Math = System.Math;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot
{
    public abstract class ProfilePlotStrategy<TProfilePlotData> : IProfilePlotStrategy where TProfilePlotData : IProfilePlotData
    {
        public abstract void Draw();
        
        protected abstract IEnumerable<IPoint2D> GeneratePoints(TProfilePlotData plotData, double unityValue);

        /// <summary>
        /// Derived from the stored elements, so it reflects the most recent successful PlotData.
        /// </summary>
        public IEnumerable<IFigure> Figures => elementsArray.Select(c => c.Figure);

        private TProfilePlotData[] _plotDatas;
        private PlotElement[] elementsArray = new PlotElement[] { };
        private double _maxValue;
        private double _minValue;
        private double _unitLengthInMeters;

        protected ProfilePlotStrategy(double unitLengthInMeters)
        {
            _unitLengthInMeters = unitLengthInMeters;
        }

        /// <summary>
        /// With no data this returns early: earlier elements, min and max stay, and nothing is
        /// added.
        /// </summary>
        protected void PlotData(IEnumerable<TProfilePlotData> plotDatas, Drawing drawing)
        {
            _plotDatas = plotDatas.ToArray();
            if (_plotDatas.Length == 0)
                return;
            

            _maxValue = _plotDatas.Max(x => x.MaxValue);
            _minValue = _plotDatas.Min(x => x.MinValue);

            var unitLength = GetUnitLength();
            
            // Each figure is stored with its data so UpdatePlotScale can rebuild its points later.
            elementsArray = _plotDatas.Select(plotData => new PlotElement(new GrProfilePlotRectangle(GeneratePoints(plotData, unitLength), plotData.Color, plotData.ToolTip), plotData)).ToArray();
            Actions.AddMany(drawing, Figures);
        }

        public void UpdatePlotScale()
        {
            var unitLength = GetUnitLength();
            foreach (var element in elementsArray)
            {
                element.Figure.UpdatePoints(GeneratePoints(element.PlotData, unitLength));
                element.Figure.UpdateVisual();
            }
        }

        /// <summary>
        /// Drawing length per unit of value. For example, unit length 2 m with values from -4 to 10
        /// gives 2/10 = 0.2, so the value 10 is drawn 2 m long.
        /// </summary>
        private double GetUnitLength() => _unitLengthInMeters / Math.Max(Math.Abs(_maxValue), Math.Abs(_minValue));

        /// <summary>
        /// Clamped so the legend shows 0 when all values are negative.
        /// </summary>
        public double GetMaximumPositiveValue() => Math.Max(0,_maxValue);

        /// <summary>
        /// Clamped so the legend shows 0 when all values are positive.
        /// </summary>
        public double GetMinimumNegativeValue() => Math.Min(0, _minValue);

        public bool UpdateDrawingScale(double newValue)
        {
            if (newValue <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }
            // A value within EqualsWithPrecision of the current one reports no change, so the
            // caller skips redrawing.
            if (newValue.EqualsWithPrecision(_unitLengthInMeters))
            {
                return false;
            }

            _unitLengthInMeters = newValue;
            return true;
        }

        private struct PlotElement
        {
            public GrProfilePlotRectangle Figure { get; }

            public TProfilePlotData PlotData { get; }

            public PlotElement(GrProfilePlotRectangle figure, TProfilePlotData plotData)
            {
                Figure = figure;
                PlotData = plotData;
            }
        }
    }
}
