/*
 * Supplies the right-side rotational-support choices as a shared ObservableCollection of wrappers,
 * one per tab-separated entry of the "RotationalSupport" source. Name exposes each entry's text.
 */
using PULS.DataStructures;
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Helpers
{
    public class PULSRotationalSupportClassRight
    {
        public PULSRotationalSupportClassRight(string _RotationalSupport)
        {
            PULSRotationalSupportRight = _RotationalSupport;
        }

        public string PULSRotationalSupportRight { get; set; }

        //static Collection for all PULSRotationalSupportList
        private static ObservableCollection<PULSRotationalSupportClassRight> _RotationalSupportList;
        public static ObservableCollection<PULSRotationalSupportClassRight> RotationalSupportRightList
        {
            get
            {
                // Filled once on first read and reused afterwards. The Left, Lower and Upper lists
                // come from the same source but are separate instances, so editing one leaves the
                // others as they are.
                if (_RotationalSupportList == null)
                {
                    _RotationalSupportList = new ObservableCollection<PULSRotationalSupportClassRight>();

                    var list = Helper.GetItemSource(1, "RotationalSupport").Split('\t');
                    foreach (var element in list)
                    {
                        _RotationalSupportList.Add(new PULSRotationalSupportClassRight(element));
                    }
                }
                return _RotationalSupportList;
            }
        }

        public string Name
        {
            get { return PULSRotationalSupportRight; }
        }

    }
}
