/*
 * Debug settings for one task, keyed by the task's Oid: a breakpoint flag and a condition text for
 * the start and for the completion. UserDataManager keeps a list of these and writes it to XML.
 */
using System;

namespace GALDALOR.ShipRules.RuleDiagram.Model
{
    public class ItemDebugData
    {
        public ItemDebugData()
        {
        }

        public Guid Oid
        {
            set;
            get;
        }

        public bool HasBreakPointStart
        {
            get;
            set;
        }

        public bool HasBreakPointComplete
        {
            get;
            set;
        }

        public string DebugConditionStart
        {
            get;
            set;
        }

        public string DebugConditionAfter
        {
            get;
            set;
        }


    }
}
