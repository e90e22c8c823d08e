/*
 * Backs the dialog that creates or edits a cross-section part. A position typed into
 * PositionString is parsed by the workspace frame table into a frame name and an x value. The
 * setter then writes the frame expression into Position, shows the value in metres as a tooltip
 * and calls FindPositions. FindPositions asks GirderPositions for the girder frames around that
 * point and fills the aft and fwd frames, a second frame pair, the span and a fixed spacing. The
 * frame-name setters turn each name into a LengthParameter expression, or zero the value for the
 * "none" marker. Rule-set flags come from the workspace ship data, and CheckAllParams validates
 * the inputs and gathers its messages into ErrorString.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using OBBEBEX.Sigma.ApplicationCore;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;
using System.Globalization;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    /// <summary>
    /// Holds frame strings, LengthParameters and validation state for one part, plus the workspace
    /// objects looked up once in the constructor.
    /// </summary>
    public class CreateCrossSectionPartViewModel : GALDALOR.Commons.ModelCore.Observable
    {
        #region Fields
        /// <summary>
        /// Marker used in every frame field for "no frame". The frame setters map it to 0 m instead
        /// of an expression, and CheckAllParams rejects it for the aft and fwd frames.
        /// </summary>
        private const string _undefinedPosition = "none";
        private readonly GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable _frameTable;
        private readonly GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads _girdersNBulkheads;
        private readonly GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData _shipData;
        /// <summary>
        /// _frame and _pos receive the out results of TryEvaluateXPosString. _pos is treated as
        /// millimetres, since PositionString divides it by 1000 to get metres.
        /// </summary>
        private string _frame;
        private double _pos;
        private readonly bool _isSettingPositionFromFrame;
        private readonly IWorkspaceService _workspaceService;
        private string _crossSectionName;
        private ObservableCollection<string> _girderPosList;
        private LengthParameter _standardSpan;
        private LengthParameter _standardSpacing;
        private string _positionString;
        private bool _intersect3DApplied;
        private bool _useNewConnectionFormat;
        public bool _isWithinCylindricalExtentOfShip;
        public bool _icreasedPermHGStressOutsideMidshipRegionParameter;
        private string _xStartFrame;
        private string _xEndFrame;
        private string _secondXStartFrame;
        private string _secondXEndFrame;
        private List<string> _selectedBottomSides;
        private List<string> _selectedDecks;
        #endregion

        #region Constructor
        public CreateCrossSectionPartViewModel()
        {
            // Resolved from the service container; the workspace lookups at the end of the
            // constructor read its CurrentWorkspace.
            _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            _crossSectionName = "";
            _girderPosList = new ObservableCollection<string>();
            _selectedBottomSides = new List<string>();
            _selectedDecks = new List<string>();
            XStart = new LengthParameter();
            XEnd = new LengthParameter();
            SecondXStart = new LengthParameter();
            SecondXEnd = new LengthParameter();
            Position = new LengthParameter();
            // Set before _frameTable is assigned below, so the setter's guard skips it and nothing
            // is parsed or looked up here.
            PositionString = "";
            PosToolTip = "";
            _standardSpacing = new LengthParameter();
            _standardSpan = new LengthParameter();
            _intersect3DApplied = false;
            _isWithinCylindricalExtentOfShip = false;
            _frame = "";
            _pos = 0.0;
            _isSettingPositionFromFrame = false;
            // All four frame fields start at the marker, so CheckAllParams fails until
            // FindPositions or the user supplies real aft and fwd frames.
            _secondXStartFrame = _undefinedPosition;
            _xStartFrame = _undefinedPosition;
            _xEndFrame = _undefinedPosition;
            _secondXEndFrame = _undefinedPosition;
            // The frame table and the girders-and-bulkheads object are taken once from the current
            // workspace and may be null; PositionString checks the frame table, and FindPositions
            // does nothing when the girders object is missing.
            _frameTable = _workspaceService.CurrentWorkspace.Children.OfType<GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
            _girdersNBulkheads = _workspaceService.CurrentWorkspace.Children.OfType<GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads>().FirstOrDefault();
            // _shipData may stay null; IsCSRH and ShowCylindrcalPartCheckBox then return false.
            _shipData = _workspaceService?.CurrentWorkspace?.Children.OfType<GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>().FirstOrDefault();
        }
        #endregion

        #region properties
        public ObservableCollection<string> GirderPosList
        {
            get
            {
                return _girderPosList;
            }
            set
            {
                _girderPosList = value;
                this.RaisePropertyChanged("GirderPosList");
            }
        }
        public CrossSectionPart EditCrossSectionPart { get; set; }
        public string CrossSectionName
        {
            get
            {
                return _crossSectionName;
            }
            set
            {
                // A null value is ignored and the old name kept, but the change is still raised so
                // a bound field can refresh to the stored name.
                if (_crossSectionName != value && value != null)
                {
                    _crossSectionName = value;
                }
                this.RaisePropertyChanged("CrossSectionName");
            }
        }
        public string PositionString
        {
            get => _positionString;
            set
            {
                // TryEvaluateXPosString writes _frame and _pos whenever the frame table exists,
                // because they are out arguments. What gets stored is the normalized frame from
                // the table, not the raw input, and the update runs only when that frame differs
                // from the current string. Input that does not parse leaves the stored string,
                // Position and the tooltip unchanged.
                if (_frameTable != null && _frameTable.TryEvaluateXPosString(value, out _frame, out _pos, out _) && PositionString != _frame)
                {
                    SetValue(ref _positionString, _frame);

                    if (_frame != null)
                    {
                        Position.Expression = GALDALOR.Nauticus.FrameTable.Plugin.Utils.FrameUtils.FrameToFrameExpression(_frame);
                    }
                                        
                    // Example: a parsed _pos of 12500 gives the tooltip "12.5 m" and calls
                    // FindPositions(12.5), which works in metres.
                    PosToolTip = (_pos / 1000.0).ToString(CultureInfo.InvariantCulture) + " m";
                    RaisePropertyChanged("PosToolTip");

                    FindPositions(_pos / 1000);
                }
            }
        }
        public string PosToolTip { get; set; }
        public LengthParameter Position { get; }
        public LengthParameter StandardSpacing
        {
            get
            {
                return _standardSpacing;
            }
            set
            {
                _standardSpacing = value;
                this.RaisePropertyChanged("StandardSpacing");
            }
        }
        public LengthParameter StandardSpan
        {
            get
            {
                return _standardSpan;
            }
            set
            {
                _standardSpan = value;
                this.RaisePropertyChanged("StandardSpan");
            }
        }
        public bool Intersect3DApplied
        {
            get
            {
                return _intersect3DApplied;
            }

            set
            {
                _intersect3DApplied = value;
                this.RaisePropertyChanged("Intersect3DApplied");

                // Keeps ShowOptionForConnectionsFormat in step, so the connection-format option
                // shows only while 3D intersection is applied.
                UpdateShowOptionForConnectionsFormat();
            }
        }

        public bool UseNewConnectionFormat
        {
            get
            {
                return _useNewConnectionFormat;
            }

            set
            {
                _useNewConnectionFormat = value;
                this.RaisePropertyChanged("UseNewConnectionFormat");
            }
        }

        private void UpdateShowOptionForConnectionsFormat()
        {
            if (_intersect3DApplied)
                ShowOptionForConnectionsFormat = true;
            else
                ShowOptionForConnectionsFormat = false;

            // ShowOptionForConnectionsFormat is an auto-property, so its change is raised here by
            // hand.
            RaisePropertyChanged("ShowOptionForConnectionsFormat");
        }


        public bool ShowOptionForConnectionsFormat { get; private set; }
        public bool IsWithinCylindricalExtentOfShip
        {
            get
            {
                return _isWithinCylindricalExtentOfShip;
            }

            set
            {
                _isWithinCylindricalExtentOfShip = value;
                this.RaisePropertyChanged("IsWithinCylindricalExtentOfShip");
            }
        }

        public bool IcreasedPermHGStressOutsideMidshipRegion
        {
            get
            {
                return _icreasedPermHGStressOutsideMidshipRegionParameter;
            }
            set
            {
                _icreasedPermHGStressOutsideMidshipRegionParameter = value;
                this.RaisePropertyChanged("IcreasedPermHGStressOutsideMidshipRegion");
            }
        }

        public LengthParameter XStart { get; }

        public LengthParameter XEnd { get; }
        public LengthParameter SecondXStart { get; }
        public LengthParameter SecondXEnd { get; }

        public string XStartFrame
        {
            get
            {
                return _xStartFrame;
            }
            set
            {
                _xStartFrame = value;
                // For the "none" marker no expression is built and the value is set to 0 m, which
                // is what CheckAllParams later compares. This setter raises no change
                // notification; FindPositions raises it for all four frame properties.
                if (value != _undefinedPosition)
                {
                    this.XStart.Expression = GALDALOR.Nauticus.FrameTable.Plugin.Utils.FrameUtils.FrameToFrameExpression(value);
                }
                else
                {
                    this.XStart.ValueInMeter = 0.0;
                }
            }
        }

        public string XEndFrame
        {
            get
            {
                return _xEndFrame;
            }
            set
            {
                _xEndFrame = value;
                // Same mapping as XStartFrame: a frame name becomes an expression, and "none"
                // becomes 0 m.
                if (value != _undefinedPosition)
                {
                    this.XEnd.Expression =GALDALOR.Nauticus.FrameTable.Plugin.Utils.FrameUtils.FrameToFrameExpression(value);
                }
                else
                {
                    this.XEnd.ValueInMeter = 0.0;
                }
            }
        }

        public string SecondXStartFrame
        {
            get
            {
                return _secondXStartFrame;
            }
            set
            {
                _secondXStartFrame = value;
                // Same mapping for the second frame pair; CheckAllParams does not check these.
                if (value != _undefinedPosition)
                {
                    this.SecondXStart.Expression = GALDALOR.Nauticus.FrameTable.Plugin.Utils.FrameUtils.FrameToFrameExpression(value);
                }
                else
                {
                    this.SecondXStart.ValueInMeter = 0.0;
                }
            }
        }

        public string SecondXEndFrame
        {
            get
            {
                return _secondXEndFrame;
            }
            set
            {
                _secondXEndFrame = value;
                // Same mapping as the other frame setters, applied to SecondXEnd.
                if (value != _undefinedPosition)
                {
                    this.SecondXEnd.Expression = GALDALOR.Nauticus.FrameTable.Plugin.Utils.FrameUtils.FrameToFrameExpression(value);
                }
                else
                {
                    this.SecondXEnd.ValueInMeter = 0.0;
                }
            }
        }

        public bool IsCSRH
        {
            get
            {
                // True only when ship data exists and its rules are flagged CSR-H.
                if (_shipData != null && _shipData.ApplicableRules.IsCsrH)
                {
                    return true;
                }
                return false;
            }
        }

        public bool ShowCylindrcalPartCheckBox
        {
            get
            {
                if (_shipData != null)
                {
                    // CSR-H is checked first, so its threshold of 201901 applies even if another
                    // rule flag is also set. IsGalreTo or IsObbeBexOffshore rules need 201907 or
                    // later, and any other rule set hides the checkbox.
                    if (_shipData.ApplicableRules.IsCsrH)
                    {
                        return _shipData.ApplicableRules.RuleVersion >= 201901;
                    }
                    if (_shipData.ApplicableRules.IsGalreTo || _shipData.ApplicableRules.IsObbeBexOffshore)
                    {
                        return _shipData.ApplicableRules.RuleVersion >= 201907;
                    }
                }
                return false;
            }
        }

        public string CylindricalPartOfHoldText
        {
            get {
                // Reads the ship data from the workspace again rather than using _shipData.
                // IsGalreTo and IsObbeBexOffshore rules get "Midship cross section"; everything
                // else, including a missing workspace, gets this default.
                var defaultText = "Within cylindrical part of the ship";
                if (_workspaceService == null || _workspaceService.CurrentWorkspace == null)
                {
                    return defaultText;
                }

                var shipData = _workspaceService.CurrentWorkspace.Children.OfType<GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>().FirstOrDefault();
                if (shipData != null)
                {
                    if (shipData.ApplicableRules.IsGalreTo || shipData.ApplicableRules.IsObbeBexOffshore)
                    {
                        return "Midship cross section";
                    }
                }
                return defaultText;
            }
        }

        public bool ShowIcreasedPermHGStressOutsideMidshipRegion
        {
            get
            {
                if (_workspaceService == null || _workspaceService.CurrentWorkspace == null)
                {
                    return false;
                }

                var shipData = _workspaceService.CurrentWorkspace.Children.OfType<GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>().FirstOrDefault();
                if (shipData != null)
                {
                    // CSR-H is excluded first. The option shows only for IsGalreTo or
                    // IsObbeBexOffshore rules at version 201907 or later.
                    if (shipData.ApplicableRules.IsCsrH)
                    {
                        return false;
                    }
                    if ((shipData.ApplicableRules.IsGalreTo || shipData.ApplicableRules.IsObbeBexOffshore) && shipData.ApplicableRules.RuleVersion >= 201907)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Raises a change for one of six names: Position, XStart, XEnd, GirderPosList,
        /// StandardSpan or StandardSpacing. Any other input is ignored, and at most one check can
        /// match.
        /// </summary>
        public void NotifyProperties(string input)
        {
            if (input == "Position")
            {
                this.RaisePropertyChanged("Position");
            }
            if (input == "XStart")
            {
                this.RaisePropertyChanged("XStart");
            }
            if (input == "XEnd")
            {
                this.RaisePropertyChanged("XEnd");
            }
            if (input == "GirderPosList")
            {
                this.RaisePropertyChanged("GirderPosList");
            }
            if (input == "StandardSpan")
            {
                this.RaisePropertyChanged("StandardSpan");
            }
            if (input == "StandardSpacing")
            {
                this.RaisePropertyChanged("StandardSpacing");
            }
        }

        /// <summary>
        /// Expects a position in metres, as PositionString passes _pos / 1000. Without a
        /// girders-and-bulkheads object it returns at once and leaves all frames, the span and the
        /// spacing untouched.
        /// </summary>
        public void FindPositions(double position)
        {
            string girderPos1;
            string girderPos2;
            string secondStartGirderPos;
            string secondEndGirderPos;
            double gidderDist;
            if (_girdersNBulkheads == null)
            {
                return;
            }
            // Passes the girder location list and the "none" marker. Receives aft and fwd frame
            // names, a second frame pair and the girder distance used for the span.
            GirderPositions.GetPositionsFromGirdersAndBulkheads(position ,_girdersNBulkheads.GirderPositions.LocationList, out girderPos1, out girderPos2, out secondStartGirderPos, out secondEndGirderPos, out gidderDist, _undefinedPosition);
            if (!_isSettingPositionFromFrame)
            {
                XStartFrame = girderPos1;
                XEndFrame = girderPos2;
            }
            SecondXStartFrame = secondStartGirderPos;
            SecondXEndFrame = secondEndGirderPos;
            // The span is rounded to 3 decimals of a metre, so 3.14159 gives 3.142. The spacing is
            // reset to 800 mm on every call, replacing any earlier value.
            StandardSpan.ValueInMeter = Math.Round(gidderDist,3);
            StandardSpacing.ValueInMillimeter = 800;
            // The frame setters raise no change themselves, so all six affected properties are
            // announced here, after their values are in place.
            RaisePropertyChanged("StandardSpan");
            RaisePropertyChanged("SecondXStartFrame");
            RaisePropertyChanged("XStartFrame");
            RaisePropertyChanged("XEndFrame");
            RaisePropertyChanged("SecondXEndFrame");
            RaisePropertyChanged("StandardSpacing");
        }
        #endregion
        #region validation
        public string ErrorString { get; set; }

        /// <summary>
        /// Compares the name case-insensitively, using the current culture, against every
        /// CrossSectionPart in the workspace. When editing, the edited part is skipped by
        /// reference, so it may keep its own name. Renaming to "cs1" still fails if another part is
        /// called "CS1".
        /// </summary>
        bool ValidName(out string nameErrorString)
        {
            // Null or empty names fail before the workspace is scanned.
            if (string.IsNullOrEmpty(_crossSectionName))
            {
                nameErrorString = "Name cannot be empty.";
                return false;
            }

            bool validName = true;
            foreach(var item in _workspaceService.CurrentWorkspace.Items)
            {
                if( item is CrossSectionPart)
                {
                    if(EditCrossSectionPart == null)
                    {
                        if(string.Equals(item.Name, _crossSectionName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            validName = false;
                            break;
                        }
                    }
                    else if(string.Equals(item.Name, _crossSectionName, StringComparison.CurrentCultureIgnoreCase)&&(object)item != (object)EditCrossSectionPart)
                    {
                        validName=false;
                        break;
                    }
                }
            }
            if (!validName)
            {
                nameErrorString = "Name is already in use.";
                return false;
            }

            nameErrorString = string.Empty;
            return true;
        }

        public bool CheckAllParams()
        {
            // Reset first so messages from a previous run do not remain.
            ErrorString = string.Empty;

            var nameErrorString = string.Empty;
            var spacingErrorString = string.Empty;
            var aftPosErrorString = string.Empty;
            var spanErrorString = string.Empty;

            // Every later check runs even after one fails, so all problems are reported together.
            var retVal = this.ValidName(out nameErrorString);


            if (XStartFrame == _undefinedPosition)
            {
                aftPosErrorString = "Aft cannot be 'none'.";
                retVal = false;
            }

            if (XEndFrame == _undefinedPosition)
            {

                retVal = false;
            }

            double x0 = this.XStart.ValueInMeter;
            double x1 = this.XEnd.ValueInMeter;

            // The absolute-difference test is true only for equal values. This message overwrites
            // the aft "none" message, because both use aftPosErrorString.
            if ( Math.Abs(x0 - x1) <= 0.0)
            {
                aftPosErrorString = "Aft and fwd frame position can not be the same.";
                retVal = false;
            }

            // Zero and negative spans fail, including a girder distance that FindPositions rounded
            // to 0.
            if (this.StandardSpan.ValueInMeter <= 0.0)
            {
                spanErrorString = "Span of longitudinals shall be greater 0.";
                retVal = false;
            }

            // Messages are joined one per line, each ending in a newline. The name message is
            // assigned and the others are appended.
            if (!retVal)
            {
                if (nameErrorString != string.Empty)
                {
                    ErrorString = nameErrorString + "\n";
                }
                if (spacingErrorString != string.Empty)
                {
                    ErrorString += spacingErrorString + "\n";
                }
                if (aftPosErrorString != string.Empty)
                {
                    ErrorString += aftPosErrorString + "\n";
                }
                if (spanErrorString != string.Empty)
                {
                    ErrorString += spanErrorString + "\n";
                }
            }

            return retVal;
        }

        public ICollectionView SurfaceBottomSideView { get; set; }
        public ICollectionView SurfaceDeckView { get; set; }
        public bool EnableDataGridSurfaceDeck { get; set; }
        public List<string> SelectedBottomSides
        {
            get
            {
                return _selectedBottomSides;
            }
            set
            {
                _selectedBottomSides = value;
                // The deck grid is enabled only while at least one bottom side is selected. The
                // assigned list must not be null, since its Count is read.
                EnableDataGridSurfaceDeck = _selectedBottomSides.Count > 0;
                RaisePropertyChanged("SelectedBottomSides");
            }
        }
        public List<string> SelectedBottomDecks
        {
            get
            {
                return _selectedDecks;
            }
            set
            {
                _selectedDecks = value;
                this.RaisePropertyChanged("SelectedBottomDecks");
            }
        }
        #endregion

    }
}
