using FrazerNash.Utilities.Wpf.MvvM;

namespace SyteLio.GUI.Utilities.ViewModel
{
    /// <summary>
    /// Base of the main window's tabs; Header is the tab's title.
    /// </summary>
    public abstract class TabViewModelBase : ObservableObject
    {
        protected TabViewModelBase(string header)
        {
            Header = header;
        }

        public string Header { get; private set; }
    }
}
