/*
 * Checkable entry describing a file by display name, file name and folder.
 */
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Commons.Plugin.Container.Helpers
{
    public class FileSubmitEntry : Observable
    {
        public string Name { get; set; }

        public string FileName { get; set; }

        public string Folder { get; set; }

        private bool _isChecked;

        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                _isChecked = value;
                // Only IsChecked raises PropertyChanged. It does so on every set, even when the
                // value is unchanged.
                this.RaisePropertyChanged("IsChecked");
            }
        }
    }
}
