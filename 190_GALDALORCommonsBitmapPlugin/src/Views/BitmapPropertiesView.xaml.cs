/*
 * Code-behind for the single-bitmap panel. It blocks typed characters that are invalid in file
 * names, and it moves Tab presses from the text box to the visibility check box.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using System;
using System.Linq;
using System.Windows.Controls;
using System.IO;
using System.Windows.Input;

namespace GALDALOR.Commons.BitmapPlugin.Views
{
    public partial class BitmapPropertiesView : UserControl, IUserControl
    {
        /// <summary>
        /// The set of characters Path reports as invalid in file names on this platform.
        /// </summary>
        private readonly char[] SpecialChars = Path.GetInvalidFileNameChars();
        public BitmapPropertiesView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Empty text contains no invalid character, so it returns true.
        /// </summary>
        private bool AreAllValidChars(string text)
        {
            foreach (char c in text)
            {
                if (this.SpecialChars.Contains(c))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Only allows ValidFileName chars
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Marking the event handled drops the input before it reaches the text box.
            e.Handled = !(this.AreAllValidChars(e.Text));
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                // Handling Tab stops the default focus move, so focus goes directly to chkVisible.
                e.Handled = true;
                this.chkVisible.Focus();
            }
        }
        object IUserControl.Tag => this.Tag;
    }
}
