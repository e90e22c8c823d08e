/*
 * Reads the ship and rudder id from the task context, builds the rudder's data set from them and
 * stores it in the root context under "RudderDataSet".
 */
using System;
using System.Data;
using Weldetec.TaskExecution;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.Common.Model
{
    class LoadRudder : AtomicTaskActivity
    {
        protected override void ExecuteActivity(ITask spawningTask, IExecutionContext context)
        {
            GALDALOR.Nauticus.Hull.Model.Ship ship = context["Ship"] as GALDALOR.Nauticus.Hull.Model.Ship;
            // A missing or non-string entry gives null here.
            string rudderId = context["RudderId"] as String;

            IExecutionContext rootContext = context.RootContext;

            DataSet rudderDataSet = new GALDALOR.Nauticus.Hull.Model.Rudder().RudderData(ship, rudderId);

            rootContext["RudderDataSet"] = rudderDataSet;
        }
    }
}
