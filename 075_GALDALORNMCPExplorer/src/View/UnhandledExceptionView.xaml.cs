/*
 * Dialog window that reports an unhandled exception. Its title comes from the entry assembly's
 * product name, and its text and log folder come from Utility and LoggerConfigure. The window
 * binds to itself. The button chosen is reported through DialogResult: false to continue, true to
 * exit.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.WorkflowManager.BL;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.NMCP.Explorer.View
{
	/// <summary>
	/// Interaction logic for UnhandledExceptionView.xaml
	/// </summary>
	public partial class UnhandledExceptionView : Window
	{
        public UnhandledExceptionView()
		{

            InitializeComponent();

            FileVersionInfo info = FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location);

            this.Title = info.ProductName;
            this.ErrorTitle =Utility.ExceptionMessage;
            this.Question = Utility.ExceptionActionDescription;
            this.LogFolder = LoggerConfigure.LogFolder;

            // Assigned after the properties are filled so the bindings read the values. The
            // properties raise no change notification.
            DataContext = this;
        }

        /// <summary>
        /// Not filled by the constructor.
        /// </summary>
        public string ErrorInfo { get; set; }

        public string ErrorTitle { get; set; }

        public string Question { get; set; }

        public string LogFolder { get; set; }

        #region Event Handlers

        void ContinueClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        void ExitClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        #endregion
    }
}
