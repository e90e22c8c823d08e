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
    public partial class EditHeightControl
    {
        #region Constructors

        /// <summary>
        /// Applies one height to every row from startRow to endRow inclusive of the parent's
        /// selection.
        /// </summary>
        public EditHeightControl(TableEditorControl parent)
        {
            ParentCtrl = parent;
            // set the datacontext to the parent, so things will get updated
            DataContext = parent;
            // initialize the gui, TABLEeditor
            InitializeComponent();

            // set the gui to be "good to go"
            textBoxHeight.Focus();
            // hack to get around the possibility of the configuration NaN
            if (textBoxHeight.Text == "NaN")
            {
                // A text of NaN (from an automatic row height) is replaced by 60 so OK can parse a
                // number.
                textBoxHeight.Text = "60";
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
                var height = Convert.ToDouble(textBoxHeight.Text);
                // Heights of 10 or less are refused and the window stays open, so a value like
                // 10.5 passes but 10 does not.
                if (height <= 10)
                {
                    MessageBox.Show("Height must be over 10");
                }
                else
                {
                    // endRow is inclusive, hence the + 1; startRow 2 and endRow 4 set rows 2, 3
                    // and 4.
                    for (var i = ParentCtrl.startRow; i < ParentCtrl.endRow + 1; i++)
                    {
                        ParentCtrl.mainGrid.RowDefinitions[i].Height = new GridLength(height);

                        try
                        {
                            // The stored table of the grey cell is used when the selection came
                            // from a grey cell, otherwise that of the selected premise.
                            if (ParentCtrl.color == "LightGray")
                            {
                                // The cast truncates, so 25.9 is stored as 25 while the on-screen
                                // grid keeps 25.9.
                                ParentCtrl._selectedGray.ParentTable.Rows[i].Height = (int)height;
                            }
                            else
                            {
                                ParentCtrl._selectedPremise.ParentTable.Rows[i].Height = (int)height;
                            }
                        }
                        catch
                        {
                        }
                    }

                    // color is reset so the next resize does not reuse this selection's kind.
                    ParentCtrl.color = "";
                    ParentCtrl.windowHeight.Close();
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
            ParentCtrl.windowHeight.Close();
        }

        #endregion Button handlers
    }
}
