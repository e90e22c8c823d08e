/*
 * Represents one task node on a rule diagram as a ModelViewItem. Init sizes the node from its
 * TaskItemType, registers it in a ModelView and, for Run types, adds a child model view. Most
 * settings are properties that, when LinkItemSource is set, read and write the linked source
 * TaskItem instead of this item's fields, so linked items share one set of values. Copy and the
 * copy constructor rely on CopyFrom, which copies the settings and the three variable collections
 * but clears breakpoints and detaches the copy from its view, link view, task reference and user
 * object. Connection checks and child view sizes are handed to the TaskItemType.
 */
using GALDALOR.ShipRules.Common;
using System;
using System.Xml.Serialization;

namespace GALDALOR.ShipRules.RuleDiagram.Model
{
    //==================================================================================
    // ModelView Item for a BRIXL task
    // In BRIXL code tasks can be of different kind, such as "Script", "HDF5 Read", "Math", etc. 
    // The task types are defined as instances of the class 'ItemType'
    // An instance of this class maintains all the ItemTypes
    //==================================================================================
    [Serializable]
    public class TaskItem : ModelViewItem
    {
        /// <summary>
        /// The backing fields below are used only while LinkItemSource is null. Once an item is
        /// linked, the properties use the source's values instead, and these fields keep whatever
        /// was stored before linking.
        /// </summary>
        private EnumLoopType _loopType;
        private string _listName;
        private string _variableName;
        private string _resultSet;
        private bool _useCloud;
        private bool _doCheckInput;
        private bool _doWriteLog;


        private string _variableType;
        /// <summary>
        /// These initializers are the values a new, unlinked item reports before CopyFrom or a
        /// setter changes them. InSequence starts true and the index bounds and step start as the
        /// text "0", "0" and "1".
        /// </summary>
        private bool _inSequence = true;
        private string _indexStart = "0";
        private string _indexEnd = "0";
        private string _indexStep = "1";
        private string _taskLink;
        /// <summary>
        /// Init or the TaskType setter assigns this field. HasChildModelView, AcceptConnectionTo
        /// and GetChildModelViewSize read the field directly, so they use this item's own type even
        /// when the item is linked.
        /// </summary>
        private TaskItemType _taskType;
        private string _interfaceName;
        private string _interfaceTypeName;
        private EnumHDF5ReadWrite _readWrite;
        private string _ruleType = "";
        private string _arrayName = "";
        private string _hDF5Group = "";
        private string _hDF5Table = "";
        /// <summary>
        /// This field backs the property named Replace.
        /// </summary>
        private HDF5Mode _hdf5Mode;
        private int _keyColumnIndex;
        private string _keyValue = "";
        private string _rowIndexStart = "";
        private string _countRows = "";
        private string _userTaskType;

        /// <summary>
        /// Each instance gets its own three collections here, so the collection getters return a
        /// non-null object unless a setter assigns null.
        /// </summary>
        private TaskPropertyCollection _inputVariables = new TaskPropertyCollection();
        private TaskPropertyCollection _localVariables = new TaskPropertyCollection();
        private TaskPropertyCollection _propertyEntries = new TaskPropertyCollection();
        private string _className = "ClassName";
        private bool _doCompileLink;
        private bool _optimizeResult;
        private EnumOptimizeType _optimizeType;
        private EnumOptimizeMethod _optimizeMethod = EnumOptimizeMethod.DifferentialEvolution;
        private int _optimizeNumIterations;
        /// <summary>
        /// OptimizeMethod defaults to DifferentialEvolution and the maximum iteration count to
        /// 40000, while OptimizeNumIterations starts at 0.
        /// </summary>
        private int _optimizeMaxIterations = 40000;

        //=================================
        public TaskItem()
        {
        }

        /// <summary>
        /// Builds a copy that is registered in modelView. Init runs first with the source's type
        /// and user object, and then CopyFrom copies the settings.
        /// </summary>
        public TaskItem(ModelView modelView, TaskItem itemToCopy)
        {
            // Init reads EnumItemType from the source's TaskType, so that type must not be null.
            // Init also adds this item to modelView.ModelViewItems when modelView is not null and,
            // for a Run type, creates a child model view.
            Init(modelView, itemToCopy.TaskType, itemToCopy.UserObject );
            CopyFrom( itemToCopy );
            // CopyFrom ends by setting ModelView and UserObject to null, so both are assigned
            // again here. TaskRef and LinkModelView stay null.
            ModelView = modelView;
            UserObject = itemToCopy.UserObject;
        }

        /// <summary>
        /// The copy is built with the parameterless constructor, so Init never runs. It is not
        /// added to any ModelViewItems list, gets no child model view from Init, and takes its
        /// size, position and type only from CopyFrom.
        /// </summary>
        public override ModelViewItem Copy()
        {
            TaskItem copy = new TaskItem();
            copy.CopyFrom(this);
            return copy;
        }

        //=========================================================
        // Copy properties of 'this' from another item
        //
        public override void CopyFrom(ModelViewItem item)
        {
            // An argument that is not a TaskItem is ignored and leaves this item unchanged.
            TaskItem from = item as TaskItem;                       if (from == null)                        return;
            // Each assignment uses the public properties on both sides. A linked source therefore
            // supplies the values read, and when this item is itself linked, the writes land on
            // its source rather than on its own fields.
            Position = from.Position;
            Height = from.Height;
            Width = from.Width;
            Name = from.Name;
            ArrayName = from.ArrayName;
            CountRows = from.CountRows;
            HDF5Group = from.HDF5Group;
            HDF5Table = from.HDF5Table;
            IndexEnd = from.IndexEnd;
            IndexStart = from.IndexStart;
            IndexStep = from.IndexStep;
            InSequence = from.InSequence;
            ItemType = from.ItemType;
            KeyColumnIndex = from.KeyColumnIndex;
            KeyValue = from.KeyValue;
            ListName = from.ListName;
            LoopType = from.LoopType;
            ReadWrite = from.ReadWrite;
            Replace = from.Replace;
            RowIndexStart = from.RowIndexStart;
            Script = from.Script;
            TaskLink = from.TaskLink;
            // TaskType copies the reference, so both items share one TaskItemType instance.
            // AcceptConnectionTo's list lookup depends on that shared identity.
            TaskType = from.TaskType;
            UserTaskType = from.UserTaskType;
            VariableName = from.VariableName;

            ResultSet = from.ResultSet;
            DoCheckInput = from.DoCheckInput;
            OptimizeResult = from.OptimizeResult;
            OptimizeType = from.OptimizeType;
            OptimizeMethod = from.OptimizeMethod;
            OptimizeNumIterations = from.OptimizeNumIterations;
            OptimizeMaxIterations = from.OptimizeMaxIterations;

            DoWriteLog = from.DoWriteLog;            
            VariableType = from.VariableType;
            InterfaceName = from.InterfaceName;
            InterfaceTypeName = from.InterfaceTypeName;
            RuleType = from.RuleType;
            DoCompileLink = from.DoCompileLink;
            ClassName = from.ClassName;
            UseCloud = from.UseCloud;

            // These fill this item's existing collections from the source's through
            // TaskPropertyCollection.CopyFrom. The collection objects themselves are not
            // reassigned.
            PropertyEntries.CopyFrom( from.PropertyEntries );
            LocalVariables.CopyFrom( from.LocalVariables );
            InputVariables.CopyFrom( from.InputVariables );

            // Not sure if we should copy these
            DoCollectRuleEvents = false;
            // Together with the line above, these set rule-event collection and all four
            // breakpoint flags to false, so a copy does not take over the source's stops.
            HasBreakpointAfter = false;
            HasBreakpointBefore = false;
            HasBreakConditionBefore = false;
            HasBreakConditionAfter = false;

            // Can not copy these
            LinkModelView = null;
            // With ModelView, LinkModelView, TaskRef and UserObject all null, a copy made by Copy
            // is detached from any view until a caller attaches it.
            ModelView = null;

            TaskRef = null;
            UserObject = null;
        }

        /// <summary>
        /// Creates a new item of the given type. A null modelView builds an item that is not
        /// registered in any view.
        /// </summary>
        public TaskItem(ModelView modelView, TaskItemType type,
                       object userObject)
        {
            Init(modelView, type, userObject);
        }

        /// <summary>
        /// Sets the type, view registration, user object and default geometry. It also creates the
        /// child model view for Run types.
        /// </summary>
        private void Init( ModelView modelView, TaskItemType type, object userObject )
        {
            // Writes the field directly rather than going through the TaskType setter.
            _taskType = type;
            if (modelView != null)
            {
                ModelView = modelView;
                // Registration happens inside Init, so an item built with a view is already in
                // that view's ModelViewItems when the constructor returns.
                ModelView.ModelViewItems.Add(this);
            }

            UserObject = userObject;

            // ItemType comes from the task type, so a null type throws here. Every item starts at
            // 50 by 50. Script, Run and UserDef become 60 wide, and LoopStart and LoopEnd become
            // 70 high. A LoopStart therefore ends at 50 wide by 70 high.
            ItemType = _taskType.EnumItemType;
            Width = 50d;
            Height = 50d;
            if (ItemType == EnumItemTypes.Script || ItemType == EnumItemTypes.Run || ItemType == EnumItemTypes.UserDef)
            {
                Width = 60d;
            }
            else if (ItemType == EnumItemTypes.LoopStart)
            {
                Height = 70d;
            }
            else if (ItemType == EnumItemTypes.LoopEnd)
            {
                Height = 70d;
            }

            // Only Run types get a child model view here. AddChildModelView is called first
            // because the following lines set ChildModelView.Size.
            if (_taskType.EnumItemType == EnumItemTypes.Run)
            {
                AddChildModelView();

                // Inside this branch ItemType equals Run, so the size chosen is M. If the type was
                // built with a child view, its table maps M to 2000 by 1200.
                if (ItemType == EnumItemTypes.Script)
                {
                    ChildModelView.Size = ModelView.EnumModelViewSize.XS;
                }
                else
                {
                    ChildModelView.Size = ModelView.EnumModelViewSize.M;
                }
            }            
        }

        //=================================================================================
        // properties
        //
        public bool InSequence 
        { 
            // This property and the linked-item properties below forward reads and writes to
            // LinkItemSource when it is set, cast to TaskItem. A source that is not a TaskItem
            // makes the cast throw InvalidCastException. Forwarding through the source's property
            // follows a chain of links to its last item.
            get 
            { 
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource).InSequence;
                return _inSequence; 
            } 
            set 
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource).InSequence = value;
                else _inSequence = value; 
            } 
        }
        public EnumLoopType LoopType 
        { 
            get 
            {
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource).LoopType;
                return _loopType; 
            } 
            set 
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource).LoopType = value;
                else _loopType = value; 
            } 
        }
        public string ListName 
        { 
            get 
            {
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource).ListName;
                return _listName; 
            } 
            set
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource).ListName = value;
                else _listName = value; 
            } 
        }
        public string VariableName 
        { 
            get
            {
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource).VariableName;
                return _variableName; 
            } 
            set 
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource).VariableName = value;
                else _variableName = value; 
            } 
        }
        public string ResultSet
        {
            get
            {
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource).ResultSet;
                return _resultSet;
            }
            set
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource).ResultSet = value;
                else _resultSet = value;
            }
        }
        public bool UseCloud
        {
            get
            {
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource).UseCloud;
                return _useCloud;
            }
            set
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource).UseCloud = value;
                else _useCloud = value;
            }
        }
        public bool DoCheckInput
        {
            get
            {
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource).DoCheckInput;
                return _doCheckInput;
            }
            set
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource).DoCheckInput = value;
                else _doCheckInput = value;
            }
        }
        public bool DoWriteLog
        {
            get
            {
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource).DoWriteLog;
                return _doWriteLog;
            }
            set
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource).DoWriteLog = value;
                else _doWriteLog = value;
            }
        }
        public string VariableType
        { 
            get
            {
                // The getter reads the source's field rather than its property, so it follows only
                // one level of link, while the setter goes through the source's property.
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource)._variableType;
                return _variableType; 
            } 
            set 
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource).VariableType = value;
                else _variableType = value; 
            } 
        }
        /// <summary>
        /// The index start, end and step are kept as text. Nothing in this class parses or
        /// range-checks them.
        /// </summary>
        public string IndexStart 
        { 
            get
            {
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource).IndexStart;
                return _indexStart; 
            } 
            set 
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource).IndexStart = value;
                else _indexStart = value; 
            } 
        }
        public string IndexEnd
        {
            get
            {
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource).IndexEnd; 
                return _indexEnd; 
            } 
            set 
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource).IndexEnd = value;
                else _indexEnd = value; 
            } 
        }
        public string IndexStep 
        { 
            get
            {
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource).IndexStep;
                return _indexStep; 
            } 
            set 
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource).IndexStep = value;
                else _indexStep = value; 
            } 
        }
        public string TaskLink 
        { 
            get 
            {
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource).TaskLink;
                return _taskLink; 
            } 
            set 
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource).TaskLink = value;
                else _taskLink = value; 
            } 
        }
        /// <summary>
        /// Setting TaskType only replaces the reference. Init does not run again, so ItemType, size
        /// and any child model view stay as first set.
        /// </summary>
        public TaskItemType TaskType 
        { 
            get 
            { 
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource).TaskType; 
                return _taskType; 
            } 
            set 
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource).TaskType = value;
                else _taskType = value; 
            } 
        }

        //=================================================================================
        //
        public override bool HasChildModelView { get { return _taskType != null && _taskType.HasChildModelView; } 
            // The getter and setter use this item's _taskType, not the linked source. A null type
            // reads as false and ignores writes. A write changes the shared TaskItemType, so it
            // affects every item holding that same instance.
            set { if (_taskType != null)  _taskType.HasChildModelView = value; } }

        public string InterfaceName
        {
            get
            {
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource).InterfaceName;
                return _interfaceName;
            }
            set
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource).InterfaceName = value;
                else _interfaceName = value;
            }
        }
        public string InterfaceTypeName
        {
            get
            {
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource).InterfaceTypeName;
                return _interfaceTypeName;
            }
            set
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource).InterfaceTypeName = value;
                else _interfaceTypeName = value;
            }
        }
        //===============================================
        // HDF5 properties
        //
        public EnumHDF5ReadWrite ReadWrite
        {
            get
            {
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource).ReadWrite;
                return _readWrite;
            }
            set
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource).ReadWrite = value;
                else _readWrite = value;
            }
        }
        //===============================================
        // Rule link properties
        //
        public string RuleType
        {
            get
            {
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource).RuleType;
                return _ruleType;
            }
            set
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource).RuleType = value;
                else _ruleType = value;
            }
        }
        public string ArrayName
        {
            get
            {
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource).ArrayName;
                return _arrayName;
            }
            set
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource).ArrayName = value;
                else _arrayName = value;
            }
        }
        public string HDF5Group
        {
            get
            {
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource).HDF5Group;
                return _hDF5Group;
            }
            set
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource).HDF5Group = value;
                else _hDF5Group = value;
            }
        }
        public string HDF5Table
        {
            get
            {
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource).HDF5Table;
                return _hDF5Table;
            }
            set
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource).HDF5Table = value;
                else _hDF5Table = value;
            }
        }
        /// <summary>
        /// Replace exposes the HDF5Mode value held in _hdf5Mode.
        /// </summary>
        public HDF5Mode Replace
        {
            get
            {
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource).Replace;
                return _hdf5Mode;
            }
            set
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource).Replace = value;
                else _hdf5Mode = value;
            }
        }
        /// <summary>
        /// KeyColumnIndex is an int that starts at 0 and is not range-checked here.
        /// </summary>
        public int KeyColumnIndex
        {
            get
            {
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource).KeyColumnIndex;
                return _keyColumnIndex;
            }
            set
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource).KeyColumnIndex = value;
                else _keyColumnIndex = value;
            }
        }
        /// <summary>
        /// KeyValue, RowIndexStart and CountRows start as empty strings rather than null.
        /// </summary>
        public string KeyValue
        {
            get
            {
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource).KeyValue;
                return _keyValue;
            }
            set
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource).KeyValue = value;
                else _keyValue = value;
            }
        }
        public string RowIndexStart
        {
            get
            {
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource).RowIndexStart;
                return _rowIndexStart;
            }
            set
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource).RowIndexStart = value;
                else _rowIndexStart = value;
            }
        }
        public string CountRows
        {
            get
            {
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource).CountRows;
                return _countRows;
            }
            set
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource).CountRows = value;
                else _countRows = value;
            }
        }
        /// <summary>
        /// The getter returns the collection object itself, so a caller that adds to it changes
        /// this item, or the linked source, directly. The setter replaces the whole collection.
        /// </summary>
        public TaskPropertyCollection InputVariables
        {
            get
            {
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource).InputVariables;
                return _inputVariables;
            }
            set
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource).InputVariables = value;
                else _inputVariables = value;
            }
        }
        public TaskPropertyCollection LocalVariables
        {
            get
            {
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource).LocalVariables;
                return _localVariables;
            }
            set
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource).LocalVariables = value;
                else _localVariables = value;
            }
        }
         // Task Property Entries
        public TaskPropertyCollection PropertyEntries
        {
            get
            {
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource).PropertyEntries;
                return _propertyEntries;
            }
            set
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource).PropertyEntries = value;
                else _propertyEntries = value;
            }
        }
        public string UserTaskType
        {
            get
            {
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource).UserTaskType;
                return _userTaskType;
            }
            set
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource).UserTaskType = value;
                else _userTaskType = value;
            }
        }
        // Returns the property entry with the given name, adding a new one if none exists
        public TaskPropertyEntry GetPropertyEntry(string name)
        {
            // Uses PropertyEntries, so on a linked item the lookup and the added entry affect
            // the source's list.
            foreach (var entry in PropertyEntries)
            {
                // String == compares ordinally and case-sensitively. With duplicate names, the
                // first match in list order is returned.
                if (entry.Name == name)
                {
                    return entry;
                }
            }

            // On a miss a new entry is appended, so a second call with the same name returns this
            // same entry instead of adding another.
            var taskPropertyEntry = new TaskPropertyEntry();
            taskPropertyEntry.Name = name;
            PropertyEntries.Add(taskPropertyEntry);
            return taskPropertyEntry;
        }
        public bool DoCompileLink
        { 
            get
            {
                // From DoCompileLink through OptimizeMaxIterations the properties read and write
                // the source's fields directly. Only the first LinkItemSource is followed, not a
                // chain of links.
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource)._doCompileLink;
                return _doCompileLink; 
            } 
            set 
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource)._doCompileLink = value;
                else _doCompileLink = value; 
            } 
        }
        public string ClassName
        { 
            get
            {
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource)._className;
                return _className; 
            } 
            set 
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource)._className = value;
                else _className = value; 
            } 
        }
        //Optimize properties
        public bool OptimizeResult
        {
            get
            {
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource)._optimizeResult;
                return _optimizeResult;
            }
            set
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource)._optimizeResult = value;
                else _optimizeResult = value;
            }
        }
        public EnumOptimizeType OptimizeType
        {
            get
            {
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource)._optimizeType;
                return _optimizeType;
            }
            set
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource)._optimizeType = value;
                else _optimizeType = value;
            }
        }
        public EnumOptimizeMethod OptimizeMethod
        {
            get
            {
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource)._optimizeMethod;
                return _optimizeMethod;
            }
            set
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource)._optimizeMethod = value;
                else _optimizeMethod = value;
            }
        }

        public int OptimizeNumIterations
        {
        // OptimizeNumIterations starts at 0. Nothing in this class compares it with
        // OptimizeMaxIterations.
        get
        {
            if (LinkItemSource != null) return ((TaskItem)LinkItemSource)._optimizeNumIterations;
            return _optimizeNumIterations;
        }
        set
        {
            if (LinkItemSource != null) ((TaskItem)LinkItemSource)._optimizeNumIterations = value;
            else _optimizeNumIterations = value;
        }
    }
        public int OptimizeMaxIterations
        {
            get
            {
                if (LinkItemSource != null) return ((TaskItem)LinkItemSource)._optimizeMaxIterations;
                return _optimizeMaxIterations;
            }
            set
            {
                if (LinkItemSource != null) ((TaskItem)LinkItemSource)._optimizeMaxIterations = value;
                else _optimizeMaxIterations = value;
            }
        }
        //=================================================================================
        //
        public override bool AcceptConnectionTo(ModelViewItem toItem)
        {
            // Uses this item's own _taskType, not a linked source's. A null type throws
            // NullReferenceException.
            return _taskType.AcceptConnectionTo(toItem);
        }
        public override System.Windows.Size GetChildModelViewSize(ModelView.EnumModelViewSize enumSize)
        {
            // Returns the type's table entry for enumSize, or the 1200 by 1200 fallback when the
            // type has no entry for it.
            return _taskType.GetChildModelViewSize(enumSize);
        }
    }
}
