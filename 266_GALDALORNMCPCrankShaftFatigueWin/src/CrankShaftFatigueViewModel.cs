/*
 * Runs the main window of a crankshaft fatigue calculation for a single Model.Project. The active
 * load method is chosen by the string Model.CurrentMethodName ("Load", "Import", "Harmonics",
 * "Manual input" or "ImportFromTVC"). Command methods open modal dialogs that edit the live model.
 * Each dialog command clones the model first and puts the clone back on cancel, then recomputes or
 * re-notifies. ReCalculateLoadData turns engine data and the chosen cylinder pressure into force,
 * torque and stress arrays stored on LoadProject. The tables and charts rebuild those results from
 * scratch on every read, so raising PropertyChanged for a display property is what makes it
 * recompute. Two 21-slot bool arrays track, for cranks 1 to 20, which cranks exist and which ones
 * the torque chart plots.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GALDALOR.BRIX.Explorer;
using GALDALOR.BRIX.Explorer.ModalDialogs;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.CrankShaftFatigue.Model;
using static GALDALOR.NMCP.CrankShaftFatigue.Model.Utility;
using GALDALOR.NMCP.CrankShaftFatigue.Win.ViewModel;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;

namespace GALDALOR.NMCP.CrankShaftFatigue.Win
{
    /// <summary>
    /// Uses Model.Project for both generic arguments of ViewModelBase. Model, CalculationContext
    /// and OnPropertyChanged are inherited members, and Save, Load and ConfigureContext override
    /// base behaviour.
    /// </summary>
    public class CrankShaftFatigueViewModel : ViewModelBase<Model.Project, Model.Project>
    {
        /// <summary>
        /// Win32 call that returns the handle of the window now in the foreground. ModalDialogs
        /// reads it once, when the dialog service is first created, and uses it as the owner handle
        /// for every dialog made afterwards.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// Set to false just before a display collection is cleared and to true before its new rows
        /// are added. A handler reacting to the Clear sees false, and one reacting to the Add calls
        /// sees true. The field stays true after each display getter returns.
        /// </summary>
        public bool IsRefreshing;

        #region properities
        /// <summary>
        /// Marks which crank throws exist for the current engine, indexed 1 to 20 to match
        /// IsCrank1..IsCrank20; slot 0 is never read. UpdateIsCrank sets slots 1..CylindersPerBank
        /// to true and all others to false.
        /// </summary>
        private bool[] isCrank = new bool[21];
        /// <summary>
        /// Radio-button state for the five load methods. For a known method name, RefreshMethod
        /// sets exactly one of the five fields to true; for any other name it leaves all of them
        /// false. RefreshEngineConfigurationInformation also reads this field to decide whether the
        /// engine's cylinder pressure is copied into LoadProject.
        /// </summary>
        private bool isTheoretical;
        public bool IsTheoretical
        {
            get { return isTheoretical; }
            set
            {
                // Notifies only on a real change, so assigning the same value raises nothing.
                // RefreshMethod writes the backing fields directly and then raises these names
                // itself.
                if (isTheoretical != value)
                {
                    isTheoretical = value;
                    OnPropertyChanged("IsTheoretical");
                }
            }
        }

        private bool isImport;
        public bool IsImport
        {
            get { return isImport; }
            set
            {
                if (isImport != value)
                {
                    isImport = value;
                    OnPropertyChanged("IsImport");
                }
            }
        }

        private bool isHarmonics;
        public bool IsHarmonics
        {
            get { return isHarmonics; }
            set
            {
                if (isHarmonics != value)
                {
                    isHarmonics = value;
                    OnPropertyChanged("IsHarmonics");
                }
            }
        }

        private bool isImportFromTVC;
        public bool IsImportFromTVC
        {
            get { return isImportFromTVC; }
            set
            {
                if (isImportFromTVC != value)
                {
                    isImportFromTVC = value;
                    OnPropertyChanged("IsImportFromTVC");
                }
            }
        }

        private bool isManualInput;
        public bool IsManualInput
        {
            get { return isManualInput; }
            set
            {
                if (isManualInput != value)
                {
                    isManualInput = value;
                    OnPropertyChanged("IsManualInput");
                }
            }
        }

        /// <summary>
        /// RefreshViewModel(0) replaces this with a new instance built on the current Model.
        /// Bindings pick up the new object only through this setter's change notification.
        /// </summary>
        private ViewModel.GeneralViewModel generalViewModel;
        /// <summary>
        /// general view model
        /// </summary>
        public ViewModel.GeneralViewModel GeneralViewModel
        {
            get { return generalViewModel; }
            set
            {
                if (generalViewModel != value)
                {
                    generalViewModel = value;
                    OnPropertyChanged("GeneralViewModel");
                }
            }
        }

        /// <summary>
        /// Recreated by RefreshViewModel(0). RefreshEngineConfigurationInformation reads it to call
        /// SaveFiring, and skips that call while it is still null (before page 0 has been
        /// refreshed).
        /// </summary>
        private EngineConfigurationViewModel engineConfigurationViewModel;
        /// <summary>
        /// engine configuration view model
        /// </summary>
        public EngineConfigurationViewModel EngineConfigurationViewModel
        {
            get { return engineConfigurationViewModel; }
            set
            {
                if (engineConfigurationViewModel != value)
                {
                    engineConfigurationViewModel = value;
                    OnPropertyChanged("EngineConfigurationViewModel");
                }
            }
        }

        /// <summary>
        /// Replaced with a fresh instance whenever RefreshViewModel is called with 1 or 2.
        /// </summary>
        private GeometryViewModel geometryViewModel;
        /// <summary>
        /// geometry view model
        /// </summary>
        public GeometryViewModel GeometryViewModel
        {
            get { return geometryViewModel; }
            set
            {
                if (geometryViewModel != value)
                {
                    geometryViewModel = value;
                    OnPropertyChanged("GeometryViewModel");
                }
            }
        }

        /// <summary>
        /// Replaced with a fresh instance whenever RefreshViewModel is called with 1 or 3.
        /// </summary>
        private MaterialViewModel materialViewModel;
        /// <summary>
        /// material view model
        /// </summary>
        public MaterialViewModel MaterialViewModel
        {
            get { return materialViewModel; }
            set
            {
                if (materialViewModel != value)
                {
                    materialViewModel = value;
                    OnPropertyChanged("MaterialViewModel");
                }
            }
        }

        /// <summary>
        /// Replaced with a fresh instance only by RefreshViewModel(4).
        /// </summary>
        private OptionalInputViewModel _optionalInputViewModel;
        /// <summary>
        /// optionalinput view model
        /// </summary>
        public OptionalInputViewModel OptionalInputViewModel
        {
            get { return _optionalInputViewModel; }
            set
            {
                if (_optionalInputViewModel != value)
                {
                    _optionalInputViewModel = value;
                    OnPropertyChanged("OptionalInputViewModel");
                }
            }
        }
        /// <summary>
        /// detailed results view model
        /// </summary>
        private DetailedResultsViewModel detailedResultsViewModel;
        /// <summary>
        /// Created on the first RefreshViewModel(5) and reused afterwards. Later calls pass the
        /// current Model to UpdateModel instead of building a new object, and the instance gets
        /// this view model as a constructor argument.
        /// </summary>
        public DetailedResultsViewModel DetailedResultsViewModel
        {
            get { return detailedResultsViewModel; }
            set
            {
                if (detailedResultsViewModel != value)
                {
                    detailedResultsViewModel = value;
                    OnPropertyChanged("DetailedResultsViewModel");
                }
            }
        }

        /// <summary>
        /// Reads straight through to the model, so a direct change to Model.CurrentMethodName is
        /// not announced here. The UI sees the new name only after Refresh raises
        /// "CurrentMethodName".
        /// </summary>
        public string CurrentMethodName
        {
            get { return this.Model.CurrentMethodName; }
        }


        /// <summary>
        /// Parameters' display
        /// </summary>
        private ObservableCollection<ParameterList> _parameterList;
        /// <summary>
        /// Builds the four-row table of minimum and maximum loads for the active method every time
        /// it is read. The Refresh call raising "ParameterDisplay" is therefore what triggers a
        /// full recalculation of rotating-mass forces.
        /// </summary>
        public ObservableCollection<ParameterList> ParameterDisplay
        {
            get
            {
                // Created once and then reused, so bound controls keep the same collection object
                // while its rows are replaced on each read.
                if (_parameterList == null)
                    _parameterList = new ObservableCollection<ParameterList>();

                IsRefreshing = false;
                _parameterList.Clear();

                IsRefreshing = true;
                // Row order is fixed: index 0 is MBRF, 1 is QRF, 2 is MBO and 3 is MT. The Min/Max
                // assignments after the switch address rows by these positions, so adding or
                // reordering rows here shifts what each row shows.
                _parameterList.Add(new ParameterList()
                {
                    ParameterName = "MBRF",
                    LoadType = "Bending moment related to centre of web"
                });
                _parameterList.Add(new ParameterList()
                {
                    ParameterName = "QRF",
                    LoadType = "Radial force related to web"
                });
                _parameterList.Add(new ParameterList()
                {
                    ParameterName = "MBO",
                    LoadType = "Bending moment (outlet of crankpin oil bore)"
                });
                _parameterList.Add(new ParameterList()
                {
                    ParameterName = "MT",
                    LoadType = "Torque"
                });

                // Passed to the calculation as its special-gas flag. Only the "Manual input"
                // branch sets it to true.
                var specialGas = false;

                // Every result starts at 0.0. A method branch that does not run the calculation
                // ("ImportFromTVC", "Harmonics" or any other name) therefore leaves all four rows
                // showing 0.0.
                var mtmax = 0.0;
                var mtmin = 0.0;
                var mbogmax = 0.0;
                var mbogmin = 0.0;
                var mbrogmax = 0.0;
                var mbrogmin = 0.0;
                var qrogmax = 0.0;
                var qrogmin = 0.0;
                var mbomax = 0.0;
                var mbomin = 0.0;
                var rmax = 0.0;
                var rmin = 0.0;
                var mbrfInTDCmax = 0.0;
                var mbrfInTDCmin = 0.0;
                var mbrfInRTCmax = 0.0;
                var mbrfInRTCmin = 0.0;
                var mbrfInBDCmax = 0.0;
                var mbrfInBDCmin = 0.0;
                var mbrfTDCmax = 0.0;
                var mbrfTDCmin = 0.0;
                var qrfTDCmax = 0.0;
                var qrfTDCmin = 0.0;
                var mbrfRTCmax = 0.0;
                var mbrfRTCmin = 0.0;
                var qrfRTCmax = 0.0;
                var qrfRTCmin = 0.0;
                var mbrfBDCmax = 0.0;
                var mbrfBDCmin = 0.0;
                var qrfBDCmax = 0.0;
                var qrfBDCmin = 0.0;
                var extraResultMax = 0.0;
                var extraResultMin = 0.0;

                // Crank-angle span in degrees passed to the calculation: 720 for four-stroke, 360
                // for two-stroke, and 0 if the engine type is neither.
                var revolution = 0;
                if (Model.Engine.Type == EngineType.FourStroke)
                    revolution = 720;
                if (Model.Engine.Type == EngineType.TwoStroke)
                    revolution = 360;

                // Every geometric and engine input is converted to plain SI doubles (degrees, rpm,
                // metres, kilograms), because the Utility calculation takes unitless numbers.
                var psihlower = Model.Geometry.PsiHlower.ConvertTo(Angle.Degree);
                var speed = Model.Engine.Speed.ConvertTo(RotationalSpeed.rpm);
                // Half of the engine stroke, in metres. A 0.4 m stroke is passed as 0.2.
                var stroke = Model.Engine.Stroke.ConvertTo(Length.Meter) / 2;
                var webWidth = Model.Geometry.WebWidth.ConvertTo(Length.Meter);
                var webThickness = Model.Geometry.WebThickness.ConvertTo(Length.Meter);
                var crankpinDiameter = Model.Geometry.CrankpinDiameter.ConvertTo(Length.Meter);
                var crankpinBoreDiameter = Model.Geometry.CrankpinBoreDiameter.ConvertTo(Length.Meter);
                var journalDiameter = Model.Geometry.JournalDiameter.ConvertTo(Length.Meter);
                var journalBoreDiameter = Model.Geometry.JournalBoreDiameter.ConvertTo(Length.Meter);

                var l1Left = Model.Geometry.L1Left.ConvertTo(Length.Meter);
                var massCrank1 = Model.Geometry.MassCrank1.ConvertTo(Mass.Kilogram);
                var massCrank2 = Model.Geometry.MassCrank2.ConvertTo(Mass.Kilogram);
                var massCounterWeight1 = Model.Geometry.MassCounterWeight1.ConvertTo(Mass.Kilogram);
                var massCounterWeight2 = Model.Geometry.MassCounterWeight2.ConvertTo(Mass.Kilogram);
                var angleCounterWeight1 = Model.Geometry.AngleCounterWeight1.ConvertTo(Angle.Degree);
                var angleCounterWeight2 = Model.Geometry.AngleCounterWeight2.ConvertTo(Angle.Degree);
                var l2Left = Model.Geometry.L2Left.ConvertTo(Length.Meter);
                var l3 = Model.Geometry.L3.ConvertTo(Length.Meter);
                // Difference between L3 and L2Left; for example, L3 = 0.9 m and L2Left = 0.3 m
                // give 0.6 m.
                var lw = l3 - l2Left;
                var firingAngle = Model.Engine.FiringAngleBetweenBanks.ConvertTo(Angle.Degree);
                // True exactly when the cylinder configuration is InLine; the value is passed as
                // the calculation's staggered argument.
                var staggered = Model.Engine.CylinderConfiguration == EngineCylinderConfiguration.InLine;
                var fourstroke = Model.Engine.Type == EngineType.FourStroke;
                // radialfromcrankpin is passed as the semi-built flag and is true only for a semi-built crankshaft.
                var radialfromcrankpin = Model.Geometry.Type == CrankShaftType.SemiBuilt;

                // Passed by ref so the calculation can hand back its list of results.
                List<ParameterList> lists = new List<ParameterList>();

                // Picks which project's radial and tangential force arrays feed the calculation.
                // The geometry and engine inputs prepared above are the same for every branch.
                switch (this.Model.CurrentMethodName)
                {
                    case "Load":
                        // MTmax and MTmin on LoadProject are set by ReCalculateLoadData. The
                        // context turns them into numbers in the display unit, which
                        // ConfigureContext sets to newton metres.
                        mtmax = this.CalculationContext.GetDisplayUnitAmount2(this.Model.LoadProject.MTmax);
                        mtmin = this.CalculationContext.GetDisplayUnitAmount2(this.Model.LoadProject.MTmin);
                        // The first arguments, including mbogmax and mbogmin (still 0.0 in this
                        // branch), are passed by value. Every result comes back through the ref
                        // arguments, overwriting the zero-initialised locals.
                        Utility.CN41_3_Jan2009_CalculateRotatingMassForces(
                              this.Model.LoadProject.RadialForce, this.Model.LoadProject.TangentialForce, revolution,
                              psihlower, speed, stroke, webWidth, webThickness, crankpinDiameter, crankpinBoreDiameter, journalDiameter, journalBoreDiameter,
                              mbogmax, mbogmin, l1Left, massCrank1, massCrank2, massCounterWeight1, massCounterWeight2, angleCounterWeight1, angleCounterWeight2, l3, lw, l2Left, firingAngle,
                              staggered, fourstroke, radialfromcrankpin, specialGas,
                              ref mbrogmax, ref mbrogmin, ref qrogmax, ref qrogmin, ref mbomax, ref mbomin, ref rmax, ref rmin,
                              ref mbrfInTDCmax, ref mbrfInTDCmin, ref mbrfInRTCmax, ref mbrfInRTCmin, ref mbrfInBDCmax, ref mbrfInBDCmin, ref mbrfTDCmax, ref mbrfTDCmin, ref qrfTDCmax, ref qrfTDCmin,
                              ref mbrfRTCmax, ref mbrfRTCmin, ref qrfRTCmax, ref qrfRTCmin, ref mbrfBDCmax, ref mbrfBDCmin, ref qrfBDCmax, ref qrfBDCmin, ref extraResultMax, ref extraResultMin, ref lists);
                        break;
                    case "Import":
                        // Reads ImportProject, which ReCalculateLoadData never writes; this branch
                        // shows whatever MTmax, MTmin and force arrays that project already holds.
                        mtmax = this.CalculationContext.GetDisplayUnitAmount2(this.Model.ImportProject.MTmax);
                        mtmin = this.CalculationContext.GetDisplayUnitAmount2(this.Model.ImportProject.MTmin);
                        Utility.CN41_3_Jan2009_CalculateRotatingMassForces(
                              this.Model.ImportProject.RadialForce, this.Model.ImportProject.TangentialForce, revolution,
                              psihlower, speed, stroke, webWidth, webThickness, crankpinDiameter, crankpinBoreDiameter, journalDiameter, journalBoreDiameter,
                              mbogmax, mbogmin, l1Left, massCrank1, massCrank2, massCounterWeight1, massCounterWeight2, angleCounterWeight1, angleCounterWeight2, l3, lw, l2Left, firingAngle,
                              staggered, fourstroke, radialfromcrankpin, specialGas,
                              ref mbrogmax, ref mbrogmin, ref qrogmax, ref qrogmin, ref mbomax, ref mbomin, ref rmax, ref rmin,
                              ref mbrfInTDCmax, ref mbrfInTDCmin, ref mbrfInRTCmax, ref mbrfInRTCmin, ref mbrfInBDCmax, ref mbrfInBDCmin, ref mbrfTDCmax, ref mbrfTDCmin, ref qrfTDCmax, ref qrfTDCmin,
                              ref mbrfRTCmax, ref mbrfRTCmin, ref qrfRTCmax, ref qrfRTCmin, ref mbrfBDCmax, ref mbrfBDCmin, ref qrfBDCmax, ref qrfBDCmin, ref extraResultMax, ref extraResultMin, ref lists);
                        break;
                    case "Manual input":
                        // For manual input, the user's values are converted to SI units and passed
                        // in as the starting values. The ref parameters of the same call then
                        // overwrite mbrogmax through rmin.
                        specialGas = true;
                        // This is the only branch where mbogmax and mbogmin are non-zero. They are
                        // passed by value, so the calculation receives the manual figures but
                        // cannot change these locals.
                        mbogmax = this.Model.ManualInputProject.MBOGmax.ConvertTo(MomentOfForce.NewtonMeter);
                        mbogmin = this.Model.ManualInputProject.MBOGmin.ConvertTo(MomentOfForce.NewtonMeter);
                        mbrogmax = this.Model.ManualInputProject.MBRFmax.ConvertTo(MomentOfForce.NewtonMeter);
                        mbrogmin = this.Model.ManualInputProject.MBRFmin.ConvertTo(MomentOfForce.NewtonMeter);
                        qrogmax = this.Model.ManualInputProject.QRFmax.ConvertTo(Force.Newton);
                        qrogmin = this.Model.ManualInputProject.QRFmin.ConvertTo(Force.Newton);
                        mbomax = this.Model.ManualInputProject.MBOmax.ConvertTo(MomentOfForce.NewtonMeter);
                        mbomin = this.Model.ManualInputProject.MBOmin.ConvertTo(MomentOfForce.NewtonMeter);
                        rmax = this.Model.ManualInputProject.Rmax.ConvertTo(Force.Newton);
                        rmin = this.Model.ManualInputProject.Rmin.ConvertTo(Force.Newton);
                        // MTmax and MTmin are not ref arguments to the call below, so these
                        // converted manual values are what the MT row displays and what reaches
                        // Model.MtmaxUi.
                        mtmax = this.Model.ManualInputProject.MTmax.ConvertTo(MomentOfForce.NewtonMeter);
                        mtmin = this.Model.ManualInputProject.MTmin.ConvertTo(MomentOfForce.NewtonMeter);
                        Utility.CN41_3_Jan2009_CalculateRotatingMassForces(
                              this.Model.ManualInputProject.RadialForce, this.Model.ManualInputProject.TangentialForce, revolution,
                              psihlower, speed, stroke, webWidth, webThickness, crankpinDiameter, crankpinBoreDiameter, journalDiameter, journalBoreDiameter,
                              mbogmax, mbogmin, l1Left, massCrank1, massCrank2, massCounterWeight1, massCounterWeight2, angleCounterWeight1, angleCounterWeight2, l3, lw, l2Left, firingAngle,
                              staggered, fourstroke, radialfromcrankpin, specialGas,
                              ref mbrogmax, ref mbrogmin, ref qrogmax, ref qrogmin, ref mbomax, ref mbomin, ref rmax, ref rmin,
                              ref mbrfInTDCmax, ref mbrfInTDCmin, ref mbrfInRTCmax, ref mbrfInRTCmin, ref mbrfInBDCmax, ref mbrfInBDCmin, ref mbrfTDCmax, ref mbrfTDCmin, ref qrfTDCmax, ref qrfTDCmin,
                              ref mbrfRTCmax, ref mbrfRTCmin, ref qrfRTCmax, ref qrfRTCmin, ref mbrfBDCmax, ref mbrfBDCmin, ref qrfBDCmax, ref qrfBDCmin, ref extraResultMax, ref extraResultMin, ref lists);
                        break;
                    // No calculation runs for this method, so every row shows 0.0 and
                    // Model.MtmaxUi is set to 0.
                    case "ImportFromTVC":
                        break;
                }
                // Each value is formatted with one decimal in the current culture and given a unit
                // suffix. For example, -15234.56 becomes "-15234.6 Nm", with a comma as the
                // decimal mark under cultures that use one.
                _parameterList[0].Min = mbrogmin.ToString("F1") + " Nm";
                _parameterList[0].Max = mbrogmax.ToString("F1") + " Nm";
                _parameterList[1].Min = qrogmin.ToString("F1") + " N";
                _parameterList[1].Max = qrogmax.ToString("F1") + " N";
                _parameterList[2].Min = mbomin.ToString("F1") + " Nm";
                _parameterList[2].Max = mbomax.ToString("F1") + " Nm";
                _parameterList[3].Min = mtmin.ToString("F1") + " Nm";
                _parameterList[3].Max = mtmax.ToString("F1") + " Nm";
                // Side effect of reading this property: each time a binding reads
                // ParameterDisplay, Model.MtmaxUi is overwritten with the MT maximum just
                // computed.
                Model.MtmaxUi = mtmax;
                OnPropertyChanged("MtmaxUi");

                // Returns the same collection instance each time, now holding freshly filled rows.
                return _parameterList;
            }
        }

        /// <summary>
        /// Torque
        /// </summary>
        private MomentOfForce maxTorque;

        /// <summary>
        /// Shown read-only in scientific notation with two decimals; a value of 123456 displays as
        /// "1.23E+005".
        /// </summary>
        [GALDALOR.NMCP.Common.MVVM.ParameterDescription(DisplayName = "Maximum torque amplitude", IsReadOnly = true, StringFormat = "{0:E2}")]
        public MomentOfForce MaxTorque
        {
            // TorqueDisplay writes the backing field directly and raises "MaxTorque" itself. This
            // setter's comparison is therefore skipped on that path.
            get { return this.maxTorque; }
            set
            {
                if (this.maxTorque != value)
                {
                    this.maxTorque = value;
                    this.OnPropertyChanged("MaxTorque");
                }
            }
        }

        private ObservableCollection<ParameterList> _torqueList;

        /// <summary>
        /// Builds one row per crank showing min, max and amplitude torque for the active method,
        /// and sets maxTorque as a side effect. It is rebuilt on every read.
        /// </summary>
        public ObservableCollection<ParameterList> TorqueDisplay
        {
            get
            {
                if (_torqueList == null)
                    _torqueList = new ObservableCollection<ParameterList>();

                IsRefreshing = false;
                _torqueList.Clear();

                IsRefreshing = true;

                // Reset before any rows are built. Methods that never assign a maximum
                // ("Harmonics", "ImportFromTVC", unknown names) therefore report zero, not a stale
                // value.
                this.maxTorque = 0 * MomentOfForce.NewtonMeter;

                // The condition re-checks CylindersPerBank <= 20 on every pass. An engine with
                // more than 20 cylinders per bank, or with 0, therefore produces no rows at all.
                for (int i = 0; i < this.Model.Engine.CylindersPerBank && this.Model.Engine.CylindersPerBank <= 20; i++)
                {
                    ParameterList parameter = new ParameterList();
                    // Crank numbers shown to the user start at 1, while array index i starts at 0.
                    parameter.CrankNo = (i + 1).ToString();
                    _torqueList.Add(parameter);

                    switch (this.Model.CurrentMethodName)
                    {
                        case "Load":
                            parameter.MinTorque = this.Model.LoadProject.MinTorque[i].ToString("F1") + " Nm";
                            parameter.MaxTorque = this.Model.LoadProject.MaxTorque[i].ToString("F1") + " Nm";
                            parameter.Amplitude = this.Model.LoadProject.AmpTorque[i].ToString("F1") + " Nm";
                            // The maximum amplitude is taken over the first CylindersPerBank
                            // entries only, because the result arrays are allocated with 1000
                            // slots. The Count() check avoids Max() throwing on an empty sequence.
                            // For AmpTorque {120, 340, 90, ...} and 3 cylinders, maxTorque becomes
                            // 340 Nm. The value is recomputed on every row with the same result.
                            if (this.Model.LoadProject.AmpTorque.Where((c, index) => index < this.Model.Engine.CylindersPerBank).Count() > 0)
                                this.maxTorque = this.Model.LoadProject.AmpTorque.Where((c, index) => index < this.Model.Engine.CylindersPerBank).Max() * MomentOfForce.NewtonMeter; break;
                        case "Import":
                            parameter.MinTorque = this.Model.ImportProject.MinTorque[i].ToString("F1") + " Nm";
                            parameter.MaxTorque = this.Model.ImportProject.MaxTorque[i].ToString("F1") + " Nm";
                            parameter.Amplitude = this.Model.ImportProject.AmpTorque[i].ToString("F1") + " Nm";
                            if (this.Model.ImportProject.AmpTorque.Where((c, index) => index < this.Model.Engine.CylindersPerBank).Count() > 0)
                                this.maxTorque = this.Model.ImportProject.AmpTorque.Where((c, index) => index < this.Model.Engine.CylindersPerBank).Max() * MomentOfForce.NewtonMeter; break;
                        case "Harmonics":
                            parameter.MinTorque = this.Model.HarmonicsProject.MinTorque[i].ToString("F1") + " Nm";
                            parameter.MaxTorque = this.Model.HarmonicsProject.MaxTorque[i].ToString("F1") + " Nm";
                            parameter.Amplitude = this.Model.HarmonicsProject.AmpTorque[i].ToString("F1") + " Nm"; break;
                        case "Manual input":
                            parameter.MinTorque = this.Model.ManualInputProject.MinTorque[i].ToString("F1") + " Nm";
                            parameter.MaxTorque = this.Model.ManualInputProject.MaxTorque[i].ToString("F1") + " Nm";
                            parameter.Amplitude = this.Model.ManualInputProject.AmpTorque[i].ToString("F1") + " Nm";
                            // For manual input, the maximum is the user's MTmax quantity as
                            // entered, not a value derived from the amplitude array.
                            this.maxTorque = this.Model.ManualInputProject.MTmax; break;
                        case "ImportFromTVC":
                            parameter.MinTorque = this.Model.ImportFromTVCProject.MinTorque[i].ToString("F1") + " Nm";
                            parameter.MaxTorque = this.Model.ImportFromTVCProject.MaxTorque[i].ToString("F1") + " Nm";
                            parameter.Amplitude = this.Model.ImportFromTVCProject.AmpTorque[i].ToString("F1") + " Nm"; break;
                        // An unrecognised method name ends the loop by jumping i to its limit and
                        // removes the row just added, leaving the table empty.
                        default:
                            i = this.Model.Engine.CylindersPerBank;
                            _torqueList.Remove(parameter);break;
                    }
                }
                // Raised once after the loop, because maxTorque was assigned through its field and
                // not through the setter.
                OnPropertyChanged("MaxTorque");
                return _torqueList;
            }
        }

        /// <summary>
        /// Stress
        /// </summary>
        private ForcePerUnitArea maxStress;

        /// <summary>
        /// Shown read-only with one decimal in the stress display unit that ConfigureContext sets,
        /// N/mm^2.
        /// </summary>
        [GALDALOR.NMCP.Common.MVVM.ParameterDescription(DisplayName = "Maximum stress amplitude", IsReadOnly = true, StringFormat = "{0:F1}")]
        public ForcePerUnitArea MaxStress
        {
            get { return this.maxStress; }
            set
            {
                if (this.maxStress != value)
                {
                    this.maxStress = value;
                    this.OnPropertyChanged("MaxStress");
                }
            }
        }

        private ObservableCollection<ParameterList> _stressList;

        /// <summary>
        /// Same per-crank layout as TorqueDisplay, built from the torsional stress arrays. It also
        /// updates maxStress and Model.MaxTauNUi on every read.
        /// </summary>
        public ObservableCollection<ParameterList> StressDisplay
        {
            get
            {
                if (_stressList == null)
                    _stressList = new ObservableCollection<ParameterList>();

                IsRefreshing = false;
                _stressList.Clear();

                IsRefreshing = true;
                // Reset to zero N/mm^2 before the rows are built, so methods that never assign a
                // maximum report zero.
                this.maxStress = 0 * Force.Newton / Area.MillimeterSquared;

                for (int i = 0; i < this.Model.Engine.CylindersPerBank && this.Model.Engine.CylindersPerBank <= 20; i++)
                {
                    ParameterList parameter = new ParameterList();
                    parameter.CrankNo = (i + 1).ToString();
                    _stressList.Add(parameter);

                    switch (this.Model.CurrentMethodName)
                    {
                        case "Load":
                            // The stored number is divided by the ratio of a square metre to a
                            // square millimetre (one million) and tagged N/mm^2. For example,
                            // 45,000,000 becomes 45 N/mm^2. The calculation context then formats
                            // it with one decimal and its unit name.
                            parameter.MinStress = this.CalculationContext.GetFullUnitName(this.Model.LoadProject.MinTorsStress[i] / (Area.MeterSquared / Area.MillimeterSquared) * Force.Newton / Area.MillimeterSquared, "F1");
                            parameter.MaxStress = this.CalculationContext.GetFullUnitName(this.Model.LoadProject.MaxTorsStress[i] / (Area.MeterSquared / Area.MillimeterSquared) * Force.Newton / Area.MillimeterSquared, "F1");
                            parameter.Amplitude = this.CalculationContext.GetFullUnitName(this.Model.LoadProject.AmpTorsStress[i] / (Area.MeterSquared / Area.MillimeterSquared) * Force.Newton / Area.MillimeterSquared, "F1");
                            // Maximum stress amplitude over the first CylindersPerBank cranks,
                            // rescaled the same way. The Count() guard keeps Max() from throwing
                            // on an empty sequence.
                            if (this.Model.LoadProject.AmpTorsStress.Where((c, index) => index < this.Model.Engine.CylindersPerBank).Count() > 0)
                                this.maxStress = this.Model.LoadProject.AmpTorsStress.Where((c, index) => index < this.Model.Engine.CylindersPerBank).Max() / (Area.MeterSquared / Area.MillimeterSquared) * Force.Newton / Area.MillimeterSquared; break;
                        case "Import":
                            parameter.MinStress = this.CalculationContext.GetFullUnitName(this.Model.ImportProject.MinTorsStress[i] / (Area.MeterSquared / Area.MillimeterSquared) * Force.Newton / Area.MillimeterSquared, "F1");
                            parameter.MaxStress = this.CalculationContext.GetFullUnitName(this.Model.ImportProject.MaxTorsStress[i] / (Area.MeterSquared / Area.MillimeterSquared) * Force.Newton / Area.MillimeterSquared, "F1");
                            parameter.Amplitude = this.CalculationContext.GetFullUnitName(this.Model.ImportProject.AmpTorsStress[i] / (Area.MeterSquared / Area.MillimeterSquared) * Force.Newton / Area.MillimeterSquared, "F1");
                            if (this.Model.ImportProject.AmpTorsStress.Where((c, index) => index < this.Model.Engine.CylindersPerBank).Count() > 0)
                                this.maxStress = this.Model.ImportProject.AmpTorsStress.Where((c, index) => index < this.Model.Engine.CylindersPerBank).Max() / (Area.MeterSquared / Area.MillimeterSquared) * Force.Newton / Area.MillimeterSquared; break;
                        case "Harmonics":
                            parameter.MinStress = this.CalculationContext.GetFullUnitName(this.Model.HarmonicsProject.MinTorsStress[i] / (Area.MeterSquared / Area.MillimeterSquared) * Force.Newton / Area.MillimeterSquared, "F1");
                            parameter.MaxStress = this.CalculationContext.GetFullUnitName(this.Model.HarmonicsProject.MaxTorsStress[i] / (Area.MeterSquared / Area.MillimeterSquared) * Force.Newton / Area.MillimeterSquared, "F1");
                            parameter.Amplitude = this.CalculationContext.GetFullUnitName(this.Model.HarmonicsProject.AmpTorsStress[i] / (Area.MeterSquared / Area.MillimeterSquared) * Force.Newton / Area.MillimeterSquared, "F1"); break;
                        case "Manual input":
                            parameter.MinStress = this.CalculationContext.GetFullUnitName(this.Model.ManualInputProject.MinTorsStress[i] / (Area.MeterSquared / Area.MillimeterSquared) * Force.Newton / Area.MillimeterSquared, "F1");
                            parameter.MaxStress = this.CalculationContext.GetFullUnitName(this.Model.ManualInputProject.MaxTorsStress[i] / (Area.MeterSquared / Area.MillimeterSquared) * Force.Newton / Area.MillimeterSquared, "F1");
                            parameter.Amplitude = this.CalculationContext.GetFullUnitName(this.Model.ManualInputProject.AmpTorsStress[i] / (Area.MeterSquared / Area.MillimeterSquared) * Force.Newton / Area.MillimeterSquared, "F1");
                            // For manual input, the user's Taumax quantity is taken as it stands.
                            this.maxStress = this.Model.ManualInputProject.Taumax; break;
                        case "ImportFromTVC":
                            parameter.MinStress = this.CalculationContext.GetFullUnitName(this.Model.ImportFromTVCProject.MinTorsStress[i] / (Area.MeterSquared / Area.MillimeterSquared) * Force.Newton / Area.MillimeterSquared, "F1");
                            parameter.MaxStress = this.CalculationContext.GetFullUnitName(this.Model.ImportFromTVCProject.MaxTorsStress[i] / (Area.MeterSquared / Area.MillimeterSquared) * Force.Newton / Area.MillimeterSquared, "F1");
                            parameter.Amplitude = this.CalculationContext.GetFullUnitName(this.Model.ImportFromTVCProject.AmpTorsStress[i] / (Area.MeterSquared / Area.MillimeterSquared) * Force.Newton / Area.MillimeterSquared, "F1"); break;
                        // An unrecognised method name stops the loop and removes the row just
                        // added, so the table is empty and maxStress stays zero.
                        default:
                            i = this.Model.Engine.CylindersPerBank;
                            _stressList.Remove(parameter);break;
                    }
                }
                // Converted to megapascals for the model. Since 1 N/mm^2 equals 1 MPa, the number
                // itself does not change.
                this.Model.MaxTauNUi = this.maxStress.ConvertTo(ForcePerUnitArea.Megapascal);
                OnPropertyChanged("MaxStress");
                OnPropertyChanged("MaxTauNUi");
                return _stressList;
            }
        }
        #endregion
        /// <summary>
        /// modal dialog result
        /// </summary>
        private IModalDialogs _modalDialogs;
        /// <summary>
        /// Created on first access and then reused for the life of this view model.
        /// </summary>
        public IModalDialogs ModalDialogs
        {
            get
            {
                if (_modalDialogs == null)
                {
                    // The window in the foreground at the first access becomes the owner handle
                    // for every dialog created through this service later.
                    var handle = GetForegroundWindow();
                    this._modalDialogs = new BRIX.Explorer.ModalDialogs.WindowModalDialogs(handle);
                    // Registered in the calculation context so other code holding the context can
                    // resolve the same IModalDialogs instance.
                    this.CalculationContext.RegisterService<IModalDialogs>(this._modalDialogs);
                }

                return _modalDialogs;
            }
        }

        #region methods
        /// <summary>
        /// A wait cursor and the page-1 refresh happen only when fileName is null or empty. A call
        /// with a file name just delegates to the base Save.
        /// </summary>
        public override void Save(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                Mouse.OverrideCursor = Cursors.Wait;
            }
            base.Save(fileName);
            if (string.IsNullOrEmpty(fileName))
            {
                // Recomputes page 1, including load data when the method is "Load", then clears
                // the override so the normal cursor returns.
                RefreshViewModel(1);
                Mouse.OverrideCursor = null;
            }
        }
        /// <summary>
        /// Loads through the base class, guarantees a model exists, then syncs the method radio
        /// buttons, page-1 view models and crank selection with the loaded data.
        /// </summary>
        public override void Load()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            base.Load();
            // Falls back to a fresh project whose method is "Load" when the base load leaves no
            // model.
            if (this.Model == null)
            {
                this.Model = new Model.Project("Load");
            }
            // Must run before RefreshViewModel(1): RefreshEngineConfigurationInformation reads
            // isTheoretical, which RefreshMethod sets from the loaded method.
            RefreshMethod();
            RefreshViewModel(1);
            // Runs last, so the crank checkboxes match the cylinder count of the loaded engine.
            UpdateIsCrank();
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Snapshot of the model taken by RefreshViewModel(0). Later refreshes pass it to
        /// RefreshLoad so the current stroke can be compared with the stroke at that moment. The
        /// dialog commands use a local variable of the same name, not this field.
        /// </summary>
        private Model.Project modelCloned;

        /// <summary>
        /// Rebuilds the view models behind one numbered page: 0 general and engine configuration, 1
        /// to 3 engine/geometry/material combinations, 4 optional input, and 5 detailed results.
        /// Numbers outside 0 to 5 still reach the UpdateSCF call at the end.
        /// </summary>
        public void RefreshViewModel(int index)
        {
            if (index == 0)
            {
                // Taken before the child view models are built, so it records the model as it was
                // when page 0 was shown.
                modelCloned = this.Model.Clone();
                GeneralViewModel = new GeneralViewModel(Model, CalculationContext);
                this.EngineConfigurationViewModel = new EngineConfigurationViewModel(Model, CalculationContext);
            }
            if (index == 1)
            {
                // For method "Load" this recalculates too, through RefreshLoad when a snapshot
                // exists. The explicit ReCalculateLoadData below then runs the same calculation
                // again.
                RefreshEngineConfigurationInformation();
                this.GeometryViewModel = new GeometryViewModel(Model, CalculationContext);
                this.MaterialViewModel = new MaterialViewModel(Model, CalculationContext);
                // Only the "Load" method recomputes and re-notifies its tables here; other methods
                // keep their current display until something raises Refresh.
                if (CurrentMethodName == "Load")
                {
                    ReCalculateLoadData(Model);
                    OnPropertyChanged("TorqueDisplay");
                    OnPropertyChanged("StressDisplay");
                    OnPropertyChanged("ParameterDisplay");
                }
            }
            if (index == 2)
            {
                RefreshEngineConfigurationInformation();
                this.GeometryViewModel = new GeometryViewModel(Model, CalculationContext);
            }
            if (index == 3)
            {
                this.MaterialViewModel = new MaterialViewModel(Model, CalculationContext);
            }
            if (index == 4)
            {
                this.OptionalInputViewModel = new OptionalInputViewModel(Model, CalculationContext);
            }
            // The detailed results page always recomputes LoadProject data first, whatever the
            // active method.
            if (index == 5)
            {
                RefreshEngineConfigurationInformation();
                ReCalculateLoadData(Model);
                if (this.DetailedResultsViewModel == null)
                    this.DetailedResultsViewModel = new DetailedResultsViewModel(Model, this.CalculationContext, this);
                else this.DetailedResultsViewModel.UpdateModel(Model);
            }
            // Runs for every index, including unknown ones, after the page-specific work.
            this.Model.UpdateSCF();
        }
        /// <summary>
        /// Pushes engine configuration edits into the load data: it saves the firing data,
        /// optionally copies the theoretical cylinder pressure, then recalculates through
        /// RefreshLoad against the page-0 snapshot.
        /// </summary>
        private void RefreshEngineConfigurationInformation()
        {
            if (EngineConfigurationViewModel != null)
            {
                // Runs before the recalculation in RefreshLoad, so anything SaveFiring writes to
                // the model is in place when the torque calculation reads the firing-order arrays.
                EngineConfigurationViewModel.SaveFiring();
            }
            if (isTheoretical)
            {
                // Only with the theoretical method selected does the engine's cylinder pressure
                // become the active LoadProject pressure. With digitized import, the imported
                // curve is left in place.
                this.Model.LoadProject.CylinderPressure = this.Model.Engine.CylinderPressure;
            }
            // The snapshot is null until RefreshViewModel(0) has run; until then this method
            // recalculates nothing.
            if (modelCloned != null)
            {
                RefreshLoad(modelCloned);
            }
        }
        /// <summary>
        /// Registers the units the context can display and sets each quantity type's display and
        /// input unit, then registers the message-box and file-dialog services.
        /// </summary>
        protected override void ConfigureContext(CalculationContext context)
        {
            context.RegisterUnit(Length.Millimeter);
            // DisplayUnit and InputUnit are static on Quantity<T>, so these assignments apply to
            // every quantity of that type in the process, not just to this view model.
            Quantity<Length>.DisplayUnit = Length.Millimeter;
            Quantity<Length>.InputUnit = Length.Millimeter;
            context.RegisterUnit(Area.MillimeterSquared);
            Quantity<Area>.DisplayUnit = Area.MillimeterSquared;
            Quantity<Area>.InputUnit = Area.MillimeterSquared;
            context.RegisterUnit(Volume.MillimeterCubed);
            Quantity<Volume>.DisplayUnit = Volume.MillimeterCubed;
            Quantity<Volume>.InputUnit = Volume.MillimeterCubed;
            context.RegisterUnit(Force.Newton);
            Quantity<Force>.DisplayUnit = Force.Newton;
            Quantity<Force>.InputUnit = Force.Newton;
            context.RegisterUnit(Mass.Kilogram);
            Quantity<Mass>.DisplayUnit = Mass.Kilogram;
            Quantity<Mass>.InputUnit = Mass.Kilogram;
            context.RegisterUnit(MomentOfForce.NewtonMeter);
            Quantity<MomentOfForce>.DisplayUnit = MomentOfForce.NewtonMeter;
            Quantity<MomentOfForce>.InputUnit = MomentOfForce.NewtonMeter;
            // Newton per square millimetre is a composite unit, so it is registered with an
            // explicit label "N/mm^2". StressDisplay and MaxStress produce values in this unit.
            context.RegisterUnit(Force.Newton / Area.MillimeterSquared, "N/mm^2");
            Quantity<ForcePerUnitArea>.DisplayUnit = Force.Newton / Area.MillimeterSquared;
            Quantity<ForcePerUnitArea>.InputUnit = Force.Newton / Area.MillimeterSquared;
            context.RegisterUnit(ForcePerUnitLength.KilonewtonPerMeter);
            Quantity<ForcePerUnitLength>.DisplayUnit = ForcePerUnitLength.KilonewtonPerMeter;
            Quantity<ForcePerUnitLength>.InputUnit = ForcePerUnitLength.KilonewtonPerMeter;
            context.RegisterUnit(Angle.Degree);
            Quantity<Angle>.DisplayUnit = Angle.Degree;
            Quantity<Angle>.InputUnit = Angle.Degree;
            context.RegisterUnit(RateOfEnergy.kW);
            Quantity<RateOfEnergy>.DisplayUnit = RateOfEnergy.kW;
            Quantity<RateOfEnergy>.InputUnit = RateOfEnergy.kW;
            context.RegisterUnit(RotationalSpeed.rpm);
            Quantity<RotationalSpeed>.DisplayUnit = RotationalSpeed.rpm;
            Quantity<RotationalSpeed>.InputUnit = RotationalSpeed.rpm;
            context.RegisterUnit(Percentage.Hundredth);
            Quantity<Percentage>.DisplayUnit = Percentage.Hundredth;
            Quantity<Percentage>.InputUnit = Percentage.Hundredth;
            context.RegisterUnit(Pressure.Bar);
            Quantity<Pressure>.DisplayUnit = Pressure.Bar;
            Quantity<Pressure>.InputUnit = Pressure.Bar;
            context.RegisterUnit(VibratoryStress.NewtonPerMilimeterSquared);
            Quantity<VibratoryStress>.DisplayUnit = VibratoryStress.NewtonPerMilimeterSquared;
            Quantity<VibratoryStress>.InputUnit = VibratoryStress.NewtonPerMilimeterSquared;
            context.RegisterUnit(Temperature.DegreeCelsius);
            Quantity<Temperature>.DisplayUnit = Temperature.DegreeCelsius;
            Quantity<Temperature>.InputUnit = Temperature.DegreeCelsius;
            // Registered here so EngineConfigurationDefined and other code can resolve IMessageBox
            // and IFileDialogs from the context.
            context.RegisterService<IMessageBox>(new BRIX.Explorer.MessageBox.MessageBox());
            context.RegisterService<IFileDialogs>(new BRIX.Explorer.FileDialogs.FileDialogs());
        }
        /// <summary>
        /// switch to theoritical cylinder pressure method
        /// </summary>
        public void SwitchToTheoriticalMethod()
        {
            // Makes the engine's theoretical pressure the active pressure and recalculates. The
            // current model is passed as the comparison model, so only a non-positive eccentricity
            // is reset in RefreshLoad.
            this.Model.LoadProject.CylinderPressure = this.Model.Engine.CylinderPressure;
            RefreshLoad(this.Model);
        }
        /// <summary>
        /// Switches the active pressure to the stored digitized curve and recalculates in the same
        /// way.
        /// </summary>
        public void SwitchToDigitizedImportMethod()
        {
            this.Model.LoadProject.CylinderPressure = this.Model.LoadProject.DigitizedCylinderPressure;
            RefreshLoad(this.Model);
        }
        /// <summary>
        /// Every display property rebuilds on read, so raising these names is what forces the
        /// tables and charts to recompute for the current method.
        /// </summary>
        public void Refresh()
        {
            OnPropertyChanged("CurrentMethodName");
            OnPropertyChanged("ParameterDisplay");
            OnPropertyChanged("TorqueDisplay");
            OnPropertyChanged("StressDisplay");
            OnPropertyChanged("TangentialForceDiagram");
            OnPropertyChanged("RadialForceDiagram");
            OnPropertyChanged("TorqueDiagram");
        }

        /// <summary>
        /// Clears the engine's theoretical-method data as well as the whole LoadProject, makes
        /// "Load" the active method, then refreshes the displays and resets the crank selection.
        /// </summary>
        [CommandDescription("Clear")]
        public void ClearLoad()
        {
            this.Model.Engine.ClearTheoreticalMethodData();
            this.Model.LoadProject = null;
            this.Model.CurrentMethodName = "Load";
            Refresh();
            UpdateIsCrank();
        }
        /// <summary>
        /// Also sets LoadProject to null and switches to "Load". Unlike ClearLoad, it leaves the
        /// engine's theoretical-method data intact.
        /// </summary>
        [CommandDescription("Clear")]
        public void ClearImport()
        {
            this.Model.LoadProject = null;
            this.Model.CurrentMethodName = "Load";
            Refresh();
            UpdateIsCrank();
        }

        /// <summary>
        /// Each of these Clear commands nulls one project and makes its method the active one. The
        /// displays then rebuild from whatever the model provides for that method.
        /// </summary>
        [CommandDescription("Clear")]
        public void ClearHarmonics()
        {
            this.Model.HarmonicsProject = null;
            this.Model.CurrentMethodName = "Harmonics";
            Refresh();
            UpdateIsCrank();
        }

        [CommandDescription("Clear")]
        public void ClearManualInput()
        {
            this.Model.ManualInputProject = null;
            this.Model.CurrentMethodName = "Manual input";
            Refresh();
            UpdateIsCrank();
        }

        [CommandDescription("Clear")]
        public void ClearImportFromTVC()
        {
            this.Model.ImportFromTVCProject = null;
            this.Model.CurrentMethodName = "ImportFromTVC";
            Refresh();
            UpdateIsCrank();
        }

        /// <summary>
        /// Opens the theoretical cylinder pressure dialog, but only after the engine configuration
        /// is defined.
        /// </summary>
        [CommandDescription("Specify...")]
        public void LoadData()
        {
            if (EngineConfigurationDefined())
            {
                EngineDataViewModel engineDataViewModel = new EngineDataViewModel(Model, CalculationContext);
                IModalDialog modalDialog = ModalDialogs.CreateModalDialog(engineDataViewModel);
                // Cloned before the dialog is shown because the dialog view model edits the live
                // Model. The clone is the only way to undo those edits on cancel.
                var modelCloned = this.Model.Clone();
                Utility.SetModalDialog(modalDialog, "Theoretical cylinder pressures");
                bool? dialogResult = modalDialog.ShowDialog();
                // A null dialog result counts as cancel, the same as false.
                if (!dialogResult.GetValueOrDefault())
                {
                    // The clone object itself becomes the model, so the edited instance is
                    // discarded.
                    this.Model = modelCloned;
                }
                else
                {
                    // On OK, the engine's cylinder pressure just entered becomes the active
                    // LoadProject pressure.
                    this.Model.LoadProject.CylinderPressure = this.Model.Engine.CylinderPressure;
                }
                // The pre-dialog clone is passed, so a stroke changed in the dialog resets the
                // crankpin eccentricity. On cancel, Model and the clone are the same object, so
                // the stroke matches.
                RefreshLoad(modelCloned);
            }
        }
        /// <summary>
        /// Shows a warning and returns false when the engine configuration is not yet defined.
        /// Callers then skip their dialog entirely.
        /// </summary>
        private bool EngineConfigurationDefined()
        {
            if (!this.Model.Engine.IsEngineConfigurationDefined)
            {
                this.CalculationContext.GetService<IMessageBox>().Show("Please input the engine configuration data first.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// refresh load while change the cylinder pressure
        /// </summary>
        private void RefreshLoad(Model.Project originalModel)
        {
            // Recalculation runs first, then geometry is synced with the engine, and the displays
            // are notified last so they read the new data.
            ReCalculateLoadData(this.Model);
            this.Model.Geometry.CylinderConfiguration = this.Model.Engine.CylinderConfiguration;
            // The eccentricity is reset to half the stroke when the stroke differs from the
            // comparison model, or when the eccentricity is zero or negative. A 400 mm stroke
            // gives 200 mm.
            if (originalModel.Engine.Stroke != this.Model.Engine.Stroke || this.Model.Geometry.CrankpinEccentricity.Amount <= 0)
            {
                this.Model.Geometry.CrankpinEccentricity = this.Model.Engine.Stroke / 2.0;
            }
            this.Model.CurrentMethodName = CurrentMethodName;
            Refresh();
            UpdateIsCrank();
        }

        /// <summary>
        /// Fills modelInput.LoadProject with connecting-rod forces, per-crank torque and crankpin
        /// stress, and sets the peak torque pair. Each step reads arrays stored by the step before,
        /// so the three regions must stay in this order.
        /// </summary>
        public void ReCalculateLoadData(Model.Project modelInput)
        {
            // Defaults to 360, so an engine type other than the two named still gets a 360-degree
            // span.
            var revolution = 360;

            if (modelInput.Engine.Type == EngineType.FourStroke)
                revolution = 720;
            if (modelInput.Engine.Type == EngineType.TwoStroke)
                revolution = 360;

            #region TangentialForce and RadialForce
            // These arrays are passed by ref to the calculation; the sizes given here are not what
            // the calculation returns.
            double[] TangentialForce = new double[1000];
            double[] TangentialMassForce = new double[1000];
            double[] TangentialGasForce = new double[1000];
            double[] RadialForce = new double[1000];
            double[] RadialMassForce = new double[1000];
            double[] RadialGasForce = new double[1000];

            // Half the stroke divided by the connecting rod length: a 0.4 m stroke with a 1.6 m
            // rod gives 0.125. A zero rod length gives an infinite or NaN value, since double
            // division does not throw.
            var lambda = 0.5 * modelInput.Engine.Stroke.ConvertTo(Length.Meter) / modelInput.Engine.ConnectingRodLength.ConvertTo(Length.Meter);

            // All inputs are converted to SI (kg, Pa, rpm, m). The six force arrays come back
            // through ref, replacing the 1000-element buffers allocated above.
            Utility.CN41_3_Jan2009_CalculateTangentialRadialForce(
                modelInput.Engine.MassConnectingRod.ConvertTo(Mass.Kilogram),
                modelInput.Engine.CrankshaftMassCylinder.ConvertTo(Mass.Kilogram),
                modelInput.Engine.ChargeAirPressure.ConvertTo(Pressure.Pa),
                lambda,
                modelInput.Engine.Speed.ConvertTo(RotationalSpeed.rpm),
                modelInput.Engine.Stroke.ConvertTo(Length.Meter),
                modelInput.Engine.CylinderDiameter.ConvertTo(Length.Meter),
                revolution,
                modelInput.LoadProject.CylinderPressure,
                modelInput.Engine.PressureBelowPiston.ConvertTo(Pressure.Pa),
                ref TangentialForce,
                ref TangentialMassForce,
                ref TangentialGasForce,
                ref RadialForce,
                ref RadialMassForce,
                ref RadialGasForce);

            // Written into modelInput.LoadProject regardless of the active method; displays for
            // other methods read their own projects instead.
            modelInput.LoadProject.TangentialForce = TangentialForce;
            modelInput.LoadProject.TangentialMassForce = TangentialMassForce;
            modelInput.LoadProject.TangentialGasForce = TangentialGasForce;
            modelInput.LoadProject.RadialForce = RadialForce;
            modelInput.LoadProject.RadialMassForce = RadialMassForce;
            modelInput.LoadProject.RadialGasForce = RadialGasForce;
            #endregion

            #region TorsionalStress
            // Twenty rows of 1000 values, one row per possible crank. The calculation receives
            // them by ref and may return different arrays.
            double[][] TorsionalStress = new double[20][];

            for (int i = 0; i < 20; i++)
                TorsionalStress[i] = new double[1000];

            // Reads the TangentialForce just stored on LoadProject, so this call depends on the
            // force step having finished first.
            Utility.CN41_3_Jan2009_CalculateTorqueStress(
                modelInput.Engine.Type == EngineType.FourStroke, modelInput.Engine.CylinderConfiguration == EngineCylinderConfiguration.InLine,
                    modelInput.Engine.CylindersPerBank, modelInput.Engine.Stroke.ConvertTo(Length.Meter), revolution,
                    modelInput.Engine.EngineFiringOrderBankA, modelInput.Engine.EngineFiringOrderBankB,
                    modelInput.Engine.EngineFiringOrderBankAAngle, modelInput.Engine.EngineFiringOrderBankBAngle,
                    modelInput.LoadProject.TangentialForce,
                    ref TorsionalStress);
            modelInput.LoadProject.TorsionalStress = TorsionalStress;
            #endregion

            #region TorqueStressInCrankpin
            double[] MinTorsStress = new double[1000];
            double[] MaxTorsStress = new double[1000];
            double[] AmpTorsStress = new double[1000];

            double[] MinTorque = new double[1000];
            double[] MaxTorque = new double[1000];
            double[] AmpTorque = new double[1000];

            // Reads the TorsionalStress stored just above and returns min, max and amplitude
            // arrays for both stress and torque. TorqueDisplay and StressDisplay index these
            // arrays by crank.
            Utility.CN41_3_Jan2009_CalculateTorqueStressInCrankpin(
                modelInput.Engine.CylindersPerBank,
                modelInput.Engine.CrankpinBoreDiameter.ConvertTo(Length.Meter), modelInput.Engine.CrankpinDiameter.ConvertTo(Length.Meter),
                modelInput.LoadProject.TorsionalStress, revolution,
                ref MinTorsStress,
                ref MaxTorsStress,
                ref AmpTorsStress,
                ref MinTorque,
                ref MaxTorque,
                ref AmpTorque);
            modelInput.LoadProject.MinTorsStress = MinTorsStress;
            modelInput.LoadProject.MaxTorsStress = MaxTorsStress;
            modelInput.LoadProject.AmpTorsStress = AmpTorsStress;

            modelInput.LoadProject.MinTorque = MinTorque;
            modelInput.LoadProject.MaxTorque = MaxTorque;
            modelInput.LoadProject.AmpTorque = AmpTorque;
            #endregion

            // With zero cylinders or more than twenty, MTmax and MTmin are not updated and keep
            // their previous values.
            if (modelInput.Engine.CylindersPerBank > 0 && modelInput.Engine.CylindersPerBank <= 20)
            {
                var index = 0;
                // Finds the crank with the largest torque amplitude. The strict comparison keeps
                // the first crank on ties: AmpTorque {120, 340, 340, 90} selects index 1.
                var tempmax = modelInput.LoadProject.AmpTorque[0];
                for (int i = 1; i < modelInput.Engine.CylindersPerBank; i++)
                {
                    if (modelInput.LoadProject.AmpTorque[i] > tempmax)
                    {
                        index = i;
                        tempmax = modelInput.LoadProject.AmpTorque[i];
                    }
                }

                // The max and min torque of that single crank become the project's MT pair, which
                // ParameterDisplay shows in its MT row for the "Load" method.
                modelInput.LoadProject.MTmax = modelInput.LoadProject.MaxTorque[index] * MomentOfForce.NewtonMeter;
                modelInput.LoadProject.MTmin = modelInput.LoadProject.MinTorque[index] * MomentOfForce.NewtonMeter;
            }
        }

        /// <summary>
        /// Opens the digitized cylinder pressure import dialog, but only after the engine
        /// configuration is defined. It uses the same clone, restore-on-cancel and RefreshLoad
        /// sequence as LoadData.
        /// </summary>
        [CommandDescription("Specify...")]
        public void Import()
        {
            if (EngineConfigurationDefined())
            {
                ImportDigitizedPressureCurvesViewModel importDigitizedPressureCurvesViewModel = new ImportDigitizedPressureCurvesViewModel(Model, CalculationContext);
                IModalDialog modalDialog = ModalDialogs.CreateModalDialog(importDigitizedPressureCurvesViewModel);
                var modelCloned = this.Model.Clone();
                Utility.SetModalDialog(modalDialog, "Digitized cylinder pressure curves");
                bool? dialogResult = modalDialog.ShowDialog();
                if (!dialogResult.GetValueOrDefault())
                {
                    this.Model = modelCloned;
                }
                else
                {
                    // On OK, the file path and imported curve are stored on LoadProject, and the
                    // curve becomes the active cylinder pressure for the recalculation in
                    // RefreshLoad.
                    this.Model.LoadProject.DigitialPressureCurveFilePath = importDigitizedPressureCurvesViewModel.FilePath;
                    this.Model.LoadProject.DigitizedCylinderPressure = importDigitizedPressureCurvesViewModel.DigitizedCylinderPressure;
                    this.Model.LoadProject.CylinderPressure = this.Model.LoadProject.DigitizedCylinderPressure;
                }
                RefreshLoad(modelCloned);
            }
        }

        /// <summary>
        /// Unlike LoadData and Import, this skips the engine configuration check and does not
        /// recalculate. It only switches the method and refreshes the displays.
        /// </summary>
        [CommandDescription("Specify...")]
        public void Harmonics()
        {
            HarmonicsViewModel harmonicsViewModel = new HarmonicsViewModel(Model, CalculationContext);
            IModalDialog modalDialog = ModalDialogs.CreateModalDialog(harmonicsViewModel);
            var modelCloned = this.Model.Clone();
            Utility.SetModalDialog(modalDialog, "Harmonic component files");
            bool? dialogResult = modalDialog.ShowDialog();
            if (!dialogResult.GetValueOrDefault())
            {
                this.Model = modelCloned;
            }
            // Set even when the dialog is cancelled, so the active method becomes "Harmonics" in
            // either case.
            this.Model.CurrentMethodName = "Harmonics";
            Refresh();
            UpdateIsCrank();
        }

        /// <summary>
        /// Opens the torsional vibration import dialog with the same clone-and-restore pattern. The
        /// method switches to "ImportFromTVC" whatever the dialog result.
        /// </summary>
        [CommandDescription("Specify...")]
        public void ImportFromTVC()
        {
            ImportFromTVCViewModel importFromTVCViewModel = new ImportFromTVCViewModel(Model, CalculationContext);
            IModalDialog modalDialog = ModalDialogs.CreateModalDialog(importFromTVCViewModel);
            var modelCloned = this.Model.Clone();
            Utility.SetModalDialog(modalDialog, "Import vibratory torques from Nauticus Torsional Vibration");
            bool? dialogResult = modalDialog.ShowDialog();
            if (!dialogResult.GetValueOrDefault())
            {
                this.Model = modelCloned;
            }
            this.Model.CurrentMethodName = "ImportFromTVC";
            Refresh();
            UpdateIsCrank();
        }

        /// <summary>
        /// Opens the manual alternating-force dialog with the same clone-and-restore pattern. The
        /// method switches to "Manual input" whatever the dialog result.
        /// </summary>
        [CommandDescription("Specify...")]
        public void ManualInput()
        {
            ManualInputViewModel manualInputViewModel = new ManualInputViewModel(Model, CalculationContext);
            IModalDialog modalDialog = ModalDialogs.CreateModalDialog(manualInputViewModel);
            var modelCloned = this.Model.Clone();
            Utility.SetModalDialog(modalDialog, "Specify alternating forces manually");
            bool? dialogResult = modalDialog.ShowDialog();
            if (!dialogResult.GetValueOrDefault())
            {
                this.Model = modelCloned;
            }
            this.Model.CurrentMethodName = "Manual input";
            Refresh();
            UpdateIsCrank();
        }

        /// <summary>
        /// Clears only the plot selection (crank), not which cranks exist (isCrank). The checkboxes
        /// stay enabled but unticked.
        /// </summary>
        [CommandDescription("Deselect all")]
        public void DeselectAll()
        {
            // Each crank raises its own name so its checkbox updates; the chart is redrawn once
            // after the loop.
            for (int i = 1; i <= 20; i++)
            {
                crank[i] = false;
                OnPropertyChanged("Crank" + i);
            }
            OnPropertyChanged("TorqueDiagram");
        }

        #endregion

        #region Tangential Force and Radial Force Diagram
        /// <summary>
        /// Toggles whether the tangential chart adds a mass-force series. Changing it re-raises
        /// "TangentialForceDiagram" so the chart rebuilds.
        /// </summary>
        private bool tangentialMass;
        [ParameterDescription(DisplayName = "Mass")]
        public bool TangentialMass
        {
            get { return tangentialMass; }
            set
            {
                if (tangentialMass != value)
                {
                    tangentialMass = value;
                    OnPropertyChanged("TangentialMass");
                    OnPropertyChanged("TangentialForceDiagram");
                }
            }
        }

        /// <summary>
        /// Toggles whether the tangential chart adds a gas-force series; changing it rebuilds the
        /// chart.
        /// </summary>
        private bool tangentialGas;
        [ParameterDescription(DisplayName = "Gas")]
        public bool TangentialGas
        {
            get { return tangentialGas; }
            set
            {
                if (tangentialGas != value)
                {
                    tangentialGas = value;
                    OnPropertyChanged("TangentialGas");
                    OnPropertyChanged("TangentialForceDiagram");
                }
            }
        }

        [ParameterDescription(DisplayName = "Tangential force:", IsReadOnly = true)]
        public Force TangentialForce { get; set; }

        /// <summary>
        /// Builds the tangential force chart for the active method on every read: a total-force
        /// series, then optional mass and gas series. All of them share one scale derived from the
        /// total force.
        /// </summary>
        public ChartDataItem TangentialForceDiagram
        {
            get
            {
                var strxLegend = "crank angle";
                var strYLegend = "Tangential force";
                var strLoadLegend = "Total force";
                var strMassLegend = "Mass force";
                var strGasLegend = "Gas force";
                var xDecimals = 0;
                var yDecimals = 0;

                var displayUnit = "kN";
                ChartDataItem chart = new ChartDataItem()
                {
                    Title = "Tangential force from connecting rod",
                    XLegend = strxLegend,
                    YLegend = strYLegend,
                    XDecimals = xDecimals,
                    YDecimals = yDecimals,
                    ToolBarVisible = false
                };
                chart.Series = new List<Serie>();

                // Starts at 360. Axis limits are set only for four-stroke (0 to 720) and
                // two-stroke (0 to 360); other engine types leave the axis limits unset.
                int totalCrankAngle = 360;
                if (this.Model.Engine.Type == EngineType.FourStroke)
                {
                    totalCrankAngle = 720;
                    chart.AxisXMin = 0;
                    chart.AxisXMax = 720;
                }

                if (this.Model.Engine.Type == EngineType.TwoStroke)
                {
                    totalCrankAngle = 360;
                    chart.AxisXMin = 0;
                    chart.AxisXMax = 360;
                }

                Force displayUnitAmount;
                // The total-force series is always added first, with one point per degree of crank
                // angle.
                Serie oneSerie = new Serie()
                {
                    SerieName = strLoadLegend,
                    X = new Angle[totalCrankAngle],
                    Y = new Force[totalCrankAngle]
                };
                chart.Series.Add(oneSerie);

                // One peak variable per method. Only the one matching the active method is
                // assigned; the rest stay 0 and are never read.
                double max0 = 0.0;
                double max1 = 0.0;
                double max2 = 0.0;
                double max3 = 0.0;
                double max4 = 0.0;

                switch (this.Model.CurrentMethodName)
                {
                    case "Load":
                        // Peak magnitude over the first totalCrankAngle values. When it reaches
                        // 1000 N, the Y legend unit becomes kN.
                        max0 = GetMaxScale(this.Model.LoadProject.TangentialForce, totalCrankAngle);
                        if (max0 >= 1000.0) chart.YLegendDisplayUnit = displayUnit; break;
                    case "Import":
                        max1 = GetMaxScale(this.Model.ImportProject.TangentialForce, totalCrankAngle);
                        if (max1 >= 1000.0) chart.YLegendDisplayUnit = displayUnit; break;
                    case "Harmonics":
                        max2 = GetMaxScale(this.Model.HarmonicsProject.TangentialForce, totalCrankAngle);
                        if (max2 >= 1000.0) chart.YLegendDisplayUnit = displayUnit; break;
                    case "Manual input":
                        max3 = GetMaxScale(this.Model.ManualInputProject.TangentialForce, totalCrankAngle);
                        if (max3 >= 1000.0) chart.YLegendDisplayUnit = displayUnit; break;
                    case "ImportFromTVC":
                        max4 = GetMaxScale(this.Model.ImportFromTVCProject.TangentialForce, totalCrankAngle);
                        if (max4 >= 1000.0) chart.YLegendDisplayUnit = displayUnit; break;
                    default: break;
                }

                // Each point's X is its crank angle in degrees, matching the array index.
                for (int i = 0; i < totalCrankAngle; i++)
                {
                    switch (this.Model.CurrentMethodName)
                    {
                        case "Load":
                            oneSerie.X[i] = i * Angle.Degree;
                            // Below 1000 the raw newtons are plotted. At or above 1000 each value
                            // is divided by 1000 but still tagged Force.Newton, so the plotted
                            // number is in kilonewtons to match the kN label. A 250000 N peak
                            // plots as 250.
                            if (max0 < 1000.0)
                                displayUnitAmount = this.Model.LoadProject.TangentialForce[i] * Force.Newton;
                            else
                                displayUnitAmount = this.Model.LoadProject.TangentialForce[i] / 1000 * Force.Newton;
                            oneSerie.Y[i] = displayUnitAmount; break;
                        case "Import":
                            oneSerie.X[i] = i * Angle.Degree;
                            if (max1 < 1000.0)
                                displayUnitAmount = this.Model.ImportProject.TangentialForce[i] * Force.Newton;
                            else
                                displayUnitAmount = this.Model.ImportProject.TangentialForce[i] / 1000 * Force.Newton;
                            oneSerie.Y[i] = displayUnitAmount; break;
                        case "Harmonics":
                            oneSerie.X[i] = i * Angle.Degree;
                            if (max2 < 1000.0)
                                displayUnitAmount = this.Model.HarmonicsProject.TangentialForce[i] * Force.Newton;
                            else
                                displayUnitAmount = this.Model.HarmonicsProject.TangentialForce[i] / 1000 * Force.Newton;
                            oneSerie.Y[i] = displayUnitAmount; break;
                        case "Manual input":
                            oneSerie.X[i] = i * Angle.Degree;
                            if (max3 < 1000.0)
                                displayUnitAmount = this.Model.ManualInputProject.TangentialForce[i] * Force.Newton;
                            else
                                displayUnitAmount = this.Model.ManualInputProject.TangentialForce[i] / 1000 * Force.Newton;
                            oneSerie.Y[i] = displayUnitAmount; break;
                        case "ImportFromTVC":
                            oneSerie.X[i] = i * Angle.Degree;
                            if (max4 < 1000.0)
                                displayUnitAmount = this.Model.ImportFromTVCProject.TangentialForce[i] * Force.Newton;
                            else
                                displayUnitAmount = this.Model.ImportFromTVCProject.TangentialForce[i] / 1000 * Force.Newton;
                            oneSerie.Y[i] = displayUnitAmount; break;
                        // An unknown method yields an all-zero total series, with every X at 0
                        // degrees.
                        default:
                            oneSerie.X[i] = 0 * Angle.Degree;
                            oneSerie.Y[i] = 0 * Force.Newton;
                            break;
                    }
                }

                // Mass forces are scaled with the total-force peak, not their own, so all series
                // on the chart stay in the same unit.
                if (TangentialMass)
                {
                    oneSerie = new Serie()
                    {
                        SerieName = strMassLegend,
                        X = new Angle[totalCrankAngle],
                        Y = new Force[totalCrankAngle]
                    };
                    chart.Series.Add(oneSerie);
                    for (int i = 0; i < totalCrankAngle; i++)
                    {
                        switch (this.Model.CurrentMethodName)
                        {
                            case "Load":
                                oneSerie.X[i] = i * Angle.Degree;
                                if (max0 < 1000.0)
                                    displayUnitAmount = this.Model.LoadProject.TangentialMassForce[i] * Force.Newton;
                                else
                                    displayUnitAmount = this.Model.LoadProject.TangentialMassForce[i] / 1000 * Force.Newton;
                                oneSerie.Y[i] = displayUnitAmount; break;
                            case "Import":
                                oneSerie.X[i] = i * Angle.Degree;
                                if (max1 < 1000.0)
                                    displayUnitAmount = this.Model.ImportProject.TangentialMassForce[i] * Force.Newton;
                                else
                                    displayUnitAmount = this.Model.ImportProject.TangentialMassForce[i] / 1000 * Force.Newton;
                                oneSerie.Y[i] = displayUnitAmount; break;
                            case "Harmonics":
                                oneSerie.X[i] = i * Angle.Degree;
                                if (max2 < 1000.0)
                                    displayUnitAmount = this.Model.HarmonicsProject.TangentialMassForce[i] * Force.Newton;
                                else
                                    displayUnitAmount = this.Model.HarmonicsProject.TangentialMassForce[i] / 1000 * Force.Newton;
                                oneSerie.Y[i] = displayUnitAmount; break;
                            case "Manual input":
                                oneSerie.X[i] = i * Angle.Degree;
                                if (max3 < 1000.0)
                                    displayUnitAmount = this.Model.ManualInputProject.TangentialMassForce[i] * Force.Newton;
                                else
                                    displayUnitAmount = this.Model.ManualInputProject.TangentialMassForce[i] / 1000 * Force.Newton;
                                oneSerie.Y[i] = displayUnitAmount; break;
                            case "ImportFromTVC":
                                oneSerie.X[i] = i * Angle.Degree;
                                if (max4 < 1000.0)
                                    displayUnitAmount = this.Model.ImportFromTVCProject.TangentialMassForce[i] * Force.Newton;
                                else
                                    displayUnitAmount = this.Model.ImportFromTVCProject.TangentialMassForce[i] / 1000 * Force.Newton;
                                oneSerie.Y[i] = displayUnitAmount; break;
                            // For an unknown method the mass series just added is removed and the
                            // loop ends at once.
                            default:
                                chart.Series.Remove(oneSerie);
                                i = totalCrankAngle; break;
                        }
                    }
                }

                // Gas forces also use the total-force peak for scaling; an unknown method removes
                // this series the same way.
                if (TangentialGas)
                {
                    oneSerie = new Serie()
                    {
                        SerieName = strGasLegend,
                        X = new Angle[totalCrankAngle],
                        Y = new Force[totalCrankAngle]
                    };
                    chart.Series.Add(oneSerie);
                    for (int i = 0; i < totalCrankAngle; i++)
                    {
                        switch (this.Model.CurrentMethodName)
                        {
                            case "Load":
                                oneSerie.X[i] = i * Angle.Degree;
                                if (max0 < 1000.0)
                                    displayUnitAmount = this.Model.LoadProject.TangentialGasForce[i] * Force.Newton;
                                else
                                    displayUnitAmount = this.Model.LoadProject.TangentialGasForce[i] / 1000 * Force.Newton;
                                oneSerie.Y[i] = displayUnitAmount; break;
                            case "Import":
                                oneSerie.X[i] = i * Angle.Degree;
                                if (max1 < 1000.0)
                                    displayUnitAmount = this.Model.ImportProject.TangentialGasForce[i] * Force.Newton;
                                else
                                    displayUnitAmount = this.Model.ImportProject.TangentialGasForce[i] / 1000 * Force.Newton;
                                oneSerie.Y[i] = displayUnitAmount; break;
                            case "Harmonics":
                                oneSerie.X[i] = i * Angle.Degree;
                                if (max2 < 1000.0)
                                    displayUnitAmount = this.Model.HarmonicsProject.TangentialGasForce[i] * Force.Newton;
                                else
                                    displayUnitAmount = this.Model.HarmonicsProject.TangentialGasForce[i] / 1000 * Force.Newton;
                                oneSerie.Y[i] = displayUnitAmount; break;
                            case "Manual input":
                                oneSerie.X[i] = i * Angle.Degree;
                                if (max3 < 1000.0)
                                    displayUnitAmount = this.Model.ManualInputProject.TangentialGasForce[i] * Force.Newton;
                                else
                                    displayUnitAmount = this.Model.ManualInputProject.TangentialGasForce[i] / 1000 * Force.Newton;
                                oneSerie.Y[i] = displayUnitAmount; break;
                            case "ImportFromTVC":
                                oneSerie.X[i] = i * Angle.Degree;
                                if (max4 < 1000.0)
                                    displayUnitAmount = this.Model.ImportFromTVCProject.TangentialGasForce[i] * Force.Newton;
                                else
                                    displayUnitAmount = this.Model.ImportFromTVCProject.TangentialGasForce[i] / 1000 * Force.Newton;
                                oneSerie.Y[i] = displayUnitAmount; break;
                            default:
                                chart.Series.Remove(oneSerie);
                                i = totalCrankAngle; break;
                        }
                    }
                }
                return chart;
            }
        }

        public Stream TangentialForceChart { get; set; }

        /// <summary>
        /// Toggles the radial chart's mass-force series; changing it rebuilds RadialForceDiagram.
        /// </summary>
        private bool radialMass;
        [ParameterDescription(DisplayName = "Mass")]
        public bool RadialMass
        {
            get { return radialMass; }
            set
            {
                if (radialMass != value)
                {
                    radialMass = value;
                    OnPropertyChanged("RadialMass");
                    OnPropertyChanged("RadialForceDiagram");
                }
            }
        }

        /// <summary>
        /// Toggles the radial chart's gas-force series; changing it rebuilds RadialForceDiagram.
        /// </summary>
        private bool radialGas;
        [ParameterDescription(DisplayName = "Gas")]
        public bool RadialGas
        {
            get { return radialGas; }
            set
            {
                if (radialGas != value)
                {
                    radialGas = value;
                    OnPropertyChanged("RadialGas");
                    OnPropertyChanged("RadialForceDiagram");
                }
            }
        }

        [ParameterDescription(DisplayName = "Radial force:", IsReadOnly = true)]
        public Force RadialForce { get; set; }

        /// <summary>
        /// Same construction and kN scaling rule as TangentialForceDiagram, built from the
        /// RadialForce, RadialMassForce and RadialGasForce arrays of the active method.
        /// </summary>
        public ChartDataItem RadialForceDiagram
        {
            get
            {
                var strxLegend = "crank angle";
                var strYLegend = "Radial force";
                var strLoadLegend = "Total force";
                var strMassLegend = "Mass force";
                var strGasLegend = "Gas force";
                var xDecimals = 0;
                var yDecimals = 0;

                var displayUnit = "kN";
                ChartDataItem chart = new ChartDataItem()
                {
                    Title = "Radial force from connecting rod",
                    XLegend = strxLegend,
                    YLegend = strYLegend,
                    XDecimals = xDecimals,
                    YDecimals = yDecimals,
                    ToolBarVisible = false
                };
                chart.Series = new List<Serie>();

                int totalCrankAngle = 360;
                if (this.Model.Engine.Type == EngineType.FourStroke)
                {
                    totalCrankAngle = 720;
                    chart.AxisXMin = 0;
                    chart.AxisXMax = 720;
                }

                if (this.Model.Engine.Type == EngineType.TwoStroke)
                {
                    totalCrankAngle = 360;
                    chart.AxisXMin = 0;
                    chart.AxisXMax = 360;
                }

                Force displayUnitAmount;
                Serie oneSerie = new Serie()
                {
                    SerieName = strLoadLegend,
                    X = new Angle[totalCrankAngle],
                    Y = new Force[totalCrankAngle]
                };
                chart.Series.Add(oneSerie);

                double max0 = 0.0;
                double max1 = 0.0;
                double max2 = 0.0;
                double max3 = 0.0;
                double max4 = 0.0;

                switch (this.Model.CurrentMethodName)
                {
                    case "Load":
                        // Peak magnitude of the radial total force decides the scale for this
                        // chart's total, mass and gas series.
                        max0 = GetMaxScale(this.Model.LoadProject.RadialForce, totalCrankAngle);
                        if (max0 >= 1000.0) chart.YLegendDisplayUnit = displayUnit; break;
                    case "Import":
                        max1 = GetMaxScale(this.Model.ImportProject.RadialForce, totalCrankAngle);
                        if (max1 >= 1000.0) chart.YLegendDisplayUnit = displayUnit; break;
                    case "Harmonics":
                        max2 = GetMaxScale(this.Model.HarmonicsProject.RadialForce, totalCrankAngle);
                        if (max2 >= 1000.0) chart.YLegendDisplayUnit = displayUnit; break;
                    case "Manual input":
                        max3 = GetMaxScale(this.Model.ManualInputProject.RadialForce, totalCrankAngle);
                        if (max3 >= 1000.0) chart.YLegendDisplayUnit = displayUnit; break;
                    case "ImportFromTVC":
                        max4 = GetMaxScale(this.Model.ImportFromTVCProject.RadialForce, totalCrankAngle);
                        if (max4 >= 1000.0) chart.YLegendDisplayUnit = displayUnit; break;
                    default: break;
                }

                for (int i = 0; i < totalCrankAngle; i++)
                {
                    switch (this.Model.CurrentMethodName)
                    {
                        case "Load":
                            oneSerie.X[i] = i * Angle.Degree;
                            if (max0 < 1000.0)
                                displayUnitAmount = this.Model.LoadProject.RadialForce[i] * Force.Newton;
                            else
                                displayUnitAmount = this.Model.LoadProject.RadialForce[i] / 1000 * Force.Newton;
                            oneSerie.Y[i] = displayUnitAmount; break;
                        case "Import":
                            oneSerie.X[i] = i * Angle.Degree;
                            if (max1 < 1000.0)
                                displayUnitAmount = this.Model.ImportProject.RadialForce[i] * Force.Newton;
                            else
                                displayUnitAmount = this.Model.ImportProject.RadialForce[i] / 1000 * Force.Newton;
                            oneSerie.Y[i] = displayUnitAmount; break;
                        case "Harmonics":
                            oneSerie.X[i] = i * Angle.Degree;
                            if (max2 < 1000.0)
                                displayUnitAmount = this.Model.HarmonicsProject.RadialForce[i] * Force.Newton;
                            else
                                displayUnitAmount = this.Model.HarmonicsProject.RadialForce[i] / 1000 * Force.Newton;
                            oneSerie.Y[i] = displayUnitAmount; break;
                        case "Manual input":
                            oneSerie.X[i] = i * Angle.Degree;
                            if (max3 < 1000.0)
                                displayUnitAmount = this.Model.ManualInputProject.RadialForce[i] * Force.Newton;
                            else
                                displayUnitAmount = this.Model.ManualInputProject.RadialForce[i] / 1000 * Force.Newton;
                            oneSerie.Y[i] = displayUnitAmount; break;
                        case "ImportFromTVC":
                            oneSerie.X[i] = i * Angle.Degree;
                            if (max4 < 1000.0)
                                displayUnitAmount = this.Model.ImportFromTVCProject.RadialForce[i] * Force.Newton;
                            else
                                displayUnitAmount = this.Model.ImportFromTVCProject.RadialForce[i] / 1000 * Force.Newton;
                            oneSerie.Y[i] = displayUnitAmount; break;
                        default:
                            oneSerie.X[i] = 0 * Angle.Degree;
                            oneSerie.Y[i] = 0 * Force.Newton;
                            break;
                    }
                }

                // Mass series for the radial chart, scaled with the radial total-force peak.
                if (RadialMass)
                {
                    oneSerie = new Serie()
                    {
                        SerieName = strMassLegend,
                        X = new Angle[totalCrankAngle],
                        Y = new Force[totalCrankAngle]
                    };
                    chart.Series.Add(oneSerie);
                    for (int i = 0; i < totalCrankAngle; i++)
                    {
                        switch (this.Model.CurrentMethodName)
                        {
                            case "Load":
                                oneSerie.X[i] = i * Angle.Degree;
                                if (max0 < 1000.0)
                                    displayUnitAmount = this.Model.LoadProject.RadialMassForce[i] * Force.Newton;
                                else
                                    displayUnitAmount = this.Model.LoadProject.RadialMassForce[i] / 1000 * Force.Newton;
                                oneSerie.Y[i] = displayUnitAmount; break;
                            case "Import":
                                oneSerie.X[i] = i * Angle.Degree;
                                if (max1 < 1000.0)
                                    displayUnitAmount = this.Model.ImportProject.RadialMassForce[i] * Force.Newton;
                                else
                                    displayUnitAmount = this.Model.ImportProject.RadialMassForce[i] / 1000 * Force.Newton;
                                oneSerie.Y[i] = displayUnitAmount; break;
                            case "Harmonics":
                                oneSerie.X[i] = i * Angle.Degree;
                                if (max2 < 1000.0)
                                    displayUnitAmount = this.Model.HarmonicsProject.RadialMassForce[i] * Force.Newton;
                                else
                                    displayUnitAmount = this.Model.HarmonicsProject.RadialMassForce[i] / 1000 * Force.Newton;
                                oneSerie.Y[i] = displayUnitAmount; break;
                            case "Manual input":
                                oneSerie.X[i] = i * Angle.Degree;
                                if (max3 < 1000.0)
                                    displayUnitAmount = this.Model.ManualInputProject.RadialMassForce[i] * Force.Newton;
                                else
                                    displayUnitAmount = this.Model.ManualInputProject.RadialMassForce[i] / 1000 * Force.Newton;
                                oneSerie.Y[i] = displayUnitAmount; break;
                            case "ImportFromTVC":
                                oneSerie.X[i] = i * Angle.Degree;
                                if (max4 < 1000.0)
                                    displayUnitAmount = this.Model.ImportFromTVCProject.RadialMassForce[i] * Force.Newton;
                                else
                                    displayUnitAmount = this.Model.ImportFromTVCProject.RadialMassForce[i] / 1000 * Force.Newton;
                                oneSerie.Y[i] = displayUnitAmount; break;
                            default:
                                chart.Series.Remove(oneSerie);
                                i = totalCrankAngle; break;
                        }
                    }
                }

                // Gas series for the radial chart, scaled the same way.
                if (RadialGas)
                {
                    oneSerie = new Serie()
                    {
                        SerieName = strGasLegend,
                        X = new Angle[totalCrankAngle],
                        Y = new Force[totalCrankAngle]
                    };
                    chart.Series.Add(oneSerie);
                    for (int i = 0; i < totalCrankAngle; i++)
                    {
                        switch (this.Model.CurrentMethodName)
                        {
                            case "Load":
                                oneSerie.X[i] = i * Angle.Degree;
                                if (max0 < 1000.0)
                                    displayUnitAmount = this.Model.LoadProject.RadialGasForce[i] * Force.Newton;
                                else
                                    displayUnitAmount = this.Model.LoadProject.RadialGasForce[i] / 1000 * Force.Newton;
                                oneSerie.Y[i] = displayUnitAmount; break;
                            case "Import":
                                oneSerie.X[i] = i * Angle.Degree;
                                if (max1 < 1000.0)
                                    displayUnitAmount = this.Model.ImportProject.RadialGasForce[i] * Force.Newton;
                                else
                                    displayUnitAmount = this.Model.ImportProject.RadialGasForce[i] / 1000 * Force.Newton;
                                oneSerie.Y[i] = displayUnitAmount; break;
                            case "Harmonics":
                                oneSerie.X[i] = i * Angle.Degree;
                                if (max2 < 1000.0)
                                    displayUnitAmount = this.Model.HarmonicsProject.RadialGasForce[i] * Force.Newton;
                                else
                                    displayUnitAmount = this.Model.HarmonicsProject.RadialGasForce[i] / 1000 * Force.Newton;
                                oneSerie.Y[i] = displayUnitAmount; break;
                            case "Manual input":
                                oneSerie.X[i] = i * Angle.Degree;
                                if (max3 < 1000.0)
                                    displayUnitAmount = this.Model.ManualInputProject.RadialGasForce[i] * Force.Newton;
                                else
                                    displayUnitAmount = this.Model.ManualInputProject.RadialGasForce[i] / 1000 * Force.Newton;
                                oneSerie.Y[i] = displayUnitAmount; break;
                            case "ImportFromTVC":
                                oneSerie.X[i] = i * Angle.Degree;
                                if (max4 < 1000.0)
                                    displayUnitAmount = this.Model.ImportFromTVCProject.RadialGasForce[i] * Force.Newton;
                                else
                                    displayUnitAmount = this.Model.ImportFromTVCProject.RadialGasForce[i] / 1000 * Force.Newton;
                                oneSerie.Y[i] = displayUnitAmount; break;
                            default:
                                chart.Series.Remove(oneSerie);
                                i = totalCrankAngle; break;
                        }
                    }
                }
                return chart;
            }
        }

        public Stream RadialForceChart { get; set; }
        #endregion

        #region Torque Diagram  
        /// <summary>
        /// IsCrank1 to IsCrank20 expose whether each crank exists. UpdateIsCrank sets them;
        /// changing one does not redraw the torque chart.
        /// </summary>
        public bool IsCrank1
        {
            get { return isCrank[1]; }
            set
            {
                if (isCrank[1] != value)
                {
                    isCrank[1] = value;
                    OnPropertyChanged("IsCrank1");
                }
            }
        }
        public bool IsCrank2
        {
            get { return isCrank[2]; }
            set
            {
                if (isCrank[2] != value)
                {
                    isCrank[2] = value;
                    OnPropertyChanged("IsCrank2");
                }
            }
        }
        public bool IsCrank3
        {
            get { return isCrank[3]; }
            set
            {
                if (isCrank[3] != value)
                {
                    isCrank[3] = value;
                    OnPropertyChanged("IsCrank3");
                }
            }
        }
        public bool IsCrank4
        {
            get { return isCrank[4]; }
            set
            {
                if (isCrank[4] != value)
                {
                    isCrank[4] = value;
                    OnPropertyChanged("IsCrank4");
                }
            }
        }
        public bool IsCrank5
        {
            get { return isCrank[5]; }
            set
            {
                if (isCrank[5] != value)
                {
                    isCrank[5] = value;
                    OnPropertyChanged("IsCrank5");
                }
            }
        }
        public bool IsCrank6
        {
            get { return isCrank[6]; }
            set
            {
                if (isCrank[6] != value)
                {
                    isCrank[6] = value;
                    OnPropertyChanged("IsCrank6");
                }
            }
        }
        public bool IsCrank7
        {
            get { return isCrank[7]; }
            set
            {
                if (isCrank[7] != value)
                {
                    isCrank[7] = value;
                    OnPropertyChanged("IsCrank7");
                }
            }
        }
        public bool IsCrank8
        {
            get { return isCrank[8]; }
            set
            {
                if (isCrank[8] != value)
                {
                    isCrank[8] = value;
                    OnPropertyChanged("IsCrank8");
                }
            }
        }
        public bool IsCrank9
        {
            get { return isCrank[9]; }
            set
            {
                if (isCrank[9] != value)
                {
                    isCrank[9] = value;
                    OnPropertyChanged("IsCrank9");
                }
            }
        }
        public bool IsCrank10
        {
            get { return isCrank[10]; }
            set
            {
                if (isCrank[10] != value)
                {
                    isCrank[10] = value;
                    OnPropertyChanged("IsCrank10");
                }
            }
        }
        public bool IsCrank11
        {
            get { return isCrank[11]; }
            set
            {
                if (isCrank[11] != value)
                {
                    isCrank[11] = value;
                    OnPropertyChanged("IsCrank11");
                }
            }
        }
        public bool IsCrank12
        {
            get { return isCrank[12]; }
            set
            {
                if (isCrank[12] != value)
                {
                    isCrank[12] = value;
                    OnPropertyChanged("IsCrank12");
                }
            }
        }
        public bool IsCrank13
        {
            get { return isCrank[13]; }
            set
            {
                if (isCrank[13] != value)
                {
                    isCrank[13] = value;
                    OnPropertyChanged("IsCrank13");
                }
            }
        }
        public bool IsCrank14
        {
            get { return isCrank[14]; }
            set
            {
                if (isCrank[14] != value)
                {
                    isCrank[14] = value;
                    OnPropertyChanged("IsCrank14");
                }
            }
        }
        public bool IsCrank15
        {
            get { return isCrank[15]; }
            set
            {
                if (isCrank[15] != value)
                {
                    isCrank[15] = value;
                    OnPropertyChanged("IsCrank15");
                }
            }
        }
        public bool IsCrank16
        {
            get { return isCrank[16]; }
            set
            {
                if (isCrank[16] != value)
                {
                    isCrank[16] = value;
                    OnPropertyChanged("IsCrank16");
                }
            }
        }
        public bool IsCrank17
        {
            get { return isCrank[17]; }
            set
            {
                if (isCrank[17] != value)
                {
                    isCrank[17] = value;
                    OnPropertyChanged("IsCrank17");
                }
            }
        }
        public bool IsCrank18
        {
            get { return isCrank[18]; }
            set
            {
                if (isCrank[18] != value)
                {
                    isCrank[18] = value;
                    OnPropertyChanged("IsCrank18");
                }
            }
        }
        public bool IsCrank19
        {
            get { return isCrank[19]; }
            set
            {
                if (isCrank[19] != value)
                {
                    isCrank[19] = value;
                    OnPropertyChanged("IsCrank19");
                }
            }
        }
        public bool IsCrank20
        {
            get { return isCrank[20]; }
            set
            {
                if (isCrank[20] != value)
                {
                    isCrank[20] = value;
                    OnPropertyChanged("IsCrank20");
                }
            }
        }
        /// <summary>
        /// Plot selection for cranks 1 to 20, indexed like isCrank with slot 0 unused.
        /// TorqueDiagram adds one series for each true entry.
        /// </summary>
        private bool[] crank = new bool[21];
        /// <summary>
        /// Crank1 to Crank20 toggle a crank's curve in the torque chart. A change re-raises
        /// "TorqueDiagram" so the chart rebuilds.
        /// </summary>
        [ParameterDescription(DisplayName = "1")]
        public bool Crank1
        {
            get { return crank[1]; }
            set
            {
                if (crank[1] != value)
                {
                    crank[1] = value;
                    OnPropertyChanged("Crank1");
                    OnPropertyChanged("TorqueDiagram");
                }
            }
        }
        [ParameterDescription(DisplayName = "2")]
        public bool Crank2
        {
            get { return crank[2]; }
            set
            {
                if (crank[2] != value)
                {
                    crank[2] = value;
                    OnPropertyChanged("Crank2");
                    OnPropertyChanged("TorqueDiagram");
                }
            }
        }

        [ParameterDescription(DisplayName = "3")]
        public bool Crank3
        {
            get { return crank[3]; }
            set
            {
                if (crank[3] != value)
                {
                    crank[3] = value;
                    OnPropertyChanged("Crank3");
                    OnPropertyChanged("TorqueDiagram");
                }
            }
        }

        [ParameterDescription(DisplayName = "4")]
        public bool Crank4
        {
            get { return crank[4]; }
            set
            {
                if (crank[4] != value)
                {
                    crank[4] = value;
                    OnPropertyChanged("Crank4");
                    OnPropertyChanged("TorqueDiagram");
                }
            }
        }

        [ParameterDescription(DisplayName = "5")]
        public bool Crank5
        {
            get { return crank[5]; }
            set
            {
                if (crank[5] != value)
                {
                    crank[5] = value;
                    OnPropertyChanged("Crank5");
                    OnPropertyChanged("TorqueDiagram");
                }
            }
        }

        [ParameterDescription(DisplayName = "6")]
        public bool Crank6
        {
            get { return crank[6]; }
            set
            {
                if (crank[6] != value)
                {
                    crank[6] = value;
                    OnPropertyChanged("Crank6");
                    OnPropertyChanged("TorqueDiagram");
                }
            }
        }

        [ParameterDescription(DisplayName = "7")]
        public bool Crank7
        {
            get { return crank[7]; }
            set
            {
                if (crank[7] != value)
                {
                    crank[7] = value;
                    OnPropertyChanged("Crank7");
                    OnPropertyChanged("TorqueDiagram");
                }
            }
        }

        [ParameterDescription(DisplayName = "8")]
        public bool Crank8
        {
            get { return crank[8]; }
            set
            {
                if (crank[8] != value)
                {
                    crank[8] = value;
                    OnPropertyChanged("Crank8");
                    OnPropertyChanged("TorqueDiagram");
                }
            }
        }

        [ParameterDescription(DisplayName = "9")]
        public bool Crank9
        {
            get { return crank[9]; }
            set
            {
                if (crank[9] != value)
                {
                    crank[9] = value;
                    OnPropertyChanged("Crank9");
                    OnPropertyChanged("TorqueDiagram");
                }
            }
        }

        [ParameterDescription(DisplayName = "10")]
        public bool Crank10
        {
            get { return crank[10]; }
            set
            {
                if (crank[10] != value)
                {
                    crank[10] = value;
                    OnPropertyChanged("Crank10");
                    OnPropertyChanged("TorqueDiagram");
                }
            }
        }

        [ParameterDescription(DisplayName = "11")]
        public bool Crank11
        {
            get { return crank[11]; }
            set
            {
                if (crank[11] != value)
                {
                    crank[11] = value;
                    OnPropertyChanged("Crank11");
                    OnPropertyChanged("TorqueDiagram");
                }
            }
        }

        [ParameterDescription(DisplayName = "12")]
        public bool Crank12
        {
            get { return crank[12]; }
            set
            {
                if (crank[12] != value)
                {
                    crank[12] = value;
                    OnPropertyChanged("Crank12");
                    OnPropertyChanged("TorqueDiagram");
                }
            }
        }

        [ParameterDescription(DisplayName = "13")]
        public bool Crank13
        {
            get { return crank[13]; }
            set
            {
                if (crank[13] != value)
                {
                    crank[13] = value;
                    OnPropertyChanged("Crank13");
                    OnPropertyChanged("TorqueDiagram");
                }
            }
        }

        [ParameterDescription(DisplayName = "14")]
        public bool Crank14
        {
            get { return crank[14]; }
            set
            {
                if (crank[14] != value)
                {
                    crank[14] = value;
                    OnPropertyChanged("Crank14");
                    OnPropertyChanged("TorqueDiagram");
                }
            }
        }

        [ParameterDescription(DisplayName = "15")]
        public bool Crank15
        {
            get { return crank[15]; }
            set
            {
                if (crank[15] != value)
                {
                    crank[15] = value;
                    OnPropertyChanged("Crank15");
                    OnPropertyChanged("TorqueDiagram");
                }
            }
        }

        [ParameterDescription(DisplayName = "16")]
        public bool Crank16
        {
            get { return crank[16]; }
            set
            {
                if (crank[16] != value)
                {
                    crank[16] = value;
                    OnPropertyChanged("Crank16");
                    OnPropertyChanged("TorqueDiagram");
                }
            }
        }

        [ParameterDescription(DisplayName = "17")]
        public bool Crank17
        {
            get { return crank[17]; }
            set
            {
                if (crank[17] != value)
                {
                    crank[17] = value;
                    OnPropertyChanged("Crank17");
                    OnPropertyChanged("TorqueDiagram");
                }
            }
        }

        [ParameterDescription(DisplayName = "18")]
        public bool Crank18
        {
            get { return crank[18]; }
            set
            {
                if (crank[18] != value)
                {
                    crank[18] = value;
                    OnPropertyChanged("Crank18");
                    OnPropertyChanged("TorqueDiagram");
                }
            }
        }

        [ParameterDescription(DisplayName = "19")]
        public bool Crank19
        {
            get { return crank[19]; }
            set
            {
                if (crank[19] != value)
                {
                    crank[19] = value;
                    OnPropertyChanged("Crank19");
                    OnPropertyChanged("TorqueDiagram");
                }
            }
        }

        [ParameterDescription(DisplayName = "20")]
        public bool Crank20
        {
            get { return crank[20]; }
            set
            {
                if (crank[20] != value)
                {
                    crank[20] = value;
                    OnPropertyChanged("Crank20");
                    OnPropertyChanged("TorqueDiagram");
                }
            }
        }

        /// <summary>
        /// Builds the per-crank torque chart for the active method on every read, adding one series
        /// per selected crank. The chart always carries at least one series.
        /// </summary>
        public ChartDataItem TorqueDiagram
        {
            get
            {

                var strxLegend = "crank angle";
                var strYLegend = "Torque";
                var xDecimals = 0;
                var yDecimals = 0;

                // Used as the Y legend unit when the torque peak across all cranks reaches 1000.
                var displayUnit = "kNm";
                ChartDataItem chart = new ChartDataItem()
                {
                    Title = "Torques through crank throws",
                    XLegend = strxLegend,
                    YLegend = strYLegend,
                    XDecimals = xDecimals,
                    YDecimals = yDecimals,
                    ToolBarVisible = false
                };
                chart.Series = new List<Serie>();
                int totalCrankAngle = 360;
                if (this.Model.Engine.Type == EngineType.FourStroke)
                {
                    totalCrankAngle = 720;
                    chart.AxisXMin = 0;
                    chart.AxisXMax = 720;
                }

                if (this.Model.Engine.Type == EngineType.TwoStroke)
                {
                    totalCrankAngle = 360;
                    chart.AxisXMin = 0;
                    chart.AxisXMax = 360;
                }

                // One scale per method. Only the active method's scale gets a value; CreateSerie
                // receives all five and picks the one it needs.
                double scaleLoadProject = 0.0, scaleImportProject = 0.0, scaleHarmonicsProject = 0.0, scaleManualInputProject = 0.0, scaleImportFromTVCProject = 0.0;
                switch (this.Model.CurrentMethodName)
                {
                    case "Load":
                        // Peak magnitude over the first CylindersPerBank crank rows and
                        // totalCrankAngle points of TorsionalStress.
                        scaleLoadProject = GetMaxScale(this.Model.LoadProject.TorsionalStress, this.Model.Engine.CylindersPerBank, totalCrankAngle);
                        if (scaleLoadProject >= 1000.0) chart.YLegendDisplayUnit = displayUnit; break;
                    case "Import":
                        scaleImportProject = GetMaxScale(this.Model.ImportProject.TorsionalStress, this.Model.Engine.CylindersPerBank, totalCrankAngle);
                        if (scaleImportProject >= 1000.0) chart.YLegendDisplayUnit = displayUnit; break;
                    case "Harmonics":
                        scaleHarmonicsProject = GetMaxScale(this.Model.HarmonicsProject.TorsionalStress, this.Model.Engine.CylindersPerBank, totalCrankAngle);
                        if (scaleHarmonicsProject >= 1000.0) chart.YLegendDisplayUnit = displayUnit; break;
                    case "Manual input":
                        scaleManualInputProject = GetMaxScale(this.Model.ManualInputProject.TorsionalStress, this.Model.Engine.CylindersPerBank, totalCrankAngle);
                        if (scaleManualInputProject >= 1000.0) chart.YLegendDisplayUnit = displayUnit; break;
                    case "ImportFromTVC":
                        scaleImportFromTVCProject = GetMaxScale(this.Model.ImportFromTVCProject.TorsionalStress, this.Model.Engine.CylindersPerBank, totalCrankAngle);
                        if (scaleImportFromTVCProject >= 1000.0) chart.YLegendDisplayUnit = displayUnit; break;
                    default: break;
                }

                // Only the five known method names get crank series; any other name falls through
                // to the placeholder below.
                if (this.Model.CurrentMethodName == "Load" || this.Model.CurrentMethodName == "Import" ||
                    this.Model.CurrentMethodName == "Harmonics" || this.Model.CurrentMethodName == "Manual input" ||
                    this.Model.CurrentMethodName == "ImportFromTVC")
                {
                    // Series are added in crank order 1 to 20, so the legend lists cranks in
                    // ascending order.
                    for (int i = 1; i <= 20; i++)
                    {
                        if (crank[i])
                        {
                            chart.Series.Add(CreateSerie(totalCrankAngle, i, scaleLoadProject, scaleImportProject, scaleHarmonicsProject, scaleManualInputProject, scaleImportFromTVCProject));
                        }
                    }
                }

                // With no crank selected, or an unknown method, a single all-zero placeholder
                // series keeps the chart from being empty.
                if (chart.Series.Count == 0)
                {
                    chart.Series.Add(CreateSerie(totalCrankAngle, 0, scaleLoadProject, scaleImportProject, scaleHarmonicsProject, scaleManualInputProject, scaleImportFromTVCProject));
                }

                return chart;
            }
        }

        public Stream TorqueChart { get; set; }
        #endregion

        #region private methods
        /// <summary>
        /// Builds one chart series. serialIndex 0 gives an unnamed zero-filled placeholder; 1 to 20
        /// read that crank's torque row from the active method's project.
        /// </summary>
        private Serie CreateSerie(int totalCrankAngle, int serialIndex, double scaleLoadProject, double scaleImportProject, double scaleHarmonicsProject, double scaleManualInputProject, double scaleImportFromTVCProject)
        {
            Serie oneSerie = new Serie();
            MomentOfForce displayUnitAmount;
            // The placeholder has no SerieName, and every point is at 0 degrees and 0 Nm.
            if (serialIndex == 0)
            {
                oneSerie.X = new Angle[totalCrankAngle];
                oneSerie.Y = new MomentOfForce[totalCrankAngle];
                for (int i = 0; i < totalCrankAngle; i++)
                {
                    oneSerie.X[i] = 0 * Angle.Degree;
                    oneSerie.Y[i] = 0 * MomentOfForce.NewtonMeter;
                }
                return oneSerie;
            }

            // Named after the 1-based crank number, for example "crank 3".
            oneSerie.SerieName = "crank " + serialIndex;
            oneSerie.X = new Angle[totalCrankAngle];
            oneSerie.Y = new MomentOfForce[totalCrankAngle];

            for (int i = 0; i < totalCrankAngle; i++)
            {
                switch (this.Model.CurrentMethodName)
                {
                    case "Load":
                        oneSerie.X[i] = i * Angle.Degree;
                        // Crank n reads row n-1 of TorsionalStress, since rows are zero-based.
                        // Values are divided by 1000 when the chart's scale reached 1000, matching
                        // the kNm label.
                        if (scaleLoadProject < 1000.0)
                            displayUnitAmount = this.Model.LoadProject.TorsionalStress[serialIndex - 1][i] * MomentOfForce.NewtonMeter;
                        else
                            displayUnitAmount = this.Model.LoadProject.TorsionalStress[serialIndex - 1][i] / 1000 * MomentOfForce.NewtonMeter;
                        oneSerie.Y[i] = displayUnitAmount; break;
                    case "Import":
                        oneSerie.X[i] = i * Angle.Degree;
                        if (scaleImportProject < 1000.0)
                            displayUnitAmount = this.Model.ImportProject.TorsionalStress[serialIndex - 1][i] * MomentOfForce.NewtonMeter;
                        else
                            displayUnitAmount = this.Model.ImportProject.TorsionalStress[serialIndex - 1][i] / 1000 * MomentOfForce.NewtonMeter;
                        oneSerie.Y[i] = displayUnitAmount; break;
                    case "Harmonics":
                        oneSerie.X[i] = i * Angle.Degree;
                        if (scaleHarmonicsProject < 1000.0)
                            displayUnitAmount = this.Model.HarmonicsProject.TorsionalStress[serialIndex - 1][i] * MomentOfForce.NewtonMeter;
                        else
                            displayUnitAmount = this.Model.HarmonicsProject.TorsionalStress[serialIndex - 1][i] / 1000 * MomentOfForce.NewtonMeter;
                        oneSerie.Y[i] = displayUnitAmount; break;
                    case "Manual input":
                        oneSerie.X[i] = i * Angle.Degree;
                        if (scaleManualInputProject < 1000.0)
                            displayUnitAmount = this.Model.ManualInputProject.TorsionalStress[serialIndex - 1][i] * MomentOfForce.NewtonMeter;
                        else
                            displayUnitAmount = this.Model.ManualInputProject.TorsionalStress[serialIndex - 1][i] / 1000 * MomentOfForce.NewtonMeter;
                        oneSerie.Y[i] = displayUnitAmount; break;
                    case "ImportFromTVC":
                        oneSerie.X[i] = i * Angle.Degree;
                        if (scaleImportFromTVCProject < 1000.0)
                            displayUnitAmount = this.Model.ImportFromTVCProject.TorsionalStress[serialIndex - 1][i] * MomentOfForce.NewtonMeter;
                        else
                            displayUnitAmount = this.Model.ImportFromTVCProject.TorsionalStress[serialIndex - 1][i] / 1000 * MomentOfForce.NewtonMeter;
                        oneSerie.Y[i] = displayUnitAmount; break;
                    // An unknown method leaves every point at its default value; TorqueDiagram
                    // only calls this for known methods or with index 0.
                    default:
                        break;
                }
            }

            return oneSerie;
        }

        /// <summary>
        /// Resets both crank arrays, then marks cranks 1..CylindersPerBank as existing and
        /// selected, and redraws the torque chart once.
        /// </summary>
        private void UpdateIsCrank()
        {
            for (int i = 1; i <= 20; i++)
            {
                // Clearing all twenty first removes flags left over from an engine that had more
                // cranks.
                crank[i] = isCrank[i] = false;
                OnPropertyChanged("Crank" + i);
                OnPropertyChanged("IsCrank" + i);
            }

            // With 6 cylinders per bank, cranks 1 to 6 become available and ticked and 7 to 20
            // stay off. Zero, or more than twenty, leaves all cranks off.
            if (this.Model.Engine.CylindersPerBank > 0 && this.Model.Engine.CylindersPerBank <= 20)
            {
                for (int i = 1; i <= this.Model.Engine.CylindersPerBank; i++)
                {
                    crank[i] = isCrank[i] = true;
                    OnPropertyChanged("IsCrank" + i);
                    OnPropertyChanged("Crank" + i);
                }
            }

            OnPropertyChanged("TorqueDiagram");
        }

        /// <summary>
        /// max absolute array value
        /// </summary>
        private double GetMaxScale(double[] array, int length)
        {
            // Returns the largest absolute value among the first length entries, or 0 when length
            // is zero or negative.
            if (length <= 0) return 0;
            var max = 0.0;
            var min = 0.0;
            // The Count() check keeps Max() and Min() from throwing on an empty array; an empty
            // array yields 0.
            if (array.Where((c, index) => index < length).Count() > 0)
            {
                max = array.Where((c, index) => index < length).Max();
                min = array.Where((c, index) => index < length).Min();
            }
            // Both extremes are compared by magnitude: {-1200, 300, 800} gives max 800 and min
            // -1200, so the result is 1200.
            return Math.Max(Math.Abs(max), Math.Abs(min));
        }

        /// <summary>
        /// Largest absolute value across the first length1 rows and first length2 columns. Zero is
        /// returned for non-positive sizes or more than twenty rows.
        /// </summary>
        private double GetMaxScale(double[][] array, int length1, int length2)
        {
            if (length1 <= 0 || length2 <= 0 || length1 > 20) return 0;
            var max = 0.0;
            var min = 0.0;
            // In this loop the variable named min holds each row's maximum, and max keeps the
            // largest of them. Starting at 0, max never goes below zero.
            for (int k = 0; k < length1; k++)
            {
                if (array[k].Where((c, index) => index < length2).Count() > 0)
                {
                    min = array[k].Where((c, index) => index < length2).Max();
                }
                max = Math.Max(max, min);
            }
            var max1 = 0.0;
            min = 0.0;
            // This loop keeps the smallest row minimum in max1. Starting at 0, max1 never goes
            // above zero.
            for (int k = 0; k < length1; k++)
            {
                if (array[k].Where((c, index) => index < length2).Count() > 0)
                {
                    min = array[k].Where((c, index) => index < length2).Min();
                }
                max1 = Math.Min(max1, min);
            }
            // Rows {-500, 2000} and {-3000, 100} give max 2000 and max1 -3000, so the result is
            // 3000.
            return Math.Max(Math.Abs(max), Math.Abs(max1));
        }

        /// <summary>
        /// Sets the method radio buttons from Model.CurrentMethodName, then announces all five in
        /// one batch.
        /// </summary>
        private void RefreshMethod()
        {
            // The chained assignment runs right to left, so all five fields are cleared before the
            // IsImportFromTVC and IsManualInput setters run. Those setters then see no change and
            // raise nothing.
            IsManualInput = IsImportFromTVC = isImportFromTVC = isManualInput = isHarmonics = isImport = isTheoretical = false;
            switch (this.Model.CurrentMethodName)
            {
                // A "Load" project shows as the digitized import option when the model uses the
                // digitized method, and as theoretical otherwise.
                case "Load": if (this.Model.IsDigitizedMethod) { isImport = true; } else { isTheoretical = true; } break;
                case "Import": isImport = true; break;
                case "Harmonics": isHarmonics = true; break;
                case "Manual input": isManualInput = true; break;
                case "ImportFromTVC": isImportFromTVC = true; break;
                default: break;
            }
            // Raised unconditionally, because the fields above were written directly and bypassed
            // the change-detecting setters.
            OnPropertyChanged("IsTheoretical");
            OnPropertyChanged("IsImport");
            OnPropertyChanged("IsHarmonics");
            OnPropertyChanged("IsManualInput");
            OnPropertyChanged("IsImportFromTVC");
        }
        #endregion
    }
}
