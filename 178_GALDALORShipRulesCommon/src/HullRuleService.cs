using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.Basis;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// A rule service that sets up hull specific configuration for running hull rulebases.
    /// </summary>
    public class HullRuleService : RuleService
    {
        /// <summary>
        /// Filled by ComputeStartupXML and published to TaskExecutionContext as "ShipId", which
        /// LoadShipData reads to build the Ship.
        /// </summary>
        private string VesselId = "";
        private string XPos = "";

        /// <summary>
        /// The context values must be set before RunScript, because the script's tasks read
        /// "ShipId", "XPosition" and "StartupCommands" from the context.
        /// </summary>
        public void ComputeStartupXML(string startUpXML)
        {
            StartUpUtility mStatus = new StartUpUtility();
            mStatus.LoadStartupXML(startUpXML);
            VesselId = mStatus.VesselId();
            TaskExecutionContext["ShipId"] = VesselId;

            XPos = mStatus.XPos;
            TaskExecutionContext["XPosition"] = XPos;

            int mCount = mStatus.CountCommands();
            for (int i = 0; i < mCount; i++)
            {
                AppCommand command = new AppCommand();
                command.Command = mStatus.GetComand(i);
                command.Argument = mStatus.GetComandArgument(i);
                AppCommands.Add(command);
            }
            // The list itself goes into the context, and the validation steps search it for a
            // "CallingContext" command.
            TaskExecutionContext["StartupCommands"] = AppCommands;
            
            RunScript("/RunHuls1A1.jsx");

            // The result is written back only after RunScript returns; if the script throws, the
            // startup file is not saved.
            mStatus.SetResult(1, "Completed");
            mStatus.SaveStartupXML();
        }

        /// <summary>RuleService should load and execute rulebase for given script path. If relative script path is specified the 
        /// rulebase path is infused onto the path to complete it. 
        /// </summary>
        /// <param name="scriptPathParam"></param>
        public new virtual void RunScript(string scriptPathParam)
        {
            string mScriptPath = scriptPathParam;

            string mRulebasePath = HullPath.InstallDir() + @"/Rulebase/MELVENIX1A1"; // default
            TaskExecutionContext["RulebasePath"] = mRulebasePath;

            // A path without a colon counts as relative and is appended to the rulebase path, so
            // it needs a leading slash, as in "/RunHuls1A1.jsx".
            if (!mScriptPath.Contains(":"))
                mScriptPath = mRulebasePath + mScriptPath;
            else
                mScriptPath = scriptPathParam;
            
            // Run RuleService now for the specified rulebase path
            base.RunScriptFile(mScriptPath);
        }
    }
}
