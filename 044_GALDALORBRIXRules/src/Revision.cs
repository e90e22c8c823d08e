/*
 * One numbered revision of a versioned container, holding the ordered revision objects that change
 * it. Adding an object links it back to this revision. Changing the id or description marks the
 * owning container dirty.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.BRIX.Rules
{
    public class Revision<T> : IRevision<T> where T : class
    {
        #region Members

        private readonly List<RevisionObject<T>>     _revisionObjects = new List<RevisionObject<T>>();
        private Versionable<T>               _container;
        private int                          _id;
        private string                       _description;

        #endregion

        #region Create / dispose

        /// <summary>
        /// Setting Id here already calls Touch. The container must therefore be non-null, and it is
        /// marked dirty whenever a revision is constructed.
        /// </summary>
        internal Revision(int id, string description, Versionable<T> container)
        {
            _container = container;
            Id = id;
            Description = description;
        }

        #endregion

        #region Properties

        public int Id
        {
            get { return _id; }
            private set
            {
                _id = value;
                Touch();
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                Touch();
            }
        }

        public IEnumerable<RevisionObject<T>> RevisionObjects
        {
            get { return _revisionObjects; }
        }

        public DateTime Date { get; internal set; }

        #endregion

        #region Methods

        public void AddRevisionObject( RevisionObject<T> o)
        {
            // Adding an object already in the list is ignored, so it appears once and its Revision
            // is assigned once.
            if (!_revisionObjects.Contains(o))
            {
                o.Revision = this;
                _revisionObjects.Add(o);
            }
        }

        public void RemoveRevisionObjects(IEnumerable<RevisionObject<T>> revisionObjects)
        {
            // Copying first lets callers pass RevisionObjects itself without the list being
            // changed while it is enumerated.
            List<RevisionObject<T>> realisedList = new List<RevisionObject<T>>(revisionObjects);
            foreach (RevisionObject<T> rev in realisedList)
            {                
                // Clearing Revision runs the RevisionAssigned hook with null. An object not in
                // this list is still detached, and Remove simply returns false for it.
                rev.Revision = null;
                _revisionObjects.Remove(rev);
            }
        }
        #endregion

        private void Touch()
        {
            _container.MarkDirty();
        }
    }
}
