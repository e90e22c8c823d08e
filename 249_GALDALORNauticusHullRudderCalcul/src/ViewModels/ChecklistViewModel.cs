/*
 * Exposes the checklist records of the loaded rudder data as a bindable page. A static
 * RudderDataViewModel loads the shared data when this type is first used, and CheckList filters
 * its Items by exact type.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels
{
    class ChecklistViewModel : Observable, IPageViewModel
    {
        static RudderDataViewModel _RudderModel = new RudderDataViewModel();

        static IEnumerable<RudderDataModelCheckList> _CheckList;

        public string Name
        {
            get { return "CheckList"; }
        }

        public IEnumerable<RudderDataModelCheckList> CheckList
        {
            get
            {
                if (_CheckList == null)
                {
                    // If no data is loaded, a fresh empty list is returned and nothing is cached,
                    // so a later read tries again.
                    if (_RudderModel.RudderData == null)
                        return new List<RudderDataModelCheckList>();
                    // The Items array is read when the query is built, so a later replacement of
                    // Items is only seen after the setter resets the cache.
                    _CheckList = from item in _RudderModel.RudderData.Items where item.GetType() == typeof(RudderDataModelCheckList)
                                 select (RudderDataModelCheckList)item;
                }
                return _CheckList.ToList();
            }
            set
            {
                _CheckList = value;

                RaisePropertyChanged("CheckList");
            }

        }

    }
}
