using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using PropertyTools.DataAnnotations;
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Holds a reference to one concept of type T, resolved against the current workspace.
    /// </summary>
    public abstract class ReferentialObject<T> : ReferentialObjectBase
        where T : Concept
    {
        private Reference<T> reference = new Reference<T>();

        [Scriptable(scriptAttribute: true, ignoreExpression: true), ItemsSourceProperty("AllConcepts")]
        [RequiredReferenceAttribute]
        [DataMember]
        public Reference<T> Reference
        {
            // Resolves on every read so an id loaded before the workspace was set gets its value
            // later.
            get { this.ResolveReference(ref this.reference); return this.reference; }
            set
            {
                this.SetReference(ref this.reference, value, "Reference");
            }
        }

        public override Type GetReferenceType()
        {
            return typeof(T);
        }

        public override IConcept GetReference()
        {
            return this.Reference.HasValue ? this.Reference.Value : null;
        }

        public override void SetReference(IConcept concept)
        {
            var val = concept as T;
            // A concept of the wrong type or null is ignored and leaves the reference unchanged.
            if (val != null)
            {
                this.Reference = new Reference<T>(val);
            }
        }

        /// <summary>
        /// Resolves the UUID of the reference by calling the Resolve() method
        /// on the Reference instance.
        /// </summary>
        /// <param name="field">The field containing the reference to be resolved</param>
        protected void ResolveReference(ref Reference<T> field)
        {
           field.Resolve(this.CurrentWorkspaceBase);
        }

        /// <summary>
        /// Resolves the value and sets it into the field if it differs from the current value.
        /// </summary>
        /// <param name="field">The field containing the reference to be set.
        /// May also contain an unresolved Reference</param>
        /// <param name="value">The value to be set.</param>
        /// <param name="propertyName">The name of the property to be changed</param>
        protected bool SetReference(ref Reference<T> field, Reference<T> value, string propertyName)
        {
            // Resolves the incoming value first so its HasValue can be compared with the current
            // one.
            value.Resolve(this.CurrentWorkspaceBase);

            var currentValue = field;

            // Same nonempty id but different resolved state counts as a change, so a newly
            // resolved reference replaces the unresolved one.
            if (currentValue.Id != Guid.Empty && currentValue.Id == value.Id && value.HasValue != currentValue.HasValue)
            {
                field = value;
                return true;
            }

            // Equal references return false and keep the existing field.
            if (Object.Equals(field, value))
                return false;

            field = value;
            field.Resolve(this.CurrentWorkspaceBase);
            return true;
        }
    }
}
