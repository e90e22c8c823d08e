using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using GALDALOR.HydroD.HydroModeling.Hydro;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// Base for wizards that create the concepts of an analysis; subclasses supply the model
    /// through CreateWizardModel.
    /// </summary>
    public abstract class WizardBase : Concept, IProvidesWizard
    {
        WizardModel wizardModel;

        public abstract WizardModel CreateWizardModel();

        /// <summary>
        /// Reading goes through EnsureModelCreated, so callers get a model even before the wizard
        /// is attached.
        /// </summary>
        public WizardModel WizardModel
        {
            get
            {
                EnsureModelCreated();
                return wizardModel;
            }
            // Copies the assigned model into the existing instance instead of replacing the
            // reference, so holders of the old reference see the new values. A model must already
            // exist here, because this path does not call EnsureModelCreated.
            set { wizardModel = (WizardModel) wizardModel.CopyFrom(value); }
        }

        public WizardBase() { }

        public WizardBase(CompositeConcept parent, string name) : base(parent, name) { }

        /// <summary>
        /// The base attach logic runs first. A fresh model is then built and updated, replacing any
        /// model created earlier through the getter.
        /// </summary>
        protected override void OnAttachedOverride()
        {
            base.OnAttachedOverride();

            // Wizard configuration may be serialized as a part of
            // toolbox state, but only if the serializer knows the subtype.
            Debug.Assert(GetType().CanSerializeWorkspace());

            wizardModel = CreateWizardModel();
            UpdateWizardModel();
        }

        /// <summary>
        /// Currently has no effect.
        /// </summary>
        public void UpdateWizardModel()
        {
        }

        enum LocalizationKeys
        {
            Create,
            Edit,
            NoConceptMessage,
            NoConceptTitle
        }

        /// <summary>
        /// Always returns null as shown.
        /// </summary>
        WizardStep GetMatchedWizardStep(IEnumerable<WizardStep> wizardSteps, WizardStep wizardStep)
        {
            return null;
        }

        public void CreateConcept(WizardModel wm, WizardStep wizardStep, Concept selectedConcept) { }

        public void CreatePanelModel(WizardModel wm, WizardStep wizardStep) { }

        public void CreateLoadingCondition(WizardModel wm, WizardStep wizardStep) { }

        public void ExecuteAnalysis(WizardModel wm, WizardStep wizardStep) { }

        public void CreateStructureReduction(WizardModel wm, WizardStep wizardStep) { }

        public void CreatePermeability(WizardModel wm, WizardStep wizardStep) { }

        public void CreateFluid(WizardModel wm, WizardStep wizardStep) { }

        public void CreateOpenings(WizardModel wm, WizardStep wizardStep, Concept selectedConcept) { }

        public void CreateFillingFraction(WizardModel wm, WizardStep wizardStep, Concept selectedConcept) { }

        public void CreateTabulatedConcept<TParent, TChild>(WizardStep wizardStep) where TParent : CompositeConcept
            where TChild : Concept
        {
        }

        /// <summary>
        /// Always returns null as shown.
        /// </summary>
        public string GetActionName(Type conceptType)
        {
            return null;
        }

        /// <summary>
        /// Returns without calling the base detaching logic.
        /// </summary>
        protected override void OnDetaching()
        {
            return;
        }

        protected override void Update(CancellationToken cancellationToken) { }
    }
}
