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
    public partial class EditPremiseControl
    {
        #region Constructors

        /// <summary>
        /// Fills the editor from the parent's selected premise; _selectedPremise must be set and
        /// its PictureFile non-null, because the Uri constructor throws on null.
        /// </summary>
        public EditPremiseControl(TableEditorControl parent)
        {
            ParentCtrl = parent;
            // set the datacontext to the parent, so things will get updated
            DataContext = parent;
            // initialize the gui, TABLEeditor
            InitializeComponent();

            // set the gui to be "good to go"
            textBoxText.Focus();

            textBoxText.Text = ParentCtrl._selectedPremise.CellRange.Text;
            textBoxPictureSource.Text = ParentCtrl._selectedPremise.CellRange.PictureFile;

            // A relative picture path is resolved against the parent's absPath with a backslash,
            // so "pic.png" under "C:\rules" loads "C:\rules\pic.png".
            var u = new Uri(ParentCtrl._selectedPremise.CellRange.PictureFile, UriKind.RelativeOrAbsolute);
            if (ParentCtrl._selectedPremise.CellRange.PictureFile != "")
            {
                //Check if the path to pic is absolute or relative
                if (!u.IsAbsoluteUri)
                {
                    var a = new Uri(ParentCtrl.absPath + "\\" + textBoxPictureSource.Text, UriKind.Absolute);
                    imgBrush.ImageSource = new BitmapImage(a);
                    textBoxPictureSource.Text = "";
                    // The box then holds the full path, so pressing OK stores the absolute path
                    // back into PictureFile.
                    textBoxPictureSource.Text = ParentCtrl.absPath + "\\" + ParentCtrl._selectedPremise.CellRange.PictureFile;
                }
                else imgBrush.ImageSource = new BitmapImage(u);
                imgBrush.Stretch = Stretch.Fill;
                textBoxPicture.Background = imgBrush;
                // The variable list is bound in both branches, so it fills whether or not a
                // picture exists.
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

        public TableEditorControl ParentCtrl { get; set; }

        public string filename { get; set; }

        public ImageBrush imgBrush = new ImageBrush();

        #endregion Properties

        #region Button handlers

        /// <summary>
        /// Picks a picture, shows it in the preview and records the path in the parent's
        /// Picturestring; a cancelled dialog changes nothing.
        /// </summary>
        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog fileDlg = new OpenFileDialog();
            fileDlg.Title = "Choose Picture";
            fileDlg.FileName = "";
            fileDlg.DefaultExt = ".jpg"; // Default file extension
            fileDlg.Filter = "Images (*.jpg, *.png, *.gif *.bmp)|*.jpg; *.png; *.gif; *.bmp"; // Filter files by extension

            if (fileDlg.ShowDialog() == true)
            {
                filename = fileDlg.FileName;
                textBoxPictureSource.Text = filename;
                ParentCtrl.Picturestring = "";
                ParentCtrl.Picturestring = filename;

                var brush = new ImageBrush();
                // The dialog returns a full path, so an absolute Uri is safe here.
                brush.ImageSource = new BitmapImage(new Uri(ParentCtrl.Picturestring, UriKind.Absolute));
                textBoxPicture.Background = brush;
                textBoxPicture.Text = "";
            }
        }

        /// <summary>
        /// Clears only the path and preview; the cell's picture is dropped when OK is pressed with
        /// an empty path.
        /// </summary>
        private void btnBrowseX_Click(object sender, RoutedEventArgs e)
        {
            ParentCtrl.Picturestring = "";
            textBoxPictureSource.Text = "";
            textBoxPicture.Background = new SolidColorBrush(Colors.White);
            textBoxPicture.Text = "No Image";
        }

        /// <summary>
        /// ApplicationException (a bad predicate) and ArgumentException (a bad picture path) are
        /// caught, so the window stays open, but the cell text set above is already changed.
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //Update Text and predicate
                ParentCtrl._selectedPremise.CellRange.Text = textBoxText.Text;
                // The predicate is parsed before any picture change, so a parse error leaves the
                // picture untouched.
                var p = Predicate.CreatePredicate(textBoxPremise.Text, ExpressionType.RuleExpression);
                ParentCtrl._selectedPremise.Predicate = p;

                //Update picture
                var picture = textBoxPictureSource.Text != "" ? new System.Drawing.Bitmap(textBoxPictureSource.Text) : null;
                ParentCtrl.Picturestring = "";
                ParentCtrl.Picturestring = textBoxPictureSource.Text;
                ParentCtrl._selectedPremise.CellRange.PictureFile = textBoxPictureSource.Text;

                if (ParentCtrl.Picturestring != "")
                {
                    // The file was loaded from the text box path before the picture fields changed.
                    ParentCtrl._selectedPremise.CellRange.Picture = picture;
                    ParentCtrl._selectedPremise.CellRange.PictureFile = ParentCtrl.Picturestring;
                }
                else if (ParentCtrl.Picturestring == "")
                {
                    ParentCtrl._selectedPremise.CellRange.Picture = null;
                }

                ParentCtrl.ClearMainGrid();
                ParentCtrl.CreateMainGrid();
                ParentCtrl.windowPremise.Close();
            }
            catch (ApplicationException ex)
            {
                var messageBoxText = ex.Message.ToString();
                var caption = "ApplicationException";
                var button = MessageBoxButton.OK;
                var icon = MessageBoxImage.Error;
                MessageBox.Show(messageBoxText, caption, button, icon);
            }
            catch (ArgumentException ex)
            {
                MessageBox.Show(ex.Message, "Picture", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            ParentCtrl.windowPremise.Close();
        }

        #endregion Button handlers

        /// <summary>
        /// Double-clicking appends the chosen variable with surrounding spaces so it stays a
        /// separate token.
        /// </summary>
        private void listValues_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            //The the items are loaded through the XML file
            var item = TreeView1.SelectedValue;
            if (item != null && item.ToString() != "System.Windows.Controls.TreeViewItem Header:Variables Items.Count:" + ParentCtrl.Table.Variables.Count)
            {
                // The check skips the root "Variables" node by comparing its ToString text, which
                // includes the variable count.
                textBoxPremise.Text += " " + item.ToString() + " ";
            }
        }
    }
}
