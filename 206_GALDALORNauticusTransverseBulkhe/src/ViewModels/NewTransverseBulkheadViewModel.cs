/*
 * Backs the dialog that creates or edits a transverse bulkhead. On construction it takes the
 * workspace's first frame table and checks whether cross-section parts or a global 3D model exist.
 * It then fills two pick lists: cross-section parts sorted by frame position, and bulkheads found
 * in the global model. Picking an entry copies its frame number into PositionFrameNo, which
 * resolves it through the frame table into Position and a metre tooltip, suggests a name and
 * remembers the geometry to intersect. The two mode flags and the selected indexes drive the
 * enabled states and CanOK, and CheckAllParams validates the name before GetGeometryToIntersect is
 * used.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Utils;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Commands;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.ViewModels
{
    public class NewTransverseBulkheadViewModel : Observable
    {
        /// <summary>
        /// First FrameTable child of the current workspace, or null; with null, PositionFrameNo
        /// rejects every value and the scantlings list is left unsorted.
        /// </summary>
        private readonly FrameTable.Plugin.Model.FrameTable _frameTable;

        public ObservableCollection<ComboBoxEntry> ScantlingsList { get; set; } = new ObservableCollection<ComboBoxEntry>();
        public ObservableCollection<ComboBoxEntry> BulkheadsList { get; set; } = new ObservableCollection<ComboBoxEntry>();
        /// <summary>
        /// Field initializers run before the constructor body, so the service is ready when the
        /// constructor looks up the frame table and the part lists.
        /// </summary>
        private readonly IWorkspaceService _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();

        /// <summary>
        /// Out targets of TryEvaluateXPosString; the tooltip divides _pos by 1000 to show metres.
        /// </summary>
        private string _frame;
        private double _pos;
        private string _transverseBulkheadPartName = "";
        /// <summary>
        /// -1 means no entry picked; the enabled-state properties test for &gt; -1.
        /// </summary>
        private int _selectedBulkheadIndex;
        private int _selectedScantlingsIndex;
        /// <summary>
        /// When false (editing an existing part), NameIsEnabled and CanOK are true whatever is
        /// selected.
        /// </summary>
        private bool _newMode;
        private string _positionFrameNo;
        private GeometryPartConceptModel _selectedGeometryPartToIntersect;
        /// <summary>
        /// Plain field with no change notification; when true, PositionIsEnabled is true regardless
        /// of mode or selection.
        /// </summary>
        public bool ForcePositionIsEnabled;
        private bool _isAnyScantling;
        private bool _isAnyGlobal;
        private bool _importScantlings;
        private bool _intersect3DModel;

        /// <summary>
        /// Order matters: InitPossibleFeatures must set the availability flags before the two list
        /// builders test them, and _frameTable must be set before BuildScantlingsList sorts by it.
        /// </summary>
        public NewTransverseBulkheadViewModel(bool newMode)
        {
            _newMode = newMode;

            Position = new LengthParameter();
            // Runs before _frameTable is assigned, so the setter's null check rejects the value
            // and _positionFrameNo stays null.
            PositionFrameNo = "";
            TransverseBulkheadPartName = "";
            PosToolTip = "";
            _intersect3DModel = false;
            _importScantlings = false;
            _selectedBulkheadIndex = -1;
            _selectedScantlingsIndex = -1;

            // Explicit cast: a current workspace that is not a PluginWorkspace throws here.
            _frameTable = ((PluginWorkspace)_workspaceService.CurrentWorkspace).Children.OfType<FrameTable.Plugin.Model.FrameTable>()
                .FirstOrDefault();

            InitPossibleFeatures();

            BuildScantlingsList();

            BuildBulkheadsList();

            _frame = "";
            _pos = 0;
        }

        /// <summary>
        /// Null means a new bulkhead; when set, ValidName excludes this part from the
        /// duplicate-name check.
        /// </summary>
        public TransverseBulkheadPart BulkheadPartToEdit { get; set; }

        #region Accessors

        public string TransverseBulkheadPartName
        {
            get => _transverseBulkheadPartName;

            // A null value keeps the old name. The notification is still raised, so a bound
            // control re-reads the kept value.
            set
            {
                if (_transverseBulkheadPartName != value && value != null)
                {
                    _transverseBulkheadPartName = value;
                }
                RaisePropertyChanged(nameof(TransverseBulkheadPartName));
            }
        }

        public string PositionFrameNo
        {
            get => _positionFrameNo;
            // A value is accepted only if the frame table exists, evaluation succeeds, and the
            // resolved frame differs from the current one. What is stored is the resolved _frame,
            // not the raw input. Out parameters are always written, so _frame and _pos are
            // overwritten even when the value is rejected. Example: _pos 12500 gives the tooltip
            // "12.5 m".
            set
            {
                if (_frameTable != null && _frameTable.TryEvaluateXPosString(value, out _frame, out _pos, out var _) && PositionFrameNo != _frame)
                {
                    SetField(ref _positionFrameNo, _frame);

                    //When navigating in the FrameTableWindow, the Scripter is crashing when fetching the assigned values.
                    if (_frame != null)
                    {
                        //Workaround: rebuilding the FrameReference tree in the ViewModel, so it uses the most current FrameTable.
                        Position.Expression = FrameUtils.FrameToFrameExpression(_frame);
                    }

                    PosToolTip = (_pos/1000.0).ToString(CultureInfo.InvariantCulture) + " m";
                    RaisePropertyChanged(nameof(PosToolTip));
                }
            }
        }

        /// <summary>
        /// Without the override, it needs both scantling import mode and a picked scantling entry.
        /// </summary>
        public bool PositionIsEnabled => ForcePositionIsEnabled ? true : _selectedScantlingsIndex > -1 && _importScantlings;
        /// <summary>
        /// &amp;&amp; binds tighter than ||. True when editing, when intersecting the 3D model with
        /// a bulkhead picked, or when importing scantlings with a cross section picked. CanOK uses
        /// the same expression.
        /// </summary>
        public bool NameIsEnabled => !_newMode || _intersect3DModel && _selectedBulkheadIndex > -1 || _importScantlings && _selectedScantlingsIndex > -1;
        public bool CanOK => !_newMode || _intersect3DModel && _selectedBulkheadIndex > -1 || _importScantlings && _selectedScantlingsIndex > -1;
        public string PosToolTip { get; set; }
        #endregion

        /// <summary>
        /// Writes the backing fields directly, so no change notifications are raised; it runs only
        /// from the constructor.
        /// </summary>
        private void InitPossibleFeatures()
        {
            _isAnyScantling = GetCrossSectionParts().Any();
            _isAnyGlobal = TransverseBulkheadCommands.IsAnyGlobal();
        }

        /// <summary>
        /// Filters by category "CrossSections". BuildScantlingsList instead walks the workspace's
        /// Children and does not filter by category.
        /// </summary>
        private IEnumerable<CrossSectionPart> GetCrossSectionParts()
        {
            return _workspaceService.CurrentWorkspace.Items.OfType<CrossSectionPart>().Where(cs => cs.Category == "CrossSections");
        }

        public LengthParameter Position { get;}

        /// <summary>
        /// Fills the list only once, while it is empty and scantlings exist; later calls rebuild
        /// nothing. If the list is filled and import mode is off, it is cleared instead.
        /// </summary>
        private void BuildScantlingsList()
        {
            if (IsAnyScantling && ScantlingsList.Count == 0)
            {
                var tmp = new List<ComboBoxEntry>();

                foreach (var node in ((PluginWorkspace)_workspaceService.CurrentWorkspace).Children)
                {
                    // The runtime type must be assignable from CrossSectionPart, which for a
                    // CrossSectionPart instance holds only for exactly that type, so derived types
                    // are skipped.
                    if (node is CrossSectionPart p && p.GetType().IsAssignableFrom(typeof(CrossSectionPart)))
                    {
                        var frameNo = "";
                        // The frame number is the first ')'-separated segment that starts with
                        // "(". Example: "(Fr45) Midship" splits into "(Fr45" and " Midship",
                        // giving "Fr45". For "CS (Fr45)" no segment starts with "(", so FrameNo
                        // stays "".
                        var split = p.NodeName.Split(')');
                        foreach (string str1 in split)
                        {
                            if (str1.StartsWith("("))
                            {
                                frameNo = str1.Replace("(", "");
                                break;
                            }
                        }
                        tmp.Add(new ComboBoxEntry() { Name = p.NodeName, FrameNo = frameNo, Combined = false, GeometryPart = p });

                    }
                }
                //sort list by position
                if (_frameTable != null) tmp.Sort((first, second) => 
                {
                    var firstP = _frameTable.GetPosition(first.FrameNo);
                    var secP = _frameTable.GetPosition(second.FrameNo);
                    if (firstP > secP)
                    {
                        return 1;
                    }
                    return -1;
                });
                foreach (var t in tmp)
                {
                    ScantlingsList.Add(t);
                }
            }
            else if (!ImportScantlings && ScantlingsList.Count > 0)
            {
                ScantlingsList.Clear();
            }
            RaisePropertyChanged(nameof(ScantlingsList));
        }

        /// <summary>
        /// The index must lie within ScantlingsList; only an empty list is guarded. Assigning
        /// PositionFrameNo also updates Position and the tooltip through that setter.
        /// </summary>
        internal void SetScantlingsFrameNo(int selectedIndex)
        {
            if (ScantlingsList.Count > 0)
            {
                _selectedScantlingsIndex = selectedIndex;
                PositionFrameNo = ScantlingsList[_selectedScantlingsIndex].FrameNo;

                SetTransverseBulkheadName(ScantlingsList[_selectedScantlingsIndex]);
                _selectedGeometryPartToIntersect = ScantlingsList[_selectedScantlingsIndex].GeometryPart;
                RaisePropertyChanged(nameof(PositionIsEnabled));
                RaisePropertyChanged(nameof(NameIsEnabled));
                RaisePropertyChanged(nameof(CanOK));
            }
        }

        /// <summary>
        /// Does not raise PositionIsEnabled, which depends only on the scantlings state.
        /// </summary>
        internal void SetBulkheadFrameNo(int selectedIndex)
        {
            if (BulkheadsList.Count > 0)
            {
                _selectedBulkheadIndex = selectedIndex;
                PositionFrameNo = BulkheadsList[_selectedBulkheadIndex].FrameNo;

                SetTransverseBulkheadName(BulkheadsList[_selectedBulkheadIndex]);
                _selectedGeometryPartToIntersect = BulkheadsList[_selectedBulkheadIndex].GeometryPart;
                RaisePropertyChanged(nameof(NameIsEnabled));
                RaisePropertyChanged(nameof(CanOK));
            }
        }

        /// <summary>
        /// Takes the text after the first ")", skipping it and one following separator. Example:
        /// "(Fr45) Midship" gives "TBHD Midship", or "TBHD Fr45 (Midship)" for a combined entry.
        /// Math.Min keeps Substring in range when ")" is the last character, which yields an empty
        /// suffix. With no ")", the index is -1 and only the first character is dropped.
        /// </summary>
        private void SetTransverseBulkheadName(ComboBoxEntry comboBoxEntry)
        {
            var comboString = comboBoxEntry.Name;
            var index = comboString.IndexOf(")", System.StringComparison.Ordinal);
            var start = System.Math.Min(index + 2, comboString.Length);
            var sub = comboString.Substring(start, comboString.Length - start);
            if (comboBoxEntry.Combined)
            {
                TransverseBulkheadPartName = "TBHD " + comboBoxEntry.FrameNo + " (" + sub + ")";
            }
            else
            {
                TransverseBulkheadPartName = "TBHD " + sub;
            }
        }

        /// <summary>
        /// Setting this flag does not rebuild the scantlings list; BuildScantlingsList must be
        /// called for that.
        /// </summary>
        public bool IsAnyScantling
        {
            get => _isAnyScantling;
            set
            {
                _isAnyScantling = value;
                RaisePropertyChanged(nameof(IsAnyScantling));
            }
        }
        public bool IsAnyGlobal 
        { 
            get => _isAnyGlobal;
            set
            {
                _isAnyGlobal = value;
                RaisePropertyChanged(nameof(IsAnyGlobal));
            }
        }

        public bool IsTrvBulkheadPossible() => IsAnyGlobal || IsAnyScantling;

        /// <summary>
        /// Fills the list once through the bulkhead search in the global model. When 3D
        /// intersection is off and the list is filled, it is cleared instead.
        /// </summary>
        internal void BuildBulkheadsList()
        {
            if(IsAnyGlobal && BulkheadsList.Count == 0)
            {
                TransverseBulkheadCommands.SearchBulkheads4GlobalModel(BulkheadsList);
            }
            else if (!Intersect3DModel && BulkheadsList.Count > 0)
            {
                BulkheadsList.Clear();
            }
            RaisePropertyChanged(nameof(BulkheadsList));
        }

        public bool ImportScantlings
        {
            get => _importScantlings;

            // Turning the mode on re-applies an earlier pick, so Position and the suggested name
            // follow that entry again. Notifications are raised even when the value is unchanged.
            set
            {
                _importScantlings = value;
                if (_importScantlings && _selectedScantlingsIndex > -1)
                {
                    SetScantlingsFrameNo(_selectedScantlingsIndex);
                }

                RaisePropertyChanged(nameof(PositionIsEnabled));
                RaisePropertyChanged(nameof(NameIsEnabled));
                RaisePropertyChanged(nameof(CanOK));
                RaisePropertyChanged(nameof(ImportScantlings));
            }
        }

        public bool Intersect3DModel
        {
            get => _intersect3DModel;

            // Re-applies an earlier bulkhead pick when the mode is turned on, like
            // ImportScantlings does for scantlings.
            set
            {
                _intersect3DModel = value;
                if (_intersect3DModel && _selectedBulkheadIndex > -1)
                {
                    SetBulkheadFrameNo(_selectedBulkheadIndex);
                }

                RaisePropertyChanged(nameof(NameIsEnabled));
                RaisePropertyChanged(nameof(CanOK));
                RaisePropertyChanged(nameof(Intersect3DModel));
            }
        }

        /// <summary>
        /// Set by CheckAllParams; a plain property with no change notification.
        /// </summary>
        public string ErrorString { get; set; }

        /// <summary>
        /// Names are compared case-insensitively in the current culture against every
        /// CrossSectionPart, whatever its category. When editing, the part itself is excluded by
        /// reference, so renaming "TBHD A" to "tbhd a" passes.
        /// </summary>
        private bool ValidName(out string nameErrorString)
        {
            if (string.IsNullOrEmpty(_transverseBulkheadPartName))
            {
                nameErrorString = "Name cannot be empty.";
                return false;
            }

            //We can not have two 'CrossSectionParts' with same name (even from different categories),
            //        so checking all nodes in current workspace.
            bool doesNameExist = false;
            foreach (IWorkspaceItem item in _workspaceService.CurrentWorkspace.Items)
            {
                if (item is CrossSectionPart)
                {
                    if (BulkheadPartToEdit == null)
                    {
                        // New TB created, have/found a CrossSectionPart node with same name.
                        if (string.Equals(item.Name, _transverseBulkheadPartName, System.StringComparison.CurrentCultureIgnoreCase))
                        {
                            doesNameExist = true;
                            break;
                        }
                    }
                    // Existing TB renamed, have/found a '_other_' CrossSectionPart node with same name.
                    else if (string.Equals(item.Name, _transverseBulkheadPartName, System.StringComparison.CurrentCultureIgnoreCase)
                        && item != BulkheadPartToEdit)
                    {
                        doesNameExist = true;
                        break;
                    }
                }
            }

            if (doesNameExist)
            {
                nameErrorString = "Name is already in use.";
                return false;
            }

            nameErrorString = string.Empty;
            return true;
        }

        /// <summary>
        /// ErrorString ends up as the name error followed by a newline, or empty when the name is
        /// valid.
        /// </summary>
        public bool CheckAllParams()
        {
            ErrorString = string.Empty;
            string nameErrorString;
            string widthErrorString = string.Empty;

            bool valid = ValidName(out nameErrorString);

            if (!valid)
            {
                if(nameErrorString != string.Empty)
                    ErrorString = nameErrorString + "\n";
                if(widthErrorString != string.Empty)
                    ErrorString += widthErrorString + "\n";
            }

            return valid;
        }

        /// <summary>
        /// Priority: the geometry of the picked list entry; else the global geometry at Position in
        /// metres, if a global model exists; else the first cross section whose bounding box spans
        /// Position. Returns null if none matches.
        /// </summary>
        public GeometryPartConceptModel GetGeometryToIntersect()
        {
            if (_selectedGeometryPartToIntersect != null)
            {
                return _selectedGeometryPartToIntersect;
            }
            if(IsAnyGlobal)
            {
                return CrossSection.Plugin.Commands.CrossSectionCommandBase.GetGlobalGeometry(PluginWorkspace.CurrentInstance(), Position.ValueInMeter);
            }
            return GetCrossSectionParts().FirstOrDefault(cs => IsBoundingBoxCrossingOrTouchingXPosition(cs.BoundingBox, Position));
        }
        /// <summary>
        /// Both bounds are widened by Tolerance.Intersect, so a box ending exactly at the position
        /// still counts. Example: a box from 5 to 10 m matches x = 10 m because 10 &gt; 10 −
        /// tolerance.
        /// </summary>
        private static bool IsBoundingBoxCrossingOrTouchingXPosition(GALDALOR.Commons.SurfaceGeometry.BoundingBox bb, LengthParameter xPos) {
            return bb.MinPoint.X < xPos.ValueInMeter + GALDALOR.Commons.SurfaceGeometry.Tolerance.Intersect
            && bb.MaxPoint.X > xPos.ValueInMeter - GALDALOR.Commons.SurfaceGeometry.Tolerance.Intersect;
        }
    }
}
