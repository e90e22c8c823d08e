/*
 * Gives the rudder horn cross-section records of the shared rudder data to a page. A static
 * RudderDataViewModel loads the data, and the property caches a lazily built, type-filtered query
 * over Items.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels
{
    class RudderHornCrossSectionViewModel : Observable, IPageViewModel
    {
        static RudderDataViewModel _rudderModel = new RudderDataViewModel();

        static IEnumerable<RudderDataModelRudderHornCrossSectionData> _rudderHornCrossSection;

        public string Name
        {
            get { return "RudderHornCrossSection"; }
        }

        public IEnumerable<RudderDataModelRudderHornCrossSectionData> RudderHornCrossSection
        {
            get
            {
                if (_rudderHornCrossSection == null)
                {
                    // If nothing is loaded, a new empty list is returned without caching, so a
                    // later read tries again.
                    if (_rudderModel.RudderData == null)
                        return new List<RudderDataModelRudderHornCrossSectionData>();
                    // The query takes only items whose type is exactly
                    // RudderDataModelRudderHornCrossSectionData, using the Items array that exists
                    // when the query is built.
                    _rudderHornCrossSection = from item in _rudderModel.RudderData.Items where item.GetType() == typeof(RudderDataModelRudderHornCrossSectionData)
                                              select (RudderDataModelRudderHornCrossSectionData)item;
                }
                // Every read copies the query result into a new list.
                return _rudderHornCrossSection.ToList();
            }
            set
            {
                // The setter does not compare values, so it raises a notification on every
                // assignment.
                _rudderHornCrossSection = value;

                RaisePropertyChanged("RudderHornCrossSection");
            }

        }

    }
}
