/*
 * Shows a modal dialog with a message and one button per given label, and returns the zero-based
 * index of the button the user pressed. Show builds the window, appends the buttons to btnPanel in
 * array order, records the default index and runs ShowDialog. Window_Loaded then puts focus on
 * that default button. A button click stores the button's own position in btnPanel as
 * ButtonPressed and ends the dialog with a true result, while Escape ends it with false and -1.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;

using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using Button = ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;

namespace GALDALOR.Nauticus.Commons.PresentationCore.UserControls
{
    public sealed partial class MessageBoxExt : RibbonWindow
    {
        /// <summary>
        /// Stays -1 unless a button is clicked; Escape sets it back to -1.
        /// </summary>
        public int ButtonPressed { get; private set; } = -1;

        public MessageBoxExt()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // An out-of-range index, such as 3 with only three buttons, is ignored and no button
            // gets focus.
            if (DefaultButton >= 0 && DefaultButton < btnPanel.Children.Count)
            {
                (btnPanel.Children[DefaultButton] as Control).Focus();
            }
        }

        private void RibbonWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                ButtonPressed = -1;
                e.Handled = true;
                DialogResult = false;
            }
        }

        public int DefaultButton { get; set; }

        private void btn_Click(object sender, RoutedEventArgs e)
        {
            // The index is the button's position in the panel, so it matches buttonText only while
            // btnPanel holds just these buttons in the order AddButtons added them; with labels
            // Yes, No, Cancel, clicking No gives 1.
            ButtonPressed = btnPanel.Children.IndexOf(sender as UIElement);
            DialogResult = true;
        }

        private void AddButtons(string[] buttonText)
        {
            for (int i = 0; i < buttonText.Length; i++)
            {
                var btn = new Button()
                {
                    Label = buttonText[i],
                    Focusable = true,
                    MinWidth = 100,
                    MinHeight = 27,
                    Margin = new Thickness(5),
                    BorderThickness = new Thickness(1),
                    BorderBrush = Brushes.LightGray,
                    HorizontalContentAlignment = HorizontalAlignment.Center
                };
                btn.Click += new EventHandler<ExecuteRoutedEventArgs>(btn_Click);
                btnPanel.Children.Add(btn);
            }
        }

        public static int Show(Window mainWindow, string message, string heading, string[] buttonText, MessageBoxImage icon = MessageBoxImage.Question, int defaultButtonIndex = 0)
        {
            if (buttonText == null || buttonText.Length == 0)
                throw new InvalidEnumArgumentException("At least one button test must be spesified.");

            var msgBox = new MessageBoxExt();
            msgBox.txtMessage.Text = message;
            msgBox.Title = heading;
            msgBox.ApplicationName = heading;
            msgBox.Owner = mainWindow;
            msgBox.AddButtons(buttonText);
            msgBox.DefaultButton = defaultButtonIndex;

            if (icon != MessageBoxImage.Question)
                throw new NotImplementedException("Icon not yet implemented.");

            // ShowDialog returns true only after a button click; Escape gives false and other ways
            // of closing give no true result, so both return -1.
            if (msgBox.ShowDialog() == true)
                return msgBox.ButtonPressed;
            return -1;
        }
    }
}
