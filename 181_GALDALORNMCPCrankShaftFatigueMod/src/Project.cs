/*
 * Holds one crankshaft fatigue project and derives from its inputs the numbers that the stress
 * concentration factor (SCF) calculation needs. The Engine, Geometry and Material getters create
 * their objects on first read. Engine and Material also copy shared dimensions from Geometry on
 * every read, so Geometry is the source for diameters, fillet radii and web thickness. The ratio
 * properties divide those dimensions by the crankpin or journal diameter. UpdateScfOnSurface and
 * UpdateScfSubsurface pass the ratios to Utility.CalculateSCFs, together with meter and degree
 * values; it writes its results by ref into the SCF fields, and change notifications then refresh
 * the views. The IsIACS and IsMELVENIX flags drive the Visibility properties, and the
 * CalculationStandardChanged event pushes them onto Geometry, Material and the manual input data
 * set.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using System.Xml.Serialization;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;
using System.ComponentModel;

namespace GALDALOR.NMCP.CrankShaftFatigue.Model
{
    /// <summary>
    /// Root of a crankshaft fatigue project as saved to XML. It holds the engine, geometry and
    /// material inputs and the load data sets. It derives the dimension ratios and stress
    /// concentration factors (SCF) for the IACS and MELVENIX standards, both on the surface and
    /// below it. It also works out which result fields the screens show.
    /// </summary>
    [XmlRoot(ElementName = "CrankShaftFatigue", Namespace = "", IsNullable = false)]
    public class Project : DataModelBase
    {
        #region Fields

        /// <summary>
        /// The two standard flags are independent, not exclusive: both can be true at once, and
        /// both start true in every constructor.
        /// </summary>
        private bool _isMELVENIX;
        private bool _isIACS;
        /// <summary>
        /// Backing fields for the lazily created input objects. The getters replace null with a new
        /// instance, so callers going through the properties never see null.
        /// </summary>
        private Engine _engineData;
        private Geometry _geometryData;
        private Material _materialData;

        /// <summary>
        /// Besides explicit assignment, every lazy data-set getter writes this name when it creates
        /// its CrankShaft. That makes the value depend on which data set was first read last.
        /// </summary>
        private string _currentMethodName;
        private bool _isdigitizedMethod;
        /// <summary>
        /// One CrankShaft per way of supplying load data: load, import, harmonics, manual input and
        /// import from TVC. Each is created on first read of its property.
        /// </summary>
        private CrankShaft _loadProject;
        private CrankShaft _importProject;
        private CrankShaft _harmonicsProject;
        private CrankShaft _manualInputProject;
        private CrankShaft _importFromTVCProject;
        /// <summary>
        /// A plain flag: its property raises no change notification.
        /// </summary>
        private bool isLoadDataOptionalInput;

        /// <summary>
        /// When true, the subsurface SCF values are entered by the user, and UpdateScfSubsurface
        /// leaves the fields alone instead of recalculating them.
        /// </summary>
        private bool _isManualInputSubsurfaceSCF;
        /// <summary>
        /// These are public fields, not auto-properties, because UpdateScfSubsurface passes them by
        /// ref to Utility.CalculateSCFs, and C# cannot pass a property by ref. Values suffixed
        /// _CIMAC are shown under IACS labels in their ParameterDescription attributes.
        /// </summary>
        public double alfaB_Subsurface_CIMAC = 0.0;
        public double alfaT_Subsurface_CIMAC = 0.0;
        public double betaB_Subsurface_CIMAC = 0.0;
        public double betaT_Subsurface_CIMAC = 0.0;
        public double betaQ_Subsurface_CIMAC = 0.0;
        public double gammaB_Subsurface_CIMAC = 0.0;
        public double gammaT_Subsurface_CIMAC = 0.0;
        /// <summary>
        /// MELVENIX subsurface results: the same seven factors as the IACS set above plus gammaBG
        /// and gammaTG, nine in all. They are also filled by ref and are reached from outside only
        /// through the properties.
        /// </summary>
        private double alfaB_Subsurface_MELVENIX = 0.0;
        private double alfaT_Subsurface_MELVENIX = 0.0;
        private double betaB_Subsurface_MELVENIX = 0.0;
        private double betaT_Subsurface_MELVENIX = 0.0;
        private double betaQ_Subsurface_MELVENIX = 0.0;
        private double gammaB_Subsurface_MELVENIX = 0.0;
        private double gammaT_Subsurface_MELVENIX = 0.0;
        private double gammaBG_Subsurface_MELVENIX = 0.0;
        private double gammaTG_Subsurface_MELVENIX = 0.0;


        /// <summary>
        /// The on-surface counterpart of _isManualInputSubsurfaceSCF: when true, UpdateScfOnSurface
        /// leaves the on-surface SCF fields unchanged.
        /// </summary>
        private bool _isSurfaceHardeningManualInput;
        /// <summary>
        /// On-surface SCF results, written by ref in UpdateScfOnSurface. Writing through ref skips
        /// the property setters, so that method raises the change notifications itself afterwards.
        /// </summary>
        public double alfaB_CIMAC = 0.0;
        public double alfaT_CIMAC = 0.0;
        public double betaB_CIMAC = 0.0;
        public double betaT_CIMAC = 0.0;
        public double betaQ_CIMAC = 0.0;
        public double gammaB_CIMAC = 0.0;
        public double gammaT_CIMAC = 0.0;
        public double alfaB_MELVENIX = 0.0;
        public double alfaT_MELVENIX = 0.0;
        public double betaB_MELVENIX = 0.0;
        public double betaT_MELVENIX = 0.0;
        public double betaQ_MELVENIX = 0.0;
        public double gammaB_MELVENIX = 0.0;
        public double gammaT_MELVENIX = 0.0;
        public double gammaBG_MELVENIX = 0.0;
        public double gammaTG_MELVENIX = 0.0;
        #endregion
        /// <summary>
        /// Both quantities start at zero. Their setters compare Amount against these values, so the
        /// fields must never be null.
        /// </summary>
        private VibratoryStress _maxTauN = new VibratoryStress(0);
        private MomentOfForce _mtmax = new MomentOfForce(0);

        #region Event

        /// <summary>
        /// A parameterless event, raised only when IsMELVENIX or IsIACS actually changes value. The
        /// constructors and Clone attach UpdateCalculationStandard so that the new flags reach the
        /// child objects.
        /// </summary>
        public event CalculationStandardChangedEventHandler CalculationStandardChanged;

        #endregion

        #region Construcor

        /// <summary>
        /// The parameterless constructor, used when a project is created empty. The flags are
        /// written to the fields directly, so no change notifications are raised here.
        /// </summary>
        public Project()
            : base()
        {
            // Subscribes the project's own handler. Without it, toggling a standard would update
            // this object's visibility properties but not the flags held by Geometry, Material and
            // ManualInputProject.
            CalculationStandardChanged +=
                new CalculationStandardChangedEventHandler(UpdateCalculationStandard);
            // Both standards are on by default. This matches the DefaultValue(true) attributes, so
            // a saved file that omits the flags reads back as both selected.
            _isMELVENIX = true;
            _isIACS = true;

        }

        /// <summary>
        /// Same setup as the parameterless constructor, but it also records which load method the
        /// project starts with.
        /// </summary>
        public Project(string currentMethodName)
            : base()
        {
            CalculationStandardChanged +=
                new CalculationStandardChangedEventHandler(UpdateCalculationStandard);
            // Goes through the setter, so a change notification for CurrentMethodName is raised
            // during construction.
            this.CurrentMethodName = currentMethodName;
            _isMELVENIX = true;
            _isIACS = true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Raises PropertyChanged for the project property the expression names.
        /// </summary>
        private void OnPropertyChanged(Expression<Func<Project, object>> expression, bool isDataModel)
        {
            // The property name is taken from the lambda, for example v => v.IsIACS gives
            // "IsIACS". Renaming a property therefore keeps its notifications in step, where a
            // string literal would not. The flag is passed on unchanged to the base overload.
            OnPropertyChanged(expression.GetPropertyInfo().Name, isDataModel);
        }

        /// <summary>
        /// Makes a copy by saving this project to a temporary file in binary format and loading it
        /// back. The loaded object is a new instance built from the file contents, not a reference
        /// to this one.
        /// </summary>
        public Project Clone()
        {
            // A context-wide flag, held true only around the save and load pair and cleared once
            // both have returned.
            CalculationContext.IsSerializing = true;
            // The file name is fixed, so every clone writes to the same file in the temp folder
            // and overwrites the file from the previous call.
            string serializedFileName = System.IO.Path.Combine(FileVisitor.GetTempPath(), "SerializedObject_CrankShaftFatigue.dat");

            // Serialize object to file
            ObjectXMLSerializer<Project>.Save(this, serializedFileName,
                                                            SerializedFormat.Binary);
            // The loader builds a new Project from the file. Everything the clone holds comes from
            // what the save step wrote.
            Project cloned = ObjectXMLSerializer<Project>.Load(serializedFileName,
                                                            SerializedFormat.Binary);

            CalculationContext.IsSerializing = false;

            // Attaches the clone's own handler. Toggling a standard on the clone then updates the
            // clone's children, not those of the original.
            cloned.CalculationStandardChanged +=
               new CalculationStandardChangedEventHandler(cloned.UpdateCalculationStandard);
            return cloned;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Builds a new list on each read. Every entry goes through its lazy getter, so reading
        /// Children creates any missing object and runs its side effects. With all data sets still
        /// null, CurrentMethodName ends up "ImportFromTVC", because that getter runs last.
        /// </summary>
        public override IList<NotifyPropertyChangedBase> Children
        {
            get
            {
                return new List<NotifyPropertyChangedBase>()
                           {
                               this.Engine,
                               this.Geometry,
                               this.Material,
                               this.LoadProject,
                               this.ImportProject,
                               this.HarmonicsProject,
                               this.ManualInputProject,
                               this.ImportFromTVCProject,
                           };
            }
        }

        /// <summary>
        /// Plain descriptive strings without change notification, so views bound to them do not
        /// refresh when they are set in code.
        /// </summary>
        public string Manufacturer { get; set; }
        public string EngineModel { get; set; }
        public string ProjectReference { get; set; }
        public string CrankshaftDrawingNumber { get; set; }

        /// <summary>
        /// With DefaultValue(true), XmlSerializer writes no element when the flag is true. A
        /// missing element on load leaves the constructor's true in place, so only a false value
        /// needs to be stored.
        /// </summary>
        [DefaultValue(true)]
        public bool IsMELVENIX
        {
            get { return _isMELVENIX; }
            set
            {
                // Assigning the current value does nothing. This stops repeated assignments from
                // raising events and re-running UpdateCalculationStandard.
                if (_isMELVENIX != value)
                {
                    _isMELVENIX = value;
                    // The field is updated before any notification, so handlers that read
                    // IsMELVENIX or IsMELVENIXSelected see the new value.
                    this.OnPropertyChanged(v => v.IsMELVENIX, true);
                    this.OnPropertyChanged(v => v.IsMELVENIXSelected, true);

                    // More events for subsurface and on surface
                    this.OnPropertyChanged(c => c.IsCrankpinFilletSubScf_MELVENIX, false);
                    // Only the _MELVENIX visibility properties are raised, because they are the
                    // only ones that read IsMELVENIX. The generic ones such as IsCrankpinFillet do
                    // not depend on the selected standard.
                    this.OnPropertyChanged(c => c.IsCrankpinFillet_MELVENIX, false);
                    this.OnPropertyChanged(c => c.IsCrankPinBearingSurfaceSubScf_MELVENIX, false);
                    this.OnPropertyChanged(c => c.IsCrankPinBearingSurface_MELVENIX, false);
                    this.OnPropertyChanged(c => c.IsJournalBearingSurfaceSubScf_MELVENIX, false);
                    this.OnPropertyChanged(c => c.IsJournalBearingSurface_MELVENIX, false);
                    this.OnPropertyChanged(c => c.IsJournalFilletSubScf_MELVENIX, false);
                    this.OnPropertyChanged(c => c.IsJournalFillet_MELVENIX, false);
                    

                    // Raised last, after all property notifications. UpdateCalculationStandard
                    // then copies both flags onto the children. The null check covers the case
                    // where no handler is attached.
                    if (CalculationStandardChanged != null)
                    {
                        CalculationStandardChanged();
                    }
                }

            }
        }

        /// <summary>
        /// Mirrors IsMELVENIX: the same no-op on an unchanged value and the same order of
        /// notifications followed by the standard-changed event.
        /// </summary>
        [DefaultValue(true)]
        public bool IsIACS
        {
            get { return _isIACS; }
            set
            {
                if (_isIACS != value)
                {
                    _isIACS = value;
                    this.OnPropertyChanged(v => v.IsIACS, true);
                    this.OnPropertyChanged(v => v.IsIACSSelected, false);

                    // More events for subsurface and on surface
                    this.OnPropertyChanged(c => c.IsCrankpinFilletSubScf_IACS, false);
                    this.OnPropertyChanged(c => c.IsCrankpinFillet_IACS, false);
                    this.OnPropertyChanged(c => c.IsCrankPinBearingSurfaceSubScf_IACS, false);
                    this.OnPropertyChanged(c => c.IsCrankPinBearingSurface_IACS, false);
                    this.OnPropertyChanged(c => c.IsJournalBearingSurfaceSubScf_IACS, false);
                    this.OnPropertyChanged(c => c.IsJournalBearingSurface_IACS, false);
                    this.OnPropertyChanged(c => c.IsJournalFilletSubScf_IACS, false);
                    this.OnPropertyChanged(c => c.IsJournalFillet_IACS, false);

                    if (CalculationStandardChanged != null)
                    {
                        CalculationStandardChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Derived from IsIACS on each read and never stored, so it is kept out of the XML. It
        /// follows IsIACS only when the setter raises its notification.
        /// </summary>
        [XmlIgnore]
        public System.Windows.Visibility IsIACSSelected
        {
            get
            {
                return IsIACS ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Derived on each read from IsMELVENIX and not serialized. The IsMELVENIX setter raises
        /// its change notification.
        /// </summary>
        [XmlIgnore]
        public System.Windows.Visibility IsMELVENIXSelected
        {
            get
            {
                return IsMELVENIX ? Visibility.Visible : Visibility.Collapsed;
            }
        }


        /// <summary>
        /// Returns the engine data, creating it on first read.
        /// </summary>
        [ParameterDescription(DisplayName="Engine data")]
        public Engine Engine
        {
            get
            {
                if (_engineData == null)
                {
                    _engineData = new Engine();
                }

                // These three values are copied from Geometry on every read. A value set directly
                // on the Engine object is overwritten the next time Engine is read through the
                // project. Reading Geometry here may itself create the geometry object.
                _engineData.MassConnectingRod = this.Geometry.MassConrod;
                _engineData.CrankpinBoreDiameter = this.Geometry.CrankpinBoreDiameter;
                _engineData.CrankpinDiameter = this.Geometry.CrankpinDiameter;

                return _engineData;
            }
            // The setter stores the object without copying. The next read of Engine copies the
            // three Geometry values into it.
            set
            {
                if (_engineData != value)
                {
                    _engineData = value;

                    this.OnPropertyChanged(v => v.Engine, true);
                }
            }
        }

        /// <summary>
        /// Geometry is the source for the dimensions that Engine and Material copy, and for every
        /// ratio property below.
        /// </summary>
        [ParameterDescription(DisplayName = "Geometry data")]
        public Geometry Geometry
        {
            get
            {
                if (_geometryData == null)
                {
                    // A new geometry object gets the project's current standard flags. Later
                    // toggles reach it through UpdateCalculationStandard.
                    _geometryData = new Geometry();
                    _geometryData.IsMELVENIXSelected = IsMELVENIX;
                    _geometryData.IsIACSSelected = IsIACS;
                }
                return _geometryData;
            }
            // The value must not be null, because the flags are written onto it before the change
            // is announced.
            set
            {
                if (_geometryData != value)
                {
                    _geometryData = value;
                    _geometryData.IsMELVENIXSelected = IsMELVENIX;
                    _geometryData.IsIACSSelected = IsIACS;

                    this.OnPropertyChanged(v => v.Geometry, true);
                }
            }
        }

        /// <summary>
        /// Returns the material data, creating it on first read and refreshing its copied
        /// dimensions from Geometry each time.
        /// </summary>
        [ParameterDescription(DisplayName = "Material data")]
        public Material Material
        {
            get
            {
                if (_materialData == null)
                {
                    _materialData = new Material();
                    _materialData.IsMELVENIXSelected = IsMELVENIX;
                    _materialData.IsIACSSelected = IsIACS;

                }

                // Copies six values from Geometry on every read. Material.Type therefore always
                // equals Geometry.Type when read through the project; DWred and the semi-built
                // argument in the SCF updates depend on it.
                _materialData.Type = this.Geometry.Type;
                _materialData.CrankpinFilletRadius = this.Geometry.CrankpinFilletRadius;
                _materialData.CrankpinDiameter = this.Geometry.CrankpinDiameter;
                _materialData.JournalFilletRadius = this.Geometry.JournalFilletRadius;
                _materialData.JournalDiameter = this.Geometry.JournalDiameter;
                _materialData.WebThickness = this.Geometry.WebThickness;
                return _materialData;
            }
            // The value must not be null, because the flags are set on it first. A new Material
            // can change the hardening method, the treated part and the treated position, which is
            // why all the visibility properties are raised after it.
            set
            {
                if (_materialData != value)
                {
                    _materialData = value;
                    _materialData.IsMELVENIXSelected = IsMELVENIX;
                    _materialData.IsIACSSelected = IsIACS;

                    this.OnPropertyChanged(v => v.Material, true);

                    // Notify all subsurface and on surface methods that need to be recalculated
                    this.OnPropertyChanged(c => c.IsCrankpinFilletSubScf, true);
                    this.OnPropertyChanged(c => c.IsCrankPinBearingSurfaceSubScf, true);
                    this.OnPropertyChanged(c => c.IsJournalFilletSubScf, true);
                    this.OnPropertyChanged(c => c.IsJournalBearingSurfaceSubScf, true);

                    this.OnPropertyChanged(c => c.IsCrankpinFillet, true);
                    this.OnPropertyChanged(c => c.IsCrankPinBearingSurface, true);
                    this.OnPropertyChanged(c => c.IsJournalFillet, true);
                    this.OnPropertyChanged(c => c.IsJournalBearingSurface, true);

                    // The hardening method comes from Material, so a new Material can change this
                    // result.
                    this.OnPropertyChanged(c => c.IsInductionOrNitrideTreated, true);
                }
            }
        }

        /// <summary>
        /// Set by the constructor, by callers, and as a side effect of the lazy data-set getters. A
        /// change notification is raised only when the text actually changes.
        /// </summary>
        [ParameterDescription(DisplayName = "Current Method Name")]
        public string CurrentMethodName
        {
            get
            {
                return _currentMethodName;
            }
            set
            {
                if (_currentMethodName != value)
                {
                    _currentMethodName = value;
                    this.OnPropertyChanged(v => v.CurrentMethodName, true);
                }
            }
        }

        /// <summary>
        /// A flag with change notification. Setting the same value again raises nothing.
        /// </summary>
        public bool IsDigitizedMethod
        {
            get
            {
                return _isdigitizedMethod;
            }
            set
            {
                if (_isdigitizedMethod != value)
                {
                    _isdigitizedMethod = value;
                    this.OnPropertyChanged(v => v.IsDigitizedMethod, true);
                }
            }
        }

        /// <summary>
        /// Created on first read. Creating it also renames CurrentMethodName to "Load". The setter
        /// raises no notification and does not rename; assigning null makes the next read create a
        /// fresh set and rename again.
        /// </summary>
        public CrankShaft LoadProject
        {
            get
            {
                if (_loadProject == null)
                {
                    _loadProject = new CrankShaft();
                    this.CurrentMethodName = "Load";
                }

                return _loadProject;

            }
            set
            {
                _loadProject = value;
            }
        }

        /// <summary>
        /// Returns the import data set and resets it whenever the engine no longer matches what the
        /// import was made for. The reset runs inside the getter, so any read of ImportProject can
        /// discard imported data.
        /// </summary>
        public CrankShaft ImportProject
        {
            get
            {
                if (_importProject == null)
                {
                    _importProject = new CrankShaft();
                    this.CurrentMethodName = "Import";
                }

                // The import is stale when the engine stroke type or the cylinder configuration
                // differs from the values stored with it. After a reset both values match, so
                // later reads keep the data until the engine changes again. A new CrankShaft is
                // also reset at once if its stored values differ from the engine.
                if (this.Engine.Type != _importProject.ImportedStrokes || 
                    this.Engine.CylinderConfiguration != _importProject.ImportedEngineType)
                {
                    _importProject.ImportedStrokes = this.Engine.Type;
                    _importProject.ImportedEngineType = this.Engine.CylinderConfiguration;

                    // Clears the imported pressure lists and the manufacturer so that no data from
                    // the previous engine remains.
                    _importProject.ImportedMeanPressure.Clear();
                    _importProject.ImportedCylinderPressureList.Clear();
                    _importProject.ImportedManufacturer = string.Empty;
                    // Each chained assignment sets the min and max of a pair to the same typed
                    // zero. 0 * NewtonMeter keeps the unit, so the field still holds a
                    // MomentOfForce and not a bare number.
                    _importProject.MBRFmin = _importProject.MBRFmax = 0 * (MomentOfForce)MomentOfForce.NewtonMeter;
                    _importProject.QRFmin = _importProject.QRFmax = 0 * (Force)Force.Newton;
                    _importProject.MBOmin = _importProject.MBOmax = 0 * (MomentOfForce)MomentOfForce.NewtonMeter;
                    _importProject.MTmin = _importProject.MTmax = 0 * (MomentOfForce)MomentOfForce.NewtonMeter;
                    _importProject.Rmax = _importProject.Rmin = 0 * (Force)Force.Newton;
                    _importProject.MBOGmax = _importProject.MBOGmin = 0 * (MomentOfForce)MomentOfForce.NewtonMeter;
                    // Zero stress expressed as force per area, newton per square millimetre.
                    _importProject.Taumax = 0 * (Force)Force.Newton / (Area)Area.MillimeterSquared;

                    // Twelve new 1000-element arrays, one per curve. Each is passed through
                    // Utility.Initialize before it replaces the old curve.
                    double[] amptorsque = new double[1000];
                    double[] mintorsque = new double[1000];
                    double[] maxtorsque = new double[1000];
                    double[] amptorsstress = new double[1000];
                    double[] mintorsstress = new double[1000];
                    double[] maxtorsstress = new double[1000];
                    double[] tangentialForce = new double[1000];
                    double[] tangentialMassForce = new double[1000];
                    double[] tangentialGasForce = new double[1000];
                    double[] radialForce = new double[1000];
                    double[] radialMassForce = new double[1000];
                    double[] radialGasForce = new double[1000];

                    Utility.Initialize(ref amptorsque);
                    Utility.Initialize(ref mintorsque);
                    Utility.Initialize(ref maxtorsque);
                    Utility.Initialize(ref amptorsstress);
                    Utility.Initialize(ref mintorsstress);
                    Utility.Initialize(ref maxtorsstress);
                    Utility.Initialize(ref tangentialForce);
                    Utility.Initialize(ref tangentialMassForce);
                    Utility.Initialize(ref tangentialGasForce);
                    Utility.Initialize(ref radialForce);
                    Utility.Initialize(ref radialMassForce);
                    Utility.Initialize(ref radialGasForce);

                    // Assigns new array references. Any array a caller obtained before the reset
                    // keeps its old contents and is no longer the one the data set uses.
                    _importProject.AmpTorque = amptorsque;
                    _importProject.MinTorque = mintorsque;
                    _importProject.MaxTorque = maxtorsque;
                    _importProject.AmpTorsStress = amptorsstress;
                    _importProject.MinTorsStress = mintorsstress;
                    _importProject.MaxTorsStress = maxtorsstress;
                    _importProject.TangentialForce = tangentialForce;
                    _importProject.TangentialMassForce = tangentialMassForce;
                    _importProject.TangentialGasForce = tangentialGasForce;
                    _importProject.RadialForce = radialForce;
                    _importProject.RadialMassForce = radialMassForce;
                    _importProject.RadialGasForce = radialGasForce;

                    // Replaces the first 20 entries of TorsionalStress with new 1000-element
                    // arrays, each passed through Utility.Initialize.
                    for (int i = 0; i < 20; i++)
                    {
                        double[] torsionStress = new double[1000];

                        Utility.Initialize(ref torsionStress);
                        _importProject.TorsionalStress[i] = torsionStress;
                    }
                }

                return _importProject;
            }
            // The setter stores the value without any check. The engine match test runs on the
            // next read.
            set
            {
                _importProject = value;
            }
        }

        /// <summary>
        /// Kept out of the XML. A project loaded from file starts with no harmonics data and
        /// creates an empty set on first read, renaming CurrentMethodName to "Harmonics".
        /// </summary>
        [XmlIgnore]
        public CrankShaft HarmonicsProject
        {
            get
            {
                if (_harmonicsProject == null)
                {
                    _harmonicsProject = new CrankShaft();
                    this.CurrentMethodName = "Harmonics";
                }

                return _harmonicsProject;

            }
            set
            {
                _harmonicsProject = value;
            }
        }

        /// <summary>
        /// Created on first read as a manual input set that carries the current standard flags.
        /// Creating it renames CurrentMethodName to "Manual input".
        /// </summary>
        public CrankShaft ManualInputProject
        {
            get
            {
                if (_manualInputProject == null)
                {
                    _manualInputProject = new CrankShaft();
                    _manualInputProject.IsManualInput = true;
                    _manualInputProject.IsMELVENIXSelected = IsMELVENIX;
                    _manualInputProject.IsIACSSelected = IsIACS;
                    this.CurrentMethodName = "Manual input";
                }

                return _manualInputProject;

            }
            // Accepts null. The flags are copied only onto a non-null value, and after null the
            // next read creates a fresh set.
            set
            {
                _manualInputProject = value;
                if (_manualInputProject != null)
                {
                    _manualInputProject.IsMELVENIXSelected = IsMELVENIX;
                    _manualInputProject.IsIACSSelected = IsIACS;
                }
            }
        }

        /// <summary>
        /// Kept out of the XML, like HarmonicsProject. It is recreated empty on first read after
        /// loading, renaming CurrentMethodName to "ImportFromTVC".
        /// </summary>
        [XmlIgnore]
        public CrankShaft ImportFromTVCProject
        {
            get
            {
                if (_importFromTVCProject == null)
                {
                    _importFromTVCProject = new CrankShaft();
                    this.CurrentMethodName = "ImportFromTVC";
                }

                return _importFromTVCProject;

            }
            set
            {
                _importFromTVCProject = value;
            }
        }

        /// <summary>
        /// A plain flag stored without change notification.
        /// </summary>
        public bool IsLoadDataOptionalInput
        {
            get
            {
                return isLoadDataOptionalInput;
            }
            set
            {
                isLoadDataOptionalInput = value;
            }
        }
        /// <summary>
        /// The largest vibratory stress held for the project, starting at zero.
        /// </summary>
        public VibratoryStress MaxTauN
        {
            get
            {
                return _maxTauN;
            }
            set
            {
                // Changes smaller than 0.0001 in Amount are ignored. With a stored 50, setting
                // 50.00005 keeps the old object and raises nothing, while 50.001 replaces it and
                // notifies. The value must not be null.
                if (Math.Abs(_maxTauN.Amount - value.Amount) > 0.0001)
                {
                    _maxTauN = value;
                    this.OnPropertyChanged(v => v.MaxTauN, true);
                }
            }
        }

        /// <summary>
        /// Uses the same 0.0001 tolerance on Amount as MaxTauN. The value must not be null.
        /// </summary>
        public MomentOfForce Mtmax
        {
            get
            {
                return _mtmax;
            }
            // An assignment within the tolerance leaves the stored quantity object in place.
            set {
                if (Math.Abs(_mtmax.Amount - value.Amount) > 0.0001)
                {
                    _mtmax = value;
                    this.OnPropertyChanged(v => v.Mtmax, true);
                }
            }
        }
        /// <summary>
        /// Kept out of the XML. Holds a plain double, with no unit and no change notification.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double MtmaxUi { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public double MaxTauNUi { get; set; }

        #region On Surface Hardening

        /// <summary>
        /// The crankpin fillet radius divided by the crankpin diameter. Dividing two lengths gives
        /// a unitless quantity, cast to double, so the result does not depend on the display unit.
        /// RF 15 and DH 300 give 0.05.
        /// </summary>
        public double DRCrankpinFillet_CIMAC
        {
            get
            {
                return ((double)(this.Geometry.CrankpinFilletRadius / this.Geometry.CrankpinDiameter));
            }
        }

        /// <summary>
        /// For IACS the journal fillet radius is also divided by the crankpin diameter. The
        /// MELVENIX version divides by the journal diameter. With RJ 16, D 300 and DG 320 that
        /// gives 0.0533 for IACS and 0.05 for MELVENIX.
        /// </summary>
        public double DRJournalFillet_CIMAC
        {
            get
            {
                return ((double)(this.Geometry.JournalFilletRadius / this.Geometry.CrankpinDiameter));
            }
        }

        /// <summary>
        /// DS divided by the crankpin diameter, both in display units. With DH 300, DG 320 and an
        /// eccentricity of 250, DS is 60, so the ratio is 0.2.
        /// </summary>
        public double Ds_range_CIMAC
        {
            get
            {
                return DS / this.Geometry.CrankpinDiameter.GetDisplayUnitAmount();
            }
        }

        /// <summary>
        /// Picks the web measure by crankpin overlap. With a positive overlap the full web
        /// thickness is used, for example 100/300 = 0.333. Otherwise the reduced thickness DWred is
        /// used, for example 98/300 = 0.327.
        /// </summary>
        public double Dw_range_CIMAC
        {
            get
            {
                if (this.Geometry.CrankpinOverlap.GetDisplayUnitAmount() > 0.0) //crankpin overlap
                {
                    return((double)(this.Geometry.WebThickness / this.Geometry.CrankpinDiameter));
                }
                else
                {
                    return DWred / this.Geometry.CrankpinDiameter.GetDisplayUnitAmount();
                }
            }
            
        }

        /// <summary>
        /// Web width over crankpin diameter. A width of 450 with DH 300 gives 1.5.
        /// </summary>
        public double Db_range_CIMAC
        {
            get
            {
                return ((double)(this.Geometry.WebWidth / this.Geometry.CrankpinDiameter));
            }
        }

        /// <summary>
        /// Crankpin oil hole diameter over crankpin diameter. A 30 hole in a 300 pin gives 0.1. A
        /// zero hole diameter gives 0.
        /// </summary>
        public double DdO_range_CIMAC
        {
            get
            {
                return ((double)(this.Geometry.CrankpinOilholeDiameter / this.Geometry.CrankpinDiameter));  //crankpin oil hole diameter
            }
        } 

        /// <summary>
        /// Journal bore over crankpin diameter. The MELVENIX version divides by the journal
        /// diameter, so a bore of 60 gives 0.2 here and 0.1875 there, with DH 300 and DG 320.
        /// </summary>
        public double DdG_range_CIMAC
        {
            get
            {
                return ((double)(this.Geometry.JournalBoreDiameter / this.Geometry.CrankpinDiameter));
            }
        }

        /// <summary>
        /// Crankpin bore over crankpin diameter. It is the same in both standards.
        /// </summary>
        public double DdH_range_CIMAC
        {
            get
            {
                return ((double)(this.Geometry.CrankpinBoreDiameter / this.Geometry.CrankpinDiameter));
            }
        }

        /// <summary>
        /// Crankpin recess over crankpin diameter. It is the same in both standards.
        /// </summary>
        public double DtH_range_CIMAC
        {
            get
            {
                return ((double)(this.Geometry.CrankpinRecess / this.Geometry.CrankpinDiameter));
            }
        }

        /// <summary>
        /// Journal recess over crankpin diameter. The MELVENIX version also divides by the crankpin
        /// diameter, not the journal diameter.
        /// </summary>
        public double DtG_range_CIMAC
        {
            get
            {
                return ((double)(this.Geometry.JournalRecess / this.Geometry.CrankpinDiameter));
            }
        }

        /// <summary>
        /// The web thickness in display units, reduced only for four-stroke semi-built shafts whose
        /// crankpin recess exceeds the fillet radius. With web 100, recess 12 and fillet 10 it
        /// returns 98. With a recess of 8 it stays 100.
        /// </summary>
        public double DWred
        {
            get
            {
                double tempDWred = this.Geometry.WebThickness.GetDisplayUnitAmount();
                // Both conditions must hold. Material.Type mirrors Geometry.Type, and reading
                // Material here refreshes its copied values.
                if ((this.Engine.Type == Utility.EngineType.FourStroke) && (this.Material.Type == Utility.CrankShaftType.SemiBuilt))
                {
                    // The comparison is strict: a recess equal to the fillet radius leaves the
                    // thickness unchanged.
                    if (this.Geometry.CrankpinRecess > this.Geometry.CrankpinFilletRadius)
                    {
                        tempDWred = tempDWred - (this.Geometry.CrankpinRecess.GetDisplayUnitAmount() - this.Geometry.CrankpinFilletRadius.GetDisplayUnitAmount());
                    }
                }
                return tempDWred;
            }
        }

        /// <summary>
        /// The mean of the crankpin and journal diameters, which equals the sum of their radii,
        /// minus the crank eccentricity, in display units. DH 300, DG 320 and eccentricity 250 give
        /// 310 − 250 = 60. An eccentricity above 310 gives a negative value.
        /// </summary>
        public double DS
        {
            get
            {
                return (this.Geometry.CrankpinDiameter.GetDisplayUnitAmount() + 
                    this.Geometry.JournalDiameter.GetDisplayUnitAmount()) / 2.0 - 
                    this.Geometry.CrankpinEccentricity.GetDisplayUnitAmount();
            }
        }

        #endregion

        #region MELVENIX

        /// <summary>
        /// Same formula as DRCrankpinFillet_CIMAC: the crankpin ratios match in both standards, so
        /// both return the same value for the same geometry.
        /// </summary>
        public double DRCrankpinFillet_MELVENIX
        {
            get
            {
                return ((double)(this.Geometry.CrankpinFilletRadius / this.Geometry.CrankpinDiameter));
            }
        }

        /// <summary>
        /// MELVENIX bases the journal ratios on the journal diameter, while IACS uses the crankpin
        /// diameter.
        /// </summary>
        public double DRJournalFillet_MELVENIX
        {
            get
            {
                return ((double)(this.Geometry.JournalFilletRadius / this.Geometry.JournalDiameter));
            }
        }

        /// <summary>
        /// The same value as Ds_range_CIMAC. The journal-based variant is DsG_range_MELVENIX.
        /// </summary>
        public double Ds_range_MELVENIX
        {
            get
            {
                return DS / this.Geometry.CrankpinDiameter.GetDisplayUnitAmount();
            }
        }

        /// <summary>
        /// The same overlap switch and the same result as Dw_range_CIMAC.
        /// </summary>
        public double Dw_range_MELVENIX
        {
            get
            {
                if (this.Geometry.CrankpinOverlap.GetDisplayUnitAmount() > 0.0) //crankpin overlap
                {
                    return ((double)(this.Geometry.WebThickness / this.Geometry.CrankpinDiameter));
                }
                else
                {
                    return DWred / this.Geometry.CrankpinDiameter.GetDisplayUnitAmount();
                }
            }

        }

        /// <summary>
        /// Web width over crankpin diameter, identical to Db_range_CIMAC.
        /// </summary>
        public double Db_range_MELVENIX
        {
            get
            {
                return ((double)(this.Geometry.WebWidth / this.Geometry.CrankpinDiameter));
            }
        }

        /// <summary>
        /// Crankpin oil hole over crankpin diameter, identical to the IACS ratio.
        /// </summary>
        public double DdO_range_MELVENIX
        {
            get
            {
                return ((double)(this.Geometry.CrankpinOilholeDiameter / this.Geometry.CrankpinDiameter));  //crankpin oil hole diameter
            }
        }

        /// <summary>
        /// Divides the journal bore by the journal diameter, so a bore of 60 with DG 320 gives
        /// 0.1875, where the IACS value is 60/300 = 0.2.
        /// </summary>
        public double DdG_range_MELVENIX
        {
            get
            {
                return ((double)(this.Geometry.JournalBoreDiameter / this.Geometry.JournalDiameter));
            }
        }

        /// <summary>
        /// Crankpin bore over crankpin diameter, identical to DdH_range_CIMAC.
        /// </summary>
        public double DdH_range_MELVENIX
        {
            get
            {
                return ((double)(this.Geometry.CrankpinBoreDiameter / this.Geometry.CrankpinDiameter));
            }
        }

        /// <summary>
        /// Crankpin recess over crankpin diameter, identical to DtH_range_CIMAC.
        /// </summary>
        public double DtH_range_MELVENIX
        {
            get
            {
                return ((double)(this.Geometry.CrankpinRecess / this.Geometry.CrankpinDiameter));
            }
        }

        /// <summary>
        /// The journal recess is still divided by the crankpin diameter here, unlike the other
        /// journal ratios of this standard.
        /// </summary>
        public double DtG_range_MELVENIX
        {
            get
            {
                return ((double)(this.Geometry.JournalRecess / this.Geometry.CrankpinDiameter));
            }
        }

        /// <summary>
        /// DS divided by the journal diameter. With DS 60 and DG 320 it gives 0.1875, where the
        /// crankpin-based ratio gives 0.2.
        /// </summary>
        public double DsG_range_MELVENIX
        {
            get
            {
                return DS / this.Geometry.JournalDiameter.GetDisplayUnitAmount();
            }
        }

        /// <summary>
        /// The same overlap switch as Dw_range_MELVENIX, but divided by the journal diameter.
        /// </summary>
        public double DwG_range_MELVENIX
        {
            get
            {
                if (this.Geometry.CrankpinOverlap.GetDisplayUnitAmount() > 0.0) //crankpin overlap
                {
                    return ((double)(this.Geometry.WebThickness / this.Geometry.JournalDiameter));
                }
                else
                {
                    return DWred / this.Geometry.JournalDiameter.GetDisplayUnitAmount();
                }
            }
        }

        /// <summary>
        /// Web width over journal diameter. A width of 480 with DG 320 gives 1.5.
        /// </summary>
        public double DbG_range_MELVENIX
        {
            get
            {
                return ((double)(this.Geometry.WebWidth / this.Geometry.JournalDiameter));
            }
        }

        /// <summary>
        /// Journal oil hole over journal diameter. It feeds the journal oil bore SCFs, which only
        /// MELVENIX computes.
        /// </summary>
        public double DdOG_range_MELVENIX
        {
            get
            {
                return ((double)(this.Geometry.JournalOilholeDiameter / this.Geometry.JournalDiameter));  //journal oil hole diameter
            }
        }

        #endregion

        /// <summary>
        /// Lets outside code raise a change notification for a member named by a lambda, for
        /// example () =&gt; project.Engine, through the base implementation.
        /// </summary>
        public void NotifyPropertyChanged(Expression<Func<object>> expression)
        {
            base.OnPropertyChanged(expression);
        }

        /// <summary>
        /// 0 when only the journal is surface treated. Any other treated part, including Both,
        /// gives 1.
        /// </summary>
        public int JournalColumnNumber
        {
            get
            {
                return this.Material.SurfaceTreatedPart == Utility.SurfaceTreatedPart.Journal? 0:1;
            }
        }

        /// <summary>
        /// True only for induction hardening and gas nitriding. Every other hardening method gives
        /// false, which collapses the induction/nitride-dependent result fields.
        /// </summary>
        public bool IsInductionOrNitrideTreated
        {
            get
            {
                return (this.Material.SurfaceHardening == Utility.SurfaceHardening.InductionHardening 
                    || this.Material.SurfaceHardening == Utility.SurfaceHardening.NitridingGas);
            }
        }

        /// <summary>
        /// Shown only for induction hardening. Gas nitriding also counts in
        /// IsInductionOrNitrideTreated, but it does not show this field.
        /// </summary>
        public Visibility ShowSubsurfaceFatigueStrengthReduction
        {
            get
            {
                return this.Material.SurfaceHardening == Utility.SurfaceHardening.InductionHardening ?
                                            Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// All three conditions must hold: subsurface fatigue is relevant, the crankpin is treated
        /// (Crankpin or Both), and the fillet is treated (Fillet or Both). Part Journal with
        /// position Fillet gives false here but true for the journal fillet.
        /// </summary>
        public bool IsCrankpinFilletSubsurfaceRelevant
        {
            get
            {
                return (this.Material.IsSubsurfaceFatigueRelevant 
                    && (this.Material.SurfaceTreatedPart == Utility.SurfaceTreatedPart.Crankpin || this.Material.SurfaceTreatedPart == Utility.SurfaceTreatedPart.Both) 
                    && (this.Material.SurfaceTreatedPosition == Utility.SurfaceTreatedPosition.Both || this.Material.SurfaceTreatedPosition == Utility.SurfaceTreatedPosition.Fillet));
            }
        }

        /// <summary>
        /// Visible exactly when the crankpin fillet subsurface check applies, whatever standard is
        /// selected.
        /// </summary>
        public Visibility IsCrankpinFilletSubScf
        {
            get
            {
                return !this.IsCrankpinFilletSubsurfaceRelevant ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        [XmlIgnore]
        public Visibility IsCrankpinFilletSubScf_MELVENIX
        {
            get
            {
                // Hidden when the subsurface check does not apply or MELVENIX is not selected.
                return (!this.IsCrankpinFilletSubsurfaceRelevant || !this.IsMELVENIX) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        [XmlIgnore]
        public Visibility IsCrankpinFilletSubScf_IACS
        {
            get
            {
                // Also needs IsIACS. Clearing IsIACS hides this field even when the check applies.
                return (!this.IsCrankpinFilletSubsurfaceRelevant || !this.IsIACS) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// Adds the induction-or-nitriding condition to the subsurface check. Both must hold for
        /// the field to show.
        /// </summary>
        public Visibility IsCrankpinFillet
        {
            get
            {
                return (!this.IsInductionOrNitrideTreated || !this.IsCrankpinFilletSubsurfaceRelevant) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        [XmlIgnore]
        public Visibility IsCrankpinFillet_MELVENIX
        {
            get
            {
                // Visible only when the crankpin fillet is induction or nitride treated, the
                // subsurface check applies and MELVENIX is selected.
                return (!this.IsInductionOrNitrideTreated || !this.IsCrankpinFilletSubsurfaceRelevant || !this.IsMELVENIX) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        [XmlIgnore]
        public Visibility IsCrankpinFillet_IACS
        {
            get
            {
                // The IACS twin of IsCrankpinFillet_MELVENIX: all three conditions must hold.
                return (!this.IsInductionOrNitrideTreated || !this.IsCrankpinFilletSubsurfaceRelevant || !this.IsIACS) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// Like the crankpin fillet check, but the treated part must be Journal or Both. Part
        /// Crankpin with position Fillet gives false here.
        /// </summary>
        public bool IsJournalFilletSubsurfaceRelevant
        {
            get
            {
                return (this.Material.IsSubsurfaceFatigueRelevant 
                    && (this.Material.SurfaceTreatedPart == Utility.SurfaceTreatedPart.Journal || this.Material.SurfaceTreatedPart == Utility.SurfaceTreatedPart.Both) 
                    && (this.Material.SurfaceTreatedPosition == Utility.SurfaceTreatedPosition.Both || this.Material.SurfaceTreatedPosition == Utility.SurfaceTreatedPosition.Fillet));
            }
        }

        /// <summary>
        /// Visible exactly when the journal fillet subsurface check applies.
        /// </summary>
        public Visibility IsJournalFilletSubScf
        {
            get
            {
                return !this.IsJournalFilletSubsurfaceRelevant ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        [XmlIgnore]
        public Visibility IsJournalFilletSubScf_MELVENIX
        {
            get
            {
                // Hidden when the journal fillet check does not apply or MELVENIX is not selected.
                return (!this.IsJournalFilletSubsurfaceRelevant || !this.IsMELVENIX) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        [XmlIgnore]
        public Visibility IsJournalFilletSubScf_IACS
        {
            get
            {
                // Hidden when the journal fillet check does not apply or IACS is not selected.
                return (!this.IsJournalFilletSubsurfaceRelevant || !this.IsIACS) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public Visibility IsJournalFillet
        {
            get
            {
                // Requires both induction-or-nitriding treatment and journal fillet relevance.
                return (!this.IsInductionOrNitrideTreated || !this.IsJournalFilletSubsurfaceRelevant) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        [XmlIgnore]
        public Visibility IsJournalFillet_MELVENIX
        {
            get
            {
                // Also requires MELVENIX, in addition to treatment and relevance.
                return (!this.IsInductionOrNitrideTreated || !this.IsJournalFilletSubsurfaceRelevant || !this.IsMELVENIX) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        [XmlIgnore]
        public Visibility IsJournalFillet_IACS
        {
            get
            {
                // Also requires IACS, in addition to treatment and relevance.
                return (!this.IsInductionOrNitrideTreated || !this.IsJournalFilletSubsurfaceRelevant || !this.IsIACS) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// Checks the crankpin bearing surface: the part must be Crankpin or Both, and the position
        /// BearingSurface or Both. A position of Fillet alone gives false.
        /// </summary>
        public bool IsCrankPinBearingSurfaceSubsurfaceRelevant
        {
            get
            {
                return (this.Material.IsSubsurfaceFatigueRelevant 
                    && (this.Material.SurfaceTreatedPart == Utility.SurfaceTreatedPart.Crankpin || this.Material.SurfaceTreatedPart == Utility.SurfaceTreatedPart.Both) 
                    && (this.Material.SurfaceTreatedPosition == Utility.SurfaceTreatedPosition.Both || this.Material.SurfaceTreatedPosition == Utility.SurfaceTreatedPosition.BearingSurface));
            }
        }

        /// <summary>
        /// Visible exactly when the crankpin bearing surface subsurface check applies.
        /// </summary>
        public Visibility IsCrankPinBearingSurfaceSubScf
        {
            get
            {
                return !this.IsCrankPinBearingSurfaceSubsurfaceRelevant ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        [XmlIgnore]
        public Visibility IsCrankPinBearingSurfaceSubScf_MELVENIX
        {
            get
            {
                // Hidden when that check does not apply or MELVENIX is off.
                return (!this.IsCrankPinBearingSurfaceSubsurfaceRelevant || !this.IsMELVENIX) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        [XmlIgnore]
        public Visibility IsCrankPinBearingSurfaceSubScf_IACS
        {
            get
            {
                // Hidden when that check does not apply or IACS is off.
                return (!this.IsCrankPinBearingSurfaceSubsurfaceRelevant || !this.IsIACS) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public Visibility IsCrankPinBearingSurface
        {
            get
            {
                // Needs induction-or-nitriding treatment and crankpin bearing surface relevance.
                return (!this.IsInductionOrNitrideTreated || !this.IsCrankPinBearingSurfaceSubsurfaceRelevant) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        [XmlIgnore]
        public Visibility IsCrankPinBearingSurface_MELVENIX
        {
            get
            {
                // Adds the MELVENIX selection to the two conditions of IsCrankPinBearingSurface.
                return (!this.IsInductionOrNitrideTreated || !this.IsCrankPinBearingSurfaceSubsurfaceRelevant || !this.IsMELVENIX) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        [XmlIgnore]
        public Visibility IsCrankPinBearingSurface_IACS
        {
            get
            {
                // Adds the IACS selection to the two conditions of IsCrankPinBearingSurface.
                return (!this.IsInductionOrNitrideTreated || !this.IsCrankPinBearingSurfaceSubsurfaceRelevant || !this.IsIACS) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// Journal bearing surface: the part must be Journal or Both, and the position
        /// BearingSurface or Both.
        /// </summary>
        public bool IsJournalBearingSurfaceSubsurfaceRelevant
        {
            get
            {
                return (this.Material.IsSubsurfaceFatigueRelevant 
                    && (this.Material.SurfaceTreatedPart == Utility.SurfaceTreatedPart.Journal || this.Material.SurfaceTreatedPart == Utility.SurfaceTreatedPart.Both) 
                    && (this.Material.SurfaceTreatedPosition == Utility.SurfaceTreatedPosition.Both || this.Material.SurfaceTreatedPosition == Utility.SurfaceTreatedPosition.BearingSurface));
            }
        }

        /// <summary>
        /// Visible exactly when the journal bearing surface subsurface check applies.
        /// </summary>
        public Visibility IsJournalBearingSurfaceSubScf
        {
            get
            {
                return !this.IsJournalBearingSurfaceSubsurfaceRelevant ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        [XmlIgnore]
        public Visibility IsJournalBearingSurfaceSubScf_MELVENIX
        {
            get
            {
                // Hidden when that check does not apply or MELVENIX is off.
                return (!this.IsJournalBearingSurfaceSubsurfaceRelevant || !this.IsMELVENIX) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        [XmlIgnore]
        public Visibility IsJournalBearingSurfaceSubScf_IACS
        {
            get
            {
                // Hidden when that check does not apply or IACS is off.
                return (!this.IsJournalBearingSurfaceSubsurfaceRelevant || !this.IsIACS) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public Visibility IsJournalBearingSurface
        {
            get
            {
                // Needs induction-or-nitriding treatment and journal bearing surface relevance.
                return (!this.IsInductionOrNitrideTreated || !this.IsJournalBearingSurfaceSubsurfaceRelevant) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        [XmlIgnore]
        public Visibility IsJournalBearingSurface_MELVENIX
        {
            get
            {
                // Adds the MELVENIX selection to the journal bearing surface conditions.
                return (!this.IsInductionOrNitrideTreated || !this.IsJournalBearingSurfaceSubsurfaceRelevant || !this.IsMELVENIX) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        [XmlIgnore]
        public Visibility IsJournalBearingSurface_IACS
        {
            get
            {
                // Adds the IACS selection to the journal bearing surface conditions.
                return (!this.IsInductionOrNitrideTreated || !this.IsJournalBearingSurfaceSubsurfaceRelevant || !this.IsIACS) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        #region Subsurface SCF

        #region Subsurface Fatigue Reduction Parameters

        /// <summary>
        /// Switches the subsurface SCFs between calculated and user-entered values.
        /// </summary>
        [ParameterDescription(DisplayName = "Manual Input SCF", DisplayNameForVerit = "     Manual Input SCF", BooleanDisplayName = " ")]
        public bool IsManualInputSubsurfaceSCF
        {
            get
            {
                return _isManualInputSubsurfaceSCF;
            }
            set
            {
                if (_isManualInputSubsurfaceSCF != value)
                {
                    this._isManualInputSubsurfaceSCF = value;
                    // The first notification goes out before any recalculation, with the flag
                    // false, so listeners see the mode change first.
                    this.OnPropertyChanged(v => v.IsManualInputSubsurfaceSCF, false);

                    // Recalculates only when switching back to calculated values. Switching to
                    // manual keeps the last calculated numbers, so the user starts editing from
                    // them.
                    if (!_isManualInputSubsurfaceSCF)
                        UpdateScfSubsurface();

                    // The second notification, with the flag true, is raised after the SCF fields
                    // hold their final values.
                    this.OnPropertyChanged(v => v.IsManualInputSubsurfaceSCF, true);

                }
            }
        }


        #region IACS

        /// <summary>
        /// The subsurface SCF setters always store the value and raise a notification, with no
        /// equality check. Each assignment, even of the same number, notifies.
        /// </summary>
        [ParameterDescription(DisplayName = "IACS SCF in crankpin fillet, bending", DisplayNameForVerit = "94. IACS SCF in crankpin fillet, bending", Symbol = "α<sub>B_local</sub>")]
        public double AlfaB_Subsurface_CIMAC
        {
            get { return this.alfaB_Subsurface_CIMAC; }
            set
            {
                this.alfaB_Subsurface_CIMAC = value;
                this.OnPropertyChanged(v => v.AlfaB_Subsurface_CIMAC, true);
            }
        }

        [ParameterDescription(DisplayName = "IACS SCF in crankpin fillet, torsion", DisplayNameForVerit = "95. IACS SCF in crankpin fillet, torsion", Symbol = "α<sub>T_local</sub>")]
        public double AlfaT_Subsurface_CIMAC
        {
            get { return this.alfaT_Subsurface_CIMAC; }
            set
            {
                this.alfaT_Subsurface_CIMAC = value;
                this.OnPropertyChanged(v => v.AlfaT_Subsurface_CIMAC, true);
            }
        }

        [ParameterDescription(DisplayName = "IACS SCF in journal fillet, bending", DisplayNameForVerit = "96. IACS SCF in journal fillet, bending", Symbol = "β<sub>B_local</sub>")]
        public double BetaB_Subsurface_CIMAC
        {
            get { return this.betaB_Subsurface_CIMAC; }
            set
            {
                this.betaB_Subsurface_CIMAC = value;
                this.OnPropertyChanged(v => v.BetaB_Subsurface_CIMAC, true);
            }
        }

        [ParameterDescription(DisplayName = "IACS SCF in journal fillet, torsion", DisplayNameForVerit = "98. IACS SCF in journal fillet, torsion", Symbol = "β<sub>T_local</sub>")]
        public double BetaT_Subsurface_CIMAC
        {
            get { return this.betaT_Subsurface_CIMAC; }
            set
            {
                this.betaT_Subsurface_CIMAC = value;
                this.OnPropertyChanged(v => v.BetaT_Subsurface_CIMAC, true);
            }
        }


        [ParameterDescription(DisplayName = "IACS SCF in journal fillet, compression", DisplayNameForVerit = "97.  IACS SCF in journal fillet, compression", Symbol = "β<sub>Q_local</sub>")]
        public double BetaQ_Subsurface_CIMAC
        {
            get { return this.betaQ_Subsurface_CIMAC; }
            set
            {
                this.betaQ_Subsurface_CIMAC = value;
                this.OnPropertyChanged(v => v.BetaQ_Subsurface_CIMAC, true);
            }
        }


        [ParameterDescription(DisplayName = "IACS SCF in crankpin oil bore, bending", DisplayNameForVerit = "     IACS SCF in crankpin oil bore, bending", Symbol = "γ<sub>B_local</sub>")]
        public double GammaB_Subsurface_CIMAC
        {
            get { return this.gammaB_Subsurface_CIMAC; }
            set
            {
                this.gammaB_Subsurface_CIMAC = value;
                this.OnPropertyChanged(v => v.GammaB_Subsurface_CIMAC, true);
            }
        }

        [ParameterDescription(DisplayName = "IACS SCF in crankpin oil bore, torsion", DisplayNameForVerit = "     IACS SCF in crankpin oil bore, torsion", Symbol = "γ<sub>T_local</sub>")]
        public double GammaT_Subsurface_CIMAC
        {
            get { return this.gammaT_Subsurface_CIMAC; }
            set
            {
                this.gammaT_Subsurface_CIMAC = value;
                this.OnPropertyChanged(v => v.GammaT_Subsurface_CIMAC, true);
            }
        }

        #endregion

        #region MELVENIX

        /// <summary>
        /// The MELVENIX subsurface setters behave like the IACS ones: they store the value and
        /// always notify.
        /// </summary>
        [ParameterDescription(DisplayName = "MELVENIX SCF in crankpin fillet, bending", DisplayNameForVerit = "94. MELVENIX SCF in crankpin fillet, bending", Symbol = "α<sub>B_local</sub>")]
        public double AlfaB_Subsurface_MELVENIX
        {
            get { return this.alfaB_Subsurface_MELVENIX; }
            set
            {
                this.alfaB_Subsurface_MELVENIX = value;
                this.OnPropertyChanged(v => v.AlfaB_Subsurface_MELVENIX, true);
            }
        }

        [ParameterDescription(DisplayName = "MELVENIX SCF in crankpin fillet, torsion", DisplayNameForVerit = "95. MELVENIX SCF in crankpin fillet, torsion", Symbol = "α<sub>T_local</sub>")]
        public double AlfaT_Subsurface_MELVENIX
        {
            get { return this.alfaT_Subsurface_MELVENIX; }
            set
            {
                this.alfaT_Subsurface_MELVENIX = value;
                this.OnPropertyChanged(v => v.AlfaT_Subsurface_MELVENIX, true);
            }
        }

        [ParameterDescription(DisplayName = "MELVENIX SCF in journal fillet, bending", DisplayNameForVerit = "96. MELVENIX SCF in journal fillet, bending", Symbol = "β<sub>B_local</sub>")]
        public double BetaB_Subsurface_MELVENIX
        {
            get { return this.betaB_Subsurface_MELVENIX; }
            set
            {
                this.betaB_Subsurface_MELVENIX = value;
                this.OnPropertyChanged(v => v.BetaB_Subsurface_MELVENIX, true);
            }
        }

        [ParameterDescription(DisplayName = "MELVENIX SCF in journal fillet, torsion", DisplayNameForVerit = "98. MELVENIX SCF in journal fillet, torsion", Symbol = "β<sub>T_local</sub>")]
        public double BetaT_Subsurface_MELVENIX
        {
            get { return this.betaT_Subsurface_MELVENIX; }
            set
            {
                this.betaT_Subsurface_MELVENIX = value;
                this.OnPropertyChanged(v => v.BetaT_Subsurface_MELVENIX, true);
            }
        }


        [ParameterDescription(DisplayName = "MELVENIX SCF in journal fillet, compression", DisplayNameForVerit = "97.  MELVENIX SCF in journal fillet, compression", Symbol = "β<sub>Q_local</sub>")]
        public double BetaQ_Subsurface_MELVENIX
        {
            get { return this.betaQ_Subsurface_MELVENIX; }
            set
            {
                this.betaQ_Subsurface_MELVENIX = value;
                this.OnPropertyChanged(v => v.BetaQ_Subsurface_MELVENIX, true);
            }
        }


        [ParameterDescription(DisplayName = "MELVENIX SCF in crankpin oil bore, bending", DisplayNameForVerit = "     MELVENIX SCF in crankpin oil bore, bending", Symbol = "γ<sub>B_local</sub>")]
        public double GammaB_Subsurface_MELVENIX
        {
            get { return this.gammaB_Subsurface_MELVENIX; }
            set
            {
                this.gammaB_Subsurface_MELVENIX = value;
                this.OnPropertyChanged(v => v.GammaB_Subsurface_MELVENIX, true);
            }
        }

        [ParameterDescription(DisplayName = "MELVENIX SCF in crankpin oil bore, torsion", DisplayNameForVerit = "     MELVENIX SCF in crankpin oil bore, torsion", Symbol = "γ<sub>T_local</sub>")]
        public double GammaT_Subsurface_MELVENIX
        {
            get { return this.gammaT_Subsurface_MELVENIX; }
            set
            {
                this.gammaT_Subsurface_MELVENIX = value;
                this.OnPropertyChanged(v => v.GammaT_Subsurface_MELVENIX, true);
            }
        }

        [ParameterDescription(DisplayName = "MELVENIX SCF in journal oil bore, bending", DisplayNameForVerit = "     MELVENIX SCF in journal oil bore, bending", Symbol = "γ<sub>BG_local</sub>")]
        public double GammaBG_Subsurface_MELVENIX
        {
            // The journal oil bore SCFs exist only for MELVENIX. There are no IACS versions of
            // these.
            get { return this.gammaBG_Subsurface_MELVENIX; }
            set
            {
                this.gammaBG_Subsurface_MELVENIX = value;
                this.OnPropertyChanged(v => v.GammaBG_Subsurface_MELVENIX, true);
            }
        }

        [ParameterDescription(DisplayName = "MELVENIX SCF in journal oil bore, torsion", DisplayNameForVerit = "     MELVENIX SCF in journal oil bore, torsion", Symbol = "γ<sub>TG_local</sub>")]
        public double GammaTG_Subsurface_MELVENIX
        {
            get { return this.gammaTG_Subsurface_MELVENIX; }
            set
            {
                this.gammaTG_Subsurface_MELVENIX = value;
                this.OnPropertyChanged(v => v.GammaTG_Subsurface_MELVENIX, true);
            }
        }

        #endregion

        #endregion

        #endregion

        #region On Surface SCF

        #region Surface Hardening Parameters

        /// <summary>
        /// The on-surface twin of IsManualInputSubsurfaceSCF, with the same two-step notification
        /// around the recalculation.
        /// </summary>
        [ParameterDescription(DisplayName = "Manual Input SCF", DisplayNameForVerit = "     Manual Input SCF", BooleanDisplayName = " ")]
        public bool IsSurfaceHardeningManualInput
        {
            get
            {
                return this._isSurfaceHardeningManualInput;
            }
            set
            {
                if (_isSurfaceHardeningManualInput != value)
                {
                    this._isSurfaceHardeningManualInput = value;
                    this.OnPropertyChanged(v => v.IsSurfaceHardeningManualInput, false);

                    // Only the change back to calculated values triggers UpdateScfOnSurface.
                    // Turning manual input on keeps the current values.
                    if (!_isSurfaceHardeningManualInput)
                        UpdateScfOnSurface();

                    this.OnPropertyChanged(v => v.IsSurfaceHardeningManualInput, true);

                }
            }
        }


        #region IACS

        /// <summary>
        /// The on-surface setters store the value and always raise a notification.
        /// UpdateScfOnSurface bypasses them and writes the fields by ref.
        /// </summary>
        [ParameterDescription(DisplayName = "IACS SCF in crankpin fillet, bending", DisplayNameForVerit = "94. IACS SCF in crankpin fillet, bending", Symbol = "α<sub>B</sub>")]
        public double AlfaB_CIMAC
        {
            get { return this.alfaB_CIMAC; }
            set
            {
                this.alfaB_CIMAC = value;
                this.OnPropertyChanged(v => v.AlfaB_CIMAC, true);
            }
        }

        [ParameterDescription(DisplayName = "IACS SCF in crankpin fillet, torsion", DisplayNameForVerit = "95. IACS SCF in crankpin fillet, torsion", Symbol = "α<sub>T</sub>")]
        public double AlfaT_CIMAC
        {
            get { return this.alfaT_CIMAC; }
            set
            {
                this.alfaT_CIMAC = value;
                this.OnPropertyChanged(v => v.AlfaT_CIMAC, true);
            }
        }

        [ParameterDescription(DisplayName = "IACS SCF in journal fillet, bending", DisplayNameForVerit = "96. IACS SCF in journal fillet, bending", Symbol = "β<sub>B</sub>")]
        public double BetaB_CIMAC
        {
            get { return this.betaB_CIMAC; }
            set
            {
                this.betaB_CIMAC = value;
                this.OnPropertyChanged(v => v.BetaB_CIMAC, true);
            }
        }

        [ParameterDescription(DisplayName = "IACS SCF in journal fillet, torsion", DisplayNameForVerit = "98. IACS SCF in journal fillet, torsion", Symbol = "β<sub>T</sub>")]
        public double BetaT_CIMAC
        {
            get { return this.betaT_CIMAC; }
            set
            {
                this.betaT_CIMAC = value;
                this.OnPropertyChanged(v => v.BetaT_CIMAC, true);
            }
        }


        [ParameterDescription(DisplayName = "IACS SCF in journal fillet, compression", DisplayNameForVerit = "97.  IACS SCF in journal fillet, compression", Symbol = "β<sub>Q</sub>")]
        public double BetaQ_CIMAC
        {
            get { return this.betaQ_CIMAC; }
            set
            {
                this.betaQ_CIMAC = value;
                this.OnPropertyChanged(v => v.BetaQ_CIMAC, true);
            }
        }


        [ParameterDescription(DisplayName = "IACS SCF in crankpin oil bore, bending", DisplayNameForVerit = "     IACS SCF in crankpin oil bore, bending", Symbol = "γ<sub>B</sub>")]
        public double GammaB_CIMAC
        {
            get { return this.gammaB_CIMAC; }
            set
            {
                this.gammaB_CIMAC = value;
                this.OnPropertyChanged(v => v.GammaB_CIMAC, true);
            }
        }

        [ParameterDescription(DisplayName = "IACS SCF in crankpin oil bore, torsion", DisplayNameForVerit = "     IACS SCF in crankpin oil bore, torsion", Symbol = "γ<sub>T</sub>")]
        public double GammaT_CIMAC
        {
            get { return this.gammaT_CIMAC; }
            set
            {
                this.gammaT_CIMAC = value;
                this.OnPropertyChanged(v => v.GammaT_CIMAC, true);
            }
        }

        #endregion

        #region MELVENIX

        /// <summary>
        /// The MELVENIX on-surface setters also store and notify unconditionally.
        /// </summary>
        [ParameterDescription(DisplayName = "MELVENIX SCF in crankpin fillet, bending", DisplayNameForVerit = "94. MELVENIX SCF in crankpin fillet, bending", Symbol = "α<sub>B</sub>")]
        public double AlfaB_MELVENIX
        {
            get { return this.alfaB_MELVENIX; }
            set
            {
                this.alfaB_MELVENIX = value;
                this.OnPropertyChanged(v => v.AlfaB_MELVENIX, true);
            }
        }

        [ParameterDescription(DisplayName = "MELVENIX SCF in crankpin fillet, torsion", DisplayNameForVerit = "95. MELVENIX SCF in crankpin fillet, torsion", Symbol = "α<sub>T</sub>")]
        public double AlfaT_MELVENIX
        {
            get { return this.alfaT_MELVENIX; }
            set
            {
                this.alfaT_MELVENIX = value;
                this.OnPropertyChanged(v => v.AlfaT_MELVENIX, true);
            }
        }

        [ParameterDescription(DisplayName = "MELVENIX SCF in journal fillet, bending", DisplayNameForVerit = "96. MELVENIX SCF in journal fillet, bending", Symbol = "β<sub>B</sub>")]
        public double BetaB_MELVENIX
        {
            get { return this.betaB_MELVENIX; }
            set
            {
                this.betaB_MELVENIX = value;
                this.OnPropertyChanged(v => v.BetaB_MELVENIX, true);
            }
        }

        [ParameterDescription(DisplayName = "MELVENIX SCF in journal fillet, torsion", DisplayNameForVerit = "98. MELVENIX SCF in journal fillet, torsion", Symbol = "β<sub>T</sub>")]
        public double BetaT_MELVENIX
        {
            get { return this.betaT_MELVENIX; }
            set
            {
                this.betaT_MELVENIX = value;
                this.OnPropertyChanged(v => v.BetaT_MELVENIX, true);
            }
        }


        [ParameterDescription(DisplayName = "MELVENIX SCF in journal fillet, compression", DisplayNameForVerit = "97.  MELVENIX SCF in journal fillet, compression", Symbol = "β<sub>Q</sub>")]
        public double BetaQ_MELVENIX
        {
            get { return this.betaQ_MELVENIX; }
            set
            {
                this.betaQ_MELVENIX = value;
                this.OnPropertyChanged(v => v.BetaQ_MELVENIX, true);
            }
        }


        [ParameterDescription(DisplayName = "MELVENIX SCF in crankpin oil bore, bending", DisplayNameForVerit = "     MELVENIX SCF in crankpin oil bore, bending", Symbol = "γ<sub>B</sub>")]
        public double GammaB_MELVENIX
        {
            get { return this.gammaB_MELVENIX; }
            set
            {
                this.gammaB_MELVENIX = value;
                this.OnPropertyChanged(v => v.GammaB_MELVENIX, true);
            }
        }

        [ParameterDescription(DisplayName = "MELVENIX SCF in crankpin oil bore, torsion", DisplayNameForVerit = "     MELVENIX SCF in crankpin oil bore, torsion", Symbol = "γ<sub>T</sub>")]
        public double GammaT_MELVENIX
        {
            get { return this.gammaT_MELVENIX; }
            set
            {
                this.gammaT_MELVENIX = value;
                this.OnPropertyChanged(v => v.GammaT_MELVENIX, true);
            }
        }

        [ParameterDescription(DisplayName = "MELVENIX SCF in journal oil bore, bending", DisplayNameForVerit = "     MELVENIX SCF in journal oil bore, bending", Symbol = "γ<sub>BG</sub>")]
        public double GammaBG_MELVENIX
        {
            get { return this.gammaBG_MELVENIX; }
            set
            {
                this.gammaBG_MELVENIX = value;
                this.OnPropertyChanged(v => v.GammaBG_MELVENIX, true);
            }
        }

        [ParameterDescription(DisplayName = "MELVENIX SCF in journal oil bore, torsion", DisplayNameForVerit = "     MELVENIX SCF in journal oil bore, torsion", Symbol = "γ<sub>TG</sub>")]
        public double GammaTG_MELVENIX
        {
            get { return this.gammaTG_MELVENIX; }
            set
            {
                this.gammaTG_MELVENIX = value;
                this.OnPropertyChanged(v => v.GammaTG_MELVENIX, true);
            }
        }

        #endregion

        #endregion

        #endregion


        #endregion

        #region Public Methods



        /// <summary>
        /// Runs the on-surface pass first and the subsurface pass second. Each pass clears
        /// Material.WarningsList before it calculates, so after this call the list holds only what
        /// the subsurface pass added.
        /// </summary>
        public void UpdateSCF()
        {
            UpdateScfOnSurface();
            UpdateScfSubsurface();
        }

        /// <summary>
        /// Gathers the geometry in meters and degrees, together with the ratio properties, and,
        /// unless manual input is on, lets Utility.CalculateSCFs fill all sixteen on-surface SCF
        /// fields for both standards.
        /// </summary>
        private void UpdateScfOnSurface()
        {
            // These four zeros are passed by value where UpdateScfSubsurface passes the hardening
            // depths TbH, TbG, TtH and TtG.
            double CritAlfaB_CIMAC = 0.0;
            double CritAlfaT_CIMAC = 0.0;
            double CritBetaB_CIMAC = 0.0;
            double CritBetaT_CIMAC = 0.0;

            // Lengths are converted to meters and angles to degrees, so CalculateSCFs receives
            // fixed units whatever the display unit is.
            double RF = ((Length)this.Geometry.CrankpinFilletRadius).ConvertTo(Length.Meter);
            double RJ = ((Length)this.Geometry.JournalFilletRadius).ConvertTo(Length.Meter);
            double DH = ((Length)this.Geometry.CrankpinDiameter).ConvertTo(Length.Meter);
            double DG = ((Length)this.Geometry.JournalDiameter).ConvertTo(Length.Meter);
            // The angles are read in declaration order, but the call passes them as PSIH, PhiH,
            // PhiG, PSIG. The argument order has to match the parameter list, not the order of
            // these locals.
            double PSIHdegree = ((Angle)this.Geometry.PSIH).ConvertTo(Angle.Degree);
            double PSIGdegree = ((Angle)this.Geometry.PSIG).ConvertTo(Angle.Degree);
            double PhiHdegree = ((Angle)this.Geometry.PhiH).ConvertTo(Angle.Degree);
            double PhiGdegree = ((Angle)this.Geometry.PhiG).ConvertTo(Angle.Degree);
            double DdO = ((Length)this.Geometry.CrankpinOilholeDiameter).ConvertTo(Length.Meter);
            double DdOG = ((Length)this.Geometry.JournalOilholeDiameter).ConvertTo(Length.Meter);
            // DWred and DS are plain display-unit numbers, so they are first turned back into
            // lengths in the display unit and then converted. If the display unit is millimetres,
            // a DWred of 98 becomes 0.098 m.
            Quantity<Length> DWra = (double)(DWred) * Length.DisplayUnit;
            double DWrameter = DWra.ConvertTo(Length.Meter);
            Quantity<Length> DelS = (double)(DS) * Length.DisplayUnit;
            double DSmeter = DelS.ConvertTo(Length.Meter);
            // Reduces the engine type to a flag for the calculation: true only for FourStroke.
            bool isFourstroke = (this.Engine.Type == Utility.EngineType.FourStroke) ? true : false;
            // Cleared even when manual input is on. In that case the list stays empty after this
            // pass.
            this.Material.WarningsList.Clear();

            // Skipped entirely when the user enters the on-surface SCFs by hand. The fields then
            // keep the values typed in.
            if (!this.IsSurfaceHardeningManualInput)
                Utility.CalculateSCFs(DRCrankpinFillet_CIMAC, //Input
                                        DRJournalFillet_CIMAC, //Input
                                        Ds_range_CIMAC,//Input
                                        Dw_range_CIMAC, //Input
                                        Db_range_CIMAC, //Input
                                        DdO_range_CIMAC, //Input
                                        DdG_range_CIMAC, //Input
                                        DdH_range_CIMAC, //Input
                                        DtH_range_CIMAC, //Input
                                        DtG_range_CIMAC, //Input
                                        DRCrankpinFillet_MELVENIX, //Input
                                        DRJournalFillet_MELVENIX, //Input
                                        Ds_range_MELVENIX, //Input
                                        Dw_range_MELVENIX, //Input
                                        Db_range_MELVENIX, //Input
                                        DdO_range_MELVENIX, //Input
                                        DdG_range_MELVENIX, //Input
                                        DdH_range_MELVENIX, //Input
                                        DtH_range_MELVENIX, //Input
                                        DtG_range_MELVENIX, //Input
                                        DsG_range_MELVENIX,//Input
                                        DwG_range_MELVENIX, //Input
                                        DbG_range_MELVENIX, //Input
                                        DdOG_range_MELVENIX, //Input
                                        isFourstroke, //Input
                                        (Material.Type == Utility.CrankShaftType.SemiBuilt), //Input
                                        (this.Geometry.CrankpinDiameter == this.Geometry.JournalDiameter), //Input
                                        (this.Geometry.CrankpinFilletRadius == this.Geometry.JournalFilletRadius),//Input
                                        CritAlfaB_CIMAC,
                                        CritAlfaT_CIMAC,
                                        CritBetaB_CIMAC,
                                        CritBetaT_CIMAC,
                                        RF, //Input
                                        RJ, //Input
                                        DH, //Input
                                        DG, //Input
                                        DWrameter, //Input
                                        DSmeter, //Input
                                        DdO, //Input
                                        DdOG, //Input
                                        PSIHdegree, //Input
                                        PhiHdegree, //Input
                                        PhiGdegree, //Input
                                        PSIGdegree, //Input
                                        false, //Input Only for subsurface.
                                        ref this.alfaB_CIMAC,
                                        ref this.alfaB_MELVENIX,
                                        ref this.alfaT_CIMAC,
                                        ref this.alfaT_MELVENIX,
                                        ref this.betaB_CIMAC,
                                        ref this.betaB_MELVENIX,
                                        ref this.betaT_CIMAC,
                                        ref this.betaT_MELVENIX,
                                        ref this.betaQ_CIMAC,
                                        ref this.betaQ_MELVENIX,
                                        ref this.gammaB_CIMAC,
                                        ref this.gammaB_MELVENIX,
                                        ref this.gammaT_CIMAC,
                                        ref this.gammaT_MELVENIX,
                                        ref this.gammaBG_MELVENIX,
                                        ref this.gammaTG_MELVENIX,
                                        ref Material.WarningsList);
            // Raised whether or not CalculateSCFs ran. The ref writes skip the setters, so without
            // these calls the views would keep showing the old factors.
            this.OnPropertyChanged(a => a.AlfaB_CIMAC, false);
            this.OnPropertyChanged(a => a.AlfaB_MELVENIX, false);
            this.OnPropertyChanged(a => a.BetaB_CIMAC, false);
            this.OnPropertyChanged(a => a.BetaB_MELVENIX, false);

            this.OnPropertyChanged(a => a.AlfaT_CIMAC, false);
            this.OnPropertyChanged(a => a.AlfaT_MELVENIX, false);
            this.OnPropertyChanged(a => a.BetaT_CIMAC, false);
            this.OnPropertyChanged(a => a.BetaT_MELVENIX, false);

            this.OnPropertyChanged(a => a.BetaQ_CIMAC, false);
            this.OnPropertyChanged(a => a.BetaQ_MELVENIX, false);

            this.OnPropertyChanged(a => a.GammaB_CIMAC, false);
            this.OnPropertyChanged(a => a.GammaB_MELVENIX, false);
            this.OnPropertyChanged(a => a.GammaT_CIMAC, false);
            this.OnPropertyChanged(a => a.GammaT_MELVENIX, false);
            this.OnPropertyChanged(a => a.GammaBG_MELVENIX, false);
            this.OnPropertyChanged(a => a.GammaTG_MELVENIX, false);
        }

        /// <summary>
        /// Computes the subsurface SCFs the same way as the on-surface pass, but it passes the
        /// hardening depths and the subsurface relevance flag, and it writes into the _Subsurface
        /// fields.
        /// </summary>
        public void UpdateScfSubsurface()
        {
            // Depth values from Material, in meters, used for every hardening method except gas
            // nitriding.
            double TbH = (((Length)this.Material.TbH).ConvertTo(Length.Meter));
            double TbG = (((Length)this.Material.TbG).ConvertTo(Length.Meter));
            double TtH = (((Length)this.Material.TtH).ConvertTo(Length.Meter));
            double TtG = (((Length)this.Material.TtG).ConvertTo(Length.Meter));

            // For gas nitriding the four depths are replaced by 1.2 times the matching nitriding
            // depths. A TNH of 0.5 mm gives a TbH of 0.0006 m.
            if (this.Material.SurfaceHardening == Utility.SurfaceHardening.NitridingGas)
            {
                TbH = 1.2*(((Length)this.Material.TNH).ConvertTo(Length.Meter));
                TbG = 1.2 * (((Length)this.Material.TNG).ConvertTo(Length.Meter));
                TtH = 1.2 * (((Length)this.Material.TNOH).ConvertTo(Length.Meter));
                TtG = 1.2 * (((Length)this.Material.TNOG).ConvertTo(Length.Meter));
            }

            // The same geometry conversions as in UpdateScfOnSurface, to meters and degrees.
            double RF = ((Length)this.Geometry.CrankpinFilletRadius).ConvertTo(Length.Meter);
            double RJ = ((Length)this.Geometry.JournalFilletRadius).ConvertTo(Length.Meter);
            double DH = ((Length)this.Geometry.CrankpinDiameter).ConvertTo(Length.Meter);
            double DG = ((Length)this.Geometry.JournalDiameter).ConvertTo(Length.Meter);
            double PSIHdegree = ((Angle)this.Geometry.PSIH).ConvertTo(Angle.Degree);
            double PSIGdegree = ((Angle)this.Geometry.PSIG).ConvertTo(Angle.Degree);
            double PhiHdegree = ((Angle)this.Geometry.PhiH).ConvertTo(Angle.Degree);
            double PhiGdegree = ((Angle)this.Geometry.PhiG).ConvertTo(Angle.Degree);
            double DdO = ((Length)this.Geometry.CrankpinOilholeDiameter).ConvertTo(Length.Meter);
            double DdOG = ((Length)this.Geometry.JournalOilholeDiameter).ConvertTo(Length.Meter);
            Quantity<Length> DWra = (double)(DWred) * Length.DisplayUnit;
            double DWrameter = DWra.ConvertTo(Length.Meter);
            Quantity<Length> DelS = (double)(DS) * Length.DisplayUnit;
            double DSmeter = DelS.ConvertTo(Length.Meter);
            bool isFourstroke = (this.Engine.Type == Utility.EngineType.FourStroke) ? true : false;
            // Cleared before the calculation. When UpdateSCF has just run the on-surface pass,
            // this drops the warnings that pass added.
            this.Material.WarningsList.Clear();

            // With manual subsurface input on, the _Subsurface fields keep the user's values and
            // only the notifications below are raised.
            if (!this.IsManualInputSubsurfaceSCF)
            {
                Utility.CalculateSCFs(DRCrankpinFillet_CIMAC, //Input
                                      DRJournalFillet_CIMAC, //Input
                                      Ds_range_CIMAC, //Input
                                      Dw_range_CIMAC, //Input
                                      Db_range_CIMAC, //Input
                                      DdO_range_CIMAC, //Input
                                      DdG_range_CIMAC, //Input
                                      DdH_range_CIMAC,  //Input
                                      DtH_range_CIMAC, //Input                                                 
                                      DtG_range_CIMAC, //Input
                                      DRCrankpinFillet_MELVENIX, //Input
                                      DRJournalFillet_MELVENIX, //Input
                                      Ds_range_MELVENIX, //Input
                                      Dw_range_MELVENIX, //Input
                                      Db_range_MELVENIX, //Input
                                      DdO_range_MELVENIX, //Input
                                      DdG_range_MELVENIX, //Input
                                      DdH_range_MELVENIX, //Input
                                      DtH_range_MELVENIX, //Input
                                      DtG_range_MELVENIX, //Input
                                      DsG_range_MELVENIX,//Input
                                      DwG_range_MELVENIX, //Input
                                      DbG_range_MELVENIX, //Input
                                      DdOG_range_MELVENIX, //Input
                                      isFourstroke, //Input
                                      (Material.Type == Utility.CrankShaftType.SemiBuilt), //Input
                                      (this.Geometry.CrankpinDiameter == this.Geometry.JournalDiameter), //Input
                                      (this.Geometry.CrankpinFilletRadius == this.Geometry.JournalFilletRadius),//Input
                                      TbH,
                                      TbG,
                                      TtH,
                                      TtG,
                                      RF, //Input
                                      RJ, //Input
                                      DH, //Input
                                      DG, //Input
                                      DWrameter, //Input
                                      DSmeter, //Input
                                      DdO, //Input
                                      DdOG, //Input
                                      PSIHdegree, //Input
                                      PhiHdegree, //Input
                                      PhiGdegree, //Input
                                      PSIGdegree, //Input
                                      Material.IsSubsurfaceFatigueRelevant, //Input
                                      ref this.alfaB_Subsurface_CIMAC,
                                      ref this.alfaB_Subsurface_MELVENIX,
                                      ref this.alfaT_Subsurface_CIMAC,
                                      ref this.alfaT_Subsurface_MELVENIX,
                                      ref this.betaB_Subsurface_CIMAC,
                                      ref this.betaB_Subsurface_MELVENIX,
                                      ref this.betaT_Subsurface_CIMAC,
                                      ref this.betaT_Subsurface_MELVENIX,
                                      ref this.betaQ_Subsurface_CIMAC,
                                      ref this.betaQ_Subsurface_MELVENIX,
                                      ref this.gammaB_Subsurface_CIMAC,
                                      ref this.gammaB_Subsurface_MELVENIX,
                                      ref this.gammaT_Subsurface_CIMAC,
                                      ref this.gammaT_Subsurface_MELVENIX,
                                      ref this.gammaBG_Subsurface_MELVENIX,
                                      ref this.gammaTG_Subsurface_MELVENIX,
                                      ref Material.WarningsList);
            }
            // Always raised, so bound views refresh after either a recalculation or a switch of
            // input mode.
            this.OnPropertyChanged(a => a.AlfaB_Subsurface_CIMAC, false);
            this.OnPropertyChanged(a => a.AlfaB_Subsurface_MELVENIX, false);
            this.OnPropertyChanged(a => a.BetaB_Subsurface_CIMAC, false);
            this.OnPropertyChanged(a => a.BetaB_Subsurface_MELVENIX, false);

            this.OnPropertyChanged(a => a.AlfaT_Subsurface_CIMAC, false);
            this.OnPropertyChanged(a => a.AlfaT_Subsurface_MELVENIX, false);
            this.OnPropertyChanged(a => a.BetaT_Subsurface_CIMAC, false);
            this.OnPropertyChanged(a => a.BetaT_Subsurface_MELVENIX, false);

            this.OnPropertyChanged(a => a.BetaQ_Subsurface_CIMAC, false);
            this.OnPropertyChanged(a => a.BetaQ_Subsurface_MELVENIX, false);

            this.OnPropertyChanged(a => a.GammaB_Subsurface_CIMAC, false);
            this.OnPropertyChanged(a => a.GammaB_Subsurface_MELVENIX, false);
            this.OnPropertyChanged(a => a.GammaT_Subsurface_CIMAC, false);
            this.OnPropertyChanged(a => a.GammaT_Subsurface_MELVENIX, false);
            this.OnPropertyChanged(a => a.GammaBG_Subsurface_MELVENIX, false);
            this.OnPropertyChanged(a => a.GammaTG_Subsurface_MELVENIX, false);
        }

        /// <summary>
        /// Pushes the current IsMELVENIX and IsIACS flags onto the manual input data set, Material
        /// and Geometry. It is called through CalculationStandardChanged after either flag changes.
        /// </summary>
        public void UpdateCalculationStandard()
        {
            // Reading ManualInputProject creates it if it does not exist yet. On a project without
            // one, this call therefore also renames CurrentMethodName to "Manual input".
            if (ManualInputProject != null)
            {
                ManualInputProject.IsMELVENIXSelected = this.IsMELVENIX;
                ManualInputProject.IsIACSSelected = this.IsIACS;
            }
            // Reading Material also reads Geometry and refreshes the dimensions Material copies
            // from it.
            if (Material != null)
            {
                Material.IsMELVENIXSelected = this.IsMELVENIX;
                Material.IsIACSSelected = this.IsIACS;
            }
            // Geometry gets the same two flags. Its getter creates the object with the current
            // flags if it is missing.
            if (Geometry != null)
            {
                Geometry.IsMELVENIXSelected = this.IsMELVENIX;
                Geometry.IsIACSSelected = this.IsIACS;
            }
        }
        #endregion
    }
}
