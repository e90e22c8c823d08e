/*
 * Translates the application layer's own button, icon and result enums to the WPF message box
 * enums and back, so the IMessageBoxService signature uses no System.Windows types. Show maps the
 * requested buttons, then the icon, hands both with the message and title to the held IMessageBox,
 * and maps the returned WPF result back to a DialogResult. Values that no case names fall back to
 * a single OK button, no icon, and DialogResult.None.
 */
using System.Diagnostics.CodeAnalysis;
using GALDALOR.BRIX.Explorer;
using GALDALOR.Sesam.Commons.ApplicationCore;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using MessageBoxResult = System.Windows.MessageBoxResult;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    /// <summary>
    /// Provides methods for displaying a message with a system like dialog.
    /// </summary>
    public class MessageBoxService : IMessageBoxService
    {
        /// <summary>
        /// Created once in the constructor and reused for every Show call on this instance.
        /// </summary>
        readonly IMessageBox messageBox;

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageBoxService"/> class.
        /// </summary>
        public MessageBoxService()
        {
            messageBox = new BRIX.Explorer.MessageBox.MessageBox();
        }

        /// <summary>
        /// Displays a message box with specified text, caption, buttons and icon.
        /// </summary>
        public DialogResult Show(string message, string title = null, MessageBoxButtons buttons = MessageBoxButtons.Ok, MessageBoxIcon icon = MessageBoxIcon.None)
        {
            MessageBoxButton messageBoxButtons;
            switch (buttons)
            {
                case MessageBoxButtons.OkCancel:
                    messageBoxButtons = MessageBoxButton.OKCancel;
                    break;
                case MessageBoxButtons.YesNo:
                    messageBoxButtons = MessageBoxButton.YesNo;
                    break;
                case MessageBoxButtons.YesNoCancel:
                    messageBoxButtons = MessageBoxButton.YesNoCancel;
                    break;
                // MessageBoxButtons.Ok, and any value not listed above, gives a single OK button.
                default:
                    messageBoxButtons = MessageBoxButton.OK;
                    break;
            }
            MessageBoxImage messageBoxImage;
            // Several application icons share one WPF image: Error, Hand and Stop all show Hand,
            // Information shows Asterisk and Warning shows Exclamation.
            switch (icon)
            {
                case MessageBoxIcon.Question:
                    messageBoxImage = MessageBoxImage.Question;
                    break;
                case MessageBoxIcon.Asterisk:
                    messageBoxImage = MessageBoxImage.Asterisk;
                    break;
                case MessageBoxIcon.Error:
                    messageBoxImage = MessageBoxImage.Hand;
                    break;
                case MessageBoxIcon.Exclamation:
                    messageBoxImage = MessageBoxImage.Exclamation;
                    break;
                case MessageBoxIcon.Hand:
                    messageBoxImage = MessageBoxImage.Hand;
                    break;
                case MessageBoxIcon.Information:
                    messageBoxImage = MessageBoxImage.Asterisk;
                    break;
                case MessageBoxIcon.Stop:
                    messageBoxImage = MessageBoxImage.Hand;
                    break;
                case MessageBoxIcon.Warning:
                    messageBoxImage = MessageBoxImage.Exclamation;
                    break;
                default:
                    messageBoxImage = MessageBoxImage.None;
                    break;
            }
            // The title is passed on unchanged, including the null default.
            MessageBoxResult result = messageBox.Show(message, title, messageBoxButtons, messageBoxImage);
            switch (result)
            {
                case MessageBoxResult.OK:
                    return DialogResult.OK;
                case MessageBoxResult.Cancel:
                    return DialogResult.Cancel;
                case MessageBoxResult.Yes:
                    return DialogResult.Yes;
                case MessageBoxResult.No:
                    return DialogResult.No;
                // Any result other than OK, Cancel, Yes or No, for example MessageBoxResult.None,
                // is reported as DialogResult.None.
                default:
                    return DialogResult.None;
            }
        }
    }
}
