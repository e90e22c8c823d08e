/*
 * Loads a ship model into the root execution context, then picks the cross section (scantlings)
 * for a position and stores it under a context key for later rule steps. LoadShipData builds the
 * Ship from the "ShipId" context value and stores it as "Ship", and the scantlings loaders read
 * "Ship" back, so they must run after it. Both loaders look in "StartupCommands" for a
 * "CallingContext" command whose argument is "XPosListTool", and then report unsaved compartments
 * or ship changes.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.ShipRules.Common;
using System.Collections.Generic;
using Weldetec.TaskExecution;
using System;
using GALDALOR.Common;
using System.Linq;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// Fixed-key variant: the position comes from "XPosition" and the result always goes to root
    /// key "CurrentScantlings".
    /// </summary>
    public class LoadScantlings : AtomicTaskActivity
    {
        protected override void ExecuteActivity(ITask spawningTask, IExecutionContext context)
        {
            var ship = context["Ship"] as Ship;

            var scantlings = context["XPosition"] as string;

            context.RootContext["CurrentScantlings"] = ship.CrossSections.GetCrossectionAtPos(scantlings);
        }
    }

    public class LoadScantlingsAtPos : Task
    {
        public String XPos { get; set; }
        public String ScantlingsName { get; set; }
        public String UseTankPlan { get; set; }

        public LoadScantlingsAtPos()
        {
            // Empty defaults: an empty UseTankPlan fails TryParse, so the ship's tank plan setting
            // is left unchanged.
            UseTankPlan = "";
            ScantlingsName = "";
            XPos = "";
        }

        public override void Execute(IExecutionContext context)
        {
            base.Execute(context);
            var ship = context["Ship"] as Ship;

            if (ship == null)
            { 
                throw new System.NullReferenceException("Ship context variable is null");
            }
            {
                bool isUseTanks;
                // Only text that parses as a Boolean, such as "true" or "False", changes
                // ship.UseTankPlan; any other text keeps the current value.
                if (Boolean.TryParse(UseTankPlan, out isUseTanks))
                {
                    ship.UseTankPlan = isUseTanks;
                }
            }
            {
                // XPos is first tried as a context key, so "XPosition" resolves to the stored
                // position string; if no string is found under that key, XPos itself is the
                // position, e.g. "55.2".
                var xpos = context[XPos] as string;
                
                if (xpos == null)
                    xpos = XPos;
                
                var scantlings = ship.CrossSections.GetCrossectionAtPos(xpos);
                
                // A missing cross section is logged and then thrown, so nothing is stored under
                // ScantlingsName.
                if (scantlings == null)
                {
                    RuleErrorList.Add(context, ("Error in task LoadScantlingsAtPos - Pos = " + xpos), "ship.CrossSections.GetCrossectionAtPos(pos); returned null", MessageType.Error);
                    throw new MelvenixException(Name + ": LoadScantlingsAtPos failed!", null, null, MessageType.Error);
                }
                
                // The root context is preferred so that tasks sharing the root can read the
                // scantlings.
                if (context.RootContext != null)
                    context.RootContext[ScantlingsName] = scantlings;
                else
                    context[ScantlingsName] = scantlings;
            }

            ValidateCompartmentsAnaLoadsData(context, ship);
        }

        /// <summary>
        /// Returns without a message when no startup command list is in the context.
        /// </summary>
        internal static void ValidateCompartmentsAnaLoadsData(IExecutionContext context, Ship ship)
        {
            IEnumerable<AppCommand> commands = context["StartupCommands"] as IEnumerable<AppCommand>;

            if (commands == null)
                return;

            AppCommand callingContextCommand = commands.FirstOrDefault(command => command.Command == "CallingContext");

            if (callingContextCommand != null &&
                callingContextCommand.Argument == "XPosListTool" &&
                ship.Compartments.HasNewCompartments())
            {
                RuleErrorList.Add(context, ("Compartment and Loads have new unsaved compartments."),
                    ("Compartment and Loads needs to be reviewed and saved because of changes in cross sections."),
                    MessageType.Warning);
            }
        }
    }

    public class LoadShipData : AtomicTaskActivity
    {
        protected override void ExecuteActivity(ITask spawningTask, IExecutionContext context)
        {
            Execute(context);
        }

        /// <summary>
        /// Shared by the activity above and by LoadShipDataTask, so both build the ship the same
        /// way.
        /// </summary>
        internal static void Execute(IExecutionContext context)
        {
            var vesselId = context["ShipId"] as string;
            Misc.ProjectRunningType = EnumMiscProjectRunningType.RULE_RUN;
            // A special folder is registered only if none exists for the vessel and
            // "SpecialVesselFolder" is non-empty; the path is plain concatenation, e.g.
            // "D:/Special/" + "V1" gives "D:/Special/V1", so the folder value needs its trailing
            // separator.
            if (!HullPath.SpecialVesselFolder_IsDefined(vesselId))
            {
                var specVesselFolder = context["SpecialVesselFolder"] as string;
                if (!String.IsNullOrEmpty(specVesselFolder))
                {
                    HullPath.SpecialVesselFolder_Add(vesselId, specVesselFolder + vesselId);
                }
            }

            var ship = new Ship(vesselId);
            context.RootContext["Ship"] = ship;

            ValidateShipData(context, ship);
        }

        internal static void ValidateShipData(IExecutionContext context, Ship ship)
        {
            // Reads the commands from the root context, while ValidateCompartmentsAnaLoadsData
            // reads them from the current context.
            IEnumerable<AppCommand> commands = context.RootContext["StartupCommands"] as IEnumerable<AppCommand>;

            if (commands == null)
                return;

            AppCommand callingContextCommand = commands.FirstOrDefault(command => command.Command == "CallingContext");

            if (callingContextCommand != null &&
                callingContextCommand.Argument == "XPosListTool" &&
                ship.HasChanges())
            {
                RuleErrorList.Add(context, ("Ship has unsaved changes:"), (ship.GetChanges()), MessageType.Information);
            }
        }
    }

    public class LoadShipDataTask : Weldetec.TaskExecution.Task
    {
        public override void Execute(IExecutionContext context)
        {
            try
            {
                base.Execute(context);
                LoadShipData.Execute(context);
            }
            catch (Exception ex)
            {
                // Any failure, including one from base.Execute, is rethrown as a MelvenixException
                // with the original exception kept as the inner one.
                throw new MelvenixException(Name + ": LoadShipDataTask failed!", ex, null, MessageType.Error);
            }
        }
    }
}
