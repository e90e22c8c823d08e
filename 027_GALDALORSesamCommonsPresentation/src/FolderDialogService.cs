/*
 * Adapts a single folder browser dialog to the folder dialog service interface: every property
 * reads and writes straight through to the dialog, and ShowDialog returns the dialog's result.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore
{
    using System;
    using System.Windows;
    using ApplicationCore;
    using Presentation.Controls;

    public class FolderDialogService : IFolderDialogService
    {
        #region Private Fields

        /// <summary>
        /// One dialog lives as long as the service, so values set on it, such as the description
        /// and root folder, stay in place between ShowDialog calls.
        /// </summary>
        private readonly FolderBrowserDialog dialog = new FolderBrowserDialog();

        #endregion Private Fields

        #region Public Properties

        public string Description
        {
            get
            {
                return this.dialog.Description;
            }
            set
            {
                this.dialog.Description = value;
            }
        }

        public Environment.SpecialFolder RootFolder
        {
            get
            {
                return this.dialog.RootFolder;
            }
            set
            {
                this.dialog.RootFolder = value;
            }
        }

        public string SelectedPath
        {
            get
            {
                return this.dialog.SelectedPath;
            }
            set
            {
                this.dialog.SelectedPath = value;
            }
        }

        public bool ShowNewFolderButton
        {
            get
            {
                return this.dialog.ShowNewFolderButton;
            }
            set
            {
                this.dialog.ShowNewFolderButton = value;
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Read SelectedPath afterwards; the bool? is the dialog's own result, passed on unchanged.
        /// </summary>
        public bool? ShowDialog()
        {
            return this.dialog.ShowDialog();
        }

        #endregion Public Methods
    }
}
