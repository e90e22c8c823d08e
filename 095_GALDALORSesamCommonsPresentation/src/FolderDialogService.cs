/*
 * Wraps one FolderBrowserDialog behind IFolderDialogService, with each property reading or writing
 * the dialog directly. Values set before ShowDialog are therefore on the dialog when it opens, and
 * SelectedPath is read back from that same dialog afterwards. The dialog is created with the
 * service and reused for every call, so settings and the last path persist between calls.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using ApplicationCore;

    using GALDALOR.Sesam.Commons.Presentation.Controls;

    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "Owning the dialog is considered as transient.")]
    public class FolderDialogService : IFolderDialogService
    {
        private readonly FolderBrowserDialog dialog = new FolderBrowserDialog();

        public string Description
        {
            get { return this.dialog.Description; }
            set { this.dialog.Description = value; }
        }

        public Environment.SpecialFolder RootFolder
        {
            get { return this.dialog.RootFolder; }
            set { this.dialog.RootFolder = value; }
        }

        public string SelectedPath
        {
            get { return this.dialog.SelectedPath; }
            set { this.dialog.SelectedPath = value; }
        }

        public bool ShowNewFolderButton
        {
            get { return this.dialog.ShowNewFolderButton; }
            set { this.dialog.ShowNewFolderButton = value; }
        }

        #region Methods

        public bool? ShowDialog()
        {
            return this.dialog.ShowDialog();
        }

        #endregion Methods
    }
}
