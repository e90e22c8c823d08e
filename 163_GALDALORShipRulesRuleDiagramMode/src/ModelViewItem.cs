using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
using GALDALOR.Common;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.RuleDiagram.Model
{
    /// <summary>
    /// Diagram item base class. XmlInclude lets the serializer write and read RuleItem and TaskItem
    /// instances through ModelViewItem-typed members.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(RuleItem))]
    [XmlInclude(typeof(TaskItem))]
    [XmlInclude(typeof(TaskItemType))]
    public class ModelViewItem
    {
        /// This is a unique identifier for this item
        private Guid _oid;

        /// When making copy this is the id of the original
        [NonSerialized]
        private Guid _oidSource;

        /// Name
        private string _name;

        /// Script
        private string _script;

        /// When we have a modelViewItem that links to another, keep a reference
        [NonSerialized]
        private ModelViewItem _linkItemSource = null;

        /// The ModelView that contains this item
        private ModelView _modelView;

        /// The reference of the child model view to this ModelViewItem
        private ModelView _childModelView;

        /// The link model view refers to parent's item in another model view
        private ModelView _linkModelView = null;

        /// The reference of this item from the rule.
        private TaskReference _taskRef = null;

        /// Breakpoints
        private bool _hasBreakpointBefore;

        /// <summary>
        /// Only the break condition fields and the breakpoint list get an explicit initial value;
        /// these two flags start false by default.
        /// </summary>
        private bool _hasBreakpointAfter;

        /// Break conditons
        private bool _hasBreakConditionBefore = false;
        private bool _hasBreakConditionAfter = false;
        /// <summary>
        /// Starts as an empty string rather than null, so the condition text can be read without a
        /// null check.
        /// </summary>
        private string _breakConditionBefore = "";   /// Break statement to be used in the break point
        private string _breakConditionAfter = "";    /// Break statement to be used in the break point

        /// <summary>
        /// Created here so RuleBreakPoints is never null; the property exposes this list without a
        /// setter.
        /// </summary>
        private List<RuleBreakPoint> _ruleBreakPoints = new List<RuleBreakPoint>();

        private bool _doCollectRuleEvents = false;
        private string _ruleEventCondition = "";

        /// The relative visual position in its boundingbox, where the item is place.
        private Point _position;
        /// <summary>
        /// Nullable because an item may have no data node; null means no position is set.
        /// </summary>
        private Nullable<Point> _positionDataNode;

        /// Heigth and width of the item
        private double _height, _width;

        /// The item type
        private EnumItemTypes _itemType;

        /// Reference to the model item.
        private object _userObject;

        /// <summary>
        ///  Create a new object
        /// </summary>
        public ModelViewItem()
        {
            // Every new item gets a fresh Guid, including the parameterless path the XML
            // serializer uses; the serializer then overwrites it through the Oid setter.
            _oid = Guid.NewGuid();
        }

        /// <summary>
        /// This Id
        /// </summary>
        public Guid Oid { get { return _oid; } set { _oid = value; } }

        /// <summary>
        /// The order ID of the item copied from
        /// </summary>
        [XmlIgnore]
        public Guid OidSource { get { return _oidSource; } set { _oidSource = value; } }

        /// <summary>
        ///  This is a reference (if any) to the Parent task instance
        ///  Example:
        ///     Parent Task Hull Scantlings calculates the ST3 equation
        /// </summary>
        public string Name
        {
            // When this item links to a source, the name is read from the source, so every link
            // shows the same name.
            get
            {
                // A non-null LinkItemSource is cast to TaskItem, so linking to any other item type
                // throws an InvalidCastException here.
                if (this.LinkItemSource == null)
                    return _name;
                else
                    return ((TaskItem)this.LinkItemSource).Name;
            }
            // Renaming a linked item renames its source and leaves _name unchanged.
            set
            {
                if (this.LinkItemSource == null)
                    _name = value;
                else
                    ((TaskItem)this.LinkItemSource).Name = value;
            }
        }

        /// <summary>
        /// This is a reference (if any) to the Parent task instance
        /// Example:
        ///    Hull Scantlings
        /// </summary>
        public string Script
        {
            // Same delegation as Name: a linked item reads and writes the script of its source.
            get
            {
                if (this.LinkItemSource == null)
                    return _script;
                else
                    return ((TaskItem)this.LinkItemSource).Script;
            }
            set
            {
                if (this.LinkItemSource == null)
                    _script = value;
                else
                    ((TaskItem)this.LinkItemSource).Script = value;
            }
        }
        
        /// <summary>
        /// Task Reference (if model view item is a rule).
        /// </summary>
        [XmlIgnore]
        public TaskReference TaskRef
        {
            get
            {
                return _taskRef;
            }
            set
            {
                _taskRef = value;
            }
        }

        /// <summary>
        /// Not serialised, and the field is NonSerialized, so a reloaded item has no link and falls
        /// back to its own _name and _script.
        /// </summary>
        [XmlIgnore]
        public ModelViewItem LinkItemSource
        {
            get { return _linkItemSource; }
            set { _linkItemSource = value; }
        }

        /// <summary>
        /// Not serialised to XML, so rule breakpoints do not survive a save and load.
        /// </summary>
        [XmlIgnore]
        public List<RuleBreakPoint> RuleBreakPoints 
        {
            get { return _ruleBreakPoints; }
        }

        [XmlIgnore]
        public bool DoCollectRuleEvents
        {
            get { return _doCollectRuleEvents; }
            set { _doCollectRuleEvents = value; }
        }

        public string RuleEventCondition
        {
            get { return _ruleEventCondition; }
            set { _ruleEventCondition = value; }
        }

        /// <summary>
        /// Adds a breakpoint unless one with the same rule name, rule base and before/after value
        /// already exists. Returns false for a duplicate and true when added. Description and path
        /// play no part in the duplicate check.
        /// </summary>
        public bool AddRuleBreakPoint(string ruleName, string ruleBaseName, string description, string breakBeforeOrAfter, List<RuleEventReference> path)
        {
            // Make sure we don't create a duplicate
            for (int i = 0; i < this._ruleBreakPoints.Count; i++)
            {
                RuleBreakPoint ebp = this._ruleBreakPoints[i];
                if (ebp.RuleName == ruleName && ebp.RuleBase == ruleBaseName && ebp.BreakBeforeAfter == breakBeforeOrAfter)
                {
                    return false;
                }
            }
            this._ruleBreakPoints.Add(new RuleBreakPoint(ruleName, ruleBaseName, description, breakBeforeOrAfter,  path));
            return true;
        }

        /// <summary>
        /// Removes at most one breakpoint matching on rule name, rule base and before/after.
        /// Missing entries are ignored.
        /// </summary>
        public void RemoveRuleBreakPoint(string ruleName, string ruleBaseName, string breakBeforeOrAfter)
        {
            RuleBreakPoint theBreakToKill = null;  // Used it loop only. Dont' want to delete in loop in case it screws up the iterator.

            for (int i = 0; i < this._ruleBreakPoints.Count; i++)
            {
                RuleBreakPoint rbp = this._ruleBreakPoints[i];
                if (rbp.RuleName == ruleName && rbp.RuleBase == ruleBaseName && rbp.BreakBeforeAfter == breakBeforeOrAfter)
                {
                    theBreakToKill = rbp;
                    // AddRuleBreakPoint allows no duplicates, so stopping at the first match is
                    // enough.
                    break;
                }
            }
            if (theBreakToKill != null)
            {
                this._ruleBreakPoints.Remove(theBreakToKill);
            }
        }

        /// <summary>
        /// List of possible connection
        /// </summary>
        private List<ModelViewItem> _possibleConnectionsTo = new List<ModelViewItem>();        

        /// <summary>
        /// Create a copy of this item
        /// </summary>
        /// <returns>A copy of this item</returns>
        public virtual ModelViewItem Copy()
        {
            // The base copy is a new empty item with its own new Oid and no copied state;
            // subclasses override this to copy their data.
            ModelViewItem copyScriptItem = new ModelViewItem();
            return copyScriptItem;
        }

        /// <summary>
        /// Copy from another model view Item
        /// </summary>
        /// <param name="itemToCopy">The item to be copied</param>
        public virtual void CopyFrom (ModelViewItem itemToCopy)
        {
            /// Nothing to on the base class
        }

        /// <summary>
        /// The View that contains this ModelItem
        /// </summary>
        [XmlIgnore]
        public ModelView ModelView
        {
            get { return _modelView; }
            set { _modelView = value;  }
        }

        /// <summary>
        /// The child ModelView of thie modelItem
        /// </summary>
        public ModelView ChildModelView
        {
            get { return _childModelView; }
            set { _childModelView = value; }
        }

        /// <summary>
        /// When this is a "goto" link to the definition of a task, keep the model view here.
        /// </summary>
        [XmlIgnore]
        public ModelView LinkModelView
        {
            get { return _linkModelView; }
            set { _linkModelView = value; }
        }

        /// <summary>
        /// Does the model view item has an child modelview
        /// </summary>
        virtual public bool HasChildModelView
        {
            // The base item has no child view. The setter ignores its value, so the property can
            // still be written during XML deserialisation.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Breakpoints
        /// </summary>
        [XmlIgnore]
        public bool HasBreakpointBefore
        {
            get { return _hasBreakpointBefore; }
            set { _hasBreakpointBefore = value; }
        }
        [XmlIgnore]
        public bool HasBreakpointAfter
        {
            get { return _hasBreakpointAfter; }
            set { _hasBreakpointAfter = value; }
        }
        [XmlIgnore]
        public bool HasBreakConditionBefore
        {
            get { return _hasBreakConditionBefore; }
            set { _hasBreakConditionBefore = value; }
        }
        [XmlIgnore]
        public bool HasBreakConditionAfter
        {
            get { return _hasBreakConditionAfter; }
            set { _hasBreakConditionAfter = value; }
        }
        [XmlIgnore]
        public string BreakConditionBefore
        {
            get { return _breakConditionBefore; }
            set { _breakConditionBefore = value; }
        }
        [XmlIgnore]
        public string BreakConditionAfter
        {
            get { return _breakConditionAfter; }
            set { _breakConditionAfter = value; }
        }

        /// <summary>
        /// The type of Item enum
        /// </summary>
        public EnumItemTypes ItemType { 
                        get { return _itemType; }
                        set { _itemType = value; }
        }

        /// <summary>
        /// The position of this TemplateItem
        /// </summary>
        public Point Position { 
                        get { return _position; }
                        set { _position = value; }
        }

        /// <summary>
        /// This is the relative location of the data node of the modelViewItem
        /// </summary>
        public Nullable<Point> PositionDataNode
        {
            get { return _positionDataNode; }
            set { _positionDataNode = value; }
        }

        /// <summary>
        /// Move this item
        /// </summary>
        /// <param name="xOffset">The offset in x</param>
        /// <param name="yOffset">The offset in y</param>
        public void Move(double xOffset, double yOffset)
        {
            // Changes _position in place. Point is a struct, so writing through the Position
            // property would only change a copy.
            _position.X += xOffset;
            _position.Y += yOffset;
        }

        /// <summary>
        /// The width of the item
        /// </summary>
        public double Width 
        {
            get { return _width; }
            set { _width = value; }
        }

        /// <summary>
        /// The height of the item
        /// </summary>
        public double Height 
        { 
            get { return _height; }
            set { _height = value; }
        }

        /// <summary>
        /// A refernce to Parent item
        /// </summary>
        [XmlIgnore]
        public object UserObject { 
                        get { return _userObject; }
                        set { _userObject = value; }
        }

        /// <summary>
        /// Use to check if a ModelItemItem can be connected to the toItem.
        /// </summary>
        /// <param name="toItem">The item to be tested.</param>
        /// <returns>True, if a the modelItem can be connected.</returns>
        public virtual bool AcceptConnectionTo(ModelViewItem toItem)
        {
            // _possibleConnectionsTo is never filled in this class, so the base item accepts no
            // connection unless a subclass overrides this.
            return _possibleConnectionsTo.Contains(toItem);
        }

        /// <summary>
        /// Add a child model view
        /// </summary>
        virtual public void AddChildModelView()
        {
            // Needs ModelView set first, otherwise this throws a NullReferenceException. Any
            // existing child view is replaced.
            _childModelView = new ModelView(_modelView.Model, ModelView.EnumModelViewSize.M);
        }

        /// <summary>
        /// The size of the child model view
        /// </summary>
        /// <param name="enumSize"></param>
        /// <returns></returns>
        virtual public Size GetChildModelViewSize(ModelView.EnumModelViewSize enumSize)
        {
            // The base item returns 2000 x 2000 whatever size is asked for.
            Size newSize = new Size() { Height = 2000, Width = 2000 };

            return newSize;
        }

        /// <summary>
        /// If we have to generate, add new item, etc. the oid must be a string. This oid adds a "_" to oid and replaces the "-".
        /// </summary>
        /// <returns></returns>
        public string GetOidAsString()
        {
            // Example: a Guid 1234abcd-0000-... becomes _1234abcd_0000_... . The leading
            // underscore keeps the identifier from starting with a digit.
            string sOid = this._oid.ToString();
            sOid = sOid.Replace('-', '_');
            string newOid = "_" + sOid;
            return newOid;
        }

        /// <summary>
        /// Build a list of modelviewConnections that STEM from this modelviewItem.
        /// </summary>
        /// <returns></returns>
        public List<ModelViewConnection> GetConnectionsFromModelViewItem()
        {
            List<ModelViewConnection> connections = new List<ModelViewConnection>();

            // Needs ModelView to be set. A connection with no From item stops the whole scan with
            // an exception instead of being skipped.
            foreach (ModelViewConnection mvc in this._modelView.ModelViewConnections)
            {
                if (mvc.From == null)
                {
                    throw new GALDALOR.Common.MelvenixException("Invalid Connection in " + this._modelView.Model.FilePath);
                }

                if (mvc.From.Oid == this.Oid)
                {
                    // A LoopEnd item reports only its bottom-connector connections. The
                    // connections back to the loop start are drawn from its other connectors and
                    // are left out here.
                    if (this.ItemType != EnumItemTypes.LoopEnd)
                    {
                        connections.Add(mvc);
                    }
                    else
                    {
                        // Loop end is the master of doing line connections to beginning of loop. For all
                        // others, only do bottom.
                        if (mvc.FromConnectorOrientation == ConnectorOrientation.Bottom)
                        {
                            connections.Add(mvc);
                        }
                    }
                }
            }
            return connections;
        }

        /// <summary>
        /// Build a list of connections that COMPLETE at this modelviewItem
        /// </summary>
        /// <returns></returns>
        public List<ModelViewConnection> GetConnectionsToModelViewItem()
        {
            List<ModelViewConnection> connections = new List<ModelViewConnection>();
            // Same as above, but checks To: a connection with no To item throws.
            foreach (ModelViewConnection mvc in this._modelView.ModelViewConnections)
            {
                if (mvc.To == null)
                {
                    throw new GALDALOR.Common.MelvenixException("Invalid Connection in " + this._modelView.Model.FilePath);
                }

                if (mvc.To.Oid == this.Oid)
                {
                    connections.Add(mvc);
                }
            }
            return connections;
        }
    }

    /// <summary>
    /// Class that represents a breakpoint on a rule.
    /// </summary>
    [Serializable]
    public class RuleBreakPoint
    {
        public string RuleName { get; set; }
        public string RuleBase { get; set; }
        public string Description { get; set; }
        public string BreakBeforeAfter { get; set; }
        public List<RuleEventReference> Path { get; set; }

        /// <summary>
        /// Parameterless constructor needed by the XML serializer.
        /// </summary>
        public RuleBreakPoint()
        {
        }

        public RuleBreakPoint(string ruleName, string ruleBaseName, string description, string breakBeforeOrAfter, List<RuleEventReference> path)
        {
            Path = path;
            RuleName = ruleName;
            RuleBase = ruleBaseName;
            Description = description;
            BreakBeforeAfter = breakBeforeOrAfter;
        }
    }
}
