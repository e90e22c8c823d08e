// Stand-in for the ChartFX for WinForms chart (namespace ChartFX.WinForms): the y axis range, the
// series list and the point data grid that the torsional vibration results (161) draw limit lines into.
// The chart is a plain control that holds what is set on it.
using System.Collections.Generic;
using System.Windows.Forms;

namespace ChartFX.WinForms
{
    public partial class Chart : Control
    {
        public Chart()
        {
            AxisX = new Axis(this, true);
            AxisY = new Axis(this, false);
            Data = new ChartData(this);
        }

        public Axis AxisY { get; }

        public List<SeriesAttributes> Series { get; } = new List<SeriesAttributes>();

        public ChartData Data { get; }
    }

    public partial class Axis
    {
        public double Min { get; set; }

        public double Max { get; set; }
    }

    public partial class SeriesAttributes
    {
        public string Text { get; set; }
    }

    public partial class ChartData
    {
        public PointValues X { get; }

        public PointValues Y { get; }
    }

    /// <summary>Values by series and point index; unset points read as 0.</summary>
    public partial class PointValues
    {
        private readonly Dictionary<(int, int), double> _values = new Dictionary<(int, int), double>();

        public double this[int series, int point]
        {
            get { return _values.TryGetValue((series, point), out var v) ? v : 0; }
            set
            {
                _values[(series, point)] = value;
                _grow?.Invoke(series + 1);
            }
        }
    }
}
