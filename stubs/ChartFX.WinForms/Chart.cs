// Stand-in for the ChartFX for WinForms chart (namespace ChartFX.WinForms): the y axis range, the
// series list and the point data grid that the torsional vibration results (161) draw limit lines into.
using System.Collections.Generic;

namespace ChartFX.WinForms
{
    public partial class Chart
    {
        public Axis AxisY { get; } = new Axis();

        public List<SeriesAttributes> Series { get; } = new List<SeriesAttributes>();

        public ChartData Data { get; } = new ChartData();
    }

    public partial class Axis
    {
        public double Min { get; set; }

        public double Max { get; set; }
    }

    public class SeriesAttributes
    {
        public string Text { get; set; }
    }

    public partial class ChartData
    {
        public PointValues X { get; } = new PointValues();

        public PointValues Y { get; } = new PointValues();
    }

    /// <summary>Values by series and point index; unset points read as 0.</summary>
    public partial class PointValues
    {
        private readonly Dictionary<(int, int), double> _values = new Dictionary<(int, int), double>();

        public double this[int series, int point]
        {
            get { return _values.TryGetValue((series, point), out var v) ? v : 0; }
            set { _values[(series, point)] = value; }
        }
    }
}
