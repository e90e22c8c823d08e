/*
 * Gives access to tool revisions through one ToolRevisionRepo per service, built on the given
 * context or by the repo's default constructor. Most methods forward unchanged. The file-based
 * CreateRevision first resolves the tool by name through a new CalculationToolServices, then reads
 * the file into memory before the repo stores it.
 */
namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Services
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Models;

    using Repository;

    public class ToolRevisionServices
    {
        private ToolRevisionRepo repo;

        public ToolRevisionServices(MachineryDataModel model = null)
        {
            if (model == null)
            {
                repo = new ToolRevisionRepo();
            }
            else
            {
                repo = new ToolRevisionRepo(model);
            }
        }

        public ToolRevisionEntity CreateRevision()
        {
            return repo.CreateRevision();
        }

        public ToolRevisionEntity CreateRevision(ToolRevisionEntity entity )
        {
            return repo.CreateRevision(entity);
        }

        public ToolRevisionEntity CreateRevision(Guid toolID, string description, byte[] content)
        {
            return repo.CreateRevision(toolID, description, content);
        }

        public ToolRevisionEntity CreateRevision(string filepath, string toolName, string revisiondescription)
        {
            CalculationToolServices ser = new CalculationToolServices();
            var tool = ser.FindCalculationTool(toolName);
            // An unknown tool name returns null before the file is read, so the path is never
            // checked in that case.
            if (tool == null)
            {
                return null;
            }

            // File.ReadAllBytes loads the whole file at once and throws if the path cannot be
            // read.
            return repo.CreateRevision(tool.OID, revisiondescription, File.ReadAllBytes(filepath));
        }

        public ToolRevisionEntity CreateRevision(Guid toolID, ICalculationTool tool)
        {
            return repo.CreateRevision(toolID, tool);
        }

        public ToolRevisionEntity FindLatestRevision(Guid toolID)
        {
            return repo.FindLatestRevision(toolID);
        }

        public ToolRevisionEntity FindLatestRevision(string toolname)
        {
            return repo.FindLatestRevision(toolname);
        }

        /// <summary>
        /// Fetches the latest revision for each of several tool IDs in one repo call.
        /// </summary>
        public IList<ToolRevisionEntity> FindLatestRevisions(IEnumerable<Guid> toolIDs)
        {
            return repo.FindLatestRevisions(toolIDs);
        }

        public ToolRevisionEntity FindRevision(Guid revisionID)
        {
            return repo.FindRevision(revisionID);
        }

        public IList<ToolRevisionEntity> FindToolRevisions(Guid toolID)
        {
            return repo.FindToolRevisions(toolID);
        }

        public void DeleteToolRevision(Guid revisionID)
        {
            repo.DeleteToolRevision(revisionID);
        }

        /// <summary>
        /// Deletes by tool ID, covering that tool's revisions, whereas DeleteToolRevision takes a
        /// single revision ID.
        /// </summary>
        public void DeleteToolRevisions(Guid toolID)
        {
            repo.DeleteToolRevisions(toolID);
        }
    }
}
