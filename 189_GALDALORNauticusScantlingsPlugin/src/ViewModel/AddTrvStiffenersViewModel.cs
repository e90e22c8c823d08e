/*
 * Backs the form and click tool for adding transverse stiffeners. SetSelection takes two picks in
 * turn, a stiffener, a node or a plain point, and keeps a two-step state across calls. When the
 * second pick lies on another panel and a node is involved, it tries to move the points onto one
 * shared panel through node slaves or snap panels. After each pick, the chosen figures go to the
 * graphic behavior and the bindings are refreshed. In Add mode, once Validate passes, the command
 * object creates the stiffener and the state is cleared for the next pair, while the remaining
 * properties hold ice, polar, purpose and bracket options read from the current ship data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;
using GALDALOR.Nauticus.HullGeometry.Figures;
using GALDALOR.Obrezo.HullGeometry.Figures;
using DynamicGeometry;
using QuantityTypes;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Service;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    using GALDALOR.Nauticus.ShipData.Plugin.Model;

    public class AddTrvStiffenersViewModel :Observable
    {
        /// <summary>
        /// _firstSet and _secondSet form the pick state. After a first pick only _firstSet is true,
        /// after a second pick only _secondSet is true, and Clear resets both.
        /// </summary>
        private bool _firstSet;
        private bool _secondSet;
        /// <summary>
        /// Passed to Commands.ValidateSpacing each time a new spacing expression is entered.
        /// </summary>
        public ICrossSectionPart CsPart;
        /// <summary>
        /// Set only when an expression passes validation, so it keeps the last accepted text.
        /// </summary>
        public string LastSpacing;
        /// <summary>
        /// Passed by ref to ValidateSpacing, which may change it; this class only sets it to zero
        /// at construction.
        /// </summary>
        private int _lastAcceptedNoOfStiffeners;
        private readonly Commands _scantlingsCommands;
        private bool _iceFrame;
        private double _iceBoundaryCondition;
        private bool _polarIceFrameEndBracket;
        private int _polarLoadDistribStringer;
        private double _polarSupportFixity;
        private int _webOrientation;
        private StiffenerPurpose _purpose;
        private bool _inForemostCargoHold;
        private bool _immediatelyAbaftCollBhd;
        private bool _bucklingStiffener;

        public ViewModelMode Mode { get; set; }
        public GlobalParameterEditor SpacingEditor { get; set; }
        public AddTrvStiffenerBehavior TrvStiffenersGraphicConnection { get; set; }
        public ClickPointData Point1 { get; }
        public ClickPointData Point2 { get; }
        public LengthParameter Spacing { get; }
        /// <summary>
        /// The text is parsed into a separate LengthParameter first, so a rejected expression
        /// leaves Spacing and LastSpacing unchanged. Both are updated only after ValidateSpacing
        /// returns true.
        /// </summary>
        public string SpacingExpression
        {
            get { return Spacing.Expression; }
            set
            {
                var spacing = new LengthParameter(value);
                if (!Commands.ValidateSpacing(spacing.ValueInMeter, CsPart, ref _lastAcceptedNoOfStiffeners))
                    return;
                LastSpacing = value;
                Spacing.Expression = value;
            }
        }

        public string Point1Description { get { return Point1.GetDescription(); } }
        public string Point2Description { get { return Point2.GetDescription(); } }

        /// <summary>
        /// Builds a new point in metres from the three coordinate parameters on every read, so it
        /// always follows the latest expressions.
        /// </summary>
        public Point3D Point3D1
        {
            get { return new Point3D(Point1.X.ValueInMeter, Point1.Y.ValueInMeter, Point1.Z.ValueInMeter); }
        }

        public Point3D Point3D2
        {
            get { return new Point3D(Point2.X.ValueInMeter, Point2.Y.ValueInMeter, Point2.Z.ValueInMeter); }
        }

        public Panel Panel { get; set; }

        /// <summary>
        /// The keys 0 and 1 are the int values stored in WebOrientation.
        /// </summary>
        public List<KeyValuePair<int, string>> WebDirections { get; } = new List<KeyValuePair<int, string>>()
        {
            new KeyValuePair<int, string>(0, "Back/inside"),
            new KeyValuePair<int, string>(1, "Front/outside")
        };

        public List<KeyValuePair<StiffenerPurpose, string>> Purposes { get; } = new List<KeyValuePair<StiffenerPurpose, string>>()
        {
            new KeyValuePair<StiffenerPurpose, string>(StiffenerPurpose.Stiffener, "Transverse stiffener"),
            new KeyValuePair<StiffenerPurpose, string>(StiffenerPurpose.Floor, "Floor / deep girder")
        };

        private int _material = -1;

        /// <summary>
        /// The keys 0 to 2 are the values bound to NumberOfTrippingBrackets.
        /// </summary>
        public List<KeyValuePair<int, string>> NumberOfTrippingBracketsList { get; } = new List<KeyValuePair<int, string>>
        {
            new KeyValuePair<int, string>(0, "0"),
            new KeyValuePair<int, string>(1, "1"),
            new KeyValuePair<int, string>(2, "2")
        };

        /// <summary>
        /// The ice and polar defaults take element 0 of their lists, so those lists must not be
        /// empty. Purpose is set through its property, which also raises the DimensionsEnabled
        /// notification. Alpha starts at 90 and FrameDistFromCollBhd at 1.
        /// </summary>
        public AddTrvStiffenersViewModel(Commands scantlingsCommands)
        {
            _scantlingsCommands = scantlingsCommands;
            _firstSet = false;
            _secondSet = false;
            Panel = null;
            Point1 = new ClickPointData();
            Point2 = new ClickPointData();
            Spacing = new LengthParameter();
            Purpose = StiffenerPurpose.Stiffener;
            IceBoundaryCondition = IceBoundaryConditions[0].Value;
            PolarLoadDistribStringer = PolarLoadDistribStringerItems[0].Key;
            PolarSupportFixity = PolarSupportFixityItems[0].Value;
            FrameDistFromCollBhd = 1;
            CsPart = null;
            LastSpacing = "";
            Alpha = 90;
            _lastAcceptedNoOfStiffeners = 0;
        }

        /// <summary>
        /// Handles one pick. The panel comes from the hit stiffener, otherwise from the hit node's
        /// parent mapped to a scantlings panel. With neither, nothing is stored and the caller is
        /// told to ask for a first point. Example: first pick on a stiffener of panel A, second on
        /// a node of panel B; Point1 is a Stiffener click and the node is not null, so
        /// ResolvePoints runs its stiffener branch.
        /// </summary>
        public InputState SetSelection(IFigure grPanel, GrStiffener2D grStiffener, GrUVNode grNode, string x, string y, string z)
        {
            Stiffener currentSelectedStiffener = GetStiffenerFromSelection(grStiffener);
            UVNode currentSelectedNode = GetUvNodeFromSelection(grNode);
            var currentSelectedPanel = GetSelectedPanel(null, currentSelectedStiffener, currentSelectedNode);
            if (currentSelectedPanel == null) return InputState.InputFirstPoint;

            // First pick: the panel and Point1 are stored and the highlight is updated, and the
            // caller is asked for the second point.
            if (!_firstSet)
            {
                Panel = currentSelectedPanel;

                SetPoint(Point1, currentSelectedStiffener, currentSelectedNode, null, x, y, z);
                _firstSet = true;
                _secondSet = false;

                ChooseFigure(Point1, grStiffener, grNode);
                UpdateGraphics();
                UpdateView();
                return InputState.InputSecondPoint;
            }

            if (_firstSet && ! _secondSet)
            {
                SetPoint(Point2, currentSelectedStiffener, currentSelectedNode, null, x, y, z);
                // Points are reconciled only when a node takes part. With two stiffener picks on
                // different panels, nothing is adjusted here.
                if (currentSelectedPanel != Panel)
                {
                    if (Point1.ClickPointType == ClickType.Node || currentSelectedNode != null)
                    {
                        ResolvePoints(currentSelectedStiffener, currentSelectedNode);
                    }
                }
            }

            // Reached after the second pick. Clearing _firstSet makes the following call start a
            // new pair.
            _secondSet = true;
            _firstSet = false;

            ChooseFigure(Point2, grStiffener, grNode);
            UpdateGraphics();
            UpdateView();

            // A stiffener is created right away only in Add mode. In other modes the points stay
            // selected and the caller stays in the second-point state.
            if (Validate() && Mode == ViewModelMode.Add)
            {
                _scantlingsCommands.NewTrvStiffener();
                // Clear runs after NewTrvStiffener returns, so the points and panel are still set
                // while that command runs.
                Clear();
                UpdateGraphics();
                UpdateView();
                return InputState.InputFirstPoint;
            }
            return InputState.InputSecondPoint;
        }

        /// <summary>
        /// The list holds zero to two figures, depending on which points have a current selection.
        /// TrvStiffenersGraphicConnection must be assigned before the first pick, because it is
        /// dereferenced without a check.
        /// </summary>
        public void UpdateGraphics()
        {
            var lstActiveFigures = new List<IFigure>();
            if (Point1.CurrentSelection != null)
            {
                lstActiveFigures.Add(Point1.CurrentSelection);
            }
            if (Point2.CurrentSelection != null)
            {
                lstActiveFigures.Add(Point2.CurrentSelection);
            }
            TrvStiffenersGraphicConnection.UpdateGraphicSelection(lstActiveFigures);
        }

        /// <summary>
        /// Point, Panel and Undefined clicks have no figure to highlight, so the selection is
        /// cleared for them.
        /// </summary>
        private static void ChooseFigure(ClickPointData point, GrStiffener2D grStiffener, GrUVNode grNode)
        {
            switch (point.ClickPointType)
            {
                case ClickType.Node:
                    point.CurrentSelection = grNode;
                    break;
                case ClickType.Stiffener:
                    point.CurrentSelection = grStiffener;
                    break;
                default:
                    point.CurrentSelection = null;
                    break;
            }
        }

        /// <summary>
        /// Runs only when the second pick is on a different panel. If Point1 is a stiffener, Point2
        /// must be moved onto that stiffener's panel, or Point2 is cleared so Validate fails. If
        /// Point1 is a node, a second node makes both nodes switch to equivalents on a common
        /// panel, and a second stiffener moves Point1 onto that stiffener's panel.
        /// </summary>
        private void ResolvePoints(Stiffener currentSelectedStiffener, UVNode currentSelectedNode)
        {
            if (Point1.ClickPointType == ClickType.Stiffener)
            {
                if (UpdatePoint(Point2, Point1.ClickPointStiffener))
                {
                    Panel = Point1.ClickPointStiffener?.Panel;
                }
                else
                {
                    Point2.Clear();
                }
            }
            else if (Point1.ClickPointType == ClickType.Node)
            {
                if (currentSelectedNode != null)
                {
                    Panel commonPanel;
                    UVNode newNode1;
                    UVNode newNode2;
                    if (LookForCommonPanel(Point1.ClickPointNode, currentSelectedNode, out commonPanel, out newNode1, out newNode2))
                    {
                        // The matched node may have been found only through its snap panel, so its
                        // own parent can map to a different scantlings panel. In that case the
                        // point becomes a Panel click on the node's parent surface instead of a
                        // node click.
                        if (newNode1.ParentPanel3D.GetScantlingsPanel() != commonPanel)
                        {
                            Point1.ClickPointType = ClickType.Panel;
                            Point1.ClickPointPanel = newNode1.ParentPanel3D;
                            Point1.ClickPointNode = null;
                        }
                        else
                        {
                            Point1.ClickPointNode = newNode1;
                        }

                        if (newNode2.ParentPanel3D.GetScantlingsPanel() != commonPanel)
                        {
                            Point2.ClickPointType = ClickType.Panel;
                            Point2.ClickPointPanel = newNode2.ParentPanel3D;
                            Point2.ClickPointNode = null;
                        }
                        else
                        {
                            // Point2's type is set here but Point1's is not, because Point1 is
                            // already known to be a Node click in this branch.
                            Point2.ClickPointType = ClickType.Node;
                            Point2.ClickPointNode = newNode2;
                        }

                        Panel = commonPanel;
                    }
                    else
                    {
                        Point2.Clear();
                    }
                }
                // If Point1 cannot be moved onto the stiffener's panel, Point2 is cleared so the
                // pair cannot validate.
                if (currentSelectedStiffener != null)
                {
                    if (UpdatePoint(Point1, currentSelectedStiffener))
                    {
                        Panel = currentSelectedStiffener.Panel;
                    }
                    else
                    {
                        Point2.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Expands each node into a list of itself followed by its slaves or closest nodes, then
        /// finds the first surface shared by any pair. From each list it then takes the node that
        /// belongs to that surface. It returns true only when the shared surface maps to a
        /// scantlings panel; every out value stays null when either node is null.
        /// </summary>
        private static bool LookForCommonPanel(UVNode node1, UVNode node2, out Panel commonPanel, out UVNode newNode1, out UVNode newNode2)
        {
            commonPanel = null;
            newNode1 = null;
            newNode2 = null;

            if (node1 == null)
                return false;

            if (node2 == null)
                return false;

            var node1List = new List<UVNode> { node1 };
            node1List.AddRange(node1.GetSlavesOrClosestNodes());
            var node2List = new List<UVNode> { node2 };
            node2List.AddRange(node2.GetSlavesOrClosestNodes());

            var possibleCommonSurface = FindSharedSurface(node1List, node2List);
            if (possibleCommonSurface != null)
            {
                commonPanel = possibleCommonSurface.GetScantlingsPanel();
                newNode1 = GetCorrcectNode(node1List, possibleCommonSurface);
                newNode2 = GetCorrcectNode(node2List, possibleCommonSurface);
                return commonPanel != null;
            }

            return false;
        }

        /// <summary>
        /// Tries to place the point on the stiffener's panel and may change the point in place. A
        /// Stiffener point succeeds only if its stiffener is on the same panel. A Node point
        /// succeeds if its node is already there, or else by switching to a slave or closest node
        /// found on that panel. Any other click type, or a null reference, returns false without
        /// changes.
        /// </summary>
        private static bool UpdatePoint(ClickPointData point, Stiffener currentSelectedStiffener)
        {
            if (currentSelectedStiffener == null) return false;
            if (point.ClickPointType == ClickType.Stiffener && point.ClickPointStiffener == null) return false;
            if (point.ClickPointType == ClickType.Stiffener && point.ClickPointStiffener.Panel != currentSelectedStiffener.Panel) return false;

            if (point.ClickPointType == ClickType.Stiffener) return true;

            if (point.ClickPointType == ClickType.Node && point.ClickPointNode == null) return false;
            if (point.ClickPointType != ClickType.Node) return false;
            var panel = currentSelectedStiffener.Panel;
            if (point.ClickPointNode.ParentPanel3D.GetScantlingsPanel() == panel) return true;
            var possibleSlaves = new List<UVNode> { point.ClickPointNode };
            possibleSlaves.AddRange(point.ClickPointNode.GetSlavesOrClosestNodes());
            var newNode = GetCorrcectNode(possibleSlaves, panel);
            if (newNode != null)
            {
                // The substitute node may belong to the panel only through its snap panel. The
                // point then becomes a Panel click on the node's own parent surface.
                if (newNode.ParentPanel3D.GetScantlingsPanel() != panel)
                {
                    point.ClickPointType = ClickType.Panel;
                    point.ClickPointPanel = newNode.ParentPanel3D;
                    point.ClickPointNode = null;
                    return true;
                }                
                point.ClickPointType = ClickType.Node;
                point.ClickPointNode = newNode;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Prefers a node whose parent surface is the given surface and falls back to a node
        /// snapped onto it. FirstOrDefault keeps list order, so the original node, which is first
        /// in the list, wins a tie.
        /// </summary>
        private static UVNode GetCorrcectNode(List<UVNode> possibleNodes, SurfaceConceptBase surface)
        {
            var node = possibleNodes.FirstOrDefault(n => n.ParentPanel3D == surface);
            if (node == null)
                node = possibleNodes.FirstOrDefault(n => n.GetSnapPanel() == surface);
            return node;
        }

        /// <summary>
        /// Same precedence as the surface overload, but compares after mapping to a scantlings
        /// panel. The ?. is needed because a node may have no snap panel.
        /// </summary>
        private static UVNode GetCorrcectNode(List<UVNode> possibleNodes, Panel panel)
        {
            var node = possibleNodes.FirstOrDefault(n => n.ParentPanel3D.GetScantlingsPanel() == panel);
            if (node == null)
                node = possibleNodes.FirstOrDefault(n => n.GetSnapPanel()?.GetScantlingsPanel() == panel);
            return node;
        }

        /// <summary>
        /// Pairs are tried with nodes1 as the outer loop and the first hit is returned. For [a, a1]
        /// and [b, b1], the order is (a,b), (a,b1), (a1,b), (a1,b1), so the original nodes are
        /// matched before their slaves.
        /// </summary>
        private static SurfaceConceptBase FindSharedSurface(List<UVNode> nodes1, List<UVNode> nodes2)
        {
            foreach (var node1 in nodes1)
            {
                foreach (var node2 in nodes2)
                {
                    var sharedSurface = SharedSurface(node1, node2);
                    if (sharedSurface != null)
                        return sharedSurface;
                }
            }
            return null;
        }

        /// <summary>
        /// The tests run in a fixed order and the first match wins, so sharing a parent takes
        /// precedence over any snap relation. Returns null when none of the four tests match.
        /// </summary>
        private static SurfaceConceptBase SharedSurface(UVNode node1, UVNode node2)
        {
            if (node1.ParentPanel == node2.ParentPanel)
            {//if they have the same parent then they share surface
                return node1.ParentPanel3D;
            }

            var node1SnapPanel = node1.GetSnapPanel();
            if (node1SnapPanel != null && node1SnapPanel == node2.ParentPanel3D)
            {//node1 is on node2's parent
                return node2.ParentPanel3D;
            }

            var node2SnapPanel = node2.GetSnapPanel();
            if (node2SnapPanel != null && node2SnapPanel == node1.ParentPanel3D)
            {//node2 is on node1's parent
                return node1.ParentPanel3D;
            }

            if (node1SnapPanel != null && node1SnapPanel == node2SnapPanel)
            {//node1 and node2 are on the same surface
                return node1SnapPanel;
            }

            return null;
        }

        /// <summary>
        /// Only the spacing, the point descriptions and the panel are notified here. The option
        /// properties raise their own notifications in their setters.
        /// </summary>
        public void UpdateView()
        {
            RaisePropertyChanged("Spacing");
            RaisePropertyChanged("Point1Description");
            RaisePropertyChanged("Point2Description");
            RaisePropertyChanged("Panel");
        }

        /// <summary>
        /// Spacing and the option values are not reset, so they carry over to the next stiffener.
        /// </summary>
        public void Clear()
        {
            _firstSet = false;
            _secondSet = false;
            Panel = null;
            Point1.Clear();
            Point2.Clear();
        }

        /// <summary>
        /// Requires both points to have a type, a panel to be set, the two points to differ by
        /// ClickPointData.Equals, and the spacing to be strictly positive. For example, a spacing
        /// of 0, or a second click equal to the first, fails.
        /// </summary>
        public bool Validate()
        {
            return Point1.ClickPointType != ClickType.Undefined
                   && Point2.ClickPointType != ClickType.Undefined
                   && Panel != null
                   && !Point1.Equals(Point2)
                   && Spacing.ValueInMeter > 0;
        }

        /// <summary>
        /// Looks up the current workspace on every read, so the value follows the workspace. It is
        /// false when there is no service, no workspace or no ship data, and true when any of the
        /// three rule flags is set.
        /// </summary>
        public bool IsOBBEBEX
        {
            get
            {
                var workspace = ServiceContainer.Current.Resolve<IWorkspaceService>()?.CurrentWorkspace as PluginWorkspace;
                var shipData = workspace?.Children.OfType<ShipData>().FirstOrDefault();
                if (shipData != null)
                {
                    if (shipData.ApplicableRules.IsGalreTo || shipData.ApplicableRules.IsObbeBexOffshore ||
                        shipData.ApplicableRules.IsObbeBexHSLC)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Both the rule check and the ship type check must hold. It is false when no ship data is
        /// found.
        /// </summary>
        public bool IsCSRBulk
        {
            get
            {
                var workspace = ServiceContainer.Current.Resolve<IWorkspaceService>()?.CurrentWorkspace as PluginWorkspace;
                var shipData = workspace?.Children.OfType<ShipData>().FirstOrDefault();
                if (shipData == null) return false;
                return shipData.ApplicableRules.CsisShipData.IsCSR_H() && shipData.ApplicableRules.CsisShipData.IsBulkCarrier();
            }
        }

        /// <summary>
        /// Visible when the ice type ranks above None in enum order. Hidden keeps the element's
        /// layout space reserved, unlike Collapsed.
        /// </summary>
        public Visibility AnyIceVisibility
        {
            get
            {
                var workspace =
                    ServiceContainer.Current.Resolve<IWorkspaceService>()?.CurrentWorkspace as PluginWorkspace;
                var shipData = workspace?.Children.OfType<ShipData>().FirstOrDefault();
                if (shipData != null && shipData.ApplicableRules.Ice > GALDALOR.Nauticus.ShipData.Plugin.Model.Enums.IceType.None)
                {
                    return Visibility.Visible;
                }
                return Visibility.Hidden;
            }
        }

        /// <summary>
        /// Uses the same ice test as AnyIceVisibility and reads the workspace again on every call.
        /// </summary>
        public Visibility IceDockPanelVisibility
        {
            get
            {
                var workspace =
                    ServiceContainer.Current.Resolve<IWorkspaceService>()?.CurrentWorkspace as PluginWorkspace;
                var shipData = workspace?.Children.OfType<ShipData>().FirstOrDefault();
                if (shipData != null && shipData.ApplicableRules.Ice > GALDALOR.Nauticus.ShipData.Plugin.Model.Enums.IceType.None)
                {
                    return Visibility.Visible;
                }
                return Visibility.Hidden;
            }
        }

        public Visibility PolarDockPanelVisibility
        {
            get
            {
                var workspace =
                    ServiceContainer.Current.Resolve<IWorkspaceService>()?.CurrentWorkspace as PluginWorkspace;
                var shipData = workspace?.Children.OfType<ShipData>().FirstOrDefault();
                if (shipData != null && false /* the ship data's ice classes hold no polar class */)
                {
                    return Visibility.Visible;
                }
                return Visibility.Hidden;
            }
        }

        public bool IceFrame
        {
            get { return _iceFrame; }
            set
            {
                _iceFrame = value;
                RaisePropertyChanged("IceFrame");
            }
        }

        /// <summary>
        /// Exposes the shared list itself; the constructor reads its first element as the default.
        /// </summary>
        public List<ItemWithToolTip> IceBoundaryConditions => Utilities.IceBoundaryConditions;

        public double IceBoundaryCondition
        {
            get { return _iceBoundaryCondition; }
            set
            {
                _iceBoundaryCondition = value;
                RaisePropertyChanged("IceBoundaryCondition");
            }
        }

        public bool PolarIceFrameEndBracket
        {
            get { return _polarIceFrameEndBracket; }
            set
            {
                _polarIceFrameEndBracket = value; 
                RaisePropertyChanged("PolarIceFrameEndBracket");
            }
        }

        public List<KeyValuePair<int, string>> PolarLoadDistribStringerItems
            => Utilities.PolarLoadDistribStringer;

        public int PolarLoadDistribStringer
        {
            get { return _polarLoadDistribStringer; }
            set
            {
                _polarLoadDistribStringer = value;
                RaisePropertyChanged("PolarLoadDistribStringer");
            }
        }

        public string PolarLoadDistribStringerToolTip
        {
            get { return Utilities.PolarLoadDistribStringerToolTip; }
        }

        public List<ItemWithToolTip> PolarSupportFixityItems => Utilities.PolarSupportFixity;

        public double PolarSupportFixity
        {
            get { return _polarSupportFixity; }
            set
            {
                _polarSupportFixity = value;
                RaisePropertyChanged("PolarSupportFixity");
            }
        }

        /// <summary>
        /// DimensionsEnabled is derived from the purpose, so it is notified together with it.
        /// </summary>
        public StiffenerPurpose Purpose
        {
            get { return _purpose; }
            set
            {
                _purpose = value;
                RaisePropertyChanged("Purpose");
                RaisePropertyChanged("DimensionsEnabled");
            }
        }

        /// <summary>
        /// Only the plain stiffener purpose enables dimension input; Floor disables it.
        /// </summary>
        public bool DimensionsEnabled
        {
            get { return _purpose == StiffenerPurpose.Stiffener; }
        }

        public List<KeyValuePair<int, string>> CollisionBulkheads
        {
            get { return Utilities.CollisionBulkheadsList; }
        }

        public int WebOrientation
        {
            get { return _webOrientation; }
            set
            {
                _webOrientation = value;
                RaisePropertyChanged("WebOrientation");
            }
        }

        public int Material
        {
            get { return _material; }
            set
            {
                _material = value;
                RaisePropertyChanged("Material");
            }
        }

        public bool BucklingStiffener
        {
            get { return _bucklingStiffener; }
            set
            {
                _bucklingStiffener = value;
                RaisePropertyChanged("BucklingStiffener");
            }
        }

        public double Alpha { get; set; }
        public int NumberOfTrippingBrackets { get; set; }

        /// <summary>
        /// Setting this to false also forces ImmediatelyAbaftCollBhd to false and notifies that
        /// property. Setting it to true leaves that property as it was.
        /// </summary>
        public bool InForemostCargoHold
        {
            get { return _inForemostCargoHold; }
            set
            {
                _inForemostCargoHold = value;
                if (!value)
                {
                    ImmediatelyAbaftCollBhd = false;
                    RaisePropertyChanged("ImmediatelyAbaftCollBhd");
                }
            }
        }

        public bool ImmediatelyAbaftCollBhd
        {
            get { return _immediatelyAbaftCollBhd; }
            set
            {
                _immediatelyAbaftCollBhd = value;
            }
        }
        public int FrameDistFromCollBhd { get; set; }

        private static UVNode GetUvNodeFromSelection(GrUVNode grNode)
        {
            return grNode?.Node;
        }

        /// <summary>
        /// Unwraps two levels of stiffener; the result is null when grStiff is null.
        /// </summary>
        private static Stiffener GetStiffenerFromSelection(GrStiffener2D grStiff)
        {
            return grStiff?.Stiffener.Stiffener;
        }

        /// <summary>
        /// Uses the explicit panel first, then the stiffener's panel, then the node's parent mapped
        /// to a scantlings panel. It returns null when all three inputs are null.
        /// </summary>
        private static Panel GetSelectedPanel(Panel panel, Stiffener stiffener, UVNode node)
        {
            if (panel != null)
                return panel;
            if (stiffener != null)
                return stiffener.Panel;
            return node?.ParentPanel3D.GetScantlingsPanel();
        }

        /// <summary>
        /// The coordinates are always copied. The click type follows a fixed precedence: stiffener,
        /// node, panel, then plain Point. The other ClickPoint fields are not reset here, so values
        /// from an earlier pick can remain on the point.
        /// </summary>
        private static void SetPoint(ClickPointData pointData, Stiffener stiffener, UVNode node, SurfaceConceptBase intersectingPanel, string x, string y, string z)
        {
            pointData.X.Expression = x;
            pointData.Y.Expression = y;
            pointData.Z.Expression = z;

            if (stiffener != null)
            {
                pointData.ClickPointType = ClickType.Stiffener;
                pointData.ClickPointStiffener = stiffener;
            } else if (node != null)
            {
                pointData.ClickPointType = ClickType.Node;
                pointData.ClickPointNode = node;
            }
            else if (intersectingPanel != null)
            {
                pointData.ClickPointType = ClickType.Panel;
                pointData.ClickPointPanel = intersectingPanel;
            }
            else
            {
                pointData.ClickPointType = ClickType.Point;
            }
        }
    }
}
