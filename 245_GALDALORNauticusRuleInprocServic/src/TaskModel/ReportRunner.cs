/*
 * Runs a precompiled Word report task from an assembly in the application base directory. Static
 * factories pair a DLL file name with the fully qualified root class name. Run merges the result
 * storages into one reader and registers it while the task runs. It builds a
 * DualRuleTaskExecutionContext from the caller's entries plus Ship, HDF5Path and ErrorList, then
 * calls the class's static RunLinkCompiled by reflection. The reader is unregistered in finally,
 * and load or invoke errors are logged, not thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Calculations;
using GALDALOR.BRIX.Rules.Tasks;
using GALDALOR.ShipRules.Common.Model;


namespace GALDALOR.Nauticus.RuleInprocService.TaskModel
{
    public class ReportRunner
    {
        /// <summary>
        /// File name resolved against AppContext.BaseDirectory in Run.
        /// </summary>
        private string _reportDll;
        /// <summary>
        /// Must name a type in that assembly with a public static RunLinkCompiled that takes the
        /// context and returns bool.
        /// </summary>
        private string _classname;

        /// <summary>
        /// Each factory differs only in the DLL and class name. A new report type needs a matching
        /// pair of names.
        /// </summary>
        public static ReportRunner ShearFlow()
        {
            return new ReportRunner("CTasks_WordShearFlowReport.dll", "CTasks_WordShearFlowReport.Source.C_WordShearFlowReport_Root");
        }
        public static ReportRunner GALRETO_Prescriptive()
        {
            return new ReportRunner("CTasks_GALRETO_WordPrescriptiveReport.dll", "CTasks_GALRETO_WordPrescriptiveReport.Source.CGALRETO_WordPrescriptiveReport_Root");
        }

        public static ReportRunner CSRH_Prescriptive()
        {
            return new ReportRunner("CTasks_CSRH_WordPrescriptiveReport.dll", "CTasks_CSRH_WordPrescriptiveReport.Source.CCSRH_WordPrescriptiveReport_Root");
        }

        public static ReportRunner GALRETO_TrvBhd()
        {
            return new ReportRunner("CTasks_GALRETO_WordTrvBhdReport.dll", "CTasks_GALRETO_WordTrvBhdReport.Source.CGALRETO_WordTrvBhdReport_Root");
        }

        public static ReportRunner CSRH_TrvBhd()
        {
            return new ReportRunner("CTasks_CSRH_WordTrvBhdReport.dll", "CTasks_CSRH_WordTrvBhdReport.Source.CCSRH_WordTrvBhdReport_Root");
        }

        public static ReportRunner RUNAV_Prescriptive()
        {
            return new ReportRunner("CTasks_RUNAV_WordPrescriptiveReport.dll", "CTasks_RUNAV_WordPrescriptiveReport.Source.CRUNAV_WordPrescriptiveReport_Root");
        }

        public static ReportRunner HSLC_Prescriptive()
        {
            return new ReportRunner("CTasks_HSLC_WordPrescriptiveReport.dll", "CTasks_HSLC_WordPrescriptiveReport.Source.CHSLC_WordPrescriptiveReport_Root");
        }

        public static ReportRunner GenericDataReport()
        {
            return new ReportRunner($"CTasks_GenericDataReport.dll",
                "CTasks_GenericDataReport.Source.C_GenericDataReport_Root");
        }

        /// <summary>
        /// Nothing is checked here. Wrong names show up only when Run is called, and then as a
        /// logged error.
        /// </summary>
        public ReportRunner(string reportDll, string classname)
        {
            _classname = classname;
            _reportDll = reportDll;
        }

        /// <summary>
        /// resultsStorages may be null, in which case no reader is registered and no HDF5Path is
        /// set. RunPrecompiledReportTask logs its exceptions, so this returns true once the task
        /// attempt is over, and failures show only in the log.
        /// </summary>
        public bool Run(string reportFileFullPath,
            Ship ship, IResultsStorage[] resultsStorages,
            IDictionary<string, object> taskExecutionContext)
        {
            MergedResultsStorageReader resultsStorageReader = null;
            if (resultsStorages != null)
            {
                // Checked before anything is registered, so a throw here leaves nothing to undo.
                if (resultsStorages.Any(a => a == null))
                {
                    throw new ApplicationException("Could not get IResultsStorage instance.");
                }
                resultsStorageReader = new MergedResultsStorageReader(resultsStorages);
            }
            try
            {
                if (resultsStorageReader != null)
                {
                    ResultsStorageService.Instance.Register(resultsStorageReader);
                }

                string file = Path.Combine(AppContext.BaseDirectory, _reportDll);
                string className = _classname;
                var newContext = new DualRuleTaskExecutionContext();
                // Caller entries are copied first, so the Ship, HDF5Path and ErrorList set below
                // take precedence over keys with the same names.
                foreach (var _var in taskExecutionContext)
                    newContext[_var.Key] = _var.Value;

                newContext["Ship"] = ship;
                if (resultsStorages != null)
                {
                    newContext["HDF5Path"] = resultsStorageReader.Path;// Could cause problems in case multiple CS with different FramePos, and each class using .Path individually
                }

                // A new list each run. RunPrecompiledReportTask reads this key back after the task
                // and forwards it if it is a MessageLog.
                newContext["ErrorList"] = new Weldetec.TaskExecution.RuleErrorList();

                RunPrecompiledReportTask(file, className, newContext);

                return true;
            }
            finally
            {
                //Unregister
                if (resultsStorages != null)
                {
                    // Runs even when the task throws, so the reader is not left registered.
                    ResultsStorageService.Instance.Unregister(resultsStorageReader.Path);
                }
            }
        }

        /// <summary>
        /// Invokes RunLinkCompiled on a null target, so the method must be static. If the type or
        /// method is not found, the resulting null dereference is caught by the general handler and
        /// logged.
        /// </summary>
        private static void RunPrecompiledReportTask(string precompiledReportDll, string classname, DualRuleTaskExecutionContext newcontext)
        {
            try
            {
                object[] args = { newcontext };
                
                Console.WriteLine("Load report task: " + precompiledReportDll);
                
                var assembly = GALDALOR.ShipRules.Common.Model.AssemblyHelper.LoadFromFile(precompiledReportDll);
                var type = assembly.GetType(classname);
                var method = type.GetMethod("RunLinkCompiled");

                var result = (bool)method.Invoke(null, args);

                // Each message the task added is forwarded to LogService under "Make report",
                // keeping its type, exception and reference object.
                if (newcontext["ErrorList"] is MessageLog errorMessages)
                {
                    foreach (Message message in errorMessages)
                    {
                        LogService.AddMessage(message.Type, "Make report", message.Text, message.RelatedException,
                        message.ReferenceObject, true);
                    }
                }
            }
            catch (TargetInvocationException ex)
            {
                // Reflection wraps exceptions thrown inside the task in TargetInvocationException,
                // so the inner exception's message is logged.
                LogService.ErrorMessage("Make report",
                        ex.InnerException.Message ?? ex.Message, ex, true);
            }
            catch (Exception ex)
            {
                // Catches failures to load the file, find the type or method, or cast the result.
                LogService.ErrorMessage("Make report", ex, true);
            }
        }
    }
}
