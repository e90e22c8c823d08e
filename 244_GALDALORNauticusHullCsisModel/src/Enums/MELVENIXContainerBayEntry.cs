/*
 * Holds a container-bay key as a string, unlike the integer keys of the other entries, alongside
 * its display text. Both are settable, and nothing here builds a list of them.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    public class MELVENIXContainerBayEntry
    {
        private string _containerBay;
        private string _displayString;

        public MELVENIXContainerBayEntry(string containerBay, string displayString)
        {
            _containerBay = containerBay;
            _displayString = displayString;
        }

        public string ContainerBay
        {
            get { return _containerBay; }
            set { _containerBay = value; }
        }

        public string DisplayString
        {
            get { return _displayString; }
            set { _displayString = value; }
        }
    }
}
