/*
 * Dialog model for longitudinal plane bulkhead panels. It keeps a list of
 * LongitudinalPlaneBulkheadEntry planes and offers Y grid lines as positions.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin;
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    public class CreateLongitudinalPlaneBulkheadsViewModel : CreateGirdersAndStringersViewModel
    {
        private ObservableCollection<LongitudinalPlaneBulkheadEntry> _planeList;

        public ObservableCollection<LongitudinalPlaneBulkheadEntry> PlaneList
        {
            get
            {
                return _planeList;
            }
            set
            {
                _planeList = value;
                RaisePropertyChanged("PlaneList");
            }
        }

        /// <summary>
        /// Axis labels come from the given axis, for example "XY [mm]". The name must be non-empty,
        /// because PanelName throws on null or empty.
        /// </summary>
        public CreateLongitudinalPlaneBulkheadsViewModel(EnumIntersectPlane axis, string name)
        {

            Axis = axis;
            AxisNameStart = axis.ToString() + " [mm]";
            AxisNameEnd = axis.ToString() + " [mm]";
            PanelName = name;

            DialogTitle = "New panel - longitudinal plane bulkheads";
            _planeList = new ObservableCollection<LongitudinalPlaneBulkheadEntry>();
            SetRelevantYPositions();
        }
        /// <summary>
        /// Uses axis XY with plain "Position [mm]" labels and leaves PlaneList unset.
        /// </summary>
        public CreateLongitudinalPlaneBulkheadsViewModel()
        {
            Axis = EnumIntersectPlane.XY;
            AxisNameStart = "Position [mm]";
            AxisNameEnd = "Position [mm]";
            PanelName = "";
            SetRelevantYPositions();
        }
    }
}
