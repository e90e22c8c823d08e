/*
 * Returns a cross section previously registered under an x-position string and stores it in the
 * root execution context under the name given by ScantlingsName.
 */
using Weldetec.TaskExecution;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.RuleInprocService.Services;
using GALDALOR.Nauticus.Hull.CrossSection;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.Model;
using static GALDALOR.Common.Message;

namespace GALDALOR.Nauticus.RuleInprocService.Tasks
{
    /// <summary>
    /// Task to load scantlings from Crosssections at certain position
    /// </summary>
    public class LoadScantlingsAtPos : Weldetec.TaskExecution.Task
    {
        public string XPos { set; get; }

        public string ScantlingsName { get; set; }

        public string UseTankPlan { set; get; }

        // dict holds crosssections based on x-position
        private static readonly Dictionary<string, MCrossSection> CrossSections = new Dictionary<string, MCrossSection>();

        public LoadScantlingsAtPos()
        {
            UseTankPlan = "";
            ScantlingsName = "";
            XPos = "";
        }

        /// <summary>
        /// All task instances share one static dictionary; registering the same position twice
        /// throws.
        /// </summary>
        public static void AddCrossSection(string position, MCrossSection crossSection) {
            CrossSections.Add(position, crossSection);
        }
        public static void ClearCrossSections() {
            CrossSections.Clear();
        }

        public override void Execute(IExecutionContext context)
        {
            base.Execute(context);
            // XPos is first tried as a context key; if that entry is missing or not a string, XPos
            // itself is used as the position, and an unregistered position makes the lookup throw
            // KeyNotFoundException.
            var xpos = context[XPos] as string ?? XPos;

            // get crosssection through x-position
            context.RootContext[ScantlingsName] = CrossSections[xpos];
        }
    }
}
