/*
 * Turns clipboard text into rows of cell strings, and provides a base dialog window that reacts to
 * Tab, Enter and Escape, positions itself near the mouse and passes validation errors to its
 * DataContext. ParseClipboardData picks the first clipboard format present, splits the text into
 * lines, and hands each line to one of the format parsers to split it into cells.
 * DataValidationWindow takes the application's main window as its Owner in its constructor. Its
 * placement methods then keep the dialog inside that owner's bounds when Loaded fires. Tab and
 * Enter refresh every GlobalParameterEditor in the visual tree. Enter then closes the dialog with
 * true only if the overridable OkButton is enabled.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ActiproSoftware.Windows.Controls.DataGrid;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

namespace GALDALOR.Nauticus.Commons.PresentationCore.UserControls
{
    #region ClipboardHelper Class

    /// <summary>
    /// Clipboard data parsing for supported format:
    /// DataFormat.OemText, Comma Separated Value and DataFormat.Text
    /// </summary>
    public static class ClipboardHelper
    {
        #region Delegates

        /// <summary>
        /// Signature of the per-line splitter that ParseClipboardData chooses: it takes one line of
        /// clipboard text and returns that line's cells.
        /// </summary>
        public delegate string[] ParseFormat(string value);

        #endregion

        #region Methods

        /// <summary>
        /// Parse data from ClipBoard and returns an array of elements.
        /// </summary>
        /// <returns>
        /// List of array of elements, grouped by the position sequence.
        /// </returns>
        public static List<string[]> ParseClipboardData()
        {
            List<string[]> data = null;
            object value = null;

            ParseFormat parseFormat = null;
            // Formats are tried in a fixed order: OemText, then CSV, then Text. Each assignment
            // inside a condition keeps the value of the first format found, and only CSV uses the
            // culture list separator; both text formats split on tabs.
            IDataObject iData = Clipboard.GetDataObject();

            if ((value = iData.GetData(DataFormats.OemText)) != null)
            {
                parseFormat = ParseTextFormat;
            }
            else
            {
                if ((value = iData.GetData(DataFormats.CommaSeparatedValue)) != null)
                {
                    parseFormat = ParseCsvFormat;
                }
                else if ((value = iData.GetData(DataFormats.Text)) != null)
                {
                    parseFormat = ParseTextFormat;
                }
            }

            if (parseFormat != null)
            {
                // handle text format
                string dataValue = value as string;

                // The clipboard can hand the CSV format over as a MemoryStream instead of a
                // string, so it is read back as text here.
                if (dataValue == null && value is MemoryStream)
                {
                    dataValue = new StreamReader(value as MemoryStream).ReadToEnd();
                }

                // Trailing line breaks are trimmed first so a final newline does not add an empty
                // row. Both CRLF and LF endings are accepted. Example: "a\tb\r\n1\t2\r\n" gives
                // the rows "a\tb" and "1\t2". Blank lines in the middle stay as rows, and an empty
                // text still yields one row holding one empty cell.
                string[] dataRows = dataValue.TrimEnd('\r', '\n').Split(new string[] { "\r\n", "\n" },
                    StringSplitOptions.None);

                if (dataRows != null && dataRows.Length != 0)
                {
                    data = new List<string[]>();

                    foreach (string dataRow in dataRows)
                    {
                        data.Add(parseFormat.Invoke(dataRow));
                    }
                }
            }//end if

            // Null when none of the three formats is on the clipboard.
            return data;
        }

        /// <summary>
        /// Parses CSV format from clipboard.
        /// </summary>
        /// <param name="value">Contents of clipboard.</param>
        /// <returns>Array of elements parsed.</returns>
        public static string[] ParseCsvFormat(string value)
        {
            return ParseCsvOrTextFormat(value, true);
        }

        /// <summary>
        /// Parses Plain Text format from Clipboard.
        /// </summary>
        /// <param name="value">Contents of clipboard.</param>
        /// <returns>Array of elements parsed.</returns>
        public static string[] ParseTextFormat(string value)
        {
            return ParseCsvOrTextFormat(value, false);
        }

        /// <summary>
        /// Helper method for parsing text or CSV data.
        /// </summary>
        /// <param name="value">Contents of clipboard.</param>
        /// <param name="isCSV">Whether it is CSV we are parsing.</param>
        /// <returns>Array of elements parsed.</returns>
        private static string[] ParseCsvOrTextFormat(string value, bool isCSV)
        {
            string[] dataValues = null;
            // if not protect the excel content format, will use "\t" separator
            // if need protect excel content format, should use "," separator
            string separator = isCSV ? CultureInfo.CurrentCulture.TextInfo.ListSeparator : "\t";
            // StringSplitOptions.None keeps empty cells so columns stay aligned: "a\t\tc" gives
            // "a", "", "c".
            dataValues = value.Split(new string[] { separator }, StringSplitOptions.None);

            if (isCSV)
            {
                for (int i = 0; i < dataValues.Length; i++)
                {
                    // Splitting has already happened, so quotes only change each cell's text and
                    // do not group cells. Every leading and trailing double quote is removed, so
                    // "\"x\"" becomes x.
                    dataValues[i] = dataValues[i].Trim('"');
                }
            }

            return dataValues;
        }

        #endregion
    }

    #endregion

    #region DataValidationWindow Class

    /// <summary>
    /// Base class for windows that need data be validated
    /// and the OK button is enabled after validated
    /// </summary>
    public class DataValidationWindow : Window
    {
        /// <summary>
        /// Manual startup lets the Loaded handler place the window itself. The main window is used
        /// as Owner because the placement code clamps to the owner's bounds. Validation.Error is
        /// raised only for bindings that set NotifyOnValidationError.
        /// </summary>
        public DataValidationWindow()
        {
            this.Loaded += SetValueDlg_OnLoaded;
            this.WindowStartupLocation = WindowStartupLocation.Manual;
            this.Owner = Application.Current.MainWindow;

            Validation.AddErrorHandler(this, DataValidationWindow_Error);
        }


        /// <summary>
        /// Null unless a derived window overrides it. In that case Enter never closes the dialog
        /// with true.
        /// </summary>
        protected virtual ActiproSoftware.Windows.Controls.Ribbon.Controls.Button OkButton { get; }

        #region Event Handler
        /// <summary>
        /// Editors are refreshed before the OK button is checked, so Enter sees the button state
        /// after the refresh. Setting DialogResult closes a window shown with ShowDialog.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Tab || e.Key == Key.Enter)
            {
                this.ValidateDataOnKeyDown();
            }
            if (e.Key == Key.Enter)
            {
                if (OkButton?.IsEnabled == true)
                {
                    this.DialogResult = true;
                }
            }
            else if (e.Key == Key.Escape)
            {
                this.DialogResult = false;
            }

            base.OnKeyDown(e);
        }

        protected virtual void ValidateDataOnKeyDown()
        {
            // Walks the whole visual tree below the window, so editors nested at any depth are
            // refreshed.
            var gridEditors = FindVisualChildren<GlobalParameterEditor>(this);
            foreach (var expressionEditor in gridEditors)
            {
                expressionEditor.ForceRefreshExpression();
            }
        }

        /// <summary>
        /// Focus moves to the first focusable element. Mouse placement runs only while the startup
        /// location is still Manual, which a derived window can change.
        /// </summary>
        private void SetValueDlg_OnLoaded(object sender, RoutedEventArgs e)
        {
            //we need to update focus to this window
            this.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
            if (this.WindowStartupLocation == WindowStartupLocation.Manual)
            {
                this.SetWindowStartupLocationManual();
            }
        }

        public double OffsetToMousePositionX { get; set; }

        public double OffsetToMousePositionY { get; set; }

        /// <summary>
        /// By default the window's top-right corner is placed at the mouse. Derived windows can
        /// switch to the bottom-right variant.
        /// </summary>
        protected virtual void SetWindowStartupLocationManual()
        {
            MoveTopRightEdgeOfWindowToMousePosition();
        }

        protected void MoveBottomRightEdgeOfWindowToMousePosition()
        {
            // PointToScreen yields device pixels, and TransformFromDevice converts them to
            // device-independent units so the result matches Left and Top under DPI scaling.
            // Example: at 150%, device point (1500, 600) becomes (1000, 400). Placement is skipped
            // when the window has no presentation source yet.
            var matrix = PresentationSource.FromVisual(this)?.CompositionTarget?.TransformFromDevice;
            if (matrix == null)
            {
                return;
            }
            Point mouse = matrix.Value.Transform(this.GetMousePosition());
            // The bottom-right corner lands on the mouse. Example: mouse (1000, 400) and a 300 by
            // 200 window with zero offsets give left 700 and top 200.
            var suggestedLeft = mouse.X - this.ActualWidth + OffsetToMousePositionX;
            var suggestedTop = mouse.Y - this.ActualHeight + OffsetToMousePositionY;

            this.MoveWindowToSuggestedPosition(suggestedLeft, suggestedTop);
        }

        protected void MoveTopRightEdgeOfWindowToMousePosition()
        {
            var matrix = PresentationSource.FromVisual(this)?.CompositionTarget?.TransformFromDevice;
            if (matrix == null)
            {
                return;
            }
            Point mouse = matrix.Value.Transform(this.GetMousePosition());
            // With the mouse at (1000, 400), a width of 300 and zero offsets, left is 700 and top
            // is 400, so the window hangs below the pointer.
            var suggestedLeft = mouse.X - this.ActualWidth + OffsetToMousePositionX;
            var suggestedTop = mouse.Y + OffsetToMousePositionY;

            this.MoveWindowToSuggestedPosition(suggestedLeft, suggestedTop);
        }

        /// <summary>
        /// Clamps the suggested position into the owner's rectangle, vertically first and then
        /// horizontally. Example: owner top 100, owner height 800, window height 300 and suggested
        /// top 700: since 1000 &gt; 900, top becomes 600. The vertical check uses Height while the
        /// horizontal one uses ActualWidth.
        /// </summary>
        protected void MoveWindowToSuggestedPosition(double suggestedLeft, double suggestedTop)
        {
            if (suggestedTop < this.Owner.Top)
            {
                this.Top = this.Owner.Top;
            }
            else if (suggestedTop + this.Height > this.Owner.Top + this.Owner.ActualHeight)
            {
                this.Top = this.Owner.Top + this.Owner.ActualHeight - this.Height;
            }
            else
            {
                this.Top = suggestedTop;
            }

            if (suggestedLeft < this.Owner.Left)
            {
                this.Left = this.Owner.Left;
            }
            else if (suggestedLeft + this.ActualWidth > this.Owner.Left + this.Owner.ActualWidth)
            {
                this.Left = this.Owner.Left + this.Owner.ActualWidth - this.ActualWidth;
            }
            else
            {
                this.Left = suggestedLeft;
            }
        }


        /// <summary>
        /// The mouse position relative to this window is converted to screen coordinates in device
        /// pixels.
        /// </summary>
        public Point GetMousePosition()
        {
            // Position of the mouse relative to the window
            var position = Mouse.GetPosition(this);

            // Add the window position
            return this.PointToScreen(position);
        }

        /// <summary>
        /// Depth-first and pre-order: a matching element is yielded before its descendants, and
        /// matches nested inside other matches are also returned.
        /// </summary>
        private static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child is T)
                    {
                        yield return (T)child;
                    }

                    // set here because of interator
                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }

        /// <summary>
        /// Handler for a ribbon button's Executed event. It closes the dialog with true and marks
        /// the event handled.
        /// </summary>
        protected void BtnOK_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            this.DialogResult = true;
            e.Handled = true;
        }

        protected void BtnCancel_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            this.DialogResult = false;
            e.Handled = true;
        }

        /// <summary>
        /// Errors are forwarded only when the DataContext is an InputDataValidation; any other
        /// DataContext ignores them.
        /// </summary>
        private void DataValidationWindow_Error(object sender, ValidationErrorEventArgs e)
        {
            if (this.DataContext != null)
            {
                var inputValidation = this.DataContext as GALDALOR.Commons.Plugin.Model.InputDataValidation;
                if (inputValidation != null)
                    inputValidation.DataValidation_Error(sender, e);
            }
        }

        #endregion
    }
    #endregion


}
