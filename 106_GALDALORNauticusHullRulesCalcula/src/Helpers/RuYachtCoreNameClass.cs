/*
 * Builds and caches one shared, observable list of distinct core names taken from a list of
 * SingleCore items, so the names can be offered as choices. Init stores the source list and
 * refills the cached collection, skipping names already present. The RuYachtCoreNameList getter
 * returns that collection, and rebuilds it from the stored source when it is missing or empty.
 * Both members work on static state, so every caller sees the same list and the latest Init call
 * decides its contents.
 */
using System.Resources;
using System.Collections.ObjectModel;
using static GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model.RulesData;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers
{
    public class RuYachtCoreNameClass
    {
        /// <summary>
        /// Set only by the constructor; Name returns it as given, null included.
        /// </summary>
        private string _coreName = null;
        static RelationalList<SingleCore> _coreList;

        /// <summary>
        /// Shared by the whole class; Init clears this object in place rather than replacing it, so
        /// anything already bound to it sees the refill.
        /// </summary>
        static ObservableCollection<RuYachtCoreNameClass> _RuYachtCoreNameList = null;

        public RuYachtCoreNameClass(string CoreName)
        {
            _coreName = CoreName;
        }

        public static void Init(RelationalList<SingleCore> coreList)
        {
            _coreList = coreList;

            if (_RuYachtCoreNameList == null)
            {
                _RuYachtCoreNameList = new ObservableCollection<RuYachtCoreNameClass>();
            }
            else
            {
                _RuYachtCoreNameList.Clear();
            }


            // coreList must not be null here, since foreach over null throws.
            foreach (SingleCore coreItem in coreList)
            {
                bool b = false;
                // Linear search over the names added so far keeps only the first occurrence of
                // each name; e.g. names A, B, A give A, B.
                foreach (RuYachtCoreNameClass coreNamelistItem in _RuYachtCoreNameList)
                {
                    if (coreNamelistItem.Name == coreItem.Name)
                    {
                        b = true;
                        break;
                    }
                }
                if (!b)
                {
                    _RuYachtCoreNameList.Add(new RuYachtCoreNameClass(coreItem.Name));
                }
            }
        }



        public static ObservableCollection<RuYachtCoreNameClass> RuYachtCoreNameList
        {
            get
            {
                // This path assigns a new collection object and adds every name, repeats included;
                // a holder of the earlier empty reference keeps that old object, and the list
                // stays empty while no source list has been stored.
                if ((_RuYachtCoreNameList == null) || (_RuYachtCoreNameList.Count == 0))
                {
                    _RuYachtCoreNameList = new ObservableCollection<RuYachtCoreNameClass>();
                    if(_coreList != null)
                    {
                        foreach (SingleCore option in _coreList)
                        {
                            _RuYachtCoreNameList.Add(new RuYachtCoreNameClass(option.Name));
                        }
                    }
                }

                return _RuYachtCoreNameList;
            }
        }

        public string Name
        {
            get
            {
                return _coreName;
            }
        }
    }
}
