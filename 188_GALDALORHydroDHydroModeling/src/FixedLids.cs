/*
 * Fixed-lid concepts of a loading condition. FixedLids may appear at most once under a
 * LoadingCondition, is tied to the Wadam feature, and holds any number of FixedLid children. Each
 * FixedLid references an element model, takes its SuperElementModel from it, and reports that
 * element model, the panel model and the enclosing LoadingCondition as dependencies.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ElementModel;

// ReSharper disable InconsistentNaming

namespace GALDALOR.HydroD.HydroModeling
{
    [RequiredParent(typeof(FixedLids))]
    [ConceptMultiplicity(0, int.MaxValue)]
    [ConceptIndex(1)]
    public class FixedLid : FreeSurfaceModelBase
    {
        #region Fields
        /// <summary>
        /// Resolved by the ElementModel getter before every read.
        /// </summary>
        private Reference<IElementModelConcept> elementModel;
        #endregion

        #region Constructors
        public FixedLid()
        { }

        public FixedLid(CompositeConcept parent, string name)
            : base(parent, name)
        { }
        #endregion

        #region Properties
        /// <summary>
        /// Validation requires the reference to be set, and ValidElementModel is applied with
        /// RequireLoadCase1 enabled.
        /// </summary>
        [Scriptable(true)]
        [DataMember()]
        [RequiredReference, ValidElementModel(RequireLoadCase1 = true)]
        public Reference<IElementModelConcept> ElementModel
        {
            get
            {
                this.ResolveReference(ref this.elementModel);
                return this.elementModel;
            }
            set
            {
                this.SetReference(ref this.elementModel, value, PropertyChangedFlags.NoValidation | PropertyChangedFlags.AffectsResults, "ElementModel");
            }
        }
        #endregion

        public IElementModelConcept GetElementModel()
        {
            return this.ElementModel.Value;
        }

        protected override System.Collections.Generic.IEnumerable<object> GetDependencies()
        {
            // Any yielded dependency may be null; for example, an unset element model yields null
            // first.
            yield return this.ElementModel.Value;
            yield return this.GetPanelModel();
            yield return this.GetAncestor<LoadingCondition>();
        }

        #region Methods

        protected override SuperElementModel GetModel()
        {
            // Gives null when the reference has no value, through the null-conditional call.
            return ElementModel.Value?.GetModel();
        }
    }
    #endregion
}

namespace GALDALOR.HydroD.HydroModeling
{
    [RequiredParent(typeof(LoadingCondition))]
    [ConceptMultiplicity(0, 1)]
    [Feature("Wadam")]
    public class FixedLids : CompositeConcept
    {
        public FixedLids()
        {
        }

        public FixedLids(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }
    }
}
