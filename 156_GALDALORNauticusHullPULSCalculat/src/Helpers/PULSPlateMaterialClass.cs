/*
 * Supplies the plate material choices as one shared ObservableCollection of wrappers, one wrapper
 * per tab-separated entry of a Helper.GetItemSource text. UpdatePlateMatList switches that same
 * collection between the "PlateMat" and "PlateAluMat" sources.
 */
using PULS.DataStructures;
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Helpers
{
    public class PULSPlateMaterialClass
    {
        public PULSPlateMaterialClass(string _PlateMaterial)
        {
            PULSPlateMat = _PlateMaterial;
        }

        public string PULSPlateMat { get; set; }

        //static Collection for all PULSPlateMat
        private static ObservableCollection<PULSPlateMaterialClass> _PlateMatList;
        public static ObservableCollection<PULSPlateMaterialClass> PlateMatList
        {
            get
            {
                // Loaded only on the first read and reused afterwards. A text such as "A\tB"
                // yields two items, and a text with no tab yields a single item.
                if (_PlateMatList == null)
                {
                    _PlateMatList = new ObservableCollection<PULSPlateMaterialClass>();

                    var list = Helper.GetItemSource(1, "PlateMat").Split('\t');
                    foreach (var element in list)
                    {
                        _PlateMatList.Add(new PULSPlateMaterialClass(element));
                    }
                }
                return _PlateMatList;
            }
        }

        public static void UpdatePlateMatList(bool isSteel)
        {
            // Clear and Add work on the same instance, so existing bindings stay valid. If the
            // list was never read, the getter first loads the "PlateMat" items and this line then
            // clears them.
            PlateMatList?.Clear();
            var list = isSteel ? Helper.GetItemSource(1, "PlateMat").Split('\t') : Helper.GetItemSource(1, "PlateAluMat").Split('\t');
            foreach (var element in list)
            {
                PlateMatList.Add(new PULSPlateMaterialClass(element));
            }
        }


        public string Name
        {
            get { return PULSPlateMat; }
        }

    }
}
