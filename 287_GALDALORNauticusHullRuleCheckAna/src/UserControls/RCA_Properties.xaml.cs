/*
 * Property panel for a RuleCheckAnalyses object. On load it binds to the current instance. It
 * blocks typed characters that are not allowed in file names. It pushes the file-name text to its
 * binding source on Enter or when the box loses focus, not on every keystroke.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.Hull.RuleCheckAnalysesPlugin.Model;

namespace GALDALOR.Nauticus.Hull.RuleCheckAnalysesPlugin.UserControls
{
    /// <summary>
    /// Interaction logic for RCA_Properties.xaml
    /// </summary>
    public partial class RCA_Properties : UserControl, IUserControl, IControlEntry
    {
        public RCA_Properties()
        {
            InitializeComponent();
        }

        public PanelViewModeEnum PanelViewMode { get; private set; }
            
        public IUserControl Control => this;

        /// <summary>
        /// Tells the host that this panel edits RuleCheckAnalyses objects.
        /// </summary>
        public Type ObjectType => typeof(RuleCheckAnalyses);

        #region Private Members
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            RuleCheckAnalyses rca = RuleCheckAnalyses.GetCurrentInstance();
            // When there is no current instance, DataContext keeps whatever value it already had.
            if (rca != null)
                DataContext = rca;

            // The equality test needs Ctrl alone, so Ctrl+Shift held at load leaves the two extra
            // panels as the XAML sets them.
            if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                pnlScriptName.Visibility = pnlName.Visibility = Visibility.Visible;
            }
        }

        private readonly char[] SpecialChars = Path.GetInvalidFileNameChars();
        /// <summary>
        /// Returns true for empty text, and false as soon as one character is in the invalid
        /// file-name set, so "a*b" fails at '*'.
        /// </summary>
        private bool AreAllValidChars(string text)
        {
            foreach (char c in text)
                if (SpecialChars.Contains(c))
                    return false;

            return true;
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Marking Enter handled keeps it from other key handlers, and the text is written
                // to the source right away; with no binding the null-conditional skips the update.
                e.Handled = true;
                txtFilename.GetBindingExpression(TextBox.TextProperty)
                    ?.UpdateSource();
            }
        }

        private void txtFilename_LostFocus(object sender, RoutedEventArgs e)
        {
            txtFilename.GetBindingExpression(TextBox.TextProperty)
                ?.UpdateSource();
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Handling the event drops the whole typed chunk if any character in it is invalid.
            e.Handled = ! AreAllValidChars(e.Text);
        }
        #endregion

        object IUserControl.Tag => base.Tag;
    }
}
