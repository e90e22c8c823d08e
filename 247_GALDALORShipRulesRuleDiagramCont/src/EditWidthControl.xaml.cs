using System;
using System.Windows;
// ReSharper disable ConvertPropertyToExpressionBody
// ReSharper disable ObjectCreationAsStatement

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// We try to be all user friendly and add ok/cancel buttons in the
    /// editor, so you can decide whether to exit from here with the updated table
    /// or not
    /// </summary>
    public partial class EditWidthControl
    {
        #region Constructors

        /// <summary>
        /// Applies one width to every column from startColumn to endColumn inclusive.
        /// </summary>
        public EditWidthControl(TableEditorControl parent)
        {
            ParentCtrl = parent;
            // set the datacontext to the parent, so things will get updated
            DataContext = parent;
            // initialize the gui, TABLEeditor
            InitializeComponent();

            // set the gui to be "good to go"
            textBoxWidth.Focus();
            // hack to get around the possibility of the configuration NaN
            if (textBoxWidth.Text == "NaN")
            {
                // A text of NaN is replaced by 100 so OK can parse a number.
                textBoxWidth.Text = "100";
            }
        }

        #endregion Constructors

        #region Properties

        public TableEditorControl ParentCtrl { get; set; }

        #endregion Properties

        #region Button handlers

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Empty or non-numeric text throws FormatException, which is shown below and keeps
                // the window open.
                var width = Convert.ToDouble(textBoxWidth.Text);
                // Widths of 15 or less are refused; 15.5 passes, 15 does not.
                if (width <= 15)
                {
                    MessageBox.Show("Width must be over 15");
                }
                else
                {
                    // endColumn is inclusive: startColumn 1 and endColumn 3 set columns 1, 2 and
                    // 3.
                    for (var i = ParentCtrl.startColumn; i < ParentCtrl.endColumn + 1; i++)
                    {
                        ParentCtrl.mainGrid.ColumnDefinitions[i].Width = new GridLength(width);

                        try
                        {
                            if (ParentCtrl.color == "LightGray")
                            {
                                // The cast truncates, so 120.7 is stored as 120 while the grid
                                // shows 120.7.
                                ParentCtrl._selectedGray.ParentTable.Columns[i].Width = (int)width;
                            }
                            else
                            {
                                ParentCtrl._selectedPremise.ParentTable.Columns[i].Width = (int)width;
                            }
                        }
                        catch
                        {
                        }
                    }

                    // color is cleared so the next resize does not reuse this selection's kind.
                    ParentCtrl.color = "";
                    ParentCtrl.windowWidth.Close();
                }
            }
            catch (FormatException ex)
            {
                var messageBoxText = ex.Message.ToString();
                var caption = "Error";
                var button = MessageBoxButton.OK;
                var icon = MessageBoxImage.Error;
                MessageBox.Show(messageBoxText, caption, button, icon);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            ParentCtrl.windowWidth.Close();
        }

        #endregion Button handlers
    }
}
