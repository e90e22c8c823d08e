/*
 * Dialog model for creating deck panels. It inherits name, axis and grid handling from
 * CreateGirdersAndStringersViewModel, keeps a list of DeckEntry planes and offers Z grid lines as
 * position expressions.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin;
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    public class CreateDecksViewModel : CreateGirdersAndStringersViewModel
    {
        private ObservableCollection<DeckEntry> _planeList;

        public ObservableCollection<DeckEntry> PlaneList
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
        /// Both axis labels come from the axis name plus millimetres, so XY reads "XY [mm]". The
        /// name must be non-empty, because PanelName throws on null or empty.
        /// </summary>
        public CreateDecksViewModel(EnumIntersectPlane axis, string name)
        {
            this.Axis = axis;
            this.AxisNameStart = axis.ToString() + " [mm]";
            this.AxisNameEnd = axis.ToString() + " [mm]";
            this.PanelName = name;

            DialogTitle = "New panel - decks";
            _planeList = new ObservableCollection<DeckEntry>();
            SetRelevantZPositions();
        }
        /// <summary>
        /// Leaves PlaneList and RelevantYzGridExpressions unset, since neither the list nor the
        /// grid lookup is created here.
        /// </summary>
        public CreateDecksViewModel()
        {
            this.Axis = EnumIntersectPlane.XY;
            this.AxisNameStart = "Position [mm] ";
            this.AxisNameEnd = "Position [mm]";
            this.PanelName = "";
        }
    }
}
