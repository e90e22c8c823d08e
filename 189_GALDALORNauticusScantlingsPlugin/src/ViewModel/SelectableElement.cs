/*
 * Bindable item pairing a surface and workspace name with selection and enabled flags that notify
 * listeners when set.
 */
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class SelectableElement : Observable
    {
        #region class properties
        public Surface Surface { get; set; }
        public string WorkspaceName { get; set; }

        private bool _isselected;
        private bool _isEnabled;

        public string Name { get; set; }

        /// <summary>
        /// Every assignment raises the change notification, even when the value is unchanged.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return this._isselected;
            }
            set
            {
                this._isselected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Like IsSelected, setting this always notifies, regardless of the previous value.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                _isEnabled = value;
                RaisePropertyChanged("IsEnabled");
            }
        }
        #endregion
    }
}
