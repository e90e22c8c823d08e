/*
 * Runs wasim_solve.exe through the base task with progress read from time.info. Any read or parse
 * failure becomes NaN, which the base loop does not report.
 */
using System;

namespace GALDALOR.Sesam.Commons.ExecutionModel
{
    public class WasimSolveTask : SesamExecutableTask<SesamExecutableContext>
    {
        public WasimSolveTask()
        {
            Application = "Wasim";   
            DefaultExecutableName = "wasim_solve.exe";
        }

        protected override double ReadProgress(SesamExecutableContext context)
        {
            try
            {
                return WasimInfo.ReadSolveProgress(context.WorkingDirectory);
            }
            catch (Exception)
            {
                return double.NaN;
            }
        }
    }
}
