using GALDALOR.BRIX.Explorer;
using GALDALOR.BRIX.Explorer.FileDialogs;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    /// <summary>
    /// Provides methods for displaying a dialog box that allows a user to specify a file name for a file to save.
    /// </summary>
    public class SaveFileDialogService : ISaveFileDialogService
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SaveFileDialogService"/> class.
        /// </summary>
        public SaveFileDialogService()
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

        IFileDialogs Dialogs { get; set; }

        /// <summary>
        /// Displays the dialog as a modal dialog box.
        /// </summary>
        /// <returns>
        /// true if the user clicks the OK button; otherwise, false if the user cancels the operation.
        /// </returns>
        public bool? ShowDialog()
        {
            // A new dialog is created on every call, so only the public properties carry settings
            // between calls.
            ISaveFileDialog saveFileDialog = Dialogs.CreateSaveFileDialog();
            // Passed through unchanged, including null and relative paths. Unlike the open dialog,
            // no GetFullPath resolution happens here.
            saveFileDialog.InitialDirectory = InitialDirectory;
            saveFileDialog.FileName = FileName;
            saveFileDialog.Filter = Filter;
            saveFileDialog.DefaultExt = DefaultExtension;
            bool? showDialog = saveFileDialog.ShowDialog();
            // Copied back whatever the result, so callers must check the return value before using
            // FileName.
            FileName = saveFileDialog.FileName;
            return showDialog;
        }
    }
}
