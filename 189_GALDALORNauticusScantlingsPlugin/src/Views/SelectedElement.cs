using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    /// <summary>
    /// Selected element model
    /// </summary>
    public class SelectedElement : Observable
    {
        #region Fields

        private bool _isselected;
        private LengthParameter _extentFrom;
        private LengthParameter _extentTo;
    

        #endregion

        /// <summary>
        /// Gets or sets a name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets panel
        /// </summary>
        public ICrossSectionPanel GeneralPanel3DBase { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is selected
        /// </summary>
        public bool IsSelected
        {
            get => this._isselected;

            set
            {
                // The setter raises PropertyChanged on every assignment, even when the value is
                // unchanged, so bound views refresh each time.
                this._isselected = value;
                // The expression form names the property without a string, so a rename keeps the
                // notification in step with the binding.
                this.RaisePropertyChanged(() => this.IsSelected);
            }
        }

        /// <summary>
        /// Gets or sets a extent from
        /// </summary>
        public LengthParameter ExtentFrom
        {
            get => this._extentFrom;

            set
            {
                // ExtentFrom and ExtentTo are stored independently; no ordering between them is
                // checked here, and either may be null.
                this._extentFrom = value;
                this.RaisePropertyChanged(() => this.ExtentFrom);
            }
        }

        /// <summary>
        /// Gets or sets a extent to
        /// </summary>
        public LengthParameter ExtentTo
        {
            get => this._extentTo;

            set
            {
                this._extentTo = value;
                this.RaisePropertyChanged(() => this.ExtentTo);
            }
        }
    }
}
