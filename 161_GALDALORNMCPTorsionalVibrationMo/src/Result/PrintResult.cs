/*
 * Holds a snapshot of the selections behind one displayed result (shafts, masses, machines,
 * orders, load cases, speeds, operating mode and output flags) and itself serves as an
 * IResultContext. The context constructor creates every collection and then Store copies the
 * source context's dictionaries into two serializable forms: a list of the selected values and a
 * list of "key#value" strings, while the dictionaries themselves are left out of XML. IsEqualTo
 * compares two snapshots through derived properties such as LoadcaseIndex, Type and
 * SelectedMassesShaftString and the order-insensitive AreListEqual, returning false at the first
 * difference.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.Text;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using System.Xml.Serialization;
using Element = GALDALOR.NMCP.TorsionalVibration.Model.DataModel.Element;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    /// <summary>
    /// Print result context
    /// </summary>
    public partial class PrintResult : IResultContext
    {
        /// <summary>
        /// Super Constructor
        /// </summary>
        /// <param name="context"></param>
        public PrintResult(IResultContext context)
        {
            // Every collection is created before Store runs, because Store adds to the lists and
            // the properties below read Count on them without null checks.
            SelectedShafts = new Dictionary<int, int>();
            SelectedMasses = new Dictionary<int, int>();
            SelectedEngines = new Dictionary<int, int>();
            SelectedGenerators = new Dictionary<int, int>();
            SelectedOrders = new Dictionary<int, string>();
            SelectedLoadCases = new Dictionary<int, int>();
            SelectedSpeed = new Dictionary<int, double>();
            SelectedCylinders = new Dictionary<int, int>();
            SelectedMotors = new Dictionary<int, int>();
            SelectedGasTurbines = new Dictionary<int, int>();
            SelectedSteamTurbines = new Dictionary<int, int>();

            // The List collections are the XML-saved forms of the dictionaries, and they are what
            // IsEqualTo and SelectedMassesShaftString read.
            SelectedShaftsList = new List<int>();
            SelectedMassesList = new List<int>();
            SelectedEnginesList = new List<int>();
            SelectedGeneratorsList = new List<int>();
            SelectedOrdersList = new List<string>();
            SelectedLoadCasesList = new List<int>();
            SelectedSpeedList = new List<double>();
            SelectedCylindersList = new List<int>();
            SelectedMotorsList = new List<int>();
            SelectedGasTurbinesList = new List<int>();
            SelectedSteamTurbinesList = new List<int>();

            SelectedShaftsData = new List<string>();
            SelectedMassesData = new List<string>();
            SelectedEnginesData = new List<string>();
            SelectedGeneratorsData = new List<string>();
            SelectedOrdersData = new List<string>();
            SelectedLoadCasesData = new List<string>();
            SelectedSpeedData = new List<string>();
            SelectedCylindersData = new List<string>();
            SelectedMotorsData = new List<string>();
            SelectedGasTurbinesData = new List<string>();
            SelectedSteamTurbinesData = new List<string>();

            // Only these two flags are copied here; Store copies IsTextResult and
            // SelectedOperatingMode, and the other flags such as IsFreeAnalysis keep their default
            // values.
            IsTimeDomainResult = context.IsTimeDomainResult;
            IsCommonResult = context.IsCommonResult;

            // Store fills the List and Data collections only; the Selected dictionaries of this
            // object stay empty after construction.
            Store(context);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public PrintResult()
        {
            // Creates the same empty collections as the context constructor but copies nothing,
            // leaving every flag false and SelectedOperatingMode null; XmlSerializer needs a
            // public parameterless constructor like this one to rebuild the object.
            SelectedShafts = new Dictionary<int, int>();
            SelectedMasses = new Dictionary<int, int>();
            SelectedEngines = new Dictionary<int, int>();
            SelectedGenerators = new Dictionary<int, int>();
            SelectedOrders = new Dictionary<int, string>();
            SelectedLoadCases = new Dictionary<int, int>();
            SelectedSpeed = new Dictionary<int, double>();
            SelectedCylinders = new Dictionary<int, int>();
            SelectedMotors = new Dictionary<int, int>();
            SelectedGasTurbines = new Dictionary<int, int>();
            SelectedSteamTurbines = new Dictionary<int, int>();

            SelectedShaftsList = new List<int>();
            SelectedMassesList = new List<int>();
            SelectedEnginesList = new List<int>();
            SelectedGeneratorsList = new List<int>();
            SelectedOrdersList = new List<string>();
            SelectedLoadCasesList = new List<int>();
            SelectedSpeedList = new List<double>();
            SelectedCylindersList = new List<int>();
            SelectedMotorsList = new List<int>();
            SelectedGasTurbinesList = new List<int>();
            SelectedSteamTurbinesList = new List<int>();

            SelectedShaftsData = new List<string>();
            SelectedMassesData = new List<string>();
            SelectedEnginesData = new List<string>();
            SelectedGeneratorsData = new List<string>();
            SelectedOrdersData = new List<string>();
            SelectedLoadCasesData = new List<string>();
            SelectedSpeedData = new List<string>();
            SelectedCylindersData = new List<string>();
            SelectedMotorsData = new List<string>();
            SelectedGasTurbinesData = new List<string>();
            SelectedSteamTurbinesData = new List<string>();
        }

        /* This property is used to support runtime check */
        public string SelectedCategory { get; set; }

        /* For result check*/
        public OperatingMode SelectedOperatingMode { get; set; }

        /* This property is used to save to xml */
        public List<int> SelectedShaftsList { get; set; }
        /// <summary>
        /// Each list holds the values of the matching context dictionary in its enumeration order;
        /// IsEqualTo compares them without regard to that order.
        /// </summary>
        public List<int> SelectedEnginesList { get; set; }
        public List<int> SelectedMotorsList { get; set; }
        public List<int> SelectedGasTurbinesList { get; set; }
        public List<int> SelectedSteamTurbinesList { get; set; }
        public List<int> SelectedGeneratorsList { get; set; }
        public List<int> SelectedCylindersList { get; set; }
        public List<int> SelectedMassesList { get; set; }
        public List<string> SelectedOrdersList { get; set; }
        public List<int> SelectedLoadCasesList { get; set; }
        public List<double> SelectedSpeedList { get; set; }
        /// <summary>
        /// None of these flags is compared directly in IsEqualTo, though IsTextResult enters the
        /// comparison through Type.
        /// </summary>
        public bool IsTimeDomainResult { get; set; }
        public bool IsCommonResult { get; set; }
        public bool IsFreeAnalysis { get; set; }
        public bool IsTextResult { get; set; }
        public bool IsNominalSpeedLimit { get; set; }
        public bool IsNominalStressTorque { get; set; }
        public bool IsActualRotationalSpeed { get; set; }
        public double UserDefinedMaxFrequency { get; set; }
        public double UserDefineSpeedStep { get; set; }

        /* Set parameters don't support serialize */
        [XmlIgnore]
        public Dictionary<int, int> SelectedShafts { get; set; }
        [XmlIgnore]
        public Dictionary<int, int> SelectedMasses { get; set; }
        [XmlIgnore]
        public Dictionary<int, int> SelectedEngines { get; set; }
        [XmlIgnore]
        public Dictionary<int, int> SelectedGenerators { get; set; }
        [XmlIgnore]
        public Dictionary<int, int> SelectedCylinders { get; set; }
        [XmlIgnore]
        public Dictionary<int, int> SelectedMotors { get; set; }
        [XmlIgnore]
        public Dictionary<int, int> SelectedGasTurbines { get; set; }
        [XmlIgnore]
        public Dictionary<int, int> SelectedSteamTurbines { get; set; }
        [XmlIgnore]
        public Dictionary<int, string> SelectedOrders { get; set; }
        [XmlIgnore]
        public Dictionary<int, int> SelectedLoadCases { get; set; }
        [XmlIgnore]
        public Dictionary<int, double> SelectedSpeed { get; set; }
             
        /// <summary>
        /// Each entry has the form key#value from the source dictionary, e.g. key 0 with value 5
        /// becomes "0#5", so the key that the value lists drop is kept here.
        /// </summary>
        public List<string> SelectedShaftsData { get; set; }
        public List<string> SelectedMassesData { get; set; }
        public List<string> SelectedEnginesData { get; set; }
        public List<string> SelectedCylindersData { get; set; }
        public List<string> SelectedGeneratorsData { get; set; }
        public List<string> SelectedMotorsData { get; set; }
        public List<string> SelectedGasTurbinesData { get; set; }
        public List<string> SelectedSteamTurbinesData { get; set; }
        public List<string> SelectedOrdersData { get; set; }
        public List<string> SelectedLoadCasesData { get; set; }
        public List<string> SelectedSpeedData { get; set; }
        public bool AcceptanceCriteriaError{ get; set; }

        /// <summary>
        /// To control checkbox enabled or disabled against selected runtime
        /// </summary>
        private bool _isEnabled = true;

        /// <summary>
        /// OperatingMode index
        /// </summary>
        /// <returns></returns>
        public int OperatingModeIndex
        {
            // Falls back to 0 when no operating mode is selected, so two snapshots without a mode
            // compare equal on this property.
            get
            {
                if (SelectedOperatingMode != null)
                    return SelectedOperatingMode.Index;
                else
                    return 0;
            }
        }

        /// <summary>
        /// OperatingMode name
        /// </summary>
        /// <returns></returns>
        public string OperatingModeName
        {
            get
            {
                if (SelectedOperatingMode != null)
                    return SelectedOperatingMode.Name;
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// LoadCase Index
        /// </summary>
        /// <returns></returns>
        public int LoadcaseIndex
        {
            get
            {
                // Reports the first selected load case plus one, so 0 means none is selected; e.g.
                // a list [2, 4] gives 3. Only the first entry counts here, while IsEqualTo
                // compares the whole list separately.
                if (this.SelectedLoadCasesList != null && this.SelectedLoadCasesList.Count > 0)
                    return this.SelectedLoadCasesList[0] + 1;
                else
                    return 0;
            }
        }

         /// <summary>
        /// LoadCase Index
        /// </summary>
        /// <returns></returns>
        public int LoadcaseRealIndex
        {
            get
            {
                // Treats the first selected value as a position in the operating mode's
                // EnabledLoadCaseList and returns that load case's own Index; e.g. selection [1]
                // returns the Index of EnabledLoadCaseList[1]. With no mode or no selection it
                // returns 1.
                if (this.SelectedOperatingMode != null && this.SelectedLoadCasesList.Count > 0)
                    return this.SelectedOperatingMode.EnabledLoadCaseList[this.SelectedLoadCasesList[0]].Index;
                else
                    return 1;
            }
        }
        /// <summary>
        /// Type
        /// </summary>
        public string Type
        {
            // IsEqualTo compares this word rather than IsTextResult itself.
            get
            {
                if (this.IsTextResult)
                {
                    return "Text";
                }
                else
                {
                    return "Chart";
                }
            }
        }

        /// <summary>
        ///  Selected machines and shafts
        /// </summary>
        public string SelectedMassesShaftString
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                // Only the first non-empty group is described, checked in the order masses,
                // shafts, engines, cylinders, motors, gas turbines, steam turbines, generators;
                // later groups are ignored even if they hold entries.
                if (SelectedMassesList.Count != 0)
                {
                    sb.Append("Mass ");
                    // E.g. masses [3, 7] build "Mass 3-7-" before the trailing dash is cut, giving
                    // "Mass 3-7".
                    foreach (int massNumber in SelectedMassesList)
                    {
                        sb.Append(massNumber.ToString());
                        sb.Append("-");
                    }
                    // Removes the dash after the last number; the group is known to be non-empty
                    // here, so there is always one to remove.
                    sb.Remove(sb.ToString().Length - 1, 1);
                }
                else if (SelectedShaftsList.Count != 0)
                {
                    sb.Append("Shaft ");
                    foreach (int shaftNumber in SelectedShaftsList)
                    {
                        sb.Append(shaftNumber.ToString());
                        sb.Append("-");
                    }
                    sb.Remove(sb.ToString().Length - 1, 1);
                }
                else if (SelectedEnginesList.Count != 0)
                {
                    sb.Append("Engine ");
                    foreach (int engineNumber in SelectedEnginesList)
                    {
                        sb.Append(engineNumber.ToString());
                        sb.Append("-");
                    }
                    sb.Remove(sb.ToString().Length - 1, 1);
                }
                else if (SelectedCylindersList.Count != 0)
                {
                    sb.Append("Cylinder ");
                    foreach (int cylinderNumber in SelectedCylindersList)
                    {
                        sb.Append(cylinderNumber.ToString());
                        sb.Append("-");
                    }
                    sb.Remove(sb.ToString().Length - 1, 1);
                }
                else if (SelectedMotorsList.Count != 0)
                {
                    sb.Append("Motor ");
                    foreach (int motorNumber in SelectedMotorsList)
                    {
                        sb.Append(motorNumber.ToString());
                        sb.Append("-");
                    }
                    sb.Remove(sb.ToString().Length - 1, 1);
                }
                else if (SelectedGasTurbinesList.Count != 0)
                {
                    sb.Append("Gas Turbine ");
                    foreach (int gasTurbineNumber in SelectedGasTurbinesList)
                    {
                        sb.Append(gasTurbineNumber.ToString());
                        sb.Append("-");
                    }
                    sb.Remove(sb.ToString().Length - 1, 1);
                }
                else if (SelectedSteamTurbinesList.Count != 0)
                {
                    sb.Append("Steam Turbine ");
                    foreach (int steamTurbineNumber in SelectedSteamTurbinesList)
                    {
                        sb.Append(steamTurbineNumber.ToString());
                        sb.Append("-");
                    }
                    sb.Remove(sb.ToString().Length - 1, 1);
                }
                else if (SelectedGeneratorsList.Count != 0)
                {
                    sb.Append("Generator ");
                    foreach (int generatorNumber in SelectedGeneratorsList)
                    {
                        sb.Append(generatorNumber.ToString());
                        sb.Append("-");
                    }
                    sb.Remove(sb.ToString().Length - 1, 1);
                }

                // Returns an empty string when all eight lists are empty.
                return sb.ToString();
            }
        }

        /// <summary>
        /// Check all chart parameters to decide to redraw or not
        /// </summary>
        /// <param name="pr"></param>
        /// <returns></returns>
        public bool IsEqualTo(PrintResult pr, bool ignoreResultTypeCriteria = false)
        {
            var result = true;
            // The other snapshot having one of these five categories makes IsEqualTo report a
            // difference even when everything else matches, unless ignoreResultTypeCriteria is
            // true.
            var inertialOrStiffness = new List<string>
            {
                "Angular deflection amplitudes (single order and synthesis)",
                "Angular velocity amplitudes (single order and synthesis)",
                "Angular acceleration amplitudes (single order and synthesis)",
                "Torque amplitudes (single order and synthesis)",
                "Torsional stress amplitudes (single order and synthesis)"
            };
            // The checks run as one else-if chain and stop at the first difference, each branch
            // only setting result to false; flags such as IsTimeDomainResult, IsCommonResult and
            // IsFreeAnalysis take no part in it.
            if (SelectedCategory != pr.SelectedCategory)
            {
                result = false;
            }
            else if (OperatingModeIndex != pr.OperatingModeIndex)
            {
                result = false;
            }
            else if (LoadcaseIndex != pr.LoadcaseIndex)
            {
                result = false;
            }
            else if (Type != pr.Type)
            {
                result = false;
            }
            else if (SelectedMassesShaftString != pr.SelectedMassesShaftString)
            {
                // The summary string reflects only the first non-empty group, so the per-group
                // lists are also compared one by one below.
                result = false;
            }
            else if (!AreListEqual(SelectedOrdersList, pr.SelectedOrdersList))
            {
                // Order, load case and speed lists are compared through AreListEqual, so [1, 2]
                // and [2, 1] count as equal.
                result = false;
            }
            else if (!AreListEqual(SelectedLoadCasesList, pr.SelectedLoadCasesList))
            {
                result = false;
            }
            else if (!AreListEqual(SelectedSpeedList, pr.SelectedSpeedList))
            {
                result = false;
            }
            else if (!AreListEqual(SelectedEnginesList, pr.SelectedEnginesList))
            {
                result = false;
            }
            else if (!AreListEqual(SelectedMotorsList, pr.SelectedMotorsList))
            {
                result = false;
            }
            else if (!AreListEqual(SelectedGasTurbinesList, pr.SelectedGasTurbinesList))
            {
                result = false;
            }
            else if (!AreListEqual(SelectedSteamTurbinesList, pr.SelectedSteamTurbinesList))
            {
                result = false;
            }
            else if (!AreListEqual(SelectedGeneratorsList, pr.SelectedGeneratorsList))
            {
                result = false;
            }
            else if (!AreListEqual(SelectedCylindersList, pr.SelectedCylindersList))
            {
                result = false;
            }
            else if (!AreListEqual(SelectedMassesList, pr.SelectedMassesList))
            {
                result = false;
            }
            else if (!AreListEqual(SelectedShaftsList, pr.SelectedShaftsList))
            {
                result = false;
            }
            else if (inertialOrStiffness.Contains(pr.SelectedCategory) && !ignoreResultTypeCriteria)
            {
                // Reached only when everything else matched, so the categories are already equal;
                // if it is one of the five amplitude categories, the snapshots still count as
                // different unless the caller passes ignoreResultTypeCriteria.
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Equal when both lists have the same Count and every element of from occurs somewhere in
        /// to, using each type's default equality and ignoring order; e.g. [1, 2] and [2, 1] are
        /// equal, [1, 2] and [1, 3] are not. A null list throws NullReferenceException when its
        /// Count is read.
        /// </summary>
        private bool AreListEqual<T>(IList<T> from, IList<T> to)
        {
            bool result = true;
            if (from.Count != to.Count)
            {
                result = false;
            }
            else
            {
                // Stops at the first element of from that is missing in to.
                foreach (T t in from)
                {
                    if (!to.Contains(t))
                    {
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Appends rather than replaces, so calling it on a snapshot that already holds selections
        /// adds to them. Each context dictionary feeds two collections: its values go to the
        /// matching List and "key#value" strings to the matching Data list, in the dictionary's
        /// enumeration order.
        /// </summary>
        internal void Store(IResultContext context)
        {
            foreach (KeyValuePair<int, int> kvpShaft in context.SelectedShafts)
            {
                this.SelectedShaftsList.Add(kvpShaft.Value);
                // E.g. a pair with key 1 and value 4 is stored as 4 in the list and as "1#4" in
                // the data.
                this.SelectedShaftsData.Add(kvpShaft.Key + "#" + kvpShaft.Value);
            }
            foreach (KeyValuePair<int, int> kvpMass in context.SelectedMasses)
            {
                this.SelectedMassesList.Add(kvpMass.Value);
                this.SelectedMassesData.Add(kvpMass.Key + "#" + kvpMass.Value);
            }

            foreach (KeyValuePair<int, int> kvpCyclinder in context.SelectedCylinders)
            {
                this.SelectedCylindersList.Add(kvpCyclinder.Value);
                this.SelectedCylindersData.Add(kvpCyclinder.Key + "#" + kvpCyclinder.Value);
            }

            foreach (KeyValuePair<int, int> kvpEngine in context.SelectedEngines)
            {
                this.SelectedEnginesList.Add(kvpEngine.Value);
                this.SelectedEnginesData.Add(kvpEngine.Key + "#" + kvpEngine.Value);
            }

            foreach (KeyValuePair<int, int> kvpMotors in context.SelectedMotors)
            {
                this.SelectedMotorsList.Add(kvpMotors.Value);
                this.SelectedMotorsData.Add(kvpMotors.Key + "#" + kvpMotors.Value);
            }

            foreach (KeyValuePair<int, int> kvpGasTurbines in context.SelectedGasTurbines)
            {
                this.SelectedGasTurbinesList.Add(kvpGasTurbines.Value);
                this.SelectedGasTurbinesData.Add(kvpGasTurbines.Key + "#" + kvpGasTurbines.Value);
            }

            foreach (KeyValuePair<int, int> kvpSteamTurbines in context.SelectedSteamTurbines)
            {
                this.SelectedSteamTurbinesList.Add(kvpSteamTurbines.Value);
                this.SelectedSteamTurbinesData.Add(kvpSteamTurbines.Key + "#" + kvpSteamTurbines.Value);
            }

            foreach (KeyValuePair<int, int> kvpGen in context.SelectedGenerators)
            {
                this.SelectedGeneratorsList.Add(kvpGen.Value);
                this.SelectedGeneratorsData.Add(kvpGen.Key + "#" + kvpGen.Value);
            }

            foreach (KeyValuePair<int, string> kvpOrder in context.SelectedOrders)
            {
                this.SelectedOrdersList.Add(kvpOrder.Value);
                this.SelectedOrdersData.Add(kvpOrder.Key + "#" + kvpOrder.Value);
            }

            foreach (KeyValuePair<int, int> kvpLc in context.SelectedLoadCases)
            {
                this.SelectedLoadCasesList.Add(kvpLc.Value);
                this.SelectedLoadCasesData.Add(kvpLc.Key + "#" + kvpLc.Value);
            }

            foreach (KeyValuePair<int, double> kvpSpeed in context.SelectedSpeed)
            {
                this.SelectedSpeedList.Add(kvpSpeed.Value);
                // The double is turned into text by its default ToString, so this data string
                // follows the current culture's number format.
                this.SelectedSpeedData.Add(kvpSpeed.Key + "#" + kvpSpeed.Value);
            }

            // IsTextResult copied here later decides what Type returns.
            this.IsTextResult = context.IsTextResult;
            this.SelectedOperatingMode = context.SelectedOperatingMode;
        }

        /// <summary>
        /// Backs the checkbox state held in _isEnabled, which starts true and changes only through
        /// this setter.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                _isEnabled = value;
            }
        }
    }
}
