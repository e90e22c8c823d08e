/*
 * Backs a dialog for creating or editing a structural object: the user picks a structural type, a
 * longitudinal range or a set of positions, a name and a subdivision, and the view model marks
 * which workspace surfaces fall inside that choice. The host supplies workspace data and context
 * through SetMainDimensions, SetStructuresNames, SetEditMode (which calls GetPositions) and
 * GetSubdivisions. Changing SelectedStructure, XStart or XEnd, or removing a Positions row, reruns
 * SelectSurfaces. SelectSurfaces resets every element's flags and reselects elements from their
 * bounding boxes using StructureSolver tests, then DisplaySelectableCollection republishes the
 * result. _elements is the master list and FilteredElements is what is shown, with a 200-item cap
 * deciding how much is displayed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using ActiproSoftware.Windows.Extensions;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Commons.StructuralModelConcept.Helpers;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.Scantlings.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using log4net;
using QuantityTypes;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    using FrameTable = GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable;
    using GirdersAndBulkheads = GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads;

    /// <summary>
    /// Derives from Observable, whose RaisePropertyChanged (by name or by lambda) drives every
    /// binding refresh. Many setters notify dependent computed properties, not just themselves.
    /// </summary>
    public class AddStructureViewModel: Observable
    {
        /// <summary>
        /// Logger keyed by the declaring type; only the catch block in SelectSurfaces writes to it.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// First FrameTable found by GetPositions; SetEditMode uses it to turn girder frame numbers
        /// into positions.
        /// </summary>
        private FrameTable _frameTable;
        /// <summary>
        /// Set by GetPositions and null when the workspace has no GirdersAndBulkheads child; in
        /// that case Positions is not rebuilt.
        /// </summary>
        public GirdersAndBulkheads GirdersNBulkheads;
        public CrossPosNTransBulkPos CrossPosNTransBulkPos;
        private PluginWorkspace _currentWorkspace;
        /// <summary>
        /// Master list of candidate surfaces; selection and enabled flags live on these elements,
        /// while FilteredElements holds only what is currently displayed.
        /// </summary>
        private readonly ObservableCollection<SelectableElement> _elements;
        private MainDimensions _dimensions;
        /// <summary>
        /// Characters rejected by ValidName; the list includes the space, so "Deck 1" is refused
        /// just like "Deck-1".
        /// </summary>
        private static readonly char[] SpecialChars = ".,-+!@#$%^&*|§()¤/{}[]_<>?;:\"= ~`\\'¨".ToCharArray();
        private StructuralPart _selectedSubdivision;

        public ObservableCollection<SelectableElement> FilteredElements { get; set; }
        public ObservableCollection<Position> Positions { get; set; }

        /// <summary>
        /// Girder locations in sorted order, refilled in place by GetPositions.
        /// </summary>
        private List<GirderPosition> _girderPosList = new List<GirderPosition>();
        private List<StructuralPart> _subdivisions = new List<StructuralPart>();

        /// <summary>
        /// Grouped view of the displayed elements; DisplaySelectableCollection rebuilds it and
        /// leaves it null whenever the list is not displayed.
        /// </summary>
        public ListCollectionView GroupedList { get; private set; }
        /// <summary>
        /// View over Structures grouped by each StructureVM's Category, built once in the
        /// constructor.
        /// </summary>
        public ListCollectionView GroupedStructures { get; private set; }

        /// <summary>
        /// PrepareStructures must run before GroupedStructures is created, because the view wraps
        /// the list that PrepareStructures fills.
        /// </summary>
        public AddStructureViewModel()
        {
            _elements = new ObservableCollection<SelectableElement>();
            FilteredElements = new ObservableCollection<SelectableElement>();
            PrepareStructures();
            GroupedStructures = new ListCollectionView(Structures);
            if (GroupedStructures.GroupDescriptions != null)
            {
                GroupedStructures.GroupDescriptions.Add(new PropertyGroupDescription("Category"));
            }
        }

        /// <summary>
        /// Resolves the workspace service on every read and refreshes _currentWorkspace each time.
        /// Throws instead of returning null, so GetPositions, GetSubdivisions and SetEditMode fail
        /// with an exception when there is no plugin workspace.
        /// </summary>
        private PluginWorkspace Workspace
        {
            get
            {
                var ws = ServiceContainer.Current.Resolve<IWorkspaceService>();
                if (ws == null)
                {
                    throw new Exception("Workspace service is unavailable.");
                }
                _currentWorkspace = ws.CurrentWorkspace as PluginWorkspace; 
                if (_currentWorkspace == null)
                {
                    throw new Exception("Current workspace is unavailable");
                }
                return _currentWorkspace;
            }
        }

        /// <summary>
        /// Loads the frame table and girder/bulkhead data from the current workspace. Positions is
        /// replaced only when girder data exists: it becomes a new collection with one starting row
        /// built from a copy of the location list, and the change handler is attached to that new
        /// collection.
        /// </summary>
        public void GetPositions()
        {
            _frameTable = Workspace.Children.OfType<FrameTable>().FirstOrDefault();
            GirdersNBulkheads = Workspace.Children.OfType<GirdersAndBulkheads>().FirstOrDefault();
            if (GirdersNBulkheads != null)
            {
                _girderPosList.Clear();
                foreach (var index in GirdersNBulkheads.GirderPositions.GetSortedLocationList())
                {
                    _girderPosList.Add(index);
                    // Raised once per added item; the list instance stays the same, only its
                    // contents change.
                    RaisePropertyChanged(() => GirderPosList);
                }

                // TransBulksView exposes the View of this source, so after this assignment it
                // reflects the new location list.
                ClViewSourceTransBulks.Source = GirdersNBulkheads.GirderPositions.LocationList; 
                Positions = new ObservableCollection<Position>{new Position(GirdersNBulkheads.GirderPositions.LocationList.ToList())};
                Positions.CollectionChanged += Positions_CollectionChanged;
            }
        }

        /// <summary>
        /// Clears the current selection first, replaces the list with all StructuralPart children
        /// of the workspace, then picks the subdivision closest to the current XStart/XEnd.
        /// </summary>
        public void GetSubdivisions()
        {
            _subdivisions.Clear();
            SelectedSubdivision = null;
            Subdivisions = Workspace.Children.OfType<StructuralPart>().ToList();
            SelectSubdivisionAutomatically();
        }

        /// <summary>
        /// Also called from the XStart and XEnd setters, so every range change replaces
        /// SelectedSubdivision with the helper's pick.
        /// </summary>
        private void SelectSubdivisionAutomatically()
        {
            SelectedSubdivision = StructuralPartHelper.GetSubdivisionClosestToPoints(XStart, XEnd);
        }

        public List<GirderPosition> GirderPosList
        {
            get { return _girderPosList; }
            set
            {
                _girderPosList = value;
                RaisePropertyChanged("GirderPosList");
            }
        }

        public List<StructuralPart> Subdivisions
        {
            get { return _subdivisions; }
            set
            {
                _subdivisions = value;
                RaisePropertyChanged("Subdivisions");
            }
        }
        public StructuralPart SelectedSubdivision
        {
            get { return _selectedSubdivision; }
            set
            {
                _selectedSubdivision = value;
                RaisePropertyChanged("SelectedSubdivision");
            }
        }

        /// <summary>
        /// Its Source is set in GetPositions; bindings reach its View through TransBulksView.
        /// </summary>
        public readonly CollectionViewSource ClViewSourceTransBulks = new CollectionViewSource();

        public ICollectionView TransBulksView
        {
            get { return ClViewSourceTransBulks.View; }
        }

        private string _label;
        public string Label
        {
            get
            {
                return _label;
            }
           set
            {
                _label = value;
                RaisePropertyChanged(() => Label);
            }
        }
        private string _name;
       
        /// <summary>
        /// The setter raises ValidName and NameErrorVisibility, so the error display refreshes on
        /// each edit; evaluating ValidName can also update NameErrorMessage.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                RaisePropertyChanged(() => ValidName);
                RaisePropertyChanged(() => NameErrorVisibility);
            }
        }

        private List<StructureVM> _structures = new List<StructureVM>();

        public List<StructureVM> Structures
        {
            get { return _structures; }
            set { _structures = value; RaisePropertyChanged("Structures"); }
        }
        private StructureVM _selectedStructure;

        /// <summary>
        /// Order matters: the full element list is republished first, then SelectSurfaces resets
        /// and recomputes flags for the new type and may narrow what is displayed.
        /// </summary>
        public StructureVM SelectedStructure
        {
            get { return _selectedStructure; }
            set
            {
                _selectedStructure = value;
                DisplaySelectableCollection(_elements);
                SelectSurfaces();
                RaisePropertyChanged("SelectedStructure");
                RaisePropertyChanged(() => PositionsGridVisibility);
                RaisePropertyChanged(() => CrossSectionInputVisibility);
                RaisePropertyChanged(() => ValidPositions);
            }
        }
        private bool _propertyEnabled;
        public bool PropertyEnabled
        {
            get { return _propertyEnabled; }
            set
            {
                _propertyEnabled = value;
                RaisePropertyChanged(() => PropertyEnabled);
            }
        }
        private double _xStart;
        /// <summary>
        /// Each change reselects surfaces and the subdivision at once, so intermediate values typed
        /// by the user each trigger a full reselection.
        /// </summary>
        public double XStart
        {
            get { return _xStart; }
            set
            {
                _xStart = value;
                RaisePropertyChanged("XStart");
                SelectSurfaces();
                SelectSubdivisionAutomatically();
                RaisePropertyChanged(() => ValidPositions);
            }
        }

        /// <summary>
        /// Frame label filled by SetEditMode when a girder location matches XStart.
        /// </summary>
        public string XStartFrame { get; set; }
        public string XStartString
        {
            get { return _xStartString; }
            set
            {
                _xStartString = value;
                RaisePropertyChanged(() => XStartString);
            }
        }
        private string _xStartString;

        /// <summary>
        /// Count of the list last passed to DisplaySelectableCollection, not of _elements; it is 0
        /// when null was passed.
        /// </summary>
        public int ElementsCount { get; set; }
        private double _xEnd;
        public double XEnd
        {
            get { return _xEnd; }
            set
            {
                _xEnd = value;
                RaisePropertyChanged("XEnd");
                SelectSurfaces();
                SelectSubdivisionAutomatically();
                RaisePropertyChanged(() => ValidPositions);
            }
        }

        public string XEndFrame { get; set; }

        public string XEndString
        {
            get { return _xEndString; }
            set
            {
                _xEndString = value;
                RaisePropertyChanged(() => XEndString);
            }
        }
        private string _xEndString;

        /// <summary>
        /// Visible only when nothing was found and the range is not reversed, so XStart greater
        /// than XEnd shows no empty-result message.
        /// </summary>
        public Visibility NoItemsErrorVisibility
        {
            get
            {
                if (ElementsCount <= 0 && XStart <= XEnd)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Above 200 items the too-many error shows; ItemsCountVisibility below is its exact
        /// complement.
        /// </summary>
        public Visibility TooManyItemsErrorVisibility
        {
            get
            {
                return ElementsCount <= 200 ? Visibility.Collapsed : Visibility.Visible;
            }
        }
        public Visibility ItemsCountVisibility
        {
            get
            {
                return ElementsCount <= 200 ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// This and CrossSectionInputVisibility are complements. Plate uses the start/end range
        /// input; every other type uses the positions grid. Both read SelectedStructure.Type.
        /// </summary>
        public Visibility PositionsGridVisibility
        {
            get
            {
                return SelectedStructure.Type == StructuralType.Plate ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public Visibility CrossSectionInputVisibility
        {
            get
            {
                return SelectedStructure.Type != StructuralType.Plate ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public bool DataGridEnabled
        {
            get { return FilteredElements.Count > 0; }
        }
        /// <summary>
        /// Reads Positions, which exists only after GetPositions has found girder data.
        /// </summary>
        public bool AnyPosition
        {
            get { return Positions.Count > 0; }
        }
        private List<string> _names;
        /// <summary>
        /// Checks run in order. In edit mode (PropertyEnabled false) the name is always valid.
        /// Otherwise a missing names list or an empty name is invalid, and forbidden characters or
        /// an existing name set NameErrorMessage before returning false.
        /// </summary>
        public bool ValidName
        {
            get
            {
                if (!PropertyEnabled)
                {
                    return true;
                }
                if (_names == null)
                {
                    return false;
                }
                if (string.IsNullOrEmpty(_name))
                {
                    return false;
                }
                if (_name.IndexOfAny(SpecialChars) != -1)
                {
                    NameErrorMessage = InvalidChars;
                    RaisePropertyChanged(()=>NameErrorMessage);
                    return false;
                }
                // Only the typed name is lowercased, so matching relies on SetStructuresNames
                // supplying lowercase names. With ["deck1"], "Deck1" is rejected; with ["Deck1"],
                // it is accepted.
                if (_names.Contains(_name.ToLower()))
                {
                    NameErrorMessage = NameAlreadyExists;
                    RaisePropertyChanged(() => NameErrorMessage);
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Plate needs a strictly increasing range: XStart 10 with XEnd 10 is invalid. Other types
        /// need at least one Position row whose IsValid is true.
        /// </summary>
        public bool ValidPositions
        {
            get
            {

                if (SelectedStructure.Type == StructuralType.Plate)
                {
                    return XEnd > XStart;
                }
                return Positions.Any(p => p.IsValid);
            }
        }
        const string InvalidChars = "Structure name cannot contain special characters.";
        const string NameAlreadyExists = "Name already in use.";
        /// <summary>
        /// Hides the error for an empty name even though ValidName is false then in create mode, so
        /// a blank field shows no message but still counts as invalid.
        /// </summary>
        public Visibility NameErrorVisibility
        {
            get
            {
                if (string.IsNullOrEmpty(_name))
                {
                    return Visibility.Collapsed;
                }
                if (!ValidName)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        public string NameErrorMessage { get; set; }

        /// <summary>
        /// Looks only at displayed elements, so it is false while FilteredElements is empty even if
        /// _elements holds selected items.
        /// </summary>
        public bool AnySelected
        {
            get { return FilteredElements.Any(e => e.IsSelected); }
        }

        public bool SubdivisionSelected
        {
            get
            {
                return SelectedSubdivision != null;
            }
        }

        /// <summary>
        /// Attached to each element in FillSelectableCollection; any property change on an element,
        /// not only IsSelected, re-raises AnySelected.
        /// </summary>
        private void ElOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            RaisePropertyChanged(() => AnySelected);
        }

        /// <summary>
        /// Additions only refresh the two flags; removals also rerun selection and the dropdowns.
        /// </summary>
        private void Positions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged(() => AnyPosition);
            RaisePropertyChanged(() => ValidPositions);
            //so that we update selected surfaces when a row has been removed
            if (e.OldItems != null && e.OldItems.Count > 0)
            {
                SelectSurfaces();
                UpdatePositionsDropDowns();
            }
        }

        /// <summary>
        /// Passes the full, current collection to every row, so after a removal each row works from
        /// the set that no longer contains it.
        /// </summary>
        public void UpdatePositionsDropDowns()
        {
            foreach (var position in Positions)
            {
                position.UpdatePositions(Positions);
            }
        }

        /// <summary>
        /// Built from FilteredElements, so only displayed elements that are selected contribute.
        /// </summary>
        public List<Surface> SelectedSurfaces
        {
            get
            {
                return FilteredElements.Where(element => element.IsSelected).Select(element => element.Surface).ToList();
            }
        }

        public void SetSurfaces(GeometryPartConceptModel part)
        {
            // Maps the single part to its descendant surface concepts, then converts each concept
            // to its Surface to match the dictionary overload's shape.
            var dic = new Dictionary<IGeometryPart, List<SurfaceConceptBase>>{{part, part.GetDescendantsOfTypeSurface()}};
            SetSurfaces(dic.ToDictionary(pair => pair.Key, pair => pair.Value.Select(v => v.Surface).ToList()));
        }

        public void SetSurfaces(Dictionary<IGeometryPart, List<Surface>> surfaceDictionary)
        {
        }

        /// <summary>
        /// Calls GetPositions first, so _frameTable and GirdersNBulkheads exist for the frame
        /// lookup below. A null argument means create mode with an editable name. A non-Plate
        /// object only disables PropertyEnabled here; its fields are not loaded.
        /// </summary>
        public void SetEditMode(StructuralObject strObj)
        {
            GetPositions();
            PropertyEnabled = strObj == null? true:false;
            if (strObj == null)
            {
                Label = "Create";
            }
            else
            {
                if (strObj.Type == StructuralType.Plate)
                {
                    Label = "Edit";
                    // The XStart and XEnd setters each run SelectSurfaces. For positions 20 and 35
                    // with XEnd still 0, setting XStart = 20 first hits the reversed-range branch;
                    // selection settles once XEnd becomes 35.
                    XStart = strObj.Positions.Min(p => p.Value).Value;
                    XEnd = strObj.Positions.Max(p => p.Value).Value;
                    // Set after PropertyEnabled is false, so ValidName reports true and the
                    // object's own name is not flagged as already in use.
                    Name = strObj.ScriptableName;
                    // This brace-less if governs the entire foreach below.
                    if (GirdersNBulkheads != null && _frameTable != null)
                    foreach (var girderPos in GirdersNBulkheads.GirderPositions.LocationList)
                    {
                        // The frame position is scaled by 1/1000 and compared within 0.0001, so a
                        // frame at 12500 becomes 12.5 and matches XStart 12.5. XStartString then
                        // reads "<DynamicName>, <frame> (12.5)". If several locations match, the
                        // last one wins.
                        if (Math.Abs(_frameTable.GetPosOfFrameNo(girderPos.XPosition)/1000 - XStart) < 0.0001)
                        {
                            XStartString = girderPos.DynamicName + ", " + girderPos.XPosition + " (" + XStart + ")";
                            XStartFrame = girderPos.XPosition;
                        }

                        // Same match for the end of the range; a single location can set both ends
                        // when XStart equals XEnd.
                        if (Math.Abs(_frameTable.GetPosOfFrameNo(girderPos.XPosition) / 1000 - XEnd) < 0.0001)
                        {
                            XEndString = girderPos.DynamicName + ", " + girderPos.XPosition + " (" + XEnd + ")";
                            XEndFrame = girderPos.XPosition;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the list, so later changes to the caller's list do not affect validation; a null
        /// argument throws from the List constructor.
        /// </summary>
        public void SetStructuresNames(List<string> names)
        {
            _names = new List<string>(names);
            RaisePropertyChanged(() => ValidName);
        }

        /// <summary>
        /// SelectSurfaces reads D and B from this for every non-Plate type; if it is unset those
        /// branches throw, and the catch logs the error.
        /// </summary>
        public void SetMainDimensions(MainDimensions dim)
        {
            _dimensions = dim;
        }

        /// <summary>
        /// Recomputes which elements are selected and enabled for the current type and inputs, then
        /// publishes the displayed list. Plate uses the XStart–XEnd range; the other types test
        /// each valid Position row against type-specific bounding-box classifiers.
        /// </summary>
        public void SelectSurfaces()
        {
            try
            {
                // Every element starts unselected and disabled, and the early returns below leave
                // them that way.
                foreach (var el in _elements)
                {
                    el.IsSelected = false;
                    el.IsEnabled = false;
                }

                //first check with XStart==XEnd and both are zero - early return
                if (SelectedStructure.Type == StructuralType.Plate)
                {
                    // Returns without calling DisplaySelectableCollection, so the grid keeps
                    // showing whatever it showed before.
                    if (Math.Abs(XStart- XEnd)<0.001 && Math.Abs(XStart)<0.001)
                    {
                        return;
                    }
                }

                // check if XStart and XEnd were set, so we give no sufaces at all (which means all structures displayed) or user is still editing values
                if (SelectedStructure.Type == StructuralType.Plate)
                {
                    // For a reversed or zero-length range, all elements are displayed unselected
                    // when there are at most 200; above that, null hides the grid and sets
                    // ElementsCount to 0. For example, 250 elements produce no display.
                    if (XStart >= XEnd)
                    {
                        DisplaySelectableCollection(_elements.Count > 200 ? null : _elements.ToList());
                        return;
                    }
                }
               
                // Each flag becomes true once any element's bounding box spans XStart (minX) or
                // XEnd (maxX).
                var minX = false;
                var maxX = false;
                switch (SelectedStructure.Type)
                {
                    case StructuralType.Plate:
                        foreach (var element in _elements)
                        {
                            var bb = element.Surface.BoundingBox;
                            minX = minX || StructureSolver.IsXWithin(bb.MinPoint, bb.MaxPoint, XStart);
                            maxX = maxX || StructureSolver.IsXWithin(bb.MinPoint, bb.MaxPoint, XEnd);
                        }
                        // If either end lies outside every surface, nothing is selected and the
                        // display is not refreshed.
                        if (!minX || !maxX)
                        {
                            return;
                        }
                        // Each element's flags are written only by its own iteration. An element
                        // is selected when its box spans either end, passes IsBetweenX and fails
                        // IsXSmall.
                        Parallel.ForEach(_elements, element =>
                        {
                            var bb = element.Surface.BoundingBox;
                            if ( (StructureSolver.IsXWithin(bb.MinPoint, bb.MaxPoint, XStart) || StructureSolver.IsXWithin(bb.MinPoint, bb.MaxPoint, XEnd)))
                            {
                                if (StructureSolver.IsBetweenX(XStart, XEnd, bb.MinPoint, bb.MaxPoint) && !StructureSolver.IsXSmall(bb.MinPoint, bb.MaxPoint))
                                {
                                    element.IsSelected = true;
                                    element.IsEnabled = true;
                                }
                            }
                        });
                        break;
                    case StructuralType.Deck:
                        // Selection accumulates across valid rows: an element matched by any row
                        // stays selected. Longitudinal, Transverse and Girder follow the same
                        // pattern and differ only in the classifier, which uses depth D and
                        // breadth B in meters.
                        foreach (var position in Positions.Where(p => p.IsValid))
                        {
                            foreach (var element in _elements)
                            {
                                var bb = element.Surface.BoundingBox;
                                if (StructureSolver.IsXWithin(bb.MinPoint, bb.MaxPoint, position.PositionValue.ValueInMeter) && StructureSolver.IsDeck(bb.MinPoint, bb.MaxPoint, _dimensions.D.ValueInMeter, _dimensions.B.ValueInMeter))
                                {
                                    element.IsSelected = true;
                                    element.IsEnabled = true;
                                }
                            }
                        }
                        break;
                    case StructuralType.Longitudinal:
                        foreach (var position in Positions.Where(p => p.IsValid))
                        {
                            foreach (var element in _elements)
                            {
                                var bb = element.Surface.BoundingBox;
                                if (StructureSolver.IsXWithin(bb.MinPoint, bb.MaxPoint, position.PositionValue.ValueInMeter) 
                                    && StructureSolver.IsLongitudinalBulkhead(bb.MinPoint, bb.MaxPoint, _dimensions.D.ValueInMeter, _dimensions.B.ValueInMeter))
                                {
                                    element.IsSelected = true;
                                    element.IsEnabled = true;
                                }
                            }
                        }
                        break;
                    case StructuralType.Transverse:
                        foreach (var position in Positions.Where(p => p.IsValid))
                        {
                            foreach (var element in _elements)
                            {
                                var bb = element.Surface.BoundingBox;
                                if (StructureSolver.IsXWithin(bb.MinPoint, bb.MaxPoint, position.PositionValue.ValueInMeter) 
                                    && StructureSolver.IsTransverseBulkhead(bb.MinPoint, bb.MaxPoint, _dimensions.D.ValueInMeter, _dimensions.B.ValueInMeter))
                                {
                                    element.IsSelected = true;
                                    element.IsEnabled = true;
                                }
                            }
                        }
                        break;
                    case StructuralType.Girder:
                        foreach (var position in Positions.Where(p => p.IsValid))
                        {
                            foreach (var element in _elements)
                            {
                                var bb = element.Surface.BoundingBox;
                                if (StructureSolver.IsXWithin(bb.MinPoint, bb.MaxPoint, position.PositionValue.ValueInMeter) 
                                    && StructureSolver.IsGirder(bb.MinPoint, bb.MaxPoint, _dimensions.D.ValueInMeter, _dimensions.B.ValueInMeter))
                                {
                                    element.IsSelected = true;
                                    element.IsEnabled = true;
                                }
                            }
                        }
                        break;
                    // Any other type leaves every element unselected and disabled.
                    default:
                        break;
                }
                // Above 200 elements only the selected ones are shown. With 350 elements and 12
                // matches, 12 are shown; with 150 elements, all 150 are shown with the matches
                // checked.
                DisplaySelectableCollection(_elements.Count > 200 ? _elements.Where(e => e.IsSelected).ToList() : _elements.ToList());
            }
            catch (Exception ex)
            {
                // Exceptions are logged with the method name and then swallowed; flags already
                // changed by the loops stay as they are.
                Log.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod() , ex);
                Console.WriteLine("Not able to find surfaces.");
            }
        }

        /// <summary>
        /// Rebuilds the master list from a part-to-surfaces map. Owner surfaces and plane objects
        /// without a boundary curve are skipped. Each element starts enabled and unselected, takes
        /// the part's name as its group, and uses DisplayName with Name as the fallback.
        /// </summary>
        private void FillSelectableCollection(Dictionary<IGeometryPart, List<Surface>> surfacesDictionary)
        {
            _elements.Clear();
            FilteredElements.Clear();
            foreach (var pair in surfacesDictionary)
            {
                foreach (var surface in pair.Value)
                {                    
                    var planeObject = surface as PlaneObject;
                    if (surface.IsOwner)
                    {
                         continue;
                    }
                    if ((planeObject != null) && (planeObject.BoundaryCurve == null))
                    {
                        continue;
                    }

                    var surfaceElement = new SelectableElement
                    {
                        WorkspaceName = pair.Key.Name,
                        Name = string.IsNullOrEmpty(surface.DisplayName) ? surface.Name : surface.DisplayName,
                        IsSelected = false,
                        IsEnabled = true,
                        Surface = surface
                    };
                    // This subscription is what keeps AnySelected current as elements change.
                    surfaceElement.PropertyChanged += ElOnPropertyChanged;
                    _elements.Add(surfaceElement);
                }
            }
            DisplaySelectableCollection(_elements);
        }

        /// <summary>
        /// Publishes a list to the grid. A null list means nothing is shown and the count is 0.
        /// </summary>
        private void DisplaySelectableCollection(IList<SelectableElement> elements)
        {
            GroupedList = null;
            FilteredElements.Clear();
            
            if (elements == null)
            {
                ElementsCount = 0;
            }
            else
            {
                ElementsCount = elements.Count;
                // Fills the grid only below 200; with exactly 200 items ElementsCount is 200 but
                // FilteredElements and GroupedList stay empty.
                if (elements !=null && elements.Count<200)
                {
                foreach (var element in elements)
                    {
                        FilteredElements.Add(element);
                    }

                // A fresh collection means the grouped view does not follow later changes to the
                // list passed in, such as _elements. The view groups by WorkspaceName and sorts by
                // WorkspaceName, then Category.
                var tmp = new ObservableCollection<SelectableElement>();
                tmp.AddRange(elements);
                GroupedList = new ListCollectionView(tmp);
                GroupedList.GroupDescriptions.Add(new PropertyGroupDescription("WorkspaceName"));
                GroupedList.SortDescriptions.Add(new SortDescription { PropertyName = "WorkspaceName", Direction = ListSortDirection.Ascending});
                GroupedList.SortDescriptions.Add(new SortDescription { PropertyName = "Category", Direction = ListSortDirection.Ascending });
                }
            }            
            RaisePropertyChanged(() => TooManyItemsErrorVisibility);            
            RaisePropertyChanged(() => DataGridEnabled);
            RaisePropertyChanged(() => GroupedList);
            RaisePropertyChanged(() => ElementsCount);
            RaisePropertyChanged(() => ItemsCountVisibility);
        }

        /// <summary>
        /// Resets every StructureVM and raises Name so name-bound controls reread it; _name itself
        /// is left unchanged.
        /// </summary>
        public void Clear()
        {
            foreach (var str in Structures)
            {
                str.Clear();
            }
            RaisePropertyChanged(() => Name);
        }

        /// <summary>
        /// Creates one StructureVM per StructuralType value, in Enum.GetValues order. Selecting the
        /// first one already runs all of the SelectedStructure setter's side effects during
        /// construction.
        /// </summary>
        private void PrepareStructures()
        {
            foreach (StructuralType structuralType in Enum.GetValues(typeof(StructuralType)))
            {
                var str = new StructureVM
                {
                    Type = structuralType,
                    Category = GetCategory(structuralType),
                    Name = GetDescription(structuralType)
                };
                _structures.Add(str);
            }
            SelectedStructure = _structures[0];
        }

        /// <summary>
        /// Returns the enum member's DescriptionAttribute text, or the member name when the
        /// attribute is absent.
        /// </summary>
        private string GetDescription(Enum value)
        {
            DescriptionAttribute attribute = Attribute.GetCustomAttribute(value.GetType()
                .GetField(value.ToString()), typeof (DescriptionAttribute)) as DescriptionAttribute;

            if (attribute != null)
            {
                return attribute.Description;
            }
            return value.ToString();
        }

        /// <summary>
        /// Same lookup for CategoryAttribute; this category is the grouping key of
        /// GroupedStructures, and it falls back to the member name.
        /// </summary>
        private string GetCategory(Enum value)
        {
            var attribute = Attribute.GetCustomAttribute(value.GetType()
                .GetField(value.ToString()), typeof(CategoryAttribute)) as CategoryAttribute;

            if (attribute != null)
            {
                return attribute.Category;
            }
            return value.ToString();
        }
      
    }
}
