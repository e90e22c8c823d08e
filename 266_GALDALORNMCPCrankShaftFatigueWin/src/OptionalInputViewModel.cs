/*
 * A view model that exposes a crankshaft project's optional inputs for editing: tested fatigue
 * strengths, the Von Mises switches, and manual nominal torsional stress and max torque. Almost
 * every property reads and writes straight through to the shared Project or its Material, so edits
 * made here change the caller's project. The constructor clones the project with both manual-input
 * flags turned off and builds a CalculationResult from that clone. Its DTauN seeds MaxTauN and
 * restores it when manual load input is turned off. The same result object runs the Von Mises
 * check behind VonMisesCriterionDescriptionVisibility.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.CrankShaftFatigue.Model;
using System.Windows;

namespace GALDALOR.NMCP.CrankShaftFatigue.Win
{
    public class OptionalInputViewModel : ViewModelBase<Project, Project>
    {
        /// <summary>
        /// Copy of the project with manual fatigue strength and manual load input switched off, so
        /// the CalculationResult built from it is not fed the user's manual switches on Model.
        /// </summary>
        private Project _modelCloned;
        /// <summary>
        /// Built once in the constructor from _modelCloned; it supplies DTauN for MaxTauN and runs
        /// the Von Mises test for the visibility property.
        /// </summary>
        private CalculationResult _calculationResult;
        /// <summary>
        /// Mirrors Model.IsMELVENIX; the constructor and the CalculationStandardChanged handler
        /// keep it updated.
        /// </summary>
        private bool _isMELVENIXSelected;
        private bool _isIACSSelected;
        public OptionalInputViewModel(Project project, CalculationContext context)
        {
            // Model must be assigned first, because the next lines and every property below read
            // through it.
            this.Model = project;
            this.CalculationContext = context;
            this.IsMELVENIXSelected = Model.IsMELVENIX;
            this.IsIACSSelected = Model.IsIACS;
            // Keeps the MELVENIX and IACS flags in step with the project when its calculation standard
            // changes after construction.
            project.CalculationStandardChanged += () =>
            {
                this.IsMELVENIXSelected = project.IsMELVENIX;
                this.IsIACSSelected = project.IsIACS;
            };
            // The clone is taken after the flags are copied; switching off its two manual-input
            // flags changes only the copy, never Model.
            _modelCloned = project.Clone();
            _modelCloned.Material.IsFatigueStrengthManualInput = false;
            _modelCloned.IsLoadDataOptionalInput = false;
            _calculationResult = new CalculationResult(_modelCloned, context);
            {
                // With manual load input on, the stored user values are written back unchanged;
                // otherwise both are replaced by the calculated values, so Model leaves the
                // constructor holding the calculated τN and the load project's MTmax.
                if (this.IsLoadDataOptionalInput)
                {
                    this.MaxTauN = Model.MaxTauN;
                    this.Mtmax = Model.Mtmax;
                }
                else
                {
                    // DTauN is a plain number; multiplying by the VibratoryStress unit turns it
                    // into the quantity type that MaxTauN stores.
                    this.MaxTauN = _calculationResult.DTauN * VibratoryStress.NewtonPerMilimeterSquared;
                    this.Mtmax = Model.LoadProject.MTmax;
                }
                // Each of these reads a Material value and passes it back through its own setter,
                // which stores it into the same Material field.
                this.SigmaDwh = Model.Material.SigmaDwh;
                this.SigmaDwg = Model.Material.SigmaDwg;
                this.SigmaDwoh = Model.Material.SigmaDwoh;
                this.SigmaDwog = Model.Material.SigmaDwog;
                this.TauDwg = Model.Material.TauDwg;
                this.TauDwh = Model.Material.TauDwh;
            }
        }
        /// <summary>
        /// Raises VonMisesCriterionDescriptionVisibility as well, because this flag is the first
        /// argument to both Von Mises checks.
        /// </summary>
        [ParameterDescription(DisplayName = "Use fatigue strength from testing instead of empirical formulas", BooleanDisplayName = " ")]
        public bool IsFatigueStrengthManualInput
        {
            get
            {
                return Model.Material.IsFatigueStrengthManualInput;
            }
            set
            {
                if (Model.Material.IsFatigueStrengthManualInput != value)
                {
                    Model.Material.IsFatigueStrengthManualInput = value;
                    OnPropertyChanged("IsFatigueStrengthManualInput");
                    OnPropertyChanged("VonMisesCriterionDescriptionVisibility");
                }
            }
        }
        /// <summary>
        /// Stored on the material; like the manual-input flag, it is passed into the Von Mises
        /// check, so its setter also refreshes the visibility.
        /// </summary>
        [ParameterDescription(DisplayName = "Use Von Mises criterion for the IACS method", BooleanDisplayName = " ")]
        public bool UseVonMiseCriterionIACS
        {
            get
            {
                return Model.Material.UseVonMiseCriterionIACS;
            }
            set
            {
                if (Model.Material.UseVonMiseCriterionIACS != value)
                {
                    Model.Material.UseVonMiseCriterionIACS = value;
                    OnPropertyChanged("UseVonMiseCriterionIACS");
                    OnPropertyChanged("VonMisesCriterionDescriptionVisibility");
                }
            }
        }
        /// <summary>
        /// Visible when either set of tested strengths fails CalculationResult's Von Mises check:
        /// first the surface fillet strengths, then the subsurface transition-zone strengths if the
        /// material makes subsurface fatigue relevant. Otherwise Collapsed.
        /// </summary>
        public Visibility VonMisesCriterionDescriptionVisibility
        {
            get
            {
                // A missing value counts as 0. For example, if only SigmaDwh is 500 and the other
                // three are null, the check receives 500, 0, 0, 0.
                double sigmaY = (SigmaDwh == null ? 0 : SigmaDwh.Amount);
                double tauY = (TauDwh == null ? 0 : TauDwh.Amount);
                double sigmaXY = (SigmaDwg == null ? 0 : SigmaDwg.Amount);
                double tauXY = (TauDwg == null ? 0 : TauDwg.Amount);
                // Argument order matters: the crankpin bending and torsion values go in the sigmaY
                // and tauY slots, and the journal bending and torsion values go in the sigmaXY and
                // tauXY slots.
                if (_calculationResult.IsFatigueStrengthOutVonMisesCriterion(IsFatigueStrengthManualInput, UseVonMiseCriterionIACS,
                    sigmaY, tauY, sigmaXY, tauXY))
                {
                    // display message if the tested fatigue strengths are outside the Von Mises criterion
                    return Visibility.Visible;
                }

                // The subsurface test runs only if the surface test passed, since a failed surface
                // test has already returned Visible.
                if (Model.Material.IsSubsurfaceFatigueRelevant)
                {
                    // The variables are reused for the second test with the same layout: crankpin
                    // transition-zone values first, then journal values.
                    sigmaY = (SubCrankpinFilletStrengthTested == null ? 0 : SubCrankpinFilletStrengthTested.Amount);
                    tauY = (SubCrankpinFilletStrengthTorsionTested == null ? 0 : SubCrankpinFilletStrengthTorsionTested.Amount);
                    sigmaXY = (SubJournalFilletStrengthTested == null ? 0 : SubJournalFilletStrengthTested.Amount);
                    tauXY = (SubJournalFilletStrengthTorsionTested == null ? 0 : SubJournalFilletStrengthTorsionTested.Amount);
                    if (_calculationResult.IsFatigueStrengthOutVonMisesCriterion(IsFatigueStrengthManualInput, UseVonMiseCriterionIACS,
                        sigmaY, tauY, sigmaXY, tauXY))
                    {
                        // test again for the subsurface stress in crankpin/journal fillet if "vomMisesCriterionDescriptionVisibility" is not visible
                        // in first test.
                        return Visibility.Visible;
                    }
                }

                // Reached when the surface test passes and either subsurface fatigue is not
                // relevant or the subsurface values also pass.
                return Visibility.Collapsed;
            }
        }
        public bool IsMELVENIXSelected
        {
            get { return _isMELVENIXSelected; }
            // There is no equality check, so every assignment raises the notifications, including
            // the one made from CalculationStandardChanged.
            set
            {
                _isMELVENIXSelected = value;
                OnPropertyChanged("IsMELVENIXSelected", false);
                // IsJournalBearingSurfaceSubScf_MELVENIX depends on this flag, so it is refreshed
                // here as well.
                OnPropertyChanged("IsJournalBearingSurfaceSubScf_MELVENIX", false);
            }
        }
        public bool IsIACSSelected
        {
            get { return _isIACSSelected; }
            set
            {
                // Like IsMELVENIXSelected, it stores the value and notifies on every assignment,
                // whether or not the value changed.
                _isIACSSelected = value;
                OnPropertyChanged("IsIACSSelected", false);
            }
        }
        [ParameterDescription(DisplayName = "Manual Input")]
        public bool IsLoadDataOptionalInput
        {
            get
            {
                return Model.IsLoadDataOptionalInput;
            }
            set
            {
                // The flag is written to Model before the restore, so the restored values are
                // stored while manual input is already off.
                if (Model.IsLoadDataOptionalInput != value)
                {
                    Model.IsLoadDataOptionalInput = value;
                    // Turning manual input off puts back the calculated τN from _calculationResult
                    // and the load project's MTmax; turning it on keeps the current values for the
                    // user to edit.
                    if (!Model.IsLoadDataOptionalInput)
                    {
                        //recover
                        SetProperty(() => MaxTauN, _calculationResult.DTauN * VibratoryStress.NewtonPerMilimeterSquared);
                        SetProperty(() => Mtmax, Model.LoadProject.MTmax);
                    }
                    OnPropertyChanged("IsLoadDataOptionalInput");
                }
            }
        }

        [ParameterDescription(DisplayName = "Nominal alternating torsional stress (refer to crankpin)", DisplayNameForVerit = "91. Nominal alternating torsional stress (refer to crankpin)", Symbol = "τ<sub>N</sub>", StringFormat = "{0:F1}")]
        public VibratoryStress MaxTauN
        {
            get
            {
                return Model.MaxTauN;
            }
            set
            {
                // Writes to Model and notifies only when the new value differs from the stored one
                // under VibratoryStress's != operator.
                if (Model.MaxTauN != value)
                {
                    Model.MaxTauN = value;
                    OnPropertyChanged("MaxTauN");
                }
            }
        }

        [ParameterDescription(DisplayName = "Max torque (used calculation of Minimum interference fit - plasticity)", DisplayNameForVerit = "74. Max torque (used calculation of Minimum interference fit - plasticity)", Symbol = "MT<sub>max</sub>", StringFormat = "{0:F1}")]
        public MomentOfForce Mtmax
        {
            get
            {
                return Model.Mtmax;
            }
            set
            {
                // Unlike the other editable properties, this setter stores the value with no
                // comparison and no OnPropertyChanged call.
                Model.Mtmax = value;
            }
        }

        /// <summary>
        /// A read-only pass-through of the geometry's semi-built flag; no change notification for
        /// it is raised in this class.
        /// </summary>
        public bool IsSemibuilt
        {
            get
            {
                return Model.Geometry.ShowSemiBuilt;
            }
        }

        [ParameterDescription(DisplayName = "Fatigue strength by bending testing (crankpin)", DisplayNameForVerit = "99. Fatigue strength by bending testing (crankpin)", Symbol = "σ<sub>fHT</sub>", SecondSymbol = "σ<sub>DWCT</sub>", StringFormat = "{0:F1}", Unit = "N/mm^2")]
        [LargerEqualThanZeroAttribute]
        public Pressure SigmaDwh
        {
            get
            {
                return Model.Material.SigmaDwh;
            }
            // Refreshes the Von Mises visibility as well, because SigmaDwh is the crankpin bending
            // input to the surface check.
            set
            {
                if (Model.Material.SigmaDwh != value)
                {
                    { Model.Material.SigmaDwh = value; }
                    OnPropertyChanged("SigmaDwh");
                    OnPropertyChanged("VonMisesCriterionDescriptionVisibility");
                }

            }
        }
        [ParameterDescription(DisplayName = "Fatigue strength by torsion testing (crankpin)", DisplayNameForVerit = "99. Fatigue strength by torsion testing (crankpin)", Symbol = "τ<sub>fHT</sub>", SecondSymbol = "τ<sub>DWCT</sub>", StringFormat = "{0:F1}", Unit = "N/mm^2")]
        [LargerEqualThanZeroAttribute]
        public Pressure TauDwh
        {
            get
            {
                return Model.Material.TauDwh;
            }
            // Refreshes the visibility as well, because TauDwh is the crankpin torsion input to
            // the surface check.
            set
            {
                if (Model.Material.TauDwh != value)
                {
                    { Model.Material.TauDwh = value; }
                    OnPropertyChanged("TauDwh");
                    OnPropertyChanged("VonMisesCriterionDescriptionVisibility");
                }

            }
        }
        [ParameterDescription(DisplayName = "Alternating largest principal stress from torsional testing (crankpin oil bore)", DisplayNameForVerit = "99. Alternating largest principal stress from torsional testing (crankpin oil bore)", Symbol = "σ<sub>fOT</sub>", SecondSymbol = "σ<sub>DWOT</sub>", StringFormat = "{0:F1}", Unit = "N/mm^2")]
        [LargerEqualThanZeroAttribute]
        public Pressure SigmaDwoh
        {
            get
            {
                return Model.Material.SigmaDwoh;
            }
            // Only its own notification is raised, because the oil bore values are not inputs to
            // the Von Mises check.
            set
            {
                if (Model.Material.SigmaDwoh != value)
                {
                    { Model.Material.SigmaDwoh = value; }
                    OnPropertyChanged("SigmaDwoh");
                }

            }
        }
        [ParameterDescription(DisplayName = "Alternating largest principal stress from torsional testing (journal oil bore - MELVENIX) ", DisplayNameForVerit = "99. Alternating largest principal stress from torsional testing (journal oil bore - MELVENIX) ", Symbol = "σ<sub>fOGT</sub>", StringFormat = "{0:F1}", Unit = "N/mm^2")]
        [LargerEqualThanZeroAttribute]
        public Pressure SigmaDwog
        {
            get
            {
                return Model.Material.SigmaDwog;
            }
            // Like SigmaDwoh, this oil bore value does not feed the Von Mises check, so the
            // visibility is not refreshed.
            set
            {
                if (Model.Material.SigmaDwog != value)
                {
                    { Model.Material.SigmaDwog = value; }
                    OnPropertyChanged("SigmaDwog");
                }

            }
        }
        [ParameterDescription(DisplayName = "Fatigue strength by bending testing (journal)", DisplayNameForVerit = "99. Fatigue strength by bending testing (journal)", Symbol = "σ<sub>fGT</sub>", SecondSymbol = "σ<sub>DWJT</sub>", StringFormat = "{0:F1}", Unit = "N/mm^2")]
        [LargerEqualThanZeroAttribute]
        public Pressure SigmaDwg
        {
            get
            {
                return Model.Material.SigmaDwg;
            }
            // Refreshes the visibility as well, because SigmaDwg is the journal bending input to
            // the surface check.
            set
            {
                if (Model.Material.SigmaDwg != value)
                {
                    { Model.Material.SigmaDwg = value; }
                    OnPropertyChanged("SigmaDwg");
                    OnPropertyChanged("VonMisesCriterionDescriptionVisibility");
                }

            }
        }
        [ParameterDescription(DisplayName = "Fatigue strength by torsion testing (journal)", DisplayNameForVerit = "99. Fatigue strength by torsion testing (journal)", Symbol = "τ<sub>fGT</sub>", SecondSymbol = "τ<sub>DWJT</sub>", StringFormat = "{0:F1}", Unit = "N/mm^2")]
        [LargerEqualThanZeroAttribute]
        public Pressure TauDwg
        {
            get
            {
                return Model.Material.TauDwg;
            }
            // Refreshes the visibility as well, because TauDwg is the journal torsion input to the
            // surface check.
            set
            {
                if (Model.Material.TauDwg != value)
                {
                    { Model.Material.TauDwg = value; }
                    OnPropertyChanged("TauDwg");
                    OnPropertyChanged("VonMisesCriterionDescriptionVisibility");
                }

            }
        }

        /// <summary>
        /// Converts the material's boolean into a Visibility: false gives Collapsed and true gives
        /// Visible.
        /// </summary>
        public Visibility IsSubsurfaceFatigueRelevant
        {
            get
            {
                if (!(Model.Material.IsSubsurfaceFatigueRelevant))
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }

            }
        }
        /// <summary>
        /// Passes the Visibility computed by Project through unchanged; the same holds for the
        /// three properties that follow.
        /// </summary>
        public Visibility IsCrankpinFilletSubScf
        {
            get
            {
                return this.Model.IsCrankpinFilletSubScf;
            }
        }
        public Visibility IsJournalFilletSubScf
        {
            get
            {
                return this.Model.IsJournalFilletSubScf;
            }
        }
        public Visibility IsCrankPinBearingSurfaceSubScf
        {
            get
            {
                return this.Model.IsCrankPinBearingSurfaceSubScf;
            }
        }
        public Visibility IsJournalBearingSurfaceSubScf
        {
            get
            {
                return this.Model.IsJournalBearingSurfaceSubScf;
            }
        }
        /// <summary>
        /// Combines Model.IsJournalBearingSurfaceSubScf with IsMELVENIXSelected, which is why the
        /// IsMELVENIXSelected setter also raises this property.
        /// </summary>
        public Visibility IsJournalBearingSurfaceSubScf_MELVENIX
        {
            get
            {
                // Shown only when the journal bearing surface value is visible and MELVENIX is the
                // selected standard.
                if (this.Model.IsJournalBearingSurfaceSubScf == Visibility.Collapsed)
                    return Visibility.Collapsed;
                // For example, if Model reports Visible but the project's standard is IACS,
                // IsMELVENIXSelected is false and the result is Collapsed.
                if (IsMELVENIXSelected)
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }
        #region 对于subsurface
        /// <summary>
        /// This value and the other three subsurface fillet values feed the second Von Mises check,
        /// so their setters refresh the visibility.
        /// </summary>
        [ParameterDescription(DisplayName = "Fatigue strength, bending, at transition zone (crankpin)", DisplayNameForVerit = "     Fatigue strength, bending, at transition zone (crankpin)", Symbol = "σ<sub>fTranHT</sub>", StringFormat = "{0:F1}")]
        public ForcePerUnitArea SubCrankpinFilletStrengthTested
        {
            get
            {
                return Model.Material.SubCrankpinFilletStrengthTested;
            }
            set
            {
                if (Model.Material.SubCrankpinFilletStrengthTested != value)
                {
                    { Model.Material.SubCrankpinFilletStrengthTested = value; }
                    OnPropertyChanged("SubCrankpinFilletStrengthTested");
                    OnPropertyChanged("VonMisesCriterionDescriptionVisibility");
                }
            }
        }
        [ParameterDescription(DisplayName = "Fatigue strength, torsion, at transition zone (crankpin)", DisplayNameForVerit = "     Fatigue strength, torsion, at transition zone (crankpin)", Symbol = "τ<sub>fTranHT</sub>", StringFormat = "{0:F1}")]
        public ForcePerUnitArea SubCrankpinFilletStrengthTorsionTested
        {
            get
            {
                return Model.Material.SubCrankpinFilletStrengthTorsionTested;
            }
            set
            {
                if (Model.Material.SubCrankpinFilletStrengthTorsionTested != value)
                {
                    { Model.Material.SubCrankpinFilletStrengthTorsionTested = value; }
                    OnPropertyChanged("SubCrankpinFilletStrengthTorsionTested");
                    OnPropertyChanged("VonMisesCriterionDescriptionVisibility");
                }
            }
        }
        /// <summary>
        /// The two oil hole transition-zone values are not part of the Von Mises check, so their
        /// setters raise only their own property.
        /// </summary>
        [ParameterDescription(DisplayName = "Fatigue strength at transition zone (crankpin oil bore)", DisplayNameForVerit = "     Fatigue strength at transition zone (crankpin oil bore)", Symbol = "σ<sub>fTranOHT</sub>", StringFormat = "{0:F1}")]
        public ForcePerUnitArea SubCrankpinOilholeStrengthTested
        {
            get
            {
                return Model.Material.SubCrankpinOilholeStrengthTested;
            }
            set
            {
                if (Model.Material.SubCrankpinOilholeStrengthTested != value)
                {
                    { Model.Material.SubCrankpinOilholeStrengthTested = value; }
                    OnPropertyChanged("SubCrankpinOilholeStrengthTested");
                }
            }
        }

        [ParameterDescription(DisplayName = "Fatigue strength, bending, at transition zone (journal)", DisplayNameForVerit = "     Fatigue strength, bending, at transition zone (journal)", Symbol = "σ<sub>fTranGT</sub>", StringFormat = "{0:F1}")]
        public ForcePerUnitArea SubJournalFilletStrengthTested
        {
            get
            {
                return Model.Material.SubJournalFilletStrengthTested;
            }
            set
            {
                if (Model.Material.SubJournalFilletStrengthTested != value)
                {
                    { Model.Material.SubJournalFilletStrengthTested = value; }
                    OnPropertyChanged("SubJournalFilletStrengthTested");
                    OnPropertyChanged("VonMisesCriterionDescriptionVisibility");
                }
            }
        }
        [ParameterDescription(DisplayName = "Fatigue strength, torsion, at transition zone (journal)", DisplayNameForVerit = "     Fatigue strength, torsion, at transition zone (journal)", Symbol = "τ<sub>fTranGT</sub>", StringFormat = "{0:F1}")]
        public ForcePerUnitArea SubJournalFilletStrengthTorsionTested
        {
            get
            {
                return Model.Material.SubJournalFilletStrengthTorsionTested;
            }
            set
            {
                if (Model.Material.SubJournalFilletStrengthTorsionTested != value)
                {
                    { Model.Material.SubJournalFilletStrengthTorsionTested = value; }
                    OnPropertyChanged("SubJournalFilletStrengthTorsionTested");
                    OnPropertyChanged("VonMisesCriterionDescriptionVisibility");
                }
            }
        }
        [ParameterDescription(DisplayName = "Fatigue strength at transition zone (journal oil bore - MELVENIX)", DisplayNameForVerit = "     Fatigue strength at transition zone (journal oil bore - MELVENIX)", Symbol = "σ<sub>fTranOGT</sub>", StringFormat = "{0:F1}")]
        public ForcePerUnitArea SubJournalOilholeStrengthTested
        {
            get
            {
                return Model.Material.SubJournalOilholeStrengthTested;
            }
            set
            {
                if (Model.Material.SubJournalOilholeStrengthTested != value)
                {
                    { Model.Material.SubJournalOilholeStrengthTested = value; }
                    OnPropertyChanged("SubJournalOilholeStrengthTested");
                }
            }
        }
        #endregion
        /// <summary>
        /// Returns an error message for the named property, or an empty string when it is valid;
        /// only MaxTauN and Mtmax are checked, and any other name is always valid.
        /// </summary>
        protected override string Validate(string propertyName)
        {
            switch (propertyName)
            {
                case "MaxTauN":
                    // Both sides are rounded to one decimal first. A user value of 12.34 against a
                    // calculated 12.31 gives 12.3 vs 12.3 and passes. A user value of 12.34
                    // against 12.36 gives 12.3 vs 12.4 and is rejected. A null MaxTauN is not
                    // checked.
                    if (MaxTauN != null && System.Math.Round(MaxTauN.Amount, 1) < System.Math.Round(Model.MaxTauNUi, 1))
                    {
                        return string.Format(@"User specified τN = {0} [N/mm^2] is less than the calculated value {1} [N/mm^2]", MaxTauN.Amount.ToString("F1"), Model.MaxTauNUi.ToString("F1"));
                    }
                    break;
                case "Mtmax":
                    // The same one-decimal rounding rule applies here, compared against
                    // Model.MtmaxUi; a null Mtmax skips the check.
                    if (Mtmax != null && System.Math.Round(Mtmax.Amount, 1) < System.Math.Round(Model.MtmaxUi, 1))
                    {
                        return string.Format(@"User specified Mtmax = {0} [Nm] is less than the calculated value {1} [Nm]", Mtmax.Amount.ToString("F1"), Model.MtmaxUi.ToString("F1"));
                    }
                    break;
            }
            // An empty string means no error for this property.
            return string.Empty;
        }
    }
}
