/*
 * Shows a view in a window: ConfigureContent places the view and sizes the window from its dialog
 * view model, the IDialogWindow members forward to the Window, and closing the window notifies the
 * window's own view model.
 */
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Sesam.Commons.PresentationCore.Dialogs
{
    /// <summary>
    /// Interaction logic for DialogWindow.xaml
    /// </summary>
    public partial class DialogWindow : Window, IDialogWindow
    {
        public DialogWindow ()
        {
            InitializeComponent ();
        }

        public void ConfigureContent (object view)
        {
            contentControl.Content = view;
            UserControl userControl = view as UserControl;
            if (userControl != null)
            {
                DialogViewModel dialog = userControl.DataContext as DialogViewModel;
                if (dialog != null)
                {
                    // Each size is multiplied by WindowScale, so a dialog Width of 550 with a
                    // WindowScale of 1.5 gives 825; a view that is not a UserControl, or has no
                    // DialogViewModel as DataContext, keeps the window's own size.
                    Width = dialog.Width * dialog.WindowScale;
                    Height = dialog.Height * dialog.WindowScale;
                    MinWidth = dialog.MinWidth * dialog.WindowScale;
                    MinHeight = dialog.MinHeight * dialog.WindowScale;
                }
            }
        }

        /// <summary>
        /// Notifies the window's DataContext, not the view's, so only a ViewModelBase set through
        /// DataContext hears of the close.
        /// </summary>
        protected override void OnClosed(System.EventArgs e)
        {
            base.OnClosed(e);
            (DataContext as ViewModelBase)?.OnClosed();
        }

        #region Explicit implementation of IDialogWindow

        object IDialogWindow.DataContext
        {
            get
            {
                return DataContext;
            }
            set
            {
                DataContext = value;
            }
        }

        void IDialogWindow.Close ()
        {
            base.Close ();
        }

        bool? IDialogWindow.ShowDialog ()
        {
            return base.ShowDialog ();
        }

        void IDialogWindow.Show ()
        {
            base.Show ();
        }
        #endregion
    }
}
