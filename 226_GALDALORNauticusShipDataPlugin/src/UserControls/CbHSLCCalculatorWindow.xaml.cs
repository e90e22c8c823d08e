/*
 * Dialog that pairs CbHSLC with DisplacementHSLC for the first ShipData found in the current
 * workspace, computed from L, Bwl and T. It opens with the ship's stored HSLC values and keeps the
 * pair consistent in both directions. Editing displacement recalculates CalcCbHSLC, and editing
 * CbHSLC recalculates CalcDisplacementHSLC. OK closes the dialog with a true result, but only
 * while both edits are non-zero; Cancel closes it with false. The results live in two dependency
 * properties that only this class can set.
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
    /// Interaction logic for CbHSLCCalculatorWindow.xaml
    /// </summary>
    public partial class CbHSLCCalculatorWindow : Window
    {
        /// <summary>
        /// This holds the first ShipData in the workspace, or null if none is found or no service
        /// resolves; both calculations do nothing while it is null.
        /// </summary>
        private readonly Model.ShipData _shipData;

        /// <summary>
        /// It is resolved when the field initializes, before the constructor body uses it.
        /// </summary>
        private readonly IWorkspaceService _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();


        public DelegateCommand OkCommand { get; set; }

        public CbHSLCCalculatorWindow()
        {
            InitializeComponent();

            DataContext = this;
            OkCommand = new DelegateCommand(Ok, CanOk);

            // The workspace is cast directly to PluginWorkspace to reach its children. If no
            // ShipData is present, both HSLC results stay at 0.
            if (_workspaceService != null)
            {
                _shipData = ((GALDALOR.Commons.Plugin.Model.PluginWorkspace)_workspaceService.CurrentWorkspace).Children.OfType<Model.ShipData>().FirstOrDefault();

                if (_shipData != null)
                {
                    CalcCbHSLC = _shipData.MainDimensions.CbHSLC;
                    CalcDisplacementHSLC = _shipData.MainDimensions.DisplacementHSLC;
                }
            }
        }

        /// <summary>
        /// OK is allowed only when neither edit value is zero. Any exception while reading or
        /// casting them is logged to the console and counts as not allowed.
        /// </summary>
        private bool CanOk()
        {
            try
            {
                if ((double)editCbHSLC.Expression == 0 || (double)editDisplacementHSLC.Expression == 0)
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
        /// The setter is private, so only the constructor and CalculateCbHSLC write this value; the
        /// dependency property itself notifies bindings.
        /// </summary>
        public static readonly DependencyProperty CalcCbHSLCProperty = DependencyProperty.Register("CalcCbHSLC", typeof(double), typeof(CbHSLCCalculatorWindow), new PropertyMetadata(0d));

        public double CalcCbHSLC
        {
            get { return (double) GetValue(CalcCbHSLCProperty); }
            private set
            {
                SetValue(CalcCbHSLCProperty, value);
            }
        }

        public static readonly DependencyProperty CalcDisplacementHSLCProperty = DependencyProperty.Register("CalcDisplacementHSLC", typeof(double), typeof(CbHSLCCalculatorWindow), new PropertyMetadata(0d));
        public double CalcDisplacementHSLC
        {
            get { return (double) GetValue(CalcDisplacementHSLCProperty); }
            private set
            {
                SetValue(CalcDisplacementHSLCProperty, value);
            }
        }

        /// <summary>
        /// A displacement edit triggers a Cb recalculation once both edits and their expressions
        /// are present; errors are caught and printed.
        /// </summary>
        private void EditDisplacementHSLC_OnValueChanged(object sender, RoutedEventArgs routedEventArgs)
        {
            try
            {
                if (editDisplacementHSLC == null || editCbHSLC == null || editDisplacementHSLC.Expression == null
                    || editCbHSLC.Expression == null)
                {
                    return;
                }
                CalculateCbHSLC();
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
        }


        /// <summary>
        /// A Cb edit triggers a displacement recalculation under the same guards as the
        /// displacement handler.
        /// </summary>
        private void EditCbHSLC_OnValueChanged(object sender, RoutedEventArgs routedEventArgs)
        {
            try
            {
                if (editDisplacementHSLC == null || editCbHSLC == null || editCbHSLC.Expression == null || editDisplacementHSLC.Expression == null)
                {
                    return;
                }
                CalculateDisplacementHSLC();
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
        /// The result is displacement divided by L * Bwl * T * 1.025, with lengths in meters. For L
        /// = 40, Bwl = 10 and T = 2 the divisor is 820, so a displacement of 410 yields 0.5. A zero
        /// dimension produces infinity or NaN rather than throwing.
        /// </summary>
        private void CalculateCbHSLC()
        {
            try
            {
                if (_shipData == null)
                {
                    return;
                }

                CalcCbHSLC = (double)editDisplacementHSLC.Expression / (_shipData.MainDimensions.L.ValueInMeter
                                                                * _shipData.MainDimensions.Bwl.ValueInMeter
                                                                * _shipData.MainDimensions.T.ValueInMeter
                                                                * 1.025);
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
        }

        /// <summary>
        /// This inverts CalculateCbHSLC. With L = 40, Bwl = 10 and T = 2, a CbHSLC of 0.5 gives 820
        /// * 0.5 = 410.
        /// </summary>
        private void CalculateDisplacementHSLC()
        {
            try
            {
                if (_shipData == null)
                {
                    return;
                }

                CalcDisplacementHSLC = _shipData.MainDimensions.L.ValueInMeter 
                    * _shipData.MainDimensions.Bwl.ValueInMeter
                    * _shipData.MainDimensions.T.ValueInMeter
                    * 1.025 * (double)editCbHSLC.Expression;
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
        }

        /// <summary>
        /// This closes the dialog with a false result. If the window was not shown modally, WPF
        /// throws on setting DialogResult, and the exception is only logged.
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
