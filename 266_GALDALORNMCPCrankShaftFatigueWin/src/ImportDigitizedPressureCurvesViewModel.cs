/*
 * A view model that lets the user import a digitized cylinder pressure curve from an Excel file,
 * or open an example template and import that, and then plots it. Assigning
 * `DigitizedCylinderPressure` turns sparse imported points into one value per crank degree, using
 * linear interpolation, in a 1000-slot buffer. `PressuresImportedDiagram` reads that buffer to
 * build a chart series. The commands call `Refresh` so the view re-reads `FilePath` and the
 * diagram. The constructor sets `Model` and `CalculationContext` before loading the stored curve,
 * because the setter reads the engine type.
 */
namespace GALDALOR.NMCP.CrankShaftFatigue.Win
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Microsoft.Win32;
    using GALDALOR.BRIX.Explorer;
    using GALDALOR.NMCP.CrankShaftFatigue.Model;
    using GALDALOR.NMCP.Common.MVVM;
    using GALDALOR.NMCP.Common.Unit;
    using GALDALOR.Brix.Units;
    using GALDALOR.NMCP.Common.Core;
    using static GALDALOR.NMCP.CrankShaftFatigue.Model.Utility;
    using System.Runtime.InteropServices;
    using System.Windows;

    public partial class ImportDigitizedPressureCurvesViewModel : ViewModelBase<GALDALOR.NMCP.CrankShaftFatigue.Model.Project,GALDALOR.NMCP.CrankShaftFatigue.Model.Project>
    {
        /// <summary>
        /// Crank angles of the imported points, one per entry of the value array given to the
        /// setter. The setter expects them to rise; a step of zero or less adds no slots.
        /// </summary>
        private List<int> _importedCylinderPressureAngleList = new List<int>();
        /// <summary>
        /// Per-degree pressure buffer; 1000 slots covers the 720 points a four-stroke chart reads.
        /// </summary>
        private double[] _digitizedCylinderPressure = new double[1000];
        public double[] DigitizedCylinderPressure
        {
            get
            {
                return _digitizedCylinderPressure;
            }
            set
            {
                // Last crank angle index: 359 for two-stroke, 719 for any other type.
                var degree = Model.Engine.Type == EngineType.TwoStroke ? 359 : 719;
                // i is the next slot to write. Slots fill in order from 0, whatever the first
                // imported angle is.
                int i = 0;
                if (_importedCylinderPressureAngleList.Count > 0)
                {
                    for (int j = 0; j < _importedCylinderPressureAngleList.Count; j++)
                    {
                        // Example: angles 0,1,4 with values 10,11,20. Step 1 writes 10. Step 3
                        // gives slope (20-11)/3=3 and writes 11, 14, 17. The last point then
                        // writes 20.
                        if(j != _importedCylinderPressureAngleList.Count -1)
                        {
                            if ((_importedCylinderPressureAngleList[j + 1] - _importedCylinderPressureAngleList[j]) == 1)
                            {
                                _digitizedCylinderPressure[i] = value[j];
                                i++;
                            }
                            else if ((_importedCylinderPressureAngleList[j + 1] - _importedCylinderPressureAngleList[j]) > 1)
                            {
                                double k = (value[j + 1] - value[j]) / (_importedCylinderPressureAngleList[j + 1] - _importedCylinderPressureAngleList[j]);
                                // Writes the point at angle[j] and each whole degree up to but not
                                // including angle[j+1]. It stops early once i reaches the last
                                // angle index.
                                for(int a = _importedCylinderPressureAngleList[j]; a < _importedCylinderPressureAngleList[j + 1];a++)
                                {
                                    _digitizedCylinderPressure[i] = k * (a - _importedCylinderPressureAngleList[j]) + value[j];
                                    i++;
                                    if(i >= degree)
                                    {
                                        break;
                                    }
                                }

                            }
                        }
                        if(j == _importedCylinderPressureAngleList.Count -1)
                        {
                            _digitizedCylinderPressure[i] = value[j];
                            i++;
                        }
                    }
                    // When the imported angles end before the last degree, the last imported value
                    // is repeated up to and including that degree.
                    if(_importedCylinderPressureAngleList[_importedCylinderPressureAngleList.Count -1] != degree)
                    {
                        for(int j = _importedCylinderPressureAngleList[_importedCylinderPressureAngleList.Count - 1]; j <= degree; j++)
                        {
                            _digitizedCylinderPressure[i] = value[_importedCylinderPressureAngleList.Count - 1];
                            i++;
                        }

                    }

                }
                else
                {
                    // With no imported angles, the field takes the given array itself instead of
                    // copying values, so later writes such as `Clear` go to that same array.
                    _digitizedCylinderPressure = value;
                }

            }
        }

        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern IntPtr GetForegroundWindow();

        private IModalDialogs _modalDialogs;

        public IModalDialogs ModalDialogs
        {
            get
            {
                // Created on first access, tied to whichever window is in the foreground at that
                // moment, and registered in `CalculationContext` so other code can get the same
                // instance.
                if(_modalDialogs == null)
                {
                    var currentPTR = GetForegroundWindow();
                    _modalDialogs = new GALDALOR.BRIX.Explorer.ModalDialogs.WindowModalDialogs(currentPTR);
                    CalculationContext.RegisterService<IModalDialogs>(_modalDialogs);
                }

                return _modalDialogs;
            }
        }

        public string FilePath { get; set; }

        [CommandDescription("Clear")]
        public void Clear()
        {
            // Zeroes the first 1000 entries of the current buffer instead of swapping in a new
            // array.
            Array.Clear(DigitizedCylinderPressure, 0, 1000);
            FilePath = null;
            Refresh();
        }

        [CommandDescription("Import")]
        public void ImportCurves()
        {
            var openFile = CalculationContext.GetService<IFileDialogs>().CreateOpenFileDialog();
            openFile.Filter = @"Excel files (*.xls;*.xlsx)|*.xls;*.xlsx";
            openFile.DefaultExt = "xls";
            openFile.Title = "Select file";
            // A cancelled dialog or an import where `ImportCurvesImpl` returns false ends without
            // refreshing the view.
            if (openFile.ShowDialog() == true)
            {
                if (!ImportCurvesImpl(openFile.FileName))
                {
                    return;
                }
            }
            else
            {
                return;
            }

            Refresh();
        }


        [CommandDescription("Show example")]
        public void ShowExampleCurves()
        {
            string programFolder = SystemHelper.GetProgramFilesFolder();
            string path;
            string exportPath;
            // Any engine type other than `FourStroke` uses the two-stroke template.
            if (Model.Engine.Type == EngineType.FourStroke)
            {
                path = Path.Combine(programFolder, VersionService.InstallPath + "\\Config\\Template\\Cylinder pressure curve template four stroke.xlt");
                exportPath = Path.Combine(FileVisitor.GetTempPath(), "Cylinder pressure curve template four stroke.xlt");
            }
            else
            {
                path = Path.Combine(programFolder, VersionService.InstallPath + "\\Config\\Template\\Cylinder pressure curve template two stroke.xlt");
                exportPath = Path.Combine(FileVisitor.GetTempPath(), "Cylinder pressure curve template two stroke.xlt");
            }

            if (!File.Exists(path))
            {
                CalculationContext.GetService<IMessageBox>().Show("Cannot find the excel template: " + path, "Open excel template", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            // Copies the template to the temp folder, overwriting any earlier copy, so the
            // installed template stays unchanged. The copy is opened with its associated
            // application and then imported at once.
            File.Copy(path, exportPath, true);
            System.Diagnostics.Process.Start(exportPath);
            if (!ImportCurvesImpl(exportPath))
            {
                return;
            }
            Refresh();
        }


        public ChartDataItem PressuresImportedDiagram
        {
            get
            {
                string xLegend = "Crank angle";
                string yLegend = "Pressure";
                string title = "Pressure";
                int xDecimals = 0;
                int yDecimals = 0;
                // Builds a new chart object on each read, so `Refresh` is enough to redraw it.
                var cdi = new ChartDataItem
                {
                    Title = title,
                    XLegend = xLegend,
                    YLegend = yLegend,
                    XDecimals = xDecimals,
                    YDecimals = yDecimals,
                    ToolBarVisible = false,
                };
                cdi.Series = new List<Serie>();
                // Point count: 720 for four-stroke and 360 for two-stroke. For other types it
                // stays 360, but no axis range is set.
                int degree = 360;
                if (Model.Engine.Type == EngineType.FourStroke)
                {
                    degree = 720;
                    cdi.AxisXMin = 0;
                    cdi.AxisXMax = 720;
                }

                if (Model.Engine.Type == EngineType.TwoStroke)
                {
                    degree = 360;
                    cdi.AxisXMin = 0;
                    cdi.AxisXMax = 360;
                }

                Serie serie = new Serie();
                if (DigitizedCylinderPressure != null)
                {
                    serie.X = new Angle[degree];
                    serie.Y = new Pressure[degree];

                    for (int i = 0; i < degree; i++)
                    {
                        serie.X[i] = i * Angle.Degree;
                        // Divides the raw number by the ratio Pressure.Bar / Pressure.Pa and then
                        // multiplies by Pressure.Bar. This makes the point equal to the raw value
                        // times Pressure.Pa.
                        serie.Y[i] = DigitizedCylinderPressure[i] / (Pressure.Bar / Pressure.Pa) * Pressure.Bar;
                    }
                }
                else
                {
                    serie.X = new Angle[degree];
                    serie.Y = new Pressure[degree];

                    for (int i = 0; i < degree; i++)
                    {
                        // With no buffer, every point is placed at angle zero with zero pressure.
                        serie.X[i] = 0 * Angle.Degree;
                        serie.Y[i] = 0 * Pressure.Bar;
                    }
                }


                cdi.Series.Add(serie);
                return cdi;
            }
        }

        private void Refresh()
        {
            OnPropertyChanged("FilePath", false);
            OnPropertyChanged("PressuresImportedDiagram", false);
        }

        public ImportDigitizedPressureCurvesViewModel(GALDALOR.NMCP.CrankShaftFatigue.Model.Project project, CalculationContext context)
        {
            Model = project;
            CalculationContext = context;
            // Runs the setter, which reads `Model.Engine.Type`, so `Model` has to be assigned
            // first.
            DigitizedCylinderPressure = Model.LoadProject.DigitizedCylinderPressure;
            FilePath = Model.LoadProject.DigitialPressureCurveFilePath;
        }
    }
}
