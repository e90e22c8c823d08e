/*
 * Pairs a selected object with an EnumSelectType filter; both are plain read-write properties with
 * no checks.
 */
namespace GALDALOR.Nauticus.Hull.CrossSection
{

    public class MSelectEntry
    {
        private object _selected;
        private EnumSelectType _filter;

        public object Selected
        {
            get { return _selected; }
            set { _selected = value; }
        }

        public EnumSelectType Filter
        {
            get { return _filter; }
            set { _filter = value; }
        }

    }
}
