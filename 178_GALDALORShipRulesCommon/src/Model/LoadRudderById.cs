using System;
using System.Data;
using Weldetec.TaskExecution;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.ShipRules.Common.Model
{
  public class LoadRudderById : Task
  {
    /// <summary>
    /// Set the RudderId to be used in this task,
    /// Typically, you want to laod LoadCommon, LoadShip, LoadRudderById
    /// </summary>
    public string RudderId
    {
      get { return _rudderId; }
      set { _rudderId = value; }
    }
    private string _rudderId = "";

    /// <summary>
    /// Execute task
    /// </summary>
    public override void Execute(IExecutionContext context)
    {
      // Checks the context
      base.Execute(context);

      Ship ship = context["Ship"] as Ship;
      GALDALOR.Nauticus.Hull.Model.Rudder rudderObject = new GALDALOR.Nauticus.Hull.Model.Rudder();

      // Get LocationIndex
      String rudderId = context[RudderId] as String;
      // Falls back to the property itself when the context has no string under that key.
      if (rudderId == null)
      {
        rudderId = RudderId;
      }

      DataSet rudderData = rudderObject.RudderData(ship, rudderId);

      IExecutionContext rootContext = context.RootContext;

      // Can't really proceed if this is null
      if (rudderData == null)
      {
        // The error is recorded before throwing so it stays in the rule error list once the
        // workflow stops.
        RuleErrorList.Add(context,
            "Error in task LoadRudderById - RudderId = " + rudderId,
            "Nauticus.Hull.Model.Rudder.RudderData(ship, rudderId); returned null",
            MessageType.Error);
                throw new MelvenixException(Name + ": LoadRudderById failed!", null, null, MessageType.Error);
      }

      rootContext["RudderDataSet"] = rudderData;
    }
  }
}
