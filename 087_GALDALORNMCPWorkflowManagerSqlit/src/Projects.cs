/*
 * A list of project proxies that also satisfies ILightProjectsProxy, mostly by forwarding to
 * List<T>. Find looks a project up by its LightProjectID and returns null when none matches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.Sqlite
{
    public class Projects : List<ILightProjectProxy>, ILightProjectsProxy
    {
        private readonly List<ILightProjectProxy> _projectProxies;

        public Projects()
        {
            _projectProxies = new List<ILightProjectProxy>();
        }

        #region ILightProjectsProxy Interface.
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region IEnumerable Interface.
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        #endregion

        #region IList<ILightProjectProxy> Interface.
        /// <summary>
        /// Returns the first match, so with duplicate ids the later entries are never reached.
        /// </summary>
        public ILightProjectProxy Find(Guid oid)
        {
            return base.Find(x => { return x.LightProjectID == oid; });
        }

        /// <summary>
        /// Explicit implementation that forwards to List&lt;T&gt;.FindIndex and gives -1 when
        /// nothing matches.
        /// </summary>
        int ILightProjectsProxy.FindIndex(Predicate<ILightProjectProxy> match)
        {
            return base.FindIndex(match);
        }
        #endregion
    }
}
