/*
 * Gathers the inputs, intermediate values and results of a crankshaft fatigue check into one
 * object of public fields, filled while the object is constructed. The constructor stores the
 * project and calculation context, creates empty warning and validation lists and calls
 * FillReferenceData. It then picks a load source by the project's current method name. Load and
 * Import read torque limits and the largest per-cylinder amplitudes and zero the manual-only load
 * fields, while Manual input copies every load value from the manual project; each of these three
 * branches passes its tangential and radial forces to BeginCalculation. A separate check tests
 * hand-entered fatigue strength pairs against the von Mises ratio of the square root of three.
 */
using GALDALOR.Brix.Units;
using static GALDALOR.NMCP.CrankShaftFatigue.Model.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.CrankShaftFatigue.Model
{
    /// <summary>
    /// Holds the inputs, intermediate values and results of one crankshaft fatigue assessment,
    /// along with the warnings and input validation messages produced along the way. Fields are
    /// grouped by the rule set behind them (MELVENIX or CIMAC) and by surface or subsurface evaluation.
    /// </summary>
    public partial class CalculationResult
    {
        /// <summary>
        /// In the Load and Import branches of the constructor, these and the dMBRF, dQRF, dMBO and
        /// dR pairs plus dTaumax are set to zero before the calculation starts. In the Manual input
        /// branch each is converted from the matching manual project value through
        /// GetDisplayUnitAmount2.
        /// </summary>
        public double dMBOGmax;

        public double dMBOGmin;

        /// <summary>
        /// DMTmax and dMTmin are set in all three calculating branches through
        /// GetDisplayUnitAmount2. For Load and Import, DMTmax is skipped when the project marks
        /// load data as optional input and the crankshaft is semi-built.
        /// </summary>
        public double DMTmax;

        public double dMTmin;

        public double dTaumax;

        /// <summary>
        /// dMaxTorque and dMaxStress hold the largest amplitude among the first CylindersPerBank
        /// entries of the Load or Import arrays. Manual input and more than 20 cylinders per bank
        /// set both to zero, and an empty filtered array leaves its field unassigned.
        /// </summary>
        public double dMaxTorque;

        public double dMaxStress;

        private bool isCrankpinFilletSubsurfaceRelevant;

        private bool isJournalFilletSubsurfaceRelevant;

        private bool isCrankPinBearingSurfaceSubsurfaceRelevant;

        private bool isJournalBearingSurfaceSubsurfaceRelevant;

        private double tH;

        private double tG;

        private double toH;

        private double toG;
        public double dMBRFmax;

        public double dMBRFmin;

        public double dQRFmax;

        public double dQRFmin;

        public double dMBOmax;

        public double dMBOmin;

        public double dRmax;
        public double dRmin;
        
        // Cranks with bores in crankpins and journals
        // methode by CIMAC
        public double dMBRFN;
        public double dMBRFNM;
        public double dMBON;   // max  bending moment in crankpin fillet
        public double dMBONM;

        public double dMBONG;  // max  bending moment in journal fillet
        public double dMBONGM; // min  bending moment in journal fillet

        public double dQRFN;
        public double dQRFNM;

        // Cranks with bores in crankpins and journals
        // methode by MELVENIX
        public double dKe;      // Fatigue concentration factor of oil hole
        public double dWeqw;    // Equivalent net section modulus bending of crank throw
        public double dWe;      // Equivalent section modulus with respect to bending of crank throw
        public double dF;       // Nominal average bending stress at fillet

        public double dSigmaBFN;
        public double dSigmaQFN;

        public double dSigmaBFNM;
        public double dSigmaQFNM;


        public double dSigmaBFN_Subsurface;
        public double dSigmaBFN2_Subsurface;
        public double dSigmaBFNM_Subsurface;
        public double dSigmaBFNM2_Subsurface;

        public double dSigmaBON;
        public double dSigmaBONM;
        public double dSigmaBONG;
        public double dSigmaBONGM;


        public double dSigmaBONG_Subsurface;

        public double dSigmaBONGM_Subsurface;

        public double dSigmaBON_Subsurface;
        public double dSigmaBONM_Subsurface;
        
        public double DMTN;
        public double DMTNM;
        public double DWpH;
        public double DWpG;
        public double DTauN;
        public double DTauNG;
        public double DTauNHM;
        public double DTauNGM;
        

        public double DTauN_Subsurface;

        public double DTauNG_Subsurface;

        public double DTauNHM_Subsurface;

        public double DTauNGM_Subsurface;

        public double DTauN2_Subsurface;

        public double DTauNG2_Subsurface;

        public double DTauNHM2_Subsurface;

        public double DTauNGM2_Subsurface;
        
        public double dSigmaBH_MELVENIX;       // Type IIa method : 0.95 <= SR <= 1.2, Type IIb ; SR > 1.2 , Type I : SR < 0.95
        public double dSigmaBG_MELVENIX;
        public double dSigmaBH_CIMAC;
        public double dSigmaBG_CIMAC;
        public double dSigmaBHM_MELVENIX;
        public double dSigmaBGM_MELVENIX;
        public double dSigmaBO_CIMAC;
        public double dSigmaBO_MELVENIX;
        public double dSigmaBOM_MELVENIX;
        public double dSigmaBOG_MELVENIX;
        public double dSigmaBOGM_MELVENIX;

        
        public double dSigmaBH_Subsurface_MELVENIX;       // Type IIa method : 0.95 <= SR <= 1.2, Type IIb ; SR > 1.2 , Type I : SR < 0.95
        public double dSigmaBG_Subsurface_MELVENIX;
        public double dSigmaBH_Subsurface_CIMAC;
        public double dSigmaBG_Subsurface_CIMAC;
        public double dSigmaBHM_Subsurface_MELVENIX;
        public double dSigmaBGM_Subsurface_MELVENIX;
        public double dSigmaBO_Subsurface_CIMAC;
        public double dSigmaBO_Subsurface_MELVENIX;
        public double dSigmaBOM_Subsurface_MELVENIX;
        public double dSigmaBOG_Subsurface_MELVENIX;
        public double dSigmaBOGM_Subsurface_MELVENIX;
        
        public bool IsLoadDataOptionalInput;
        public double dTauH_MELVENIX;
        public double dTauG_MELVENIX;
        public double dTauHM_MELVENIX;
        public double dTauGM_MELVENIX;
        public double dSigmaTO_MELVENIX;
        public double dSigmaTOM_MELVENIX;
        public double dSigmaTOG_MELVENIX;
        public double dSigmaTOGM_MELVENIX;
        public double dTauH_CIMAC;
        public double dTauG_CIMAC;
        public double dSigmaTO_CIMAC;
       
        
        public double dTauH_Subsurface_MELVENIX;
        public double dTauG_Subsurface_MELVENIX;
        public double dTauHM_Subsurface_MELVENIX;
        public double dTauGM_Subsurface_MELVENIX;
        public double dSigmaTO_Subsurface_MELVENIX;
        public double dSigmaTOM_Subsurface_MELVENIX;
        public double dSigmaTOG_Subsurface_MELVENIX;
        public double dSigmaTOGM_Subsurface_MELVENIX;
        public double dTauH_Subsurface_CIMAC;
        public double dTauG_Subsurface_CIMAC;
        public double dSigmaTO_Subsurface_CIMAC;


        public double dSigmaVH_CIMAC;
        public double dSigmaVG_CIMAC;
        public double dSigmaVOH_CIMAC;

        public double dSigmaVH_Subsurface_CIMAC;
        public double dSigmaVG_Subsurface_CIMAC;
        public double dSigmaVOH_Subsurface_CIMAC;
        /// <summary>
        /// IsFatigueStrengthManualInput and UseVonMisesCriterionIACS gate the von Mises check.
        /// Unless both are true, IsFatigueStrengthOutVonMisesCriterion returns false whatever the
        /// strength values are.
        /// </summary>
        public bool IsFatigueStrengthManualInput;
        public bool IsManualInputSurfaceSCF;
        public bool IsManualInputSubsurfaceSCF;
        public bool UseVonMisesCriterionIACS;
        /// <summary>
        /// dSigmaDWH_CIMAC with dTauDWH_CIMAC, and dSigmaDWG_CIMAC with dTauDWG_CIMAC, form the two
        /// surface bending and torsion strength pairs that ShowOutVonMisesCriterionWarning checks
        /// in both of its branches.
        /// </summary>
        public double dSigmaDWH_CIMAC;
        public double dSigmaDWOH_CIMAC;
        public double dSigmaDWG_CIMAC;

        public double dSigmaFH_MELVENIX;
        public double dSigmaFG_MELVENIX;
        public double dSigmaFOH_MELVENIX;
        public double dSigmaFOG_MELVENIX;
        public double dTauFH_MELVENIX;
        public double dTauFG_MELVENIX;

        public double dTauDWH_CIMAC;
        public double dTauDWG_CIMAC;

        public double dSigmaDWH_Subsurface_CIMAC;
        public double dSigmaDWOH_Subsurface_CIMAC;
        public double dSigmaDWG_Subsurface_CIMAC;

        /// <summary>
        /// The subsurface pairs dSigmaFH/dTauFH and dSigmaFG/dTauFG are checked by
        /// ShowOutVonMisesCriterionWarning only when the project material marks subsurface fatigue
        /// as relevant.
        /// </summary>
        public double dSigmaFH_Subsurface_MELVENIX;
        public double dSigmaFG_Subsurface_MELVENIX;
        public double dSigmaFOH_Subsurface_MELVENIX;
        public double dSigmaFOG_Subsurface_MELVENIX;
        public double dTauFH_Subsurface_MELVENIX;
        public double dTauFG_Subsurface_MELVENIX;


        private double dSubsurfaceStrengthReductionResidualStress; // Residual stress
        private double dSubsurfaceStrengthReductionHardnessDrop; // Hardness drop


        public double dQH_CIMAC;
        public double dQG_CIMAC;
        public double dQOH_CIMAC;


        public double dCritertiaLeftSideH_MELVENIX;
        public double dCritertiaRightSideH_MELVENIX;
        public double dSH_MELVENIX;
        public double dCritertiaLeftSideG_MELVENIX;
        public double dCritertiaRightSideG_MELVENIX;
        public double dSG_MELVENIX;
        public double dCritertiaLeftSideOH_MELVENIX;
        public double dCritertiaRightSideOH_MELVENIX;
        public double dSOH_MELVENIX;
        public double dCritertiaLeftSideOG_MELVENIX;
        public double dCritertiaRightSideOG_MELVENIX;
        public double dSOG_MELVENIX;
        public double dSigmaH_MELVENIX;
        public double dSigmaG_MELVENIX;

     
        public double dTauHAllowable_MELVENIX;
        public double dTauGAllowable_MELVENIX;
        public double dTauOHAllowable_MELVENIX;
        public double dTauOGAllowable_MELVENIX;


        public double dTauHAllowable_CIMAC;
        public double dTauGAllowable_CIMAC;
        public double dTauOHAllowable_CIMAC;


        public double dQH_Subsurface_CIMAC;
        public double dQG_Subsurface_CIMAC;
        public double dQOH_Subsurface_CIMAC;


        public double dCritertiaLeftSideH_Subsurface_MELVENIX;
        public double dCritertiaRightSideH_Subsurface_MELVENIX;
        public double dSH_Subsurface_MELVENIX;
        public double dSigmaH_Subsurface_MELVENIX;
        public double dSigmaG_Subsurface_MELVENIX;

        public double dCritertiaLeftSideG_Subsurface_MELVENIX;
        public double dCritertiaRightSideG_Subsurface_MELVENIX;
        public double dSG_Subsurface_MELVENIX;
        public double dCritertiaLeftSideOH_Subsurface_MELVENIX;
        public double dCritertiaRightSideOH_Subsurface_MELVENIX;
        public double dSOH_Subsurface_MELVENIX;
        public double dCritertiaLeftSideOG_Subsurface_MELVENIX;
        public double dCritertiaRightSideOG_Subsurface_MELVENIX;
        public double dSOG_Subsurface_MELVENIX;

        public double dTauHAllowable_Subsurface_MELVENIX;
        public double dTauGAllowable_Subsurface_MELVENIX;
        public double dTauOHAllowable_Subsurface_MELVENIX;
        public double dTauOGAllowable_Subsurface_MELVENIX;


        public double dTauHAllowable_Subsurface_CIMAC;
        public double dTauGAllowable_Subsurface_CIMAC;
        public double dTauOHAllowable_Subsurface_CIMAC;


        public double dDa;
        public double dLs;
        public double dY;        // Coefficient
        public double dQA;      // Stress raiser factor of shrinkfit
        public double dQS;      // Stress raiser factor considering notch effect of the oil hole
        public double dSR;

        
        // Relative contribution to equivalent von-mises stress
        public double dDBGmax;      // extra contribution of the stress conc due to bending

        public double dZmin1;      // Limitations of induction hardening
        public double dZmin2;      // Limitations of induction hardening
        public double dZmax;
        // CLAUSE 4.7
        public double dMtmaxPlasticLimit;

        // fretting 
        public bool isFrettingProblem;

        // Bore considered
        public bool isBoreDiamProblem;

        private double _tauNUi;
        private double _mtmaxUi;

        /// <summary>
        /// Created empty in the constructor before FillReferenceData runs, so the list already
        /// exists for any warning added during construction. Entries are ParameterList items.
        /// </summary>
        public List<ParameterList> WarningsList;

        /// <summary>
        /// Also created empty before FillReferenceData and BeginCalculation are called. It holds
        /// ParameterList entries for input validation messages, kept apart from the warnings.
        /// </summary>
        public List<ParameterList> InputValidationList;

        public double dCrankpinDiameter;
        public double dWebWidth;
        public double dWebThickness;
        public double dCrankpinBoreDiameter;
        public double dJournalDiameter;
        public double dJournalBoreDiameter;
        public double dStroke;
        public double dFiringAngleBetweenBanks;
        public double dL1Left;
        public double dL1Right; 
        public double dL2Left;
        public double dL2Right;
        public double dL3;
        public double dL4;
        public double dEngineSpeed;
        public double dMassCrank1;
        public double dMassCrank2;
        public double dMassCounterWeight1;
        public double dMassCounterWeight2;
        public double dAngleCounterWeight1;
        public double dAngleCounterWeight2;
        public double dPSIH;
        public double dPhiH;
        public double dPsiHlower;
        public double dPhiG;
        public double dPsiGlower;
        public double dPSIG;
        public double dSafetyAgainstSlipping;
        public double dFrictionCoefficient;
        public double dDiameterShrinkfit;
        public double dLengthShrinkfit;
        public double dDiameterWeb;
        public double dDistanceBetweenAdjacentBearings;
        public double dOversizeUpper;
        public double dOversizeLower;
        public double dWebRatio;
        public double dShaftRatio;
        public double dCrankpinOilholeDiameter;
        public double dJournalOilholeDiameter;
        public double dCrankpinFilletRadius;
        public double dJournalFilletRadius;
        public double dCrankpinRecess;
        public double dJournalRecess;
        public double dCrankpinOverlap;
        public double dCrankpinEccentricity;
        public double dSigmaBCrankpin;
        public double dSigmaBJournal;
        public double dSigmaYCrankpin;
        public double dSigmaYJournal;
        public double dSigmaYWeb;
        public double dYoungsModulus;
        public double dK;
        public double dKb;
        public double dKt;
        public double dKh;
        public double dRoughnessFactorOilHole;
        public double dRoughnessFactorFillet;
        public double dHVH;
        public double dHVG;
        public int totalCrankAngle;
        public int dCylindersPerBank;
        public bool isInline;
        public bool isFourStroke;
        public bool isSemiBuilt;
        public string engineFiringOrderBankA;
        public string engineFiringOrderBankB;
        public string engineFiringAngleBankA;
        public string engineFiringAngleBankB;

        public double dAlfaB_CIMAC;
        public double dAlfaT_CIMAC;
        public double dBetaB_CIMAC;
        public double dBetaT_CIMAC;
        public double dBetaQ_CIMAC;
        public double dGammaB_CIMAC;
        public double dGammaT_CIMAC;

        public double dAlfaB_MELVENIX;
        public double dAlfaT_MELVENIX;
        public double dBetaB_MELVENIX;
        public double dBetaT_MELVENIX;
        public double dBetaQ_MELVENIX;
        public double dGammaB_MELVENIX;
        public double dGammaT_MELVENIX;
        public double dGammaBG_MELVENIX;
        public double dGammaTG_MELVENIX;       

        public double dAlfaB_Subsurface_MELVENIX; 
        public double dBetaB_Subsurface_MELVENIX;
        public double dBetaQ_Subsurface_MELVENIX;
        public double dGammaB_Subsurface_MELVENIX;
        public double dGammaBG_Subsurface_MELVENIX;

        public double dAlfaB_Subsurface_CIMAC;
        public double dBetaB_Subsurface_CIMAC;
        public double dBetaQ_Subsurface_CIMAC;
        public double dGammaB_Subsurface_CIMAC;

        public double dAlfaT_Subsurface_MELVENIX;
        public double dBetaT_Subsurface_MELVENIX;      
        public double dGammaT_Subsurface_MELVENIX;
        public double dGammaTG_Subsurface_MELVENIX;    
        
        public double dAlfaT_Subsurface_CIMAC;      
        public double dBetaT_Subsurface_CIMAC;     
        public double dGammaT_Subsurface_CIMAC;
          
       

        /// <summary>
        /// Supplies the method name, engine, geometry, material, and the Load, Import and Manual
        /// input data that the constructor reads. It is assigned before anything else in the
        /// constructor.
        /// </summary>
        private Project Model { get; set; }
        /// <summary>
        /// Converts the torque values and the manual load values through GetDisplayUnitAmount2.
        /// </summary>
        private CalculationContext CalculationContext { get; set; }

        /// <summary>
        /// Model and CalculationContext are assigned and both lists are created before
        /// FillReferenceData is called. The switch then reads Model and CalculationContext for its
        /// data. A method name that matches no case starts no calculation, so only the reference
        /// data step has run.
        /// </summary>
        public CalculationResult(Project project, CalculationContext context)
        {
            Model = project;
            CalculationContext = context;
            WarningsList = new List<ParameterList>();
            InputValidationList = new List<ParameterList>();

            FillReferenceData();


            // caseofData is 1 in every branch that calls BeginCalculation.
            int caseofData = 1;
            // isManualInput stays false for Load and Import and becomes true only for Manual
            // input. It is passed to BeginCalculation together with the forces.
            bool isManualInput = false;

            // Matching is by exact string, so a name must equal a case label character for
            // character, including letter case and spaces.
            switch (Model.CurrentMethodName)
            {
                case "Load":
                    // The torque maximum is read unless load data is optional and the geometry is
                    // semi-built; in that one combination DMTmax is not assigned here. dMTmin is
                    // read in every case.
                    if (!Model.IsLoadDataOptionalInput || Model.Geometry.Type != CrankShaftType.SemiBuilt)
                    {
                        DMTmax = CalculationContext.GetDisplayUnitAmount2(Model.LoadProject.MTmax);
                    }
                    dMTmin = CalculationContext.GetDisplayUnitAmount2(Model.LoadProject.MTmin);

                    // With more than 20 cylinders per bank, both amplitude maxima are forced to
                    // zero instead of being read from the arrays.
                    if (Model.Engine.CylindersPerBank <= 20)
                    {
                        // The Where filter keeps only entries whose index is below
                        // CylindersPerBank, that is the first CylindersPerBank items: with 6
                        // cylinders and 12 entries, indices 0 to 5 are scanned. The Count() check
                        // guards Max(), which throws on an empty sequence, so an empty selection
                        // leaves dMaxStress unassigned.
                        if(Model.LoadProject.AmpTorsStress.Where((c, index) => index < Model.Engine.CylindersPerBank).Count() > 0)
                        {
                            // The largest torsional stress amplitude is divided by the ratio of
                            // the square-metre unit to the square-millimetre unit from the units
                            // library, rescaling it from one area basis to the other.
                            dMaxStress = Model.LoadProject.AmpTorsStress.Where((c, index) => index < Model.Engine.CylindersPerBank).Max() / (Area.MeterSquared / Area.MillimeterSquared);
                        }
                        if (Model.LoadProject.AmpTorque.Where((c, index) => index < Model.Engine.CylindersPerBank).Count() > 0)
                        {
                            // The torque amplitude maximum is taken without any unit rescaling,
                            // unlike the stress above.
                            dMaxTorque = Model.LoadProject.AmpTorque.Where((c, index) => index < Model.Engine.CylindersPerBank).Max();
                        }
                    }
                    else
                    {
                        dMaxStress = dMaxTorque = 0;
                    }
                    // The manual-only load inputs are zeroed here, so they enter BeginCalculation
                    // as zero whenever the Load data drive the calculation.
                    dMBOGmax = dMBOGmin = dMBRFmax = dMBRFmin = dQRFmax = dQRFmin = dMBOmax = dMBOmin = dTaumax = dRmax = dRmin = 0;
                    isManualInput = false;
                    // The tangential and radial force series of the load project drive the
                    // calculation.
                    BeginCalculation(
                        Model.LoadProject.TangentialForce,
                        Model.LoadProject.RadialForce,
                        isManualInput,
                        caseofData);
                    break;

                case "Import":
                    // Import mirrors the Load branch step for step, reading the import project
                    // instead. Keep the two branches in step when changing either one.
                    if (!Model.IsLoadDataOptionalInput || Model.Geometry.Type != CrankShaftType.SemiBuilt)
                    {
                        DMTmax = CalculationContext.GetDisplayUnitAmount2(Model.ImportProject.MTmax);
                    }
                    dMTmin = CalculationContext.GetDisplayUnitAmount2(Model.ImportProject.MTmin);

                    if (Model.Engine.CylindersPerBank <= 20)
                    {
                        // Same first-CylindersPerBank index filter and empty-sequence guard before
                        // Max() as in the Load branch.
                        if (Model.ImportProject.AmpTorsStress.Where((c, index) => index < Model.Engine.CylindersPerBank).Count() > 0)
                        { dMaxStress = Model.ImportProject.AmpTorsStress.Where((c, index) => index < Model.Engine.CylindersPerBank).Max() / (Area.MeterSquared / Area.MillimeterSquared); }
                        if (Model.ImportProject.AmpTorque.Where((c, index) => index < Model.Engine.CylindersPerBank).Count() > 0)
                        { dMaxTorque = Model.ImportProject.AmpTorque.Where((c, index) => index < Model.Engine.CylindersPerBank).Max(); }
                    }
                    else
                    {
                        dMaxStress = dMaxTorque = 0;
                    }
                    // As in the Load branch, the manual-only load inputs go into BeginCalculation
                    // as zero.
                    dMBOGmax = dMBOGmin = dMBRFmax = dMBRFmin = dQRFmax = dQRFmin = dMBOmax = dMBOmin = dTaumax = dRmax = dRmin = 0;
                    isManualInput = false;
                    BeginCalculation(
                        Model.ImportProject.TangentialForce,
                        Model.ImportProject.RadialForce,
                        isManualInput,
                        caseofData);
                    break;

                // Manual input reads every load value directly. There is no cylinder-count limit
                // here and no semi-built exception for DMTmax.
                case "Manual input":
                    DMTmax = CalculationContext.GetDisplayUnitAmount2(Model.ManualInputProject.MTmax);
                    dMTmin = CalculationContext.GetDisplayUnitAmount2(Model.ManualInputProject.MTmin);
                    dMBOGmax = CalculationContext.GetDisplayUnitAmount2(Model.ManualInputProject.MBOGmax);
                    dMBOGmin = CalculationContext.GetDisplayUnitAmount2(Model.ManualInputProject.MBOGmin);
                    dMBRFmax = CalculationContext.GetDisplayUnitAmount2(Model.ManualInputProject.MBRFmax);
                    dMBRFmin = CalculationContext.GetDisplayUnitAmount2(Model.ManualInputProject.MBRFmin);
                    dQRFmax = CalculationContext.GetDisplayUnitAmount2(Model.ManualInputProject.QRFmax);
                    dQRFmin = CalculationContext.GetDisplayUnitAmount2(Model.ManualInputProject.QRFmin);
                    dMBOmax = CalculationContext.GetDisplayUnitAmount2(Model.ManualInputProject.MBOmax);
                    dMBOmin = CalculationContext.GetDisplayUnitAmount2(Model.ManualInputProject.MBOmin);
                    dRmax = CalculationContext.GetDisplayUnitAmount2(Model.ManualInputProject.Rmax);
                    dRmin = CalculationContext.GetDisplayUnitAmount2(Model.ManualInputProject.Rmin);
                    dTaumax = CalculationContext.GetDisplayUnitAmount2(Model.ManualInputProject.Taumax);
                    // Amplitude maxima have no source in manual input, so both are set to zero.
                    dMaxStress = dMaxTorque = 0;
                    isManualInput = true;
                    BeginCalculation(
                        Model.ManualInputProject.TangentialForce,
                        Model.ManualInputProject.RadialForce,
                        isManualInput,
                        caseofData);
                    break;

                // Harmonics and ImportFromTVC break without calling BeginCalculation. The load and
                // result fields keep the values they held after FillReferenceData.
                case "Harmonics":
                    // Not possible to calculate using user input
                    break;

                case "ImportFromTVC":
                    // Not possible to calculate using user input
                    break;
            }         
        }

        /// <summary>
        /// True when any hand-entered fatigue strength pair breaks the von Mises relation. With
        /// subsurface fatigue relevant, the subsurface MELVENIX pair is checked in addition to the
        /// surface CIMAC pair, and either one failing raises the warning.
        /// </summary>
        private bool ShowOutVonMisesCriterionWarning
        {
            get 
            {
                // Subsurface relevance is read from the project material on each access, so the
                // result follows any material change made after construction.
                if (Model.Material.IsSubsurfaceFatigueRelevant)
                {
                    // The || operator short-circuits: once the surface pair fails, the subsurface
                    // pair is not evaluated.
                    return IsFatigueStrengthOutVonMisesCriterion(IsFatigueStrengthManualInput, UseVonMisesCriterionIACS, dSigmaDWH_CIMAC, dTauDWH_CIMAC, dSigmaDWG_CIMAC, dTauDWG_CIMAC)
                        || IsFatigueStrengthOutVonMisesCriterion(IsFatigueStrengthManualInput, UseVonMisesCriterionIACS, dSigmaFH_Subsurface_MELVENIX, dTauFH_Subsurface_MELVENIX, dSigmaFG_Subsurface_MELVENIX, dTauFG_Subsurface_MELVENIX);
                }
                else
                {
                    // Without subsurface relevance, only the surface CIMAC pairs decide whether
                    // the warning shows.
                    return IsFatigueStrengthOutVonMisesCriterion(IsFatigueStrengthManualInput, UseVonMisesCriterionIACS, dSigmaDWH_CIMAC, dTauDWH_CIMAC, dSigmaDWG_CIMAC, dTauDWG_CIMAC);
                }
                    
            }
        }

        /// <summary>
        /// Returns true when a hand-entered bending-to-torsion strength ratio differs from the
        /// square root of three by more than 5 percent of that value. Each ratio is tested on its
        /// own, and either one failing is enough.
        /// </summary>
        public bool IsFatigueStrengthOutVonMisesCriterion(bool isFatigueStrengthManualInput, bool useVonMisesCriterionIACS, double dSigmaDWH, double dTauDWH, double dSigmaDWG, double dTauDWG)
        {
            // A torsion strength of zero or below makes the ratio 0. This avoids dividing by zero
            // and removes that pair from the comparison further down.
            double dSigmaAmax_Tau = dTauDWH <= 0 ? 0 : dSigmaDWH / dTauDWH;
            double dSigmaBmax_Tau = dTauDWG <= 0 ? 0 : dSigmaDWG / dTauDWG;

            // Both gates are tested after the ratios are computed, so the divisions run even when
            // the result is false; the divisions have no side effects.
            if (!isFatigueStrengthManualInput)
            {
                return false;
            }
            else if (isFatigueStrengthManualInput && !useVonMisesCriterionIACS)
            {
                return false;
            }

            // Both ratios being 0 means neither pair has a positive torsion value, so there is
            // nothing to compare.
            if (dSigmaAmax_Tau == 0 && dSigmaBmax_Tau == 0)
            {
                return false;
            }
            else if (dSigmaAmax_Tau > 0 && Math.Abs(dSigmaAmax_Tau - Math.Sqrt(3)) / Math.Sqrt(3) > 0.05)
            {
                // Worked case: bending 500 with torsion 250 gives a ratio of 2.0, and |2.0 -
                // 1.732| / 1.732 is about 0.155, above 0.05, so this returns true. Bending 433
                // with torsion 250 gives about 1.732 and passes. Accepted ratios lie between about
                // 1.645 and 1.819.
                return true;
            }
            else if (dSigmaBmax_Tau > 0 && Math.Abs(dSigmaBmax_Tau - Math.Sqrt(3)) / Math.Sqrt(3) > 0.05)
            {
                // The second pair is reached only when the first ratio is zero, negative or within
                // tolerance. A negative ratio, from a negative bending strength, is never flagged
                // because of the greater-than-zero test.
                return true;
            }
            // Reached when every positive ratio lies within the 5 percent band around the square
            // root of three.
            return false;
        }
    }
}
