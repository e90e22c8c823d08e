/*
 * Builds, on first read, a shared list of secondary stiffener type choices from the tab-separated
 * text returned by Helper.GetItemSource(1, "SecStiffenerType"). It adds one entry per piece, and
 * each entry exposes that text as its Name.
 */
using GALDALOR.ShipRules.Common.Puls;
using PULS.DataStructures;
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Helpers
{
    public class PULSSecStiffenerTypeClass
    {
        private static ObservableCollection<PULSSecStiffenerTypeClass> _SecStiffenerTypeList = null;

        public PULSSecStiffenerTypeClass(string _type)
        {
            PULSSecStiffenerType = _type;
        }

        public string? PULSSecStiffenerType { get; set; }

        public static ObservableCollection<PULSSecStiffenerTypeClass> SecStiffenerTypeList
        {
            get
            {
                if (_SecStiffenerTypeList == null)
                {
                    _SecStiffenerTypeList = new ObservableCollection<PULSSecStiffenerTypeClass>();

                    // Split keeps empty pieces, so consecutive or trailing tabs produce entries
                    // with an empty name.
                    string[] stiffenerTypes = Helper.GetItemSource(1, "SecStiffenerType").Split(new char[] { '\t' });

                    foreach (string stringType in stiffenerTypes)
                    {
                        _SecStiffenerTypeList.Add(new PULSSecStiffenerTypeClass(stringType));
                    }
                }
                return _SecStiffenerTypeList;
            }
        }

        public string Name
        {
            get
            {
                return PULSSecStiffenerType;
            }
        }
    }
}
