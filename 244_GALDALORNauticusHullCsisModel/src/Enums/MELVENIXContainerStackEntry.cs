/*
 * Holds an integer container-stack key with its display text. Both properties can be changed, and
 * no label mapping or list for stacks is built here.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    public class MELVENIXContainerStackEntry
    {
        private int _containerStack;
        private string _displayString;

        public MELVENIXContainerStackEntry(int containerStack, string displayString)
        {
            _containerStack = containerStack;
            _displayString = displayString;
        }

        public int ContainerStack
        {
            get { return _containerStack; }
            set { _containerStack = value; }
        }

        public string DisplayString
        {
            get { return _displayString; }
            set { _displayString = value; }
        }
    }
}
