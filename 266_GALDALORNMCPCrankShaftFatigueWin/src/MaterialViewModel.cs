/*
 * Binds a crankshaft project's material inputs to a view and keeps the values derived from them up
 * to date. Almost every property reads and writes Model.Material directly. The view model keeps
 * its own state only for the four production-method texts, the two calculation-standard flags and
 * the lazily created dialog service. A setter that changes an input raises its own notification,
 * re-announces the visibilities and flags that depend on it on both this view model and the
 * project, and then reruns whichever results depend on it. Surface fatigue strength comes from
 * Utility's surface-treated-material calculation. The subsurface strengths come from a new
 * CalculationResult built over the whole project, always after any SCF refresh the same setter
 * performs. A help command opens a modal dialog through a dialog service that is created on first
 * use, is owned by the foreground window at that moment and is registered with the calculation
 * context.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.CrankShaftFatigue.Model;
using static GALDALOR.NMCP.CrankShaftFatigue.Model.Utility;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Forms;
using Units = GALDALOR.Brix.Units;

namespace GALDALOR.NMCP.CrankShaftFatigue.Win
{
    /// <summary>
    /// Model is the project and CalculationContext its calculation context. The constructor sets
    /// both once, and the subsurface recalculation, the dialog service and the help command all
    /// read them afterwards.
    /// </summary>
    public class MaterialViewModel : ViewModelBase<Model.Project, Model.Project>
    {
        #region UnmanagedMethods
        /// <summary>
        /// P/Invoke into user32's GetForegroundWindow, which returns the handle of the window
        /// currently in the foreground as a native-sized integer. It is read once, when
        /// ModalDialogs first creates the dialog service.
        /// </summary>
        [global::System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetForegroundWindow", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.CharSet.Auto)]
        public static extern nint GetForegroundWindow();
        #endregion
        /// <summary>
        /// Stays null until ModalDialogs is first read. From then on the same instance is reused,
        /// and it is also registered with the calculation context.
        /// </summary>
        private GALDALOR.BRIX.Explorer.IModalDialogs _modalDialogs;
        /// <summary>
        /// Texts for the four information lines describing the chosen production method.
        /// UpdateProductionMethodInfo writes these fields directly rather than through the setters,
        /// and then raises all four notifications itself.
        /// </summary>
        private string productionMethodInfo1;
        private string productionMethodInfo2;
        private string productionMethodInfo3;
        private string productionMethodInfo4;
        /// <summary>
        /// Local copies of the project's IsMELVENIX and IsIACS flags. The
        /// CalculationStandardChanged handler keeps them in step through the internal setters.
        /// </summary>
        private bool _isMELVENIXSelected;
        private bool _isIACSSelected;
        public MaterialViewModel(Project project, CalculationContext context)
        {
            Model = project;
            CalculationContext = context;
            // Subscribed before the first copy. The flags therefore match the project both now and
            // after each later standard change. The handler goes through setters that notify only
            // when a flag actually flips.
            project.CalculationStandardChanged += () =>
            {
                IsIACSSelected = project.IsIACS;
                IsMELVENIXSelected = project.IsMELVENIX;
            };
            // The handler runs only when the event is raised, so the two flags are also seeded
            // here from the project's current values.
            IsIACSSelected = project.IsIACS;
            IsMELVENIXSelected = project.IsMELVENIX;
            ProductionMethod = Model.Material.ProductionMethod;
            TbH = Model.Material.TbH;
            TbG = Model.Material.TbG;
            TtH = Model.Material.TtH;
            TtG = Model.Material.TtG;
            SigmafsurH = Model.Material.SigmafsurH;
            SigmafsurG = Model.Material.SigmafsurG;
            SigmaBCrankpin = Model.Material.SigmaBCrankpin;
            SigmaBJournal = Model.Material.SigmaBJournal;
            SigmaYCrankpin = Model.Material.SigmaYCrankpin;
            SigmaYJournal = Model.Material.SigmaYJournal;
            SurfaceHardening = Model.Material.SurfaceHardening;
            OilHoleTransitionZone = Model.Material.OilHoleTransitionZone;
            HVH = Model.Material.HVH;
            HVG = Model.Material.HVG;
            // Derived outputs are computed once so the view opens with texts and subsurface
            // strengths that match the loaded material. CalculationContext is assigned above, and
            // the subsurface step needs it to build its CalculationResult.
            UpdateProductionMethodInfo();
            UpdateSubsurfaceFatigueStrength();
        }
        /// <summary>
        /// Lazy creation: the first read wraps the current foreground window handle in a
        /// WindowModalDialogs and registers that instance with the calculation context. The owner
        /// is whichever window is in the foreground at that first read. Later reads return the
        /// cached instance even if another window has come to the front.
        /// </summary>
        public GALDALOR.BRIX.Explorer.IModalDialogs ModalDialogs
        {
            get
            {
                if (_modalDialogs == null)
                {
                    nint hWnd = GetForegroundWindow();
                    _modalDialogs = new GALDALOR.BRIX.Explorer.ModalDialogs.WindowModalDialogs(hWnd);
                    CalculationContext.RegisterService(_modalDialogs);
                }

                return _modalDialogs;
            }
        }
        /// <summary>
        /// 0 when the surface-treated part is exactly Journal, and 1 for any other
        /// SurfaceTreatedPart value. For example, Crankpin gives 1. Only the SurfaceTreatedPart
        /// setter raises this view model's notification for it.
        /// </summary>
        public int JournalColumnNumber
        {
            get
            {
                return Model.Material.SurfaceTreatedPart != SurfaceTreatedPart.Journal ? 1 : 0;
            }
        }
        /// <summary>
        /// The setter notifies only when the new text differs, so assigning the same string twice
        /// raises one notification, not two.
        /// </summary>
        public string ProductionMethodInfo1
        {
            get { return productionMethodInfo1; }
            set
            {
                if (productionMethodInfo1 != value)
                {
                    productionMethodInfo1 = value;
                    OnPropertyChanged(()=> ProductionMethodInfo1);
                }
            }
        }
        /// <summary>
        /// Follows the same change-guarded pattern as the first info line.
        /// UpdateProductionMethodInfo does not use this setter; it writes the field and notifies
        /// afterwards.
        /// </summary>
        public string ProductionMethodInfo2
        {
            get
            {
                return productionMethodInfo2;
            }
            set
            {
                if (productionMethodInfo2 != value)
                {
                    productionMethodInfo2 = value;
                    OnPropertyChanged(()=> ProductionMethodInfo2);
                }
            }
        }
        public string ProductionMethodInfo3
        {
            get
            {
                return productionMethodInfo3;
            }
            set
            {
                if (productionMethodInfo3 != value)
                {
                    productionMethodInfo3 = value;
                    OnPropertyChanged(()=> ProductionMethodInfo3);
                }
            }
        }
        public string ProductionMethodInfo4
        {
            get
            {
                return productionMethodInfo4;
            }
            set
            {
                if (productionMethodInfo4 != value)
                {
                    productionMethodInfo4 = value;
                    OnPropertyChanged(()=> ProductionMethodInfo4);
                }
            }
        }
        /// <summary>
        /// The value lives on Model.Material, so the view model holds no copy. A change swaps the
        /// four info texts for the new method and reruns the subsurface strengths, which are built
        /// from a CalculationResult over the whole project.
        /// </summary>
        [ParameterDescription(DisplayName = "Crankshaft production method")]
        public ProductionMethod ProductionMethod
        {
            get
            {
                return Model.Material.ProductionMethod;
            }
            set
            {
                if (Model.Material.ProductionMethod != value)
                {
                    Model.Material.ProductionMethod = value;
                    OnPropertyChanged(()=> ProductionMethod, valueChanged: true);
                    // The texts are refreshed before the subsurface recalculation. The info lines
                    // therefore already describe the new method if that calculation is slow.
                    UpdateProductionMethodInfo();
                    this.UpdateSubsurfaceFatigueStrength();
                }
            }
        }
        #region TNH
        /// <summary>
        /// Nitriding depth at the crankpin fillet. It is one of eight depth inputs whose visibility
        /// comes from the matching Is… property, which the hardening, position and part setters
        /// re-announce.
        /// </summary>
        [ParameterDescription(DisplayName = "Nitriding depth, crankpin fillet",
     DisplayNameForVerit = "86. Nitriding depth, crankpin fillet", Symbol = "t<sub>NH</sub>", StringFormat = "{0:F1}")]
        [RequiredAndLargerThanZero]
        public Length TNH
        {
            get
            {
                return Model.Material.TNH;
            }
            set
            {
                // Equal values are ignored, so entering the same depth again causes neither a
                // notification nor a recalculation.
                if (Model.Material.TNH != value)
                {
                    Model.Material.TNH = value;
                    OnPropertyChanged(()=> TNH, valueChanged: true);

                    // The project's subsurface SCF values are refreshed first, and only then are
                    // the subsurface strengths recomputed. With this order the new
                    // CalculationResult is built after UpdateScfSubsurface has already run on the
                    // same project.
                    Model.UpdateScfSubsurface();
                    this.UpdateSubsurfaceFatigueStrength();
                }
            }
        }
        #endregion
        #region TNOH
        /// <summary>
        /// Nitriding depth at the crankpin oil bore. Its setter follows the TNH sequence exactly:
        /// store, notify, refresh the subsurface SCF, recompute the subsurface strengths.
        /// </summary>
        [ParameterDescription(DisplayName = "Nitriding depth, crankpin oil bore",
    DisplayNameForVerit = "86. Nitriding depth, crankpin oil bore", Symbol = "t<sub>NOH</sub>", StringFormat = "{0:F1}")]
        [RequiredAndLargerThanZero]
        public Length TNOH
        {
            get
            {
                return Model.Material.TNOH;
            }
            set
            {
                if (Model.Material.TNOH != value)
                {
                    Model.Material.TNOH = value;
                    OnPropertyChanged(()=> TNOH, valueChanged: true);
                    Model.UpdateScfSubsurface();
                    this.UpdateSubsurfaceFatigueStrength();
                }
            }
        }
        #endregion
        #region TNG
        /// <summary>
        /// Nitriding depth at the journal fillet. Like the crankpin depths, a change refreshes the
        /// project's subsurface SCF before recomputing the subsurface strengths.
        /// </summary>
        [ParameterDescription(DisplayName = "Nitriding depth, journal fillet",
    DisplayNameForVerit = "87. Nitriding depth, journal fillet", Symbol = "t<sub>NG</sub>", StringFormat = "{0:F1}")]
        [RequiredAndLargerThanZero]
        public Length TNG
        {
            get
            {
                return Model.Material.TNG;
            }
            set
            {
                if (Model.Material.TNG != value)
                {
                    Model.Material.TNG = value;
                    OnPropertyChanged(()=> TNG, valueChanged: true);
                    Model.UpdateScfSubsurface();
                    this.UpdateSubsurfaceFatigueStrength();
                }
            }
        }
        #endregion
        #region TNOG
        /// <summary>
        /// Nitriding depth at the journal oil bore. It uses the same store, notify, SCF refresh and
        /// recalculation sequence as the other three nitriding depths.
        /// </summary>
        [ParameterDescription(DisplayName = "Nitriding depth, journal oil bore",
    DisplayNameForVerit = "87. Nitriding depth, journal oil bore", Symbol = "t<sub>NOG</sub>", StringFormat = "{0:F1}")]
        [RequiredAndLargerThanZero]
        public Length TNOG
        {
            get
            {
                return Model.Material.TNOG;
            }
            set
            {
                if (Model.Material.TNOG != value)
                {
                    Model.Material.TNOG = value;
                    OnPropertyChanged(()=> TNOG, valueChanged: true);
                    Model.UpdateScfSubsurface();
                    this.UpdateSubsurfaceFatigueStrength();
                }
            }
        }
        #endregion
        #region TbH
        /// <summary>
        /// Depth below the surface at the crankpin fillet. TbH, TtH, TbG and TtG share the
        /// nitriding depths' update sequence, and their visibility comes from IsTbH, IsTtH, IsTbG
        /// and IsTtG.
        /// </summary>
        [ParameterDescription(DisplayName = "Depth below surface, crankpin fillet",
     DisplayNameForVerit = "86. Depth below surface, crankpin fillet", Symbol = "t<sub>H</sub>", StringFormat = "{0:F1}")]
        [RequiredAndLargerThanZero]
        public Length TbH
        {
            get
            {
                return Model.Material.TbH;
            }
            set
            {
                if (Model.Material.TbH != value)
                {
                    Model.Material.TbH = value;
                    OnPropertyChanged(()=> TbH, valueChanged: true);
                    Model.UpdateScfSubsurface();
                    this.UpdateSubsurfaceFatigueStrength();
                }
            }
        }
        #endregion


        #region TtH
        [ParameterDescription(DisplayName = "Depth below surface, crankpin oil bore",
       DisplayNameForVerit = "86. Depth below surface, crankpin oil bore", Symbol = "t<sub>OT</sub>", StringFormat = "{0:F1}")]
        [RequiredAndLargerThanZero]
        public Length TtH
        {
            get
            {
                return Model.Material.TtH;
            }
            set
            {
                if (Model.Material.TtH != value)
                {
                    // As with the fillet depth, the crankpin oil-bore depth refreshes the
                    // subsurface SCF before the strengths are recomputed.
                    Model.Material.TtH = value;
                    OnPropertyChanged(()=> TtH, valueChanged: true);

                    Model.UpdateScfSubsurface();
                    this.UpdateSubsurfaceFatigueStrength();

                }
            }
        }
        #endregion
        #region TbG
        [ParameterDescription(DisplayName = "Depth below surface, journal fillet",
     DisplayNameForVerit = "87. Depth below surface, journal fillet", Symbol = "t<sub>G</sub>", StringFormat = "{0:F1}")]
        [RequiredAndLargerThanZero]
        public Length TbG
        {
            get
            {
                return Model.Material.TbG;
            }
            set
            {
                if (Model.Material.TbG != value)
                {
                    // Journal fillet depth: a change reruns the subsurface SCF refresh and then
                    // the subsurface strengths.
                    Model.Material.TbG = value;
                    OnPropertyChanged(()=> TbG, valueChanged: true);
                    Model.UpdateScfSubsurface();
                    this.UpdateSubsurfaceFatigueStrength();
                }
            }
        }
        #endregion

        #region TtG
        [ParameterDescription(DisplayName = "Depth below surface, journal oil bore",
      DisplayNameForVerit = "87. Depth below surface, journal oil bore", Symbol = "t<sub>OTG</sub>", StringFormat = "{0:F1}")]
        [RequiredAndLargerThanZero]
        public Length TtG
        {
            get
            {
                return Model.Material.TtG;
            }
            set
            {
                if (Model.Material.TtG != value)
                {
                    // Journal oil-bore depth, with the same ordered SCF refresh and subsurface
                    // recalculation.
                    Model.Material.TtG = value;
                    OnPropertyChanged(()=> TtG, valueChanged: true);

                    Model.UpdateScfSubsurface();
                    this.UpdateSubsurfaceFatigueStrength();
                }
            }
        }
        #endregion

        #region SubCrankpinFilletStrengthMelvenix
        /// <summary>
        /// Read-only output. UpdateSubsurfaceFatigueStrength fills it from the CalculationResult
        /// field dSigmaFH_Subsurface_MELVENIX, converted to N/mm². It keeps its last value whenever
        /// the subsurface calculation is not relevant.
        /// </summary>
        [ParameterDescription(DisplayName = "MELVENIX Fatigue strength, bending, at transition zone (crankpin)",
            DisplayNameForVerit = "     MELVENIX Fatigue strength, bending, at transition zone (crankpin)", Symbol = "σ<sub>fTranH_MELVENIX</sub>", IsReadOnly = true, StringFormat = "{0:F1}")]
        public ForcePerUnitArea SubCrankpinFilletStrengthMelvenix
        {
            get
            {
                return Model.Material.SubCrankpinFilletStrengthMelvenix;
            }
            set
            {
                if (Model.Material.SubCrankpinFilletStrengthMelvenix != value)
                {
                    Model.Material.SubCrankpinFilletStrengthMelvenix = value;
                    OnPropertyChanged(()=> SubCrankpinFilletStrengthMelvenix, valueChanged: true);
                }
            }
        }
        #endregion
        #region SubCrankpinFilletStrengthTorsionMelvenix
        /// <summary>
        /// Read-only output filled from dTauFH_Subsurface_MELVENIX. This and the journal torsion
        /// value are the only torsion outputs among the nine subsurface strengths.
        /// </summary>
        [ParameterDescription(DisplayName = "MELVENIX Fatigue strength, torsion, at transition zone (crankpin)",
            DisplayNameForVerit = "     MELVENIX Fatigue strength, torsion, at transition zone (crankpin)", Symbol = "τ<sub>fTranH_MELVENIX</sub>", IsReadOnly = true, StringFormat = "{0:F1}")]
        public ForcePerUnitArea SubCrankpinFilletStrengthTorsionMelvenix
        {
            get
            {
                return Model.Material.SubCrankpinFilletStrengthTorsionMelvenix;
            }
            set
            {
                if (Model.Material.SubCrankpinFilletStrengthTorsionMelvenix != value)
                {
                    Model.Material.SubCrankpinFilletStrengthTorsionMelvenix = value;
                    OnPropertyChanged(()=> SubCrankpinFilletStrengthTorsionMelvenix, valueChanged: true);
                }
            }
        }
        #endregion
        #region SubCrankpinOilholeStrengthMelvenix
        /// <summary>
        /// Read-only output filled from dSigmaFOH_Subsurface_MELVENIX. The setter is
        /// change-guarded, so recomputing an equal value raises only the explicit notification sent
        /// afterwards by UpdateSubsurfaceFatigueStrength.
        /// </summary>
        [ParameterDescription(DisplayName = "MELVENIX Fatigue strength at transition zone (crankpin oil bore)",
          DisplayNameForVerit = "     MELVENIX Fatigue strength at transition zone (crankpin oil bore)", Symbol = "σ<sub>fTranOH_MELVENIX</sub>", IsReadOnly = true, StringFormat = "{0:F1}")]
        public ForcePerUnitArea SubCrankpinOilholeStrengthMelvenix
        {
            get
            {
                return Model.Material.SubCrankpinOilholeStrengthMelvenix;
            }
            set
            {
                if (Model.Material.SubCrankpinOilholeStrengthMelvenix != value)
                {
                    Model.Material.SubCrankpinOilholeStrengthMelvenix = value;
                    OnPropertyChanged(()=> SubCrankpinOilholeStrengthMelvenix, valueChanged: true);
                }
            }
        }
        #endregion
        #region SubJournalFilletStrengthMelvenix
        /// <summary>
        /// Read-only output filled from dSigmaFG_Subsurface_MELVENIX during each relevant
        /// subsurface recalculation.
        /// </summary>
        [ParameterDescription(DisplayName = "MELVENIX Fatigue strength, bending, at transition zone (journal)",
         DisplayNameForVerit = "     MELVENIX Fatigue strength, bending, at transition zone (journal)", Symbol = "σ<sub>fTranG_MELVENIX</sub>", IsReadOnly = true, StringFormat = "{0:F1}")]
        public ForcePerUnitArea SubJournalFilletStrengthMelvenix
        {
            get
            {
                return Model.Material.SubJournalFilletStrengthMelvenix;
            }
            set
            {
                if (Model.Material.SubJournalFilletStrengthMelvenix != value)
                {
                    Model.Material.SubJournalFilletStrengthMelvenix = value;
                    OnPropertyChanged(()=> SubJournalFilletStrengthMelvenix, valueChanged: true);
                }
            }
        }
        #endregion
        #region SubJournalFilletStrengthTorsionMelvenix
        /// <summary>
        /// Read-only output filled from dTauFG_Subsurface_MELVENIX, the journal counterpart of the
        /// crankpin torsion value.
        /// </summary>
        [ParameterDescription(DisplayName = "MELVENIX Fatigue strength, torsion, at transition zone (journal)",
           DisplayNameForVerit = "     MELVENIX Fatigue strength, torsion, at transition zone (journal)", Symbol = "τ<sub>fTranG_MELVENIX</sub>", IsReadOnly = true, StringFormat = "{0:F1}")]
        public ForcePerUnitArea SubJournalFilletStrengthTorsionMelvenix
        {
            get
            {
                return Model.Material.SubJournalFilletStrengthTorsionMelvenix;
            }
            set
            {
                if (Model.Material.SubJournalFilletStrengthTorsionMelvenix != value)
                {
                    Model.Material.SubJournalFilletStrengthTorsionMelvenix = value;
                    OnPropertyChanged(()=> SubJournalFilletStrengthTorsionMelvenix, valueChanged: true);
                }
            }
        }
        #endregion

        #region SubJournalOilholeStrengthMelvenix
        /// <summary>
        /// Read-only output filled from dSigmaFOG_Subsurface_MELVENIX. The IACS group has no
        /// journal oil-bore counterpart, so only three IACS values are produced against six of this
        /// kind.
        /// </summary>
        [ParameterDescription(DisplayName = "MELVENIX Fatigue strength at transition zone (journal oil bore - MELVENIX)",
         DisplayNameForVerit = "     MELVENIX Fatigue strength at transition zone (journal oil bore - MELVENIX)", Symbol = "σ<sub>fTranOG_MELVENIX</sub>", IsReadOnly = true, StringFormat = "{0:F1}")]
        public ForcePerUnitArea SubJournalOilholeStrengthMelvenix
        {
            get
            {
                return Model.Material.SubJournalOilholeStrengthMelvenix;
            }
            set
            {
                if (Model.Material.SubJournalOilholeStrengthMelvenix != value)
                {
                    Model.Material.SubJournalOilholeStrengthMelvenix = value;
                    OnPropertyChanged(()=> SubJournalOilholeStrengthMelvenix, valueChanged: true);
                }
            }
        }
        #endregion

        #region SubCrankpinFilletStrengthIacs
        /// <summary>
        /// Read-only output filled from the CalculationResult field dSigmaDWH_Subsurface_CIMAC.
        /// Every value in this IACS group is sourced from a field whose name ends in _CIMAC.
        /// </summary>
        [ParameterDescription(DisplayName = "IACS Fatigue strength at transition zone (crankpin)",
         DisplayNameForVerit = "     IACS Fatigue strength at transition zone (crankpin)", Symbol = "σ<sub>fTranDWH_IACS</sub>", IsReadOnly = true, StringFormat = "{0:F1}")]
        public ForcePerUnitArea SubCrankpinFilletStrengthIacs
        {
            get
            {
                return Model.Material.SubCrankpinFilletStrengthIacs;
            }
            set
            {
                if (Model.Material.SubCrankpinFilletStrengthIacs != value)
                {
                    Model.Material.SubCrankpinFilletStrengthIacs = value;
                    OnPropertyChanged(()=> SubCrankpinFilletStrengthIacs, valueChanged: true);
                }
            }
        }
        #endregion

        #region SubCrankpinOilholeStrengthIacs
        /// <summary>
        /// Read-only output filled from dSigmaDWOH_Subsurface_CIMAC.
        /// </summary>
        [ParameterDescription(DisplayName = "IACS Fatigue strength at transition zone (crankpin oil bore)",
         DisplayNameForVerit = "     IACS Fatigue strength at transition zone (crankpin oil bore)", Symbol = "σ<sub>fTranDWOH_IACS</sub>", IsReadOnly = true, StringFormat = "{0:F1}")]
        public ForcePerUnitArea SubCrankpinOilholeStrengthIacs
        {
            get
            {
                return Model.Material.SubCrankpinOilholeStrengthIacs;
            }
            set
            {
                if (Model.Material.SubCrankpinOilholeStrengthIacs != value)
                {
                    Model.Material.SubCrankpinOilholeStrengthIacs = value;
                    OnPropertyChanged(()=> SubCrankpinOilholeStrengthIacs, valueChanged: true);
                }
            }
        }
        #endregion

        #region SubJournalFilletStrengthIacs
        /// <summary>
        /// Read-only output filled from dSigmaDWG_Subsurface_CIMAC.
        /// </summary>
        [ParameterDescription(DisplayName = "IACS Fatigue strength at transition zone (journal)",
            DisplayNameForVerit = "     IACS Fatigue strength at transition zone (journal)", Symbol = "σ<sub>fTranDWG_IACS</sub>", IsReadOnly = true, StringFormat = "{0:F1}")]
        public ForcePerUnitArea SubJournalFilletStrengthIacs
        {
            get
            {
                return Model.Material.SubJournalFilletStrengthIacs;
            }
            set
            {
                if (Model.Material.SubJournalFilletStrengthIacs != value)
                {
                    Model.Material.SubJournalFilletStrengthIacs = value;
                    OnPropertyChanged(()=> SubJournalFilletStrengthIacs, valueChanged: true);
                }
            }
        }
        #endregion
        #region SurfacefatigueStrengthH
        /// <summary>
        /// Shown read-only and written by UpdateSurfaceFatigueStrength(true). A negative result
        /// from the surface calculation leaves the previous value in place.
        /// </summary>
        [ParameterDescription(DisplayName = "Surface fatigue strength (Crankpin)",
            DisplayNameForVerit = "     Surface fatigue strength (Crankpin)", Symbol = "σ<sub>fSurH</sub>", IsReadOnly = true, StringFormat = "{0:F1}")]
        public ForcePerUnitArea SigmafsurH
        {
            get
            {
                return Model.Material.SigmafsurH;
            }
            set
            {
                if (Model.Material.SigmafsurH != value)
                {
                    Model.Material.SigmafsurH = value;
                    OnPropertyChanged(()=> SigmafsurH, valueChanged: true);
                }
            }
        }
        #endregion
        #region SurfacefatigueStrengthG
        /// <summary>
        /// Journal surface fatigue strength, written by UpdateSurfaceFatigueStrength(false) under
        /// the same rule: a negative result is not stored.
        /// </summary>
        [ParameterDescription(DisplayName = "Surface fatigue strength (Journal)",
            DisplayNameForVerit = "     Surface fatigue strength (Journal)", Symbol = "σ<sub>fSurG</sub>", IsReadOnly = true, StringFormat = "{0:F1}")]
        public ForcePerUnitArea SigmafsurG
        {
            get
            {
                return Model.Material.SigmafsurG;
            }
            set
            {
                if (Model.Material.SigmafsurG != value)
                {
                    Model.Material.SigmafsurG = value;
                    OnPropertyChanged(()=> SigmafsurG, valueChanged: true);
                }
            }
        }
        #endregion
        #region SigmaBCrankpin
        /// <summary>
        /// For a SolidForged crankshaft, a change is copied to the journal. For example, with the
        /// crankpin set to 800 and the journal at 700, the journal setter stores 800 and runs its
        /// own subsurface recalculation. The crankpin setter then runs it once more, so the
        /// subsurface calculation runs at least twice for one edit.
        /// </summary>
        [ParameterDescription(DisplayName = "Crankpin Minimum tensile strength",
    DisplayNameForVerit = "77. Crankpin Minimum tensile strength", Symbol = "σ<sub>B</sub>", StringFormat = "{0:F1}")]
        [RequiredAndLargerThanZero]
        public ForcePerUnitArea SigmaBCrankpin
        {
            get
            {
                return Model.Material.SigmaBCrankpin;
            }
            set
            {
                if (Model.Material.SigmaBCrankpin != value)
                {
                    Model.Material.SigmaBCrankpin = value;
                    OnPropertyChanged(()=> SigmaBCrankpin, valueChanged: true);
                    UpdateSigmaJournal();
                    UpdateSubsurfaceFatigueStrength();
                }
            }
        }
        #endregion
        #region SigmaBJournal
        /// <summary>
        /// Editable directly. For SolidForged crankshafts, however, UpdateSigmaJournal overwrites
        /// it with the crankpin value each time the crankpin tensile or yield strength changes.
        /// </summary>
        [ParameterDescription(DisplayName = "Journal Minimum tensile strength",
     DisplayNameForVerit = "77. Journal Minimum tensile strength", Symbol = "σ<sub>B</sub>", StringFormat = "{0:F1}")]
        [RequiredAndLargerThanZero]
        public ForcePerUnitArea SigmaBJournal
        {
            get
            {
                return Model.Material.SigmaBJournal;
            }
            set
            {
                if (Model.Material.SigmaBJournal != value)
                {
                    Model.Material.SigmaBJournal = value;
                    OnPropertyChanged(()=> SigmaBJournal, valueChanged: true);
                    UpdateSubsurfaceFatigueStrength();
                }
            }
        }
        #endregion
        #region SigmaYWeb
        /// <summary>
        /// Stored with a change notification only. No surface, SCF or subsurface recalculation runs
        /// from this view model when it changes.
        /// </summary>
        [ParameterDescription(DisplayName = "Crank Web Minimum yield strength",
   DisplayNameForVerit = "78. Crank Web Minimum yield strength", Symbol = "σ<sub>Y</sub>", StringFormat = "{0:F1}")]
        [RequiredAndLargerThanZero]
        public ForcePerUnitArea SigmaYWeb
        {
            get
            {
                return Model.Material.SigmaYWeb;
            }
            set
            {
                if (Model.Material.SigmaYWeb != value)
                {
                    Model.Material.SigmaYWeb = value;
                    OnPropertyChanged(()=> SigmaYWeb, valueChanged: true);
                }
            }
        }
        #endregion
        #region YoungsModulus
        /// <summary>
        /// Like SigmaYWeb, the modulus is stored and announced without triggering any recalculation
        /// here.
        /// </summary>
        [ParameterDescription(DisplayName = "Crank web Young's modulus",
       DisplayNameForVerit = "82. Crank web Young's modulus", Symbol = "E<sub>m</sub>", StringFormat = "{0:F1}")]
        [RequiredAndLargerThanZero]
        public ForcePerUnitArea YoungsModulus
        {
            get
            {
                return Model.Material.YoungsModulus;
            }
            set
            {
                if (Model.Material.YoungsModulus != value)
                {
                    Model.Material.YoungsModulus = value;
                    OnPropertyChanged(()=> YoungsModulus, valueChanged: true);
                }
            }
        }
        #endregion
        #region SigmaYCrankpin
        /// <summary>
        /// Order matters: the SolidForged copy to the journal comes first, because that copy runs
        /// the journal's own surface and subsurface updates. The crankpin surface strength and a
        /// final subsurface recalculation follow.
        /// </summary>
        [ParameterDescription(DisplayName = "Crankpin Minimum yield strength",
    DisplayNameForVerit = "78. Crankpin Minimum yield strength", Symbol = "σ<sub>Y</sub>", StringFormat = "{0:F1}")]
        [RequiredAndLargerThanZero]
        public ForcePerUnitArea SigmaYCrankpin
        {
            get
            {
                return Model.Material.SigmaYCrankpin;
            }
            set
            {
                if (Model.Material.SigmaYCrankpin != value)
                {
                    Model.Material.SigmaYCrankpin = value;
                    OnPropertyChanged(()=> SigmaYCrankpin, valueChanged: true);
                    UpdateSigmaJournal();
                    UpdateSurfaceFatigueStrength(true);
                    UpdateSubsurfaceFatigueStrength();
                }
            }
        }
        #endregion
        #region SigmaYJournal
        /// <summary>
        /// A changed journal yield strength refreshes only the journal-side surface strength, then
        /// the subsurface strengths.
        /// </summary>
        [ParameterDescription(DisplayName = "Journal Minimum yield strength",
       DisplayNameForVerit = "78. Journal Minimum yield strength", Symbol = "σ<sub>Y</sub>", StringFormat = "{0:F1}")]
        [RequiredAndLargerThanZero]
        public ForcePerUnitArea SigmaYJournal
        {
            get
            {
                return Model.Material.SigmaYJournal;
            }
            set
            {
                if (Model.Material.SigmaYJournal != value)
                {
                    Model.Material.SigmaYJournal = value;
                    OnPropertyChanged(()=> SigmaYJournal, valueChanged: true);
                    UpdateSurfaceFatigueStrength(false);
                    UpdateSubsurfaceFatigueStrength();
                }
            }
        }
        #endregion
        #region SurfaceHardening
        /// <summary>
        /// Hardening method: the input that affects the most other values. Its setter drives the
        /// largest cascade in this class.
        /// </summary>
        [ParameterDescription(DisplayName = "Specify surface treated method", DisplayNameForVerit = "83. Specify surface treated method")]
        public SurfaceHardening SurfaceHardening
        {
            get
            {
                return Model.Material.SurfaceHardening;
            }
            set
            {
                if (Model.Material.SurfaceHardening != value)
                {
                    Model.Material.SurfaceHardening = value;
                    OnPropertyChanged(()=> SurfaceHardening, valueChanged: true);

                    // The hardening method decides which inputs and outputs apply. The properties
                    // listed below are therefore re-announced with the change flag, whether or not
                    // their own values differ.
                    OnPropertyChanged(()=> OilHoleTransitionZone, true);
                    OnPropertyChanged(()=> HVH, true);
                    OnPropertyChanged(()=> HVG, true);

                    // The depth values themselves are not modified here; only their change
                    // notifications are raised.
                    OnPropertyChanged(()=> TbH, true);
                    OnPropertyChanged(()=> TbG, true);
                    OnPropertyChanged(()=> TtH, true);
                    OnPropertyChanged(()=> TtG, true);

                    // The depth visibilities come from Model.Material, which this view model
                    // cannot watch, so each one is raised by hand.
                    OnPropertyChanged(()=> IsTbG, true);
                    OnPropertyChanged(()=> IsTbH, true);
                    OnPropertyChanged(()=> IsTtG, true);
                    OnPropertyChanged(()=> IsTtH, true);

                    OnPropertyChanged(()=> IsTNOH, true);
                    OnPropertyChanged(()=> IsTNH, true);
                    OnPropertyChanged(()=> IsTNG, true);
                    OnPropertyChanged(()=> IsTNOG, true);

                    // Position and part keep their values; they are re-announced because the
                    // fields offered for them can depend on the hardening method.
                    OnPropertyChanged(()=> SurfaceTreatedPosition, true);
                    OnPropertyChanged(()=> SurfaceTreatedPart, true);

                    // IsOilHoleTransitionZone changes with hardening, because it requires
                    // NitridingGas as well as the BearingSurface position.
                    OnPropertyChanged(()=> IsSubsurfaceFatigueRelevant, true);
                    OnPropertyChanged(()=> IsOilHoleTransitionZone, true);

                    OnPropertyChanged(()=> IsHVCrankPin, true);
                    OnPropertyChanged(()=> IsHVJournal, true);

                    // Both hide flags and the manual-input visibility are computed from
                    // SurfaceHardening, so they must be raised whenever it changes.
                    OnPropertyChanged(()=> HideSurfaceFatigueStrengthFieldCrankPin, true);
                    OnPropertyChanged(()=> HideSurfaceFatigueStrengthFieldJournal, true);
                    OnPropertyChanged(()=> IsFatigueStrengthShouldBeManualInput, true);

                    // This is the only setter that raises ShowSubsurfaceFatigueStrengthReduction.
                    OnPropertyChanged(()=> ShowSubsurfaceFatigueStrengthReduction, true);

                    // The project has its own computed properties over the same material. They are
                    // raised on Model too, so that views bound to the project rather than to this
                    // view model re-read them.
                    Model.NotifyPropertyChanged(()=> Model.IsInductionOrNitrideTreated);

                    // These twelve location visibilities are forwarded from the project. They have
                    // no notification of their own, so each is raised here as well as in the
                    // position and part setters.
                    OnPropertyChanged(()=> IsCrankpinFillet, true);
                    OnPropertyChanged(()=> IsCrankpinFillet_MELVENIX, true);
                    OnPropertyChanged(()=> IsCrankpinFillet_IACS, true);
                    OnPropertyChanged(()=> IsJournalFillet, true);
                    OnPropertyChanged(()=> IsJournalFillet_MELVENIX, true);
                    OnPropertyChanged(()=> IsJournalFillet_IACS, true);
                    OnPropertyChanged(()=> IsCrankPinBearingSurface, true);
                    OnPropertyChanged(()=> IsCrankPinBearingSurface_MELVENIX, true);
                    OnPropertyChanged(()=> IsCrankPinBearingSurface_IACS, true);
                    OnPropertyChanged(()=> IsJournalBearingSurface, true);
                    OnPropertyChanged(()=> IsJournalBearingSurface_MELVENIX, true);
                    OnPropertyChanged(()=> IsJournalBearingSurface_IACS, true);

                    // The same twelve visibilities plus JournalColumnNumber, raised this time on
                    // the project. The block appears unchanged in the position and part setters.
                    Model.NotifyPropertyChanged(()=> Model.IsCrankPinBearingSurface);
                    Model.NotifyPropertyChanged(()=> Model.IsCrankPinBearingSurface_MELVENIX);
                    Model.NotifyPropertyChanged(()=> Model.IsCrankPinBearingSurface_IACS);
                    Model.NotifyPropertyChanged(()=> Model.IsCrankpinFillet);
                    Model.NotifyPropertyChanged(()=> Model.IsCrankpinFillet_MELVENIX);
                    Model.NotifyPropertyChanged(()=> Model.IsCrankpinFillet_IACS);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalFillet);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalFillet_MELVENIX);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalFillet_IACS);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalBearingSurface);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalBearingSurface_MELVENIX);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalBearingSurface_IACS);
                    Model.NotifyPropertyChanged(()=> Model.JournalColumnNumber);

                    // The twelve SubScf visibilities of the project, again raised on the project
                    // itself.
                    Model.NotifyPropertyChanged(()=> Model.IsCrankPinBearingSurfaceSubScf);
                    Model.NotifyPropertyChanged(()=> Model.IsCrankPinBearingSurfaceSubScf_MELVENIX);
                    Model.NotifyPropertyChanged(()=> Model.IsCrankPinBearingSurfaceSubScf_IACS);
                    Model.NotifyPropertyChanged(()=> Model.IsCrankpinFilletSubScf);
                    Model.NotifyPropertyChanged(()=> Model.IsCrankpinFilletSubScf_MELVENIX);
                    Model.NotifyPropertyChanged(()=> Model.IsCrankpinFilletSubScf_IACS);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalFilletSubScf);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalFilletSubScf_MELVENIX);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalFilletSubScf_IACS);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalBearingSurfaceSubScf);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalBearingSurfaceSubScf_MELVENIX);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalBearingSurfaceSubScf_IACS);

                    // Recalculation comes last, after all notifications: both surface strengths,
                    // then the project's SCF through UpdateSCF, then the subsurface strengths.
                    // This keeps the CalculationResult built after the SCF refresh.
                    this.UpdateSurfaceFatigueStrength(isCrankPin: true);
                    this.UpdateSurfaceFatigueStrength(isCrankPin: false);
                    Model.UpdateSCF();
                    UpdateSubsurfaceFatigueStrength();
                }
            }
        }
        #endregion
        #region SurfaceTreatedPosition
        /// <summary>
        /// Changing the position only re-raises notifications. Unlike SurfaceHardening, it runs no
        /// surface, SCF or subsurface recalculation.
        /// </summary>
        [ParameterDescription(DisplayName = "Specify surface treated position(s)",
            DisplayNameForVerit = "     Specify surface treated position(s)")]
        public SurfaceTreatedPosition SurfaceTreatedPosition
        {
            get
            {
                return Model.Material.SurfaceTreatedPosition;
            }
            set
            {
                if (Model.Material.SurfaceTreatedPosition != value)
                {
                    Model.Material.SurfaceTreatedPosition = value;
                    OnPropertyChanged(()=> SurfaceTreatedPosition, valueChanged: true);

                    OnPropertyChanged(()=> IsTbG, true);
                    OnPropertyChanged(()=> IsTbH, true);
                    OnPropertyChanged(()=> IsTtG, true);
                    OnPropertyChanged(()=> IsTtH, true);

                    OnPropertyChanged(()=> IsTNOH, true);
                    OnPropertyChanged(()=> IsTNH, true);
                    OnPropertyChanged(()=> IsTNG, true);
                    OnPropertyChanged(()=> IsTNOG, true);
                    // IsOilHoleTransitionZone depends on the position as well as the hardening, so
                    // it is raised here too.
                    OnPropertyChanged(()=> IsOilHoleTransitionZone, true);

                    OnPropertyChanged(()=> IsHVCrankPin, true);
                    OnPropertyChanged(()=> IsHVJournal, true);

                    OnPropertyChanged(()=> IsCrankpinFillet, true);
                    OnPropertyChanged(()=> IsCrankpinFillet_MELVENIX, true);
                    OnPropertyChanged(()=> IsCrankpinFillet_IACS, true);
                    OnPropertyChanged(()=> IsJournalFillet, true);
                    OnPropertyChanged(()=> IsJournalFillet_MELVENIX, true);
                    OnPropertyChanged(()=> IsJournalFillet_IACS, true);
                    OnPropertyChanged(()=> IsCrankPinBearingSurface, true);
                    OnPropertyChanged(()=> IsCrankPinBearingSurface_MELVENIX, true);
                    OnPropertyChanged(()=> IsCrankPinBearingSurface_IACS, true);
                    OnPropertyChanged(()=> IsJournalBearingSurface, true);
                    OnPropertyChanged(()=> IsJournalBearingSurface_MELVENIX, true);
                    OnPropertyChanged(()=> IsJournalBearingSurface_IACS, true);

                    Model.NotifyPropertyChanged(()=> Model.IsCrankPinBearingSurface);
                    Model.NotifyPropertyChanged(()=> Model.IsCrankPinBearingSurface_MELVENIX);
                    Model.NotifyPropertyChanged(()=> Model.IsCrankPinBearingSurface_IACS);
                    Model.NotifyPropertyChanged(()=> Model.IsCrankpinFillet);
                    Model.NotifyPropertyChanged(()=> Model.IsCrankpinFillet_MELVENIX);
                    Model.NotifyPropertyChanged(()=> Model.IsCrankpinFillet_IACS);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalFillet);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalFillet_MELVENIX);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalFillet_IACS);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalBearingSurface);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalBearingSurface_MELVENIX);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalBearingSurface_IACS);
                    Model.NotifyPropertyChanged(()=> Model.JournalColumnNumber);

                    Model.NotifyPropertyChanged(()=> Model.IsCrankPinBearingSurfaceSubScf);
                    Model.NotifyPropertyChanged(()=> Model.IsCrankPinBearingSurfaceSubScf_MELVENIX);
                    Model.NotifyPropertyChanged(()=> Model.IsCrankPinBearingSurfaceSubScf_IACS);
                    Model.NotifyPropertyChanged(()=> Model.IsCrankpinFilletSubScf);
                    Model.NotifyPropertyChanged(()=> Model.IsCrankpinFilletSubScf_MELVENIX);
                    Model.NotifyPropertyChanged(()=> Model.IsCrankpinFilletSubScf_IACS);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalFilletSubScf);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalFilletSubScf_MELVENIX);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalFilletSubScf_IACS);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalBearingSurfaceSubScf);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalBearingSurfaceSubScf_MELVENIX);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalBearingSurfaceSubScf_IACS);
                }
            }
        }
        #endregion
        /// <summary>
        /// The internal setter leaves only code in this assembly, such as the constructor's event
        /// handler, able to change the flag. It notifies only when the value actually flips.
        /// </summary>
        public bool IsMELVENIXSelected
        {
            get
            {
                return _isMELVENIXSelected;
            }
            internal set
            {
                if (_isMELVENIXSelected != value)
                {
                    _isMELVENIXSelected = value;
                    OnPropertyChanged(()=> IsMELVENIXSelected, true);
                }

            }
        }
        /// <summary>
        /// Same pattern as IsMELVENIXSelected: seeded in the constructor and updated by the
        /// CalculationStandardChanged handler.
        /// </summary>
        public bool IsIACSSelected
        {
            get
            {
                return _isIACSSelected;
            }
            internal set
            {
                if (_isIACSSelected != value)
                {
                    _isIACSSelected = value;
                    OnPropertyChanged(()=> IsIACSSelected, true);
                }
            }
        }
        /// <summary>
        /// Read-only pass-throughs to the project. They raise nothing themselves, so the hardening,
        /// position and part setters raise them explicitly whenever an input they depend on
        /// changes.
        /// </summary>
        public Visibility ShowSubsurfaceFatigueStrengthReduction
        {
            get { return Model.ShowSubsurfaceFatigueStrengthReduction; }
        }

        public Visibility IsCrankpinFillet
        {
            get { return Model.IsCrankpinFillet; }
        }

        public Visibility IsCrankpinFillet_MELVENIX
        {
            get { return Model.IsCrankpinFillet_MELVENIX; }
        }

        public Visibility IsCrankpinFillet_IACS
        {
            get { return Model.IsCrankpinFillet_IACS; }
        }

        public Visibility IsJournalFillet
        {
            get { return Model.IsJournalFillet; }
        }

        public Visibility IsJournalFillet_MELVENIX
        {
            get { return Model.IsJournalFillet_MELVENIX; }
        }

        public Visibility IsJournalFillet_IACS
        {
            get { return Model.IsJournalFillet_IACS; }
        }

        public Visibility IsCrankPinBearingSurface
        {
            get { return Model.IsCrankPinBearingSurface; }
        }

        public Visibility IsCrankPinBearingSurface_MELVENIX
        {
            get { return Model.IsCrankPinBearingSurface_MELVENIX; }
        }

        public Visibility IsCrankPinBearingSurface_IACS
        {
            get { return Model.IsCrankPinBearingSurface_IACS; }
        }



        public Visibility IsJournalBearingSurface
        {
            get { return Model.IsJournalBearingSurface; }
        }

        public Visibility IsJournalBearingSurface_MELVENIX
        {
            get { return Model.IsJournalBearingSurface_MELVENIX; }
        }

        public Visibility IsJournalBearingSurface_IACS
        {
            get { return Model.IsJournalBearingSurface_IACS; }
        }




        #region SurfaceTreatedPart
        /// <summary>
        /// The treated part selects crankpin, journal or other locations, and changing it
        /// re-announces every location-dependent property. Like position, it triggers no
        /// recalculation.
        /// </summary>
        [ParameterDescription(DisplayName = "Specify surface treated part(s)",
            DisplayNameForVerit = "     Specify surface treated part(s)")]
        public SurfaceTreatedPart SurfaceTreatedPart
        {
            get
            {
                return Model.Material.SurfaceTreatedPart;
            }
            set
            {
                if (Model.Material.SurfaceTreatedPart != value)
                {
                    Model.Material.SurfaceTreatedPart = value;
                    OnPropertyChanged(()=> SurfaceTreatedPart, valueChanged: true);

                    OnPropertyChanged(()=> IsTbG, true);
                    OnPropertyChanged(()=> IsTbH, true);
                    OnPropertyChanged(()=> IsTtG, true);
                    OnPropertyChanged(()=> IsTtH, true);

                    OnPropertyChanged(()=> IsTNOH, true);
                    OnPropertyChanged(()=> IsTNH, true);
                    OnPropertyChanged(()=> IsTNG, true);
                    OnPropertyChanged(()=> IsTNOG, true);
                    // JournalColumnNumber depends only on the part, so this is the only setter
                    // that raises the view model's own JournalColumnNumber notification.
                    OnPropertyChanged(()=> JournalColumnNumber, true);

                    OnPropertyChanged(()=> IsOilHoleTransitionZone, true);

                    OnPropertyChanged(()=> IsHVCrankPin, true);
                    OnPropertyChanged(()=> IsHVJournal, true);

                    OnPropertyChanged(()=> IsCrankpinFillet, true);
                    OnPropertyChanged(()=> IsCrankpinFillet_MELVENIX, true);
                    OnPropertyChanged(()=> IsCrankpinFillet_IACS, true);
                    OnPropertyChanged(()=> IsJournalFillet, true);
                    OnPropertyChanged(()=> IsJournalFillet_MELVENIX, true);
                    OnPropertyChanged(()=> IsJournalFillet_IACS, true);
                    OnPropertyChanged(()=> IsCrankPinBearingSurface, true);
                    OnPropertyChanged(()=> IsCrankPinBearingSurface_MELVENIX, true);
                    OnPropertyChanged(()=> IsCrankPinBearingSurface_IACS, true);
                    OnPropertyChanged(()=> IsJournalBearingSurface, true);
                    OnPropertyChanged(()=> IsJournalBearingSurface_MELVENIX, true);
                    OnPropertyChanged(()=> IsJournalBearingSurface_IACS, true);

                    // The hide flags compare against Journal and Crankpin, so a part change can
                    // switch either surface fatigue field.
                    OnPropertyChanged(()=> HideSurfaceFatigueStrengthFieldCrankPin, true);
                    OnPropertyChanged(()=> HideSurfaceFatigueStrengthFieldJournal, true);

                    Model.NotifyPropertyChanged(()=> Model.IsCrankPinBearingSurface);
                    Model.NotifyPropertyChanged(()=> Model.IsCrankPinBearingSurface_MELVENIX);
                    Model.NotifyPropertyChanged(()=> Model.IsCrankPinBearingSurface_IACS);
                    Model.NotifyPropertyChanged(()=> Model.IsCrankpinFillet);
                    Model.NotifyPropertyChanged(()=> Model.IsCrankpinFillet_MELVENIX);
                    Model.NotifyPropertyChanged(()=> Model.IsCrankpinFillet_IACS);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalFillet);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalFillet_MELVENIX);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalFillet_IACS);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalBearingSurface);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalBearingSurface_MELVENIX);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalBearingSurface_IACS);
                    Model.NotifyPropertyChanged(()=> Model.JournalColumnNumber);

                    Model.NotifyPropertyChanged(()=> Model.IsCrankPinBearingSurfaceSubScf);
                    Model.NotifyPropertyChanged(()=> Model.IsCrankPinBearingSurfaceSubScf_MELVENIX);
                    Model.NotifyPropertyChanged(()=> Model.IsCrankPinBearingSurfaceSubScf_IACS);
                    Model.NotifyPropertyChanged(()=> Model.IsCrankpinFilletSubScf);
                    Model.NotifyPropertyChanged(()=> Model.IsCrankpinFilletSubScf_MELVENIX);
                    Model.NotifyPropertyChanged(()=> Model.IsCrankpinFilletSubScf_IACS);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalFilletSubScf);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalFilletSubScf_MELVENIX);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalFilletSubScf_IACS);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalBearingSurfaceSubScf);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalBearingSurfaceSubScf_MELVENIX);
                    Model.NotifyPropertyChanged(()=> Model.IsJournalBearingSurfaceSubScf_IACS);

                }
            }
        }
        #endregion
        #region OilHoleTransitionZone
        /// <summary>
        /// A new transition-zone choice refreshes the surface strengths on both sides, crankpin
        /// first and then journal.
        /// </summary>
        [ParameterDescription(DisplayName = "Specify the distance from the end of the hardened zone to the fillet",
     DisplayNameForVerit = "     Specify the distance from the end of the hardened zone to the fillet")]
        public OilHoleTransitionZone OilHoleTransitionZone
        {
            get
            {
                return Model.Material.OilHoleTransitionZone;
            }
            set
            {
                if (Model.Material.OilHoleTransitionZone != value)
                {
                    Model.Material.OilHoleTransitionZone = value;
                    OnPropertyChanged(()=> OilHoleTransitionZone, valueChanged: true);

                    UpdateSurfaceFatigueStrength(isCrankPin: true);
                    UpdateSurfaceFatigueStrength(isCrankPin: false);
                }
            }
        }
        #endregion
        /// <summary>
        /// Both hardness-visibility flags pass through to the material. The hardening, position and
        /// part setters raise them.
        /// </summary>
        public bool IsHVCrankPin
        {
            get { return Model.Material.IsHVCrankPin; }
        }
        public bool IsHVJournal
        {
            get { return Model.Material.IsHVJournal; }
        }
        #region CmnProcessHVH
        /// <summary>
        /// Crankpin surface hardness in HV. The attribute's Description is the help text shown for
        /// this input.
        /// </summary>
        [ParameterDescription(DisplayName = "Surface hardness, crankpin",
           DisplayNameForVerit = "84. Surface hardness, crankpin", Unit = "HV",
          Description = "For 'Nitriding' treatment, the empirical formula to calculate the surface fatigue strength is valid for surface hardness of 600HV or greater.\r\nThus for surface hardness less than 600HV, user need to self-specify the surface fatigue strength in 'Optional input page'!",
            StringFormat = "{0:F2}")]
        [RequiredAndLargerThanZero]
        public double HVH
        {
            get
            {
                return Model.Material.HVH;
            }
            set
            {
                if (Model.Material.HVH != value)
                {
                    Model.Material.HVH = value;
                    OnPropertyChanged(()=> HVH, valueChanged: true);

                    // Only the crankpin side is recomputed. The calculation receives both
                    // hardnesses, and the isCrankPin flag picks which side it computes.
                    this.UpdateSurfaceFatigueStrength(isCrankPin: true);
                }
            }
        }
        #endregion
        #region CmnProcessHVG
        [ParameterDescription(DisplayName = "Surface hardness, journal",
    DisplayNameForVerit = "85. Surface hardness, journal", Unit = "HV",
Description = "For 'Nitriding' treatment, the empirical formula to calculate the surface fatigue strength is valid for surface hardness of 600HV or greater.\r\nThus for surface hardness less than 600HV, user need to self-specify the surface fatigue strength in 'Optional input page'!",
            StringFormat = "{0:F2}")]
        [RequiredAndLargerThanZero]
        public double HVG
        {
            get
            {
                return Model.Material.HVG;
            }
            set
            {
                if (Model.Material.HVG != value)
                {
                    Model.Material.HVG = value;
                    OnPropertyChanged(()=> HVG, valueChanged: true);

                    // Only the journal side is recomputed; HVH is still passed, but the flag
                    // selects the journal.
                    this.UpdateSurfaceFatigueStrength(isCrankPin: false);
                }
            }
        }
        #endregion
        #region SolidForgedRef
        /// <summary>
        /// Free-text reference fields with a change notification only; none of them feeds a
        /// recalculation here.
        /// </summary>
        [ParameterDescription(DisplayName = "   ")]
        public string SolidForgedRef
        {
            get
            {
                return Model.Material.SolidForgedRef;
            }
            set
            {
                if (Model.Material.SolidForgedRef != value)
                {
                    Model.Material.SolidForgedRef = value;
                    OnPropertyChanged(()=> SolidForgedRef, valueChanged: true);
                }
            }
        }


        #endregion
        #region SemiJournalRef
        [ParameterDescription(DisplayName = "Journal")]
        public string SemiJournalRef
        {
            get
            {
                return Model.Material.SemiJournalRef;
            }
            set
            {
                if (Model.Material.SemiJournalRef != value)
                {
                    Model.Material.SemiJournalRef = value;
                    OnPropertyChanged(()=> SemiJournalRef, valueChanged: true);
                }
            }
        }
        #endregion
        #region SemiCrankpinWebRef
        [ParameterDescription(DisplayName = "Crankpin/Web")]
        public string SemiCrankpinWebRef
        {
            get
            {
                return Model.Material.SemiCrankpinWebRef;
            }
            set
            {
                if (Model.Material.SemiCrankpinWebRef != value)
                {
                    Model.Material.SemiCrankpinWebRef = value;
                    OnPropertyChanged(()=> SemiCrankpinWebRef, valueChanged: true);
                }
            }
        }
        #endregion
        #region HeatTreatment
        [ParameterDescription(DisplayName = "Heat treatment")]
        public string HeatTreatment
        {
            get
            {
                return Model.Material.HeatTreatment;
            }
            set
            {
                if (Model.Material.HeatTreatment != value)
                {
                    Model.Material.HeatTreatment = value;
                    OnPropertyChanged(()=> HeatTreatment, valueChanged: true);
                }
            }
        }
        #endregion

        #region SubsurfaceStrengthReductionResidualStress
        /// <summary>
        /// Percentage reduction applied to the subsurface strengths. A change reruns the subsurface
        /// calculation; the surface strengths are left as they are.
        /// </summary>
        [ParameterDescription(DisplayName = "Reduce subsurface fatigue strength due to tensile residual stress",
          DisplayNameForVerit = "     Reduce subsurface fatigue strength due to tensile residual stress", Symbol = "", Unit = "%",
          Description = "For considering subsurface fatigue, below the hard layer, the disadvantage of tensile residual stresses \r\nshall be considered by subtracting 20% from the values determined by empirical formulas.\r\nThis 20% is based on the mean stress influence of alloyed quenched and tempered steel having a residual tensile stress of 300 MPa.\r\nWhen the residual stresses are known to be lower, also smaller value of subtraction shall be used. \r\nFor low- strength steels the percentage chosen should be higher",
            StringFormat = "{0:F1}")]
        public double SubsurfaceStrengthReductionResidualStress
        {
            get
            {
                return Model.Material.SubsurfaceStrengthReductionResidualStress;
            }
            set
            {
                if (Model.Material.SubsurfaceStrengthReductionResidualStress != value)
                {
                    Model.Material.SubsurfaceStrengthReductionResidualStress = value;
                    OnPropertyChanged(()=> SubsurfaceStrengthReductionResidualStress, valueChanged: true);
                    this.UpdateSubsurfaceFatigueStrength();
                }
            }
        }
        #endregion
        #region SubsurfaceStrengthReductionHardnessDrop
        /// <summary>
        /// Second reduction percentage. Like the residual-stress one, it only reruns the subsurface
        /// strengths.
        /// </summary>
        [ParameterDescription(DisplayName = "Reduce subsurface fatigue strength due to hardness drop",
           DisplayNameForVerit = "     Reduce subsurface fatigue strength due to hardness drop", Symbol = "", Unit = "%",
           Description = "Reduce the fatigue strength by specified percentage. \r\nHardness drop at the transition to the core can be a weak point \r\nas local strength may be reduced and tensile residual stresses may occur",
            StringFormat = "{0:F1}")]
        public double SubsurfaceStrengthReductionHardnessDrop
        {
            get
            {
                return Model.Material.SubsurfaceStrengthReductionHardnessDrop;
            }
            set
            {
                if (Model.Material.SubsurfaceStrengthReductionHardnessDrop != value)
                {
                    Model.Material.SubsurfaceStrengthReductionHardnessDrop = value;
                    OnPropertyChanged(()=> SubsurfaceStrengthReductionHardnessDrop, valueChanged: true);
                    this.UpdateSubsurfaceFatigueStrength();
                }
            }
        }
        #endregion
        #region WithHardnessDrop
        /// <summary>
        /// Toggle read by the subsurface calculation. Flipping it rebuilds the subsurface strengths
        /// from a new CalculationResult.
        /// </summary>
        [ParameterDescription(DisplayName = "With hardness drop",
     DisplayNameForVerit = "     With hardness drop", BooleanDisplayName = " ")]
        public bool WithHardnessDrop
        {
            get
            {
                return Model.Material.WithHardnessDrop;
            }
            set
            {
                if (Model.Material.WithHardnessDrop != value)
                {
                    Model.Material.WithHardnessDrop = value;
                    OnPropertyChanged(()=> WithHardnessDrop, valueChanged: true);
                    this.UpdateSubsurfaceFatigueStrength();
                }
            }
        }
        #endregion


        /// <summary>
        /// True only for the pair NitridingGas with BearingSurface. For example, InductionHardening
        /// at BearingSurface, or NitridingGas at any other position, gives false.
        /// </summary>
        public bool IsOilHoleTransitionZone
        {
            get
            {
                return Model.Material.SurfaceHardening == SurfaceHardening.NitridingGas && Model.Material.SurfaceTreatedPosition == SurfaceTreatedPosition.BearingSurface;
            }
        }
        /// <summary>
        /// Collapsed whenever the hardening is neither NitridingGas nor InductionHardening. For
        /// those two methods it is collapsed only when the part is Journal. For example,
        /// InductionHardening with Crankpin stays Visible, and NitridingGas with Journal collapses.
        /// </summary>
        public Visibility HideSurfaceFatigueStrengthFieldCrankPin
        {
            get
            {
                bool hide = Model.Material.SurfaceHardening != SurfaceHardening.NitridingGas && Model.Material.SurfaceHardening != SurfaceHardening.InductionHardening
                    ? true : Model.Material.SurfaceTreatedPart == SurfaceTreatedPart.Journal;
                if (hide)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Mirror of the crankpin rule: for NitridingGas or InductionHardening it collapses only
        /// when the part is Crankpin. For any other hardening method it is always collapsed.
        /// </summary>
        public Visibility HideSurfaceFatigueStrengthFieldJournal
        {
            get
            {
                bool hide = Model.Material.SurfaceHardening != SurfaceHardening.NitridingGas && Model.Material.SurfaceHardening != SurfaceHardening.InductionHardening
                    ? true : Model.Material.SurfaceTreatedPart == SurfaceTreatedPart.Crankpin;
                if (hide)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }
        /// <summary>
        /// Visible for any hardening method other than NoHardening, NitridingGas and
        /// InductionHardening. Those three give Collapsed, and any other value asks for manual
        /// input.
        /// </summary>
        public Visibility IsFatigueStrengthShouldBeManualInput
        {
            get
            {
                bool isManualInput = Model.Material.SurfaceHardening != SurfaceHardening.NoHardening && Model.Material.SurfaceHardening != SurfaceHardening.NitridingGas
                    && Model.Material.SurfaceHardening != SurfaceHardening.InductionHardening;

                return isManualInput ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Gate for UpdateSubsurfaceFatigueStrength: while false, the nine subsurface outputs keep
        /// whatever values they last had.
        /// </summary>
        public bool IsSubsurfaceFatigueRelevant
        {
            get { return Model.Material.IsSubsurfaceFatigueRelevant; }
        }


        /// <summary>
        /// Visibility pass-throughs for the eight depth inputs. They are forwarded unchanged from
        /// Model.Material and raised by hand in the hardening, position and part setters.
        /// </summary>
        public Visibility IsTNOG
        {
            get { return Model.Material.IsTNOG; }
        }

        public Visibility IsTNG
        {
            get { return Model.Material.IsTNG; }
        }

        public Visibility IsTNOH
        {
            get { return Model.Material.IsTNOH; }
        }

        public Visibility IsTNH
        {
            get { return Model.Material.IsTNH; }
        }

        public Visibility IsTbH
        {
            get { return Model.Material.IsTbH; }
        }

        public Visibility IsTbG
        {
            get { return Model.Material.IsTbG; }
        }

        public Visibility IsTtH
        {
            get { return Model.Material.IsTtH; }
        }

        public Visibility IsTtG
        {
            get { return Model.Material.IsTtG; }
        }
        #region private methods
        /// <summary>
        /// Chooses up to four lines of text for the current production method. Each case sets all
        /// four fields, using empty strings for lines it does not use, so no text from the previous
        /// method remains. For example, going from ContinuousGrainFlowForged to FreeFormForged
        /// blanks lines two to four.
        /// </summary>
        private void UpdateProductionMethodInfo()
        {
            switch (Model.Material.ProductionMethod)
            {
                case GALDALOR.NMCP.CrankShaftFatigue.Model.Utility.ProductionMethod.CastSteel:
                    this.productionMethodInfo1 = "K=0.93 for cast steel crankshafts with cold rolling treatment in fillet area according to IACS M53";
                    // The chained assignment sets all three remaining fields to the empty string
                    // in one statement.
                    this.productionMethodInfo2 = this.productionMethodInfo3 = this.productionMethodInfo4 = "";
                    break;
                case GALDALOR.NMCP.CrankShaftFatigue.Model.Utility.ProductionMethod.ContinuousGrainFlowForged:
                    this.productionMethodInfo1 ="Continuous grain flow forged means documented forging that results in a flow of segregations tangential to the main principipal stress direction in the web fillets.";
                    this.productionMethodInfo2 ="It does not apply to oil holes (where Kh=1). For IACS method calculation, K>1 is only applied to fatigue strength in fillet area. For oil bore area, using K=1.0";
                    this.productionMethodInfo3 ="The documentation is to be made on a Crankthrow that is cut in the Crank plane and etched in order to illustrate the grain flow. ";
                    this.productionMethodInfo4 ="It is essential that this is made with fillets in the finished condition. I.e. for recessed fillets, CGF may be difficult to obtain as the recess normally cuts the grain flow.";
                    break;
                case GALDALOR.NMCP.CrankShaftFatigue.Model.Utility.ProductionMethod.FreeFormForged:
                    this.productionMethodInfo1 = "Free form forging means all kinds of forging processes that are neither continuous grain flow nor slab forging.";
                    this.productionMethodInfo2 = this.productionMethodInfo3 = this.productionMethodInfo4 = "";
                    break;
                case GALDALOR.NMCP.CrankShaftFatigue.Model.Utility.ProductionMethod.SlabForged:
                    this.productionMethodInfo1 = "Slab forging means processes where a forged slab is oxycut or machined to form Crankthrows, and then twisted into positions.";
                    this.productionMethodInfo2 = "All similar processes where material from the centre of the slab ends up in the web fillets fall into this category.";
                    this.productionMethodInfo3 = "This does not apply to oil holes provided that they are not a part that origins from the slab centre, i.e. normally Kh=1 for oil holes.";
                    this.productionMethodInfo4 = "";
                    break;
                // The two clean-steel methods (cgf or free form, and slab) share the same
                // explanatory text.
                case GALDALOR.NMCP.CrankShaftFatigue.Model.Utility.ProductionMethod.CleanSteelFreeFormForging:
                case GALDALOR.NMCP.CrankShaftFatigue.Model.Utility.ProductionMethod.CleanSteelSlabForging:
                    this.productionMethodInfo1 = "For steels with a especially high cleanliness the factors Kb=Kt=Kh=1.1 for web fillets and oil holes and apply for both CGF and free form forging.";
                    this.productionMethodInfo2 = "When clean steels are combined with slab forging, Kb=Kt=1.0 for web fillets and Kh=1.1 for oil hoels.";
                    this.productionMethodInfo3 = this.productionMethodInfo4 = "";
                    break;
                case GALDALOR.NMCP.CrankShaftFatigue.Model.Utility.ProductionMethod.SuperCleanForgedSteel:

                    this.productionMethodInfo1 = "For 'super' clean forged steel, factors will be decided on case-by-case basis.";
                    this.productionMethodInfo2 = this.productionMethodInfo3 = this.productionMethodInfo4 = "";
                    break;
                // Any other enum value leaves all four fields as they were. The notifications
                // below still fire, so bound views simply re-read the old text.
                default:
                    break;
            }

            // Raised unconditionally, because the fields above are written directly and skip the
            // setters' change checks.
            OnPropertyChanged(()=> ProductionMethodInfo1);
            OnPropertyChanged(()=> ProductionMethodInfo2);
            OnPropertyChanged(()=> ProductionMethodInfo3);
            OnPropertyChanged(()=> ProductionMethodInfo4);
        }
        /// <summary>
        /// Only for a SolidForged crankshaft: copies the crankpin tensile and yield strengths to
        /// the journal through the journal setters. Those setters run their own surface and
        /// subsurface updates when the value differs, and the explicit notifications then fire
        /// regardless.
        /// </summary>
        private void UpdateSigmaJournal()
        {
            if (Model.Material.Type == CrankShaftType.SolidForged)
            {
                SigmaBJournal = SigmaBCrankpin;
                OnPropertyChanged(()=> SigmaBJournal);
                SigmaYJournal = SigmaYCrankpin;
                OnPropertyChanged(()=> SigmaYJournal);
            }
        }
        /// <summary>
        /// Fills the crankpin or journal surface fatigue strength from the two hardness values and
        /// the hardening method. The calculation's result is read back through the ref parameter.
        /// </summary>
        private void UpdateSurfaceFatigueStrength(bool isCrankPin)
        {
            // Starts at 0. If the calculation leaves the value unchanged, the stored strength
            // becomes 0 N/mm², because only negative results are rejected.
            double fatigue = 0;
            GALDALOR.NMCP.CrankShaftFatigue.Model.Utility.CalculateSurfaceFatigueStrengthForSurfaceTreatedMaterial(isCrankPin, HVH, HVG
                , SurfaceHardening, ref fatigue);
            if (isCrankPin)
            {
                // A negative result is not stored, so the property keeps its previous strength.
                // Zero and positive results are accepted. For example, 1100 becomes 1100 N/mm².
                if (fatigue >= 0)
                {
                    SigmafsurH = fatigue * Units.Force.Newton / Units.Area.MillimeterSquared;
                }
                // Raised even when nothing was stored, so bound views always re-read after a
                // recalculation request.
                OnPropertyChanged(()=> SigmafsurH);
            }
            else
            {
                if (fatigue >= 0)
                {
                    SigmafsurG = fatigue * Units.Force.Newton / Units.Area.MillimeterSquared;
                }
                OnPropertyChanged(()=> SigmafsurG);
            }
        }

        /// <summary>
        /// Rebuilds the nine subsurface strengths from a new CalculationResult over the whole
        /// project, only while subsurface fatigue is relevant. Callers that change SCF inputs
        /// refresh the project's SCF first, because this method reads the project as it stands.
        /// </summary>
        private void UpdateSubsurfaceFatigueStrength()
        {
            if (IsSubsurfaceFatigueRelevant)
            {
                // The manual-input flag is switched off only while the CalculationResult is
                // constructed, then restored. The subsurface values are therefore always taken
                // from a calculation run with the flag false, and the user's setting is kept
                // afterwards.
                var mInput = Model.Material.IsFatigueStrengthManualInput;
                Model.Material.IsFatigueStrengthManualInput = false;
                var cr = new CalculationResult(Model, CalculationContext);
                Model.Material.IsFatigueStrengthManualInput = mInput;

                // Each raw double is taken as N/mm² and wrapped as a ForcePerUnitArea. For
                // example, 420 becomes 420 N/mm². The change-guarded setters store only values
                // that differ.
                this.SubCrankpinFilletStrengthMelvenix = cr.dSigmaFH_Subsurface_MELVENIX * Units.Force.Newton / Units.Area.MillimeterSquared;
                this.SubCrankpinOilholeStrengthMelvenix = cr.dSigmaFOH_Subsurface_MELVENIX * Units.Force.Newton / Units.Area.MillimeterSquared;
                this.SubJournalFilletStrengthMelvenix = cr.dSigmaFG_Subsurface_MELVENIX * Units.Force.Newton / Units.Area.MillimeterSquared;
                this.SubJournalOilholeStrengthMelvenix = cr.dSigmaFOG_Subsurface_MELVENIX * Units.Force.Newton / Units.Area.MillimeterSquared;

                this.SubCrankpinFilletStrengthTorsionMelvenix = cr.dTauFH_Subsurface_MELVENIX * Units.Force.Newton / Units.Area.MillimeterSquared;
                this.SubJournalFilletStrengthTorsionMelvenix = cr.dTauFG_Subsurface_MELVENIX * Units.Force.Newton / Units.Area.MillimeterSquared;

                // The IACS outputs are read from the result's fields whose names end in _CIMAC.
                this.SubCrankpinFilletStrengthIacs = cr.dSigmaDWH_Subsurface_CIMAC * Units.Force.Newton / Units.Area.MillimeterSquared;
                this.SubCrankpinOilholeStrengthIacs = cr.dSigmaDWOH_Subsurface_CIMAC * Units.Force.Newton / Units.Area.MillimeterSquared;
                this.SubJournalFilletStrengthIacs = cr.dSigmaDWG_Subsurface_CIMAC * Units.Force.Newton / Units.Area.MillimeterSquared;

                // All nine are raised again without the change flag, because the setters above
                // stay silent when a recomputed value equals the old one.
                OnPropertyChanged(()=> SubCrankpinFilletStrengthMelvenix);
                OnPropertyChanged(()=> SubCrankpinOilholeStrengthMelvenix);
                OnPropertyChanged(()=> SubJournalFilletStrengthMelvenix);
                OnPropertyChanged(()=> SubJournalOilholeStrengthMelvenix);

                OnPropertyChanged(()=> SubCrankpinFilletStrengthTorsionMelvenix);
                OnPropertyChanged(()=> SubJournalFilletStrengthTorsionMelvenix);

                OnPropertyChanged(()=> SubCrankpinFilletStrengthIacs);
                OnPropertyChanged(()=> SubCrankpinOilholeStrengthIacs);
                OnPropertyChanged(()=> SubJournalFilletStrengthIacs);
            }
        }
        private void UpdateCalculationStandards()
        {
            OnPropertyChanged(()=> IsMELVENIXSelected);
            OnPropertyChanged(()=> IsIACSSelected);
        }
        #endregion

        #region help
        /// <summary>
        /// The "?" command opens a help dialog whose view model is flagged to show the oil hole
        /// transition zone image. Its first use of ModalDialogs creates and registers the dialog
        /// service.
        /// </summary>
        [CommandDescription("?")]
        public void HelpOilHoleTransitionZone()
        {
            var vm = new HelpViewModel(this.Model, CalculationContext);
            vm.ShowOilHoleTransitionZoneImage = true;
            // The dialog comes from the shared service, so it is owned by the window that was in
            // the foreground when the service was first created.
            var win = ModalDialogs.CreateModalDialog(vm);
            // Utility.SetModalDialog receives the dialog and its descriptive text before the
            // dialog is shown with ShowDialog.
            Utility.SetModalDialog(win, "Surface fatigue near the end of the hardened zone");
            win.ShowDialog();
        }
        #endregion
    }
}
