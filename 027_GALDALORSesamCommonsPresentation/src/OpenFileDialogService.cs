/*
 * Creates a new Win32 open-file dialog on each call, copying the settings in and the chosen file
 * name back into FileName.
 */
using System.IO;
using Microsoft.Win32;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class OpenFileDialogService : IOpenFileDialogService
    {
        #region Public Properties

        public string DefaultExtension { get; set; }

        public string FileName { get; set; }

        public string Filter { get; set; }

        public string InitialDirectory { get; set; }

        #endregion Public Properties

        #region Public Methods

        public bool? ShowDialog()
        {
            var dialog = new OpenFileDialog
            {
                FileName = FileName,
                Filter = Filter,
                DefaultExt = DefaultExtension
            };
            if (InitialDirectory != null)
            {
                // Relative directories are resolved against the process's current directory first,
                // e.g. data becomes a full path under it; a null value keeps the dialog's default.
                dialog.InitialDirectory =  Path.GetFullPath(InitialDirectory);
            }
            var result = dialog.ShowDialog();
            FileName = dialog.FileName;
            return result;
        }

        #endregion Public Methods
    }
}
