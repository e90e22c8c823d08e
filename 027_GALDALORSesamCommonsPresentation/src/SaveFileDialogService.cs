/*
 * Creates a new Win32 save-file dialog on each call, copying the settings in and the chosen file
 * name back into FileName.
 */
using GALDALOR.Sesam.Commons.ApplicationCore;
using Microsoft.Win32;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class SaveFileDialogService : ISaveFileDialogService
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
            // InitialDirectory is passed as given, without the full-path resolution that the
            // open-file service applies.
            var dialog = new SaveFileDialog
            {
                InitialDirectory = InitialDirectory,
                FileName = FileName,
                Filter = Filter,
                DefaultExt = DefaultExtension
            };

            var result = dialog.ShowDialog();
            // Written back whatever the result, so check the returned bool? before using it.
            FileName = dialog.FileName;
            return result;
        }

        #endregion Public Methods 
    }
}
