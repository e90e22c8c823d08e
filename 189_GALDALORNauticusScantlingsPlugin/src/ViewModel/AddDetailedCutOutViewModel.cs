/*
 * Drives the detailed cut-out dialog: opening templates read from the workspace's ShipData, the
 * reference points valid for the chosen template, U and V offsets, and a rotation. Each change is
 * also pushed to an attached AddDetailedCutOutBehavior, so that object follows the dialog's state.
 * Init fills the template list, which stays empty until it runs, and restores or defaults the
 * selection. SetCutOutBehaviour attaches a behaviour and sends it the current state. Adding goes
 * through SetSelection, which hands everything to Commands.NewDetailedCutOut.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.HullGeometry.Figures;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using OBBEBEX.Sigma.ApplicationCore;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ShipDataPluginModel = GALDALOR.Nauticus.ShipData.Plugin.Model;
using PluginModel = GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class AddDetailedCutOutViewModel : Observable
    {
        private readonly Commands _scantlingsCommands;
        /// <summary>
        /// Seven point names for rectangular templates and three for every other template type,
        /// filled once in the constructor from Enum.GetName so GetReferenceType can parse them
        /// back.
        /// </summary>
        private ObservableCollection<string> _referencePointsStandard { get; set; } = new ObservableCollection<string>();
        private ObservableCollection<string> _referencePointsTwoRadii { get; set; } = new ObservableCollection<string>();
        
        private string _selectedReferencePoint;
        private OpeningTemplate _selectedOpeningEntry;
        private LengthParameter _uOffset = new LengthParameter(0);
        private LengthParameter _vOffset = new LengthParameter(0);
        private double _rotation;
        private ShipDataPluginModel.ShipData _shipData;

        public AddDetailedCutOutBehavior CutOutBehaviour { get; set; }

        /// <summary>
        /// Null while no template is selected, which clears the reference point through
        /// UpdateReferencePoints and keeps Validate false.
        /// </summary>
        public ObservableCollection<string> ReferencePoints
        {
            get
            {
                if (SelectedOpeningEntry == null)
                    return null;
                if(SelectedOpeningEntry.mOpeningType == ShipDataPluginModel.OpeningTypes.Rectangular)
                    return _referencePointsStandard;
                return _referencePointsTwoRadii;
            }
        }

        public string SelectedReferencePoint
        {
            get
            {
                return _selectedReferencePoint;
            }
            set
            {
                _selectedReferencePoint = value;
                RaisePropertyChanged(nameof(SelectedReferencePoint));
                // The behaviour is told only about non-null points, because GetReferenceType
                // cannot parse null.
                if (CutOutBehaviour != null && _selectedReferencePoint != null)
                    CutOutBehaviour.RefPointChanged(GetReferenceType());
            }
        }

        public OpeningReferencePointTypes GetReferenceType()
        {
            // Enum.Parse throws when no point is selected, so callers test for null first or rely
            // on Validate.
            return (OpeningReferencePointTypes)Enum.Parse(typeof(OpeningReferencePointTypes), SelectedReferencePoint);
        }


        public ObservableCollection<OpeningTemplate> OpeningEntries { get; set; } = new ObservableCollection<OpeningTemplate>();
        public OpeningTemplate SelectedOpeningEntry
        {
            get
            {
                return _selectedOpeningEntry;
            }
            set
            {
                var prevEntry = _selectedOpeningEntry;
                _selectedOpeningEntry = value;
                RaisePropertyChanged(nameof(SelectedOpeningEntry));
                // Only a real change refreshes the points and the behaviour. UpdateReferencePoints
                // may switch the point and send RefPointChanged before CutOutChanged, so the point
                // is sent again afterwards: the behaviour ends with the template, then its point,
                // then the current rotation.
                if (prevEntry != _selectedOpeningEntry)
                {
                    UpdateReferencePoints();
                    if (CutOutBehaviour != null)
                    {
                        CutOutBehaviour.CutOutChanged(SelectedOpeningEntry);
                        
                        if (SelectedReferencePoint != null)
                            CutOutBehaviour.RefPointChanged((OpeningReferencePointTypes)Enum.Parse(typeof(OpeningReferencePointTypes), SelectedReferencePoint));
                        CutOutBehaviour.RotationChanged(Rotation);
                    }
                }
            }
        }

        /// <summary>
        /// The current point is kept when the new list contains it; otherwise the first entry is
        /// taken. Switching from a rectangular template with TopLeft to another type gives
        /// FrameBasis, while Center is kept because both lists hold it.
        /// </summary>
        private void UpdateReferencePoints()
        {
            RaisePropertyChanged(nameof(ReferencePoints));
            // If no template is selected, ReferencePoints is null and the reference point is cleared.
            if (ReferencePoints == null || !ReferencePoints.Contains(SelectedReferencePoint))
                SelectedReferencePoint = ReferencePoints?.FirstOrDefault();
        }

        public LengthParameter UOffset
        {
            get
            {
                return _uOffset;
            }
            set
            {
                _uOffset = value;
            }
        }
        /// <summary>
        /// Changes the expression of the existing LengthParameter in place, then sends both offsets
        /// to the behaviour; the UOffset setter itself raises nothing and informs no behaviour.
        /// </summary>
        public string UOffsetExpression
        {
            get
            {
                return UOffset.Expression;
            }
            set
            {
                 UOffset.Expression = value;
                 RaisePropertyChanged(nameof(UOffsetExpression));
                CutOutBehaviour?.OffsetChanged(UOffset,VOffset);
            }
        }
        public LengthParameter VOffset
        {
            get
            {
                return _vOffset;
            }
            set
            {
                _vOffset = value;
            }
        }
        public string VOffsetExpression
        {
            get
            {
                return VOffset.Expression;
            }
            set
            {
                VOffset.Expression = value;
                RaisePropertyChanged(nameof(VOffsetExpression));
                CutOutBehaviour?.OffsetChanged(UOffset, VOffset);
            }
        }

        public double Rotation
        {
            get
            {
                return _rotation;
            }
            set
            {
                _rotation = value;
                RaisePropertyChanged(nameof(Rotation));
                CutOutBehaviour?.RotationChanged(Rotation);
            }
        }

        /// <summary>
        /// The dialog's Add: the cut-out on the selected panel, its reference point at the panel's origin moved by the
        /// offsets (a click in the 2D view places it at the click instead).
        /// </summary>
        public DelegateCommand NewObjectCommand { get; }

        public AddDetailedCutOutViewModel(Commands scantlingsCommands)
        {
            _scantlingsCommands = scantlingsCommands;
            // Add places the cut-out at U and V of zero, with the offsets applied on top; the
            // command is enabled only while Validate holds.
            NewObjectCommand = new DelegateCommand(() => SetSelection(Panel, 0, 0), Validate);
            _referencePointsStandard.Add(Enum.GetName(typeof(OpeningReferencePointTypes), OpeningReferencePointTypes.Center));
            _referencePointsStandard.Add(Enum.GetName(typeof(OpeningReferencePointTypes), OpeningReferencePointTypes.TopLeft));
            _referencePointsStandard.Add(Enum.GetName(typeof(OpeningReferencePointTypes), OpeningReferencePointTypes.TopCenter));
            _referencePointsStandard.Add(Enum.GetName(typeof(OpeningReferencePointTypes), OpeningReferencePointTypes.TopRight));
            _referencePointsStandard.Add(Enum.GetName(typeof(OpeningReferencePointTypes), OpeningReferencePointTypes.BottomLeft));
            _referencePointsStandard.Add(Enum.GetName(typeof(OpeningReferencePointTypes), OpeningReferencePointTypes.BottomCenter));
            _referencePointsStandard.Add(Enum.GetName(typeof(OpeningReferencePointTypes), OpeningReferencePointTypes.BottomRight));

            _referencePointsTwoRadii.Add(Enum.GetName(typeof(OpeningReferencePointTypes), OpeningReferencePointTypes.FrameBasis));
            _referencePointsTwoRadii.Add(Enum.GetName(typeof(OpeningReferencePointTypes), OpeningReferencePointTypes.Center));
            _referencePointsTwoRadii.Add(Enum.GetName(typeof(OpeningReferencePointTypes), OpeningReferencePointTypes.ChamferBottomCenter));
            // No behaviour is attached yet, so this only raises the property change.
            Rotation = 0;
        }

        /// <summary>
        /// Looked up once and cached. Single throws unless the workspace holds exactly one ShipData
        /// child, and a workspace that is not a PluginWorkspace raises NullReferenceException.
        /// </summary>
        private ShipDataPluginModel.ShipData ShipData
        {
            get
            {
                if (_shipData == null)
                {
                    var workspace = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginModel.PluginWorkspace;
                    if (workspace == null)
                        throw new NullReferenceException("Workspace not found.");
                    _shipData = workspace.Children.OfType<ShipDataPluginModel.ShipData>().Single<ShipDataPluginModel.ShipData>();
                    if (_shipData == null)
                    {
                        throw new NullReferenceException("Ship Data not found in Workspace");
                    }
                }
                return _shipData;
            }
        }

        #region panel

        private Panel _panel;
        public Panel Panel
        {
            get
            {
                return _panel;
            }
            set
            {
                // Unlike the simple cut-out dialog, changing the panel resets nothing else; it
                // only refreshes Panel and PanelName.
                _panel = value;
                RaisePropertyChanged(nameof(Panel));
                RaisePropertyChanged(nameof(PanelName));
            }
        }

        public string PanelName => Panel is null ? "-" : Panel.Name;


        #endregion

        internal void Init()
        {
            // The backing field is cleared first so that assigning prev below counts as a change
            // and the setter refreshes the points and the behaviour; with a null prev that
            // assignment only raises the property.
            var prev = _selectedOpeningEntry;
            _selectedOpeningEntry = null;
            OpeningEntries.Clear();
            // Templates are copied from ShipData on every call, after ShipData creates its default
            // list if needed.
            ShipData.OpeningTemplates.CreateDefaultOpeningListIfNeeded();
            foreach (var ent in ShipData.OpeningTemplates.OpeningList)
            {
                OpeningEntries.Add(ent);
            }
            RaisePropertyChanged(nameof(OpeningEntries));
            SelectedOpeningEntry = prev;
            // If the previous template is gone, the first template is taken; an empty list leaves
            // none, so ReferencePoints becomes null.
            if (!OpeningEntries.Contains(SelectedOpeningEntry))
                SelectedOpeningEntry = OpeningEntries.FirstOrDefault();
            // Covers the case where no setter call counted as a change, such as no earlier
            // template and an empty list, so the point is still cleared.
            if (ReferencePoints == null|| !ReferencePoints.Contains(SelectedReferencePoint))
                SelectedReferencePoint = ReferencePoints?.FirstOrDefault();
        }

        public bool Validate()
        {
            // Also the enable test of NewObjectCommand; a non-null point is what lets
            // GetReferenceType parse in SetSelection.
            return Panel != null && SelectedOpeningEntry != null && SelectedReferencePoint != null;
        }

        public void SetSelection(Panel panel, double u, double v)
        {
            // The position is divided by 1000 into LengthParameter values, so u = 2500 becomes
            // LengthParameter(2.5); the offsets and rotation are passed separately alongside it.
            var uLength = new LengthParameter(u / 1000.0);
            var vLength = new LengthParameter(v / 1000.0);
            _scantlingsCommands.NewDetailedCutOut(panel, _selectedOpeningEntry, GetReferenceType(), uLength, vLength, UOffset, VOffset,_rotation);
        }

        internal void CleanUp()
        {
            CutOutBehaviour?.CleanUp();
        }

        /// <summary>
        /// Sends the current template, point and rotation, so a newly attached behaviour starts in
        /// step with the dialog; behavior must not be null, since it is dereferenced at once.
        /// </summary>
        internal void SetCutOutBehaviour(AddDetailedCutOutBehavior behavior)
        {
            CutOutBehaviour = behavior;
            CutOutBehaviour.CutOutChanged(SelectedOpeningEntry);
            if (SelectedReferencePoint != null)
                CutOutBehaviour.RefPointChanged((OpeningReferencePointTypes)Enum.Parse(typeof(OpeningReferencePointTypes), SelectedReferencePoint));
            CutOutBehaviour.RotationChanged(Rotation);
        }
    }
}
