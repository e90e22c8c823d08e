/*
 * Abstract base for file entries shown in a list: it keeps the path, derives a title from the file
 * name and tracks a bindable default flag.
 */
using System.IO;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    /// <summary>
    /// An abstract class to represent a file item view model.
    /// </summary>
    public abstract class FileItemViewModel : ObservableObject
    {
        #region Fields

        private bool isDefault;

        #endregion

        #region Construction

        protected FileItemViewModel(string filePath)
        {
            // Description is always empty: its setter is private and only this constructor sets
            // it.
            Description = string.Empty;
            FilePath = filePath;
            // The title drops the folder and the extension, e.g. "units/metric.xml" gives
            // "metric".
            Title = Path.GetFileNameWithoutExtension(filePath);
        }

        #endregion

        #region Properties

        public string Description { get; private set; }

        public string FilePath { get; private set; }

        public bool IsDefault
        {
            get { return isDefault; }
            set { SetValue(ref isDefault, value, () => IsDefault); }
        }

        public string Title { get; private set; }

        #endregion
    }
}
