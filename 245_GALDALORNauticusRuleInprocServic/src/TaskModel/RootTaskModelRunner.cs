/*
 * Runs a rule-base startup script in process through a RuleService. Constructors resolve the
 * rulebase directory next to the RuleService assembly, store it in the service's
 * TaskExecutionContext, and throw if the startup script is missing. Each Run copies the caller's
 * entries into that same context and gives the ship to LoadShipDataTask. It limits the service's
 * task types to that one task, runs the script on a thread-pool task and waits, then clears the
 * task types. The cross-section and bulkhead overloads also register a merged results storage
 * reader and unregister it in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Calculations;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.Tasks;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.RuleInprocService.TaskModel
{
    public class RootTaskModelRunner
    {
        /// <summary>
        /// Computed once, when the type is first used. ProjectDirectory and the script path are
        /// resolved relative to it.
        /// </summary>
        private static readonly string RuleServiceDirectory = Path.GetDirectoryName(typeof(RuleService).Assembly.Location);

        private readonly RuleService _ruleService;
        private readonly string _startupScriptFullPath;

        /// <summary>
        /// RulebasePath is written at construction, so it is already in the context before any Run.
        /// The missing-script check fails with the full resolved path.
        /// </summary>
        public RootTaskModelRunner(RuleService ruleService, string startupScriptRelativePath)
        {
            _ruleService = ruleService;
            

            _ruleService.TaskExecutionContext["RulebasePath"] =
                Path.Combine(RuleServiceDirectory, _ruleService.ProjectDirectory);
            
            _startupScriptFullPath = Path.Combine(RuleServiceDirectory, _ruleService.ProjectDirectory, startupScriptRelativePath);
            if (!File.Exists(_startupScriptFullPath))
            {
                throw new ApplicationException($"Startup script file {_startupScriptFullPath} does not exists!");
            }
            

        }

        /// <summary>
        /// reportFileFullPath is not read here. The script sees a report path only through the
        /// context, e.g. the "ReportFile" key set by MakeReport.
        /// </summary>
        public bool Run(string reportFileFullPath, Ship ship,
            IEnumerable<CrossSectionResult> crossSectionResults, IDictionary<string, object> taskExecutionContext)
        {
            var resultsStorages = crossSectionResults.Select(a => a.Results).ToArray();
            if (resultsStorages.Any(a => a == null))
            {
                throw new ApplicationException("Could not get IResulstStorage instance.");
            }

            var resultsStorageReader = new MergedResultsStorageReader(resultsStorages);
            try
            {
                ResultsStorageService.Instance.Register(resultsStorageReader);

                // Entries are only added or overwritten, never removed, so keys from earlier runs
                // on the same RuleService stay visible to later scripts.
                foreach (var item in taskExecutionContext)
                {
                    _ruleService.TaskExecutionContext[item.Key] = item.Value;
                }

                // Set after the caller's entries, so the reader's path wins over any caller
                // "HDF5Path".
                _ruleService.TaskExecutionContext["HDF5Path"] = resultsStorageReader.Path;

                // The ship is handed over through a static method on the task type, not through
                // the context.
                LoadShipDataTask.SetShip(ship);
                
                // If the script throws, the reset to an empty array below is skipped, and only the
                // unregister in finally runs.
                _ruleService.TaskTypes = new [] {typeof(LoadShipDataTask)};
                string ruleStartupEntry = Path.GetFileNameWithoutExtension(_startupScriptFullPath);

                // Wait blocks the caller until the script finishes, and exceptions from the script
                // come back wrapped in AggregateException.
                Task.Run(() =>
                {
                    _ruleService.RunStartupScriptFromFileInproc(_startupScriptFullPath);
                }).Wait();

                
                _ruleService.TaskTypes = new Type[0];


                return true;
            }
            finally
            {
                ResultsStorageService.Instance.Unregister(resultsStorageReader.Path);
            }
        }

        /// <summary>
        /// Same steps as the cross-section overload, applied to bulkhead results.
        /// </summary>
        public bool Run(string reportFileFullPath, Ship ship,
            IEnumerable<TransverseBulkheadResult> transverseBulkheadResults, IDictionary<string, object> taskExecutionContext)
        {
            var resultsStorages = transverseBulkheadResults.Select(a => a.Results).ToArray();
            if (resultsStorages.Any(a => a == null))
            {
                throw new ApplicationException("Could not get IResultsStorage instance.");
            }

            var resultsStorageReader = new MergedResultsStorageReader(resultsStorages);
            try
            {
                ResultsStorageService.Instance.Register(resultsStorageReader);

                // Set before the caller's entries here, so a caller "HDF5Path" would replace the
                // reader's path.
                _ruleService.TaskExecutionContext["HDF5Path"] = resultsStorageReader.Path;
                foreach (var item in taskExecutionContext)
                {
                    _ruleService.TaskExecutionContext[item.Key] = item.Value;
                }

                LoadShipDataTask.SetShip(ship);

                _ruleService.TaskTypes = new[] { typeof(LoadShipDataTask) };
                string ruleStartupEntry = Path.GetFileNameWithoutExtension(_startupScriptFullPath);

                Task.Run(() =>
                {
                    _ruleService.RunStartupScriptFromFileInproc(_startupScriptFullPath);
                }).Wait();


                _ruleService.TaskTypes = new Type[0];


                return true;
            }
            finally
            {
                ResultsStorageService.Instance.Unregister(resultsStorageReader.Path);
            }
        }

    }

    /// <summary>
    /// The same as RootTaskModelRunner but with generic data
    /// </summary>
    public class RootGenericDataTaskModelRunner
    {
        /// <summary>
        /// Same resolution as in RootTaskModelRunner, repeated so this class stands on its own.
        /// </summary>
        private static readonly string RuleServiceDirectory = Path.GetDirectoryName(typeof(RuleService).Assembly.Location);

        private readonly RuleService _ruleService;
        private readonly string _startupScriptFullPath;

        public RootGenericDataTaskModelRunner(RuleService ruleService, string startupScriptRelativePath)
        {
            _ruleService = ruleService;


            _ruleService.TaskExecutionContext["RulebasePath"] =
                Path.Combine(RuleServiceDirectory, _ruleService.ProjectDirectory);

            _startupScriptFullPath = Path.Combine(RuleServiceDirectory, _ruleService.ProjectDirectory, startupScriptRelativePath);
            if (!File.Exists(_startupScriptFullPath))
            {
                throw new ApplicationException($"Startup script file {_startupScriptFullPath} does not exists!");
            }
        }

        /// <summary>
        /// rudderData and reportFileFullPath are not read, and no results storage is registered.
        /// Any HDF5Path in the context comes only from the caller or an earlier run on the same
        /// service.
        /// </summary>
        public bool Run(string reportFileFullPath, Ship ship,
            string[] rudderData, IDictionary<string, object> taskExecutionContext)
        {
            foreach (var item in taskExecutionContext)
            {
                _ruleService.TaskExecutionContext[item.Key] = item.Value;

            }
            LoadShipDataTask.SetShip(ship);
            
            _ruleService.TaskTypes = new [] {typeof(LoadShipDataTask)};
            string ruleStartupEntry = Path.GetFileNameWithoutExtension(_startupScriptFullPath);

            Task.Run(() =>
            {
                _ruleService.RunStartupScriptFromFileInproc(_startupScriptFullPath);
            }).Wait();
            // Not in finally, so a failing script leaves LoadShipDataTask as the active task type.
            _ruleService.TaskTypes = new Type[0];


            return true;
        }

    }
}
