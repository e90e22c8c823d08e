// Stand-in for Northwoods GoXam for WPF (Northwoods.GoWPF): the diagram control, its parts and the part manager. It keeps one
// Node per node data and one Link per link data of its model; it draws nothing itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using Northwoods.GoXam.Layout;
using Northwoods.GoXam.Model;
using Northwoods.GoXam.Tool;

namespace Northwoods.GoXam
{
    public enum NodeFigure
    {
        None, Rectangle, RoundedRectangle, Ellipse, Blank, Border, BoomBarrierDivingBarrier, ConditionalExecution, DataStorage,
        Decide, Decision, Display, FileBrowser, Foldercta, Indicator, Link, Location, Pen, TextCleanUp, WaitForModuleToFinish
    }

    public enum LinkRouting { Normal, Orthogonal, AvoidsNodes }

    public enum Arrowhead { None, Standard, Triangle }

    public enum NodePanelSizing { Auto, Fixed }

    /// <summary>
    /// A relative point of a rectangle: fractions of width and height.
    /// </summary>
    [TypeConverter(typeof(SpotConverter))]
    public struct Spot
    {
        public Spot(double x, double y) : this() { X = x; Y = y; }
        public Spot(double x, double y, double offsetX, double offsetY) : this(x, y) { OffsetX = offsetX; OffsetY = offsetY; }
        public double X { get; private set; }
        public double Y { get; private set; }
        public double OffsetX { get; private set; }
        public double OffsetY { get; private set; }
        public static readonly Spot Center = new Spot(0.5, 0.5);
        public static readonly Spot TopLeft = new Spot(0, 0);
        public static readonly Spot TopRight = new Spot(1, 0);
        public static readonly Spot BottomLeft = new Spot(0, 1);
        public static readonly Spot BottomRight = new Spot(1, 1);
        public static readonly Spot MiddleTop = new Spot(0.5, 0);
        public static readonly Spot MiddleBottom = new Spot(0.5, 1);
        public static readonly Spot MiddleLeft = new Spot(0, 0.5);
        public static readonly Spot MiddleRight = new Spot(1, 0.5);

        public Point PointInRect(Rect r) { return new Point(r.X + X * r.Width + OffsetX, r.Y + Y * r.Height + OffsetY); }
    }

    public class SpotConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) { return sourceType == typeof(string); }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            var field = typeof(Spot).GetField(((string)value).Trim());
            if (field == null) throw new FormatException("Unknown spot: " + value);
            return field.GetValue(null);
        }
    }

    /// <summary>
    /// Templates by category name; a missing category gives null.
    /// </summary>
    public class DataTemplateDictionary : Dictionary<object, DataTemplate>
    {
        /// <summary>
        /// The template given for a category that has none of its own.
        /// </summary>
        public DataTemplate Default { get; set; }

        public new DataTemplate this[object key]
        {
            get { DataTemplate t; return key != null && TryGetValue(key, out t) ? t : Default; }
            set { base[key] = value; }
        }
    }

    /// <summary>
    /// Base of the value converters used in diagram templates.
    /// </summary>
    public abstract class Converter : IValueConverter
    {
        public virtual object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }

        public virtual object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }

    public class BooleanBrushConverter : Converter
    {
        public Brush TrueBrush { get; set; }
        public Brush FalseBrush { get; set; }

        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is bool b && b ? TrueBrush : FalseBrush;
        }

        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Equals(value, TrueBrush);
        }
    }

    public class DiagramEventArgs : RoutedEventArgs
    {
        public Part Part { get; set; }
    }

    /// <summary>
    /// A node or link shown in a diagram for one data object.
    /// </summary>
    public class Part : ContentControl
    {
        public static readonly DependencyProperty SelectionAdornedProperty = DependencyProperty.RegisterAttached("SelectionAdorned", typeof(bool), typeof(Part));
        public static readonly DependencyProperty SelectionElementNameProperty = DependencyProperty.RegisterAttached("SelectionElementName", typeof(string), typeof(Part));
        public static readonly DependencyProperty LayerNameProperty = DependencyProperty.RegisterAttached("LayerName", typeof(string), typeof(Part));

        public static readonly DependencyProperty VisibleProperty = DependencyProperty.RegisterAttached("Visible", typeof(bool), typeof(Part), new PropertyMetadata(true));
        public static readonly DependencyProperty PrintableProperty = DependencyProperty.RegisterAttached("Printable", typeof(bool), typeof(Part), new PropertyMetadata(true));
        public static readonly DependencyProperty DeletableProperty = DependencyProperty.RegisterAttached("Deletable", typeof(bool), typeof(Part), new PropertyMetadata(true));
        public static readonly DependencyProperty CopyableProperty = DependencyProperty.RegisterAttached("Copyable", typeof(bool), typeof(Part), new PropertyMetadata(true));
        public static readonly DependencyProperty EditableProperty = DependencyProperty.RegisterAttached("Editable", typeof(bool), typeof(Part));
        public static readonly DependencyProperty TextProperty = DependencyProperty.RegisterAttached("Text", typeof(string), typeof(Part));

        public static void SetVisible(DependencyObject d, bool v) { d.SetValue(VisibleProperty, v); }
        public static bool GetVisible(DependencyObject d) { return (bool)d.GetValue(VisibleProperty); }
        public static void SetPrintable(DependencyObject d, bool v) { d.SetValue(PrintableProperty, v); }
        public static void SetDeletable(DependencyObject d, bool v) { d.SetValue(DeletableProperty, v); }
        public static void SetCopyable(DependencyObject d, bool v) { d.SetValue(CopyableProperty, v); }
        public static void SetEditable(DependencyObject d, bool v) { d.SetValue(EditableProperty, v); }
        public static void SetText(DependencyObject d, string v) { d.SetValue(TextProperty, v); }

        /// <summary>
        /// The nearest element of type T at or above the given one, through visual then logical parents.
        /// </summary>
        public static T FindAncestor<T>(DependencyObject d) where T : class
        {
            while (d != null)
            {
                if (d is T found) return found;
                var parent = d is Visual || d is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(d) : null;
                d = parent ?? LogicalTreeHelper.GetParent(d);
            }
            return null;
        }

        public static bool GetEditable(DependencyObject d) { return (bool)d.GetValue(EditableProperty); }

        public static bool GetSelectionAdorned(DependencyObject d) { return (bool)d.GetValue(SelectionAdornedProperty); }
        public static void SetSelectionAdorned(DependencyObject d, bool v) { d.SetValue(SelectionAdornedProperty, v); }
        public static string GetSelectionElementName(DependencyObject d) { return (string)d.GetValue(SelectionElementNameProperty); }
        public static void SetSelectionElementName(DependencyObject d, string v) { d.SetValue(SelectionElementNameProperty, v); }
        public static string GetLayerName(DependencyObject d) { return (string)d.GetValue(LayerNameProperty); }
        public static void SetLayerName(DependencyObject d, string v) { d.SetValue(LayerNameProperty, v); }

        public string Id { get; set; }
        public object Data { get; set; }
        public bool Visible { get { return Visibility == Visibility.Visible; } set { Visibility = value ? Visibility.Visible : Visibility.Collapsed; } }
        public bool IsSelected { get; set; }
        public Diagram Diagram { get; internal set; }
        public string Category { get { return (Data as dynamic)?.Category; } }

        public FrameworkElement VisualElement { get { return Content as FrameworkElement; } }

        /// <summary>
        /// Always placed at 0,0 with the rendered size, not where the part sits; GoXam's
        /// Part.Bounds is in model coordinates, offset by the part's position.
        /// </summary>
        public Rect Bounds { get { return new Rect(0, 0, ActualWidth, ActualHeight); } }

        public FrameworkElement FindNamedDescendant(string name)
        {
            return (Content as FrameworkElement)?.FindName(name) as FrameworkElement;
        }
    }

    public class Node : Part
    {
        public static readonly DependencyProperty LocationProperty = DependencyProperty.RegisterAttached("Location", typeof(Point), typeof(Node), new FrameworkPropertyMetadata(new Point(), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty LocationSpotProperty = DependencyProperty.RegisterAttached("LocationSpot", typeof(Spot), typeof(Node));

        public static Point GetLocation(DependencyObject d) { return (Point)d.GetValue(LocationProperty); }
        public static void SetLocation(DependencyObject d, Point v) { d.SetValue(LocationProperty, v); }
        public static Spot GetLocationSpot(DependencyObject d) { return (Spot)d.GetValue(LocationSpotProperty); }
        public static void SetLocationSpot(DependencyObject d, Spot v) { d.SetValue(LocationSpotProperty, v); }

        public static readonly DependencyProperty PortIdProperty = DependencyProperty.RegisterAttached("PortId", typeof(string), typeof(Node));

        public static string GetPortId(DependencyObject d) { return (string)d.GetValue(PortIdProperty); }
        public static void SetPortId(DependencyObject d, string v) { d.SetValue(PortIdProperty, v); }

        public Point Location { get { return GetLocation(this); } set { SetLocation(this, value); } }

        public bool Editable { get { return GetEditable(this); } set { SetEditable(this, value); } }

        public FrameworkElement LocationElement { get { return VisualElement; } }

        public IDiagramModel Model { get { return Diagram?.Model; } }

        /// <summary>
        /// The element of this node's visual tree whose PortId is the given id.
        /// </summary>
        public FrameworkElement FindPort(string id)
        {
            return Find(VisualElement, id);
        }

        static FrameworkElement Find(DependencyObject d, string id)
        {
            if (d == null) return null;
            if (d is FrameworkElement fe && GetPortId(fe) == id) return fe;
            foreach (var child in LogicalTreeHelper.GetChildren(d).OfType<DependencyObject>())
            {
                var found = Find(child, id);
                if (found != null) return found;
            }
            return null;
        }

        public IEnumerable<Link> LinksConnected { get { return Diagram == null ? Enumerable.Empty<Link>() : Diagram.Links.Where(l => l.FromNode == this || l.ToNode == this); } }
        public IEnumerable<Link> LinksOutOf { get { return LinksConnected.Where(l => l.FromNode == this); } }
        public IEnumerable<Link> LinksInto { get { return LinksConnected.Where(l => l.ToNode == this); } }
        public IEnumerable<Node> NodesConnected { get { return LinksConnected.Select(l => l.FromNode == this ? l.ToNode : l.FromNode); } }
    }

    public class Link : Part
    {
        public static readonly DependencyProperty RouteProperty = DependencyProperty.RegisterAttached("Route", typeof(Route), typeof(Link));

        public static Route GetRoute(DependencyObject d) { return (Route)d.GetValue(RouteProperty); }
        public static void SetRoute(DependencyObject d, Route v) { d.SetValue(RouteProperty, v); }

        public Node FromNode { get; set; }
        public Node ToNode { get; set; }
        public string FromPortId { get; set; }
        public string ToPortId { get; set; }

        public Route Route
        {
            get { return GetRoute(this) ?? (Route = new Route()); }
            set { SetRoute(this, value); if (value != null) value.Link = this; }
        }
    }

    /// <summary>
    /// The points of a link. Normal routing is the straight line between the two nodes' locations;
    /// Orthogonal adds one corner.
    /// </summary>
    public class Route : DependencyObject
    {
        readonly List<Point> _points = new List<Point>();

        public LinkRouting Routing { get; set; }
        public bool RelinkableFrom { get; set; }
        public bool RelinkableTo { get; set; }
        public Link Link { get; internal set; }
        public IList<Point> Points { get { return _points; } }

        public void InvalidateRelationships()
        {
            ComputePoints();
        }

        /// <summary>
        /// Ports are not used and AvoidsNodes gives the same straight line as Normal: the points
        /// join the two node Locations, where GoXam ends links at port spots and routes around
        /// nodes for AvoidsNodes. Example: Orthogonal from (0,0) to (10,20) gives (0,0), (0,20),
        /// (10,20).
        /// </summary>
        protected virtual bool ComputePoints()
        {
            _points.Clear();
            if (Link == null || Link.FromNode == null || Link.ToNode == null) return false;
            Point from = Link.FromNode.Location, to = Link.ToNode.Location;
            _points.Add(from);
            if (Routing == LinkRouting.Orthogonal && from.X != to.X && from.Y != to.Y) _points.Add(new Point(from.X, to.Y));
            _points.Add(to);
            return true;
        }
    }

    /// <summary>
    /// No measure or arrange is overridden, so children are neither measured nor placed at their
    /// Spot and Alignment, as GoXam's SpotPanel places them.
    /// </summary>
    public class SpotPanel : Panel
    {
        public static readonly DependencyProperty SpotProperty = DependencyProperty.RegisterAttached("Spot", typeof(Spot), typeof(SpotPanel));
        public static readonly DependencyProperty AlignmentProperty = DependencyProperty.RegisterAttached("Alignment", typeof(Spot), typeof(SpotPanel));

        public static Spot GetSpot(DependencyObject d) { return (Spot)d.GetValue(SpotProperty); }
        public static void SetSpot(DependencyObject d, Spot v) { d.SetValue(SpotProperty, v); }
        public static Spot GetAlignment(DependencyObject d) { return (Spot)d.GetValue(AlignmentProperty); }
        public static void SetAlignment(DependencyObject d, Spot v) { d.SetValue(AlignmentProperty, v); }
    }

    /// <summary>
    /// Like SpotPanel here, NodePanel and LinkPanel lay out no children, and Sizing is held only.
    /// </summary>
    public class NodePanel : Panel
    {
        public static readonly DependencyProperty FigureProperty = DependencyProperty.RegisterAttached("Figure", typeof(NodeFigure), typeof(NodePanel));

        public static NodeFigure GetFigure(DependencyObject d) { return (NodeFigure)d.GetValue(FigureProperty); }
        public static void SetFigure(DependencyObject d, NodeFigure v) { d.SetValue(FigureProperty, v); }

        public NodePanelSizing Sizing { get; set; }
    }

    public class LinkPanel : Panel
    {
        public static readonly DependencyProperty ToArrowProperty = DependencyProperty.RegisterAttached("ToArrow", typeof(Arrowhead), typeof(LinkPanel));

        public static Arrowhead GetToArrow(DependencyObject d) { return (Arrowhead)d.GetValue(ToArrowProperty); }
        public static void SetToArrow(DependencyObject d, Arrowhead v) { d.SetValue(ToArrowProperty, v); }
    }

    public class NodeShape : System.Windows.Shapes.Shape
    {
        /// <summary>
        /// Every figure draws as a plain rectangle of the shape's size; GoXam draws the geometry of
        /// the NodePanel.Figure set on the shape.
        /// </summary>
        protected override Geometry DefiningGeometry { get { return new RectangleGeometry(new Rect(0, 0, ActualWidth, ActualHeight)); } }
    }

    public class LinkShape : System.Windows.Shapes.Shape
    {
        /// <summary>
        /// The geometry is empty, so nothing is drawn; GoXam's LinkShape draws the link's route.
        /// </summary>
        protected override Geometry DefiningGeometry { get { return Geometry.Empty; } }
    }

    /// <summary>
    /// Makes and removes the parts of a diagram as its model's data come and go.
    /// </summary>
    public class PartManager : FrameworkElement
    {
        /// <summary>
        /// What a part's template is bound to: the part and its data.
        /// </summary>
        public class PartBinding
        {
            public PartBinding(Part part, object data) { Part = part; Data = data; }
            public Part Part { get; private set; }
            public Node Node { get { return Part as Node; } }
            public Link Link { get { return Part as Link; } }
            public object Data { get; private set; }
        }

        public Diagram Diagram { get; internal set; }

        protected virtual Node MakeNodeForData(object nodedata, IDiagramModel model, DataTemplate templ, string category)
        {
            var node = new Node { Data = nodedata, ContentTemplate = templ, Diagram = Diagram, Id = KeyOf(nodedata) };
            node.Content = new PartBinding(node, nodedata);
            return node;
        }

        protected virtual Link MakeLinkForData(object linkdata, IDiagramModel model, DataTemplate templ, string category)
        {
            var link = new Link { Data = linkdata, ContentTemplate = templ, Diagram = Diagram };
            link.Content = new PartBinding(link, linkdata);
            // From, To, FromPort and ToPort are read by dynamic lookup in that order, and the
            // first one the data does not have silently stops the rest: data with From and To but
            // no FromPort gets both nodes and null port ids. GoXam's GraphLinksModel reads link
            // ends through its configured paths, such as LinkFromPath.
            dynamic d = linkdata;
            try
            {
                link.FromNode = Diagram?.FindNodeForKey((object)d.From);
                link.ToNode = Diagram?.FindNodeForKey((object)d.To);
                link.FromPortId = (string)(object)d.FromPort;
                link.ToPortId = (string)(object)d.ToPort;
            }
            catch (Microsoft.CSharp.RuntimeBinder.RuntimeBinderException)
            {
            }
            return link;
        }

        /// <summary>
        /// Key, read by dynamic lookup, becomes the node's Id as a string; data without it gives
        /// null, and FindNodeForKey then never finds that node. GoXam models use their NodeKeyPath
        /// instead.
        /// </summary>
        static string KeyOf(object data)
        {
            try { return ((object)((dynamic)data).Key)?.ToString(); }
            catch (Microsoft.CSharp.RuntimeBinder.RuntimeBinderException) { return null; }
        }

        protected virtual void OnNodeAdded(Node node) { }

        protected virtual void OnLinkAdded(Link link) { }

        public virtual void DeleteParts(IEnumerable<Part> coll)
        {
            if (Diagram == null || Diagram.Model == null) return;
            foreach (var part in coll.ToList())
            {
                if (part is Link) Diagram.Model.RemoveLink(part.Data);
                else Diagram.Model.RemoveNode(part.Data);
            }
        }

        public virtual void OnModelChanged(ModelChangedEventArgs e)
        {
            if (Diagram == null) return;
            switch (e.Change)
            {
                case ModelChange.AddNode: Diagram.AddNodeFor(e.Data); break;
                case ModelChange.AddLink: Diagram.AddLinkFor(e.Data); break;
                case ModelChange.RemoveNode: Diagram.RemovePartFor(e.Data); break;
                case ModelChange.RemoveLink: Diagram.RemovePartFor(e.Data); break;
                case ModelChange.Property:
                    if (e.PropertyName == "NodesSource" || e.PropertyName == "LinksSource") Diagram.Rebuild();
                    break;
            }
        }

        public Node FindNodeForData(object nodedata, IDiagramModel model)
        {
            return Diagram?.FindNodeForData(nodedata);
        }

        public Link FindLinkForData(object linkdata, IDiagramModel model)
        {
            return Diagram?.FindLinkForData(linkdata);
        }

        internal Node CreateNode(object data)
        {
            var node = MakeNodeForData(data, Diagram.Model, Diagram.TemplateFor(data, Diagram.NodeTemplateDictionary, Diagram.NodeTemplate), CategoryOf(data));
            if (node != null) OnNodeAdded(node);
            return node;
        }

        internal Link CreateLink(object data)
        {
            var link = MakeLinkForData(data, Diagram.Model, Diagram.TemplateFor(data, Diagram.LinkTemplateDictionary, Diagram.LinkTemplate), CategoryOf(data));
            if (link != null) OnLinkAdded(link);
            return link;
        }

        internal static string CategoryOf(object data)
        {
            try { return (string)((dynamic)data).Category; }
            catch (Microsoft.CSharp.RuntimeBinder.RuntimeBinderException) { return null; }
        }
    }

    /// <summary>
    /// Shows a model's data as nodes and links; nodes declared in XAML are kept as unbound parts.
    /// </summary>
    [ContentProperty("InitialParts")]
    public class Diagram : Control
    {
        IDiagramModel _model;
        PartManager _partManager;
        readonly List<Node> _nodes = new List<Node>();
        readonly List<Link> _links = new List<Link>();
        readonly List<Part> _selected = new List<Part>();

        public Diagram()
        {
            PartManager = new PartManager();
            InitialParts = new List<Part>();
            PartsModel = new PartsModel(this);
            DraggingTool = new DraggingTool();
            LinkingTool = new LinkingTool();
            RelinkingTool = new RelinkingTool();
            LinkReshapingTool = new LinkReshapingTool();
            PanningTool = new PanningTool();
            LayoutManager = new LayoutManager();
            // AllowCopy is not set here and so starts false. None of these flags, nor
            // InitialScale, is read anywhere in this stub; in GoXam they govern what the user may
            // do through the tools and commands.
            AllowDelete = AllowEdit = AllowMove = AllowScroll = AllowZoom = AllowSelect = AllowLink = AllowRelink = true;
        }

        public List<Part> InitialParts { get; private set; }
        public DataTemplate NodeTemplate { get; set; }
        public DataTemplate LinkTemplate { get; set; }
        public DataTemplateDictionary NodeTemplateDictionary { get; set; }
        public DataTemplateDictionary LinkTemplateDictionary { get; set; }
        public DiagramLayout Layout { get; set; }
        public LayoutManager LayoutManager { get; set; }
        public double InitialScale { get; set; }
        public bool AllowDelete { get; set; }
        public bool AllowEdit { get; set; }
        public bool AllowMove { get; set; }
        public bool AllowScroll { get; set; }
        public bool AllowZoom { get; set; }
        public bool AllowSelect { get; set; }
        public bool AllowLink { get; set; }
        public bool AllowRelink { get; set; }
        public bool AllowCopy { get; set; }
        public DraggingTool DraggingTool { get; set; }
        public LinkingTool LinkingTool { get; set; }
        public RelinkingTool RelinkingTool { get; set; }
        public LinkReshapingTool LinkReshapingTool { get; set; }
        public PanningTool PanningTool { get; set; }
        public DiagramPanel Panel { get; } = new DiagramPanel();
        PartsModel _partsModel;

        public PartsModel PartsModel
        {
            get { return _partsModel; }
            set { _partsModel = value; if (value != null) value.Diagram = this; }
        }

        /// <summary>
        /// The resource of the given key and type found from the element upwards, or null.
        /// </summary>
        public static T FindResource<T>(FrameworkElement element, object key) where T : class
        {
            return element.TryFindResource(key) as T;
        }

        public PartManager PartManager
        {
            get { return _partManager; }
            set { _partManager = value; if (value != null) value.Diagram = this; }
        }

        public IDiagramModel Model
        {
            get { return _model; }
            set
            {
                if (_model != null) _model.Changed -= OnModelChanged;
                _model = value;
                if (_model != null) _model.Changed += OnModelChanged;
                Rebuild();
            }
        }

        public IEnumerable<Node> Nodes { get { return InitialParts.OfType<Node>().Concat(_nodes); } }
        public IEnumerable<Link> Links { get { return _links; } }
        public IList<Part> SelectedParts { get { return _selected; } }
        public Node SelectedNode { get { return _selected.OfType<Node>().FirstOrDefault(); } set { Select(value); } }
        public Part SelectedPart { get { return _selected.FirstOrDefault(); } }

        public event EventHandler<DiagramEventArgs> ClipboardPasted;
        public event EventHandler<DiagramEventArgs> NodeCreated;
        public event EventHandler<DiagramEventArgs> LinkDrawn;
        /// <summary>
        /// Only SelectionChanged is raised in this stub, by the Select methods; GoXam raises the
        /// others from its tools and commands, such as after a paste or a newly drawn link.
        /// </summary>
        public event EventHandler<DiagramEventArgs> SelectionChanged;
        public event EventHandler<DiagramEventArgs> SelectionMoved;

        public void Select(Part part)
        {
            _selected.Clear();
            if (part != null) { _selected.Add(part); part.IsSelected = true; }
            SelectionChanged?.Invoke(this, new DiagramEventArgs { Part = part });
        }

        public void Select(IEnumerable<Part> parts)
        {
            _selected.Clear();
            foreach (var part in parts) { _selected.Add(part); part.IsSelected = true; }
            SelectionChanged?.Invoke(this, new DiagramEventArgs { Part = _selected.FirstOrDefault() });
        }

        public void ClearSelection()
        {
            _selected.Clear();
        }

        /// <summary>
        /// The names are ignored and only Model.IsInTransaction is toggled, so nothing is recorded
        /// for undo and RollbackTransaction reverts nothing; in GoXam these go to the model's
        /// UndoManager, if it has one, and a rollback undoes the changes made.
        /// </summary>
        public void StartTransaction(string name) { if (Model != null) Model.IsInTransaction = true; }
        public void CommitTransaction(string name) { if (Model != null) Model.IsInTransaction = false; }
        public void RollbackTransaction() { if (Model != null) Model.IsInTransaction = false; }

        public Node FindNodeForKey(object key)
        {
            return key == null ? null : Nodes.FirstOrDefault(n => n.Id == key.ToString());
        }

        public Node FindNodeForData(object data)
        {
            return _nodes.FirstOrDefault(n => ReferenceEquals(n.Data, data));
        }

        public Link FindLinkForData(object data)
        {
            return _links.FirstOrDefault(l => ReferenceEquals(l.Data, data));
        }

        internal DataTemplate TemplateFor(object data, DataTemplateDictionary dictionary, DataTemplate fallback)
        {
            var category = PartManager.CategoryOf(data);
            return (dictionary != null ? dictionary[category ?? ""] : null) ?? fallback;
        }

        void OnModelChanged(object sender, ModelChangedEventArgs e)
        {
            PartManager?.OnModelChanged(e);
        }

        internal void Rebuild()
        {
            _nodes.Clear();
            _links.Clear();
            _selected.Clear();
            if (_model == null || PartManager == null) return;
            foreach (var data in _model.NodesSource.Cast<object>().ToList()) AddNodeFor(data);
            foreach (var data in _model.LinksSource.Cast<object>().ToList()) AddLinkFor(data);
        }

        internal void AddNodeFor(object data)
        {
            var node = PartManager.CreateNode(data);
            if (node != null) _nodes.Add(node);
        }

        internal void AddLinkFor(object data)
        {
            var link = PartManager.CreateLink(data);
            if (link != null) _links.Add(link);
        }

        internal void RemovePartFor(object data)
        {
            _nodes.RemoveAll(n => ReferenceEquals(n.Data, data));
            _links.RemoveAll(l => ReferenceEquals(l.Data, data));
            _selected.RemoveAll(p => ReferenceEquals(p.Data, data));
        }
    }

    public class Palette : Diagram
    {
        public bool AllowDragOut { get; set; }
    }

    /// <summary>
    /// Holds the scale and scroll position of a diagram.
    /// </summary>
    public class DiagramPanel : Canvas
    {
        /// <summary>
        /// Scale and Position are held only: setting them neither zooms nor scrolls anything, as
        /// they do on GoXam's DiagramPanel.
        /// </summary>
        public DiagramPanel() { Scale = 1.0; }
        public double Scale { get; set; }
        public Point Position { get; set; }
    }

    /// <summary>
    /// Every method is empty, so no layout ever runs or animates and the Diagram's Layout is never
    /// applied; GoXam's LayoutManager performs the layout on these calls.
    /// </summary>
    public class LayoutManager
    {
        public bool Animated { get; set; }
        public void InvalidateArrange() { }
        public void InvalidateVisual() { }
        public void LayoutDiagram() { }
        public void InvokeLayoutDiagram(string reason) { }
    }
}
