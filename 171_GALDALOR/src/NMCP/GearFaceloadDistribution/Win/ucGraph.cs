/*
 * Builds a tab page that plots one kind of gear or shaft deflection curve from a Result object,
 * chosen by a CurveType. The constructor stores the result and curve type, builds the designer
 * controls, copies icons from the chart's built-in command images onto the custom tool strip, then
 * fills the chart and adds a secondary X axis and a right-hand Y axis. PopulateChart picks the
 * data arrays and writes their X positions, which are scaled so that index i sits at i/100. The
 * remaining handlers forward tool strip clicks to the chart's print, export, zoom, style and
 * dialog features, and GetImage exports the chart as a metafile stream.
 */
using ChartFX.WinForms;
using System;
using System.IO;
using System.Windows.Forms;
using ChartFX.WinForms.Adornments;
using System.Drawing;
using System.Linq;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.ZALRELIO.GearFaceloadDistribution.Win;

namespace GALDALOR.NMCP.GearFaceloadDistribution.Win
{
    public partial class ucGraph : TabPage
    {
        /// <summary>
        /// The title is used three times: as the tab text, as the first chart title, and as the
        /// start of any mesh title added later by FixAaxisValue.
        /// </summary>
        public ucGraph(string title, Result result, CurveType type, int width, int height)
        {
            // Both fields are set before InitializeComponent because every population step below
            // reads them.
            _result = result;
            _curvetype = type;
            InitializeComponent();
            // Must follow InitializeComponent, since it reads chart.Commands and assigns images to
            // buttons that only exist after the designer code runs.
            AddIconsToToolbar();
            this.Width = width;
            this.Height = height;

            this.Text = title;

            chart.Titles.Add(new TitleDockable(title));
            // PopulateChart runs before GetAdditionalYaxis so that the copied right-hand Y axis
            // takes the main axis limits and steps as the data left them.
            PopulateChart();
            chart.Gallery = Gallery.Lines;
            chart.AxisY.Title.Text = "Deflection in [microns]";
            FixAaxisValue();
            GetAdditionalYaxis();
            // remove markers
            foreach (SeriesAttributes markerShape in chart.Series)
            {
                markerShape.MarkerShape = MarkerShape.None;
            }
            this.BackColor = Color.White;
        }

        /// <summary>
        /// Adds a second X axis, drawn at the near side, whose range is a physical length (whole
        /// shaft or one mesh section). The main axis still plots the fractional i/100 positions.
        /// Mesh-based cases also add a "Mesh #n" title.
        /// </summary>
        private void FixAaxisValue()
        {
            chart.AxisX.Labels.Clear();
            chart.AxisX.LabelsFormat.Format = AxisFormat.Number;
            chart.AxisX.Grids.Major.Visible = false;
            ObjectGeometry wheelGeometry = _result.Data.WheelGeometry;
            ObjectGeometry pinionGeometry = _result.Data.PinionGeometry;
            // FirstMesh is cast to int and later used as FirstMesh - 1, so it is treated as a
            // 1-based index into Geometry; FirstMesh 2 reads Geometry[1].
            int pinionFirstMesh = (int)pinionGeometry.FirstMesh;
            int wheelFirstMesh = (int)wheelGeometry.FirstMesh;
            double wheelShaftlength = wheelGeometry.ShaftLength;
            double pinionShaftlength = pinionGeometry.ShaftLength;

            AxisX axis = new AxisX();
            axis.Visible = true;
            switch (_curvetype)
            {
                case CurveType.PinionElasticShaft:
                    axis.Min = 0;
                    axis.Max = pinionShaftlength;
                    break;
                case CurveType.PinionElasticMesh:
                    {
                        double meshLength = pinionGeometry.Geometry[pinionFirstMesh - 1].Length;
                        axis.Min = 0;
                        axis.Max = meshLength;
                        chart.Titles.Add(new TitleDockable("Mesh #" + pinionFirstMesh.ToString()));
                    }
                    break;
                case CurveType.WheelElasticShaft:
                    axis.Min = 0;
                    axis.Max = wheelShaftlength;
                    break;
                case CurveType.WheelElasticMesh:
                    {
                        double meshLength = wheelGeometry.Geometry[wheelFirstMesh - 1].Length;
                        axis.Min = 0;
                        axis.Max = meshLength;
                        chart.Titles.Add(new TitleDockable("Mesh #" + wheelFirstMesh.ToString()));
                    }
                    break;
                // Deflections, Load and Single all size the axis from the pinion's first mesh, the
                // same way PinionElasticMesh does.
                case CurveType.Deflections:
                    {
                        double meshLength = pinionGeometry.Geometry[pinionFirstMesh - 1].Length;
                        axis.Min = 0;
                        axis.Max = meshLength;
                        chart.Titles.Add(new TitleDockable("Mesh #" + pinionFirstMesh.ToString()));
                    }
                    break;
                case CurveType.Load:
                    {
                        double meshLength = pinionGeometry.Geometry[pinionFirstMesh - 1].Length;
                        axis.Min = 0;
                        axis.Max = meshLength;
                        // The Load title also shows KHb with two decimals, for example 1.234
                        // appears as "1.23".
                        chart.Titles.Add(new TitleDockable("Mesh #" + pinionFirstMesh.ToString() + "   K_HBeta = " + _result.KHb.ToString("N2")));
                    }
                    break;
                case CurveType.Single:
                    {
                        double meshLength = pinionGeometry.Geometry[pinionFirstMesh - 1].Length;
                        axis.Min = 0;
                        axis.Max = meshLength;
                        chart.Titles.Add(new TitleDockable("Mesh #" + pinionFirstMesh.ToString()));
                    }
                    break;
            }
            axis.Position = AxisPosition.Near;
            axis.Title.Text = "Dimension in [%] and [mm]";
            chart.AxesX.Add(axis);
        }
        /// <summary>
        /// AxesY holds only the extra Y axes; clearing it leaves chart.AxisY in place. The copy
        /// placed at the far side repeats the main scale on the right edge.
        /// </summary>
        private void GetAdditionalYaxis()
        {
            chart.AxesY.Clear();

            // copy  Yaxis to Y1axis
            AxisY yAxis1 = new AxisY();
            yAxis1.Visible = true;
            yAxis1.Max = chart.AxisY.Max;
            yAxis1.Min = chart.AxisY.Min;
            yAxis1.MinorStep = chart.AxisY.MinorStep;
            yAxis1.Step = chart.AxisY.Step;
            yAxis1.LabelsFormat.Decimals = chart.AxisY.LabelsFormat.Decimals;
            yAxis1.Position = AxisPosition.Far;
            chart.AxesY.Add(yAxis1);

        }

        private void PopulateChart()
        {
            chart.Series.Clear();
            // Sentinel extremes: the first real value compared with Math.Max or Math.Min replaces
            // them. Cases that read the limits back from chart.AxisY overwrite them directly.
            double max = -1e100;
            double min = 1e100;
            switch (_curvetype)
            {
                case CurveType.PinionElasticShaft:
                    // Elastic curves are plotted only when that gear's shaft length is positive.
                    // Otherwise no series is bound here, and the check at the end of the method
                    // decides what is shown.
                    if (_result.Data.PinionGeometry.ShaftLength > 0)
                    {
                        FixCurveValues(_result.PinionBendingShear);
                        FixCurveValues(_result.PinionTorsion);
                        FixCurveValues(_result.PinionTorsion2);
                        // The second torsion curve is passed only for double helix gears. With
                        // null, PopulateElasticShaft creates two series instead of three.
                        PopulateElasticShaft(ref min, ref max, _result.PinionBendingShear, _result.PinionTorsion, _result.Data.CHelix == HelixType.Double ? _result.PinionTorsion2 : null, _result.Data.PinionGeometry);
                    }
                    break;
                case CurveType.PinionElasticMesh:
                    if (_result.Data.PinionGeometry.ShaftLength > 0)
                    {
                        FixCurveValues(_result.PinionMeshBendingShear);
                        FixCurveValues(_result.PinionTorsion);
                        FixCurveValues(_result.PinionMeshDeflection);
                        PopulateElasticMesh(ref min, ref max, _result.PinionMeshBendingShear, _result.PinionTorsion, _result.PinionMeshDeflection);
                    }
                    break;
                case CurveType.WheelElasticShaft:
                    if (_result.Data.WheelGeometry.ShaftLength > 0)
                    {
                        FixCurveValues(_result.WheelBendingShear);
                        FixCurveValues(_result.WheelTorsion);
                        FixCurveValues(_result.WheelTorsion2);
                        PopulateElasticShaft(ref min, ref max, _result.WheelBendingShear, _result.WheelTorsion, _result.Data.CHelix == HelixType.Double ? _result.WheelTorsion2 : null, _result.Data.WheelGeometry);
                    }
                    break;
                case CurveType.WheelElasticMesh:
                    if (_result.Data.WheelGeometry.ShaftLength > 0)
                    {
                        FixCurveValues(_result.WheelMeshBendingShear);
                        FixCurveValues(_result.WheelTorsion);
                        FixCurveValues(_result.WheelMeshDeflection);
                        PopulateElasticMesh(ref min, ref max, _result.WheelMeshBendingShear, _result.WheelTorsion, _result.WheelMeshDeflection);
                    }
                    break;
                case CurveType.Deflections:
                    FixCurveValues(_result.CombinedDeflections);
                    chart.DataSourceSettings.DataSource = new ChartFX.WinForms.DataProviders.ListProvider(
                        new object[] { _result.CombinedDeflections });
                    chart.Series[0].Text = "Deflection";
                    // The first assignment sets both limits to the axis minimum, and the next line
                    // replaces max. Both limits therefore come from the chart's own scaling of the
                    // bound data, not from a scan of the array.
                    max = min = chart.AxisY.Min;
                    max = chart.AxisY.Max;
                    for (int i = 0; i < Data._resolution; ++i)
                    {
                        // X is the sample index scaled by 1/100; sample 25 is drawn at 0.25.
                        chart.Data.X[0, i] = i / (double)100;
                    }
                    break;

                case CurveType.Load:
                    {
                        FixCurveValues(_result.MeshLoad);
                        // A constant series equal to the mean mesh deflection, so it plots as a
                        // flat reference line alongside the mesh load.
                        double[] meanMesh = new double[Data._resolution];
                        // The search starts from the mean value and drops to the smallest mesh
                        // load value. The lower limit is therefore never above the mean line.
                        double minList = _result.MeanMeshDeflection;
                        for (int i = 0; i < Data._resolution; ++i)
                            meanMesh[i] = _result.MeanMeshDeflection;
                        chart.DataSourceSettings.DataSource = new ChartFX.WinForms.DataProviders.ListProvider(
                            new object[] { meanMesh, _result.MeshLoad });
                        chart.Series[0].Text = "Mean mesh deflection";
                        chart.Series[1].Text = "Total deflection";
                        foreach (var val in _result.MeshLoad)
                        {
                            if (minList > val)
                                minList = val;
                        }
                        // Lowers the minimum by one twentieth of itself, then truncates it toward
                        // zero. For example, a smallest value of 8.4 gives 8.4 - 0.42 = 7.98,
                        // which is stored as 7.
                        min = minList - minList / 20;
                        chart.AxisY.Min = (int)min;
                        max = chart.AxisY.Max;
                        min = chart.AxisY.Min;
                        for (int i = 0; i < Data._resolution; ++i)
                        {
                            chart.Data.X[0, i] = i / (double)100;
                            chart.Data.X[1, i] = i / (double)100;
                        }
                    }
                    break;

                case CurveType.Single:
                    FixCurveValues(_result.BearingDeflections);
                    FixCurveValues(_result.HelixModification);
                    FixCurveValues(_result.MeshMisalignment);
                    FixCurveValues(_result.ElasticDeflection);
                    // Four arrays are bound in this fixed order, and the Series[0..3] labels below
                    // depend on that order.
                    chart.DataSourceSettings.DataSource = new ChartFX.WinForms.DataProviders.ListProvider(
                        new object[] { _result.BearingDeflections, _result.HelixModification, _result.MeshMisalignment, _result.ElasticDeflection });
                    chart.Series[0].Text = "Bearing deflection";
                    chart.Series[1].Text = "Lead modifications";
                    chart.Series[2].Text = "Initial mesh misalignment";
                    chart.Series[3].Text = "Elastic deflection";

                    max = min = chart.AxisY.Min;
                    max = chart.AxisY.Max;
                    for (int i = 0; i < Data._resolution; ++i)
                    {
                        chart.Data.X[0, i] = i / (double)100;
                        chart.Data.X[1, i] = i / (double)100;
                        chart.Data.X[2, i] = i / (double)100;
                        chart.Data.X[3, i] = i / (double)100;
                    }
                    break;
            }
            // This test uses the pinion shaft length for every curve type, wheel curves included.
            // When it fails, any data bound above is replaced by a single zero point labelled
            // "Invalid input", and the Y scale is not adjusted.
            if (_result.Data.PinionGeometry.ShaftLength > 0)
                ChartFxHelper.AdjustYaxisScales(max, min, chart);
            else
            {
                chart.DataSourceSettings.DataSource = new ChartFX.WinForms.DataProviders.ListProvider(
                     new object[] { new double[1] });
                chart.Series[0].Text = "Invalid input";
            }
        }

        /// <summary>
        /// Changes the array in place, so NaN and infinite entries inside the Result object itself
        /// become 0 for every later reader. An empty array passes through unchanged.
        /// </summary>
        private void FixCurveValues(double[] vals)
        {
            for (int i = 0; i < vals.Length; ++i)
            {
                if (double.IsNaN(vals[i]) || double.IsInfinity(vals[i]))
                    vals[i] = 0;
            }
        }
        /// <summary>
        /// Plots bending and shear across the whole shaft and one or two torsion curves over the
        /// shaft share covered by each mesh. Positions are fractions of the total length of the
        /// first seven geometry sections. min and max are widened to cover every plotted value.
        /// </summary>
        private void PopulateElasticShaft(ref double min, ref double max,
            double[] bending, double[] torsion, double[] torsion2, ObjectGeometry og)
        {
            double sectionStart1 = 0;
            double meshLength1 = 0;

            double sectionStart2 = 0;
            double meshLength2 = 0;

            double pinionLength = 0;

            // Only the first seven Geometry entries are read. Each mesh start is recorded before
            // its own length is added, so it equals the sum of the sections that come before it.
            for (int i = 0; i < 7; ++i)
            {
                if (i == (int)og.FirstMesh - 1)
                {
                    sectionStart1 = pinionLength;
                    meshLength1 = og.Geometry[i].Length;
                }

                if (i == (int)og.SecondMesh - 1)
                {
                    sectionStart2 = pinionLength;
                    meshLength2 = og.Geometry[i].Length;
                }

                pinionLength += og.Geometry[i].Length;
            }

            // Converts the mesh start to a percentage of the summed length. With sections 10, 20,
            // 30, 40, 0, 0, 0 and FirstMesh 3, the start is 30 out of 100, which gives 30.
            sectionStart1 *= 100;
            sectionStart1 /= pinionLength;

            sectionStart2 *= 100;
            sectionStart2 /= pinionLength;


            // Series are added explicitly here, rather than through a data provider, because each
            // curve needs its own X values.
            for (int i = 0; i < (torsion2 != null ? 3 : 2); ++i)
            {
                var series = new SeriesAttributes();
                series.MarkerShape = MarkerShape.None;
                chart.Series.Add(series);
            }
            for (int i = 0; i < Data._resolution; ++i)
            {
                chart.Data.X[0, i] = i / (double)100;
                chart.Data.Y[0, i] = bending[i];
                max = Math.Max(max, bending[i]);
                min = Math.Min(min, bending[i]);

                // Maps sample i into the mesh's share of the shaft. Using the example above (start
                // 30, mesh 30, total 100), i = 0 gives 0.30 and i = 100 gives (30 + 30) / 100 =
                // 0.60.
                chart.Data.X[1, i] = (sectionStart1 + i * meshLength1 / pinionLength) / 100.0;
                chart.Data.Y[1, i] = torsion[i];
                max = Math.Max(max, torsion[i]);
                min = Math.Min(min, torsion[i]);

                if (torsion2 != null)
                {
                    chart.Data.X[2, i] = (sectionStart2 + i * meshLength2 / pinionLength) / 100.0;
                    chart.Data.Y[2, i] = torsion2[i];
                    max = Math.Max(max, torsion2[i]);
                    min = Math.Min(min, torsion2[i]);
                }
            }
            chart.Series[0].Text = "Bending and shear";
            chart.Series[1].Text = "Torsion";
            // A third series exists only when torsion2 was given. It takes the torsion colour so
            // that both torsion curves read as one quantity.
            if (chart.Series.Count == 3)
                chart.Series[2].Color = chart.Series[1].Color;
        }
        /// <summary>
        /// All three arrays are drawn against the same 0 to 1 position scale, since they already
        /// describe the mesh section alone.
        /// </summary>
        private void PopulateElasticMesh(
            ref double min, ref double max,
            double[] bending, double[] torsion, double[] combined)
        {
            chart.DataSourceSettings.DataSource = new ChartFX.WinForms.DataProviders.ListProvider(
                new object[] { bending, torsion, combined });
            chart.Series[0].Text = "Bending and shear";
            chart.Series[1].Text = "Torsion";
            chart.Series[2].Text = "Combined deflection";

            // Unlike the shaft case, the limits come from the chart's automatic Y scale after
            // binding, not from a scan of the arrays.
            min = chart.AxisY.Min;
            max = chart.AxisY.Max;
            for (int i = 0; i < Data._resolution; ++i)
            {
                chart.Data.X[0, i] = i / (double)100;
                chart.Data.X[1, i] = i / (double)100;
                chart.Data.X[2, i] = i / (double)100;
            }
            
        }

        /// <summary>
        /// Command identifiers matched against Command.ID in AddIconsToToolbar. Each one selects
        /// which tool strip item receives that command's icon.
        /// </summary>
        private const int PersonalizeCommand = 29513;
        private const int CopyToClipboardCommand = 29457;
        private const int PrintCommand = 29442;
        private const int AxesSettingsCommand = 29522;
        private const int DataGridCommand = 29453;
        private const int LegendCommand = 29456;
        private const int ZoomCommand = 29448;
        private const int CopyAsBitmapCommand = 29461;
        private const int CopyAsMetafileCommand = 29462;
        private const int CopyAsTextCommand = 29463;
        private const int LoadStyleCommand = 29514;
        private const int SaveStyleCommand = 29515;
        private const int RestoreStyleCommand = 29516;

        /// <summary>
        /// commands.Image is one strip holding all command icons, and each command's ImageIndex
        /// selects its cell. Commands without a matching constant are ignored, and an item whose
        /// command is never found keeps no image.
        /// </summary>
        void AddIconsToToolbar()
        {
            var commands = chart.Commands;
            var image = commands.Image;
            foreach (Command v in commands)
            {
                switch (v.ID)
                {
                    case PersonalizeCommand:
                        btnPersonalizedCharts.Image = GetIconFromChartFXToolbar(image, v.ImageIndex);
                        break;
                    case CopyToClipboardCommand:
                        btnCopyToClipboard.Image = GetIconFromChartFXToolbar(image, v.ImageIndex);
                        break;
                    case PrintCommand:
                        btnPrint.Image = GetIconFromChartFXToolbar(image, v.ImageIndex);
                        break;
                    case AxesSettingsCommand:
                        btnAxesSettings.Image = GetIconFromChartFXToolbar(image, v.ImageIndex);
                        break;
                    case DataGridCommand:
                        btnDataGrid.Image = GetIconFromChartFXToolbar(image, v.ImageIndex);
                        break;
                    case LegendCommand:
                        btnLegendBox.Image = GetIconFromChartFXToolbar(image, v.ImageIndex);
                        break;
                    case ZoomCommand:
                        btnZoom.Image = GetIconFromChartFXToolbar(image, v.ImageIndex);
                        break;
                    case CopyAsBitmapCommand:
                        asABitmapToolStripMenuItem.Image = GetIconFromChartFXToolbar(image, v.ImageIndex);
                        break;
                    case CopyAsMetafileCommand:
                        asAMetafileToolStripMenuItem.Image = GetIconFromChartFXToolbar(image, v.ImageIndex);
                        break;
                    case CopyAsTextCommand:
                        asTextToolStripMenuItem.Image = GetIconFromChartFXToolbar(image, v.ImageIndex);
                        break;
                    case LoadStyleCommand:
                        loadStyleToolStripMenuItem.Image = GetIconFromChartFXToolbar(image, v.ImageIndex);
                        break;
                    case SaveStyleCommand:
                        saveStyleToolStripMenuItem.Image = GetIconFromChartFXToolbar(image, v.ImageIndex);
                        break;
                    case RestoreStyleCommand:
                        restoreDefaultsToolStripMenuItem.Image = GetIconFromChartFXToolbar(image, v.ImageIndex);
                        break;
                }
            }
        }

        /// <summary>
        /// Copies one 16 by 16 cell from a horizontal icon strip. Index 3 takes the source pixels
        /// from x = 48 to 63. The new bitmap belongs to the caller, which here is the tool strip
        /// item that displays it.
        /// </summary>
        private Image GetIconFromChartFXToolbar(Image toolbarImage, int index)
        {
            Bitmap bitmap = new Bitmap(16, 16);
            Graphics g = Graphics.FromImage(bitmap);
            g.DrawImage(toolbarImage, new Rectangle(0, 0, 16, 16),
                new Rectangle(index * 16, 0, 16, 16), GraphicsUnit.Pixel);
            g.Dispose();
            return bitmap;
        }

        private void btnDataGrid_Click(object sender, EventArgs e)
        {
            // With CheckOnClick set, WinForms flips Checked before raising Click, so the grid
            // follows the new button state.
            chart.DataGrid.Visible = (btnDataGrid.Checked == true) ? true : false;
        }

        private void asABitmapToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CopyChartImageToClipboard(FileFormat.Bitmap, DataFormats.Bitmap);
        }

        private void asAMetafileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CopyChartImageToClipboard(FileFormat.Metafile, DataFormats.MetafilePict);
        }

        private void asTextToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The export goes through a fixed temporary file, which is overwritten on each copy.
            // Lines are joined with "\n" whatever line endings the export wrote.
            var fileName = Path.Combine(FileVisitor.GetTempPath(), "ChartDataExport.txt");
            chart.Export(FileFormat.Text, fileName);
            var fileContent = "";
            using (StreamReader streamReader = new StreamReader(fileName))
            {
                string line;
                while ((line = streamReader.ReadLine()) != null)
                {
                    fileContent += line + "\n";
                }
            }
            Clipboard.SetData(DataFormats.StringFormat, fileContent);
        }

        /// <summary>
        /// The temporary file always has a .png name, whatever fileFormat is written into it.
        /// </summary>
        void CopyChartImageToClipboard(FileFormat fileFormat, string dataFormat)
        {
            var fileName = Path.Combine(FileVisitor.GetTempPath(), "ChartExport.png");
            chart.Export(fileFormat, fileName);
            // Image.FromFile keeps the file open until the image is disposed. Disposing it after
            // the clipboard call lets the next export overwrite the same file.
            var image = Image.FromFile(fileName);
            Clipboard.SetData(dataFormat, image);
            image.Dispose();
        }

        /// <summary>
        /// Style loading, saving and restoring are handed entirely to the chart's Personalize
        /// object. This control keeps no style state of its own.
        /// </summary>
        private void loadStyleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            chart.Personalize.Load();
        }

        private void saveStyleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            chart.Personalize.Save();
        }

        private void restoreDefaultsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            chart.Personalize.RestoreDefault();
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            chart.Printer.PrintDialog();
        }

        private void btnLegendBox_Click(object sender, EventArgs e)
        {
            // The button starts checked in the designer, matching a legend that is visible by
            // default. Each click then mirrors the toggled state.
            chart.LegendBox.Visible = (btnLegendBox.Checked == true) ? true : false;
        }

        private void btnZoom_Click(object sender, EventArgs e)
        {
            // The first click turns zoom mode on. Later clicks only reset the view to 100% and
            // leave zoom mode enabled.
            if (chart.Zoom == false)
            {
                chart.Zoom = true;
            }
            else
                chart.ZoomToPercentage(100);
        }

        private void xAxisToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the chart's property dialog for the main X axis only. The secondary axis added
            // in FixAaxisValue is not passed.
            chart.ShowPropertiesDialog(chart.AxisX, 2);
        }

        private void yAxisToolStripMenuItem_Click(object sender, EventArgs e)
        {
            chart.ShowPropertiesDialog(chart.AxisY, 2);
        }

        /// <summary>
        /// Set once in the constructor. PopulateChart and FixAaxisValue both switch on _curvetype
        /// and read their data from _result.
        /// </summary>
        private readonly Result _result;
        private readonly CurveType _curvetype;


        /// <summary>
        /// Background and border are removed only for the export and then restored, so the metafile
        /// has neither. ExportImageSize stays at 1024 by 768 after the call. The caller owns the
        /// returned stream.
        /// </summary>
        public Stream GetImage()
        {
            MemoryStream ms = new MemoryStream();
            chart.ExportImageSize = new Size(1024, 768);
            IBackgroundAdornment gr = chart.Background;
            IBorderAdornment br = chart.Border;
            chart.Background = null;
            chart.Border = null;
            chart.Export(FileFormat.Metafile, ms);
            chart.Background = gr;
            chart.Border = br;

            return ms;
        }

    }
}
