// Stand-in for Northwoods GoXam for WPF (Northwoods.GoWPF): the diagram models, holding node and link data in plain collections.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Northwoods.GoXam.Model
{
    public enum ModelChange
    {
        Property,
        AddedNode,
        RemovedNode,
        AddNode,
        RemoveNode,
        AddLink,
        RemoveLink,
        ChangeLinkPoints
    }

    public class ModelChangedEventArgs : PropertyChangedEventArgs
    {
        public ModelChangedEventArgs(IDiagramModel model, ModelChange change, object data, string propertyName, object oldValue, object newValue)
            : base(propertyName)
        {
            Model = model;
            Change = change;
            Data = data;
            OldValue = oldValue;
            NewValue = newValue;
        }

        /// <summary>
        /// A property of a data object changed.
        /// </summary>
        public ModelChangedEventArgs(string propertyName, object data, object oldValue, object newValue)
            : this(null, ModelChange.Property, data, propertyName, oldValue, newValue)
        {
        }

        public IDiagramModel Model { get; private set; }
        public ModelChange Change { get; private set; }
        public object Data { get; private set; }
        public object OldValue { get; private set; }
        public object NewValue { get; private set; }
    }

    public interface IDiagramModel
    {
        IEnumerable NodesSource { get; set; }
        IEnumerable LinksSource { get; set; }
        bool Modifiable { get; set; }
        bool IsModified { get; set; }
        bool IsInTransaction { get; set; }
        event EventHandler<ModelChangedEventArgs> Changed;
        void AddNode(object nodedata);
        void RemoveNode(object nodedata);
        void AddLink(object linkdata);
        object AddLink(object fromdata, object fromport, object todata, object toport);
        void RemoveLink(object linkdata);
        void Clear();
    }

    /// <summary>
    /// Node data: a key, a category naming its template, a location and a text.
    /// </summary>
    [Serializable]
    public class GraphModelNodeData<NodeKey> : INotifyPropertyChanged
    {
        NodeKey _key;
        string _category = "";
        System.Windows.Point _location;
        string _text = "";

        public NodeKey Key { get { return _key; } set { var old = _key; _key = value; RaisePropertyChanged("Key", old, value); } }
        public string Category { get { return _category; } set { var old = _category; _category = value; RaisePropertyChanged("Category", old, value); } }
        public System.Windows.Point Location { get { return _location; } set { var old = _location; _location = value; RaisePropertyChanged("Location", old, value); } }
        public string Text { get { return _text; } set { var old = _text; _text = value; RaisePropertyChanged("Text", old, value); } }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The key, category, text and location as attributes of an element of the given name.
        /// </summary>
        public virtual XElement MakeXElement(XName nodename)
        {
            var e = new XElement(nodename);
            e.Add(new XAttribute("Key", Convert.ToString(Key, CultureInfo.InvariantCulture) ?? ""));
            if (!string.IsNullOrEmpty(Category)) e.Add(new XAttribute("Category", Category));
            if (!string.IsNullOrEmpty(Text)) e.Add(new XAttribute("Text", Text));
            e.Add(new XAttribute("Location", Location.ToString(CultureInfo.InvariantCulture)));
            return e;
        }

        public virtual void LoadFromXElement(XElement e)
        {
            Key = (NodeKey)Convert.ChangeType((string)e.Attribute("Key"), typeof(NodeKey), CultureInfo.InvariantCulture);
            Category = (string)e.Attribute("Category") ?? "";
            Text = (string)e.Attribute("Text") ?? "";
            var location = (string)e.Attribute("Location");
            if (location != null) Location = System.Windows.Point.Parse(location);
        }

        /// <summary>
        /// A shallow copy with no listeners of its own.
        /// </summary>
        public virtual object Clone()
        {
            var copy = (GraphModelNodeData<NodeKey>)MemberwiseClone();
            copy.PropertyChanged = null;
            return copy;
        }

        protected virtual void RaisePropertyChanged(string propertyName, object oldValue, object newValue)
        {
            PropertyChanged?.Invoke(this, new ModelChangedEventArgs(propertyName, this, oldValue, newValue));
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    [Serializable]
    public class GraphLinksModelNodeData<NodeKey> : GraphModelNodeData<NodeKey>
    {
        bool _isSubGraph;
        NodeKey _subGraphKey;

        public bool IsSubGraph { get { return _isSubGraph; } set { var old = _isSubGraph; _isSubGraph = value; RaisePropertyChanged("IsSubGraph", old, value); } }
        public NodeKey SubGraphKey { get { return _subGraphKey; } set { var old = _subGraphKey; _subGraphKey = value; RaisePropertyChanged("SubGraphKey", old, value); } }
    }

    /// <summary>
    /// Link data: the keys and port ids of the two ends, a category and the route points.
    /// </summary>
    [Serializable]
    public class GraphLinksModelLinkData<NodeKey, PortKey> : INotifyPropertyChanged
    {
        NodeKey _from, _to;
        PortKey _fromPort, _toPort;
        string _category = "";
        string _text = "";
        IEnumerable<System.Windows.Point> _points;

        public NodeKey From { get { return _from; } set { var old = _from; _from = value; RaisePropertyChanged("From", old, value); } }
        public NodeKey To { get { return _to; } set { var old = _to; _to = value; RaisePropertyChanged("To", old, value); } }
        public PortKey FromPort { get { return _fromPort; } set { var old = _fromPort; _fromPort = value; RaisePropertyChanged("FromPort", old, value); } }
        public PortKey ToPort { get { return _toPort; } set { var old = _toPort; _toPort = value; RaisePropertyChanged("ToPort", old, value); } }
        public string Category { get { return _category; } set { var old = _category; _category = value; RaisePropertyChanged("Category", old, value); } }
        public string Text { get { return _text; } set { var old = _text; _text = value; RaisePropertyChanged("Text", old, value); } }
        public IEnumerable<System.Windows.Point> Points { get { return _points; } set { var old = _points; _points = value; RaisePropertyChanged("Points", old, value); } }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged(string propertyName, object oldValue, object newValue)
        {
            PropertyChanged?.Invoke(this, new ModelChangedEventArgs(propertyName, this, oldValue, newValue));
        }
    }

    /// <summary>
    /// Link data whose ends may be keys of any type.
    /// </summary>
    [Serializable]
    public class UniversalLinkData : GraphLinksModelLinkData<object, object>
    {
    }

    /// <summary>
    /// The parts a diagram holds directly rather than through its data model, found by their Id.
    /// </summary>
    public class PartsModel
    {
        Diagram _diagram;

        public PartsModel() { }

        public PartsModel(Diagram diagram) { _diagram = diagram; }

        public bool Modifiable { get; set; }

        internal Diagram Diagram { set { _diagram = value; } }

        public Node FindNodeByKey(string key)
        {
            return _diagram.InitialParts.OfType<Node>().FirstOrDefault(n => n.Id == key);
        }

        public void AddNode(Node node)
        {
            node.Diagram = _diagram;
            _diagram.InitialParts.Add(node);
        }

        public void RemoveNode(Node node)
        {
            _diagram.InitialParts.Remove(node);
        }
    }

    /// <summary>
    /// A model of node data and link data, each link naming its ends by node key.
    /// </summary>
    public class GraphLinksModel<NodeType, NodeKey, PortKey, LinkType> : IDiagramModel where LinkType : new()
    {
        IEnumerable<NodeType> _nodesSource = new ObservableCollection<NodeType>();
        IEnumerable<LinkType> _linksSource = new ObservableCollection<LinkType>();

        public IEnumerable<NodeType> NodesSource { get { return _nodesSource; } set { _nodesSource = value ?? new ObservableCollection<NodeType>(); Raise(ModelChange.Property, null, "NodesSource"); } }
        public IEnumerable<LinkType> LinksSource { get { return _linksSource; } set { _linksSource = value ?? new ObservableCollection<LinkType>(); Raise(ModelChange.Property, null, "LinksSource"); } }
        IEnumerable IDiagramModel.NodesSource { get { return NodesSource; } set { NodesSource = (IEnumerable<NodeType>)value; } }
        IEnumerable IDiagramModel.LinksSource { get { return LinksSource; } set { LinksSource = (IEnumerable<LinkType>)value; } }
        public bool Modifiable { get; set; }
        public bool IsModified { get; set; }
        public bool IsInTransaction { get; set; }
        /// <summary>
        /// In GoXam these path properties name the data properties through which the model reads
        /// node keys, categories and link ends; this stub only stores them and never reads them.
        /// </summary>
        public string NodeKeyPath { get; set; }
        public string NodeCategoryPath { get; set; }
        public string LinkFromPath { get; set; }
        public string LinkToPath { get; set; }
        public string LinkFromParameterPath { get; set; }
        public string LinkToParameterPath { get; set; }
        public string LinkCategoryPath { get; set; }
        /// <summary>
        /// In GoXam, setting this to true gives the model an UndoManager; here it is only a stored
        /// flag, so no change can be undone.
        /// </summary>
        public bool HasUndoManager { get; set; }
        public event EventHandler<ModelChangedEventArgs> Changed;

        public void AddNode(NodeType nodedata) { AddNode((object)nodedata); }
        public void RemoveNode(NodeType nodedata) { RemoveNode((object)nodedata); }
        public void AddLink(LinkType linkdata) { AddLink((object)linkdata); }
        public void RemoveLink(LinkType linkdata) { RemoveLink((object)linkdata); }

        public void AddNode(object nodedata)
        {
            ((IList)_nodesSource).Add(nodedata);
            IsModified = true;
            Raise(ModelChange.AddNode, nodedata, null);
        }

        public void RemoveNode(object nodedata)
        {
            ((IList)_nodesSource).Remove(nodedata);
            IsModified = true;
            Raise(ModelChange.RemoveNode, nodedata, null);
        }

        public void AddLink(object linkdata)
        {
            ((IList)_linksSource).Add(linkdata);
            IsModified = true;
            Raise(ModelChange.AddLink, linkdata, null);
        }

        public void RemoveLink(object linkdata)
        {
            ((IList)_linksSource).Remove(linkdata);
            IsModified = true;
            Raise(ModelChange.RemoveLink, linkdata, null);
        }

        /// <summary>
        /// A new link from one node's port to another's, named by the nodes' keys.
        /// </summary>
        public LinkType AddLink(NodeType fromdata, PortKey fromport, NodeType todata, PortKey toport)
        {
            // GoXam sets a new link's ends through LinkFromPath, LinkToPath and their parameter
            // paths; this stub instead assigns From, To, FromPort and ToPort by name at run time,
            // so a LinkType without those settable properties throws a binder exception.
            var link = new LinkType();
            dynamic d = link;
            d.From = (dynamic)KeyOf(fromdata);
            d.To = (dynamic)KeyOf(todata);
            d.FromPort = (dynamic)fromport;
            d.ToPort = (dynamic)toport;
            AddLink((object)link);
            return link;
        }

        object IDiagramModel.AddLink(object fromdata, object fromport, object todata, object toport)
        {
            return AddLink((NodeType)fromdata, (PortKey)fromport, (NodeType)todata, (PortKey)toport);
        }

        /// <summary>
        /// A node's key comes only from GraphModelNodeData&lt;NodeKey&gt;.Key, and any other data
        /// gives default(NodeKey), unlike GoXam, which reads the value named by NodeKeyPath.
        /// </summary>
        static NodeKey KeyOf(NodeType data)
        {
            var d = data as GraphModelNodeData<NodeKey>;
            return d == null ? default(NodeKey) : d.Key;
        }

        public void Clear()
        {
            ((IList)_linksSource).Clear();
            ((IList)_nodesSource).Clear();
        }

        /// <summary>
        /// For the same reason, node data not derived from GraphModelNodeData&lt;NodeKey&gt; is
        /// never found here, whatever NodeKeyPath names.
        /// </summary>
        public NodeType FindNodeByKey(NodeKey key)
        {
            return _nodesSource.OfType<NodeType>().FirstOrDefault(n => n is GraphModelNodeData<NodeKey> d && Equals(d.Key, key));
        }

        void Raise(ModelChange change, object data, string propertyName)
        {
            Changed?.Invoke(this, new ModelChangedEventArgs(this, change, data, propertyName, null, null));
        }
    }
}

namespace Northwoods.GoXam.Model
{
    /// <summary>
    /// Reading and writing enum values as XML attributes; a value equal to its default is left out.
    /// </summary>
    public static class XHelper
    {
        public static XAttribute AttributeEnum<T>(string name, T value, T defaultValue) where T : struct
        {
            return Equals(value, defaultValue) ? null : new XAttribute(name, value.ToString());
        }

        public static T ReadEnum<T>(string name, XElement e, T defaultValue) where T : struct
        {
            var a = e.Attribute(name);
            T value;
            return a != null && Enum.TryParse(a.Value, out value) ? value : defaultValue;
        }
    }
}
