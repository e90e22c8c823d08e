using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.BRIX.Rules;
using GALDALOR.ShipRules.Common.Model.RulebaseReport.SerializableRules;

namespace GALDALOR.ShipRules.Common.Model.Revisions
{
    /// <summary>
    /// Holds the project's global revision list, loaded from or written to
    /// "&lt;ProjectName&gt;.rev" in the project folder, and the revision chosen for the current
    /// vessel.
    /// </summary>
    public class RevisionManager
    {
        // Return current revision
        private RevisionItem CurrentRevision { get; set; }

        public string CurrentProjectPath { get; set; }
        public string ProjectName { get; set; }

        public int CurrentRevisionId { get; set; }

        /// <summary>
        /// Returns "-" while no current revision is set, for example before a project is opened.
        /// </summary>
        public string CurrentRevisionDescription => CurrentRevision?.RevisionDescription ?? "-";

        // Revisions list from .rev file
        public List<RevisionItem> GlobalRevisions { get; private set; }


        /// <summary>
        /// Sets project where revision configuration is defined.
        /// Must be done when project is opened.
        /// </summary>
        public void SetCurrentProject(string projectPath, string projectName)
        {
            // A fresh list is set before anything else so IsConfigured turns true and
            // CreateDefault can add to it.
            GlobalRevisions = new List<RevisionItem>();
            CurrentProjectPath = projectPath;
            ProjectName = projectName;

            if (string.IsNullOrWhiteSpace(CurrentProjectPath))
            {
                // With no project path, the .rev file is read from and written to the working
                // directory.
                CurrentProjectPath = Directory.GetCurrentDirectory();
            }

            if (string.IsNullOrWhiteSpace(CurrentProjectPath))
            {
                throw new ApplicationException("Error: Project path is not defined for revision manager.");
            }

            // Loads the .rev file, or writes a new one holding only the baseline when none exists
            // or it cannot be read.
            SetProjectRevisions();
        }

        /// <summary>
        /// Returns true if Revision manager is configured.
        /// Project has been opened and revision configuration loaded.
        /// </summary>
        public bool IsConfigured()
        {
            // Only SetCurrentProject assigns the list, so this stays false until a project has
            // been opened.
            return GlobalRevisions != null;
        }

        /// <summary>
        /// Adds revision to revision list
        /// </summary>
        public bool AddRevision(RevisionItem revisionItem)
        {
            // Descriptions must be unique and compare case-sensitively; a duplicate is rejected
            // and its RevisionId is left unchanged.
            if (GlobalRevisions.Any(rev => rev.RevisionDescription.Equals(revisionItem.RevisionDescription)))
            {
                return false;
            }

            // The new Id is one more than the last item's Id, so the list is expected to stay in
            // ascending Id order and hold at least the baseline. For example, a last Id of 3 gives
            // the new item 4.
            revisionItem.RevisionId = GlobalRevisions[GlobalRevisions.Count - 1].RevisionId + 1;
            GlobalRevisions.Add(revisionItem);

            return true;
        }

        /// <summary>
        /// Updates revision list. Only one item is updated.
        /// Method locates revision with similar Id and updates it.
        /// Returns false if revision wasn't found
        /// </summary>
        public bool UpdateRevision(RevisionItem item)
        {
            // Only the description and the assigned revisions are copied; From and To keep their
            // stored values.
            foreach (RevisionItem revision in GlobalRevisions)
            {
                if (revision.RevisionId == item.RevisionId)
                {
                    revision.RevisionDescription = item.RevisionDescription;
                    revision.AssignedRevisions = item.AssignedRevisions;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Remove revision from revision list
        /// </summary>
        public bool RemoveRevision(RevisionItem item)
        {
            // Contains and Remove compare by reference unless RevisionItem overrides Equals.
            if (GlobalRevisions.Contains(item))
            {
                if (CurrentRevision == item)
                {
                    // When the current item is removed, the current revision falls back to the
                    // first item, which is the baseline. CurrentRevisionId is not changed here.
                    CurrentRevision = GlobalRevisions[0];
                }
                GlobalRevisions.Remove(item);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Saves current revisions list to the file system.
        /// Prior to calling Save method, call Update with rulebases list.
        /// </summary>
        public void Save(ICollection<Rulebase> rulebases)
        {
            // Rulebase descriptions are refreshed into the assigned revisions before the list is
            // written.
            Update(new List<Rulebase>(rulebases));
            Serialize(GetRevisionsPath(), GlobalRevisions);
        }

        public void Save()
        {
            Serialize(GetRevisionsPath(), GlobalRevisions);
        }

        /// <summary>
        /// Method goes thru revision list and synchronizes with rulebase list.
        /// If new rulebase has been added to project, it must be added manually to current revision.
        /// Once all changes to revision list are made, call Save to save changes to .rev file.
        /// </summary>
        public void Update(List<Rulebase> rulebases)
        {
            // Does nothing until a project has been opened.
            if (GlobalRevisions == null) return;

            // Check if rulebase description has been changed from revision editor
            foreach (var revisionItem in GlobalRevisions)
            {
                foreach (var aRev in revisionItem.AssignedRevisions)
                {
                    if (aRev.Type == RevisionItem.RevisionItemType.Rulebase)
                    {
                        // Matches on rulebase Name; assignments whose rulebase is no longer in the
                        // project are skipped.
                        var rulebase = rulebases.Find(r => r.Name.Equals(aRev.RulebaseName));
                        if (rulebase == null) continue;
                        foreach (IRevision<Rulebase> revision in rulebase.Revisions)
                        {
                            // Copies the rulebase's own description onto the assignment with the
                            // same Id, so renames made in the rulebase reach the .rev file on
                            // Save.
                            if (revision.Id == aRev.RevisionId)
                            {
                                aRev.RevisionDescription = revision.Description;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns revision item of which RevisionId == CurrentRevisionId
        /// </summary>
        public RevisionItem GetCurrentRevisionItem()
        {
            // Returns the first item whose Id matches. If none matches, for example after the item
            // was removed, the baseline is returned.
            foreach (RevisionItem revisionItem in GlobalRevisions.Where(rev => rev.RevisionId == CurrentRevisionId))
            {
                return revisionItem;
            }
            return GlobalRevisions[0];
        }

        /// <summary>
        /// Return latest revision Id of global revision which has assigned rulebase revision.
        /// If revision was not assigned, return global revision Id.
        /// Use this method to get rulebase revision for new tasks and rules.
        /// </summary>
        public int GetCorrespondingRevisionId(string taskModelName)
        {
            RevisionItem cRevision = GetCurrentRevisionItem();

            var revisions = cRevision.AssignedRevisions.Where(r => r.RulebaseName.Equals(taskModelName)).ToList();

            // With no assignment for this model, the global revision Id is used. For example,
            // global Id 2 with assignments 1 and 3 returns 3; with none it returns 2.
            return revisions.Any() ? revisions.Max(i => i.RevisionId) : cRevision.RevisionId;
        }

        public int GetCorrespondingRevisionInt(string taskModelName)
        {
            var cRevision = GetCurrentRevisionItem();
            var cnt = cRevision.AssignedRevisions.Where(r => r.RulebaseName.Equals(taskModelName)).Count();
            // Zero or one matching assignment falls back to the baseline's From value; only two or
            // more use the current item's From.
            return cnt <= 1 ? GlobalRevisions[0].From : cRevision.From;
        }

        /// <summary>
        /// Finds current revision item from revision list and returns assigned corresponding rulebase revision.
        /// Task defines this in diagram editor.
        /// </summary>
        public int GetCorrespondingRevisionId(string taskModelName, int taskModelRevision, string correspondingTaskModelName)
        {
            // First: Find revision item, which contains taskModelName and task Revision
            RevisionItem cRevision = null;

            // Finds the first global item that assigns taskModelRevision to taskModelName. The
            // break on a match only leaves the inner loop; the check after that loop then stops
            // the outer loop, so a later item cannot replace the match.
            foreach (RevisionItem revisionItem in GlobalRevisions)
            {
                foreach (RevisionItem rev in revisionItem.AssignedRevisions)
                {
                    if (rev.RulebaseName.Equals(taskModelName))
                    {
                        if (rev.RevisionId.Equals(taskModelRevision))
                        {
                            cRevision = revisionItem;
                            break;
                        }
                    }
                }
                if (cRevision != null)
                {
                    break;
                }
            }

            // Returns 0 (baseline) when no global item matches or it has no assignment for the
            // corresponding model.
            int revisionNo = 0;

            // Second: Check from item from Global revision list which has assigned 
            // same corresponding name as given argument.
            if (cRevision != null)
            {
                // loop thru assigned revisions and check if it contains name
                foreach (RevisionItem rev in cRevision.AssignedRevisions)
                {
                    if (rev.RulebaseName.Equals(correspondingTaskModelName)
                        && rev.RevisionId > revisionNo)
                    {
                        revisionNo = rev.RevisionId;
                    }
                }
            }

            return revisionNo;
        }

        /// <summary>
        /// Retrieves name of the revision of which Id corresponds to parameter revId
        /// </summary>
        public string GetGlobalRevisionName(string rulebaseName, int revId)
        {
            string desc = string.Empty;

            // Iterate through all revision items on the given rulebase to find the one with revision Id
            foreach (RevisionItem globalRevisionItem in GlobalRevisions)
            {
                if (globalRevisionItem.GetAssignedRevisionsOfType(RevisionItem.RevisionItemType.Rulebase)
                    .Any(loc => loc.RulebaseName.Equals(rulebaseName) && loc.RevisionId == revId))
                {
                    desc = globalRevisionItem.RevisionDescription;
                }

                if (desc != string.Empty)
                {
                    break;
                }
            }
            // An unmatched rulebase revision is reported under the baseline's description.
            return string.IsNullOrWhiteSpace(desc) ? GetBaselineRevision().RevisionDescription : desc;
        }

        /// <summary>
        /// Retrieves date value of the global revision
        /// </summary>
        public int GetGlobalRevisionFrom(int revId)
        {
            RevisionItem real = GlobalRevisions.FirstOrDefault(p => p.RevisionId == revId);
            if (real != null)
            {
                return real.From;
            }
            // -1 means no global revision has this Id; valid From values start at 0.
            return -1;
        }

        /// <summary>
        /// Revision list has default revision item in it.
        /// This method returns that baseline revision item (RevisionId == 0)
        /// </summary>
        private RevisionItem GetBaselineRevision()
        {
            // Relies on the baseline always being first. CreateDefault puts it there, and a loaded
            // file must keep that order.
            return GlobalRevisions[0];
        }

        /// <summary>
        /// Sets rulebase revision by global revision item Id.
        /// If global revision item has assigned corresponding rulebase revisions,
        /// this method will set rule base revision locally to rulebase as current revision.
        /// If vessel global revision item doesnt have assigned rulebase revisions,
        /// this method will set rulebase revision to rulebase as current revision from rulebase itself.
        /// </summary>
        public void SetCurrentRevision(Rulebase rulebase)
        {
            // Looks the rulebase up by DisplayName here, while Update matches assignments by Name.
            RevisionItem rev = GetCurrentRevisionItem().GetNewestFromAssignedRulebaseRevision(rulebase.DisplayName);

            if (rev != null)
            {
                SetCurrent(rulebase, rev);
            }
            else
            {
                // With no assignment, the rulebase's first revision becomes current. This throws
                // if the rulebase has no revisions.
                rulebase.CurrentRevision = rulebase.Revisions.ToList()[0];
            }
        }

        public void SetCurrentRevisionId(int revId)
        {
            CurrentRevisionId = revId;
            // The Id is stored as given even when no item has it; CurrentRevision then becomes the
            // baseline.
            CurrentRevision = GetCurrentRevisionItem();
        }

        public bool SetCurrentRevisionFromShipData(int revisionInt)
        {
            foreach (RevisionItem revisionItem in GlobalRevisions)
            {
                // From is inclusive and To is exclusive. The first item whose range holds the
                // value wins. The baseline's To is year*100+month when it was created, for example
                // 202406, so a value of 202406 falls outside it.
                if (revisionInt >= revisionItem.From && revisionInt < revisionItem.To)
                {
                    CurrentRevision = revisionItem;
                    CurrentRevisionId = revisionItem.RevisionId;
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Returns, for each rule, the versions from the newest revision at or below the current
        /// rulebase revision.
        /// </summary>
        public List<SerializableRule> FilterApplicableRevisions(SerializableRulebase rulebase)
        {
            // First group by Rule
            var ruleGroups = rulebase.Rules.ToLookup(r => r.RuleConsequent, r => r);

            // Without an assigned rulebase revision, only baseline (Id 0) versions can be picked.
            var rulebaseRevision = GetCurrentRevisionItem().GetNewestFromAssignedRulebaseRevision(rulebase.RulebaseName) ??
                                   GetBaselineRevision();

            var applicableRules = new List<SerializableRule>();

            // Second: within group, find highest revision of each rule.
            foreach (var ruleGroup in ruleGroups)
            {
                // Check if each revision exist from the current RB revision to first (0: Baseline)
                for (var k = rulebaseRevision.RevisionId; k >= 0; k--)
                {
                    // The loop variable is copied so the lambda uses this iteration's value.
                    var i = k;
                    //All revisions with the same Id
                    var matchingRevisions = ruleGroup.Where(r => r.RuleRevisionId == i).ToList();

                    // If any rule matches this revision, add those rules.
                    if (matchingRevisions.Any())
                    {
                        // All versions that share the highest matching Id are kept. For example,
                        // with current revision 3 and versions 1 and 4, version 1 is picked. A
                        // rule with nothing at or below the current revision is left out.
                        applicableRules.AddRange(matchingRevisions);
                        break;
                    }

                }
            }
            return applicableRules;
        }

        /// <summary>
        /// Sets rulebase "CurrentRevision" 
        /// </summary>
        private static void SetCurrent(Versionable<Rulebase> rulebase, RevisionItem revision)
        {
            if (revision == null)
            {
                return;
            }

            // Matches by description; if several revisions share it, the last one wins.
            foreach (IRevision<Rulebase> rev in rulebase.Revisions.Where(rev => rev.Description.Equals(revision.RevisionDescription)))
            {
                rulebase.CurrentRevision = rev;
            }
        }

        /// <summary>
        /// Loads revisions if project has filed from file system.
        /// If project doesn't have revision file, default revision item is created.
        /// </summary>
        private void SetProjectRevisions()
        {
            // Also sets CurrentRevisionId from the file when it loads, so the current item follows
            // the saved Id.
            CurrentRevision = File.Exists(GetRevisionsPath()) ? LoadRevision() : CreateDefault();
        }

        private string GetRevisionsPath()
        {
            return Path.Combine(CurrentProjectPath, ProjectName + ".rev");
        }

        private RevisionItem LoadRevision()
        {
            // If load this existing file contains errors, remove it and create new rev file.
            try
            {
                GlobalRevisions = Deserialize(GetRevisionsPath());
                return GetCurrentRevisionItem();
            }
            catch (Exception)
            {
                // Clear last loaded revision if exist
                File.Delete(GetRevisionsPath());
                return CreateDefault();
            }
        }

        /// <summary>
        /// Creates new revision item and serializes it to rev file
        /// </summary>
        private RevisionItem CreateDefault()
        {
            // The baseline's To is set from the clock, so its From/To range depends on the
            // creation date.
            var baseline = new RevisionItem
            {
                RevisionId = 0,
                RevisionDescription = "Baseline",
                Type = RevisionItem.RevisionItemType.Global,
                From = 0,
                To = DateTime.Now.Year * 100 + DateTime.Now.Month
            };

            // Writes only the baseline to disk, together with whatever CurrentRevisionId holds at
            // that moment.
            Serialize(GetRevisionsPath(), new List<RevisionItem> { baseline });
            GlobalRevisions.Add(baseline);
            return baseline;
        }

        #region XML serialization/deserialization

        /// <summary>
        /// Serializes current revision as .rev file in xml format.
        /// Creates new file if one doesn't exist already.
        /// Override old file if exist
        /// </summary>
        private void Serialize(string file, List<RevisionItem> revisions)
        {
            var container = new RevisionContainer
            {
                CurrentRevisionId = CurrentRevisionId,
                RevisionItems = revisions
            };

            var serializer = new XmlSerializer(typeof(RevisionContainer));
            try
            {
                // StreamWriter replaces any existing file.
                using (var sw = new StreamWriter(file))
                {
                    serializer.Serialize(sw, container);
                }
            }
            catch (Exception e)
            {
                // Write errors are only written to the console; callers get no sign that saving
                // failed.
                Console.WriteLine("Could not safe rev file '" + file + "'. " + e.Message);
            }
        }

        /// <summary>
        /// Deserializes .rev file from XML format to object
        /// </summary>
        private List<RevisionItem> Deserialize(string file)
        {
            var serializer = new XmlSerializer(typeof(RevisionContainer));
            RevisionContainer container;

            using (var reader = new StreamReader(file))
            {
                container = (RevisionContainer)serializer.Deserialize(reader);
            }
            // Reading a file also moves CurrentRevisionId to the value stored in it.
            CurrentRevisionId = container.CurrentRevisionId;
            return container.RevisionItems;
        }
        #endregion
    }
}
