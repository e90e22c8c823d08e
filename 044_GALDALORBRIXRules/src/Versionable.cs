/*
 * Base for objects that keep a history of revisions, starting with a baseline of id 0. Each later
 * revision gets its list index as its id, which lets GetRevision index directly. A state is
 * rebuilt by applying every revision's objects in order, from the baseline up to a chosen
 * revision. Moving CurrentRevision calls the derived SyncToRevision before the new value is
 * stored.
 */
using System;
using System.Collections.Generic;
using GALDALOR.BRIX.Rules.Expressions;

namespace GALDALOR.BRIX.Rules
{
    public abstract class Versionable<T> where T : class
    {
        #region Members

        private readonly List<Revision<T>> _revisions = new List<Revision<T>>();
        private Revision<T> _baseline;
        internal Revision<T> BaselineRevision { get { return _baseline; } }
        /// <summary>
        /// Null until a revision is assigned through the CurrentRevision setter; the baseline is
        /// not current at start.
        /// </summary>
        private IRevision<T>  _currentRevision;

        #endregion

        #region Methods

        protected Versionable()
        {
            InitializeRevisionHandling();
        }

        protected void InitializeRevisionHandling()
        {
            _baseline = new Revision<T>(0, String.Format("Baseline of {0}", VersionableName), this);
            _revisions.Add(_baseline);
        }

        public IRevision<T> GetRevision(int revId)
        {
            // Ids equal list positions. With a baseline and two created revisions, 2 returns the
            // last, while 3 or -1 return null.
            if (revId >= 0 && revId < _revisions.Count) return _revisions[revId];
            return null;
        }

        #endregion

        #region Addendum

        #region Properties

        public bool IsVersioned
        {
            // The baseline alone does not count; a second revision makes the object versioned.
            get { return (_revisions != null && _revisions.Count > 1); }
        }

        public IEnumerable<IRevision<T>> Revisions
        {
            get 
            { 
                if (_revisions == null) return null;
                return _revisions.ConvertAll<IRevision<T>>(delegate(Revision<T> r) { return r; });
            }
        }

        public IRevision<T> Baseline
        {
            get { return _baseline; }
        }

        public IRevision<T> LatestRevision
        {
            get 
            { 
                if (_revisions == null) return null;
                return _revisions[_revisions.Count - 1];
            }
        }

        public IRevision<T> CurrentRevision
        {
            get
            {
                return _currentRevision;
            }
            set 
            {
                // Assigning null, the current value, or a revision not in this list is ignored.
                // SyncToRevision runs before the field changes, so it still sees the old
                // CurrentRevision.
                if (value != _currentRevision && _revisions != null && _revisions.Contains(value as Revision<T>))
                {
                    SyncToRevision(value);
                    _currentRevision = value;
                }
            }
        }

        #endregion

        #region Methods

        protected void LoadRevision(IRevision<T> revision)
        {
            // Revisions are applied in list order up to and including the requested one. If it is
            // not found, every revision is applied.
            foreach (IRevision<T> r in Revisions)
            {
                LoadSingleRevision(r);
                if (r.Equals(revision))
                {
                    break;
                }
            }

            MarkDirty();
        }

        protected void LoadSingleRevision(IRevision<T> rev)
        {
            foreach (RevisionObject<T> o in rev.RevisionObjects)
            {
                // The derived class must itself be a T; otherwise this as T passes null to Apply.
                o.Apply(this as T);
            }


        }

        public IRevision<T> CreateRevision(string description)
        {
            // The id is taken from the list count before the add, so it equals the revision's
            // index once it is appended.
            Revision<T> newRevision = NewRevision(description);
            newRevision.Date = DateTime.Now;

            OnNewRevision(newRevision);

            _revisions.Add(newRevision);

            // This must come after the add, because the setter ignores revisions not yet in the
            // list.
            CurrentRevision = newRevision;

            MarkDirty();

            return CurrentRevision;
        }

        public abstract string VersionableName { get; }

        protected abstract void SyncToRevision(IRevision<T> revision);
        protected internal abstract void MarkDirty();

        public void DeleteLatestRevision()
        {
            if (_revisions.Count < 2)
            {
                return;
            }

            IRevision<T> lastrev = LatestRevision;
            IRevision<T> current = CurrentRevision;

            _revisions.RemoveAt(_revisions.Count - 1);

            // Only when the deleted revision was current does CurrentRevision move back to the new
            // latest, through SyncToRevision. A later CreateRevision reuses the freed id.
            if (current == lastrev) 
            {
                CurrentRevision = LatestRevision;
            }
        }

        #endregion

        #region Support

        protected Revision<T> NewRevision(string description)
        {
            int id = _revisions.Count;
            
            Revision<T> rev = new Revision<T>(id, description, this);
            
            return rev;
        }

        /// <summary>
        /// Unlike CreateRevision, this adds the revision without setting Date, calling
        /// OnNewRevision or changing CurrentRevision.
        /// </summary>
        internal Revision<T> CreateAndAddRevision(string description)
        {
            Revision<T> rev = NewRevision(description);
            _revisions.Add(rev);
            
            return rev;
        }

        protected virtual void OnNewRevision(Revision<T> revision)
        {
        }
        #endregion

        #endregion
    }
}
