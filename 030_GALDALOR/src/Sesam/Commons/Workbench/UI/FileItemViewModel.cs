using System.IO;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    /// <summary>
    /// Base for a selectable file entry; the title is the file name without its extension, for
    /// example "Default" for a path ending in Default with any extension.
    /// </summary>
    public abstract class FileItemViewModel : ObservableObject
    {
        /// <summary>
        /// Backing field for the flag marking the entry stored as the remembered default.
        /// </summary>
        private bool isDefault;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="filePath">Template file path.</param>
        protected FileItemViewModel(string filePath)
        {
            Description = string.Empty;
            FilePath = filePath;
            Title = Path.GetFileNameWithoutExtension(filePath);
        }
        
        /// <summary>
        /// Template description
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Template file path.
        /// </summary>
        public string FilePath { get; private set; }

        /// <summary>
        /// Is default template.
        /// </summary>
        public bool IsDefault
        {
            get { return isDefault; }
            set { SetValue(ref isDefault, value, nameof(IsDefault)); }
        }

        /// <summary>
        /// Template title.
        /// </summary>
        public string Title { get; private set; }
    }
}
