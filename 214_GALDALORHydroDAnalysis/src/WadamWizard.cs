using System;
using System.Runtime.Serialization;
using OBBEBEX.Sigma.Quantities;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Analysis.Wadam;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ConceptCore.HydroModeling;
using GALDALOR.Sesam.Commons.ConceptCore.WizardBlocks;
using Environment = GALDALOR.HydroD.Environment.ConceptCore.Environment;
using EnvironmentCore = GALDALOR.HydroD.Environment.ConceptCore;

namespace GALDALOR.HydroD.Analysis
{
    [RequiredParent(typeof(WizardsFolder))]
    public class WadamWizard : WizardBase
    {
        private enum LocalizationKeys
        {
            ToolTip,
            MoveBackwardToolTip,
            MoveForwardToolTip,
            ConceptActionToolTip,
            Directions,
            DirectionSet,
            Water,
            FrequencySet,
            WaveSpectrum,
            SpreadingFunction,
            PhaseSet,
            WaveHeightFunction,
            CurrentProfile,
            Location,
            FrequencyDomainCondition,
            DeterministicCondition,
            SeaState,
            HydroModel,
            ElementModel,
            PanelModel,
            MassModel,
            MorisonModel,
            LoadCrossSections,
            StructureReductions,
            Permeability,
            Fluid,
            FillingFraction,
            CompartmentModel,
            LoadingConditions,
            LoadingCondition,
            CompartmentContents,
            AdjustFilling,
            AdjustFillingDescription,
            WaveHeightSurface,
            WadamOffbodyPoints,
            AdditionalMatrices,
            DampingMatrix,
            CriticalDampingMatrix,
            QuadraticDampingMatrix,
            RestoringMatrix,
            WadamAnalysis,
            RunWadamAnalysis,
            Morison2DProperties,
            AnchorProperties,
            RollDampingModel,
            RollGZCurve,
            SecondOrderFreeSurfaceModel,
            ThreeDMorisonElements,
            TLPElements,
            DampingSheets,
            DampingSheet,
            FixedLids,
            FixedLid
        }

        /// <summary>
        /// Defaults below are the initial wizard choices; most model options start on, while the
        /// extra matrices, offbody points, second-order results and Morison model start off.
        /// </summary>
        private EnvironmentConditionType conditionType = EnvironmentConditionType.LongTermFrequency;
        private bool dragLinearization = true;
        private DragOptionType dragOption = DragOptionType.MeanWeighted;
        private WaveSpectrumType waveSpectrum = WaveSpectrumType.Custom;
        private bool panelModel = true;
        private bool rollDamping = true;
        private bool rollGZCurve = true;
        private bool stochasticRollDamping;
        private bool wadamOffbodyPoints;
        private bool secondOrderResults;
        private bool morisonModel;
        private bool morison2DProperties = true;
        private bool anchorElements = true;
        private bool threeDMorisonElements = true;
        private bool tLPElements = true;
        private bool compartments = true;
        private bool dampingSheets = true;
        private bool loadCrossSections = true;
        private bool loadTransfer = true;
        private bool dampingMatrix;
        private bool criticalDampingMatrix;
        private bool quadraticDampingMatrix;
        private bool restoringMatrix;
        private bool fixedLid = true;

        public WadamWizard()
        {
        }

        public WadamWizard(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        protected override void OnAttachedOverride()
        {
            base.OnAttachedOverride();
            ConceptToolTip = "Analysis of hydrodynamic loads and Rao's of wave hydrodynamic structures.";
            ActionToolTip = ConceptToolTip;
            this.SetConceptImage(Resources.WadamWizardLarge, Resources.WadamWizard);
            this.SetConceptTitle("Wadam");
        }

        /// <summary>
        /// Builds the wizard flow: an optional sea-state step followed by the Wadam analysis step.
        /// </summary>
        public override WizardModel CreateWizardModel()
        {
            var structure = FindStructure();
            var wm = new WizardModel();
            var createSeaStateStep = GetCreateSeaStateStep();
            // The sea-state step is added only when a structure is found; without one the wizard
            // goes straight to the Wadam analysis step.
            if (structure != null)
            {
                wm.Blocks.Add(createSeaStateStep);
            }

            // The analysis step is always created and is handed the sea-state step as its
            // predecessor, even when that step was not added to the model.
            CreateWadamAnalysis(wm, createSeaStateStep);

            return wm;
        }

        private WizardStep GetCreateSeaStateStep()
        {
            // The step's action reads the wizard's current WizardModel and PreviousWizardStep when
            // it runs, not when the step is built, so the sea-state block is appended to whatever
            // model is active at that time.
            WizardStep createSeaStateStep = new ActionFormStep(PageBuilder, new Action(() => CreateSeaState(WizardModel, PreviousWizardStep)),
                new WizardText(GetLocalization(LocalizationKeys.SeaState),
                    string.Empty,
                    Resources.SeaStateIcon) { ShowInWorkTree = true })
            {
                // Cancel is disabled on this step, so the user cannot back out at the sea-state
                // action.
                CancelAllowed = false
            };
            return createSeaStateStep;
        }

        private void CreateMorison2DProperties(WizardModel wm, WizardStep wizardStep)
        {
            // The structure is looked up again inside the action, so the one current when the step
            // runs is used, not the one present when the wizard was built.
            var addMorison2DPropertiesStep = (ActionStep)wm.Blocks.AddNewStepModelBlock(
                () =>
                    CreateMorisonObjectAction.CreateMorisonObject<WizardStep>(
                        FindStructure(), SesamProperty.MORIS_2), wizardStep, new WizardText("Morison2D Properties",
                            "Set of Morison 2D elements.", Resources.PropertyIcon));
            // The block is created hidden; it exists in the model but is not shown to the user
            // until something else makes it visible.
            addMorison2DPropertiesStep.IsVisible = false;
        }

        private void CreateAnchorElements(WizardModel wm, WizardStep wizardStep)
        {
            var anchorElements = (ActionStep)wm.Blocks.AddNewStepModelBlock(
                () =>
                    CreateMorisonObjectAction.CreateMorisonObject<WizardStep>(
                        FindStructure(), SesamProperty.MOANC), wizardStep, new WizardText(GetLocalization(LocalizationKeys.AnchorProperties),
                            "Set of anchor elements.", Resources.PropertyIcon));
            // Hidden on creation, like the other Morison element blocks.
            anchorElements.IsVisible = false;
        }

        private void CreateMorison3DProperties(WizardModel wm, WizardStep wizardStep)
        {
            var addMorison3DPropertiesStep = (ActionStep)wm.Blocks.AddNewStepModelBlock(
                () =>
                    CreateMorisonObjectAction.CreateMorisonObject<WizardStep>(
                        FindStructure(), SesamProperty.MORIS_3), wizardStep, new WizardText("Morison 3D Properties",
                            "Set of Morison 3D elements.", Resources.PropertyIcon));
            // Hidden on creation, like the other Morison element blocks.
            addMorison3DPropertiesStep.IsVisible = false;
        }

        private void CreateTLPElements(WizardModel wm, WizardStep wizardStep)
        {
            var tlpElements = (ActionStep)wm.Blocks.AddNewStepModelBlock(
                () =>
                    CreateMorisonObjectAction.CreateMorisonObject<WizardStep>(
                        FindStructure(), SesamProperty.MOTLP), wizardStep, new WizardText("TLP elements", "Set of TLP elements.",
                            Resources.PropertyIcon));
            // Hidden on creation, like the other Morison element blocks.
            tlpElements.IsVisible = false;
        }

        private void CreateFrequencyDomainCondition(WizardModel wm, WizardStep wizardStep)
        {
            // Parent is cast to WizardsFolder and CurrentObject to Structure; both casts throw if
            // the wizard runs under another parent or with a non-structure selection.
            wm.Blocks.AddNewStepModelBlock(
                () =>
                    CreateFrequencyDomainConditionAction.CreateFrequencyDomainCondition<WizardStep>(
                        ((WizardsFolder)Parent).Environment, (Structure)CurrentObject), wizardStep,
                new WizardText(GetLocalization(LocalizationKeys.FrequencyDomainCondition),
                    "Wave spectrum: %WaveHeightSpectrum%, %CurrentIntensity%, Wave heading: %WaveHeading%" ,
                    Resources.NewFDCIcon), WizardAction.OpenEditor);
        }

        private void CreateDeterministicDomainCondition(WizardModel wm, WizardStep wizardStep)
        {
            // Same casts as the frequency-domain step: requires a WizardsFolder parent and a
            // Structure as the current object.
            wm.Blocks.AddNewStepModelBlock(
                () =>
                    CreateDeterministicDomainConditionAction.CreateDeterministicDomainCondition<WizardStep>(
                        ((WizardsFolder)Parent).Environment, (Structure)CurrentObject), wizardStep,
                new WizardText(GetLocalization(LocalizationKeys.DeterministicCondition),
                    "Wave height: %Amplitude%, wave period: %Period%, wave heading: %WaveHeading%" , Resources.NewDCIcon),
                WizardAction.OpenEditor);
        }
        
        private void CreateSeaState(WizardModel wm, WizardStep wizardStep)
        {
            // The action object is created once per call and captured by the step's lambda, so
            // each sea-state block keeps its own instance.
            var createSeaState = new CreateSeaStateAction<WizardStep>();
            wm.Blocks.AddNewStepModelBlock(
                () => createSeaState.CreateEnvironmentCondition<WizardStep>(((WizardsFolder)Parent).Environment,
                    (Structure)CurrentObject), wizardStep,
                new WizardText(GetLocalization(LocalizationKeys.SeaState),
                    "Company: %Company%, Site: %Site%, Sea state type: %ConditionType%", Resources.NewSeaStateIcon),
                WizardAction.OpenEditor);
        }

        private void CreateWadamAnalysis(WizardModel wm, WizardStep wizardStep)
        {
            // The analysis is placed in the environment's "Wadam Analyses" folder, created on
            // first use, and takes the structures and conditions selected when the step runs.
            var runWadamAnalysisStep = (WadamActionStep)wm.Blocks.AddNewStepModelBlock(() =>
                CreateWadamAnalysisAction.CreateWadamAnalysis(
                    ((WizardsFolder)Parent).Environment.FindOrCreate<WadamAnalyses>("Wadam Analyses"),
                    this.StructureOrSuperElementsSelected,
                    this.ConditionsSelected), wizardStep,
                new WizardText(GetLocalization(LocalizationKeys.WadamAnalysis),
                    string.Empty, Resources.WadamAnalysisIcon), WizardAction.OpenEditor);
        }

        #region Model validation

        /// <summary>
        /// These flags are bound by EnableBy attributes; all currently return true, so the options
        /// they guard are always enabled.
        /// </summary>
        public bool IsStochasticRollDampingValid => true;

        public bool IsDragLinearizationEnabled => true;

        public bool IsLinearizationOptionValid => true;

        public bool IsWaveSpectrumEnabled => true;

        public bool IsRollDampingEnabled => true;

        public bool IsRollGZCurveEnabled => true;

        public bool IsQuadraticDampingEnabled => true;

        public bool IsMorisonModelEnabled => true;

        #endregion

        /// <summary>
        /// Scriptable and DataMember make these options available to scripts and persisted with the
        /// wizard, so renaming a property changes its stored and scripted name.
        /// </summary>
        [Scriptable]
        [DataMember]
        public EnvironmentConditionType ConditionType
        {
            get { return conditionType; }
            set { conditionType = value; }
        }

        [EnableBy("IsDragLinearizationEnabled")]
        [Scriptable]
        [DataMember]
        public bool DragLinearization
        {
            get { return dragLinearization; }
            set { dragLinearization = value; }
        }

        [EnableBy("IsLinearizationOptionValid")]
        [Scriptable]
        [DataMember]
        public DragOptionType DragOption
        {
            get { return dragOption; }
            set { dragOption = value; }
        }

        [EnableBy("IsWaveSpectrumEnabled")]
        [Scriptable]
        [DataMember]
        public WaveSpectrumType WaveSpectrum
        {
            get { return waveSpectrum; }
            set { waveSpectrum = value; }
        }
        
        [Scriptable]
        [DataMember]
        public bool PanelModel
        {
            get { return panelModel; }
            set { panelModel = value; }
        }

        [EnableBy("IsRollDampingEnabled")]
        [Scriptable]
        [DataMember]
        public bool RollDamping
        {
            get { return rollDamping; }
            set { rollDamping = value; }
        }

        [EnableBy("IsRollGZCurveEnabled")]
        [Scriptable]
        [DataMember]
        public bool RollGZCurve
        {
            get { return rollGZCurve; }
            set { rollGZCurve = value; }
        }

        [EnableBy("IsStochasticRollDampingValid")]
        [Scriptable]
        [DataMember]
        public bool StochasticRollDamping
        {
            get { return stochasticRollDamping; }
            set { stochasticRollDamping = value; }
        }

        /// <summary>
        /// Enabled only while PanelModel is true; the same holds for SecondOrderResults,
        /// DampingSheets and FixedLid.
        /// </summary>
        [EnableBy("PanelModel")]
        [Scriptable]
        [DataMember]
        public bool WadamOffbodyPoints
        {
            get { return wadamOffbodyPoints; }
            set { wadamOffbodyPoints = value; }
        }

        [EnableBy("PanelModel")]
        [Scriptable]
        [DataMember]
        public bool SecondOrderResults
        {
            get { return secondOrderResults; }
            set { secondOrderResults = value; }
        }
        
        [EnableBy("IsMorisonModelEnabled")]
        [Scriptable]
        [DataMember]
        public bool MorisonModel
        {
            get { return morisonModel; }
            set { morisonModel = value; }
        }

        /// <summary>
        /// Enabled only while MorisonModel is true; MorisonModel defaults to false, so these
        /// element options start disabled even though each defaults to true.
        /// </summary>
        [EnableBy("MorisonModel")]
        [Scriptable]
        [DataMember]
        public bool Morison2DProperties
        {
            get { return morison2DProperties; }
            set { morison2DProperties = value; }
        }

        [EnableBy("MorisonModel")]
        [Scriptable]
        [DataMember]
        public bool AnchorElements
        {
            get { return anchorElements; }
            set { anchorElements = value; }
        }

        [EnableBy("MorisonModel")]
        [Scriptable]
        [DataMember]
        public bool ThreeDMorisonElements
        {
            get { return threeDMorisonElements; }
            set { threeDMorisonElements = value; }
        }

        [EnableBy("MorisonModel")]
        [Scriptable]
        [DataMember]
        public bool TLPElements
        {
            get { return tLPElements; }
            set { tLPElements = value; }
        }
        
        [Scriptable]
        [DataMember]
        public bool Compartments
        {
            get { return compartments; }
            set { compartments = value; }
        }

        [EnableBy("PanelModel")]
        [Scriptable]
        [DataMember]
        public bool DampingSheets
        {
            get { return dampingSheets; }
            set { dampingSheets = value; }
        }

        [Scriptable]
        [DataMember]
        public bool LoadCrossSections
        {
            get { return loadCrossSections; }
            set { loadCrossSections = value; }
        }

        [Scriptable]
        [DataMember]
        public bool LoadTransfer
        {
            get { return loadTransfer; }
            set { loadTransfer = value; }
        }

        [Scriptable]
        [DataMember]
        public bool DampingMatrix
        {
            get { return dampingMatrix; }
            set { dampingMatrix = value; }
        }

        [Scriptable]
        [DataMember]
        public bool CriticalDampingMatrix
        {
            get { return criticalDampingMatrix; }
            set { criticalDampingMatrix = value; }
        }
        
        [EnableBy("IsQuadraticDampingEnabled")]
        [Scriptable]
        [DataMember]
        public bool QuadraticDampingMatrix
        {
            get { return quadraticDampingMatrix; }
            set { quadraticDampingMatrix = value; }
        }

        [Scriptable]
        [DataMember]
        public bool RestoringMatrix
        {
            get { return restoringMatrix; }
            set { restoringMatrix = value; }
        }

        [EnableBy("PanelModel")]
        [Scriptable]
        [DataMember]
        public bool FixedLid
        {
            get { return fixedLid; }
            set { fixedLid = value; }
        }
    }
}
