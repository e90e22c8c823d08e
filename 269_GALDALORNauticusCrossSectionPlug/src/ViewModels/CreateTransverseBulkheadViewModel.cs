/*
 * Provides the inputs for creating transverse bulkheads: a panel name, an axis and its label, a
 * split flag and a list of planes. Each TransversePlane carries a position parameter and a
 * collection view over the girder position locations of the workspace's GirdersAndBulkheads item,
 * which it looks up when it is constructed. CreateTransverseBulkheadViewModel raises change
 * notifications from its own setters, while TransversePlane raises them only through
 * NotifyPropertyChanged.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    public class CreateTransverseBulkheadViewModel : Observable
    {
        private EnumIntersectPlane _axis;

        private string _axisNameEnd = "";

        private string _axisNameStart = "";

        private bool _canSplit = true;

        private ObservableCollection<TransversePlane> _planeList;

        private string _panelName = "";

        public CreateTransverseBulkheadViewModel(EnumIntersectPlane axis, string name)
        {
            Axis = axis;
            // The label is the enum value's name followed by " start [m]".
            AxisNameStart = axis+" start [m]";
            PanelName = name;
            // The list starts with one default plane, which queries the workspace in its
            // constructor.
            _planeList = new ObservableCollection<TransversePlane> {new TransversePlane()};
        }

        /// <summary>
        /// With this constructor, PlaneList stays null until it is assigned.
        /// </summary>
        public CreateTransverseBulkheadViewModel()
        {
            Axis = EnumIntersectPlane.XY;
            AxisNameStart = " Position [m] start";
            PanelName = "";
        }

        public string PanelName
        {
            get { return _panelName; }
            set
            {
                _panelName = value;
                RaisePropertyChanged("PanelName");
            }
        }

        public string AxisNameStart
        {
            get { return _axisNameStart; }
            set
            {
                _axisNameStart = value;
                RaisePropertyChanged("AxisNameStart");
            }
        }

        public string AxisNameEnd
        {
            get { return _axisNameEnd; }
            set
            {
                _axisNameEnd = value;
                RaisePropertyChanged("AxisNameEnd");
            }
        }

        public EnumIntersectPlane Axis
        {
            get { return _axis; }
            set
            {
                _axis = value;
                RaisePropertyChanged("Axis");
            }
        }

        public bool CanSplitAtInnerStructure
        {
            get { return _canSplit; }
            set
            {
                _canSplit = value;
                RaisePropertyChanged("CanSplitAtInnerStructure");
            }
        }

        public ObservableCollection<TransversePlane> PlaneList
        {
            get { return _planeList; }
            set
            {
                _planeList = value;
                RaisePropertyChanged("PlaneList");
            }
        }
    }

    public class TransversePlane : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// A Source is set only when both the ship data and the girder data are found. Otherwise
        /// the source stays unset and TransBulksView shows no locations.
        /// </summary>
        public readonly CollectionViewSource _clViewSourceTransBulks = new CollectionViewSource();
        private readonly IWorkspaceService _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        private BoolParameter _split = new BoolParameter();

        public TransversePlane()
        {
            XPositionParameter = new DatagridLengthParameter();

            // Lookup failures never leave the constructor. A missing item or any exception prints
            // a warning and leaves the plane with only its position parameter and split flag.
            try
            {
                if (null != _workspaceService)
                {
                    var shipData = _workspaceService.CurrentWorkspace.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
                    var gab = _workspaceService.CurrentWorkspace.Children.OfType<GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads>().FirstOrDefault();
                    if (null == shipData || null == gab)
                    {
                        System.Console.WriteLine("Warning creating bulkhead input data: Failed to use ship data");
                        return;
                    }
                    var localTransBulkPositionList = new CrossPosNTransBulkPos
                    {
                        ShipDataDs = shipData.CsisShipData.DataSet,
                        _transBulkPositionsDataTable = shipData.CsisShipData.DataSet.CTransBulkPositions
                    }.TransBulkPositionsList;
                     localTransBulkPositionList.Clear();
                    // The view lists the girder position locations of the GirdersAndBulkheads
                    // item.
                    _clViewSourceTransBulks.Source = gab.GirderPositions.LocationList;
                }
            }
            catch (System.Exception)
            {
                System.Console.WriteLine("Warning creating bulkhead input data: Failed to use ship data");
            }
        }

        public ICollectionView TransBulksView => _clViewSourceTransBulks.View;

        public DatagridLengthParameter XPositionParameter { get; set; }

        public string XPosID { get; set; }

        public BoolParameter SplitAtInnerStructure
        {
            get { return _split; }
            set { _split = value; }
        }

        /// <summary>
        /// Raises PropertyChanged only when a handler is attached. None of this class's properties
        /// call it themselves.
        /// </summary>
        public void NotifyPropertyChanged(string propName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }
    }
}
