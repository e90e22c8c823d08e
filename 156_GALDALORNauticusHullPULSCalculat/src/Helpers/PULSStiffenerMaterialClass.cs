/*
 * Supplies the stiffener material choices as one shared ObservableCollection of wrappers, one per
 * tab-separated entry of a Helper.GetItemSource text. UpdateStiffMatList switches that same
 * collection between the "StiffenerMaterial" and "StiffenerAluMaterial" sources.
 */
using PULS.DataStructures;
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Helpers
{
    public class PULSStiffenerMaterialClass
    {
        public PULSStiffenerMaterialClass(string _StiffenerMaterial)
        {
            PULSStiffenerMaterial = _StiffenerMaterial;
        }

        public string PULSStiffenerMaterial { get; set; }

        //static Collection for all PULSStiffenerMaterial
        private static ObservableCollection<PULSStiffenerMaterialClass> _StiffenerMaterialList;
        public static ObservableCollection<PULSStiffenerMaterialClass> StiffenerMaterialList
        {
            get
            {
                // Loaded only on the first read and reused afterwards. A text such as "A\tB"
                // becomes two items, and a text without a tab becomes one item.
                if (_StiffenerMaterialList == null)
                {
                    _StiffenerMaterialList = new ObservableCollection<PULSStiffenerMaterialClass>();

                    var list = Helper.GetItemSource(1, "StiffenerMaterial").Split('\t');
                    foreach (var element in list)
                    {
                        _StiffenerMaterialList.Add(new PULSStiffenerMaterialClass(element));
                    }
                }
                return _StiffenerMaterialList;
            }
        }

        public static void UpdateStiffMatList(bool isSteel)
        {
            // Clearing and refilling the same instance keeps existing bindings valid. On a list
            // never read before, the getter first loads the "StiffenerMaterial" items and this
            // line then clears them.
            StiffenerMaterialList?.Clear();
            var list = isSteel ? Helper.GetItemSource(1, "StiffenerMaterial").Split('\t') : Helper.GetItemSource(1, "StiffenerAluMaterial").Split('\t');
            foreach (var element in list)
            {
                StiffenerMaterialList.Add(new PULSStiffenerMaterialClass(element));
            }
        }

        public string Name
        {
            get { return PULSStiffenerMaterial; }
        }

    }
}
