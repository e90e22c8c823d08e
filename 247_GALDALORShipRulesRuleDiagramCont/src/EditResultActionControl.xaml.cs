/*
 * Provides the editor window for one rule cell of the parent TableEditorControl, covering the
 * cell's text, its action expression and an optional picture. The constructor reads the selected
 * rule's picture path, resolving a relative one against the parent's absPath, and fills a preview
 * and the variable list. Browse and clear change only the text box, the preview and the parent's
 * Picturestring, and nothing on the rule changes until OK. OK writes actions, text and picture
 * back to the parent's _selectedRule, closes windowResult and rebuilds the parent's main grid.
 * Both OK and Cancel reset the parent's count to 0.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GALDALOR.BRIX.Rules;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Design;
using Microsoft.Win32;

// ReSharper disable ConvertPropertyToExpressionBody
// ReSharper disable ObjectCreationAsStatement

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// We try to be all user friendly and add ok/cancel buttons in the
    /// editor, so you can decide whether to exit from here with the updated table
    /// or not
    /// </summary>
    public partial class EditResultActionControl
    {
        #region Constructors

        public EditResultActionControl(TableEditorControl parent)
        {
            ParentCtrl = parent;
            // set the datacontext to the parent, so things will get updated
            DataContext = parent;
            // initialize the gui, TABLEeditor
            InitializeComponent();

            textActionValue.Focus();
            textBoxPictureSource.Text = ParentCtrl._selectedRule.CellRange.PictureFile;

            // An empty PictureFile still parses as a relative Uri, so u can be built before the
            // check; it is only used when the path is not empty.
            var u = new Uri(ParentCtrl._selectedRule.CellRange.PictureFile, UriKind.RelativeOrAbsolute);
            if (ParentCtrl._selectedRule.CellRange.PictureFile != "")
            {
                //Check if the path to pic is absolute or relative
                if (!u.IsAbsoluteUri)
                {
                    // A relative path such as pics\a.png with absPath C:\rules becomes
                    // C:\rules\pics\a.png; the text box then gets this full path, so OK later
                    // loads the picture from it.
                    var a = new Uri(ParentCtrl.absPath + "\\" + textBoxPictureSource.Text, UriKind.Absolute);
                    imgBrush.ImageSource = new BitmapImage(a);
                    textBoxPictureSource.Text = ParentCtrl.absPath + "\\" + ParentCtrl._selectedRule.CellRange.PictureFile;
                }
                else imgBrush.ImageSource = new BitmapImage(u);

                textBoxPicture.Background = imgBrush;
                listValues.ItemsSource = ParentCtrl.List.Items;
            }
            else
            {
                listValues.ItemsSource = ParentCtrl.List.Items;
                textBoxPicture.Background = new SolidColorBrush(Colors.White);
                textBoxPicture.Text = "No Image";
            }
        }

        #endregion Constructors

        #region Properties

        public string filename { get; set; }

        public TableEditorControl ParentCtrl { get; set; }

        public ImageBrush imgBrush = new ImageBrush();

        #endregion Properties

        #region Button handlers

        public void btnOk_Click(object sender, RoutedEventArgs e)  //There is no need to check whether we are using the same premise and action.
        {
            // Actions are cleared first, so an empty action box leaves the rule with no actions. A
            // rejected expression also leaves it with none, and the rest of OK still runs after
            // the warning.
            ParentCtrl._selectedRule.Actions.Clear();
            if (textBoxResultAction.Text != "")
            {
                try
                {
                    var a = new GALDALOR.BRIX.Rules.Action(textBoxResultAction.Text, ExpressionType.RuleExpression);
                    ParentCtrl._selectedRule.AddAction(a);
                    ParentCtrl.textValue3.Equals(a.ToString());
                }
                catch (ApplicationException ex)
                {
                    var m = "Actionvalue does not exist, have you declared \nyour values in the Properties tab? \n" + ex.Message;
                    var capt = "Missing value";
                    var button = MessageBoxButton.OK;
                    var win = MessageBoxImage.Warning;
                    MessageBox.Show(m, capt, button, win);
                }
            }

            // Text and picture are written even when the action failed; the picture path comes
            // from the text box, so a cleared box sets Picture to null.
            ParentCtrl._selectedRule.CellRange.Text = textActionValue.Text;
            ParentCtrl.textValue.Equals(textActionValue.Text);
            ParentCtrl.Picturestring = textBoxPictureSource.Text;
            ParentCtrl._selectedRule.CellRange.PictureFile = ParentCtrl.Picturestring;

            if (ParentCtrl.Picturestring != "")
            {
                ParentCtrl._selectedRule.CellRange.Picture = new System.Drawing.Bitmap(ParentCtrl.Picturestring);
            }
            else
            {
                ParentCtrl._selectedRule.CellRange.Picture = null;
            }

            // The grid is rebuilt after the window closes, so it shows the updated cell.
            ParentCtrl.windowResult.Close();
            ParentCtrl.ClearMainGrid();
            ParentCtrl.count = 0;
            ParentCtrl.CreateMainGrid();
        }

        public void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            ParentCtrl.count = 0;
            ParentCtrl.windowResult.Close();
        }

        public void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog fileDlg = new OpenFileDialog();
            fileDlg.Title = "Choose Picture";
            fileDlg.FileName = "";
            fileDlg.DefaultExt = ".jpg"; // Default file extension
            fileDlg.Filter = "Images (*.jpg, *.png, *.gif *.bmp)|*.jpg; *.png; *.gif; *.bmp"; // Filter files by extension
            //Process open file dialog box results
            if (fileDlg.ShowDialog() == true)
            {
                filename = fileDlg.FileName;
                textBoxPictureSource.Text = filename;

                ParentCtrl.Picturestring = "";
                ParentCtrl.Picturestring = filename;
                var brush = new ImageBrush();
                // The dialog returns a full file path, so the Uri is absolute; the rule itself is
                // only updated by OK.
                brush.ImageSource = new BitmapImage(new Uri(ParentCtrl.Picturestring));
                textBoxPicture.Background = brush;
                textBoxPicture.Text = "";

            }
        }

        public void btnBrowseX_Click(object sender, RoutedEventArgs e)
        {
            // Only the text box and the preview are cleared here; the picture is removed from the
            // rule when OK sees an empty path.
            ParentCtrl.Picturestring = "";
            textBoxPictureSource.Text = "";
            textBoxPicture.Background = new SolidColorBrush(Colors.White);
            textBoxPicture.Text = "No Image";
        }

        #endregion Button handlers

        /// <summary>
        /// Appends the double-clicked tree value, padded with spaces, to the action text. The
        /// Variables header node is skipped; it is recognised by its ToString text, which includes
        /// the table's variable count.
        /// </summary>
        private void listValues_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            //The the items from the list are added through the XML file
            if (TreeView1.SelectedValue != null && TreeView1.SelectedValue.ToString() != "System.Windows.Controls.TreeViewItem Header:Variables Items.Count:" + ParentCtrl.Table.Variables.Count)
            {
                textBoxResultAction.Text += " " + TreeView1.SelectedValue.ToString() + " ";
            }
        }
    }
}
