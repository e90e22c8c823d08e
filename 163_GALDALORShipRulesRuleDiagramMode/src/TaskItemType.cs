/*
 * Describes one kind of task: its name and enums, which kinds of target items of this kind may
 * connect to, and, for kinds with a child model view, a table of child view sizes. A TaskItem
 * holds a reference to one of these and calls AcceptConnectionTo and GetChildModelViewSize on it.
 * A TaskItem also reads and writes HasChildModelView through it, so a change to a shared instance
 * affects every item of that kind.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace GALDALOR.ShipRules.RuleDiagram.Model
{
    //==================================================================================
    // Describes basic properties and functions of a task item.
    // In BRIXL code tasks can be of different kind, such as "Script", "HDF5 Read", "Math", etc. 
    // The task types are defined as instances of this class
    //==================================================================================
    [Serializable]
    public class TaskItemType
    {
        private string _name;
        /// <summary>
        /// AcceptConnectionTo searches this list for the target's TaskType. If it is null, that
        /// check throws for TaskItem targets.
        /// </summary>
        private List<TaskItemType> _connectToTaskItemTypes;
        private bool _connectToRuleItem;
        private bool _connectToDataItem;
        private bool _hasChildModelView = false;
        private EnumTaskTypes _enumTaskType;
        private EnumItemTypes _enumItemType;
        /// <summary>
        /// This table is filled at most once, by the constructor through initDict. Otherwise it
        /// stays empty.
        /// </summary>
        private Dictionary<ModelView.EnumModelViewSize, Size> _dictModelViewSize =
            new Dictionary<ModelView.EnumModelViewSize, Size>();

        /// <summary>
        /// The parameterless constructor leaves the connection list null and the size table empty.
        /// </summary>
        public TaskItemType()
        {
        }

        public TaskItemType(
          string name,
          EnumTaskTypes enumTaskType,
          List<TaskItemType> connectToTaskItemTypes,
          bool connectToRuleItem,
          bool connectToDataItem,
          bool hasChildModelView,
          EnumItemTypes enumItemType)
        {
            _name = name;
            _enumTaskType = enumTaskType;
            _enumItemType = enumItemType;
            // The list is stored by reference, not copied, so later changes to the caller's list
            // change which connections this type accepts.
            _connectToTaskItemTypes = connectToTaskItemTypes;
            _connectToRuleItem = connectToRuleItem;
            _connectToDataItem = connectToDataItem;
            _hasChildModelView = hasChildModelView;
            // The size table is filled only when hasChildModelView is true at construction.
            // Setting HasChildModelView later does not fill it.
            if (_hasChildModelView)
            {
                initDict();
            }
        }

        /// <summary>
        /// Fills six sizes, XS through XXL, for LoopStart, Script, Run and Conditional. For
        /// example, LoopStart at M is 1600 by 2000 and Run at XS is 500 by 250. Any other item type
        /// leaves the table empty, so every lookup returns the fallback.
        /// </summary>
        private void initDict()
        {
            if (_enumItemType == EnumItemTypes.LoopStart)
            {
                _dictModelViewSize.Add(ModelView.EnumModelViewSize.XS, new Size(400, 500));
                _dictModelViewSize.Add(ModelView.EnumModelViewSize.S, new Size(800, 1000));
                _dictModelViewSize.Add(ModelView.EnumModelViewSize.M, new Size(1600, 2000));
                _dictModelViewSize.Add(ModelView.EnumModelViewSize.L, new Size(2400, 3000));
                _dictModelViewSize.Add(ModelView.EnumModelViewSize.XL, new Size(3200, 4000));
                _dictModelViewSize.Add(ModelView.EnumModelViewSize.XXL, new Size(4000, 5000));
            }
            else if (_enumItemType == EnumItemTypes.Script)
            {
                _dictModelViewSize.Add(ModelView.EnumModelViewSize.XS, new Size(333, 250));
                _dictModelViewSize.Add(ModelView.EnumModelViewSize.S, new Size(800, 600));
                _dictModelViewSize.Add(ModelView.EnumModelViewSize.M, new Size(1600, 1200));
                _dictModelViewSize.Add(ModelView.EnumModelViewSize.L, new Size(2400, 1800));
                _dictModelViewSize.Add(ModelView.EnumModelViewSize.XL, new Size(3200, 2400));
                _dictModelViewSize.Add(ModelView.EnumModelViewSize.XXL, new Size(4000, 3000));
            }
            else if (_enumItemType == EnumItemTypes.Run)
            {
                _dictModelViewSize.Add(ModelView.EnumModelViewSize.XS, new Size(500, 250));
                _dictModelViewSize.Add(ModelView.EnumModelViewSize.S, new Size(1000, 600));
                _dictModelViewSize.Add(ModelView.EnumModelViewSize.M, new Size(2000, 1200));
                _dictModelViewSize.Add(ModelView.EnumModelViewSize.L, new Size(3000, 1800));
                _dictModelViewSize.Add(ModelView.EnumModelViewSize.XL, new Size(4000, 2400));
                _dictModelViewSize.Add(ModelView.EnumModelViewSize.XXL, new Size(5000, 3000));
            }
            else if (_enumItemType == EnumItemTypes.Conditional)
            {
                _dictModelViewSize.Add(ModelView.EnumModelViewSize.XS, new Size(500, 500));
                _dictModelViewSize.Add(ModelView.EnumModelViewSize.S, new Size(750, 750));
                _dictModelViewSize.Add(ModelView.EnumModelViewSize.M, new Size(1000, 1000));
                _dictModelViewSize.Add(ModelView.EnumModelViewSize.L, new Size(2000, 2000));
                _dictModelViewSize.Add(ModelView.EnumModelViewSize.XL, new Size(3000, 3000));
                _dictModelViewSize.Add(ModelView.EnumModelViewSize.XXL, new Size(4000, 4000));
            }
        }
        //================================================
        // Retrieve properties
        //
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public EnumTaskTypes EnumTaskType
        {
            get
            {
                return _enumTaskType;
            }
            set
            {
                _enumTaskType = value;
            }
        }
      
        public EnumItemTypes EnumItemType
        {
            get
            {
                return _enumItemType;
            }
            set
            {
                _enumItemType = value;
            }
        }

        public List<TaskItemType> PossibleConnectionsTo
        {
            get
            {
                return _connectToTaskItemTypes;
            }
            set
            {
                _connectToTaskItemTypes = value;
            }
        }
        public bool HasChildModelView
        {
            get { return _hasChildModelView;  }
            // Setting this flag does not create or clear the size table.
            set {  _hasChildModelView = value; }
        }
        //=================================================================================
        //
        public bool AcceptConnectionTo( ModelViewItem toItem )
        {
            bool retVal = false;
            // A null toItem fails every is test and returns false. Targets of any class other than
            // the three checked here also return false.
            if ( toItem is TaskItem )
            {
                TaskItem taskItem_in = toItem as TaskItem;
                // TaskItemType does not override Equals, so Contains matches by reference. The
                // target's TaskType must be the same instance held in the list.
                if (_connectToTaskItemTypes.Contains(taskItem_in.TaskType))
                    retVal = true;
            }
            else if ( toItem is RuleItem )
            {
                retVal = _connectToRuleItem;
            }
            else if ( toItem is DataItem )
            {
                retVal = _connectToDataItem;
            }

            return retVal;
        }
        public Size GetChildModelViewSize(ModelView.EnumModelViewSize enumSize)
        {
            // 1200 by 1200 is returned when enumSize has no entry, which is always the case for a
            // type without a filled table.
            Size retSize = new Size(1200, 1200);                        
            Size foundSize;
            if (_dictModelViewSize.TryGetValue(enumSize, out foundSize))
                retSize = foundSize;
            return retSize;
        }
    }
}
