using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    // Settings of the model elements that the torsional vibration window reads and writes besides
    // those in the element files; their values are the descriptions of the enums in SettingEnums.cs.

    public partial class Propeller
    {
        /// <summary>How the light running propeller curve is given (CurveMethodEnum description).</summary>
        [Browsable(false)]
        public string LightPropellerCurveMethod { get; set; } = EnumHelper.Description(CurveMethodEnum.DataPoints);

        /// <summary>How the bollard pull propeller curve is given (CurveMethodEnum description).</summary>
        [Browsable(false)]
        public string BollardPullCurveMethod { get; set; } = EnumHelper.Description(CurveMethodEnum.DataPoints);
    }

    public partial class DieselEngine
    {
        /// <summary>How the crank throw and cylinder damping is given (EngineDampingModelEnum description).</summary>
        [Browsable(false)]
        public string DampingModel { get; set; } = EnumHelper.Description(EngineDampingModelEnum.Default);
    }

    public partial class Crankthrow
    {
        /// <summary>The diesel engine whose group holds the crank throw's first mass; null when there is none.</summary>
        public static DieselEngine ParentDiesel(Crankthrow crankthrow)
        {
            if (crankthrow == null)
            {
                return null;
            }
            var inertia = TvcDataModelHelper.FindElementByGuid(TvcDataModel.Current, crankthrow.OriginalInertiaOid) as Inertia;
            return inertia == null ? null : TvcDataModelHelper.FindParentGroup(TvcDataModel.Current, inertia) as DieselEngine;
        }
    }

    public partial class DamperStiffness
    {
        /// <summary>How a hydraulic damper's damping is given (ViscousDampingModelEnum description).</summary>
        [Browsable(false)]
        public string DampingModel { get; set; } = EnumHelper.Description(ViscousDampingModelEnum.Dynamic);

        /// <summary>Damping taken from the custom damping curve instead of the relative damping.</summary>
        [Browsable(false)]
        public bool IsCustomDamping { get; set; }

        /// <summary>Stiffness taken from the custom damping curve instead of the torsional stiffness.</summary>
        [Browsable(false)]
        public bool IsCustomStiffness { get; set; }

        /// <summary>
        /// A damper with custom damping needs a positive relative damping or dynamic magnifier as
        /// the curve's base value.
        /// </summary>
        public void ValidateViscousDamperCustomDampingCurve()
        {
            if (IsCustomDamping && RelDamping.Amount <= 0 && DynamicMagnifier <= 0)
            {
                throw new NmcpException("Damper stiffness " + Index + ": custom damping needs a positive relative damping or dynamic magnifier.");
            }
        }
    }

    public partial class Coupling
    {
        /// <summary>Acceptance criteria method of the damping torque (texts of Utility.AcceptanceCriteriaMethodWithoutIacs).</summary>
        [Browsable(false)]
        public string AcceptanceCriteriaMethodDampingTorque { get; set; } = Utility.AcceptanceCriteriaMethodWithoutIacs[0];

        /// <summary>
        /// The progressive stiffness curve is derived from the stiffness points on every read
        /// (McrStiffness), so there are no stored curve parameters to refresh.
        /// </summary>
        public void UpdatePolynomialParameters()
        {
        }
    }

    public partial class Generator
    {
        /// <summary>How the short circuit torque is given (CurveMethodEnum description).</summary>
        [Browsable(false)]
        public string ShortCircuitTorqueMethod { get; set; } = EnumHelper.Description(CurveMethodEnum.DataPoints);
    }

    public abstract partial class Element
    {
        /// <summary>The same model element: same object id.</summary>
        public bool IsSameElement(Element other)
        {
            return other != null && other.Oid == Oid;
        }
    }

    /// <summary>A cylinder of a reciprocating pump: a mass grouped into a ReciprocatingPump.</summary>
    [Serializable]
    public class PumpCylinder : Inertia
    {
    }

    /// <summary>A reciprocating pump: a group of pump cylinders with its excitation.</summary>
    [Serializable]
    public class ReciprocatingPump : BaseComponent
    {
        /// <summary>Excitation by design orders and amplitudes or by a numerical data file.</summary>
        public PumpExcitationMethodTypeEnum ExcitationMethod { get; set; }

        public override void GetParameterLine(StringBuilder inertiaPart, StringBuilder stiffnessPart, StringBuilder componentPart)
        {
        }
    }

    /// <summary>A worst misfiring search result of a load case.</summary>
    public class WorstMisfiringResult
    {
        public List<string> MisfiringCylinders { get; set; } = new List<string>();

        public List<WorstMisfiringItem> WorstMisfiringOverLimit { get; set; } = new List<WorstMisfiringItem>();

        public List<WorstMisfiringItem> WorstCylinderWithHighestResponse { get; set; } = new List<WorstMisfiringItem>();
    }

    /// <summary>One element's result of the worst misfiring search.</summary>
    public class WorstMisfiringItem
    {
        public Element Element { get; set; }

        public string ResultType { get; set; }

        public string WorstCylinder { get; set; }
    }

    /// <summary>The load of one power consumer in a load case.</summary>
    public class PowerConsumerSetting
    {
        public Element Element { get; set; }
    }

    public partial class LoadCase
    {
        /// <summary>Result of the worst misfiring search; empty until a search fills it.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public WorstMisfiringResult WorstMisfiringResult { get; set; } = new WorstMisfiringResult();

        /// <summary>Power consumer loads of the load case; none are set in this model.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public List<PowerConsumerSetting> PowerConsumerSettings { get; set; }

        /// <summary>
        /// The x-axis values the load case is calculated at, SpeedCount points: the load fractions
        /// (MinPercent by StepValue) of the load sweeping types, else the speeds (MinSpeed by StepSpeed).
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public List<double> CalculatedXaxisList
        {
            get
            {
                bool load = Type == Utility.LoadCaseSettings[2] || Type == Utility.LoadCaseSettings[4];
                return Enumerable.Range(0, SpeedCount).Select(i => load ? MinPercent + i * StepValue : MinSpeed + i * StepSpeed).ToList();
            }
        }

        /// <summary>The generator set data file: per diesel engine its index, max and compression pressure [bar].</summary>
        public StringBuilder GetGenSetData()
        {
            var sb = new StringBuilder();
            foreach (var p in ListDieselEngineParameters ?? new List<DieselEngineParameters>())
            {
                if (p.Diesel == null)
                {
                    continue;
                }
                sb.AppendLine(string.Format(Utility.UsCulture, "{0} {1} {2}", p.Diesel.Index, p.MaxPressure.ConvertTo(Pressure.Bar), p.ComPressure.ConvertTo(Pressure.Bar)));
            }
            return sb;
        }
    }

    public partial class TvcDataModelData
    {
        public bool ShowAngleBasedResults { get; set; }

        public bool UseUnitOfDegree { get; set; }

        public bool UseUnitOfDegreePerSecond { get; set; }

        public bool UseUnitOfDegreePerSecondSquare { get; set; }
    }

    public partial class TvcDataModel
    {
        /// <summary>Id of the calculation the model was opened for.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public Guid CalculationOID { get; set; }
    }

    public static partial class TvcDataModelHelper
    {
        /// <summary>Pump cylinders and plain masses joined by plain shafts, with at least one pump cylinder.</summary>
        public static bool CanElementsBeGroupedIntoReciprocatingPump(ITvcModel model, IList<Element> selectedElements)
        {
            if (!CanElementsBeGrouped(model, selectedElements))
            {
                return false;
            }
            var inertias = selectedElements.OfType<Inertia>().ToList();
            return inertias.Any(i => i is PumpCylinder)
                   && inertias.All(i => i is PumpCylinder || i.GetType() == typeof(Inertia))
                   && selectedElements.OfType<Stiffness>().All(s => s.GetType() == typeof(Stiffness));
        }

        /// <summary>
        /// The standard load curve of a power consumer: power = PowerMCR * (n / SpeedMCR)^3 from
        /// 0 to SpeedMCR in 20 steps (speeds in rpm, powers in kW).
        /// </summary>
        public static void SetStandardPowerLaw(IPowered pc, ref List<double> xStandard, ref List<double> yStandard)
        {
            xStandard = new List<double>();
            yStandard = new List<double>();
            double speedMcr = pc.SpeedMCR.ConvertTo(RotationalSpeed.rpm);
            double powerMcr = pc.PowerMCR.ConvertTo(RateOfEnergy.kW);
            for (int i = 0; i <= 20; i++)
            {
                double n = speedMcr * i / 20;
                xStandard.Add(n);
                yStandard.Add(speedMcr > 0 ? powerMcr * Math.Pow(n / speedMcr, 3) : 0);
            }
        }
    }

    public partial class Utility
    {
        /// <summary>
        /// The transient simulation of this model computes no short circuit torque (see
        /// Generator.ShortCircuitSimulation), so its settings are not offered.
        /// </summary>
        public static bool ShowShortCircuitSimulation()
        {
            return false;
        }

        public static bool IsValidShortCircuitSetting(Generator generator)
        {
            return generator != null && generator.ShortCircuitSimulation;
        }

        private static MixedFuelMode MixedFuelModeOf(OperatingMode om)
        {
            var engine = TvcDataModel.Current.GetElements<DieselEngine>().Cast<DieselEngine>().FirstOrDefault(e => e.Enagaged);
            return engine == null ? null : OperatingModeDependentProperties.GetProperties(engine.OperatingModeDependentPropertieses, om)?.TuningModeSetting?.FrequencyDomain.MixedFuelMode;
        }

        /// <summary>An engaged diesel engine runs mixed fuel in the operating mode.</summary>
        public static bool IsMixedFuelCalculation(OperatingMode om, LoadCase lc)
        {
            return om != null && lc != null && IsMixedFuelForMisfiring(om);
        }

        /// <summary>A mixed fuel calculation whose gas mode covers only subsets of the speed range.</summary>
        public static bool IsPartialMixedFuelCalculation(OperatingMode om, LoadCase lc)
        {
            return IsMixedFuelCalculation(om, lc) && MixedFuelModeOf(om)?.IsFullSpeedRange == false;
        }

        /// <summary>The enabled gas mode speed subsets of a mixed fuel calculation.</summary>
        public static List<SubSet> GetMixedFuelSubSets(OperatingMode om, LoadCase lc)
        {
            var mode = MixedFuelModeOf(om);
            var subSets = new List<SubSet>();
            if (mode != null && mode.EnableSubSet1) subSets.Add(mode.SubSet1);
            if (mode != null && mode.EnableSubSet2) subSets.Add(mode.SubSet2);
            return subSets;
        }

        /// <summary>The frequency-domain tuning mode of the first engaged diesel engine in the operating mode.</summary>
        public static string GetTuningModeInformation(OperatingMode om, LoadCase lc)
        {
            var engine = TvcDataModel.Current.GetElements<DieselEngine>().Cast<DieselEngine>().FirstOrDefault(e => e.Enagaged);
            return engine == null ? null : OperatingModeDependentProperties.GetProperties(engine.OperatingModeDependentPropertieses, om)?.TuningModeSetting?.FrequencyDomain.TuningMode;
        }

        /// <summary>
        /// Natural frequency quick check: writes the current model's input file into the folder, runs
        /// the solver's free vibration and reads the natural frequencies [rad/s] it wrote.
        /// </summary>
        public static double[] CalculateNaturalFrequencies(string folder, ref bool isSuccess, ref bool hasException)
        {
            Directory.CreateDirectory(folder);
            string inputFile = Path.Combine(folder, "TVCInputfile.txt");
            var lc = TvcDataModel.Current.CurrentOperatingMode?.LoadCaseList.FirstOrDefault();
            File.WriteAllText(inputFile, new TvcDataDecorator().PrepareModelSummary(TvcDataModel.Current, lc).ToString());
            var solver = new Solver(inputFile, folder, Solver.CommandCode.FreeVibration);
            isSuccess = solver.Execute(ref hasException);
            string resultFile = Path.Combine(folder, "NaturalFrequency.bin");
            if (!isSuccess || !File.Exists(resultFile))
            {
                isSuccess = false;
                return new double[0];
            }
            byte[] bytes = File.ReadAllBytes(resultFile);
            var frequencies = new double[bytes.Length / sizeof(double)];
            Buffer.BlockCopy(bytes, 0, frequencies, 0, frequencies.Length * sizeof(double));
            return frequencies;
        }
    }
}
