/*
 * Builds and caches one shared, observable list of distinct ply names taken from a list of
 * PlyResult items, for offering as choices. Init stores the source list and refills the cached
 * collection, skipping names already present. The RuYachtPlyNameList getter returns that
 * collection, rebuilding it from the stored source when it is missing or empty. All of this is
 * static, so every caller sees one list and the latest Init call decides its contents.
 */
using System.Resources;
using System.Collections.ObjectModel;
using static GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model.RulesData;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers
{
    public class RuYachtPlyNameClass
    {
        /// <summary>
        /// Set only by the constructor; Name returns it as given, null included.
        /// </summary>
        private string _plyName = null;
        static RelationalList<PlyResult> _plyList;

        /// <summary>
        /// Init clears this object in place rather than replacing it, so anything already bound to
        /// it sees the refill.
        /// </summary>
        static ObservableCollection<RuYachtPlyNameClass> _RuYachtPlyNameList = null;

        public RuYachtPlyNameClass(string PlyName)
        {
            _plyName = PlyName;
        }

        public static void Init(RelationalList<PlyResult> plyList)
        {
            _plyList = plyList;

            if (_RuYachtPlyNameList == null)
            {
                _RuYachtPlyNameList = new ObservableCollection<RuYachtPlyNameClass>();
            }
            else
            {
                _RuYachtPlyNameList.Clear();
            }


            // plyList must not be null, since foreach over null throws.
            foreach (PlyResult plyItem in plyList)
            {
                bool b = false;
                // Linear search over names already added keeps only the first occurrence of each;
                // e.g. plies named P1, P2, P1 give P1, P2.
                foreach (RuYachtPlyNameClass plyNamelistItem in _RuYachtPlyNameList)
                {
                    if (plyNamelistItem.Name == plyItem.Name)
                    {
                        b = true;
                        break;
                    }
                }
                if (!b)
                {
                    _RuYachtPlyNameList.Add(new RuYachtPlyNameClass(plyItem.Name));
                }
            }
        }



        public static ObservableCollection<RuYachtPlyNameClass> RuYachtPlyNameList
        {
            get
            {
                // This path assigns a new collection and adds every name, repeats included; a
                // holder of the earlier empty reference keeps that old object, and the list stays
                // empty while no ply list has been stored.
                if ((_RuYachtPlyNameList == null) || (_RuYachtPlyNameList.Count == 0))
                {
                    _RuYachtPlyNameList = new ObservableCollection<RuYachtPlyNameClass>();
                    if(_plyList != null)
                    {
                        foreach (PlyResult option in _plyList)
                        {
                            _RuYachtPlyNameList.Add(new RuYachtPlyNameClass(option.Name));
                        }
                    }
                }

                return _RuYachtPlyNameList;
            }
        }

        public string Name
        {
            get
            {
                return _plyName;
            }
        }
    }
}
