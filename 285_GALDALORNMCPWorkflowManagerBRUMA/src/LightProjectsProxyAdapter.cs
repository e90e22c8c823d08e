/*
 * Exposes a list of light-project proxies as a list of ILightProjectProxy while keeping the stored
 * items as plain LightProjectProxy objects. On every read, the stored item is wrapped in a new
 * LightProjectProxyAdapter. On every write or lookup, the incoming interface item is turned into a
 * new LightProjectProxy built only from its LightProjectID. So callers never get a stored instance
 * back, and all matching goes through the base list's equality for LightProjectProxy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.BRUM.Adapter
{
    public class LightProjectsProxyAdapter : LightProjectsProxy, ILightProjectsProxy, IList<ILightProjectProxy>
    {
        public LightProjectsProxyAdapter(IEnumerable<LightProjectProxy> proxy)
        {
            // The query is lazy and runs once, inside AddRange. A null sequence makes the LINQ
            // query throw.
            IEnumerable<LightProjectProxyAdapter> proxies=from x in proxy select new LightProjectProxyAdapter(x);
            this.AddRange(proxies);
        }

        #region IList<ILightProjectProxy>

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// The getter hands out a new wrapper on every call, so two reads of the same index give
        /// different objects. The setter keeps only the ID, so other state on the assigned value is
        /// dropped.
        /// </summary>
        public ILightProjectProxy this[int index]
        {
            get
            {
                return new LightProjectProxyAdapter(base[index]);
            }

            set
            {
                base[index] = new LightProjectProxy(value.LightProjectID);
            }
        }

        /// <summary>
        /// Walks the snapshot from GetEnumerator and returns the first adapter with a matching ID.
        /// It returns null when no item matches or the list is empty.
        /// </summary>
        ILightProjectProxy ILightProjectsProxy.Find(Guid oid)
        {
            foreach (ILightProjectProxy proxy in this)
                if (proxy.LightProjectID == oid)
                    return proxy;
            return null;
        }

        /// <summary>
        /// Checks each item in order through the wrapping indexer and returns the first index that
        /// matches, or -1.
        /// </summary>
        int ILightProjectsProxy.FindIndex(Predicate<ILightProjectProxy> match)
        {
            for (int i = 0; i < base.Count; i++)
                if (match(this[i]))
                    return i;
            return -1;
        }

        /// <summary>
        /// Builds the whole list of wrappers before returning, so changes made to the collection
        /// during the loop do not affect this enumeration.
        /// </summary>
        public IEnumerator<ILightProjectProxy> GetEnumerator()
        {
            List<ILightProjectProxy> list = new List<ILightProjectProxy>();
            foreach (var item in (List<LightProjectProxy>)this)
            {
                list.Add(new LightProjectProxyAdapter(item));
            }
            return list.GetEnumerator();
        }

        public void Add(ILightProjectProxy item)
        {
            base.Add(new LightProjectProxy(item.LightProjectID));
        }

        public bool Contains(ILightProjectProxy item)
        {
            return base.Contains(new LightProjectProxy(item.LightProjectID));
        }

        /// <summary>
        /// Copies every item starting at arrayIndex. For example, with 3 items and arrayIndex 2,
        /// slots 2, 3 and 4 are filled.
        /// </summary>
        public void CopyTo(ILightProjectProxy[] array, int arrayIndex)
        {
            for (int i = 0; i < base.Count; i++)
                array[arrayIndex + i] = this[i];
        }

        /// <summary>
        /// Returns false when no stored item equals a proxy rebuilt from the ID.
        /// </summary>
        public bool Remove(ILightProjectProxy item)
        {
            return base.Remove(new LightProjectProxy(item.LightProjectID));
        }

        public int IndexOf(ILightProjectProxy item)
        {
            return base.IndexOf(new LightProjectProxy(item.LightProjectID));
        }

        public void Insert(int index, ILightProjectProxy item)
        {
            base.Insert(index, new LightProjectProxy(item.LightProjectID));
        }

        #endregion

    }
}
