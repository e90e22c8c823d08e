/*
 * Dialog that converts between Cb and displacement for the first ShipData in the current
 * workspace, using that ship's L, B and T. It opens with the ship's stored Cb and displacement,
 * and each edit recomputes the other value: a displacement edit updates CalcCb, and a Cb edit
 * updates CalcDisplacement. OkCommand closes the dialog with a true result only while both edits
 * hold non-zero values, and Cancel closes it with false. The results stay in CalcCb and
 * CalcDisplacement, which only this class can set.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.ShipData.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for CbCalculatorWindow.xaml
    /// </summary>
    public partial class CbCalculatorWindow : Window
    {
        /// <summary>
        /// This is the first ShipData child of the workspace, or null when there is none or no
        /// workspace service; every calculation returns early while it is null.
        /// </summary>
        private readonly Model.ShipData _shipData;

        /// <summary>
        /// It is resolved in the field initializer, so it is available before the constructor body
        /// runs.
        /// </summary>
        private readonly IWorkspaceService _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();


        public DelegateCommand OkCommand { get; set; }

        public CbCalculatorWindow()
        {
            InitializeComponent();

            DataContext = this;
            OkCommand = new DelegateCommand(Ok, CanOk);

            // Without ship data, both results keep their default of 0.
            if (_workspaceService != null)
            {
                _shipData = ((GALDALOR.Commons.Plugin.Model.PluginWorkspace)_workspaceService.CurrentWorkspace).Children.OfType<Model.ShipData>().FirstOrDefault();

                if (_shipData != null)
                {
                    CalcCb = _shipData.MainDimensions.Cb;
                    CalcDisplacement = _shipData.MainDimensions.Displacement;
                }
            }
        }

        /// <summary>
        /// Both edit values must be non-zero. If reading either one throws, for example when an
        /// expression cannot be cast to double, the message goes to the console and OK is refused.
        /// </summary>
        private bool CanOk()
        {
            try
            {
                if ((double)editCb.Expression == 0 || (double)editDisplacement.Expression == 0)
                {
                    return false;
                }
                return true;
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
                return false;
            }
        }

        private void Ok()
        {
            DialogResult = true;
        }

        /// <summary>
        /// The setter is private, so only the constructor and CalculateCb change this value; as a
        /// dependency property it updates bindings without PropertyChanged.
        /// </summary>
        public static readonly DependencyProperty CalcCbProperty = DependencyProperty.Register("CalcCb", typeof(double), typeof(CbCalculatorWindow), new PropertyMetadata(0d));

        public double CalcCb
        {
            get { return (double) GetValue(CalcCbProperty); }
            private set
            {
                SetValue(CalcCbProperty, value);
            }
        }

        public static readonly DependencyProperty CalcDisplacementProperty = DependencyProperty.Register("CalcDisplacement", typeof(double), typeof(CbCalculatorWindow), new PropertyMetadata(0d));
        public double CalcDisplacement
        {
            get { return (double) GetValue(CalcDisplacementProperty); }
            private set
            {
                SetValue(CalcDisplacementProperty, value);
            }
        }

        /// <summary>
        /// A displacement edit recomputes Cb, but only once both edits exist and hold an
        /// expression; any exception is just written to the console.
        /// </summary>
        private void EditDisplacement_OnValueChanged(object sender, RoutedEventArgs routedEventArgs)
        {
            try
            {
                if (editDisplacement == null || editCb == null || editDisplacement.Expression == null
                    || editCb.Expression == null)
                {
                    return;
                }
                CalculateCb();
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
        }


        /// <summary>
        /// This mirrors the displacement handler: a Cb edit recomputes displacement under the same
        /// null checks.
        /// </summary>
        private void EditCb_OnValueChanged(object sender, RoutedEventArgs routedEventArgs)
        {
            try
            {
                if (editDisplacement == null || editCb == null || editCb.Expression == null || editDisplacement.Expression == null)
                {
                    return;
                }
                CalculateDisplacement();
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        /// <summary>
        /// The entered displacement is divided by L * B * T * 1.025, with lengths in meters. For L
        /// = 100, B = 20 and T = 10 the divisor is 20500, so a displacement of 16400 gives Cb =
        /// 0.8. A zero dimension makes the double division yield infinity or NaN, not an exception.
        /// </summary>
        private void CalculateCb()
        {
            try
            {
                if (_shipData == null)
                {
                    return;
                }

                CalcCb = (double)editDisplacement.Expression / (_shipData.MainDimensions.L.ValueInMeter
                                                                * _shipData.MainDimensions.B.ValueInMeter
                                                                * _shipData.MainDimensions.T.ValueInMeter
                                                                * 1.025);
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
        }

        /// <summary>
        /// This is the inverse of CalculateCb. With the same L, B and T, 20500 * 0.8 gives a
        /// displacement of 16400.
        /// </summary>
        private void CalculateDisplacement()
        {
            try
            {
                if (_shipData == null)
                {
                    return;
                }

                CalcDisplacement = _shipData.MainDimensions.L.ValueInMeter
                * _shipData.MainDimensions.B.ValueInMeter
                * _shipData.MainDimensions.T.ValueInMeter
                * 1.025 * (double)editCb.Expression;
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
        }

        /// <summary>
        /// Setting DialogResult closes the window with a false result. WPF throws if the window was
        /// not shown as a dialog, and that exception is only logged.
        /// </summary>
        private void BtnCancel_OnClick(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            try
            {
                DialogResult = false;
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
        }
    }
}
