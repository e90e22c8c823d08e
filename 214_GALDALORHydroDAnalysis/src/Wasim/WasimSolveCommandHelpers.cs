using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>The load transfer analyses among the concepts a command was given.</summary>
    internal static class LoadTransferHelper
    {
        public static List<LoadTransferAnalysis> GetLoadTransferAnalyses(IEnumerable<Concept> concepts) => concepts.OfType<LoadTransferAnalysis>().ToList();

        public static bool HasLoadTransferAnalyses(IEnumerable<Concept> concepts) => concepts.OfType<LoadTransferAnalysis>().Any();
    }

    // Starts a Sesam program (Postresp, Xtract, Sestra) on an analysis's files as the analysis's Execute starts its model:
    // behind its licence check, the analysis runs the program's task on its folder in the background; a refusal, or a
    // fault of the task (the program is not installed), is traced.
    internal static class SesamProgramStarter
    {
        public static IActivity Start(Concept analysis, Func<IActivity> activity)
        {
            try
            {
                ExecutionRequiresLicenceAttribute.Demand(analysis);
                return activity();
            }
            catch (Exception e)
            {
                analysis.TraceException(e);
                return null;
            }
        }

        public static void Start(Concept analysis, Action activity) => Start(analysis, () => { activity(); return null; });
    }

    // The Wasim solve's post-processor starts: its own (a load transfer's, its solve's database).
    internal static class XtractDatabaseHelper
    {
        public static IActivity StartXtract(WasimSolveAnalysis analysis) => analysis.StartXtractDatabase();
    }

    internal static class PostrespDatabaseHelper
    {
        public static void StartPostrespDatabase(Concept analysis, IEnumerable<Concept> selectedConcepts, bool isNew)
        {
            var solve = analysis as WasimSolveAnalysis ?? ((LoadTransferAnalysis)analysis).GetWasimSolveAnalysis();
            if (isNew)
                solve.StartPostrespNewDatabase(selectedConcepts);
            else
                solve.StartPostrespOldDatabase(selectedConcepts);
        }
    }
}
