/*
 * Offers the rudder geometry records of the shared rudder data as a page. A static
 * RudderDataViewModel loads the data, and RudGeometry caches a type-filtered query over its Items.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels
{
    public class RudGeometryViewModel : Observable, IPageViewModel
    {
        static RudderDataViewModel _RudderModel = new RudderDataViewModel();

        static IEnumerable<RudderDataModelRudGeometry> _RudGeometry;

        public string Name
        {
            get { return "RudGeometry"; }
        }

        public IEnumerable<RudderDataModelRudGeometry> RudGeometry
        {
            get
            {
                if (_RudGeometry == null)
                {
                    // With no loaded data, an empty list is returned uncached, so the next read
                    // retries the load.
                    if (_RudderModel.RudderData == null)
                        return new List<RudderDataModelRudGeometry>();
                    // The filter compares exact runtime types, and Items is read at this point, so
                    // a later replacement of the array is not seen by the cached query.
                    _RudGeometry = from item in _RudderModel.RudderData.Items where item.GetType() == typeof(RudderDataModelRudGeometry)
                                   select (RudderDataModelRudGeometry)item;
                }
                // Each read returns a new list built from the cached query.
                return _RudGeometry.ToList();
            }
            set
            {
                // Assigning the same reference returns early without raising a notification.
                if (_RudGeometry == value)
                    return;

                _RudGeometry = value;

                RaisePropertyChanged("RudGeometry");
            }

        }



    }
}
