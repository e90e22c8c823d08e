/*
 * Presents the horn geometry records of the shared rudder data as a page. A static
 * RudderDataViewModel supplies the data, and HornGeometry keeps a lazily built query over its
 * Items.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels
{
    class HornGeometryViewModel : Observable, IPageViewModel
    {
        static RudderDataViewModel _rudderModel = new RudderDataViewModel();

        static IEnumerable<RudderDataModelHornGeometry> _HornGeometry;

        public string Name
        {
            get { return "HornGeometry"; }
        }

        public IEnumerable<RudderDataModelHornGeometry> HornGeometry
        {
            get
            {
                if (_HornGeometry == null)
                {
                    if (_rudderModel.RudderData == null)
                        return new List<RudderDataModelHornGeometry>();
                    // Only items whose runtime type is exactly RudderDataModelHornGeometry pass
                    // the filter; subclasses are left out.
                    _HornGeometry = from item in _rudderModel.RudderData.Items where item.GetType() == typeof(RudderDataModelHornGeometry)
                                    select (RudderDataModelHornGeometry)item;
                }
                // Each read materialises the cached query into a new list, so callers never get
                // the cached sequence itself.
                return _HornGeometry.ToList();
            }
            set
            {
                // There is no equality check, so every assignment raises the change notification,
                // including one that assigns the same sequence.
                _HornGeometry = value;

                RaisePropertyChanged("HornGeometry");
            }


        }

    }
}
