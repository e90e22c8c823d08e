using GALDALOR.Nauticus.Hull.Model;
using Weldetec.TaskExecution;

namespace GALDALOR.Nauticus.RuleInprocService.Tasks
{
    /// <summary>
    /// Task to hand the ship of the running rule service to a report or rule script: the ship set before the
    /// run goes into the root context as "Ship", where the scantling tasks read it.
    /// </summary>
    public class LoadShipDataTask : Weldetec.TaskExecution.Task
    {
        private static Ship _ship;

        public static void SetShip(Ship ship)
        {
            _ship = ship;
        }

        public override void Execute(IExecutionContext context)
        {
            base.Execute(context);
            context.RootContext["Ship"] = _ship;
        }
    }
}
