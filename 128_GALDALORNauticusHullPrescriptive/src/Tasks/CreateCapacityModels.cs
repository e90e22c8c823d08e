/*
 * Looks up a cross section in the execution context under the key held by CrossSection, wraps it
 * together with the context's Ship in a PrCrossSection and asks that wrapper to create the
 * capacity models. Start and end markers are printed to the console around the call.
 */
using System;
using Weldetec.TaskExecution;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent.Tasks
{
    /// <summary>
    /// Task for creating capacity models
    /// </summary>
    public class CreateCapacityModels : Task
    {
        private string crossSection = string.Empty;

        /// <summary>
        /// Name of cross section
        /// </summary>
        public string CrossSection
        {
            get
            {
               return crossSection;
            }
            set
            {
                crossSection = value;
            }
        }


        /// <summary>
        /// Execution of the task.
        /// </summary>
        /// <param name="context">The execution context.</param>
        protected override void ExecuteTask(IExecutionContext context)
        {
            base.ExecuteTask(context);
            // CrossSection is a context key, not the cross section itself; an unknown key or a
            // value of another type gives null, and the task then does nothing and records no
            // error.
            MCrossSection crs = context[crossSection] as MCrossSection;
            // Only the cross section is checked, so a missing Ship is passed on as null.
            Ship ship = context["Ship"] as Ship;
            if (crs != null)
            {
                Console.WriteLine("Start create capacity models");
                var crosssection = new PrCrossSection(crs, ship);
                crosssection.CreateCapacityModels();
                Console.WriteLine("End create capacity models");
            }
        }
    }
}
