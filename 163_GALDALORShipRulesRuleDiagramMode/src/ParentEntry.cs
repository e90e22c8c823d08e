/*
 * Pairs a ModelViewItem with the TaskReference of its parent task. Both are plain settable
 * properties, filled either by the two-argument constructor or after the empty one.
 */
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.RuleDiagram.Model
{
    //=================================================
    // various helper classes to manage the Task tree
    //=================================================
    class ParentEntry
    {
        public ModelViewItem ModelViewItem { get; set; }
        public TaskReference ParentTask { get; set; }
        public ParentEntry()
        {
        }
        public ParentEntry(ModelViewItem item, TaskReference parentTask)
        {
            ModelViewItem = item;
            ParentTask = parentTask;

        }
    }
}
