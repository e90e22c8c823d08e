/*
 * Builds and holds the options for importing an OCX XML file, and turns them into the shared
 * static ImportOptions. AddChild first fills Children with the tree of importable categories and
 * records in _toolMap which tool panel each registered node shows. Setting SourcePath then loads
 * the file into _doc, enables or checks tree nodes according to which elements the file contains,
 * and fills the lists shown for ship data, frame planes and the Y/Z grid. Selecting a node routes
 * through UpdateToolArea to pick the list or message the view shows, and the aft and forward frame
 * strings are resolved through the workspace frame table. UpdateImportOptions copies everything
 * into ImportOptions and, when panel names are given, also saves a stripped copy of the loaded
 * document beside the source file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Container.ViewModels;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using System.Collections.ObjectModel;
using System.Windows.Documents;
using System.Windows;
using System.Linq.Expressions;
using log4net;
using System.Reflection;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.ViewModel
{
    public class ImportOcxViewModel : DialogViewModel 
    {
        /// <summary>
        /// Resolved in the field initializer, so it is available before the constructor body runs
        /// and looks up the frame table.
        /// </summary>
        private readonly GALDALOR.Commons.Plugin.Service.IWorkspaceService _workspaceService = ServiceContainer.Current.Resolve<GALDALOR.Commons.Plugin.Service.IWorkspaceService>();
        #region General import settings

        public bool BlockRegistrationToScriptingAndDataFlow { get; set; } 

        /// <summary>
        /// First frame table of the current workspace, or null when there is none; while it is
        /// null, the aft and forward position setters ignore every value.
        /// </summary>
        readonly GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable _frameTable;
        private string _aftFrame;
        private string _aftPosString;
        private string _fwdFrame;
        private string _fwdPosString;

        /// <summary>
        /// The setter takes a value only when the frame table can evaluate it and the resulting
        /// frame text differs from the current one. What gets stored is the frame text returned by
        /// the evaluation, not the raw input. On a failed or unchanged evaluation, nothing is
        /// stored and no notification is raised.
        /// </summary>
        public string AftPosString
        {
            get { return _aftPosString; }
            set
            {
                string feedBackString;
                if (_frameTable!=null && _frameTable.TryEvaluateXPosString(value, out var aftFrame, out var aftPos, out feedBackString) && AftPosString != aftFrame)
                {
                    _aftFrame = aftFrame;
                    _aftPos = aftPos;
                    _aftPosString = _aftFrame;
                    OnPropertyChanged("AftPosString");

                    // The evaluated position is divided by 1000 and printed with the invariant
                    // culture, so an evaluated position of 12500 gives the tooltip "12.5 m" on
                    // every locale.
                    AftPosToolTip = (_aftPos/1000).ToString(CultureInfo.InvariantCulture) + " m";
                    OnPropertyChanged("AftPosToolTip");
                }
            }
        }

        /// <summary>
        /// Set only from the AftPosString setter, which raises its change notification by hand.
        /// </summary>
        public string AftPosToolTip { get; set; }

        /// <summary>
        /// Works like AftPosString, filling _fwdFrame, _fwdPos and the forward tooltip.
        /// </summary>
        public string FwdPosString
        {
            get { return _fwdPosString; }
            set
            {
                string feedBackString;

                if (_frameTable != null && _frameTable.TryEvaluateXPosString(value, out var fwdFrame, out var fwdPos, out feedBackString) && FwdPosString != fwdFrame)
                {
                    _fwdFrame = fwdFrame;
                    _fwdPos = fwdPos;
                    _fwdPosString = _fwdFrame;
                    OnPropertyChanged("FwdPosString");

                    FwdPosToolTip = (_fwdPos / 1000).ToString(CultureInfo.InvariantCulture) + " m";
                    OnPropertyChanged("FwdPosToolTip");

                }
            }
        }

        public string FwdPosToolTip { get; set; }

        /// <summary>
        /// The plate, stiffener and cutout switches also decide what StripPanelNode empties in the
        /// stripped copy. Turning plates off there empties bracket containers too, while
        /// IncludeBrackets and IncludeLugsSmallPlates only reach ImportOptions.
        /// </summary>
        public bool IncludePlates { get; set; } = true;

        public bool IncludeStiffeners { get; set; } = true;

        public bool IncludeCutouts { get; set; } = true;

        public bool IncludeBrackets { get; set; } = true;

        public bool IncludeLugsSmallPlates { get; set; } = true;

        /// <summary>
        /// The exclude switches are passed to ImportOptions unchanged; nothing else in this class
        /// reads them.
        /// </summary>
        public bool ExcludeShell { get; set; }

        public bool ExcludeDeckStructures { get; set; }

        public bool ExcludeTransverseStructures { get; set; }

        public bool ExcludeLongitudinalStructures { get; set; }

        public bool ExcludeUndefinedStructures { get; set; }
        #endregion

        public bool IncludeSB { get; set; } = true;

        public bool IncludePort { get; set; } = true;

        /// <summary>
        /// Copied inverted: true here sets ImportOptions.UseStiffenerLimit to false.
        /// </summary>
        public bool ReplaceStiffenerLimitsByOuterContour { get; set; } = true;
        
        #region Model tree
        /// <summary>
        /// UpdateToolArea replaces this wholesale with one of the three backing collections below,
        /// or with a fresh empty one. The setter raises the notification the view needs to rebind.
        /// </summary>
        private ObservableCollection<NodeEntry> _nodeCollection = new ObservableCollection<NodeEntry>();
        public ObservableCollection<NodeEntry> NodeCollection
        {
            get { return _nodeCollection; }
            set
            {
                _nodeCollection = value;
                OnPropertyChanged("NodeCollection");
            }
        }

        /// <summary>
        /// Filled by ScanOcxXML and cleared at the start of each successful load. When
        /// NodeCollection points at one of them, clearing and refilling it updates the shown list
        /// through ObservableCollection notifications.
        /// </summary>
        private ObservableCollection<NodeEntry> _nodeCollectionVesselData = new ObservableCollection<NodeEntry>();
        private ObservableCollection<NodeEntry> _nodeCollectionXRefPlanes = new ObservableCollection<NodeEntry>();
        private ObservableCollection<NodeEntry> _nodeCollectionYZGrid = new ObservableCollection<NodeEntry>();

        /// <summary>
        /// Plain auto-properties; UpdateToolArea sets them and raises their change notifications
        /// explicitly afterwards.
        /// </summary>
        public bool PanelFilterVisible { get; set; }
        public bool TxtMessageVisible { get; set; }
        public string MessageText { get; set; } = "";
        public bool LstVieXmlNodesVisible { get; set; }

        private ImportDataTreeNodeViewModel _selectedItem;
        /// <summary>
        /// A new selection reaches UpdateToolArea only when it differs from the current one. No
        /// notification is raised for SelectedItem itself.
        /// </summary>
        public ImportDataTreeNodeViewModel SelectedItem
        {
            get { return _selectedItem; }
            set 
            {
                if (value != _selectedItem)
                {
               
                    _selectedItem = value;
                    UpdateToolArea(_selectedItem);
               
                }
            }
        }

        #endregion

        /// <summary>
        /// Default 5; passed to ImportOptions as is.
        /// </summary>
        public double ValidationTolerance { get; set; } = 5;

        public bool UseOuterContourForSmallPanels { get; set; } = true;

        public bool UseOuterContourForSmallPlating { get; set; } = true;

        /// <summary>
        /// Default 5; passed to ImportOptions along with the two outer-contour switches above.
        /// </summary>
        public double PanelAreaThreshold { get; set; } = 5;

        /// <summary>
        /// Each of the three is a semicolon-separated list that UpdateImportOptions parses with
        /// ProcessIncludedString. Only a non-empty name list triggers the stripped copy.
        /// </summary>
        public string IncludedPanelNames { get; set; } = string.Empty;
        public string IncludedPanelIds { get; set; } = string.Empty;
        public string IncludedPanelGuids { get; set; } = string.Empty;

        /// <summary>
        /// Display switches forwarded to ImportOptions unchanged.
        /// </summary>
        public bool DisplayOuterContours { get; set; }
        public bool DisplayLimits { get; set; }
        public bool DisplaySeams { get; set; }
        public bool DisplayFaceBoundaryCurves { get; set; }
        public bool DisplayFaceEdges { get; set; }

        /// <summary>
        /// Forwarded to ImportOptions together with the path; not read elsewhere here.
        /// </summary>
        public bool GenerateSiInput { get; set; }
        public string SiInputFilePath { get; set; }

        /// <summary>
        /// Sets the dialog title and size limits, then picks the frame table. FirstOrDefault gives
        /// null when the workspace holds none.
        /// </summary>
        public ImportOcxViewModel() : base(true)
        {
            Title = "Import OCX file options";

            Width = 700;
            Height = 500;
            MinWidth = 350;
            MinHeight = 400;
            _frameTable=_workspaceService.CurrentWorkspace.Children.OfType<GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable>().FirstOrDefault() ;
        }

        /// <summary>
        /// Sentinels meaning "no limit": _aftPos starts at Double.MinValue and _fwdPos at
        /// Double.MaxValue until a frame string is accepted. UpdateImportOptions restricts the
        /// import to a region only when _aftPos has been raised above the sentinel.
        /// </summary>
        private double _aftPos = Double.MinValue;
        private double _fwdPos = Double.MaxValue;
        private string _sourcePath = "";
        /// <summary>
        /// Kept after scanning so that SaveOcxForUnitTest can edit and save the same document;
        /// CloseOCX_DOMDoc drops it.
        /// </summary>
        private XmlDocument _doc;

        /// <summary>
        /// Assigning the same path again returns early without rescanning. A new path is scanned
        /// before the change notification is raised, so bound views see the updated tree and lists
        /// together with the new path.
        /// </summary>
        public string SourcePath
        {
            get { return _sourcePath; }
            set
            {
                if (_sourcePath == value)
                {
                    return;
                }
                _sourcePath = value;
                ScanOcxXML(_sourcePath);
                OnPropertyChanged("SourcePath");
            }
        }

        /// <summary>
        /// Top-level tree nodes in the order AddChild added them. ScanOcxXML and
        /// UpdateImportOptions treat Children[0] as the node holding "General ship data", "Frame
        /// table", "Y/Z grid" and "Main structural arrangement".
        /// </summary>
        public List<ImportDataTreeNodeViewModel> Children { get; } = new List<ImportDataTreeNodeViewModel>();

        /// <summary>
        /// Keys are the node instances created in AddChild, and only registered nodes get a tool
        /// panel when selected.
        /// </summary>
        private readonly Dictionary<ImportDataTreeNodeViewModel, EnumToolType> _toolMap = new Dictionary<ImportDataTreeNodeViewModel, EnumToolType>();
        
        #region methods

        /// <summary>
        /// Updates UI elements based on the currently selected tree node.
        /// </summary>
        /// <remarks>
        /// This method is responsible for configuring the visibility and content of tool areas 
        /// when the user selects a node in the XML tree structure under <c>OCXStartup</c>.
        /// </remarks>
        /// <param name="selectedItem">The currently selected tree node.</param>
        public void UpdateToolArea(ImportDataTreeNodeViewModel selectedItem)
        {
            // Hide all optional UI panels initially
            PanelFilterVisible = false;
            // Assigning a new empty collection through NodeCollection raises its notification even
            // when the selected node turns out to have no tool.
            TxtMessageVisible = false;
            LstVieXmlNodesVisible = false;

            // Reset node collection
            NodeCollection = new ObservableCollection<NodeEntry>();

            // Nodes without a _toolMap entry, and a null selection, leave every panel hidden and
            // the list empty. The visibility and message notifications below are raised only
            // inside this branch.
            if (selectedItem != null && _toolMap.Keys.Contains(selectedItem))
            {
                // Determine the appropriate tool configuration based on node type.
                switch (_toolMap[selectedItem])
                {
                    // The three list cases show the collections ScanOcxXML filled from the loaded
                    // file; until a file is scanned they are empty.
                    case EnumToolType.GeneralShipData:
                        NodeCollection = _nodeCollectionVesselData;
                        LstVieXmlNodesVisible = true;
                        break;
                    case EnumToolType.FrameTable:
                        NodeCollection = _nodeCollectionXRefPlanes;
                        LstVieXmlNodesVisible = true;
                        break;
                    case EnumToolType.YZGrid:
                        NodeCollection = _nodeCollectionYZGrid;
                        LstVieXmlNodesVisible = true;
                        break;
                    // The message cases show fixed text only and do not touch the import options.
                    case EnumToolType.MainStructuralArrangement:
                        TxtMessageVisible = true;
                        MessageText = "Main structural arrangement is not imported in this version of the program.";
                        break;
                    case EnumToolType.Materials:
                        TxtMessageVisible = true;
                        MessageText = "Materials table will be updated with imported materials.";
                        break;
                    case EnumToolType.Profiles:
                        TxtMessageVisible = true;
                        MessageText = "Profiles are mapped to existing profiles in Profile Table.";
                        break;
                    case EnumToolType.EndConnections:
                        TxtMessageVisible = true;
                        MessageText = "End connections is imported and added to Library and referenced on longitudinal stiffeners.";
                        break;
                    case EnumToolType.ShearConnections:
                        TxtMessageVisible = true;
                        MessageText = "Shear connections is imported and added to Library and referenced on longitudinal stiffeners.";
                        break;
                    // Scantlings shows the panel filter area, where the included panel names, ids
                    // and GUIDs are entered.
                    case EnumToolType.Scantlings:
                        PanelFilterVisible = true;
                        break;
                    case EnumToolType.CompartmentsAndLoads:
                        TxtMessageVisible = true;
                        MessageText = "End connections is imported and added to Library and referenced on longitudinal stiffeners.";
                        break;
                }

                // Raised together after the switch because the flags and the text are plain
                // auto-properties without notifications of their own.
                OnPropertyChanged("TxtMessageVisible");
                OnPropertyChanged("LstVieXmlNodesVisible");
                OnPropertyChanged("PanelFilterVisible");
                OnPropertyChanged("MessageText");
            }
        }

        /// <summary>
        /// Scans and processes an OCX XML file, extracting relevant ship model data
        /// and initializing UI elements accordingly.
        /// </summary>
        /// <param name="fileNamePath">
        /// The full path to the OCX XML file to be scanned.
        /// </param>
        /// <remarks>
        /// This method reads the specified OCX XML file, parses relevant data, and 
        /// updates the model collections and UI components based on the extracted 
        /// information.
        /// </remarks>
        private void ScanOcxXML(string fileNamePath)
        {
            // Skip unsupported file formats.
            if (fileNamePath.ToLower().EndsWith("igs") || 
                fileNamePath.ToLower().EndsWith("iges") || 
                fileNamePath.ToLower().EndsWith("3dm")) return;

            // Marks the UI busy while the file is parsed.
            MouseCursor.SetBusyState();

            // PreserveWhitespace keeps whitespace between elements as nodes named "#whitespace",
            // which is why the loops below skip that name. It also lets the stripped copy saved
            // later keep the original layout.
            _doc = new XmlDocument { PreserveWhitespace = true };

            // Only FileNotFoundException is caught. Then the lists and tree stay as they were, but
            // _doc is already the new empty document. Other load errors, such as malformed XML,
            // propagate to the SourcePath setter's caller.
            try
            {
                _doc.Load(fileNamePath);
                // Cleared only after Load succeeds, so a missing file leaves the previous lists in
                // place.
                _nodeCollectionXRefPlanes.Clear();
                _nodeCollectionYZGrid.Clear();
                _nodeCollectionVesselData.Clear();

                // Indexing throws when AddChild has not added any node yet, so the tree must be
                // built before a path is set.
                var ocxStartup = Children[0];
                ocxStartup.IsEnabled = true;
                // The three data nodes are disabled and unchecked first, and then enabled again
                // only when this file contains their elements. This way, scanning a second file
                // does not keep what the first one enabled.
                foreach (var treeNode in ocxStartup.Children.Where(x => x.Name == "General ship data" || x.Name == "Frame table" || x.Name == "Y/Z grid"))
                {
                    treeNode.IsEnabled = false;
                    treeNode.IsChecked = false;
                }

                #region Process XGrid node

                // Matches by name suffix, so a prefixed element such as "ocx:XGrid" is found too.
                // The first match in document order wins.
                var xGridNode = FindNodeDepthFirst(_doc.ChildNodes, "XGrid");
                if (xGridNode != null)
                {
                    // Find returns null when Children[0] has no node of that name, and the next
                    // line then throws.
                    var modelTreeFrameTable = Children[0].Children.Find(x => x.Name == "Frame table");
                    modelTreeFrameTable.IsEnabled = true;
                    modelTreeFrameTable.IsChecked = false;

                    // We interpret the OCX XML XRefPanels to be frame numbers
                    foreach (XmlNode child in xGridNode.ChildNodes)
                    {
                        // Element and not whitespace
                        if (!String.IsNullOrEmpty(child.Name) && child.Name != "#whitespace")
                        {
                            // Ends up as the numericvalue of the last element grandchild: "" when
                            // there is none, and null when that grandchild lacks the attribute.
                            // For example, a child named Fr10 whose one element child has
                            // numericvalue 7.5 yields the entry Fr10 = 7.5.
                            string val = "";
                            foreach (XmlNode grandChild in child.ChildNodes)
                            {
                                if (!String.IsNullOrEmpty(grandChild.Name) && grandChild.Name != "#whitespace")
                                {
                                    val = grandChild.Attributes?["numericvalue"]?.Value;
                                }
                            }
                            // Comment nodes pass the name filter above but have no attribute
                            // collection, so this check skips them. The Y and Z loops below use ?.
                            // instead and still add an entry whose name part is empty.
                            if (child.Attributes != null)
                            {
                                var name = child.Attributes["name"]?.Value;
                                _nodeCollectionXRefPlanes.Add(new NodeEntry { Name = name, Value = val });
                            }
                        }
                    }
                }

                #endregion

                #region Process YZGrid node

                // ZGrid is read only inside the YGrid branch, so a file with a ZGrid but no YGrid
                // lists no Z entries.
                var yGridNode = FindNodeDepthFirst(_doc.ChildNodes, "YGrid");
                var zGridNode = FindNodeDepthFirst(_doc.ChildNodes, "ZGrid");
                if (yGridNode != null)
                {
                    var modelTreeYZGrid = Children[0].Children.Find(x => x.Name == "Y/Z grid");
                    modelTreeYZGrid.IsEnabled = true;
                    modelTreeYZGrid.IsChecked = false;

                    foreach (XmlNode child in yGridNode.ChildNodes)
                    {
                        // Element and not whitespace
                        if (!String.IsNullOrEmpty(child.Name) && child.Name != "#whitespace")
                        {
                            string val = "";
                            foreach (XmlNode grandChild in child.ChildNodes)
                            {
                                if (!String.IsNullOrEmpty(grandChild.Name) && grandChild.Name != "#whitespace")
                                {
                                    val = grandChild.Attributes?["numericvalue"]?.Value;
                                }
                            }
                            string name = child.Attributes?["name"]?.Value;

                            // The axis prefixes keep Y and Z entries apart in the one shared list,
                            // so a plane named L1 under YGrid shows as "Y:L1".
                            _nodeCollectionYZGrid.Add(new NodeEntry { Name = "Y:" + name, Value = val });
                        }
                    }
                    if (zGridNode != null)
                    {
                        foreach (XmlNode child in zGridNode.ChildNodes)
                        {
                            // Element and not whitespace
                            if (!String.IsNullOrEmpty(child.Name) && child.Name != "#whitespace")
                            {
                                string val = "";
                                foreach (XmlNode grandChild in child.ChildNodes)
                                {
                                    if (!String.IsNullOrEmpty(grandChild.Name) && grandChild.Name != "#whitespace")
                                    {
                                        val = grandChild.Attributes?["numericvalue"]?.Value;
                                    }
                                }
                                string name = child.Attributes?["name"]?.Value;
                                _nodeCollectionYZGrid.Add(new NodeEntry { Name = "Z:" + name, Value = val });
                            }


                        }
                    }
                }

                #endregion

                #region XRefPlanes
                // The reference-plane elements only enable the tree nodes; their children are not
                // read, so the lists stay empty unless XGrid or YGrid supplied entries.
                if (FindNodeDepthFirst(_doc.ChildNodes, "XRefPlanes") != null)
                {
                    var modelTreeFrameTable = Children[0].Children.Find(x => x.Name == "Frame table");
                    modelTreeFrameTable.IsEnabled = true;
                    modelTreeFrameTable.IsChecked = false;
                }

                var yRefPlanesNode = FindNodeDepthFirst(_doc.ChildNodes, "YRefPlanes");
                var zRefPlanesNode = FindNodeDepthFirst(_doc.ChildNodes, "ZRefPlanes");
                if (yRefPlanesNode != null || zRefPlanesNode != null)
                {
                    var modelTreeYZGrid = Children[0].Children.Find(x => x.Name == "Y/Z grid");
                    modelTreeYZGrid.IsEnabled = true;
                    modelTreeYZGrid.IsChecked = false;
                }
                #endregion

                #region Principal Particulars
                // Each element child becomes an entry named after the element as written, prefix
                // included, with its numericvalue attribute, or null when that attribute is
                // absent.
                var vesselDataNode = FindNodeDepthFirst(_doc.ChildNodes, "PrincipalParticulars");
                if (vesselDataNode != null)
                {
                    var modelTreeGenShipData = Children[0].Children.Find(x => x.Name == "General ship data");
                    modelTreeGenShipData.IsEnabled = true;
                    modelTreeGenShipData.IsChecked = false;
                    foreach (XmlNode child in vesselDataNode.ChildNodes)
                    {
                        // Element and not whitespace
                        if (!String.IsNullOrEmpty(child.Name) && child.Name != "#whitespace")
                        {
                            string val = child.Attributes?["numericvalue"]?.Value;
                            _nodeCollectionVesselData.Add(new NodeEntry { Name = child.Name, Value = val });
                        }
                    }
                }
                #endregion

                #region Main structural arrangement
                // Enabled on every successful load, whatever the file contains.
                var modelTreeMainStructArrangement = ocxStartup.Children.Find(x => x.Name == "Main structural arrangement");
                modelTreeMainStructArrangement.IsEnabled = true;
                modelTreeMainStructArrangement.IsChecked = false;
                #endregion

                #region Find Vessel node
                // Both lookups below search only the direct children of the vessel element, by
                // name suffix. When no vessel element exists, the 3D model and compartments nodes
                // keep whatever state they had before.
                var vesselNode = FindNodeDepthFirst(_doc.ChildNodes, "ocx:Vessel");
                if (vesselNode != null)
                {
                    var modelTree3DModel = Children.Find(x => x.Name == "3D model");
                    var pVesselPanel = FindChildNode(vesselNode.ChildNodes, "Panel");
                    var pVesselPlate = FindChildNode(vesselNode.ChildNodes, "Plate");


                    // The 3D model node is enabled and checked as soon as the vessel has one
                    // direct child whose name ends in Panel or Plate. Otherwise it is disabled and
                    // unchecked.
                    if (pVesselPanel != null || pVesselPlate != null)
                    {
                        modelTree3DModel.IsEnabled = true;
                        modelTree3DModel.IsChecked = true;
                    }
                    else
                    {
                        modelTree3DModel.IsEnabled = false;
                        modelTree3DModel.IsChecked = false;
                    }

                    var modelTreeCompLoads = Children.Find(x => x.Name == "Compartments and loads");
                    var pArrangement = FindChildNode(vesselNode.ChildNodes, "Arrangement");

                    // The compartments node follows the same rule, using a direct child whose name
                    // ends in Arrangement.
                    if (pArrangement != null)
                    {
                        modelTreeCompLoads.IsEnabled = true;
                        modelTreeCompLoads.IsChecked = true;
                    }
                    else
                    {
                        modelTreeCompLoads.IsEnabled = false;
                        modelTreeCompLoads.IsChecked = false;
                    }

                }

                #endregion

                }
            catch (FileNotFoundException) {}
        }
        /// <summary>
        /// Afterwards, SaveOcxForUnitTest has no document to read. Setting SourcePath to the same
        /// path does not reload it, because the setter returns early.
        /// </summary>
        public void CloseOCX_DOMDoc()
        {
            if (_doc != null)
            {
                _doc = null;
            }
        }
        /// <summary>
        /// Edits the loaded document in place, and then saves it under a derived name. Vessel-level
        /// panels whose name matches a reference are collected and keyed by GUIDRef or id. Panels
        /// they reference through LimitedBy are then resolved repeatedly, until no reference
        /// remains open. Panels outside that set are removed, and those kept only as limits are
        /// emptied by StripPanelNode. After this, _doc holds the stripped version.
        /// </summary>
        private void SaveOcxForUnitTest(string sourcePath, List<IExternalReference> processIncludedString)
        {
            // When the file has no vessel element, both panel loops are skipped and the document
            // is saved unchanged under the new name.
            XmlNode vesselNode = FindNodeDepthFirst(_doc.ChildNodes, "ocx:Vessel");

            // A null value marks a panel that is referenced but not yet found. guidListRef_Panels
            // records only the panels selected by name, as opposed to those pulled in as limits.
            var dictGuidRef_PanelNode = new Dictionary<string, XmlNode>();
            var guidListRef_Panels = new List<string>();

            // Panel already in import list
            // Keep in file
            // Keep their limiting panels
            // Strip also them according to option selection (panel switches)
            // Missing panels
            if (vesselNode != null)
                foreach (XmlNode child in vesselNode.ChildNodes)
                {
                    if (child.Name.EndsWith("Panel"))
                    {
                        // A panel is selected when its name attribute equals the Name of any
                        // reference in the list; attribute names are matched by suffix.
                        var panelName = GetAttributeValue(child.Attributes, "name");
                        if (processIncludedString.Find(e => e.Name == panelName) != null)
                        {
                            string guidPanel = GetAttributeValue(child.Attributes, "ocx:GUIDRef");
                            if (guidPanel == null)
                            {
                                guidPanel = GetAttributeValue(child.Attributes, "id");
                            }

                            // The key may already exist as a null placeholder added while reading
                            // an earlier panel's limits, and then this node fills it. A panel with
                            // neither attribute gives a null key, which Dictionary rejects with an
                            // exception.
                            if (!dictGuidRef_PanelNode.ContainsKey(guidPanel))
                            {
                                // -> included panels -> keep it
                                dictGuidRef_PanelNode.Add(guidPanel, child);
                            }
                            else
                            {
                                // Stand alone -> keep it
                                dictGuidRef_PanelNode[guidPanel] = child;
                            }

                            // Panels recorded here are kept whole; those found only through limits
                            // are stripped later.
                            guidListRef_Panels.Add(guidPanel);

                            // the panel above may link to other panels, so update the list of panels to include them as well
                            ReadPanelNode(dictGuidRef_PanelNode, child);
                        }
                    }
                }

            // Add panels that was referenced to the included panels
            var pn = dictGuidRef_PanelNode.Where(pn => pn.Value == null).ToList();
            // Each pass works on a snapshot taken with ToList, so the dictionary can change during
            // it. Example: A is selected and limited by B, so B becomes a placeholder. Pass one
            // finds B, which is limited by C. Pass two resolves C, and the loop then ends. A key
            // is added only when it is new, so the loop stops once every referenced panel is found
            // or dropped.
            while (pn.Count > 0)
            {
                foreach (var panPair in pn)
                {
                    // The attribute value must equal the key. If neither attribute matches, the
                    // placeholder is dropped.
                    XmlNode nodePan = FindChilNodeWithAttributeValue(vesselNode.ChildNodes, "ocx:GUIDRef", panPair.Key);
                    if (nodePan == null)
                    {
                        nodePan = FindChilNodeWithAttributeValue(vesselNode.ChildNodes, "id", panPair.Key);
                    }
                    if (nodePan == null)
                    {
                        // Removing is possible here because the loop runs over the snapshot, not
                        // over the dictionary.
                        dictGuidRef_PanelNode.Remove(panPair.Key);
                        continue;
                    }

                    string guidPanel = GetAttributeValue(nodePan.Attributes, "ocx:GUIDRef");
                    if (guidPanel == null)
                    {
                        guidPanel = GetAttributeValue(nodePan.Attributes, "id");
                    }

                    // The key is taken again from the node that was found. If it differs from the
                    // referenced key, the placeholder is filled with the same node.
                    dictGuidRef_PanelNode[guidPanel] = nodePan;
                    dictGuidRef_PanelNode[panPair.Key] = nodePan;

                    // the panel above may link to other panels, so update the list of panels to include them as well
                    ReadPanelNode(dictGuidRef_PanelNode, nodePan);
                }

                pn = dictGuidRef_PanelNode.Where(pn => pn.Value == null).ToList();
            }

            // Process included panels at file level for panel switches 
            List<XmlNode> removeChildNodes = new List<XmlNode>();
            // Nodes are collected first and changed after the loop, because removing children of
            // the vessel element while enumerating its live ChildNodes would disturb that
            // enumeration.
            List<XmlNode> updateChildNodes = new List<XmlNode>();

            if (vesselNode != null)
            foreach (XmlNode child in vesselNode.ChildNodes)
            {
                if (child.Name.EndsWith("Panel"))
                {
                    string guidPanel = GetAttributeValue(child.Attributes, "ocx:GUIDRef");
                    if (guidPanel == null)
                    {
                        guidPanel = GetAttributeValue(child.Attributes, "id");
                    }


                    // Panels outside the dictionary are removed. Panels inside it but not selected
                    // by name are kept and emptied. Vessel children that are not panels are never
                    // touched.
                    if (!dictGuidRef_PanelNode.ContainsKey(guidPanel))
                    {
                        removeChildNodes.Add(child);
                    }
                    else
                    {
                        if (guidListRef_Panels.Contains(guidPanel) == false)
                        {
                            // Not selected -> remove plates and bracket
                            updateChildNodes.Add(child);
                        }

                    }
                }
            }

            // remove vessel panels
            foreach (XmlNode child in removeChildNodes)
            {
                vesselNode.RemoveChild(child);
            }

            // Strip remaining panels
            foreach (XmlNode child in updateChildNodes)
            {
                // Stripping follows the include switches of this dialog.
                StripPanelNode(child);
            }

            // XmlDocument.Save overwrites a file that already has the same name.
            string newFileNamePath = GetFileNameFromRefPanels(sourcePath, processIncludedString);
            _doc.Save(newFileNamePath);
        }

        /// <summary>
        /// Empties the matching containers but keeps the container elements themselves. The
        /// children are first copied into a list, because removing from the live ChildNodes list
        /// while enumerating it would skip nodes. Containers are looked up among the panel's direct
        /// children by name suffix.
        /// </summary>
        private void StripPanelNode(XmlNode child)
        {
            // Process included panels at panel level for panel switches
            if (IncludePlates == false)
            {
                // With plates off, both ComposedOf and SplitBy are emptied, so brackets go too,
                // whatever IncludeBrackets says.
                var plateContainer = FindChildNode(child.ChildNodes, "ComposedOf");
                if (plateContainer != null)
                {
                    var childNodes = new List<XmlNode>();
                    foreach (var node in plateContainer.ChildNodes)
                    {
                        childNodes.Add((XmlNode)node);
                    }
                    foreach (var node in childNodes)
                    {
                        plateContainer.RemoveChild(node);
                    }
                }
                var bracketContainer = FindChildNode(child.ChildNodes, "SplitBy");
                if (bracketContainer != null)
                {
                    var childNodes = new List<XmlNode>();
                    foreach (var node in bracketContainer.ChildNodes)
                    {
                        childNodes.Add((XmlNode)node);
                    }
                    foreach (var node in childNodes)
                    {
                        bracketContainer.RemoveChild(node);
                    }
                }
            }
            if (IncludeStiffeners == false)
            {
                var stiffenerContainer = FindChildNode(child.ChildNodes, "StiffenedBy");
                if (stiffenerContainer != null)
                {
                    var childNodes = new List<XmlNode>();
                    foreach (var node in stiffenerContainer.ChildNodes)
                    {
                        childNodes.Add((XmlNode)node);
                    }
                    foreach (var node in childNodes)
                    {
                        stiffenerContainer.RemoveChild(node);
                    }
                }
            }
            if (IncludeCutouts == false)
            {
                var cutoutContainer = FindChildNode(child.ChildNodes, "CutBy");
                if (cutoutContainer != null)
                {
                    var childNodes = new List<XmlNode>();
                    foreach (var node in cutoutContainer.ChildNodes)
                    {
                        childNodes.Add((XmlNode)node);
                    }
                    foreach (var node in childNodes)
                    {
                        cutoutContainer.RemoveChild(node);
                    }
                }
            }
        }

        /// <summary>
        /// Joins "Strip" with at most the first five reference names: the count check breaks after
        /// the fifth append. Then every character that is not a letter or digit is replaced by an
        /// underscore. For example, references "P 1" and "Deck-2" give "Strip_P_1_Deck_2", with the
        /// source file's extension, in the source file's directory.
        /// </summary>
        private string GetFileNameFromRefPanels(string sourcePath, List<IExternalReference> processIncludedString)
        {
            // Create name
            StringBuilder newFileName = new StringBuilder();
            newFileName.Append("Strip");
            int count = 0;
            foreach (IExternalReference pan in processIncludedString)
            {
                newFileName.Append("_" + pan.Name);
                count++;
                if (count > 4)
                {
                    break;
                }
            }

            // Clean string for invalid characters
            string cleanNewFileName = newFileName.ToString();
            // Remove followed by Insert keeps the string length the same, so the index stays valid
            // throughout the loop.
            for (int i = 0; i < cleanNewFileName.Length; i++)
            {
                if (!Char.IsLetterOrDigit(cleanNewFileName[i]))
                {
                    // Replace
                    cleanNewFileName = cleanNewFileName.Remove(i, 1);
                    cleanNewFileName = cleanNewFileName.Insert(i, "_");
                }
            }


            // Find path
            var fileDir = Path.GetDirectoryName(sourcePath);
            var ext = Path.GetExtension(sourcePath);
            var fileName = cleanNewFileName + ext;
            var filePath = Path.Combine(fileDir, fileName);
            return filePath;
        }

        /// <summary>
        /// Adds a null placeholder for each panel named in the node's LimitedBy element that is not
        /// already a key; existing entries, resolved or not, stay as they are.
        /// </summary>
        private static void ReadPanelNode(Dictionary<string, XmlNode> dictGuidRef_PanelNode, XmlNode node)
        {
            var nodeLimitedBy = FindChildNode(node.ChildNodes, "ocx:LimitedBy");
            // Returns when the panel has no direct child ending in ocx:LimitedBy.
            if (nodeLimitedBy?.ChildNodes == null) return;
            foreach (XmlNode child in nodeLimitedBy.ChildNodes)
            {
                // Process limitations to panels
                if (child.Name.EndsWith("ItemPtr") &&
                    GetAttributeValue(child.Attributes, "ocx:refType").EndsWith("ocx:Panel"))
                {
                    // An ItemPtr without an ocx:refType attribute makes the check above call
                    // EndsWith on null and throw. Empty keys are skipped below.
                    string guidRef = GetAttributeValue(child.Attributes, "ocx:GUIDRef");
                    if (guidRef == null)
                    {
                        guidRef = GetAttributeValue(child.Attributes, "id");
                    }

                    if (!string.IsNullOrEmpty(guidRef) && !dictGuidRef_PanelNode.ContainsKey(guidRef))
                    {
                        dictGuidRef_PanelNode.Add(guidRef, null);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the static <see cref="ImportOptions"/> model based on the current state of this view model.
        /// </summary>
        /// <remarks>
        /// This method resets all import-related statistics (pre- and post-import counters)
        /// and configures all relevant fields in <see cref="ImportOptions"/> according to the 
        /// values set in the checkbox overview for the OCX import task.
        /// 
        /// <br/>This includes paths, model options, visual flags, and legacy filtering constraints.
        /// </remarks>
        public void UpdateImportOptions()
        {
            // IsImporting is set here and not reset anywhere in this class.
            ImportOptions.IsImporting = true;

            #region Reset counters

            // All pre- and post-import counters go back to zero, so each import starts counting
            // afresh.
            ImportOptions.ProgressCurrentCount = 0;

            ImportOptions.PreCountPanel = 0;
            ImportOptions.PreCountPlate = 0;
            ImportOptions.PreCountBracket = 0;
            ImportOptions.PreCountStiffener = 0;
            ImportOptions.PreCountFlange = 0;
            ImportOptions.PreCountSurface = 0;
            ImportOptions.PreCountCutOut = 0;
            ImportOptions.PreCountCompartment = 0;

            ImportOptions.PostCountPanel = 0;
            ImportOptions.PostCountPlate = 0;
            ImportOptions.PostCountBracket = 0;
            ImportOptions.PostCountStiffener = 0;
            ImportOptions.PostCountFlange = 0;
            ImportOptions.PostCountSurface = 0;
            ImportOptions.PostCountCutOut = 0;
            ImportOptions.PostCountCompartment = 0;
            #endregion

            #region Apply options from the checkbox table
            // Always false here: this dialog never merges into an existing model.
            ImportOptions.MergeWithExistingModel = false;
            // GetValueOrDefault turns an undetermined check state into false, except for the 3D
            // model node, where it turns into true.
            ImportOptions.IncludeGeneralShipData = Children[0].Children.Find(x => x.Name == "General ship data").IsChecked.GetValueOrDefault();
            ImportOptions.IncludeFrameTable = Children[0].Children.Find(x => x.Name == "Frame table").IsChecked.GetValueOrDefault();
            ImportOptions.IncludeYZGrid = Children[0].Children.Find(x => x.Name == "Y/Z grid").IsChecked.GetValueOrDefault();
            ImportOptions.IncludeMainStructuralArrangement = Children[0].Children.Find(x => x.Name == "Main structural arrangement").IsChecked.GetValueOrDefault();
            ImportOptions.IncludeCompartmentModel = Children.Find(x => x.Name == "Compartments and loads").IsChecked.GetValueOrDefault();
            ImportOptions.IncludeStructuralModel = Children.Find(x => x.Name == "3D model").IsChecked.GetValueOrDefault(true); // default value is true - mostly for singe structural objects import

            ImportOptions.IncludePlates = IncludePlates;
            ImportOptions.IncludeStiffeners = IncludeStiffeners;
            ImportOptions.IncludeCutouts = IncludeCutouts;
            ImportOptions.IncludeBrackets = IncludeBrackets;
            ImportOptions.IncludeLugsSmallPlatesEtc = IncludeLugsSmallPlates;

            ImportOptions.ValidationTolerance = ValidationTolerance;

            // Only the aft sentinel decides. Setting just a forward frame leaves IncludeRegionOnly
            // false, while setting just an aft frame of 12500 gives a region from 12.5 to
            // Double.MaxValue/1000.
            if (_aftPos > Double.MinValue)
                ImportOptions.IncludeRegionOnly = true;
            else
                ImportOptions.IncludeRegionOnly = false;

            // Converted by dividing by 1000, as for the tooltips. Unset positions pass the
            // sentinels through divided as well.
            ImportOptions.RegionStartInM = _aftPos / 1000;
            ImportOptions.RegionEndInM = _fwdPos / 1000;

            ImportOptions.IncludeSB = IncludeSB;
            ImportOptions.IncludePort = IncludePort;

            ImportOptions.ExcludeShell = ExcludeShell;
            ImportOptions.ExcludeDeckStructures = ExcludeDeckStructures;
            ImportOptions.ExcludeTransStructures = ExcludeTransverseStructures;
            ImportOptions.ExcludeLongStructures = ExcludeLongitudinalStructures;
            ImportOptions.ExcludeUndefinedStructures = ExcludeUndefinedStructures;

            // Inverted: replacing stiffener limits by the outer contour means not using the
            // stiffener limit.
            ImportOptions.UseStiffenerLimit = !ReplaceStiffenerLimitsByOuterContour;
            ImportOptions.UseOuterContourForSmallPanels = UseOuterContourForSmallPanels;
            ImportOptions.UseOuterContourForSmallPlating = UseOuterContourForSmallPlating;
            ImportOptions.PanelAreaThreshold = PanelAreaThreshold;


            // Names, ids and GUIDs are joined into one list, in that order, and each reference
            // sets only its own field. For example, names "A; B" and GUID text "xyz" give three
            // references: Name A, Name B, and Guid.Empty, because "xyz" does not parse.
            ImportOptions.IncludedPanels = ProcessIncludedString(IncludedPanelNames,
                    (s) => new GALDALOR.Commons.Plugin.Service.Model.ExternalReference { Name = s })
                .Concat(
                    ProcessIncludedString(IncludedPanelIds,
                        (s) => new GALDALOR.Commons.Plugin.Service.Model.ExternalReference { ID = s }))
                .Concat(
                    ProcessIncludedString(IncludedPanelGuids,
                        (s) => new GALDALOR.Commons.Plugin.Service.Model.ExternalReference
                        {
                            GuidID = Guid.TryParse(s, out var res) ? res : Guid.Empty
                        })).ToList();

            // Only a non-empty name list writes the stripped copy, and SaveOcxForUnitTest matches
            // panels by name alone. This needs the document scanned from SourcePath to still be
            // loaded.
            if (IncludedPanelNames != null && IncludedPanelNames.Length > 0)
            {
                SaveOcxForUnitTest(SourcePath, ImportOptions.IncludedPanels);
            }

            ImportOptions.DisplayLimits = DisplayLimits;
            ImportOptions.DisplayOuterContours = DisplayOuterContours;
            ImportOptions.DisplaySeams = DisplaySeams;
            ImportOptions.DisplayFaceBoundaryCurves = DisplayFaceBoundaryCurves;
            ImportOptions.DisplayFaceEdges = DisplayFaceEdges;

            ImportOptions.GenerateSiInput = GenerateSiInput;
            ImportOptions.SiInputFilePath = SiInputFilePath;

            #endregion
        }

        /// <summary>
        /// Splits on semicolons and trims each piece, but keeps empty pieces, so "A;;B" gives three
        /// references, one of them named "". Null, empty or whitespace-only input gives an empty
        /// list.
        /// </summary>
        private static IEnumerable<IExternalReference> ProcessIncludedString(string @string, Func<string, GALDALOR.Commons.Plugin.Service.Model.ExternalReference> setter)
        {
            return !String.IsNullOrWhiteSpace(@string)
                ? @string.Split(';').Select(x => setter(x.Trim())).Cast<IExternalReference>()
                : new List<IExternalReference>();
        }

        /// <summary>
        /// Pre-order search: each node is tested before its descendants, and a whole subtree is
        /// searched before the next sibling. Names are matched by suffix, so "ocx:Vessel" also
        /// matches any element whose name ends that way. Returns null when nothing matches.
        /// </summary>
        private static XmlNode FindNodeDepthFirst(XmlNodeList list, string nodeName)
        {
            if (list.Count > 0)
            {
                foreach (XmlNode node in list)
                {
                    if (node.Name.EndsWith(nodeName))
                    {
                        return node;
                    }

                    if (node.HasChildNodes)
                    {
                        var pNode = FindNodeDepthFirst(node.ChildNodes, nodeName);
                        if (pNode != null)
                        {
                            return pNode;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Looks only at the direct children, returning the first one whose name ends with the
        /// given text, or null.
        /// </summary>
        private static XmlNode FindChildNode(XmlNodeList list, string nodeName)
        {
            if (list.Count > 0)
            {
                foreach (XmlNode node in list)
                {
                    if (node.Name.EndsWith(nodeName))
                    {
                        return node;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the value of the first attribute whose name ends with the given text, so "id"
        /// matches any attribute name ending in id. The collection must not be null, because Count
        /// is read first.
        /// </summary>
        private static string GetAttributeValue(XmlAttributeCollection list, string attributeName)
        {
            if (list.Count > 0)
            {
                foreach (XmlAttribute attribute in list)
                {
                    if (attribute.Name.EndsWith(attributeName))
                    {
                        return attribute.Value;
                    }
                }
            }
            return null;

        }

        /// <summary>
        /// The attribute name is matched by suffix and the value exactly, and the first node in
        /// document order wins.
        /// </summary>
        private static XmlNode FindChilNodeWithAttributeValue(XmlNodeList list, string attributeName, string attributeValue)
        {
            if (list.Count > 0)
            {
                foreach (XmlNode node in list)
                {
                    // Nodes without an attribute collection, such as whitespace, are skipped.
                    if (node.Attributes != null)
                    {
                        foreach (XmlAttribute attribute in node.Attributes)
                        {
                            if (attribute.Name.EndsWith(attributeName) && attribute.Value == attributeValue)
                            {
                                return node;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Counts direct-child elements whose names end in Panel, Plate or Bracket, tested in that
        /// order. For panels, it also counts plates under ComposedOf and stiffeners under
        /// StiffenedBy. Surfaces are added through ReadGeometry. Example: one panel whose
        /// UnboundedGeometry holds a Plane3D and whose ComposedOf holds two plates gives one panel,
        /// one surface and two panel plates.
        /// </summary>
        private static void FindChildCountPanelsPlates(XmlNodeList list, out int nPanels, out int nPlates, out int nBrackets,
            out int numRefSurf, out int nPanelPlates, out int nStiffeners)
        {
            nPanels = 0;
            nPlates = 0;
            numRefSurf = 0;
            nPanelPlates = 0;
            nStiffeners = 0;
            nBrackets = 0;

            if (list.Count > 0)
            {
                foreach (XmlNode node in list)
                {
                    // element node
                    if (node.Name.EndsWith("Panel"))
                    {
                        nPanels++;

                        // unbounded geometry
                        var unboundedgeometry = FindChildNode(node.ChildNodes, "UnboundedGeometry")?.ChildNodes;
                        ReadGeometry(unboundedgeometry, ref numRefSurf);

                        // panel plate
                        var panelPlateNode = FindChildNode(node.ChildNodes, "ComposedOf");

                        if (panelPlateNode != null)
                        {
                            foreach (var child in panelPlateNode.ChildNodes)
                            {
                                // element node
                                if (((XmlNode)child).Name.EndsWith("Plate"))
                                {
                                    nPanelPlates++;
                                }
                            }
                        }

                        // stiffeners
                        var stiffenerNode = FindChildNode(node.ChildNodes, "StiffenedBy");

                        if (stiffenerNode != null)
                        {
                            foreach (var child in stiffenerNode.ChildNodes)
                            {
                                // element node
                                if (((XmlNode)child).Name.EndsWith("Stiffener"))
                                {
                                    nStiffeners++;
                                }
                            }
                        }
                    }
                    // element node
                    else if (node.Name.EndsWith("Plate"))
                    {
                        nPlates++;

                        var unboundedgeometry = FindChildNode(node.ChildNodes, "UnboundedGeometry")?.ChildNodes;
                        ReadGeometry(unboundedgeometry, ref numRefSurf);
                    }
                    // element node
                    else if (node.Name.EndsWith("Bracket"))
                    {
                        nBrackets++;

                        var unboundedgeometry = FindChildNode(node.ChildNodes, "UnboundedGeometry")?.ChildNodes;
                        ReadGeometry(unboundedgeometry, ref numRefSurf);
                    }
                    else if (node.Name.EndsWith("ReferenceSurfaces"))
                    {
                        // A ReferenceSurfaces element adds the surfaces among its own children
                        // directly.
                        ReadGeometry(node.ChildNodes, ref numRefSurf);
                    }
                }
            }
        }

        /// <summary>
        /// Adds one for each direct child whose name ends in one of the five surface kinds.
        /// SurfaceCollection elements are recursed into instead of being counted, and a null list
        /// adds nothing.
        /// </summary>
        private static void ReadGeometry(XmlNodeList list, ref int numRefSurf)
        {
            if (list == null) return;
            foreach (XmlNode child in list)
            {
                // element node
                if (child.Name.EndsWith("SurfaceRef"))
                {
                    numRefSurf++;
                }
                // element node
                else if (child.Name.EndsWith("Plane3D"))
                {
                    numRefSurf++;
                }
                // element node
                else if (child.Name.EndsWith("NURBSSurface"))
                {
                    numRefSurf++;
                }
                // element node
                else if (child.Name.EndsWith("Cylinder3D"))
                {
                    numRefSurf++;
                }
                // element node
                else if (child.Name.EndsWith("GridRef"))
                {
                    numRefSurf++;
                }
                else if (child.Name.EndsWith("SurfaceCollection"))
                {
                    ReadGeometry(child.ChildNodes, ref numRefSurf);
                }
            }

        }
        /// <summary>
        /// Adds a child browser node to the collection of importable XML nodes, mapping specific node types to their respective tool configurations.
        /// </summary>
        /// <param name="childNode">The browser node to be added as a child, representing an importable XML structure.</param>
        public void AddChild(BrowserNode childNode)
        {
            // At the moment we ignore cross sections, longitudinal strength and geometry
            if (childNode.Category == "CrossSections" ||
                childNode.Category == "GeneralCrossSections" ||
                childNode.Category == "TransverseBulkheads" ||
                childNode.Category == "Analyses;Rudder;Window;Rules;DrawingCheck" ||
                childNode.Category == "Geometry" ||
                childNode.Category == "LongitudinalStrength")
            {
                // The whole category string is compared exactly. Skipped categories return before
                // any node is created, so they never appear in Children or _toolMap.
                return;
            }

            var newChild = new ImportDataTreeNodeViewModel(childNode, null);

            // Nodes shown with a filtration option
            if (childNode.Category == "ShipData")
            {
                // The ship data group and its four known children start disabled and unchecked;
                // ScanOcxXML enables them once a file contains the matching elements. Only
                // children found by these exact names are registered.
                newChild.IsEnabled = false;

                var vesselDataNode = newChild.Children.Find(x => x.Name == "General ship data");
                if (vesselDataNode != null)
                {
                    vesselDataNode.IsChecked = false;
                    vesselDataNode.IsEnabled = false;
                    _toolMap.Add(vesselDataNode, EnumToolType.GeneralShipData);
                }

                var frameTableNode = newChild.Children.Find(x => x.Name == "Frame table");
                if (frameTableNode != null)
                {
                    frameTableNode.IsChecked = false;
                    frameTableNode.IsEnabled = false;
                    _toolMap.Add(frameTableNode, EnumToolType.FrameTable);
                }

                var gridNode = newChild.Children.Find(x => x.Name == "Y/Z grid");
                if (gridNode != null)
                {
                    gridNode.IsChecked = false;
                    gridNode.IsEnabled = false;
                    _toolMap.Add(gridNode, EnumToolType.YZGrid);
                }

                var mainArrangementNode = newChild.Children.Find(x => x.Name == "Main structural arrangement");
                if (mainArrangementNode != null)
                {
                    mainArrangementNode.IsEnabled = false;
                    mainArrangementNode.IsChecked = false;
                    _toolMap.Add(mainArrangementNode, EnumToolType.MainStructuralArrangement);
                }
            }
            else if (childNode.Category == "Libraries")
            {
                // The library entries are checked but disabled, so they stay included and the user
                // cannot change them.
                newChild.IsEnabled = false;

                var childMaterials = newChild.Children.Find(x => x.Name == "Materials");
                if (childMaterials != null)
                {
                    childMaterials.IsEnabled = false;
                    childMaterials.IsChecked = true;
                    _toolMap.Add(childMaterials, EnumToolType.Materials);
                }

                var childProfiles = newChild.Children.Find(x => x.Name == "Profiles");
                if (childProfiles != null)
                {
                    childProfiles.IsEnabled = false;
                    childProfiles.IsChecked = true;
                }

                var childEndConnections = newChild.Children.Find(x => x.Name == "End connections");
                if (childEndConnections != null)
                {
                    childEndConnections.IsEnabled = false;
                    childEndConnections.IsChecked = true;
                    _toolMap.Add(childEndConnections, EnumToolType.EndConnections);
                }

                var childShearConnections = newChild.Children.Find(x => x.Name == "Shear connections");
                if (childShearConnections != null)
                {
                    childShearConnections.IsEnabled = false;
                    childShearConnections.IsChecked = true;
                    _toolMap.Add(childShearConnections, EnumToolType.ShearConnections);
                }
            }
            else if (childNode.Category == "Scantlings")
            {
                // Scantlings is checked and locked; selecting it shows the panel filter.
                newChild.IsEnabled = false;
                newChild.IsChecked = true;
                _toolMap.Add(newChild, EnumToolType.Scantlings);
            }
            else if (childNode.Category == "CompartmentsAndLoads")
            {
                // Starts unchecked and disabled, like the ship data nodes.
                newChild.IsEnabled = false;
                newChild.IsChecked = false;
                _toolMap.Add(newChild, EnumToolType.CompartmentsAndLoads);
            }

            // Every node that was not skipped is appended, and the first one appended becomes
            // Children[0], which the scanning and option code treat as the ship data node.
            Children.Add(newChild);
        }
        #endregion
    }
}
