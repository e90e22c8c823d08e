/*
 * Modal window that hosts a dialog view in its ContentControl and exposes Close, ShowDialog and
 * DataContext through IDialogWindow, so a view model can drive it without a WPF type.
 * ConfigureContent places the view and copies sizing hints from the view's DialogViewModel onto
 * the window.
 */
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Commons.PresentationCore
{
    /// <summary>
    /// Interaction logic for DialogWindow.xaml
    /// </summary>
    public partial class DialogWindow : Window, IDialogWindow
    {
        public DialogWindow()
        {
            InitializeComponent();
        }

        object IDialogWindow.DataContext
        {
            get => DataContext;
            set => DataContext = value;
        }

        void IDialogWindow.Close()
        {
            Close();
        }

        bool? IDialogWindow.ShowDialog()
        {
            return ShowDialog();
        }

        public void ConfigureContent(object view)
        {
            ContentControl.Content = view;

            // Sizing is copied only when the view is a UserControl whose DataContext is a
            // DialogViewModel; any other content, including a view model passed in as its own
            // content, keeps the window's XAML sizing. Width and Height are skipped when NaN, so
            // the window's own size stays in effect.
            if (view is UserControl userControl && userControl.DataContext is DialogViewModel dialogVM)
            {
                if (!double.IsNaN(dialogVM.Width))
                {
                    Width = dialogVM.Width;
                }

                if (!double.IsNaN(dialogVM.Height))
                {
                    Height = dialogVM.Height;
                }

                if (MinWidth != dialogVM.MinWidth)
                {
                    MinWidth = dialogVM.MinWidth;
                }

                if (MinHeight != dialogVM.MinHeight)
                {
                    MinHeight = dialogVM.MinHeight;
                }

                if (MaxWidth != dialogVM.MaxWidth)
                {
                    MaxWidth = dialogVM.MaxWidth;
                }

                if (MaxHeight != dialogVM.MaxHeight)
                {
                    MaxHeight = dialogVM.MaxHeight;
                }

                if (SizeToContent != dialogVM.SizeToContent)
                {
                    SizeToContent = dialogVM.SizeToContent;
                }
            }
        }
    }
}
