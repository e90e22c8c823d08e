// Stand-in for the ChartFX for WinForms chart (namespace ChartFX.WinForms): the data source, crosshairs,
// secondary y axis, zero forcing and shared x values that the shaft fatigue result
// charts (082) use. A plain control: it holds what is set on it.
namespace ChartFX.WinForms
{
    public partial class Chart
    {
        public object DataSource
        {
            get { return DataSourceSettings.DataSource; }
            set { DataSourceSettings.DataSource = value; }
        }

        public bool Crosshairs { get; set; }

        /// <summary>The first additional y axis; one is added when the chart has none.</summary>
        public Axis AxisY2
        {
            get
            {
                if (AxesY.Count == 0)
                    AxesY.Add(new AxisY());
                return AxesY[0];
            }
        }
    }

    public partial class Axis
    {
        public bool ForceZero { get; set; }
    }

    public partial class PointValues
    {
        /// <summary>The x value that all series share at a point, held as the first series' value.</summary>
        public double this[int point]
        {
            get { return this[0, point]; }
            set { this[0, point] = value; }
        }
    }
}
