/*
 * Loads nominal and vibratory torque or stress arrays from binary result files for the current
 * order and load-case indices, passes them through the unit converter, and builds upper and lower
 * envelopes as nominal plus and minus vibratory values. The chart methods cut each flat array into
 * per-element blocks with the base helper. They append the nominal, upper and lower series in that
 * order, then replace all series names with three fixed labels. The damping classes keep their
 * base results and only change which files feed the inherited torque arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    /// <summary>
    /// Chart result pairing nominal torque with synthesis torque. The four arrays are parallel:
    /// index i in each refers to the same point, so they must keep equal lengths.
    /// </summary>
    public class NorminalTorqueResult : Result
    {
        /// <summary>
        /// Gets or sets the norminal torque.
        /// </summary>
        /// <value>
        /// The norminal torque.
        /// </value>
        public double[] NorminalTorque { get; private set; }

        /// <summary>
        /// Gets or sets the vibratory torque.
        /// </summary>
        /// <value>
        /// The vibratory torque.
        /// </value>
        public double[] VibratoryTorque { get; private set; }

        /// <summary>
        /// Gets or sets the composite torque upper.
        /// </summary>
        /// <value>
        /// The composite torque upper.
        /// </value>
        public double[] CompositeTorqueUpper { get; set; }

        /// <summary>
        /// Gets or sets the composite torque lower.
        /// </summary>
        /// <value>
        /// The composite torque lower.
        /// </value>
        public double[] CompositeTorqueLower { get; set; }

        /// <summary>
        /// The steps run in a fixed order: pick the shaft, load the three files, convert units,
        /// then form the envelopes. Forming the envelopes before conversion would add values that
        /// are not yet in the chart's display unit.
        /// </summary>
        public NorminalTorqueResult(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            // Only the first selected shaft, in enumeration order, is used. With no selection,
            // SelectedShaftNum keeps the value set by the base constructor.
            if (context.SelectedShafts.Values.Count() != 0)
            {
                SelectedShaftNum = context.SelectedShafts.Values.ToList()[0];
            }

            // The marks are indexed by shaft number minus one in GetChartResult, and a zero mark
            // changes the nominal series label.
            PropellerShaftMarks = Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "PropellerShaftMarks.bin");
            NorminalTorque = Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "NominalTorque.bin");
            // The synthesis torque file supplies the half-width of the band drawn around the
            // nominal torque.
            VibratoryTorque = Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "SynthesisTorque.bin");

            // The returned value is not used, so the arrays are read afterwards as they stand.
            ResultHelper.ConvertDoubleArray<MomentOfForce>(NorminalTorque);
            ResultHelper.ConvertDoubleArray<MomentOfForce>(VibratoryTorque);

            FormCompositeTorque();
        }

        /// <summary>
        /// Forms the composite torque.
        /// </summary>
        private void FormCompositeTorque()
        {
            // Both envelopes are sized from NorminalTorque, and the loop reads VibratoryTorque at
            // the same index. The vibratory array must therefore be at least as long. Example:
            // nominal 120 and vibratory 15 give upper 135 and lower 105.
            CompositeTorqueUpper = new double[NorminalTorque.Length];
            CompositeTorqueLower= new double[NorminalTorque.Length];

            for (int i = 0; i < NorminalTorque.Length; i++)
            {
                CompositeTorqueUpper[i] = NorminalTorque[i] + VibratoryTorque[i];
                CompositeTorqueLower[i] = NorminalTorque[i] - VibratoryTorque[i];
            }
        }

        /// <summary>
        /// Builds one chart with three series kinds: nominal, upper synthesis and lower synthesis,
        /// all sharing the x values taken from the nominal array.
        /// </summary>
        public override ChartResultBlock GetChartResult(IResultContext context)
        {
            // The count of stiffness elements divides each flat array into equal blocks. For
            // example, 300 values and 3 elements give a block size of 100.
            var storages = TvcDataModel.Current.GetElements<Stiffness>();
            List<string> xAxisTitle;
            List<List<double>> lstYList = new List<List<double>>();
            List<List<double>> lstYUpperList = new List<List<double>>();
            List<List<double>> lstYLowerList = new List<List<double>>();
            List<string> seriaNames = new List<string>();
            string xAxisUnit = GetXaxisUnit(context);
            string yAxisUnit = string.Format("[{0}]", Quantity<MomentOfForce>.DisplayUnit.GetDisplayUnitName());

            // Without a current load case no chart is produced, and the caller receives null.
            if (GetCurrentLoadcase(context) == null)
            {
                return null;
            }

            // Each call fills its own y list, but all three share seriaNames. Those names are
            // discarded at the Clear below and replaced with fixed labels.
            GetTorqueStressPowerlossSynthesisChartData(context.SelectedShafts.Values.ToList(), NorminalTorque.Length / storages.Count, NorminalTorque, 0, null, null, yAxisUnit, ref seriaNames, ref lstYList);
            GetTorqueStressPowerlossSynthesisChartData(context.SelectedShafts.Values.ToList(), CompositeTorqueUpper.Length/ storages.Count, CompositeTorqueUpper, 0, null, null, yAxisUnit, ref seriaNames, ref lstYUpperList);
            GetTorqueStressPowerlossSynthesisChartData(context.SelectedShafts.Values.ToList(), CompositeTorqueLower.Length / storages.Count, CompositeTorqueLower, 0, null, null, yAxisUnit, ref seriaNames, ref lstYLowerList);

            // The y series end up ordered nominal, upper, lower, which is the order of the three
            // names added below.
            lstYList.AddRange(lstYUpperList);
            lstYList.AddRange(lstYLowerList);
            // The x data comes from the nominal array alone. The upper and lower series reuse it,
            // which is valid because they have the same length.
            List<List<double>> lstXList = GetXData(context, storages, NorminalTorque, xAxisUnit, out xAxisTitle);

            seriaNames.Clear();
            // The null check covers a missing marks file. A zero mark for the selected shaft,
            // which is 1-based and so read at index minus one, selects the label that excludes
            // 0-order ice excitation.
            if (PropellerShaftMarks != null && PropellerShaftMarks[SelectedShaftNum - 1] == 0)
            {
                seriaNames.Add("Nominal torque without \r\n0-order of ice excitation");
            }
            else
            {
                seriaNames.Add("Nominal torque");
            }

            seriaNames.Add("Upper synthesis torque");
            seriaNames.Add("Lower synthesis torque");
            // The y axis is adjusted over all three series at once, so the envelopes fit on the
            // shared scale.
            AdjustAxisY(yAxisUnit, false, lstYList);
            // One criteria flag is created per series name, so the three labels must already be in
            // place.
            List<bool> isCrieteria = SetDefaultIsCriteriaLines(seriaNames);

            // The axis title rewrites the display unit "[kN*m]" as "[kNm]"; every other unit name
            // is printed unchanged.
            return new ChartResultBlock
            {
                Title = GetChartResultTitle(context, true, true, false, true),
                XData = lstXList,
                YData = lstYList,
                AxisXTitle = xAxisTitle,
                AxisYTitle = "Torque amplitude " + (yAxisUnit == "[kN*m]" ? "[kNm]" : yAxisUnit),
                SerieName = seriaNames,
                DefaultStyle = System.Drawing.Drawing2D.DashStyle.Solid,
                AxisYFormat = AxisYFormat,
                AxisYDecimals = AxisYDecimals,
                IsCriteriaLines = isCrieteria
            };
        }

        public override string GetResultName()
        {
            return "Torque amplitudes (synthesis with nominal torque)";
        }

        /// <summary>
        /// Text output needs no shaft. A chart needs exactly one, because GetChartResult reads only
        /// SelectedShaftNum and a single marks entry.
        /// </summary>
        public override ResultNeedContextEnum NeedShaft
        {
            get
            {
                if (Context.IsTextResult)
                    return ResultNeedContextEnum.No;
                return ResultNeedContextEnum.One;
            }
        }

        public override ResultNeedContextEnum NeedSpeed
        {
            get { return ResultNeedContextEnum.No; }
        }

        /// <summary>
        /// Shown only when a context exists and it is neither a free analysis nor a text result.
        /// </summary>
        public override bool IsResultVisiable()
        {
            if (Context == null)
                return false;
            if (!Context.IsFreeAnalysis && !Context.IsTextResult)
                return true;
            return false;
        }
    }

    /// <summary>
    /// Same flow as the torque result, but fed from the stress files and the VibratoryStress unit.
    /// Its private envelope method builds stress envelopes despite the method's name.
    /// </summary>
    public class NominalStressResult : Result
    {
        /// <summary>
        /// Gets or sets the norminal stress.
        /// </summary>
        /// <value>
        /// The norminal stress.
        /// </value>
        public double[] NorminalStress { get; private set; }

        /// <summary>
        /// Gets or sets the vibratory stress.
        /// </summary>
        /// <value>
        /// The vibratory stress.
        /// </value>
        public double[] VibratoryStress { get; private set; }

        /// <summary>
        /// Gets or sets the composite stress upper.
        /// </summary>
        /// <value>
        /// The composite stress upper.
        /// </value>
        public double[] CompositeStressUpper { get; set; }

        /// <summary>
        /// Gets or sets the composite stress lower.
        /// </summary>
        /// <value>
        /// The composite stress lower.
        /// </value>
        public double[] CompositeStressLower { get; set; }

        public NominalStressResult(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            if (context.SelectedShafts.Values.Count() != 0)
            {
                SelectedShaftNum = context.SelectedShafts.Values.ToList()[0];
            }

            PropellerShaftMarks = Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "PropellerShaftMarks.bin");
            NorminalStress = Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "NominalStress.bin");
            VibratoryStress = Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "SynthesisStress.bin");

            // The type is fully qualified because, inside this class, the bare name
            // VibratoryStress resolves to the property of that name.
            ResultHelper.ConvertDoubleArray<Common.Unit.VibratoryStress>(NorminalStress);
            ResultHelper.ConvertDoubleArray<Common.Unit.VibratoryStress>(VibratoryStress);
            FormCompositeTorque();
        }

        /// <summary>
        /// Forms the composite stress.
        /// </summary>
        private void FormCompositeTorque()
        {
            // The same envelope rule as for torque applies here: the upper value is nominal plus
            // vibratory, and the lower value is nominal minus vibratory, index by index.
            CompositeStressUpper = new double[NorminalStress.Length];
            CompositeStressLower = new double[NorminalStress.Length];

            for (int i = 0; i < NorminalStress.Length; i++)
            {
                CompositeStressUpper[i] = NorminalStress[i] + VibratoryStress[i];
                CompositeStressLower[i] = NorminalStress[i] - VibratoryStress[i];
            }
        }

        public override ChartResultBlock GetChartResult(IResultContext context)
        {
            var storages = TvcDataModel.Current.GetElements<Stiffness>();
            List<string> xAxisTitle;
            List<List<double>> lstYList = new List<List<double>>();
            List<List<double>> lstYUpperList = new List<List<double>>();
            List<List<double>> lstYLowerList = new List<List<double>>();
            List<string> seriaNames = new List<string>();
            string xAxisUnit = GetXaxisUnit(context);
            string yAxisUnit = string.Format("[{0}]", Quantity<Common.Unit.VibratoryStress>.DisplayUnit.GetDisplayUnitName());

            if (GetCurrentLoadcase(context) == null)
            {
                return null;
            }

            GetTorqueStressPowerlossSynthesisChartData(context.SelectedShafts.Values.ToList(), NorminalStress.Length / storages.Count, NorminalStress, 0, null, null, yAxisUnit, ref seriaNames, ref lstYList);
            GetTorqueStressPowerlossSynthesisChartData(context.SelectedShafts.Values.ToList(), CompositeStressUpper.Length / storages.Count, CompositeStressUpper, 0, null, null, yAxisUnit, ref seriaNames, ref lstYUpperList);
            GetTorqueStressPowerlossSynthesisChartData(context.SelectedShafts.Values.ToList(), CompositeStressLower.Length / storages.Count, CompositeStressLower, 0, null, null, yAxisUnit, ref seriaNames, ref lstYLowerList);

            lstYList.AddRange(lstYUpperList);
            lstYList.AddRange(lstYLowerList);

            List<List<double>> lstXList = GetXData(context, storages, NorminalStress, xAxisUnit, out xAxisTitle);

            seriaNames.Clear();
            // The label choice follows the torque chart: a zero propeller-shaft mark for the
            // selected shaft gives the label without 0-order ice excitation.
            if (PropellerShaftMarks != null && PropellerShaftMarks[SelectedShaftNum - 1] == 0)
            {
                seriaNames.Add("Nominal stress without \r\n0-order of ice excitation");
            }
            else
            {
                seriaNames.Add("Nominal stress");
            }
            seriaNames.Add("Upper synthesis stress");
            seriaNames.Add("Lower synthesis stress");
            AdjustAxisY(yAxisUnit, false, lstYList);
            List<bool> isCrieteria = SetDefaultIsCriteriaLines(seriaNames);

            // Unlike the torque chart, the unit name is placed in the axis title without any
            // rewriting.
            return new ChartResultBlock
            {
                Title = GetChartResultTitle(context, true, true, false, true),
                XData = lstXList,
                YData = lstYList,
                AxisXTitle = xAxisTitle,
                AxisYTitle = "Torsional stress amplitude " + yAxisUnit,
                SerieName = seriaNames,
                DefaultStyle = System.Drawing.Drawing2D.DashStyle.Solid,
                AxisYFormat = AxisYFormat,
                AxisYDecimals = AxisYDecimals,
                IsCriteriaLines = isCrieteria
            };
        }

        public override string GetResultName()
        {
            return "Torsional stress amplitudes (synthesis with nominal stress)";
        }

        public override ResultNeedContextEnum NeedShaft
        {
            get
            {
                if (Context.IsTextResult)
                    return ResultNeedContextEnum.No;
                return ResultNeedContextEnum.One;
            }
        }

        public override ResultNeedContextEnum NeedSpeed
        {
            get { return ResultNeedContextEnum.No; }
        }

        public override bool IsResultVisiable()
        {
            if (Context == null)
                return false;
            if (!Context.IsFreeAnalysis && !Context.IsTextResult)
                return true;
            return false;
        }
    }

    /// <summary>
    /// The base constructor runs first. This constructor then overwrites its torque arrays with
    /// damping-torque files, converts them, and runs both post-processing steps in that order.
    /// </summary>
    public class DampingTorqueSingleOrderAmplitudes : TorqueSingleOrderAmplitudes
    {
        public DampingTorqueSingleOrderAmplitudes(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            PropellerTorque = Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "PropellerDampingTorque.bin");
            SynPropIceTorque = Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "SynPropIceDampingTorque.bin");
            SynthesisTorque = Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "SynthesisDampingTorque.bin");
            DieselTorque = Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "DieselDampingTorque.bin");
            GeneratorTorque = Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "GeneratorDampingTorque.bin");
            ElectorMotorTorque = Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "ElectricMotorDampingTorque.bin");

            ResultHelper.ConvertDoubleArray<MomentOfForce>(PropellerTorque);
            ResultHelper.ConvertDoubleArray<MomentOfForce>(SynPropIceTorque);
            ResultHelper.ConvertDoubleArray<MomentOfForce>(SynthesisTorque);
            ResultHelper.ConvertDoubleArray<MomentOfForce>(DieselTorque);
            ResultHelper.ConvertDoubleArray<MomentOfForce>(GeneratorTorque);
            ResultHelper.ConvertDoubleArray<MomentOfForce>(ElectorMotorTorque);

            // Only the diesel, propeller, generator and electric-motor arrays go through
            // post-processing. They are passed by ref, so either step may replace them. The
            // synthesis and propeller-ice arrays are kept as loaded.
            PostProcessingSingleOrderResults(ref DieselTorque, ref PropellerTorque, ref GeneratorTorque, ref ElectorMotorTorque);
            ResultHelper.PostProcessingGetTorqueStressAmplitudes(ref DieselTorque, ref PropellerTorque, ref GeneratorTorque, ref ElectorMotorTorque);

            // The series names start empty for this result.
            SeriaName = new List<string>();
        }

        public override string GetResultName()
        {
            return "Damping torque amplitudes (single order and synthesis)";
        }

        public override string ChartTitle
        {
            get { return "Damping torque amplitudes"; }
        }

        public override string TextTitle
        {
            get
            {
                return "DAMPING TORQUE AMPLITUDE [{0}] for ";
            }
        }

        /// <summary>
        /// Damping torque is judged against TorqueOrHeatCriteria.
        /// </summary>
        public override List<List<double>> StiffnessAcceptanceCriteria
        {
            get { return TorqueOrHeatCriteria; }
        }
    }

    /// <summary>
    /// Replaces only the synthesis array with the damping-torque file; everything else comes from
    /// the base synthesis result.
    /// </summary>
    public class DampingTorqueAmplitudesSynthesis : TorqueAmplitudesSynthesis
    {
        public DampingTorqueAmplitudesSynthesis(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            SynthesisTorque = Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "SynthesisDampingTorque.bin");
            ResultHelper.ConvertDoubleArray<MomentOfForce>(SynthesisTorque);
            SeriaName = new List<string>();
        }

        public override string GetResultName()
        {
            return "Damping torque amplitudes (synthesis)";
        }

        public override string ChartTitle
        {
            get { return "Damping torque amplitude "; }
        }

        public override string TextTitle
        {
            get
            {
                return "SYNTHESIS OF DAMPING TORQUE AMPLITUDE";
            }
        }

        public override List<List<double>> StiffnessAcceptanceCriteria
        {
            get { return TorqueOrHeatCriteria; }
        }
    }

    /// <summary>
    /// Adds nothing beyond the base constructor.
    /// </summary>
    public class TorsionalStressResult : Result
    {
        public TorsionalStressResult(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {

        }
    }

}
