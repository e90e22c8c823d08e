/*
 * Shows messages from a MessagesViewModel that it creates with its own dispatcher and sets as
 * DataContext, and handles the list's interactions. A double-click or the context menu opens a
 * message box with the text, category, reference object and exception, but only for a message that
 * has a reference object or an exception; otherwise the context menu hides that entry. The copy
 * command puts the text of every selected message on the clipboard, and Clear empties the view
 * model and publishes MessagesListChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Container.ViewModels;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;

namespace GALDALOR.Commons.Plugin.Container
{
    /// <summary>
    /// Interaction logic for MessagesViewControl.xaml
    /// </summary>
    public partial class MessagesViewControl : UserControl, IUserControl
    { 
        public MessagesViewControl()
        {
            InitializeComponent();

            var viewModel = new MessagesViewModel(this.Dispatcher);
            // The view model calls back to scroll; ScrollIntoView uses the list's current
            // SelectedIndex, not the argument it receives.
            viewModel.ScrollIntoView = ScrollIntoView;

            DataContext = viewModel;
        }

        private void ScrollIntoView(object selected)
        {
            int selectedIndex = this.lstViewMessages.SelectedIndex;
            var selectedMessage = lstViewMessages.Items.GetItemAt(selectedIndex);
            this.lstViewMessages.ScrollIntoView(selectedMessage);
        }

        private void MenuItem_OnClick(object sender, RoutedEventArgs e)
        {
            (DataContext as MessagesViewModel).ClearMessages();

            // Other listeners learn through the event aggregator that the list was emptied; the
            // message is published after the clear.
            ServiceContainer.Current.Resolve<IEventAggregator>().Publish(new MessagesListChanged());
        }

        private void lstViewMessages_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ShowDetails();
        }

        private void menuShowDetails_Click(object sender, RoutedEventArgs e)
        {
            ShowDetails();            
        } // end menuShowDetails_Click()

        private void ShowDetails()
        {
            Common.Message message = lstViewMessages.SelectedItem as Common.Message;

            if (message != null)
            {
                if (message.ReferenceObject != null || message.RelatedException != null)
                {
                    // The time is formatted with the UI culture unless the application stored an
                    // "OrgCurrentCulture" name in its properties. A value that is not a string, or
                    // not a valid culture name, is dropped by the empty catch and the UI culture
                    // stays.
                    System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                    if (Application.Current.Properties.Contains("OrgCurrentCulture"))
                    {
                        try
                        {
                            culture = new System.Globalization.CultureInfo((string)Application.Current.Properties["OrgCurrentCulture"]);
                        }
                        catch { }
                    }

                    // The title reads, for example, "Details about Error given " followed by the
                    // formatted time.
                    string text = "Details about " + message.Type.ToString() + " given " + message.Time.ToString(culture);

                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine(message.Text);
                    sb.AppendLine("Category:   " + message.Description);

                    if (message.ReferenceObject != null)
                    {
                        sb.AppendLine("\nDetails:\n" + message.ReferenceObject.ToString());
                    } // end if

                    if (message.RelatedException != null)
                    {
                        sb.AppendLine("\nException:\n" + message.RelatedException.ToString());
                    } // end if

                    // Passing the enclosing window as owner keeps the box tied to it.
                    MessageBox.Show(Window.GetWindow(this), sb.ToString(), text, MessageBoxButton.OK, MessageBoxImage.None);
                } // end if
            } // end if
        } // end ShowDetails()

        private void lstViewMessages_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            Common.Message message = lstViewMessages.SelectedItem as Common.Message;
            // Uses the same condition as ShowDetails, so the menu entry shows only when details
            // would open.
            menuShowDetails.Visibility = (message != null && (message.ReferenceObject != null || message.RelatedException != null)) ? Visibility.Visible : Visibility.Collapsed;
        } // end lstViewMessages_ContextMenuOpening()

        private void CopyCmdCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled when the first selected item is a Message; execution then copies every
            // selected Message.
            e.CanExecute = lstViewMessages.SelectedItem is Common.Message;
        } // end CopyCmdCanExecute()

        private void CopyCmdExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            List<string> list = new List<string>();
            foreach (Common.Message message in lstViewMessages.SelectedItems.OfType<Common.Message>())
            {
                // A string ReferenceObject is joined as "text - info", for example "Load failed -
                // frame 12"; a reference object of any other type is left out and only the text is
                // copied.
                string auxInfo = message.ReferenceObject as string;
                if (auxInfo != null)
                {
                    list.Add(string.Join(" - ", message.Text, auxInfo));
                }
                else
                {
                    list.Add(message.Text);
                }
            } // end foreach

            // The clipboard is left untouched when nothing was collected.
            if (list.Count > 0)
            {
                // One message per line, joined with "\n".
                Clipboard.SetText(string.Join("\n", list));
            } // end if
        } // end CopyCmdExecuted()

        /// <summary>
        /// The explicit IUserControl.Tag returns the control's own WPF Tag through the interface.
        /// </summary>
        object IUserControl.Tag
        {
            get { return this.Tag; }
        }
    }
}
