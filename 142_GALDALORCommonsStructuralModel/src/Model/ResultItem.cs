using GALDALOR.Commons.Plugin.Service.Model;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GALDALOR.Commons.StructuralModel.Model
{
    public class ResultItem
    {
        private const string genericErrorString = "Could not add strake";
        private const string genericErrorExplanation = ". Check input values.";
        private const string overlapsExistingStrakeErrorString = "Error adding strake";

        private const string overlapsExistingStrakeExplanation = ". Overlaps existing strakes";
        private const string topologyCorruptedErrorStringForStiffeners = "Failed to add scantlings.";
        private const string topologyCorruptedErrorStringForPlates = "Failed to add plates.";
        private const string topologyCorruptedErrorStringForCutouts = "Failed to add openings.";

        /// Status of the result - Error, validation issue, warning, completed
        public ResultStatus Status { get; set; }

        /// Error message to be shown for this result
        public string Message { get; set; }

        /// Pointer to the object produced by the operation
        public PluginModelBase ObjectCreated { get; set; }

        private ScantlingsObjectBase scantlingsObjectCreated => ObjectCreated as ScantlingsObjectBase;

        private bool _objToRemove = true;
        /// <summary>
        /// by default is true. If the exception is thrown and item is created, the item will be removed in case is true
        /// </summary>
        public bool ObjectToBeRemoved 
        { 
            get => _objToRemove; 
            set => _objToRemove = value; }


        public static bool ContainsErrors(List<ResultItem> results)
        {
            return results.Any(r => r.Status == ResultStatus.Error);
        }

        public void SetGenericErrorMessage()
        {
            // The strake's name goes into the message only when the created object is a scantlings
            // object with a non-empty name.
            if (!string.IsNullOrEmpty(scantlingsObjectCreated?.Name))
            {
                Message = $"{genericErrorString} {scantlingsObjectCreated.Name}{genericErrorExplanation}";
            }
            else
            {
                Message = $"{genericErrorString}{genericErrorExplanation}";
            }
        }

        public void SetGenericOverlapExistingErrorMessage()
        {
            if (!string.IsNullOrEmpty(scantlingsObjectCreated?.Name))
            {
                Message = $"{overlapsExistingStrakeErrorString} {scantlingsObjectCreated.Name}{overlapsExistingStrakeExplanation}";
            }
            else
            {
                Message = $"{overlapsExistingStrakeErrorString}{overlapsExistingStrakeExplanation}";
            }
        }

        /// <summary>
        /// Merge all the results into one
        /// </summary>
        /// <param name="results">Set of results</param>
        /// <returns>Result item with merged information</returns>
        public static ResultItem MergeResults(List<ResultItem> results)
        {
            // The merged object is the first non-null object from a completed result, so it is
            // null when nothing completed.
            var result = new ResultItem()
            {
                Status = MergeStatus(results),
                ObjectCreated = MergeObjectCreated(results)
            };

            if (result.Status == ResultStatus.TopologyCorruptedError)
            {
                // The topology message is chosen from the first non-null object of any status. If
                // that object matches none of the listed types, no message is set.
                var obj = results.Select(r => r.ObjectCreated).FirstOrDefault(o => o != null);

                if (obj is Stiffener)
                {
                    result.Message = topologyCorruptedErrorStringForStiffeners;
                }
                if (obj is Plate or PlateGroup)
                {
                    result.Message = topologyCorruptedErrorStringForPlates;
                }
                if (obj is CutOut)
                {
                    result.Message = topologyCorruptedErrorStringForCutouts;
                }
            }
            //string report of error messages
            var erorrMessageCountDict = new Dictionary<string, int>();

            // Identical messages from results that did not complete are counted together. Empty
            // messages are skipped.
            foreach (var r in results.Where(r => r.Status != ResultStatus.Completed))
            {
                if (string.IsNullOrEmpty(r.Message)) continue;
                if (erorrMessageCountDict.ContainsKey(r.Message))
                {
                    erorrMessageCountDict[r.Message]++;
                }
                else
                {
                    erorrMessageCountDict.Add(r.Message, 1);
                }
            }

            // With no messages to report, a topology message already set is kept.
            if (!erorrMessageCountDict.Any())
            {
                return result;
            }

            var sb = new StringBuilder();

            foreach (var kvp in erorrMessageCountDict)
            {
                // A message seen more than once gets a count in front, as "3 messages: ...". The
                // joined report replaces any topology message.
                sb.Append(kvp.Value > 1 ? $"{kvp.Value} messages: {kvp.Key} \n" : $"{kvp.Key}\n");
            }

            result.Message = sb.ToString().TrimEnd('\n');

            return result;
        }

        /// <summary>
        /// Merge all the status of results
        /// </summary>
        /// <param name="results">Set of results</param>
        /// <returns>result status</returns>
        private static ResultStatus MergeStatus(List<ResultItem> results)
        {
            // If one has Topology Corrupted, return error
            if (results.Any(r => r.Status == ResultStatus.TopologyCorruptedError))
            {
                return ResultStatus.TopologyCorruptedError;
            }
            // If any succeeded, return success
            if (results.Any(r => r.Status == ResultStatus.Completed))
            {
                return ResultStatus.Completed;
            }
            // If all are error, return error
            if (results.All(r => r.Status == ResultStatus.Error))
            {
                return ResultStatus.Error;
            }
            // Mixed outcomes that are neither all errors nor any success, such as warnings, give
            // Undefined.
            return ResultStatus.Undefined;
        }

        /// <summary>
        /// Get worked results
        /// </summary>
        /// <param name="results">List of results</param>
        /// <returns>First object created by a completed result</returns>
        private static PluginModelBase MergeObjectCreated(List<ResultItem> results)
        {
            //return the first success result
            foreach (var res in results)
            {
                if (res.Status == ResultStatus.Completed && res.ObjectCreated is not null)
                {
                    return res.ObjectCreated;
                }
            }
            return null;
        }

        public override string ToString()
        {
            return $"Result: {Status}";
        }
    }

    public static class ListResultItemExtensions
    {
        /// <summary>
        /// Gets the objects in this result list as given type.
        /// </summary>
        public static List<T> GetCompletedItems<T>(this IEnumerable<ResultItem> resultItems) where T : IScantlingsObjectWithPathDefinition
        {
            // Only completed results whose object is of type T are returned. Results with a null
            // object are dropped.
            return resultItems.Where(r => r.Status == ResultStatus.Completed)
                .Select(r => r.ObjectCreated)
                .OfType<T>()
                .ToList();
        }
    }


}
