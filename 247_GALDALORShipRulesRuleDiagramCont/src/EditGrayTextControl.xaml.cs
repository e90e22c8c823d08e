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
    public partial class EditGrayTextControl
    {
        #region Constructors

        /// <summary>
        /// Edits the parent's selected grey cell; the parent must set _selectedGray and
        /// windowGrayText before this panel is shown.
        /// </summary>
        public EditGrayTextControl(TableEditorControl parent)
        {
            ParentCtrl = parent;
            // set the datacontext to the parent, so things will get updated
            DataContext = parent;

            // initialize the gui, TABLEeditor
            InitializeComponent();

            // set the gui to be "good to go"
            textBoxText.Focus();
        }

        #endregion Constructors

        #region Properties

        public TableEditorControl ParentCtrl { get; set; }

        #endregion Properties

        #region Button handlers

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // The text is written to the cell first, so the grid rebuilt on the next two lines
            // shows it.
            ParentCtrl._selectedGray.Text = textBoxText.Text;
            ParentCtrl.ClearMainGrid();
            ParentCtrl.CreateMainGrid();
            // Closing comes last; Cancel only closes, so the cell keeps its old text.
            ParentCtrl.windowGrayText.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            ParentCtrl.windowGrayText.Close();
        }

        #endregion Button handlers
    }
}
