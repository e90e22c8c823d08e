/*
 * Shows a WPF message box using the application's own button and icon enums, translating the
 * choices into WPF values and the clicked result back into the application's DialogResult. Each
 * translation is a switch with a fallback, so values without a case become OK buttons, no icon or
 * DialogResult.None rather than failing.
 */
using System.Diagnostics.CodeAnalysis;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    using ApplicationCore;
    using DialogResult = ApplicationCore.DialogResult;
    using MessageBox = System.Windows.MessageBox;
    using MessageBoxButton = System.Windows.MessageBoxButton;
    using MessageBoxImage = System.Windows.MessageBoxImage;
    using MessageBoxResult = System.Windows.MessageBoxResult;

    [SuppressMessage("ReSharper", "RedundantNameQualifier")]
    public class MessageBoxService : IMessageBoxService
    {
        #region Public Methods

        [SuppressMessage("ReSharper", "RedundantNameQualifier")]
        public DialogResult Show(string message, string title = null, MessageBoxButtons buttons = MessageBoxButtons.OK,
           MessageBoxIcon icon = MessageBoxIcon.None)
        {
            MessageBoxButton messageBoxButton;
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel:
                    messageBoxButton = MessageBoxButton.OKCancel;
                    break;

                case MessageBoxButtons.YesNo:
                    messageBoxButton = MessageBoxButton.YesNo;
                    break;

                case MessageBoxButtons.YesNoCancel:
                    messageBoxButton = MessageBoxButton.YesNoCancel;
                    break;

                // OK itself and any unmapped value, such as a numeric cast outside the enum, end
                // up here.
                default:
                    messageBoxButton = MessageBoxButton.OK;
                    break;
            }

            MessageBoxImage messageBoxImage;
            // In WPF, Stop and Hand have the same value as Error, Asterisk the same as Information
            // and Exclamation the same as Warning, so each of these groups displays the same icon.
            switch (icon)
            {
                case MessageBoxIcon.Question:
                    messageBoxImage = MessageBoxImage.Question;
                    break;
                case MessageBoxIcon.Information:
                    messageBoxImage = MessageBoxImage.Information;
                    break;
                case MessageBoxIcon.Warning:
                    messageBoxImage = MessageBoxImage.Warning;
                    break;
                case MessageBoxIcon.Error:
                    messageBoxImage = MessageBoxImage.Error;
                    break;
                case MessageBoxIcon.Stop:
                    messageBoxImage = MessageBoxImage.Stop;
                    break;
                case MessageBoxIcon.Asterisk:
                    messageBoxImage = MessageBoxImage.Asterisk;
                    break;
                case MessageBoxIcon.Hand:
                    messageBoxImage = MessageBoxImage.Hand;
                    break;
                case MessageBoxIcon.Exclamation:
                    messageBoxImage = MessageBoxImage.Exclamation;
                    break;
                default:
                    messageBoxImage = MessageBoxImage.None;
                    break;
            }

            // Blocks until the user closes the box.
            var result = MessageBox.Show(message, title, messageBoxButton, messageBoxImage);

            // Every WPF result except None has a counterpart here, and None falls to the default;
            // e.g. clicking No in a YesNoCancel box returns DialogResult.No.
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

                default:
                    return DialogResult.None;
            }
        }

        #endregion Public Methods
    }
}
