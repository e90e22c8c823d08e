/*
 * Supplies the lower-side rotational-support choices as a shared ObservableCollection of wrappers,
 * one per tab-separated entry of the "RotationalSupport" source. Name exposes each entry's text.
 */
using PULS.DataStructures;
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Helpers
{
    public class PULSRotationalSupportClassLower
    {
        public PULSRotationalSupportClassLower(string _RotationalSupport)
        {
            PULSRotationalSupportLower = _RotationalSupport;
        }

        public string PULSRotationalSupportLower { get; set; }

        //static Collection for all PULSRotationalSupportList
        private static ObservableCollection<PULSRotationalSupportClassLower> _RotationalSupportList;
        public static ObservableCollection<PULSRotationalSupportClassLower> RotationalSupportLowerList
        {
            get
            {
                // Filled once on first read and reused afterwards. The Left, Right and Upper lists
                // come from the same source but are separate instances, so editing one leaves the
                // others as they are.
                if (_RotationalSupportList == null)
                {
                    _RotationalSupportList = new ObservableCollection<PULSRotationalSupportClassLower>();

                    var list = Helper.GetItemSource(1, "RotationalSupport").Split('\t');
                    foreach (var element in list)
                    {
                        _RotationalSupportList.Add(new PULSRotationalSupportClassLower(element));
                    }
                }
                return _RotationalSupportList;
            }

        }

        public string Name
        {
            get { return PULSRotationalSupportLower; }
        }

    }
}
