using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.TorsionalVibration.Model.Result;
using GALDALOR.NMCP.WorkflowManager.BRUM;
using static GALDALOR.NMCP.TorsionalVibration.Model.Solver;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    /// <summary>
    /// The data instance for the file content
    /// </summary>
    [XmlRoot(Namespace = "")]
    public partial class TvcDataModelData
    {
        private readonly List<Element> _elements = new List<Element>();

        private readonly BindingList<OperatingMode> _operatingModes = new BindingList<OperatingMode>();

        private WizardModel _wizardModel = new WizardModel();
        /// <summary>
        /// Set when the instance is created; deserialization overwrites it with the value stored in
        /// the file.
        /// </summary>
        public string Version = VersionService.GetVersion();

        /// <summary>
        /// Get Elements
        /// </summary>
        public List<Element> Elements
        {
            get { return _elements; }
        }

        /// <summary>
        /// Set the all current DieselEngine's GensetFlag to true
        /// </summary>
        public void SetDieselGensetFlag()
        {
            // Only diesels already in Elements are flagged; a DieselEngine added later keeps its
            // own GensetFlag value.
            foreach (var diesel in Diesels)
            {
                diesel.GensetFlag = true;
            }
        }

        /// <summary>
        /// Set the all current DieselEngine's GensetFlag to false
        /// </summary>
        public void RemoveDieselGensetFlag()
        {
            foreach (var diesel in Diesels)
            {
                diesel.GensetFlag = false;
            }
        }

        /// <summary>
        /// All the DieselEngines in the model
        /// </summary>
        public List<DieselEngine> Diesels
        {
            get
            {
                // Each call filters Elements afresh and returns a new list, so changes to the list
                // itself are not stored, while changes to the engines in it are.
                return
                    _elements.OfType<DieselEngine>().Select(element => element).ToList();
            }
        }

        /// <summary>
        /// All the ElectricMotors in the model
        /// </summary>
        public List<ElectricMotor> ElectricMotors
        {
            get
            {
                return
                    _elements.OfType<ElectricMotor>().Select(element => element).ToList();
            }
        }

        /// <summary>
        /// All the GasTurbines in the model
        /// </summary>
        public List<GasTurbine> GasTurbines
        {
            get
            {
                return
                    _elements.OfType<GasTurbine>().Select(element => element).ToList();
            }
        }

        /// <summary>
        /// All the SteamTurbines in the model
        /// </summary>
        public List<SteamTurbine> SteamTurbines
        {
            get
            {
                return
                    _elements.OfType<SteamTurbine>().Select(element => element).ToList();
            }
        }

        /// <summary>
        /// The Propeller in the model
        /// </summary>
        public Propeller Propeller
        {
            // Only the first Propeller in Elements is returned; null when there is none.
            get { return _elements.OfType<Propeller>().FirstOrDefault(); }
        }

        /// <summary>
        /// Get OperatingModes
        /// </summary>
        public BindingList<OperatingMode> OperatingModes
        {
            get { return _operatingModes; }
        }

        /// <summary>
        /// Get only the OperatingMode that is enable
        /// </summary>
        public BindingList<OperatingMode> EnabledOperatingModes
        {
            get
            {
                // A new list is built on every read, so adding to or removing from it never
                // changes OperatingModes.
                var result = new BindingList<OperatingMode>();
                foreach (var i in OperatingModes)
                {
                    // With no current TvcDataModel nothing can be judged, so the result is empty
                    // even if modes are enabled.
                    if (TvcDataModel.Current != null)
                    {
                        // A mode is ready when it is enabled and has at least one enabled load
                        // case of the kind the current solver command needs: time-domain load
                        // cases for TimeDomainCalOnly, the ordinary enabled load cases for every
                        // other command.
                        if ((i.Enable && i.EnabledLoadCaseList.Count != 0 && TvcDataModel.Current.SolverCommCode != CommandCode.TimeDomainCalOnly) ||
                            (i.Enable &&
                             TvcDataModel.Current.SolverCommCode == CommandCode.TimeDomainCalOnly &&
                             i.EnabledLoadCaseTimeDomainList.Count != 0))
                        {
                            result.Add(i);
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// WizardModel Property
        /// </summary>
        public WizardModel WizardModel
        {
            get { return _wizardModel; }
            set { _wizardModel = value; }
        }

        /// <summary>
        /// Gets all objects contained in the data repository.
        /// </summary>
        [XmlIgnore]
        public IList<TvcObject> AllObjects
        {
            get
            {
                // Order is elements first, then operating modes, then each mode's load cases in
                // mode order; load cases of disabled modes are included too.
                var result = Elements.Cast<TvcObject>().ToList();
                result.AddRange(OperatingModes);
                foreach (var mode in OperatingModes)
                {
                    result.AddRange(mode.LoadCaseList);
                }
                return result;
            }
        }

        /// <summary>
        /// The amount of calculated natural frequency
        /// </summary>
        [XmlIgnore]
        public int NaturalFrequencyAmount { get; set; }

        /// <summary>
        /// Clone a deep copy of this
        /// </summary>
        /// <returns>A TvcDataModelData</returns>
        public TvcDataModelData Clone()
        {
            //Set serialization flag to true for serialization/deserialization
            TvcDataModelHelper.IsSerializing = true;
            // The copy is made by serializing to XML and reading it back, so only members the
            // XmlSerializer writes survive; XmlIgnore members such as NaturalFrequencyAmount and
            // AllObjects are not carried over.
            var result = ObjectXMLSerializer<TvcDataModelData>.Clone(this);
            //reset serialization flag 
            TvcDataModelHelper.IsSerializing = false;
            return result;
        }

        /// <summary>
        /// Store the result selection
        /// </summary>
        public List<PrintResult> ResultSelection
        {
            get { return _resultSelection; }
        }

        private readonly List<PrintResult> _resultSelection = new List<PrintResult>();


        /// <summary>
        /// A value judge:ChartFX create "two charts for two response resutls in one page" or not
        /// </summary>
        public bool CheckIfTwoChartsOnePage {
            get { return _checkIfTwoChartsOnePage; }
            set { _checkIfTwoChartsOnePage = value; }
        }

        /// <summary>
        /// A value judge:Update Default Print Result or not
        /// </summary>
        public bool UpdateDefaultPrintResult
        {
            // Defaults to true, so the default print result is updated unless this is turned off.
            get; set;
        } = true;

        /// <summary>
        /// A value judge:ChartFX create "two charts for two response resutls in one page" or not
        /// </summary>
        private bool _checkIfTwoChartsOnePage = true;

        /// <summary>
        ///Axis X Setting
        /// </summary>
        public AxisXSetting GlobalAxisXSetting {
            get { return _globalAxisXSetting; }
            set { _globalAxisXSetting = value; }
        }

        /// <summary>
        /// Axis X Setting
        /// </summary>
        private AxisXSetting _globalAxisXSetting = new AxisXSetting();

        /// <summary>
        /// Chart settings of all result charts.
        /// </summary>
        public GlobalChartSettings GlobalChartSettings { get; set; } = new GlobalChartSettings();

        /// <summary>
        /// Width to height ratio of the report charts.
        /// </summary>
        public double AspectRatio { get; set; } = 1.6;
    }
}
