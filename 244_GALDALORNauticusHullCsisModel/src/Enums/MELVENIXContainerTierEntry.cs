/*
 * Holds an integer container-tier key with its display text. Both properties can be changed, and
 * no label mapping or list for tiers is built here.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    public class MELVENIXContainerTierEntry
    {
        private int _containerTier;
        private string _displayString;

        public MELVENIXContainerTierEntry(int containerTier, string displayString)
        {
            _containerTier = containerTier;
            _displayString = displayString;
        }

        public int ContainerTier
        {
            get { return _containerTier; }
            set { _containerTier = value; }
        }

        public string DisplayString
        {
            get { return _displayString; }
            set { _displayString = value; }
        }
    }
}
