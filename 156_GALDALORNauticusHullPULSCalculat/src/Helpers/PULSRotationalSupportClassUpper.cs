/*
 * Supplies the upper-side rotational-support choices as a shared ObservableCollection of wrappers,
 * one per tab-separated entry of the "RotationalSupport" source. Name exposes each entry's text.
 */
using PULS.DataStructures;
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Helpers
{
    public class PULSRotationalSupportClassUpper
    {
        public PULSRotationalSupportClassUpper(string _RotationalSupport)
        {
            PULSRotationalSupportUpper = _RotationalSupport;
        }

        public string PULSRotationalSupportUpper { get; set; }

        //static Collection for all PULSRotationalSupportList
        private static ObservableCollection<PULSRotationalSupportClassUpper> _RotationalSupportList;
        public static ObservableCollection<PULSRotationalSupportClassUpper> RotationalSupportUpperList
        {
            get
            {
                // Filled once on first read and reused afterwards. The Left, Lower and Right lists
                // come from the same source but are separate instances, so editing one leaves the
                // others as they are.
                if (_RotationalSupportList == null)
                {
                    _RotationalSupportList = new ObservableCollection<PULSRotationalSupportClassUpper>();

                    var list = Helper.GetItemSource(1, "RotationalSupport").Split('\t');
                    foreach (var element in list)
                    {
                        _RotationalSupportList.Add(new PULSRotationalSupportClassUpper(element));
                    }
                }
                return _RotationalSupportList;
            }

        }

        public string Name
        {
            get { return PULSRotationalSupportUpper; }
        }

    }
}
