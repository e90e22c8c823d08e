/*
 * Code-behind for a two-way converter between a frame number box and a position box. Editing
 * either box converts its text through the view model's frame table, writes the result into the
 * other box, shows a message on bad input, and fills four derived fields (Xdl, X, X-ll and
 * X-ll/L). Conversions do nothing unless DataContext is a FrameTableViewModel. The focus checks in
 * the TextChanged handlers stop the programmatic write into the opposite box from converting back
 * again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GALDALOR.Nauticus.FrameTable.Plugin.Utils;
using GALDALOR.Nauticus.FrameTable.Plugin.ViewModels;

namespace GALDALOR.Nauticus.FrameTable.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for FrameConverter.xaml
    /// </summary>
    public partial class FrameConverter : UserControl
    {
        public FrameConverter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Converts Frame No to Position
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConvertFrameNoToPosition(object sender, RoutedEventArgs e)
        {
            if (!(DataContext is FrameTableViewModel viewModel))
                return;
            //Convert Frame to Position
            var pos = viewModel.FrameTable.Convert_FrameToPos(TxtFrame.Text);

            // Convert_FrameToPos reports bad input with the literal "ERROR"; TxtPos then keeps its
            // old text and the derived fields are cleared by passing an empty string.
            if (pos == "ERROR")
            {
                TxtMessage.Text = "input given is not correct, please try again without letters and symbols except for + - .";
                ComputeAdditionalValues(string.Empty, viewModel);
            }
            else
            {
                //Show it in the text box
                TxtPos.Text = pos;
                TxtMessage.Text = "";

                // Derived values are computed from the typed frame text, not from the converted
                // position text.
                ComputeAdditionalValues(TxtFrame.Text, viewModel);
            }
        }

        /// <summary>
        /// Converts Position to Frame No
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConvertPositionToFrameNo(object sender, RoutedEventArgs e)
        {
            if (!(DataContext is FrameTableViewModel viewModel))
                return;

            // Compute Frame No from Position
            var frameNo = viewModel.FrameTable.Convert_PosToFrame(TxtPos.Text);

            //display it on Text box
            if (frameNo == "NOT DOUBLE")
            {
                // Show Validation Message
                TxtMessage.Text = "input given is not correct, please try again without letters and symbols except for .";

                // Convert_PosToFrame reports unparsable input with "NOT DOUBLE"; TxtFrame keeps
                // its old text and the derived fields are cleared.
                ComputeAdditionalValues(string.Empty, viewModel);
            }
            else
            {
                // This raises TxtFrame_TextChanged, but TxtPos still has focus, so that handler
                // skips the reverse conversion.
                TxtFrame.Text = frameNo;

                TxtMessage.Text = "";

                ComputeAdditionalValues(frameNo, viewModel);
            }
        }

        /// <summary>
        /// An empty frame text clears all four derived fields; any other text is looked up in the
        /// frame table and the results are formatted into them.
        /// </summary>
        private void ComputeAdditionalValues(string frametxt, FrameTableViewModel viewModel)
        {
            // The frame position is divided by 1000 before the static model helpers use it.
            if (frametxt != string.Empty)
            {
                //Convert FrameNo to Position
                double pos = viewModel.FrameTable.GetPosOfFrameNo(frametxt)/1000;

                // Display Xdl
                var TxtXdlValue = Model.FrameTable.GetXdlAtPos(pos);
                // F4 shows four decimals; the F0 formats below round to whole numbers.
                TxtXdl.Text = TxtXdlValue.ToString($"F{4}");

                // Display X
                var txtFrameValue = (pos - Model.FrameTable.Lbp + Model.FrameTable.L)*1000;
                // Worked example: pos 50, Lbp 100, L 98 gives (50 - 100 + 98) * 1000 = 48000.
                TxtXrules.Text = txtFrameValue.ToString($"F{0}");

                // Display X-ll (all in mm)
                var rotorHeadHeightValue = Model.FrameTable.GetXllInMillimeterAtPos(pos);
                TxtXll.Text = rotorHeadHeightValue.ToString($"F{0}");

                // X-ll is scaled back by 1000 before the ratio, so 48000 is passed as 48.
                var xlldllValue = Model.FrameTable.GetXlldLll(rotorHeadHeightValue/1000);
                TxtXlldlll.Text = xlldllValue.ToString($"F{4}");
            }
            else
            {
                // Display Xdl
                TxtXdl.Text = string.Empty;

                // Display X
                TxtXrules.Text = string.Empty;

                // Display X-ll (all in mm)
                TxtXll.Text = string.Empty;

                // Display X-ll / L
                TxtXlldlll.Text = string.Empty;
            }
        }

        private void TxtFrame_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            
        }

        private void TxtFrame_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Only edits in the focused box convert, so writing a result into the other box
                // does not trigger the opposite conversion.
                if((sender is TextBox) && ((TextBox)sender).IsFocused)
                {
                    ConvertFrameNoToPosition(null,null);
                }   
            }
            catch (System.Exception exception)
            {
                // Conversion exceptions are swallowed and written to the console; TxtMessage is
                // not updated.
                System.Console.WriteLine(exception.Message);
            }
        }

        private void TxtPos_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if ((sender is TextBox) && ((TextBox)sender).IsFocused)
                {
                    ConvertPositionToFrameNo(null,null);
                }
            }
            catch (System.Exception exception)
            {
                System.Console.WriteLine(exception.Message);
            }
        }
    }
}
