/*
 * Dialog model for stringer panels. It uses a Z_ARB axis and an arbitrary-plane surface function,
 * keeps a list of StringerEntry planes and offers Z grid lines as position choices.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin;
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    public class CreateStringersViewModel : CreateGirdersAndStringersViewModel
    {
        private ObservableCollection<StringerEntry> _planeList;

        public ObservableCollection<StringerEntry> PlaneList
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

        public CreateStringersViewModel()
        {
            // Both labels read "Z_ARB [mm]". The default panel name "Stringers" passes the
            // non-empty check in PanelName.
            var axis = EnumIntersectPlane.Z_ARB;
            this.Axis = EnumIntersectPlane.Z_ARB;
            this.AxisNameStart = axis.ToString() + " [mm]";
            this.AxisNameEnd = axis.ToString() + " [mm]";
            PanelName = "Stringers";
            FunctionType = EnumSurfaceFunctionType.SystemCoordSingleCurvedPanelArb;
            FunctionType2 = EnumSurfaceFunctionTypeLevel2.ArbitraryPlaneOfSingleCurvedPanel;

            WaterTight = new BoolParameter();
            DialogTitle = "New panel - stringers";
            _planeList = new ObservableCollection<StringerEntry>();
            // Stringers, like decks, take Z grid lines; girders and longitudinal bulkheads take Y
            // lines.
            SetRelevantZPositions();
        }
    }
}
