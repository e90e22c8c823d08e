/*
 * Models revision data as a container holding a current revision id and a list of items, where
 * each item can carry its own nested assigned items of the Global, Rulebase or TaskModel kind. The
 * two lookup methods filter the nested items by kind, then by name, and keep the one with the
 * highest RevisionId.
 */
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.ShipRules.Common.Model.Revisions
{
    public class RevisionContainer
    {
        public int CurrentRevisionId { get; set; }
        public List<RevisionItem> RevisionItems { get; set; }

        public RevisionContainer() {
            RevisionItems = new List<RevisionItem>();
        }
    }

    public class RevisionItem {

        /// <summary>
        /// Starts with an empty list so AddRevision and the lookups work on a freshly built item
        /// without a null check.
        /// </summary>
        public RevisionItem() {
            AssignedRevisions = new List<RevisionItem>();
        }

        public enum RevisionItemType
        {
            Global,
            Rulebase,
            TaskModel
        }

        public RevisionItemType Type { get; set; }

        public int RevisionId { get; set; }

        public string RevisionDescription { get; set; }

        public string RulebaseName { get; set; }

        public int From { get; set; }

        public int To { get; set; }

        public List<RevisionItem> AssignedRevisions { get; set; }

        public void AddRevision(RevisionItem item) {
            AssignedRevisions.Add(item);
        }

        public List<RevisionItem> GetAssignedRevisionsOfType(RevisionItemType type) {
            return AssignedRevisions.Where(r => r.Type == type).ToList();
        }

        /// <summary>
        /// Returns null when no assigned Rulebase item has exactly this name (case-sensitive); on
        /// equal ids the first one met wins because the comparison is strict.
        /// </summary>
        public RevisionItem GetNewestFromAssignedRulebaseRevision(string ruleBaseName) {
            RevisionItem assignedRevision = null;
            foreach (var revision in GetAssignedRevisionsOfType(RevisionItemType.Rulebase))
            {
                if (revision.RulebaseName.Equals(ruleBaseName)) {
                   if (assignedRevision == null || revision.RevisionId > assignedRevision.RevisionId) {
                        assignedRevision = revision;
                   }
                }
            }
            return assignedRevision;
        }

        /// <summary>
        /// Same scan as the rulebase lookup but over TaskModel items, matching the given name
        /// against RulebaseName, the only name field an item has.
        /// </summary>
        public RevisionItem GetNewestFromAssignedTaskModelRevision(string taskModelName)
        {
            RevisionItem assignedRevision = null;
            foreach (var revision in GetAssignedRevisionsOfType(RevisionItemType.TaskModel))
            {
                if (revision.RulebaseName.Equals(taskModelName))
                {
                    if (assignedRevision == null || revision.RevisionId > assignedRevision.RevisionId)
                    {
                        assignedRevision = revision;
                    }
                }
            }
            return assignedRevision;
        }

    }
}
