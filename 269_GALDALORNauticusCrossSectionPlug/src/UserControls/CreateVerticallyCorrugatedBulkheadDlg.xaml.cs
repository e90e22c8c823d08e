/*
 * Collects the inputs for a vertically corrugated bulkhead in a modal WPF dialog bound to a view
 * model, and checks lengths as the user leaves each editor. The corrugation height handler copies
 * an accepted height into the middle width of both the lower and the upper stool. The stool width
 * handler marks a width red unless it is at least the corrugation height. The flange width handler
 * only recolours its editor. OK, Enter, Cancel and Escape close the dialog by setting
 * DialogResult. Two plain parameter classes at the end hold the stool and corrugation lengths.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;
using System.ComponentModel;
using GALDALOR.Nauticus.CrossSection.Plugin.Commands;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for CreateVerticallyCorrugatedBulkheadDlg.xaml
    /// </summary>
    public partial class CreateVerticallyCorrugatedBulkheadDlg : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// The same object becomes the DataContext, and every handler below reads or writes its
        /// corrugation and stool inputs.
        /// </summary>
        public CreateVerticallyCorrugatedBulkheadViewModel CreateVerticallyCorrugatedBulkheadViewModel { get; set; }

        public CreateVerticallyCorrugatedBulkheadDlg(
            CreateVerticallyCorrugatedBulkheadViewModel createVerticallyCorrugatedBulkheadViewModel)
        {
            // A null view model makes the constructor return before InitializeComponent, so the
            // window gets no controls, no DataContext and no Owner.
            if (createVerticallyCorrugatedBulkheadViewModel == null)
            {
                return;
            }

            this.CreateVerticallyCorrugatedBulkheadViewModel = createVerticallyCorrugatedBulkheadViewModel;

            InitializeComponent();
            DataContext = this.CreateVerticallyCorrugatedBulkheadViewModel;
            // Owning the dialog by the main window keeps it above that window.
            Owner = Application.Current.MainWindow;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        /// <summary>
        /// Enter accepts and Escape cancels by setting DialogResult, which closes a window shown
        /// with ShowDialog; the base call still runs so other key handling is kept.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                DialogResult = true;
            }
            else if (e.Key == Key.Escape)
            {
                DialogResult = false;
            }

            base.OnKeyDown(e);
        }
        private void OnLostFocusCorrHeight(object sender, RoutedEventArgs e)
        {
            // The null-conditional also exits when the view model itself is null, because the
            // whole chain then yields null.
            if (CreateVerticallyCorrugatedBulkheadViewModel?.VerticalCorrugationInput.Height == null) return;

            try
            {
                // The height may come from either editor type; GlobalParameterEditor's Expression
                // goes through ToString, while LengthParameterEditor's is assigned directly.
                if (sender is GlobalParameterEditor)
                {
                    var globalHeightEditor = sender as GlobalParameterEditor;
                    // A throwaway LengthParameter parses the text only to test its value; for
                    // example, an expression worth 0 m fails the Snap1D test, so the box turns
                    // coral and the stools stay unchanged.
                    LengthParameter h_b = new LengthParameter();
                    h_b.Expression = globalHeightEditor.Expression.ToString();
                    if (h_b.ValueInMeter < Tolerance.Snap1D)
                    {
                        globalHeightEditor.Background = Brushes.LightCoral;
                        return;
                    }
                    globalHeightEditor.Background = Brushes.White;
                    // The accepted height expression becomes the middle width of both stools, so
                    // each stool's middle width follows the corrugation height; no change
                    // notification is raised here.
                    CreateVerticallyCorrugatedBulkheadViewModel.LowerStoolInput.WidthMid.Expression = globalHeightEditor.Expression.ToString();
                    CreateVerticallyCorrugatedBulkheadViewModel.UpperStoolInput.WidthMid.Expression = globalHeightEditor.Expression.ToString();
                }
                else if (sender is LengthParameterEditor)
                {
                    var lengthHeightEditor = sender as LengthParameterEditor;
                    LengthParameter h_b = new LengthParameter();
                    h_b.Expression = lengthHeightEditor.Expression;
                    if (h_b.ValueInMeter < Tolerance.Snap1D)
                    {
                        lengthHeightEditor.Background = Brushes.LightCoral;
                        return;
                    }
                    lengthHeightEditor.Background = Brushes.White;
                    CreateVerticallyCorrugatedBulkheadViewModel.LowerStoolInput.WidthMid.Expression = lengthHeightEditor.Expression;
                    CreateVerticallyCorrugatedBulkheadViewModel.UpperStoolInput.WidthMid.Expression = lengthHeightEditor.Expression;
                }
            }
            catch (Exception exception)
            {
                // Any failure while parsing or copying the expression is logged rather than
                // rethrown, so losing focus never crashes the dialog.
                LogService.Error(exception, true, false);
            }
        }
        /// <summary>
        /// Validity is judged from the WidthFlange value already held in the view model, not from
        /// the sender's text; the only effect is the editor's background colour.
        /// </summary>
        private void OnLostFocusCorrFlangeWidth(object sender, RoutedEventArgs e)
        {
            if (CreateVerticallyCorrugatedBulkheadViewModel == null)
                return;

            var textBox = sender as LengthParameterEditor;
            var globalBox = sender as GlobalParameterEditor;

            if (textBox == null && globalBox == null)
                return;

            // The flange must be strictly above Snap1D, so both a null parameter and a value equal
            // to the tolerance count as invalid.
            if (CreateVerticallyCorrugatedBulkheadViewModel.VerticalCorrugationInput.WidthFlange != null && CreateVerticallyCorrugatedBulkheadViewModel.VerticalCorrugationInput.WidthFlange.ValueInMeter > Tolerance.Snap1D)
            {
                if (textBox != null)
                {
                    textBox.Background = Brushes.White;
                }
                else
                {
                    globalBox.Background = Brushes.White;
                }
            }
            else
            {
                if (textBox != null)
                {
                    textBox.Background = Brushes.LightCoral;
                }
                else
                {
                    globalBox.Background = Brushes.LightCoral;
                }
            }
        }
        private void OnLostFocusStoolWidth(object sender, RoutedEventArgs e)
        {
            LengthInputChanged(sender);
        }
        /// <summary>
        /// A stool width is accepted when it is at least the corrugation height; for example, with
        /// a height of 0.8 m, 1.0 m or exactly 0.8 m turns white and 0.5 m turns coral.
        /// </summary>
        private void LengthInputChanged(object sender)
        {
            if (CreateVerticallyCorrugatedBulkheadViewModel == null)
                return;

            Boolean flag = false;

            var textBox = sender as LengthParameterEditor;
            var globalBox = sender as GlobalParameterEditor;

            if (textBox == null && globalBox == null)
                return;

            try
            {
                LengthParameter inputWidth = new LengthParameter();
                if (textBox != null)
                {
                    inputWidth.Expression = textBox.Expression;
                }
                else
                {
                    inputWidth.Expression = globalBox.Expression.ToString();
                }
                if (inputWidth.ValueInMeter >= CreateVerticallyCorrugatedBulkheadViewModel.VerticalCorrugationInput.Height.ValueInMeter)
                {
                    flag = true;
                }
            }
            catch (Exception)
            {
                // Any exception, such as unparsable text or a null Height, leaves the width marked
                // invalid.
                flag = false;
            }

            if (flag)
            {
                if (textBox != null)
                {
                    textBox.Background = Brushes.White;
                    return;
                }
                globalBox.Background = Brushes.White;
            }
            else
            {
                if (textBox != null)
                {
                    textBox.Background = Brushes.LightCoral;
                    return;
                }
                globalBox.Background = Brushes.LightCoral;
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(String name)
        {
            // Copying the delegate first means a subscriber removed between the null check and the
            // call cannot cause a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        private void btnCancel_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            DialogResult = false;
        }
    }

    /// <summary>
    /// Holds one stool's five lengths: left and right heights and left, right and middle widths;
    /// the height handlers above overwrite WidthMid.
    /// </summary>
    public class BulkheadStoolParameters
    {
        public LengthParameter HeightLeft { get;set; }
        public LengthParameter HeightRight { get; set; }
        public LengthParameter WidthLeft { get; set; }
        public LengthParameter WidthRight { get; set; }
        public LengthParameter WidthMid { get; set; }

        /// <summary>
        /// The parameters are stored as given, with no null check.
        /// </summary>
        public BulkheadStoolParameters(LengthParameter h1, LengthParameter h2, LengthParameter b1, LengthParameter b2, LengthParameter bt)
        {
            HeightLeft = h1;
            HeightRight = h2;
            WidthLeft = b1;
            WidthRight = b2;
            WidthMid = bt;
        }

        /// <summary>
        /// Each length starts as a fresh LengthParameter, so setting WidthMid.Expression, as the
        /// height handler does, finds an object.
        /// </summary>
        public BulkheadStoolParameters()
        {
            HeightLeft = new LengthParameter();
            HeightRight = new LengthParameter();
            WidthLeft = new LengthParameter();
            WidthRight = new LengthParameter();
            WidthMid = new LengthParameter();
        }
    }

    /// <summary>
    /// Holds a corrugation's height, flange width and projection width; both constructors set
    /// CorrugationStart to Left.
    /// </summary>
    public class VerticalCorrugationParameters : Observable
    {
        public LengthParameter Height { get; set; }
        public LengthParameter WidthFlange { get; set; }
        public LengthParameter WidthProjection { get; set; }
        public EnumCorrugationStart CorrugationStart { get; set; }

        public VerticalCorrugationParameters(LengthParameter h, LengthParameter s1, LengthParameter s2)
        {
            Height = h;
            WidthFlange = s1;
            WidthProjection = s2;
            CorrugationStart = EnumCorrugationStart.Left;
        }
        public VerticalCorrugationParameters()
        {
            Height = new LengthParameter();
            WidthFlange = new LengthParameter();
            WidthProjection = new LengthParameter();
            CorrugationStart = EnumCorrugationStart.Left;
        }
    }
}
