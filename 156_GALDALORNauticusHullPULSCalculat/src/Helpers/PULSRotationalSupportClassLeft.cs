/*
 * Supplies the left-side rotational-support choices as a shared ObservableCollection of wrappers,
 * one per tab-separated entry of the "RotationalSupport" source. Name exposes each entry's text.
 */
using PULS.DataStructures;
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Helpers
{
    public class PULSRotationalSupportClassLeft
    {
        public PULSRotationalSupportClassLeft(string _RotationalSupport)
        {
            PULSRotationalSupportLeft = _RotationalSupport;
        }

        public string PULSRotationalSupportLeft { get; set; }

        //static Collection for all PULSRotationalSupportList
        private static ObservableCollection<PULSRotationalSupportClassLeft> _RotationalSupportList;
        public static ObservableCollection<PULSRotationalSupportClassLeft> RotationalSupportLeftList
        {
            get
            {
                // Loaded only on the first read. The Lower, Right and Upper classes read the same
                // source but keep their own lists, so changing this one leaves theirs untouched.
                if (_RotationalSupportList == null)
                {
                    _RotationalSupportList = new ObservableCollection<PULSRotationalSupportClassLeft>();

                    var list = Helper.GetItemSource(1, "RotationalSupport").Split('\t');
                    foreach (var element in list)
                    {
                        _RotationalSupportList.Add(new PULSRotationalSupportClassLeft(element));
                    }
                }
                return _RotationalSupportList;
            }
        }

        public string Name
        {
            get { return PULSRotationalSupportLeft; }
        }

    }
}
