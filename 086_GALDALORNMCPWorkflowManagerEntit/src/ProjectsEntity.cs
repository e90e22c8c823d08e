/*
 * List of light project proxies used as the loaded project collection. GetAllProjects first resets
 * the shared models. It then reads all projects and all scopes without mapping, pairs each project
 * with the first scope whose projectOID equals its OID, and wraps each pair in a
 * LightProjectProxyEntity. The constructor is private, so instances come only from GetAllProjects
 * or EmptyInstance.
 */
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;
using GALDALOR.NMCP.WorkflowManager.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework
{
    public class ProjectsEntity : List<ILightProjectProxy>, ILightProjectsProxy
    {
        private ProjectsEntity()
        {
        }

        /// <summary>
        /// Uses List.Find with a predicate, returning the first proxy whose LightProjectID matches,
        /// or null when none does.
        /// </summary>
        public ILightProjectProxy Find(Guid oid)
        {
            return this.Find(x => x.LightProjectID == oid);
        }

        #region IEnumerable Members
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        #region Factory

        public static ProjectsEntity GetAllProjects()
        {
            Utility.ResetModels();
            var projects = new ProjectsEntity();

            var projectEntities = new ProjectServices().FindAllProjectsNoMapping();
            var scopeEntities = new ScopeServices().FindAllScopesNoMapping();

            foreach (var proj in projectEntities)
            {
                // A project with no matching scope gets a null owner, and with several matches
                // only the first is used. The scan runs once per project, so it costs projects
                // times scopes comparisons.
                var owner = scopeEntities.FirstOrDefault(s => s.projectOID == proj.OID);
                var p = new LightProjectProxyEntity(proj, owner);
                projects.Add(p);
            }

            var log = new Logger();
            log.Info(typeof(ProjectEntity), string.Format("Totally {0} projects loaded from database.", projects.Count));

            return projects;
        }

        public static ProjectsEntity EmptyInstance()
        {
            return new ProjectsEntity();
        }
        #endregion

        #region Implement IList
        /// <summary>
        /// Explicit interface member that forwards to List.FindIndex, which returns -1 when nothing
        /// matches.
        /// </summary>
        int ILightProjectsProxy.FindIndex(Predicate<ILightProjectProxy> match)
        {
            return this.FindIndex(match);
        }
        #endregion
    }
}
