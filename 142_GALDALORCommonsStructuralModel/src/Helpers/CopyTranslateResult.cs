/*
 * Collects per-object outcomes of a copy or translate run, plus one optional abort message.
 * Results of several runs can be merged through the enumerable constructor. IsAnyWarning turns
 * statuses into one user message. IsAnyError reports the abort message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public class CopyTranslateResult
    {
        public List<CopyTranslateResultObject> ObjectResults { get; } = new List<CopyTranslateResultObject>();

        /// <summary>
        /// Only set through CreateProcessAbortedError or by merging; there is no public setter.
        /// </summary>
        private string _processAbortedError;

        public CopyTranslateResult() { }

        /// <summary>
        /// Concatenates all object results in order. When several inputs carry an abort message,
        /// the last non-empty one wins.
        /// </summary>
        public CopyTranslateResult(IEnumerable<CopyTranslateResult> results)
        {
            foreach (var result in results)
            {
                ObjectResults.AddRange(result.ObjectResults);
                if (!string.IsNullOrEmpty(result._processAbortedError))
                {
                    _processAbortedError = result._processAbortedError;
                }
            }
        }

        public static CopyTranslateResult CreateProcessAbortedError(string error)
        {
            return new CopyTranslateResult { _processAbortedError = error };
        }

        /// <summary>
        /// Builds at most one message. Both the overlap block and the outside-panel block write to
        /// the same variable, so when objects of both statuses exist, only the outside-panel
        /// message is returned. Within a block, "Some …" is chosen when fewer than all results have
        /// that status. For example, with 3 results of which 2 are overlapping stiffeners, the text
        /// is "Some stiffeners were not copied…".
        /// </summary>
        public bool IsAnyWarning(bool isCopy, out string warning)
        {
            string warningByCategory = null;

            var overlapObjects = ObjectResults.Where(o => o.Status == CopyTranslateResultStatus.OverlappingExisting)
                .ToList();
            string verb = isCopy ? "copied" : "translated";
            if (overlapObjects.Count > 0)
            {
                // Type-specific texts apply only when every object with this status is a Stiffener
                // (or, below, a PlateSeam); a mix falls through to the generic "objects" texts.
                if (overlapObjects.All(r => r.Object is Stiffener) && overlapObjects.Count == ObjectResults.Count)
                {
                    warningByCategory = "Stiffeners were not " + verb + " as they were overlapping existing stiffeners";
                }
                else if (overlapObjects.All(r => r.Object is Stiffener))
                {
                    warningByCategory = "Some stiffeners were not " + verb + " as they were overlapping existing stiffeners";
                }
                else if (overlapObjects.All(r => r.Object is PlateSeam) && overlapObjects.Count == ObjectResults.Count)
                {
                    warningByCategory = "Plate seams were not " + verb + " as they were overlapping existing plate seams";
                }
                else if (overlapObjects.All(r => r.Object is PlateSeam))
                {
                    warningByCategory = "Some plate seams were not " + verb + " as they were overlapping existing plate seams";
                }
                else if (overlapObjects.Count == ObjectResults.Count)
                {
                    warningByCategory = "Objects were not " + verb + " as they were overlapping existing objects";
                }
                else
                {
                    warningByCategory = "Some objects were not " + verb + " as they were overlapping existing objects";
                }
            }

            // Runs after the overlap block and overrides its message whenever any object fell
            // outside the panel.
            var outsidePanelObjects = ObjectResults.Where(o => o.Status == CopyTranslateResultStatus.OutsidePanel)
                .ToList();
            if (outsidePanelObjects.Count > 0)
            {
                if (outsidePanelObjects.All(r => r.Object is Stiffener) && outsidePanelObjects.Count == ObjectResults.Count)
                {
                    warningByCategory = "Stiffeners were not " + verb + " as they fell outside the panel boundaries";
                }
                else if (outsidePanelObjects.All(r => r.Object is Stiffener))
                {
                    warningByCategory = "Some stiffeners were not " + verb + " as they fell outside the panel boundaries";
                }
                else if (outsidePanelObjects.All(r => r.Object is PlateSeam) && outsidePanelObjects.Count == ObjectResults.Count)
                {
                    warningByCategory = "Plate seams were not " + verb + " as they fell outside the panel boundaries";
                }
                else if (outsidePanelObjects.All(r => r.Object is PlateSeam))
                {
                    warningByCategory = "Some plate seams were not " + verb + " as they fell outside the panel boundaries";
                }
                else if (outsidePanelObjects.Count == ObjectResults.Count)
                {
                    warningByCategory = "Objects were not " + verb + " as they fell outside the panel boundaries";
                }
                else
                {
                    warningByCategory = "Some objects were not " + verb + " as they fell outside the panel boundaries";
                }
            }

            warning = warningByCategory;
            // Null means neither status occurred, even when ObjectResults holds other statuses.
            return warning != null;
        }

        public bool IsAnyError(out string error)
        {
            error = _processAbortedError;
            // A whitespace-only abort message survives merging, because merging tests only for
            // null or empty, but is not reported as an error here.
            return !string.IsNullOrWhiteSpace(error);
        }
    }
}
