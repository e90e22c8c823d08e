using System.Collections.Generic;
using System.Windows;
using System.Xml.Serialization;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.MVVM;
using static GALDALOR.NMCP.CrankShaftFatigue.Model.Utility;

namespace GALDALOR.NMCP.CrankShaftFatigue.Model
{
    /// <summary>
    /// Crankshaft material data: strengths, production and surface treatment inputs, the fatigue
    /// strengths (typed or tested) and the treatment depths. Project copies the crankshaft type and
    /// the geometry it needs into it on every read.
    /// </summary>
    public class Material : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Warnings of the last SCF and fatigue strength run; filled through ref by Utility.
        /// </summary>
        [XmlIgnore]
        public List<ParameterList> WarningsList = new List<ParameterList>();

        public CrankShaftType Type { get; set; }

        public Length CrankpinFilletRadius { get; set; }

        public Length CrankpinDiameter { get; set; }

        public Length JournalFilletRadius { get; set; }

        public Length JournalDiameter { get; set; }

        public Length WebThickness { get; set; }

        public bool IsMELVENIXSelected { get; set; }

        public bool IsIACSSelected { get; set; }

        public string HeatTreatment { get; set; }

        public ProductionMethod ProductionMethod { get; set; }

        public string SolidForgedRef { get; set; }

        public string SemiJournalRef { get; set; }

        public string SemiCrankpinWebRef { get; set; }

        public ForcePerUnitArea SigmaBCrankpin { get; set; }

        public ForcePerUnitArea SigmaBJournal { get; set; }

        public ForcePerUnitArea SigmaYCrankpin { get; set; }

        public ForcePerUnitArea SigmaYJournal { get; set; }

        public ForcePerUnitArea SigmaYWeb { get; set; }

        public ForcePerUnitArea YoungsModulus { get; set; }

        /// <summary>Production factor.</summary>
        public double K { get; set; }

        /// <summary>Influence on web fillet, bending.</summary>
        public double Kb { get; set; }

        /// <summary>Influence on web fillet, torsion.</summary>
        public double Kt { get; set; }

        /// <summary>Influence on oil hole, bending.</summary>
        public double Kh { get; set; }

        /// <summary>Surface roughness factor, oil hole.</summary>
        public double FRa { get; set; }

        /// <summary>Surface roughness factor, fillet.</summary>
        public double FRaFillet { get; set; }

        public bool IsFatigueStrengthManualInput { get; set; }

        public bool UseVonMiseCriterionIACS { get; set; }

        public Pressure SigmaDwh { get; set; }

        public Pressure SigmaDwg { get; set; }

        public Pressure SigmaDwoh { get; set; }

        public Pressure SigmaDwog { get; set; }

        public Pressure TauDwh { get; set; }

        public Pressure TauDwg { get; set; }

        public SurfaceHardening SurfaceHardening { get; set; }

        public SurfaceTreatedPart SurfaceTreatedPart { get; set; }

        public SurfaceTreatedPosition SurfaceTreatedPosition { get; set; }

        public OilHoleTransitionZone OilHoleTransitionZone { get; set; }

        /// <summary>Surface hardness, crankpin (HV).</summary>
        public double HVH { get; set; }

        /// <summary>Surface hardness, journal (HV).</summary>
        public double HVG { get; set; }

        /// <summary>Surface fatigue strength, crankpin and journal.</summary>
        public ForcePerUnitArea SigmafsurH { get; set; }

        public ForcePerUnitArea SigmafsurG { get; set; }

        public ForcePerUnitArea TaufSurH { get; set; }

        public ForcePerUnitArea TaufSurG { get; set; }

        /// <summary>Induction hardening depth, crankpin and journal fillet.</summary>
        public Length TbH { get; set; }

        public Length TbG { get; set; }

        /// <summary>Induction hardening depth, crankpin and journal oil bore.</summary>
        public Length TtH { get; set; }

        public Length TtG { get; set; }

        /// <summary>Nitriding depth, crankpin and journal fillet.</summary>
        public Length TNH { get; set; }

        public Length TNG { get; set; }

        /// <summary>Nitriding depth, crankpin and journal oil bore.</summary>
        public Length TNOH { get; set; }

        public Length TNOG { get; set; }

        public bool WithHardnessDrop { get; set; }

        public double SubsurfaceStrengthReductionResidualStress { get; set; }

        public double SubsurfaceStrengthReductionHardnessDrop { get; set; }

        public ForcePerUnitArea SubCrankpinFilletStrengthIacs { get; set; }

        public ForcePerUnitArea SubCrankpinFilletStrengthMelvenix { get; set; }

        public ForcePerUnitArea SubCrankpinFilletStrengthTested { get; set; }

        public ForcePerUnitArea SubCrankpinFilletStrengthTorsionMelvenix { get; set; }

        public ForcePerUnitArea SubCrankpinFilletStrengthTorsionTested { get; set; }

        public ForcePerUnitArea SubCrankpinOilholeStrengthIacs { get; set; }

        public ForcePerUnitArea SubCrankpinOilholeStrengthMelvenix { get; set; }

        public ForcePerUnitArea SubCrankpinOilholeStrengthTested { get; set; }

        public ForcePerUnitArea SubJournalFilletStrengthIacs { get; set; }

        public ForcePerUnitArea SubJournalFilletStrengthMelvenix { get; set; }

        public ForcePerUnitArea SubJournalFilletStrengthTested { get; set; }

        public ForcePerUnitArea SubJournalFilletStrengthTorsionMelvenix { get; set; }

        public ForcePerUnitArea SubJournalFilletStrengthTorsionTested { get; set; }

        public ForcePerUnitArea SubJournalOilholeStrengthMelvenix { get; set; }

        public ForcePerUnitArea SubJournalOilholeStrengthTested { get; set; }

        /// <summary>
        /// Subsurface fatigue matters only for the hardening treatments with a hardened depth:
        /// induction hardening and nitriding.
        /// </summary>
        public bool IsSubsurfaceFatigueRelevant
        {
            get { return SurfaceHardening == SurfaceHardening.InductionHardening || SurfaceHardening == SurfaceHardening.NitridingGas; }
        }

        private bool IsCrankpinTreated
        {
            get { return SurfaceTreatedPart != SurfaceTreatedPart.Journal; }
        }

        private bool IsJournalTreated
        {
            get { return SurfaceTreatedPart != SurfaceTreatedPart.Crankpin; }
        }

        private bool IsFilletTreated
        {
            get { return SurfaceTreatedPosition != SurfaceTreatedPosition.BearingSurface; }
        }

        /// <summary>
        /// Oil bores lie in the bearing surface, so their depths apply where that is treated.
        /// </summary>
        private bool IsOilBoreTreated
        {
            get { return SurfaceTreatedPosition != SurfaceTreatedPosition.Fillet; }
        }

        /// <summary>A surface hardness is given for the crankpin when it is hardened.</summary>
        public bool IsHVCrankPin
        {
            get { return IsSubsurfaceFatigueRelevant && IsCrankpinTreated; }
        }

        public bool IsHVJournal
        {
            get { return IsSubsurfaceFatigueRelevant && IsJournalTreated; }
        }

        public Visibility IsTbH
        {
            get { return Show(SurfaceHardening.InductionHardening, IsCrankpinTreated && IsFilletTreated); }
        }

        public Visibility IsTbG
        {
            get { return Show(SurfaceHardening.InductionHardening, IsJournalTreated && IsFilletTreated); }
        }

        public Visibility IsTtH
        {
            get { return Show(SurfaceHardening.InductionHardening, IsCrankpinTreated && IsOilBoreTreated); }
        }

        public Visibility IsTtG
        {
            get { return Show(SurfaceHardening.InductionHardening, IsJournalTreated && IsOilBoreTreated); }
        }

        public Visibility IsTNH
        {
            get { return Show(SurfaceHardening.NitridingGas, IsCrankpinTreated && IsFilletTreated); }
        }

        public Visibility IsTNG
        {
            get { return Show(SurfaceHardening.NitridingGas, IsJournalTreated && IsFilletTreated); }
        }

        public Visibility IsTNOH
        {
            get { return Show(SurfaceHardening.NitridingGas, IsCrankpinTreated && IsOilBoreTreated); }
        }

        public Visibility IsTNOG
        {
            get { return Show(SurfaceHardening.NitridingGas, IsJournalTreated && IsOilBoreTreated); }
        }

        private Visibility Show(SurfaceHardening treatment, bool location)
        {
            return SurfaceHardening == treatment && location ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
