/*
 * Turns the RuleErrorList held in the execution context into Message rows and writes them to a
 * "Messages" table under a results-storage group. ExecuteTask first checks for a results path and
 * quits quietly without one. It then resolves the writer, which must happen before WriteRows.
 * Finally it reads the group path, module name and error list from context keys.
 */
#nullable disable
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Weldetec.TaskExecution;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.ShipRules.Common.Model;

namespace GALDALOR.ShipRules.Common.Tasks
{
    public class WriteMessagesToHDF5 : Task
    {
        /// <summary>
        /// This property and the next two hold context keys, not values; ExecuteTask looks each one
        /// up with context[key].
        /// </summary>
        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "Error list varible identifier")]
        public string ErrorListIdentifier { get; set; }
        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "Calculation module name varible identifier")]
        public string CalculationModuleNameIdentifier { get; set; }
        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "Path to HDF5 group varible identifier")]
        public string PathIdentifier { get; set; }
        public IResultsStorageWriter ResultsStorageWriter { get; private set; }

        protected override void ExecuteTask(IExecutionContext context)
        {
            if (!WriteRuleObjectsToHDF5.TryGetPath(context, out var path))
            {
                return;
            }

            ResolveResultsStorage(path);

            var groupPath = RuleObjectsStorageContext.GetGroupPath(context, PathIdentifier);

            var calculationModuleName = context[CalculationModuleNameIdentifier] as string;

            // An absent entry and a value of another type both become null here through as.
            var ruleErrorList = context[ErrorListIdentifier] as RuleErrorList;
            if (ruleErrorList == null)
            {
                throw new System.NullReferenceException("Error list is null.");
            }

            // Each row is cast to object for WriteRows. Select is lazy, so errors are read only
            // when the writer enumerates them.
            var messages = ruleErrorList.Select(a => new Message
            {
                CalculationModuleName = calculationModuleName,
                Type = a.Type.ToString(),
                Description = a.Description,
                Text = a.Text
            } as object);

            ResultsStorageWriter.WriteRows(groupPath, "Messages", messages, 0, calculationModuleName);
        }

        private void ResolveResultsStorage(string path)
        {
            // Uses the shared service and supplies a factory that creates a ResultDBStorage for
            // the same path.
            ResultsStorageWriter = new ResulstStorageResolverWithDefaultStorage(
                ResultsStorageService.Instance,
                () => new ResultDBStorage(path)).Resolve(path);
        }

        public class Message
        {
            public string CalculationModuleName { get; set; }
            public string Type { get; set; }
            [StringLength(300)]
            public string Text { get; set; }
            [StringLength(300)]
            public string Description { get; set; }
        }
    }
}
