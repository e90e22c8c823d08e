/*
 * Dialog model for creating girder panels. It uses an X_ARB axis and a parallel-plane surface
 * function, keeps a list of GirderEntry planes and offers Y grid lines as position choices.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin;
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    public class CreateGirdersViewModel : CreateGirdersAndStringersViewModel
    {
        private ObservableCollection<GirderEntry> _planeList;

        public ObservableCollection<GirderEntry> PlaneList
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

        public CreateGirdersViewModel()
        {
            // Both axis labels read "X_ARB [mm]". The default panel name "Girders" passes the
            // non-empty check in PanelName.
            this.Axis = EnumIntersectPlane.X_ARB;
            this.AxisNameStart = EnumIntersectPlane.X_ARB.ToString() + " [mm]";
            this.AxisNameEnd = EnumIntersectPlane.X_ARB.ToString() + " [mm]";
            PanelName = "Girders";

            WaterTight = new BoolParameter();
            FunctionType = EnumSurfaceFunctionType.SystemCoordSingleCurvedPanelParallelPlane;
            FunctionType2 = EnumSurfaceFunctionTypeLevel2.ParallelPlaneOfSinglecurvedPanel;
            DialogTitle = "New panel - girders";
            _planeList = new ObservableCollection<GirderEntry>();
            // Girders are offered Y grid lines, while decks and stringers take Z lines.
            SetRelevantYPositions();
        }
    }
}
