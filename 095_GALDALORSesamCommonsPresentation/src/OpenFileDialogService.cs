using System.IO;
using GALDALOR.BRIX.Explorer;
using GALDALOR.BRIX.Explorer.FileDialogs;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    /// <summary>
    /// Provides methods for displaying a dialog box that allows a user to select one or more files to open.
    /// </summary>
    public class OpenFileDialogService : IOpenFileDialogService
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OpenFileDialogService"/> class.
        /// </summary>
        public OpenFileDialogService()
        {
            Dialogs = new FileDialogs();
        }

        /// <summary>
        /// Gets or sets the default file name extension.
        /// </summary>
        /// <value>The default file name extension.</value>
        public string DefaultExtension { get; set; }

        /// <summary>
        /// Gets or sets a string containing the full path of the file selected in a file dialog.
        /// </summary>
        /// <value>The name of the file.</value>
        public string FileName { get; set; }

        /// <summary>
        /// Gets or sets the current file name filter string, which determines the choices that appear in the "Save
        /// as file type" or "Files of type" box in a file dialog.
        /// </summary>
        /// <value>The filter.</value>
        public string Filter { get; set; }

        /// <summary>
        /// Gets or sets the initial directory displayed by a file dialog.
        /// </summary>
        /// <value>The initial directory.</value>
        public string InitialDirectory { get; set; }

        /// <summary>
        /// A new dialog is created on every ShowDialog call, so settings reach it only through the
        /// public properties.
        /// </summary>
        IFileDialogs Dialogs { get; set; }

        /// <summary>
        /// Displays the dialog as a modal dialog box.
        /// </summary>
        /// <returns>
        /// true if the user clicks the OK button; otherwise, false if the user cancels the operation.
        /// </returns>
        public bool? ShowDialog()
        {
            IOpenFileDialog openFileDialog = Dialogs.CreateOpenFileDialog();
            // A relative path is resolved against the current directory. A malformed path makes
            // GetFullPath throw before the dialog opens.
            if (InitialDirectory != null)
            {
                openFileDialog.InitialDirectory = Path.GetFullPath(InitialDirectory);
            }
            openFileDialog.FileName = FileName;
            openFileDialog.Filter = Filter;
            openFileDialog.DefaultExt = DefaultExtension;
            bool? showDialog = openFileDialog.ShowDialog();
            // The file name is copied back whatever the result, so after a cancel it holds what
            // the dialog reports, not a confirmed choice.
            FileName = openFileDialog.FileName;
            return showDialog;
        }
    }
}
