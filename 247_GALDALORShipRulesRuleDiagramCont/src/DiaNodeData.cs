/*
 * Holds the data behind one rule diagram node and connects the diagram's bindings to the rule
 * model objects the node stands for. Most task settings are pass-through properties onto the
 * attached TaskItem, with fixed defaults when no task is attached, while Namespace and TypeName
 * forward to a RuleInterfaceClass or RuleInterfaceEnum. The Items attribute list is kept in step
 * with that rule model: deleting a row removes the matching class property, enum symbol or
 * start-task input, and moving a row rebuilds the model's dictionaries in the new order. Two
 * DiaEllipseAttributes objects model the start and complete ports. A static OldActiveNode records
 * which node last showed the active debug port so that port can be cleared later, and bound
 * templates learn of changes through RaisePropertyChanged calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using GALDALOR.BRIX.Rules.Design;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.Common.Model.MetaData;
using GALDALOR.ShipRules.RuleDiagram.Model;
using Northwoods.GoXam;
using Northwoods.GoXam.Model;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// This is a data class for nodes that underlies the diagram node templates.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1010: Collections should implement generic interface")]
    [SuppressMessage("Microsoft.Design", "CA1034: Nested types should not be visible")]
    [SuppressMessage("Microsoft.Design", "CA1049: Types that own native resources should be disposable")]
    [SuppressMessage("Microsoft.Design", "CA1063: Implement IDisposable correctly")]
    [Serializable]
    public class DiaNodeData : GraphLinksModelNodeData<string>, INotifyPropertyChanged
    {
        /// <summary>
        /// The task item is the only model reference here without NonSerialized, so serializing the
        /// node data includes it.
        /// </summary>
        private TaskItem _taskItem;
        /// <summary>
        /// This field and the model references and flags below are NonSerialized, so a deserialized
        /// copy comes back with them null or false and they have to be assigned again.
        /// </summary>
        [NonSerialized] private TaskItem _linkTask;
        [NonSerialized] private TaskItem _startTask;
        [NonSerialized] private RuleInterfaceClass _ruleClass;
        [NonSerialized] private RuleInterfaceEnum _ruleEnum;
        [NonSerialized] private bool _isDataNode;
        /// <summary>
        /// Keys are metadata names; the Templates setter checks SelectedMetaData against them.
        /// </summary>
        [NonSerialized] private Dictionary<string, Type> _templates;
        private DataGridRowDetailsVisibilityMode _showRowDetails;
        /// <summary>
        /// This field has no initializer, so it starts at Visible, the zero value of the Visibility
        /// enum, while _visibilityValues below starts Hidden.
        /// </summary>
        private Visibility _visibilityComment;

        #region ellipseStart
        public DiaEllipseAttributes EllipseStart
        {
            get { return _ellipseStart; }
            // The setter replaces the port object without raising a change;
            // NotifyEllipseStartChanged is the way to make bound templates re-read it.
            set
            {
                _ellipseStart = value;
            }
        }
        #endregion

        #region ellipseComplete
        public DiaEllipseAttributes EllipseComplete
        {
            get { return _ellipseComplete; }
            // Like EllipseStart, the setter raises no change; call NotifyEllipseCompleteChanged
            // afterwards.
            set
            {
                _ellipseComplete = value;
            }
        }
        #endregion

        /// <summary>
        /// Notify this node about a change of EllipseStart
        /// </summary>
        public void NotifyEllipseStartChanged()
        {
			// Old and new values are the same object, so the event only tells bindings to re-read
			// the ellipse after its members were edited in place.
			RaisePropertyChanged("EllipseStart", _ellipseStart, _ellipseStart);
        }

        /// <summary>
        /// Notify this node about a change of EllipseComplete
        /// </summary>
        public void NotifyEllipseCompleteChanged()
        {
			RaisePropertyChanged("EllipseComplete", _ellipseComplete, _ellipseComplete);
        }

        /// <summary>
        /// Shows or hides both ports at once by editing the two ellipse objects in place, then
        /// raises a change for each, since in-place edits alone are not seen by the bindings.
        /// </summary>
        public void SetPortsVisible(bool portsVisible)
        {
            var oldVisible = _ellipseStart.IsPortVisible;
            _ellipseStart.IsPortVisible = portsVisible;
            _ellipseComplete.IsPortVisible = portsVisible;
            RaisePropertyChanged("EllipseStart", _ellipseStart, _ellipseStart);
            RaisePropertyChanged("EllipseComplete", _ellipseComplete, _ellipseComplete);
        }

        /// <summary>
        /// The persistent property of the node that position of the port to be displayed in debug mode
        /// </summary>
        public static DiaNodeData OldActiveNode
        {
            get; 
            set;
        }

        /// <summary>
        /// Marks the start port (atStart true) or the complete port as the active debug position,
        /// raises the matching change so the template redraws, then records this node in the static
        /// slot.
        /// </summary>
        public void SetActiveDebugPort(bool atStart)
        {
            if (atStart)
            {
                _ellipseStart.SetActiveDebugPort();
                RaisePropertyChanged("EllipseStart", _ellipseStart, _ellipseStart);
            }
            else
            {
                _ellipseComplete.SetActiveDebugPort();
                RaisePropertyChanged("EllipseComplete", _ellipseComplete, _ellipseComplete);
            }
            // Recording this node lets the static ResetActiveDebugPort raise change events on it
            // later; the slot is static, so only the last node set this way is tracked.
            OldActiveNode = this;
        }

        /// <summary>
        /// Clears the debug highlight in two halves: DiaEllipseAttributes.ResetActiveDebugPort
        /// resets the ellipse side, and the change events on the previously recorded node make both
        /// of its ports redraw. Does nothing when no node was recorded.
        /// </summary>
        public static void ResetActiveDebugPort()
        {
            var oldActiveNode = DiaNodeData.OldActiveNode;
            if (oldActiveNode != null)
            {
                DiaEllipseAttributes.ResetActiveDebugPort();
                // The slot is cleared before the events are raised, so a handler that reads
                // OldActiveNode already sees null.
                OldActiveNode = null;
                oldActiveNode.RaisePropertyChanged("EllipseStart", oldActiveNode.EllipseStart, oldActiveNode.EllipseStart);
                oldActiveNode.RaisePropertyChanged("EllipseComplete", oldActiveNode.EllipseComplete, oldActiveNode.EllipseComplete);
            }
        }

        /// <summary>
        /// Gets or sets the value for the 'Location' property as <see cref="T:System.Windows.Point"/>.
        /// </summary>
        /// <returns>
        /// <see cref="T:System.Windows.Point"/> that holds the value of the 'Location' property for this node.
        /// </returns>
        public new Point Location
        {
            get 
            { 
                // Input data nodes have no position of their own. They show and store the
                // data node position of their task: LinkTask for a task link's arguments,
                // StartTask for the task model's input.
                if(TaskItem != null)
                {
                    if (TaskItem.TaskType.EnumTaskType == EnumTaskTypes.DataNodeArguments)
                    {
                        return LinkTask.PositionDataNode.Value;
                    }
                    if (TaskItem.TaskType.EnumTaskType == EnumTaskTypes.DataNodeInput)
                    {
                        return StartTask.PositionDataNode.Value;
                    }
                    // Ordinary task nodes keep their position on the task itself; nodes without a
                    // task fall back to the location stored in the base class.
                    return TaskItem.Position;
                }
                return base.Location; 
            }

            // The base location is written first so the diagram keeps the value in every case,
            // then the same point is copied to whichever object the getter reads from. For a data
            // node whose LinkTask or StartTask is not set, only the base keeps it.
            set
            {
                base.Location = value; 
                if(TaskItem != null)
                {
                    if (TaskItem.TaskType.EnumTaskType == EnumTaskTypes.DataNodeArguments)
                    {
                        if (LinkTask != null)
                            LinkTask.PositionDataNode = value;
                    }
                    else if (TaskItem.TaskType.EnumTaskType == EnumTaskTypes.DataNodeInput)
                    {
                        if (StartTask != null)
                            StartTask.PositionDataNode = value;
                    }
                    else
                        TaskItem.Position = value;
                }
            }
		}

        /// <summary>
        /// Created with the node so both port objects exist before any TaskItem is assigned,
        /// because the TaskItem setter writes into both.
        /// </summary>
        private DiaEllipseAttributes _ellipseStart = new DiaEllipseAttributes();
        private DiaEllipseAttributes _ellipseComplete = new DiaEllipseAttributes();
        /// <summary>
        /// Script starts as an empty string rather than null.
        /// </summary>
        private String _script = "";
        private Visibility _visibilityValues = Visibility.Hidden;

        private NodeFigure _Figure = NodeFigure.Rectangle;
        /// <summary>
        /// Initial list only; the constructor replaces it through the Items setter, which is what
        /// attaches the list-change handler.
        /// </summary>
        private BindingList<DiaAttribute> _Items = new BindingList<DiaAttribute>();

        public DiaNodeData()
            : base()
        {
            // Going through the setter instead of using the field's list hooks Items_ListChanged
            // and turns on add, remove and edit for the new list.
            Items = new BindingList<DiaAttribute>();
            // Only the first ellipse is flagged as the start port; the complete port keeps the
            // DiaEllipseAttributes default.
            _ellipseStart.IsStart = true;
		}

        /// <summary>
        /// Reacts only to row deletions in the bound list, whether from a grid or DeleteAttribute.
        /// For ItemDeleted, e.NewIndex is the position the row had, so the same position is removed
        /// from the rule model by DeleteAtIndex. The remaining rows are then copied into a new list
        /// with MemberIndex renumbered. Example: deleting row 1 of three rows removes model entry 1
        /// and gives the former rows 0 and 2 the indexes 0 and 1.
        /// </summary>
        private void Items_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType != ListChangedType.ItemDeleted) 
                return;
            DeleteAtIndex(e.NewIndex);
            // Select with an index passes each row's new position to UpdatedItem; assigning the
            // result through the setter moves this handler to the new list and raises an Items
            // change.
            Items = new BindingList<DiaAttribute>(Items.Select(UpdatedItem).ToList());
            // ResetBindings raises a Reset list change, which this handler ignores because it only
            // acts on ItemDeleted.
            Items.ResetBindings();
        }

        /// <summary>
        /// Attributes not in the list are ignored. Removal fires ListChanged, so the model update
        /// and renumbering happen in Items_ListChanged, not here.
        /// </summary>
        public void DeleteAttribute(DiaAttribute attribute)
        {
            if (!Items.Contains(attribute))
                return;

            Items.Remove(attribute);

        }

        /// <summary>
        /// Selector used when Items is rebuilt: stores the row's new position and, for class nodes,
        /// refreshes the attribute against the metadata type named by the class's
        /// MetaDataReference. Enum and task rows only get the new index.
        /// </summary>
        private DiaAttribute UpdatedItem(DiaAttribute item, int index)
        {
            item.MemberIndex = index;

            if (RuleClass == null)
                return item;

            item.UpdateMetaData(MetaDataProvider.GetMetaDataType(RuleClass.MetaDataReference));

            return item;
        }

        /// <summary>
        /// Removes the model entry behind row index, trying class properties first, then enum
        /// symbols, then the start task's input variables; only the first source that exists and is
        /// long enough for that index is used. An index past the end of every source changes
        /// nothing.
        /// </summary>
        public void DeleteAtIndex(int index)
        {
            if ((RuleClass != null) && (index < RuleClass.AllProperties.Count))
            {
                // The property is removed by variable name, looked up from the ordered
                // AllProperties list at the row's index.
                RuleClass.RemoveProperty(RuleClass.AllProperties[index].VarName);
            }
            else if ((RuleEnum != null) && (index < RuleEnum.Symbols.Count))
            {
                // Enum symbols are removed by value, so the symbol at the row's index is looked up
                // first.
                RuleEnum.RemoveValue(RuleEnum.Symbols[index]);
            }
            else if ((_startTask != null) && (index < _startTask.InputVariables.Count))
            {
                _startTask.InputVariables.RemoveAt(index);
            }
        }

        /// <summary>
        /// Moves a row one place up, or to the top when moveTop is set, by reordering the backing
        /// rule model; Items is then told to refresh through change notifications. The first row
        /// (index 0) and attributes not in the list (IndexOf gives -1) return at once. Example:
        /// index 3 gives newIndex 2, or 0 with moveTop.
        /// </summary>
        public void MoveAttributeUp(DiaAttribute attribute, bool moveTop)
        {
            var index = Items.IndexOf(attribute);
            if (index < 1)
            {
                return;
            }

            var newIndex = index - 1;

            if (moveTop)
            {
                newIndex = 0;
            }

            // The class branch needs the row to have an entry in AllProperties, and it uses the
            // row index both in AllProperties and in the enumerated Properties list.
            if ((RuleClass != null) && (RuleClass.AllProperties.Count > index))
            {
                //Vardec is a reference within the property dictionary
                var vardec = RuleClass.AllProperties[index];
                // Only names held in Properties itself are reordered; a name that appears in
                // AllProperties but not in Properties leaves the order as it was.
                if (RuleClass.Properties.Keys.Contains(vardec.VarName))
                {
                    // need to actually move the properties in the underlying dictionary in RuleInterfaceClass
                    // since this is how it winds up being generated in C#
                    // thus we have to do the freaky copy everything, re-add it in the new spot thing
                    // this could have been way easier if Properties remained a list
                    var list = RuleClass.Properties.ToList();
                    var itemToMove = list[index];
                    list.RemoveAt(index);
                    list.Insert(newIndex, itemToMove);
                    // The dictionary is cleared and refilled in the new list order. Example: keys
                    // a, b, c, d with index 2 and newIndex 1 are re-added as a, c, b, d.
                    RuleClass.Properties.Clear();
                    foreach (var item in list)
                    {
                        RuleClass.Properties.Add(item.Key, item.Value);
                    }
                }

                // Every row's metadata is refreshed after the move, as UpdatedItem does after a
                // delete.
                foreach (var item in Items)
                {
                    item.UpdateMetaData(MetaDataProvider.GetMetaDataType(RuleClass.MetaDataReference));
                }
            }
            else if (RuleEnum != null)
            {
                // Symbols, descriptions and values are reordered as three parallel lists. The
                // symbol list is edited by value, but the description and value lists are cut at
                // the row index, so row i has to match the i-th entry of each enum dictionary.
                var symToMove = RuleEnum.Symbols[index];

                // need to actually move the properties in the underlying dictionary in RuleInterfaceEnum
                // since this is how it winds up being generated in C#
                // thus we have to do the freaky copy everything, re-add it in the new spot thing
                // this could have been way easier if Properties remained a list
                var symbols = RuleEnum.Symbols.ToList();
                symbols.Remove(symToMove);
                symbols.Insert(newIndex, symToMove);


                var descripToMove = RuleEnum.EnumDescriptions[symToMove];
                var descriptions = RuleEnum.EnumDescriptions.Values.ToList();
                descriptions.RemoveAt(index);
                descriptions.Insert(newIndex, descripToMove);

                var valueToMove = RuleEnum.EnumValues[symToMove];
                var values = RuleEnum.EnumValues.Values.ToList();
                values.RemoveAt(index);
                values.Insert(newIndex, valueToMove);

                RuleEnum.EnumDescriptions.Clear();
                RuleEnum.EnumValues.Clear();
                // Refills both dictionaries keyed by symbol, pairing the i-th reordered symbol
                // with the i-th reordered description and value.
                for (var i = 0; i < symbols.Count; i++)
                {
                    var sym = symbols[i];

                    RuleEnum.EnumDescriptions.Add(sym, descriptions[i]);
                    RuleEnum.EnumValues.Add(sym, values[i]);
                }
            }

            // Items is the same list as before, so it is passed as both old and new value;
            // ResetBindings then makes bound grids re-read every row.
            RaisePropertyChanged("Items", Items, Items);
            Items.ResetBindings();
        }

        /// <summary>
        /// Counterpart of MoveAttributeUp that moves a row one place down, or to the end when
        /// moveBottom is set; only attributes missing from the list return early. Example with 4
        /// rows: index 1 gives newIndex 2 and an insert, while index 2 gives newIndex 3, which
        /// reaches Items.Count-1, so the entry is appended at the end.
        /// </summary>
        public void MoveAttributeDown(DiaAttribute attribute, bool moveBottom)
        {
            var index = Items.IndexOf(attribute);
            if (index < 0)
            {
                return;
            }

            var newIndex = index + 1;

            // Items.Count-1 is the last index; when the target reaches it, the move is done as an
            // append to the end.
            if (newIndex >= Items.Count-1)
            {
                moveBottom = true;
            }

            if ((RuleClass != null) && (RuleClass.AllProperties.Count > index))
            {
                //Vardec is a reference within the property dictionary
                var vardec = RuleClass.AllProperties[index];
                if (RuleClass.Properties.Keys.Contains(vardec.VarName))
                {
                    // need to actually move the properties in the underlying dictionary in RuleInterfaceClass
                    // since this is how it winds up being generated in C#
                    // thus we have to do the freaky copy everything, re-add it in the new spot thing
                    // this could have been way easier if Properties remained a list
                    var list = RuleClass.Properties.ToList();
                    var itemToMove = list[index];
                    list.RemoveAt(index);
                    // After RemoveAt the list is one shorter, so Insert at newIndex puts the entry
                    // one step below its old place and Add puts it last.
                    if (moveBottom)
                    {
                        list.Add(itemToMove);
                    }
                    else
                    {
                        list.Insert(newIndex, itemToMove);
                    }
                    RuleClass.Properties.Clear();
                    foreach (var item in list)
                    {
                        RuleClass.Properties.Add(item.Key, item.Value);
                    }
                }

                foreach (var item in Items)
                {
                    item.UpdateMetaData(MetaDataProvider.GetMetaDataType(RuleClass.MetaDataReference));
                }
            }
            else if (RuleEnum != null)
            {
                var symToMove = RuleEnum.Symbols[index];

                // need to actually move the properties in the underlying dictionary in RuleInterfaceEnum
                // since this is how it winds up being generated in C#
                // thus we have to do the freaky copy everything, re-add it in the new spot thing
                // this could have been way easier if Properties remained a list
                var symbols = RuleEnum.Symbols.ToList();
                // The symbol is removed by value here, while the description and value lists below
                // are cut by index.
                symbols.Remove(symToMove);
                if (moveBottom)
                {
                    symbols.Add(symToMove);
                }
                else
                {
                    symbols.Insert(newIndex, symToMove);
                }

                var descripToMove = RuleEnum.EnumDescriptions[symToMove];
                var descriptions = RuleEnum.EnumDescriptions.Values.ToList();
                descriptions.RemoveAt(index);
                if (moveBottom)
                {
                    descriptions.Add(descripToMove);
                }
                else
                {
                    descriptions.Insert(newIndex, descripToMove);
                }

                var valueToMove = RuleEnum.EnumValues[symToMove];
                var values = RuleEnum.EnumValues.Values.ToList();
                values.RemoveAt(index);
                if (moveBottom)
                {
                    values.Add(valueToMove);
                }
                else
                {
                    values.Insert(newIndex, valueToMove);
                }

                // Same rebuild as in MoveAttributeUp: both dictionaries are refilled in the new
                // symbol order.
                RuleEnum.EnumDescriptions.Clear();
                RuleEnum.EnumValues.Clear();
                for (var i = 0; i < symbols.Count; i++)
                {
                    var sym = symbols[i];

                    RuleEnum.EnumDescriptions.Add(sym, descriptions[i]);
                    RuleEnum.EnumValues.Add(sym, values[i]);
                }
            }

            // Items is unchanged as an object; the event and ResetBindings only make the bindings
            // read the rows again.
            RaisePropertyChanged("Items", Items, Items);
            Items.ResetBindings();
        }


        #region Taskitem Properties
        /// <summary>
        /// The task item associated with this node
        /// </summary>
        public TaskItem TaskItem
        {
            get { return _taskItem; }
            // Assigning the task also hands it to both port ellipses so the ports see the same
            // task as the node. No change event is raised.
            set
            {
                _taskItem = value;
                _ellipseStart.TaskItem = _taskItem;
                _ellipseComplete.TaskItem = _taskItem;
            }
        }
        /// <summary>
        /// The link Taskitem for a start of new List
        /// </summary>
        public TaskItem LinkTask
        {
            // Used by arguments data nodes: Location reads and writes this task's
            // PositionDataNode.
            get { return _linkTask; }
            set
            {
                _linkTask = value;
            }
        }

        /// <summary>
        /// The start Taskitem for a End list
        /// </summary>
        public TaskItem StartTask
        {
            // Used by input data nodes: Location reads and writes this task's PositionDataNode,
            // and DeleteAtIndex removes its input variables by row index.
            get { return _startTask; }
            set
            {
                _startTask = value;
            }
        }

        /// <summary>
        /// Like most of the task properties that follow, this forwards to the TaskItem. Without a
        /// task the getter returns a fixed default, the setter drops the value, and no change event
        /// is raised.
        /// </summary>
        public bool DoCompileLink
        {
            get
            {
                if (_taskItem != null)
                    return _taskItem.DoCompileLink;
                return false;
            }

            set
            {
                if (_taskItem != null)
                    _taskItem.DoCompileLink = value;
            }
        }

        public string ClassName
        {
            get
            {
                if (_taskItem != null)
                    return _taskItem.ClassName;
                return "";
            }
            set
            {
                if (_taskItem != null)
                    _taskItem.ClassName = value;
            }
        }

        /// <summary>
        /// Hides the base Name and keeps the text in the base Text property, copying it to the
        /// task's name when a task is attached.
        /// </summary>
        public new string Name
        {
            get 
            { 
                return base.Text;
            }

            set
            {
                var oldValue = base.Text;
                base.Text = value;
                if (TaskItem != null)
                    TaskItem.Name = value;
                // Raised after both copies are written, so handlers see the same name on the node
                // and the task.
                RaisePropertyChanged("Name", oldValue, value);
            }
        }

        public string Description
        {
            // Shows the task's name, which the Name setter updates alongside the node text.
            get { return TaskItem.Name; }
        }

        public bool UseCloud
        {
            get
            {
                if (_taskItem != null)
                    return _taskItem.UseCloud;
                return false;
            }

            set
            {
                if (_taskItem != null)
                    _taskItem.UseCloud = value;
            }
        }

        public bool OptimizeResult
        {
            get
            {
                if (_taskItem != null)
                    return _taskItem.OptimizeResult;
                return false;
            }

            set
            {
                if (_taskItem != null)
                    _taskItem.OptimizeResult = value;
            }
        }

        public EnumOptimizeType OptimizeType
        {
            get 
            { 
                if (_taskItem != null)
                    return _taskItem.OptimizeType;
                return EnumOptimizeType.Minimize;
            }

            set 
            { 
                if (_taskItem != null)
                    _taskItem.OptimizeType = value;
            }
        }

        public EnumOptimizeMethod OptimizeMethod
        {
            get
            {
                if (_taskItem != null)
                    return _taskItem.OptimizeMethod;
                return EnumOptimizeMethod.Simplex;
            }

            set
            {
                if (_taskItem != null)
                    _taskItem.OptimizeMethod = value;
            }
        }

        public int OptimizeNumIterations
        {
            get
            {
                if (_taskItem != null)
                    return _taskItem.OptimizeNumIterations;
                return 0;
            }

            set
            {
                if (_taskItem != null)
                    _taskItem.OptimizeNumIterations = value;
            }
        }

        public int OptimizeMaxIterations
        {
            get
            {
                if (_taskItem != null)
                    return _taskItem.OptimizeMaxIterations;
                return 0;
            }

            set
            {
                if (_taskItem != null)
                    _taskItem.OptimizeMaxIterations = value;
            }
        }

        public string ResultSet
        {
            get
            {
                if (_taskItem != null)
                    return _taskItem.ResultSet;
                return "";
            }

            set
            {
                if (_taskItem != null)
                    _taskItem.ResultSet = value;
            }
        }

        public bool InSequence
        {
            get
            {
                if (TaskItem != null)
                    return TaskItem.InSequence;
                // Without a task the node counts as in sequence, unlike the boolean settings
                // around it, which default to false.
                return true;
            }

            set
            {
                if (TaskItem != null)
                    TaskItem.InSequence = value;
            }
        }

        public EnumLoopType LoopType
        {
            get
            {
                if (TaskItem != null)
                    return TaskItem.LoopType;
                return EnumLoopType.LoopIndex;
            }

            set
            {
                if (TaskItem != null)
                    TaskItem.LoopType = value;
            }
        }

        /// <summary>
        /// ListName, VariableName and VariableType fall back to the text "null" rather than a null
        /// reference when no task is attached.
        /// </summary>
        public string ListName
        {
            get
            {
                if (TaskItem != null)
                    return TaskItem.ListName;
                return "null";
            }

            set
            {
                if (TaskItem != null)
                    TaskItem.ListName = value;
            }
        }

        public string VariableName
        {
            get
            {
                if (TaskItem != null)
                    return TaskItem.VariableName;
                return "null";
            }

            set
            {
                if (TaskItem != null)
                    TaskItem.VariableName = value;
            }
        }

        public bool DoCheckInput
        {
            get
            {
                if (TaskItem != null)
                    return TaskItem.DoCheckInput;
                return false;
            }

            set
            {
                if (TaskItem != null)
                    TaskItem.DoCheckInput = value;
            }
        }

        public bool DoWriteLog
        {
            get
            {
                if (TaskItem != null)
                    return TaskItem.DoWriteLog;
                return false;
            }

            set
            {
                if (TaskItem != null)
                    TaskItem.DoWriteLog = value;
            }
        }

        public string VariableType
        {
            get
            {
                if (TaskItem != null)
                    return TaskItem.VariableType;
                return "null";
            }

            set
            {
                if (TaskItem != null)
                    TaskItem.VariableType = value;
            }
        }

        /// <summary>
        /// The index bounds and step are kept as text, so their defaults are the string "0" rather
        /// than a number.
        /// </summary>
        public string IndexStart
        {
            get
            {
                if (TaskItem != null)
                    return TaskItem.IndexStart;
                return "0";
            }

            set
            {
                if (TaskItem != null)
                    TaskItem.IndexStart = value;
            }
        }

        public string IndexEnd
        {
            get
            {
                if (TaskItem != null)
                    return TaskItem.IndexEnd;
                return "0";
            }

            set
            {
                if (TaskItem != null)
                    TaskItem.IndexEnd = value;
            }
        }

        public string IndexStep
        {
            get
            {
                if (TaskItem != null)
                    return TaskItem.IndexStep;
                return "0";
            }

            set
            {
                if (TaskItem != null)
                    TaskItem.IndexStep = value;
            }
        }

        /// <summary>
        /// The condition is stored in the task's Script, not in this node's own Script property.
        /// </summary>
        public string Condition
        {
            get
            {
                if (TaskItem != null)
                    return TaskItem.Script;
                return "";
            }

            set
            {
                if (TaskItem != null)
                    TaskItem.Script = value;
            }
        }

        public EnumHDF5ReadWrite ReadWrite
        {
            get
            {
                if (TaskItem != null)
                    return TaskItem.ReadWrite;
                return EnumHDF5ReadWrite.Read;
            }

            set
            {
                if (TaskItem != null)
                    TaskItem.ReadWrite = value;
            }
        }

        public string RuleType
        {
            get
            {
                if (TaskItem != null)
                    return TaskItem.RuleType;
                return "";
            }

            set
            {
                if (TaskItem != null)
                    TaskItem.RuleType = value;
            }
        }

        public string ArrayName
        {
            get
            {
                if (TaskItem != null)
                    return TaskItem.ArrayName;
                return "";
            }

            set
            {
                if (TaskItem != null)
                    TaskItem.ArrayName = value;
            }
        }

        public string HDF5Group
        {
            get
            {
                if (TaskItem != null)
                    return TaskItem.HDF5Group;
                return "";
            }

            set
            {
                if (TaskItem != null)
                    TaskItem.HDF5Group = value;
            }
        }

        public string HDF5Table
        {
            get
            {
                if (TaskItem != null)
                    return TaskItem.HDF5Table;
                return "";
            }

            set
            {
                if (TaskItem != null)
                    TaskItem.HDF5Table = value;
            }
        }

        /// <summary>
        /// HDF5Mode maps to the task's Replace setting and defaults to ReplaceAll without a task.
        /// </summary>
        public HDF5Mode HDF5Mode
        {
            get
            {
                if (TaskItem != null)
                    return TaskItem.Replace;
                return HDF5Mode.ReplaceAll;
            }

            set
            {
                if (TaskItem != null)
                    TaskItem.Replace = value;
            }
        }

        public int KeyColumnIndex
        {
            get
            {
                if (TaskItem != null)
                    return TaskItem.KeyColumnIndex;
                return 0;
            }

            set
            {
                if (TaskItem != null)
                    TaskItem.KeyColumnIndex = value;
            }
        }

        public string KeyValue
        {
            get
            {
                if (TaskItem != null)
                    return TaskItem.KeyValue;
                return "";
            }

            set
            {
                if (TaskItem != null)
                    TaskItem.KeyValue = value;
            }
        }

        public string RowIndexStart
        {
            get
            {
                if (TaskItem != null)
                    return TaskItem.RowIndexStart;
                return "";
            }

            set
            {
                if (TaskItem != null)
                    TaskItem.RowIndexStart = value;
            }
        }

        public string CountRows
        {
            get
            {
                if (TaskItem != null)
                    return TaskItem.CountRows;
                return "";
            }

            set
            {
                if (TaskItem != null)
                    TaskItem.CountRows = value;
            }
        }

        /// <summary>
        /// With no task the getter gives a null reference, unlike the empty-string defaults above.
        /// </summary>
        public string UserTaskType
        {
            get
            {
                if (TaskItem != null)
                    return TaskItem.UserTaskType;
                return null;
            }

            set
            {
                TaskItem.UserTaskType = value;
            }
        }

        public string TaskLink
        {
            get
            {
                if (TaskItem != null)
                    return TaskItem.TaskLink;
                return null;
            }

            set
            {
                TaskItem.TaskLink = value;
            }
        }

        /// <summary>
        /// The four break-condition setters, unlike the plain pass-throughs, raise a change with
        /// the task's previous value; with no task nothing is stored or raised.
        /// </summary>
        public bool HasBreakConditionBefore
        {
            get
            {
                if (TaskItem != null)
                    return TaskItem.HasBreakConditionBefore;
                return false;
            }

            set
            {
                if (TaskItem != null)
                {
                    var oldValue = TaskItem.HasBreakConditionBefore;
                    TaskItem.HasBreakConditionBefore = value;
                    RaisePropertyChanged("HasBreakConditionBefore", oldValue, value);
                }
            }
        }

        public bool HasBreakConditionAfter
        {
            get
            {
                if (TaskItem != null)
                    return TaskItem.HasBreakConditionAfter;
                return false;
            }

            set
            {
                if (TaskItem != null)
                {
                    var oldValue = TaskItem.HasBreakConditionAfter;
                    TaskItem.HasBreakConditionAfter = value;
                    RaisePropertyChanged("HasBreakConditionAfter", oldValue, value);
                }
            }
        }

        public string BreakConditionBefore
        {
            get
            {
                if (TaskItem != null)
                    return TaskItem.BreakConditionBefore;
                return "";
            }

            set
            {
                if (TaskItem != null)
                {
                    var oldValue = TaskItem.BreakConditionBefore;
                    TaskItem.BreakConditionBefore = value;
                    RaisePropertyChanged("BreakConditionBefore", oldValue, value);
                }
            }
        }


        public string BreakConditionAfter
        {
            get
            {
                if (TaskItem != null)
                    return TaskItem.BreakConditionAfter;
                return "";
            }

            set
            {
                if (TaskItem != null)
            {
                var oldValue = TaskItem.BreakConditionAfter;
                TaskItem.BreakConditionAfter = value;
                    RaisePropertyChanged("BreakConditionAfter", oldValue, value);                    
                }
            }
        }

        #endregion TaskItem Properties

        #region Rule Class Properties
        /// <summary>
        /// Set for nodes that show a rule class. Wherever both are tested, RuleClass is checked
        /// before RuleEnum, and SelectedMetaData reads it directly.
        /// </summary>
        public RuleInterfaceClass RuleClass
        {
            get { return _ruleClass; }
            set
            {
                _ruleClass = value;
            }
        }
        public RuleInterfaceEnum RuleEnum
        {
            get { return _ruleEnum; }
            set
            {
                _ruleEnum = value;
            }
        }

        public bool IsDataNode
        {
            get { return _isDataNode; }
            set
            {
                _isDataNode = value;
            }
        }

        /// <summary>
        /// Reads the class model, else the enum model, else returns an empty string; writes go to
        /// the same object and are dropped when neither is set.
        /// </summary>
        public String Namespace
        {
            get
            {
                if (RuleClass != null)
                    return RuleClass.Namespace;
                if (RuleEnum != null)
                    return RuleEnum.Namespace;
                return "";
            }

            set
            {
                if (RuleClass != null)
                    RuleClass.Namespace = value;
                else if (RuleEnum != null)
                    RuleEnum.Namespace = value;
            }
        }

        /// <summary>
        /// Same lookup order as Namespace: class first, then enum, then an empty string.
        /// </summary>
        public String TypeName
        {
            get
            {
                if (RuleClass != null)
                    return RuleClass.TypeName;
                if (RuleEnum != null)
                    return RuleEnum.TypeName;
                return "";
            }

            set
            {
                if (RuleClass != null)
                    RuleClass.TypeName = value;
                else if (RuleEnum != null)
                    RuleEnum.TypeName = value;
            }
        }

        /// <summary>
        /// Setting the templates clears SelectedMetaData when its current value is not a key of the
        /// new dictionary. Because that lookup reads SelectedMetaData, this setter needs a non-null
        /// dictionary and a node with RuleClass set.
        /// </summary>
        public Dictionary<string, Type> Templates
        {
            get { return _templates; }
            set
            {
                _templates = value;

                if (!Templates.ContainsKey(SelectedMetaData))
                {
                    SelectedMetaData = string.Empty;
                }

                // The old value is passed as null, so handlers cannot compare it with the previous
                // dictionary.
                RaisePropertyChanged("Templates", null, value);
            }
        }

        /// <summary>
        /// Backed by the class's MetaDataReference. The getter turns a null reference into an empty
        /// string and stores that back on the class. The setter returns when the value is
        /// unchanged; otherwise every row drops its metadata and, unless the new name is blank,
        /// reloads it from MetaDataProvider.
        /// </summary>
        public string SelectedMetaData
        {
            get { return RuleClass.MetaDataReference ?? (RuleClass.MetaDataReference = string.Empty); }
            set
            {
                // change template reference.
                if (RuleClass.MetaDataReference == value)
                    return;

                RuleClass.MetaDataReference = value;

                foreach (var item in Items)
                {
                    item.ClearMetaData();

                    if (!string.IsNullOrWhiteSpace(value))
                        item.UpdateMetaData(MetaDataProvider.GetMetaDataType(value));
                }

                RaisePropertyChanged("SelectedMetaData", null, value);
            }
        }
        #endregion

        /// <summary>
        /// This controls whether the DataGrid inside a node gets a blank to the left of each row
        /// so that it is clear what the properties are that are dangling in the graph.
        /// </summary>
        public DataGridRowDetailsVisibilityMode ShowRowDetails
        {
            get { return _showRowDetails; }
            set
            {
                var oldValue = _showRowDetails;
                _showRowDetails = value;
                RaisePropertyChanged("ShowRowDetails", oldValue, value);
            }
        }

        /// <summary>
        /// The script associated with the script node. 
        /// </summary>
        public String Script
        {
            get { return _script; }
            // Changing Script raises no change event, unlike the visibility properties below.
            set
            {
                _script = value;
            }
        }

        public Visibility VisibilityValues
        {
            get { return _visibilityValues; }
            // Raises a change on every assignment, even when the value is the same.
            set
            {
                var oldVisibilityValues = _visibilityValues;
                _visibilityValues = value;
                RaisePropertyChanged("VisibilityValues", oldVisibilityValues, value);
            }
        }

        public Visibility VisibilityComment
        {
            get { return _visibilityComment; }
            set
            {
                var oldVisibilityComment = _visibilityComment;
                _visibilityComment = value;
                RaisePropertyChanged("VisibilityComment", oldVisibilityComment, value);
            }
        }

        /// <summary>
        /// Width of Node
        /// </summary>
        public double Width { get; set; }
        

        /// <summary>
        /// Node figure shape type
        /// </summary>
        public NodeFigure Figure
        {
            get { return _Figure; }
            // Only a real change raises an event, so LoadFromXElement assigning the same figure
            // stays silent.
            set
            {
                if (_Figure != value)
                {
                    NodeFigure old = _Figure;
                    _Figure = value;
                    RaisePropertyChanged("Figure", old, value);
                }
            }
        }

        /// <summary>
        /// Make a <c>System.Xml.Linq.XElement</c> object that represents this object.
        /// </summary>
        /// <param name="nodename">the <c>XName</c> you want to use for the element</param>
        /// <returns>an <c>XElement</c> object that represents the values in this object</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public override XElement MakeXElement(XName nodename)
        {
            // Only Figure is added to what the base writes; the attribute rows and task settings
            // are not part of this XML.
            var e = base.MakeXElement(nodename);
            e.Add(XHelper.AttributeEnum<NodeFigure>("Figure", Figure, NodeFigure.Rectangle));
            return e;
        }

        /// <summary>
        /// Reads node values from an <see cref="T:System.Xml.Linq.XElement"/>.
        /// </summary>
        /// <param name="e"><see cref="T:System.Xml.Linq.XElement"/> to read data from. This is a
        /// &lt;Node&gt; element.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public override void LoadFromXElement(XElement e)
        {
            // Reads the same attribute back with Rectangle as the fallback, so MakeXElement and
            // this method round-trip the figure. Assigning through Figure raises a change only
            // when the value differs.
            base.LoadFromXElement(e);
            Figure = XHelper.ReadEnum<NodeFigure>("Figure", e, NodeFigure.Rectangle);
        }

        /// <summary>
        /// Copies and allocates a new copy of the node with this node's data.
        /// </summary>
        /// <returns>The clone.</returns>
        /// <remarks>This makes a new copy of the node, but not copies of its connected links.
        /// Normally used by commands like copy-paste.</remarks>
        public override object Clone()
        {
            // This doesn't copy the ports; assume that port collections aren't even serializable.
            // (However a GraphLinksModelNodeData derived class might add a serializable collection of ports.)
            var d = (DiaNodeData)base.Clone();
            // Each row is rebuilt with the DiaAttribute constructor, so the clone's list holds new
            // attribute objects; they still carry the source row's DiaNodeData, RuleClass and
            // RuleEnum references.
            var newItems = new BindingList<DiaAttribute>();
            foreach (DiaAttribute item in Items)
            {
                newItems.Add(new DiaAttribute(item.DiaNodeData, item.RuleClass, item.RuleEnum, item.MemberIndex, item.Name, item.Type, item.Min, item.Max, item.Comment, item.Value, item.IsKey, item.Figure, item.Color, item.OptionalValue));
            }
            // Assigning through the Items setter hooks the delete handler on the clone's own list.
            d.Items = newItems;
            // The clone gets its own port ellipses so changes to its ports or task do not reach this node.
            d._ellipseStart = new DiaEllipseAttributes { IsStart = true, IsPortVisible = _ellipseStart.IsPortVisible };
            d._ellipseComplete = new DiaEllipseAttributes { IsPortVisible = _ellipseComplete.IsPortVisible };
            // TaskItem is assigned after the new ellipses exist so its setter hands the task to
            // them. The task object itself is the same one this node uses.
            d.TaskItem = TaskItem;
            return d;
        }

        /// <summary>
        /// Replacing the list moves the ListChanged subscription from the old list to the new one
        /// and turns on add, remove and edit so a bound grid can change rows. Assigning the current
        /// list does nothing, and null throws.
        /// </summary>
        public BindingList<DiaAttribute> Items
        {
            get { return _Items; }
            set
            {
                if (_Items != value)
                {
                    if (value == null)
                        throw new System.NullReferenceException("Items");
                    var old = _Items;
                    old.ListChanged -= Items_ListChanged;
                    _Items = value;
                    _Items.AllowNew = true;
                    _Items.AllowRemove = true;
                    _Items.AllowEdit = true;
                    _Items.ListChanged += Items_ListChanged;
                    _Items.RaiseListChangedEvents = true;
                    // The old list is passed so handlers can tell which list was replaced.
                    RaisePropertyChanged("Items", old, value);
                }
            }
        }


    }
}
