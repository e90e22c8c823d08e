/*
 * Base for one change stored in a revision. Apply performs the change on the target and WriteXML
 * serializes it. Setting Revision calls the RevisionAssigned hook.
 */
using System.Xml;

namespace GALDALOR.BRIX.Rules
{
    public abstract class RevisionObject<T>
    {
        private IRevision<T>  _revision;

        #region Properties

        public IRevision<T> Revision
        {
            get { return this._revision; }
            // The hook runs on every assignment, null included.
            internal set
            {
                this._revision = value;
                this.RevisionAssigned();
            }
        }

        #endregion

        #region Methods

        public abstract void Apply(T rulebase);

        #endregion

        /// <summary>
        /// Handles post work for when the revision is successfully assigned
        /// </summary>
        protected virtual void RevisionAssigned()
        {
        }

        internal abstract void WriteXML(XmlWriter writer);
    }
}
