/*
 * Forms the base for transformations placed under a combined element model, each holding a
 * reference to one element model. Derived classes supply the transform matrix and a text summary.
 * The base resolves the reference on read, rebinds it when the referenced model reports a state
 * change, and lists candidate models for selection, while the attributes on ElementModel run its
 * validation.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ElementModel;
using OBBEBEX.One.Geometry;
using System.ComponentModel;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// Abstract model transformation.
    /// </summary>
    [Sesam.Commons.ConceptCore.RequiredParent(typeof(CombinedElementModel))]
    public abstract class ModelTransformation : Concept, IElementModelBasedConcept
    {
        public abstract Matrix3D GetTransform();

        public abstract string GetModelInfo();
        protected ModelTransformation()
        {
        }

        protected ModelTransformation(CompositeConcept parent, string name)
            : base(parent, name)
        {
            
        }

        /// <summary>
        /// Element model.
        /// </summary>
        [RequiredReference]
        [ValidElementModel]
        [ValidCombinedElementModel]
        [Scriptable]
        [ItemsSourceProperty("ElementModelList")]
        [DataMember]
        public Reference<ElementModel> ElementModel
        {
            // Resolves the stored reference in place before returning it, so every read goes
            // through resolution.
            get 
            { 
                ResolveReference(ref elementModel); 
                return elementModel; 
            }   
            set 
            { 
                SetReference(ref elementModel, value, "ElementModel"); 
            }
        }

        protected override IEnumerable<object> GetDependencies()
        {
            // The as-cast yields null when the parent is not a CombinedElementModel.
            yield return GetParent() as CombinedElementModel;
        }

        /// <summary>
        /// When the source is an element model, the reference is rebuilt from its Id and assigned
        /// through the setter, so the change is stored and notified again.
        /// </summary>
        public override void OnReferenceStateChanged(WorkspaceObject source)
        {
            base.OnReferenceStateChanged(source);

            if (source is ElementModel)
            {
                ElementModel = Reference<ElementModel>.Parse(source.Id);
            }
        }

        [Browsable(false)]
        public IEnumerable<ElementModel> ElementModelList
        {
            // Feeds the item source named in the ItemsSourceProperty attribute on ElementModel.
            get { return ElementModelHelper.GetCandidateElementModels<ModelTransformation>(this); }
        }

        #region Fields
        private Reference<ElementModel> elementModel;
        #endregion
    }
}
