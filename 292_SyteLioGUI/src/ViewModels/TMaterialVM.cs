/*
 * Exposes the nine parameters of an MTT material for editing and keeps a plot of current density
 * against potential in step with them. Each parameter setter writes to the model, notifies, then
 * rebuilds the whole plot; the constructor and UpdatePlotCommand rebuild it too. Clone wraps a
 * clone of the model object in a new editable, non-library view model.
 */
using System;
using System.Windows.Input;
using SyteLio.GUI.Logging;
using SyteLio.Interfaces;
using SyteLio.GUI.Model.Materials;
using SyteLio.GUI.Properties;
using FrazerNash.Utilities.Wpf.Commands;
using FrazerNash.Utilities.Wpf.MvvM;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using System.Windows;

namespace SyteLio.GUI.ViewModels
{
    /// <summary>
    /// TMaterial ViewModel
    /// </summary>
    public class TMaterialVM : Materials.MaterialVM, ISelectable, ICloneable
    {
        /// <summary>
        /// NTPP is the sample count, PR the potential span and MP the first potential: the step is
        /// 2.0 / 200 = 0.01, so points run from -0.01 down to -2.00.
        /// </summary>
        private static readonly int NTPP = 200;
        private static readonly double PR = 2.0;
        private static readonly double MP = -1.0e-2;

        /// <summary>
        /// The base class holds ModelObject; the constructor receives an MTT, so this cast normally
        /// succeeds, while any other type yields null and the parameter properties would throw.
        /// </summary>
        public MTT ModelObjectAsTMaterial
        {
            get { return ModelObject as MTT; }
        }

        private bool selected;
        public bool Selected
        {
            get { return selected; }
            set
            {
                selected = value;
                OnPropertyChanged(() => Selected);
            }
        }

        #region Plot Model

        private PlotModel _plotModel;
        /// <summary>
        /// Its setter raises no notification; UpdatePlot notifies PlotModel after it builds a new
        /// model.
        /// </summary>
        public PlotModel PlotModel
        {
            get { return plotModel; }
            set
            {
                plotModel = value;
            }
        }

        private PlotModel plotModel
        {
            get { return _plotModel; }
            set
            {
                _plotModel = value;
            }
        }

        #endregion

        #region Properties

        public double P1
        {
            get { return ModelObjectAsTMaterial.P1; }
            set
            {
                ModelObjectAsTMaterial.P1 = value;
                OnPropertyChanged(() => P1);

                // Every parameter change re-evaluates all 200 points, not just the changed part of
                // the curve.
                UpdatePlot();
            }
        }

        public double P2
        {
            get { return ModelObjectAsTMaterial.P2; }
            set
            {
                ModelObjectAsTMaterial.P2 = value;
                OnPropertyChanged(() => P2);

                UpdatePlot();
            }
        }

        public double P3
        {
            get { return ModelObjectAsTMaterial.P3; }
            set
            {
                ModelObjectAsTMaterial.P3 = value;
                OnPropertyChanged(() => P3);

                UpdatePlot();
            }
        }

        public double P4
        {
            get { return ModelObjectAsTMaterial.P4; }
            set
            {
                ModelObjectAsTMaterial.P4 = value;
                OnPropertyChanged(() => P4);

                UpdatePlot();
            }
        }

        public double P5
        {
            get { return ModelObjectAsTMaterial.P5; }
            set
            {
                ModelObjectAsTMaterial.P5 = value;
                OnPropertyChanged(() => P5);

                UpdatePlot();
            }
        }

        public double P6
        {
            get { return ModelObjectAsTMaterial.P6; }
            set
            {
                ModelObjectAsTMaterial.P6 = value;
                OnPropertyChanged(() => P6);

                UpdatePlot();
            }
        }

        public double P7
        {
            get { return ModelObjectAsTMaterial.P7; }
            set
            {
                ModelObjectAsTMaterial.P7 = value;
                OnPropertyChanged(() => P7);

                UpdatePlot();
            }
        }

        public double P8
        {
            get { return ModelObjectAsTMaterial.P8; }
            set
            {
                ModelObjectAsTMaterial.P8 = value;
                OnPropertyChanged(() => P8);

                UpdatePlot();
            }
        }

        public double P9
        {
            get { return ModelObjectAsTMaterial.P9; }
            set
            {
                ModelObjectAsTMaterial.P9 = value;
                OnPropertyChanged(() => P9);

                UpdatePlot();
            }
        }

        #endregion

        public ICommand UpdatePlotCommand { get; set; }

        #region Methods
        public TMaterialVM(MTT m, bool isEditable = true, bool isLibraryItem = false)
            : base(m, isEditable, isLibraryItem)
        {
            Selected = false;

            // Runs after the base constructor has stored the model, since the plot reads the
            // parameters.
            UpdatePlot();

            this.UpdatePlotCommand = new RelayCommand(o => { UpdatePlot(); });
        }

        public object Clone()
        {
            // The new view model wraps a clone of the model object rather than this instance's
            // model.
            return new TMaterialVM(this.ModelObjectAsTMaterial.Clone() as MTT, isEditable: true, isLibraryItem: false);
        }

        public void UpdatePlot()
        {
            // A fresh PlotModel replaces the old one instead of clearing it, so the final
            // notification hands bindings a new instance.
            plotModel = new PlotModel();

            // Create the axes
            var yAxis = new LogarithmicAxis();
            // The logarithmic axis held in yAxis sits at the bottom and so is horizontal, carrying
            // current density; the linear xAxis sits on the left and carries potential, matching
            // DataPoint(C, V) below.
            var xAxis = new LinearAxis();

            yAxis.Position = AxisPosition.Bottom;
            xAxis.Position = AxisPosition.Left;
            yAxis.Maximum = 100;

            // Add the axes
            plotModel.Axes.Add(yAxis);
            plotModel.Axes.Add(xAxis);

            // Add the axis titles
            yAxis.Title = "Current Density (A/m2)";
            xAxis.Title = "Potential (V)";

            // Set the axis limits
            yAxis.Minimum = 0.00001;
            // The potential range -2.0 to 0.0 covers the whole sweep of -0.01 to -2.00.
            yAxis.Maximum = 100.0;
            xAxis.Minimum = -2.0;
            xAxis.Maximum = 0.0;

            // Create series
            LineSeries s = new LineSeries();
            // The colour is read from the application's colour resources on every rebuild;
            // OxyColor.FromRgb takes only red, green and blue, so alpha is dropped.
            System.Windows.Media.Color mFNCRed = (System.Windows.Media.Color)new ResourceDictionary() { Source = new Uri("pack://application:,,,/SyteLio.GUI;component/Styles/Colours.xaml") }["cFNCRed"];
            s.Color = OxyColor.FromRgb(mFNCRed.R, mFNCRed.G, mFNCRed.B);
            double D = PR / NTPP;

            for (int i = 0; i < NTPP; ++i)
            {
                // E.g. i = 0 gives -0.01, i = 100 gives -1.01 and i = 199 gives -2.00.
                double V = MP - (i * D);
                double C = MTT.CDFP(ModelObjectAsTMaterial, V);

                // Current density is the x value and potential the y value, matching the axis
                // placement above.
                DataPoint dP = new DataPoint(C, V);
                s.Points.Add(dP);
            }

            plotModel.Series.Add(s);

            // Raise the property changed event to include the Plot Model.
            OnPropertyChanged(() => PlotModel);
        }
        #endregion
    }
}
