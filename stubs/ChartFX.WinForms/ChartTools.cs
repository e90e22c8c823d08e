// Stand-in for the ChartFX for WinForms chart control (namespace ChartFX.WinForms): extra axes, axis titles,
// labels and grids, list data binding, text and file export, and the toolbar, zoom, print and style commands
// that the face load distribution graphs (171) and gear rating result pages (077) use. A plain control: the
// commands hold what is set; it has no toolbar icons, print dialog or style store.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using ChartFX.WinForms.DataProviders;

namespace ChartFX.WinForms
{
    public enum AxisPosition
    {
        Near,
        Far
    }

    public class Title
    {
        public string Text { get; set; }

        public System.Drawing.Font Font { get; set; }
    }

    public partial class GridLine
    {
        public bool Visible { get; set; } = true;
    }

    public class AxisGrids
    {
        public GridLine Major { get; } = new GridLine();

        public GridLine Minor { get; } = new GridLine();
    }

    public partial class Axis
    {
        public Title Title { get; } = new Title();

        public List<string> Labels { get; } = new List<string>();

        public AxisGrids Grids { get; } = new AxisGrids();

        public double LogBase { get; set; }

        public bool Visible { get; set; } = true;

        public AxisPosition Position { get; set; }
    }

    public class AxisX : Axis
    {
        public AxisX() : base(null, true)
        {
        }
    }

    public class AxisY : Axis
    {
        public AxisY() : base(null, false)
        {
        }
    }

    public class DataSourceSettings
    {
        private readonly Chart _chart;
        private object _dataSource;

        internal DataSourceSettings(Chart chart)
        {
            _chart = chart;
        }

        /// <summary>
        /// Setting a list provider loads one series per list item, point by point, and rescales the
        /// y axis when it scales automatically.
        /// </summary>
        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                var provider = value as ListProvider;
                if (provider == null)
                {
                    return;
                }
                _chart.Data.Clear();
                var lists = provider.List.Cast<IEnumerable>().ToList();
                _chart.Data.Series = lists.Count;
                for (int s = 0; s < lists.Count; s++)
                {
                    int p = 0;
                    foreach (var v in lists[s])
                    {
                        _chart.Data.X[s, p] = p;
                        _chart.Data.Y[s, p++] = System.Convert.ToDouble(v, CultureInfo.InvariantCulture);
                    }
                }
                _chart.AxisY.AdjustScale();
            }
        }
    }

    public class Command
    {
        public int ID { get; set; }

        public int ImageIndex { get; set; }
    }

    public class CommandCollection : List<Command>
    {
        public Image Image { get; set; }
    }

    public class DataGrid
    {
        public DockArea Dock { get; set; }

        public bool Visible { get; set; }
    }

    public class Highlight
    {
        public bool Dimmed { get; set; }

        public bool Enabled { get; set; }
    }

    /// <summary>The design-time data: its series count is the count of series the chart starts with.</summary>
    public partial class RandomData
    {
        private readonly Chart _chart;

        internal RandomData(Chart chart)
        {
            _chart = chart;
        }

        public int Series
        {
            get { return _chart.Data.Series; }
            set { _chart.Data.Series = value; }
        }
    }

    public partial class Personalize
    {
        public void Load()
        {
        }

        public void Save()
        {
        }

        public void RestoreDefault()
        {
        }
    }

    public partial class Printer
    {
        public void PrintDialog()
        {
        }
    }

    public partial class Chart
    {
        private DataSourceSettings _dataSourceSettings;
        private RandomData _randomData;

        public List<Axis> AxesX { get; } = new List<Axis>();

        public List<Axis> AxesY { get; } = new List<Axis>();

        public DataSourceSettings DataSourceSettings => _dataSourceSettings ?? (_dataSourceSettings = new DataSourceSettings(this));

        public CommandCollection Commands { get; } = new CommandCollection();

        public DataGrid DataGrid { get; } = new DataGrid();

        public Highlight Highlight { get; } = new Highlight();

        public bool ContextMenus { get; set; } = true;

        public RandomData RandomData => _randomData ?? (_randomData = new RandomData(this));

        public SeriesAttributes AllSeries { get; } = new SeriesAttributes();

        public bool Zoom { get; set; }

        public int ZoomPercentage { get; private set; } = 100;

        public Personalize Personalize { get; } = new Personalize();

        public Printer Printer => _printer ?? (_printer = new Printer(this));

        public void ZoomToPercentage(int percentage)
        {
            ZoomPercentage = percentage;
        }

        public void ShowPropertiesDialog(object target, int page)
        {
        }

        public void Export(FileFormat format, string fileName)
        {
            using (var stream = File.Create(fileName))
            {
                Export(format, stream);
            }
        }

        /// <summary>Writes the series titles, then one line per point with x and y of each series, tab separated.</summary>
        private void ExportText(Stream stream)
        {
            var writer = new StreamWriter(stream);
            writer.WriteLine(string.Join("\t", Series.Select(s => s.Text)));
            int points = Enumerable.Range(0, Series.Count).Select(s => Data.Y.PointCount(s)).DefaultIfEmpty(0).Max();
            for (int p = 0; p < points; p++)
            {
                writer.WriteLine(string.Join("\t", Enumerable.Range(0, Series.Count).Select(s =>
                    Data.X[s, p].ToString(CultureInfo.InvariantCulture) + "\t" + Data.Y[s, p].ToString(CultureInfo.InvariantCulture))));
            }
            writer.Flush();
        }
    }

    public partial class ChartData
    {
        /// <summary>Drops all points and series.</summary>
        public void Clear()
        {
            X.Clear();
            Y.Clear();
            Series = 0;
        }
    }

    public partial class PointValues
    {
        internal void Clear()
        {
            _values.Clear();
        }
    }
}

namespace ChartFX.WinForms.DataProviders
{
    /// <summary>A data source over a list whose items are the series, each an enumerable of values.</summary>
    public class ListProvider
    {
        public ListProvider(IList list)
        {
            List = list;
        }

        public IList List { get; }
    }
}

namespace ChartFX.WinForms.Adornments
{
    public enum SimpleBorderType
    {
        Simple,
        Color
    }

    public class GradientBackground : Background
    {
        public Color ColorFrom { get; set; }

        public Color ColorTo { get; set; }
    }

    public class SimpleBorder : Border
    {
        public SimpleBorder(SimpleBorderType type, Color color)
        {
            Type = type;
            Color = color;
        }

        public SimpleBorderType Type { get; }

        public Color Color { get; }
    }
}
