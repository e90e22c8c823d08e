/*
 * Scope is the tree object that carries a project's job title and job information and points back
 * to its parent project. The public constructor reads those texts from the database, while the
 * internal and private constructors take them from the caller. CreateScope picks between a loaded
 * scope and a new unsaved one, depending on whether a tree object id is given. FindProject goes
 * the other way, from a tree object id to its project.
 */
using System;
using System.Collections.Generic;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.Sqlite
{
    public class Scope : TreeObject, IScope
    {
        #region IScope interface.
        /// <summary>
        /// Reads the job texts for this id from the database through FindScope.
        /// </summary>
        public Scope(Guid scopeId, IProject parentProject) : base(scopeId)
        {
            ParentProject = parentProject;
            FindScope();
        }

        /// <summary>
        /// Skips the database query; used when the caller already holds the texts.
        /// </summary>
        internal Scope(Guid scopeId, IProject parentProject, string jobTitle, string jobInformation) : base(scopeId, false)
        {
            ParentProject = parentProject;
            JobTitle = jobTitle;
            JobInformation = jobInformation;
        }

        private Scope() : base(Guid.NewGuid(), false)
        {
        }

        public string ScopeID
        {
            get
            {
                return OID.ToString();
            }
        }

        public string JobTitle { get; set; }

        public string JobInformation { get; set; }

        public IProject ParentProject { get; private set; }
        
        /// <summary>
        /// For a non-empty id the loading constructor runs first, and its texts are then
        /// overwritten by the arguments. For Guid.Empty the scope gets a new random id and nothing
        /// is read.
        /// </summary>
        public static IScope CreateScope(IProject parent, string jobtitle, string jobinformation, Guid treeObjectId)
        {
            if(treeObjectId != Guid.Empty)
            {
                return new Scope(treeObjectId, parent)
                {
                    JobInformation = jobinformation,
                    JobTitle = jobtitle
                };
            }

            return new Scope()
            {
                JobTitle = jobtitle,
                JobInformation = jobinformation,
                ParentProject = parent,
            };
        }

        /// <summary>
        /// Returns null unless exactly one project uses the tree object; the ProjectObject built
        /// then loads its own scope from the database again.
        /// </summary>
        public static IProject FindProject(Guid treeObjectId)
        {
            var values = new Dictionary<string, object>()
            {
                {"@TreeObjectID", treeObjectId.ToString()}
            };
            using (var dataTable = SqliteDataAccess.ExecuteTable("SELECT OID FROM Project WHERE TreeObjectID = @TreeObjectID;", null, values))
            {
                if (dataTable.Rows.Count == 1)
                {
                    return new ProjectObject(SqliteDataAccess.ReadData<Guid>(dataTable.Rows[0]["OID"], Guid.Empty));
                }

                return null;
            }
        }

        public void RemoveMeFromJobOpenList()
        {
        }

        public override string ToString()
        {
            return this.JobTitle;
        }
        #endregion

        #region private methods.
        private void FindScope()
        {
            var values = new Dictionary<string, object>()
            {
                {"@OID", OID}
            };
            using (var dataTable = SqliteDataAccess.ExecuteTable("SELECT tree.OID AS OID, tree.Path AS Path, tree.Type AS TypeID, nt.Type AS NodeType, s.JobTitle AS JobTitle, s.JobInformation AS JobInformation FROM TreeObject AS tree LEFT JOIN NodeType AS nt ON tree.Type = nt.OID LEFT JOIN Scope AS s ON tree.OID = s.TreeObjectID WHERE tree.OID = @OID;", null, values))
            {
                if (dataTable.Rows.Count == 1)
                {
                    var nodetype = dataTable.Rows[0]["NodeType"];
                    // Texts are copied only when exactly one row matches and its node type names
                    // TreeNodeType.Scope; otherwise they keep their current values.
                    if (nodetype != null && ((TreeNodeType)Enum.Parse(typeof(TreeNodeType), nodetype.ToString())) == TreeNodeType.Scope)
                    {
                        JobTitle = dataTable.Rows[0]["JobTitle"].ToString();
                        JobInformation = dataTable.Rows[0]["JobInformation"].ToString();
                    }
                }
            }
        }
        #endregion
    }
}
