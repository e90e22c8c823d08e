/*
 * Task that looks up a context entry by PanelName and, when that entry is an MPanel, writes its
 * ScriptId to the console.
 */
using System;
using Weldetec.TaskExecution;
using GALDALOR.Nauticus.Hull.CrossSection;

namespace GALDALOR.ShipRules.Common
{
    public class UserTaskPanel : Task
    {
        private string _panelName;
        public string PanelName { get => _panelName; set => _panelName = value; }

        protected override void ExecuteTask(IExecutionContext context)
        {
            base.ExecuteTask(context);
            // The as cast gives null for an entry that is not an MPanel, so such entries print
            // nothing.
            var panel = context[_panelName] as MPanel;
            
            if(panel != null)
            {
              Console.WriteLine("UserTaskPanel: " + panel.ScriptId);
            }
        }
    }
}
