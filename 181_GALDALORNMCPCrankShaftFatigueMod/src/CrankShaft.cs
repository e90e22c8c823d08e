/*
 * Holds a crankshaft's input data and computed per-sample load curves as change-notifying
 * properties, and handles import of cylinder pressure data. The constructor allocates the
 * torsional stress table and sets the scalar result quantities in the other part of this partial
 * class to zero. Each setter raises PropertyChanged only when the new value differs from the old
 * one, and passes a fixed isDataModel flag to the base class. Most arrays carry XmlIgnore, so
 * XmlSerializer writes only the file path, the two pressure arrays, the import fields and
 * IsManualInput. The import lists are created lazily in their getters, so reading them never
 * yields null.
 */
using System.Collections.Generic;
using GALDALOR.Brix.Units;
using static GALDALOR.NMCP.CrankShaftFatigue.Model.Utility;
using GALDALOR.NMCP.Common.MVVM;
using System.Xml.Serialization;

namespace GALDALOR.NMCP.CrankShaftFatigue.Model
{
    public partial class CrankShaft : NotifyPropertyChangedBase
    {
        #region ConstructorBlock

        /// <summary>
        /// Runs before any calculation fills these arrays, so callers can write into
        /// TorsionalStress rows without allocating them first.
        /// </summary>
        public CrankShaft()
		{
            // The field initializer creates only the outer array, whose 20 rows start as null;
            // this replaces it and gives each row 1000 zeroed entries so that indexing [i][j]
            // works.
            _torsionalStress = new double[20][];
            for (int i = 0; i < 20; i++)
            {
                _torsionalStress[i] = new double[1000];
            }

            // Each result is built by scaling its unit by zero, so every quantity starts as zero
            // in a definite unit instead of its type's default value.
            mTmax = 0 * MomentOfForce.NewtonMeter;
            mTmin = 0 * MomentOfForce.NewtonMeter;
            mBRFmax = 0 * MomentOfForce.NewtonMeter;
            mBRFmin = 0 * MomentOfForce.NewtonMeter;
            // A chained assignment gives rmax and qRFmax the same zero force, and the next line
            // does the same for rmin and qRFmin.
            rmax = qRFmax = 0 * Force.Newton;
            rmin = qRFmin = 0 * Force.Newton;
            mBOmax = 0 * MomentOfForce.NewtonMeter;
            mBOmin = 0 * MomentOfForce.NewtonMeter;
            mBOGmax = 0 * MomentOfForce.NewtonMeter;
            mBOGmin = 0 * MomentOfForce.NewtonMeter;

            // Starts as an empty string rather than null, so the inequality check in the
            // ImportedManufacturer setter and any reader get a real string.
            importedManufacturer = string.Empty;
            // Zero expressed as force per area in newtons per square millimetre, matching the
            // ForcePerUnitArea type of Taumax.
            taumax = 0 * Force.Newton / Area.MillimeterSquared;
        }
        #endregion

        #region NotImplBlock
        // ----- Properties ---------- //

        double[] _digitizedCylinderPressure = new double[1000];
        /// <summary>
        /// This auto-property raises no change notification, so bound views are not told when the
        /// path changes.
        /// </summary>
        public string DigitialPressureCurveFilePath { get; set; }

        /// <summary>
        /// This is the only array here that reports its changes with isDataModel set to true; all
        /// other arrays in this part pass false.
        /// </summary>
        public double[] DigitizedCylinderPressure
        {
            get { return _digitizedCylinderPressure; }
            set
            {
                // On arrays, != compares references, so writing elements of the current array in
                // place raises no notification; only assigning a different array does.
                if( _digitizedCylinderPressure != value ) {
                    _digitizedCylinderPressure = value;
                    this.OnPropertyChanged("DigitizedCylinderPressure", isDataModel:true);
                }
            }
        }
        double[] _cylinderPressure = new double[1000];
        /// <summary>
        /// This has no XmlIgnore attribute, so XmlSerializer writes it along with
        /// DigitizedCylinderPressure, while the force and stress arrays below are skipped.
        /// </summary>
        public double[] CylinderPressure
        {
            get { return _cylinderPressure; }
            set
            {
                if( _cylinderPressure != value ) {
                    _cylinderPressure = value;
                    this.OnPropertyChanged("CylinderPressure", isDataModel:false);
                }
            }
        }
        double[] _tangentialForce = new double[1000];
        /// <summary>
        /// The tangential arrays, like the radial ones further down, are kept as a total plus
        /// separate mass and gas parts, each 1000 entries long.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double[] TangentialForce
        {
            get { return _tangentialForce; }
            set
            {
                if( _tangentialForce != value ) {
                    _tangentialForce = value;
                    this.OnPropertyChanged("TangentialForce", isDataModel:false);
                }
            }
        }
        double[] _tangentialMassForce = new double[1000];
        [System.Xml.Serialization.XmlIgnore]
        public double[] TangentialMassForce
        {
            get { return _tangentialMassForce; }
            set
            {
                if( _tangentialMassForce != value ) {
                    _tangentialMassForce = value;
                    this.OnPropertyChanged("TangentialMassForce", isDataModel:false);
                }
            }
        }
        double[] _tangentialGasForce = new double[1000];
        [System.Xml.Serialization.XmlIgnore]
        public double[] TangentialGasForce
        {
            get { return _tangentialGasForce; }
            set
            {
                if( _tangentialGasForce != value ) {
                    _tangentialGasForce = value;
                    this.OnPropertyChanged("TangentialGasForce", isDataModel:false);
                }
            }
        }
        double[] _radialForce = new double[1000];
        [System.Xml.Serialization.XmlIgnore]
        public double[] RadialForce
        {
            get { return _radialForce; }
            set
            {
                if( _radialForce != value ) {
                    _radialForce = value;
                    this.OnPropertyChanged("RadialForce", isDataModel:false);
                }
            }
        }
        double[] _radialMassForce = new double[1000];
        [System.Xml.Serialization.XmlIgnore]
        public double[] RadialMassForce
        {
            get { return _radialMassForce; }
            set
            {
                if( _radialMassForce != value ) {
                    _radialMassForce = value;
                    this.OnPropertyChanged("RadialMassForce", isDataModel:false);
                }
            }
        }
        double[] _radialGasForce = new double[1000];
        [System.Xml.Serialization.XmlIgnore]
        public double[] RadialGasForce
        {
            get { return _radialGasForce; }
            set
            {
                if( _radialGasForce != value ) {
                    _radialGasForce = value;
                    this.OnPropertyChanged("RadialGasForce", isDataModel:false);
                }
            }
        }
        /// <summary>
        /// The constructor replaces this outer array with one whose rows are allocated; assigning a
        /// new table through the setter brings no row allocation.
        /// </summary>
        double[][] _torsionalStress = new double[20][];
        [System.Xml.Serialization.XmlIgnore]
        public double[][] TorsionalStress
        {
            get { return _torsionalStress; }
            set
            {
                if( _torsionalStress != value ) {
                    _torsionalStress = value;
                    this.OnPropertyChanged("TorsionalStress", isDataModel:false);
                }
            }
        }
        /// <summary>
        /// The stress and torque summary arrays each hold 20 entries, the same count as the rows of
        /// TorsionalStress.
        /// </summary>
        double[] _minTorsStress = new double[20];
        [System.Xml.Serialization.XmlIgnore]
        public double[] MinTorsStress
        {
            get { return _minTorsStress; }
            set
            {
                if( _minTorsStress != value ) {
                    _minTorsStress = value;
                    this.OnPropertyChanged("MinTorsStress", isDataModel:false);
                }
            }
        }
        double[] _maxTorsStress = new double[20];
        [System.Xml.Serialization.XmlIgnore]
        public double[] MaxTorsStress
        {
            get { return _maxTorsStress; }
            set
            {
                if( _maxTorsStress != value ) {
                    _maxTorsStress = value;
                    this.OnPropertyChanged("MaxTorsStress", isDataModel:false);
                }
            }
        }
        double[] _ampTorsStress = new double[20];
        [System.Xml.Serialization.XmlIgnore]
        public double[] AmpTorsStress
        {
            get { return _ampTorsStress; }
            set
            {
                if( _ampTorsStress != value ) {
                    _ampTorsStress = value;
                    this.OnPropertyChanged("AmpTorsStress", isDataModel:false);
                }
            }
        }
        double[] _minTorque = new double[20];
        [System.Xml.Serialization.XmlIgnore]
        public double[] MinTorque
        {
            get { return _minTorque; }
            set
            {
                if( _minTorque != value ) {
                    _minTorque = value;
                    this.OnPropertyChanged("MinTorque", isDataModel:false);
                }
            }
        }
        double[] _maxTorque = new double[20];
        [System.Xml.Serialization.XmlIgnore]
        public double[] MaxTorque
        {
            get { return _maxTorque; }
            set
            {
                if( _maxTorque != value ) {
                    _maxTorque = value;
                    this.OnPropertyChanged("MaxTorque", isDataModel:false);
                }
            }
        }
        double[] _ampTorque = new double[20];
        [System.Xml.Serialization.XmlIgnore]
        public double[] AmpTorque
        {
            get { return _ampTorque; }
            set
            {
                if( _ampTorque != value ) {
                    _ampTorque = value;
                    this.OnPropertyChanged("AmpTorque", isDataModel:false);
                }
            }
        }

        #endregion

        #region ImportData

        /// <summary>
        /// The backing field stays null until the getter first runs, so it must be read through the
        /// property.
        /// </summary>
        List<double[]> importedCylinderPressureList;
        public List<double[]> ImportedCylinderPressureList { 
            get {
                // Lazy creation: the first read allocates an empty list, so callers can call Add
                // on it directly.
                if (this.importedCylinderPressureList == null){
                    this.importedCylinderPressureList = new List<double[]>();
                }
                return this.importedCylinderPressureList;
            }
            set
            {
                // Assigning null raises PropertyChanged, and the next read replaces the null with
                // a new empty list, so readers never see null.
                if( this.importedCylinderPressureList != value ) {
                    this.importedCylinderPressureList = value;
                    this.OnPropertyChanged("ImportedCylinderPressureList", isDataModel: false);
                }
            }
        }

        List<double> importedMeanPressure;
        public List<double> ImportedMeanPressure
        {
            get {
                if (this.importedMeanPressure == null){
                    this.importedMeanPressure = new List<double>();
                }
                return this.importedMeanPressure;
            }
            set
            {
                if( this.importedMeanPressure != value ) {
                    this.importedMeanPressure = value;
                    this.OnPropertyChanged("ImportedMeanPressure", isDataModel: false);
                }
            }
        }

        string importedManufacturer;
        public string ImportedManufacturer
        {
            get { return importedManufacturer; }
            set
            {
                if( importedManufacturer != value ) {
                    importedManufacturer = value;
                    this.OnPropertyChanged("ImportedManufacturer", isDataModel: false);
                }
            }
        }
        /// <summary>
        /// The engine configuration and stroke type are stored as they are read in; no check ties
        /// them to the imported pressure data.
        /// </summary>
        EngineCylinderConfiguration importedEngineType;
        public EngineCylinderConfiguration ImportedEngineType
        {
            get { return importedEngineType; }
            set
            {
                if( importedEngineType != value ) {
                    importedEngineType = value;
                    this.OnPropertyChanged("ImportedEngineType", isDataModel: false);
                }
            }
        }
        EngineType importedStrokes;
        public EngineType ImportedStrokes
        {
            get { return importedStrokes; }
            set
            {
                if( importedStrokes != value ) {
                    importedStrokes = value;
                    this.OnPropertyChanged("ImportedStrokes", isDataModel: false);
                }
            }
        }
        /// <summary>
        /// This raises no notification, yet the setters in the other part of the class pass it as
        /// their isDataModel flag, so its value at the moment of each assignment decides how that
        /// change is reported.
        /// </summary>
        public bool IsManualInput { get; set; }
        #endregion
    }
}
