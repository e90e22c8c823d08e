using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.GenericDataControl.Helpers
{
    /// <summary>
    /// Passed to event handler that provides the binding object for an item.
    /// </summary>
    public class DataEntryBindingArgs : CompositeConcept
    {
        private string _bindingCaption; // Holds the text of the caption
        private string _bindingSymbol; // Holds the symbol of the binding

        /// <summary>
        /// Constructor which takes the binding's caption and symbol
        /// </summary>
        public DataEntryBindingArgs(string bindingCaption, string bindingSymbol = "")
        {
            // Both setters are private, so caption and symbol are fixed after construction.
            BindingCaption = bindingCaption;
            BindingSymbol = bindingSymbol;
        }

        /// <summary>
        /// Binding's caption
        /// </summary>
        public string BindingCaption
        {
            get { return _bindingCaption; }
            private set
            {
                // The equality check skips SetValue when the value is unchanged.
                if (value == _bindingCaption) return;
                SetValue(ref _bindingCaption, value, () => BindingCaption);
            }
        }

        /// <summary>
        /// Binding's symbol
        /// </summary>
        public string BindingSymbol
        {
            get { return _bindingSymbol; }
            private set
            {
                if (value == _bindingSymbol) return;
                SetValue(ref _bindingSymbol, value, () => BindingSymbol);
            }
        }
    }
}
