/*
 * Ties a structural node of a Morison model to a shared TLPProperty chosen from the workspace. The
 * inherited superelement lookup checks the node number, and the reference must be set. A state
 * change in the referenced property re-points the reference through its setter, which marks
 * results as affected.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.HydroModeling
{
    [RequiredParent(typeof(MorisonModel))]
    [InvisibleChild]
    public class TLPElement : MorisonNodeBasedElement
    {
        private int node;
        private Reference<TLPProperty> tLPProperty;

        public TLPElement()
        { }
        public TLPElement(CompositeConcept parent, string name) : base(parent, name)
        { }

        /// <summary>
        /// Choices for TLPProperty: every TLPProperty in the workspace, or an empty array when
        /// there is no workspace.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<Reference<TLPProperty>> TLPPropertyList => GetWorkspace() != null
            ? GetWorkspace().CreateReferenceList<TLPProperty> (true)
            : new Reference<TLPProperty>[0];
        
        /// <summary>
        /// Reports the referenced property object as the single dependency of this element.
        /// </summary>
        protected override IEnumerable<object> GetDependencies()
        {
            yield return TLPProperty.Value;
        }

        /// <summary>
        /// Only a TLPProperty source triggers the reassignment. It is re-read by its Id through the
        /// setter, which flags results as affected.
        /// </summary>
        public override void OnReferenceStateChanged(WorkspaceObject source)
        {
            base.OnReferenceStateChanged(source);
            
            if (source is TLPProperty tlpProperty)
            {
                TLPProperty = Reference<TLPProperty>.Parse(tlpProperty.Id);
            }
        }

        /// <summary>
        /// Fails with the required-reference message both when the reference itself is null and
        /// when it exists but holds no value.
        /// </summary>
        public ValidationResult ValidateTLPProperty(string propertyName, object value)
        {
            if (TLPProperty is not { HasValue: true })
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.RequiredReference);
            }
            
            return ValidationResult.Success;
        }

        [DataMember]
        [Scriptable(true)]
        [ValidationMethod(nameof(ValidateNodeNumber))]
        public int Node
        {
            get => node;
            set => SetValue(ref node, value, PropertyChangedFlags.AffectsResults);
        }

        [DataMember]
        [ItemsSourceProperty(nameof(TLPPropertyList))]
        [RequiredReference]
        [Scriptable(true)]
        public Reference<TLPProperty> TLPProperty
        {
            get
            {
                ResolveReference(ref tLPProperty);
                return tLPProperty;
            }
            set => SetReference(ref tLPProperty, value, PropertyChangedFlags.AffectsResults);
        }

        #region localized ValidationResult message

        enum LocalizationKeys
        {
            RequiredReference
        }

        #endregion
    }
}
