/*
 * Stores and queries tool revisions through a MachineryDataModel context held in a static field,
 * so every instance works on whichever context was set last. Most create methods build a
 * ToolRevisionEntity, fill its revision number, date, responsible person, description and content,
 * add it to ToolRevisions, save at once and log the result; the ICalculationTool overload only
 * adds it. Lookups either use Find by revision ID or load the whole revision table and filter by
 * ToolID in memory. FindLatestRevisions first renumbers every tool's revisions by date and saves
 * that, so its answer follows RevisionDateSort rather than the stored numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Repository
{
    public class ToolRevisionRepo
    {
        #region Constructors

        /// <summary>
        /// Registers a context only when none exists yet, so later default-constructed instances
        /// reuse the first one.
        /// </summary>
        public ToolRevisionRepo()
        {
            if (model == null)
                model = MachineryDataModel.Register();
        }

        /// <summary>
        /// Replaces the static context for all instances, including ones built earlier.
        /// </summary>
        public ToolRevisionRepo(MachineryDataModel model1)
        {
            model = model1;
        }

        #endregion

        #region Non-public members

        #region (Consts)

        #endregion

        #region (Static Fields)

        /// <summary>
        /// Static and shared by every instance of the repository.
        /// </summary>
        private static MachineryDataModel model;

        #endregion

        #region (Fields)

        private readonly ILogger log = new Logger();

        #endregion

        #region (Properties)

        #endregion

        #region (Methods)

        /// <summary>
        /// Renumbers each tool's revisions from 1 upward in RevisionDateSort order and saves.
        /// Example: revisions numbered 4, 2, 9, with 4 the oldest and 9 the newest, become 1, 2, 3
        /// in that order. It touches every tool in the table, not only those a caller asked about.
        /// </summary>
        private void FixRevisionNumbers()
        {
            var revGroupsToCheck = model.ToolRevisions.GroupBy(tr => tr.ToolID);
            // ToList materializes the groups before their entities are modified.
            foreach (var trs in revGroupsToCheck.ToList())
            {
                var oredered = trs.OrderBy(tr => tr.RevisionDateSort).ToList();
                // Runs i from 1 to Count, so index i - 1 covers the list and i is the new number.
                for (int i = 1; i <= oredered.Count; i++)
                {
                    oredered[i - 1].Revision = i;
                }
            }
            model.SaveChanges();
        }

        #endregion

        #endregion

        #region Public members

        #region (Consts)

        #endregion

        #region (Static Fields)

        #endregion

        #region (Fields)

        #endregion

        #region (Properties)

        #endregion

        #region (Methods) constructors

        /// <summary>
        /// Saves the empty revision at once, so the row exists with default values before the
        /// caller fills anything.
        /// </summary>
        public ToolRevisionEntity CreateRevision()
        {
            var entity = model.ToolRevisions.Create();
            model.ToolRevisions.Add(entity);
            model.SaveChanges();
            log.Info(
                typeof(ToolRevisionRepo),
                string.Format(
                    "{0} is created in database.",
                    entity.ToLog()));
            return entity;
        }

        /// <summary>
        /// Copies the listed fields of the given revision into a new entity and saves it;
        /// CheckOutStatus is not copied.
        /// </summary>
        public ToolRevisionEntity CreateRevision(ToolRevisionEntity entity)
        {
            var revision = model.ToolRevisions.Create();
            revision.ToolID = entity.ToolID;
            // Revision 1 is recorded as a CheckIn action, any other number as Revision.
            revision.RevisionActionString = entity.Revision == 1 ? ActionType.CheckIn.ToString() : ActionType.Revision.ToString();
            revision.ByteArray = entity.ByteArray;
            revision.Revision = entity.Revision;
            revision.RevisionDateSort = entity.RevisionDateSort;
            revision.RevisionDescription = entity.RevisionDescription;
            revision.RevisionResponsible = entity.RevisionResponsible;
            
            model.ToolRevisions.Add(revision);
            model.SaveChanges();

            log.Info(
                typeof(ToolRevisionRepo),
                string.Format(
                    "{0} is created in database.",
                    revision.ToLog()));

            return revision;
        }

        public ToolRevisionEntity CreateRevision(Guid toolId, string description, byte[] content)
        {
            // Loads all revisions and filters in memory; the count of this tool's rows sets the
            // next number.
            var revlist = model.ToolRevisions.ToList().Where(t => t.ToolID == toolId);
            var entity = model.ToolRevisions.Create();
            entity.ToolID = toolId;
            // Example: a tool with three stored revisions gets number 4.
            entity.Revision = revlist.Count() + 1;
            // Stamped with local time and the signature of the logged-on user.
            entity.RevisionDateSort = DateTime.Now;
            entity.RevisionResponsible = Utility.LogonUser.Signature;
            entity.RevisionDescription = description;
            entity.ByteArray = content;
            
            model.ToolRevisions.Add(entity);
            model.SaveChanges();

            log.Info(
                typeof(ToolRevisionRepo),
                string.Format(
                    "{0} is created in database.",
                    entity.ToLog()));

            return entity;
        }

        /// <summary>
        /// Takes number, date, responsible person, description and action from the tool and marks
        /// it not checked out; there is no SaveChanges here, so the row reaches the database only
        /// when the context is saved later.
        /// </summary>
        public ToolRevisionEntity CreateRevision(Guid toolID, ICalculationTool tool)
        {
            ToolRevisionEntity revision = model.ToolRevisions.Create();
            revision.ToolID = toolID;
            revision.Revision = tool.Version;
            revision.RevisionDateSort = tool.RevisionDateSort;
            revision.RevisionResponsible = tool.RevisionResponsible;
            revision.RevisionDescription = tool.RevisionDescription;
            revision.RevisionAction = tool.RevisionAction;
            revision.CheckOutStatus = false;
            try
            {
                // Content is copied only when the tool has some; otherwise ByteArray keeps its
                // default.
                if (tool.ByteArray != null) // save toolfile content
                {
                    revision.ByteArray = tool.ByteArray;
                }
                model.ToolRevisions.Add(revision);
                log.Info(
                    typeof(ToolRevisionRepo),
                    string.Format(
                        "{0} is created in database.",
                        revision.ToLog()));
            }
            catch (Exception ex)
            {
                model.ToolRevisions.Add(revision);
                log.Error(
                    typeof(ToolRevisionRepo),
                    string.Format(
                        "Something went wrong when adding new revision {0} in database.",
                        revision.Revision),
                    ex);
                throw ex;
            }

            return revision;
        }

        public IList<ToolRevisionEntity> FindToolRevisions(Guid toolId)
        {
            // The filter runs in the query; a tool with no revisions yields an empty list.
            return model.ToolRevisions.Where(t => t.ToolID == toolId).ToList();
        }

        public ToolRevisionEntity FindLatestRevision(Guid toolId)
        {
            // Keeps the highest Revision; on ties the first one met stays because the test is
            // strict. Example: revisions 1, 3, 2 yield 3. Returns null, logged as "not found",
            // when the tool has none.
            var revlist = model.ToolRevisions.ToList().Where(t => t.ToolID == toolId);
            ToolRevisionEntity entity = null;
            foreach (var rev in revlist)
            {
                if (entity == null) // no entity holds the same record, get the first one
                    entity = rev;
                else // find out whether there is any newer record
                {
                    if (rev.Revision > entity.Revision)
                        entity = rev;
                }
            }
            var message = entity != null ? "found" : "not found";
                log.Info(
                    typeof(ToolRevisionRepo),
                    string.Format(
                        "Tool template {0} is {1} in database.",
                        toolId,
                        message));
                return entity;
        }

        /// <summary>
        /// Find the latest revision of a specific tool
        /// </summary>
        /// <param name="toolname">tool name</param>
        public ToolRevisionEntity FindLatestRevision(string toolname)
        {
            // Matches the tool by exact Name over all tools loaded in memory; when names repeat,
            // the first match wins.
            CalculationToolEntity tool = model.CalculationTools.ToList().FirstOrDefault(ct => ct.Name == toolname);
            if (tool == null)
                return null;
            var toolRevisions = model.ToolRevisions.ToList().Where(rev => rev.ToolID == tool.OID);
            // The Where result is never null, so only the count decides; no revisions means null
            // without a log entry.
            if (toolRevisions != null && toolRevisions.Count() > 0)
            {
                //Get the instance with the latest revision
                ToolRevisionEntity entity = null;
                foreach (var rev in toolRevisions)
                {
                    if (entity == null) // no entity holds the same record, get the first one
                        entity = rev;
                    else // find out whether there is any newer record
                    {
                        if (entity.Revision < rev.Revision)
                            entity = rev;
                    }
                }
                var message = entity != null ? "found" : "not found";
                    log.Info(
                typeof(ToolRevisionRepo),
                        string.Format(
                "{0} latest revision {1} is {2} in database.",
                            tool.ToShortLog(),
                            entity?.Revision,
                            message));
                return entity;
            }
            else
                return null;
        }


        /// <summary>
        /// Renumbers first, then keeps the highest-numbered revision of each requested tool and
        /// sorts the results by Name. Tools with no revisions do not appear, and an empty toolIds
        /// gives an empty list.
        /// </summary>
        public IList<ToolRevisionEntity> FindLatestRevisions(IEnumerable<Guid> toolIds)
        {
            FixRevisionNumbers();
            return model.ToolRevisions
                .Where(t => toolIds.Contains(t.ToolID))
                .GroupBy(g => g.ToolID)
                .Select(s => s.OrderByDescending(t => t.Revision).FirstOrDefault()
                )
                .OrderBy(t => t.Name)
                .ToList();
        }

        public ToolRevisionEntity FindRevision(Guid revisionID)
        {
            // Find returns null when no revision has this ID.
            return model.ToolRevisions.Find(revisionID);
        }

        public void DeleteToolRevision(Guid revisionID)
        {
            var entity = model.ToolRevisions.Find(revisionID);
            // An unknown ID is ignored without logging.
            if (entity == null) return;
            // Read before Remove so the log can still show the number.
            int revisionNum = entity.Revision;
            model.ToolRevisions.Remove(entity);
            model.SaveChanges();
                log.Info(
                    typeof(ToolRevisionRepo),
                    string.Format(
                        "Delete tool template revision {0} in database.",
                        revisionNum));
        }

        public void DeleteToolRevisions(Guid toolID)
        {
            // ToList materializes the table first, so removing entities while looping does not
            // change the sequence being enumerated.
            var revisions = model.ToolRevisions
                .ToList().Where(tr => tr.ToolID == toolID);

            foreach (var entity in revisions)
            {
                model.ToolRevisions.Remove(entity);
            }
            // One SaveChanges covers all removals; it runs and logs even when nothing matched.
            model.SaveChanges();

                log.Info(
                    typeof(ToolRevisionRepo),
                    string.Format(
                        "Tool template {0} revisions are deleted.",
                        toolID));
        }

        #endregion

        #endregion
    }
}
