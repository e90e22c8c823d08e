/*
 * Loads per-mass angular velocity amplitudes for this instance's shaft index and load case, then
 * formats them as a text table or a chart in rad/s. The constructor reads six arrays and gives the
 * four single-order ones to PostProcessingSingleOrderResults by reference, which may swap them for
 * reworked arrays. The synthesis and ice synthesis arrays are left as read. All display work is
 * done by shared base helpers fed from these arrays, and the Need properties describe which
 * selections each mode requires.
 */
using ChartFX.WinForms;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using System.Collections.Generic;
using System.Drawing.Drawing2D;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    public class AngularVelocityAmplitudes : Result
    {
        /// <summary>
        /// Kept as fields so the constructor can pass them by ref; a property cannot be a ref
        /// argument.
        /// </summary>
        private double[] _propellerVelocity;
        private double[] _dieselVelocity;
        private double[] _generatorVelocity;
        private double[] _electricMotorVelocity;

        public double[] PropellerVelocity
        {
            get { return _propellerVelocity; }
            private set { _propellerVelocity = value; }
        }

        public double[] DieselVelocity
        {
            get { return _dieselVelocity; }
            private set { _dieselVelocity = value; }
        }

        public double[] GeneratorVelocity
        {
            get { return _generatorVelocity; }
            private set { _generatorVelocity = value; }
        }

        public double[] ElectricMotorVelocity
        {
            get { return _electricMotorVelocity; }
            private set { _electricMotorVelocity = value; }
        }

        public double[] SynthesisVelocity { get; private set; }

        public double[] SynPropIceVelocity { get; private set; }

        public AngularVelocityAmplitudes(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            // Every file is resolved through ResultFolder, OmIndex and LoadCaseIndex of this
            // instance.
            PropellerVelocity = DataModel.Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "PropellerVelocity.bin");
            DieselVelocity = DataModel.Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "DieselVelocity.bin");
            GeneratorVelocity = DataModel.Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "GeneratorVelocity.bin");
            ElectricMotorVelocity = DataModel.Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "ElectricMotorVelocity.bin");
            SynthesisVelocity = DataModel.Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "SynthesisVelocity.bin");
            SynPropIceVelocity = DataModel.Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "SynPropIceVelocity.bin");
            // Called after loading so it works on the read values; diesel comes first in the
            // argument order, and the synthesis arrays are not included.
            PostProcessingSingleOrderResults(ref _dieselVelocity, ref _propellerVelocity, ref _generatorVelocity, ref _electricMotorVelocity);
        }

        public override IList<TextResultBlock> GetTextResult(IResultContext context)
        {
            List<TextResultBlock> result = new List<TextResultBlock>();

            var textResult = new TextResultBlock()
            {
                Title = GetTextResultTitle(context, true, "Angular velocity amplitudes for all masses [rad/s]".ToUpper())
            };

            LoadCase currentLoadcase = GetCurrentLoadcase(context);
            // A missing load case still yields one block, with title and content both emptied.
            if (currentLoadcase == null)
            {
                textResult.Title = textResult.Content = string.Empty;

                result.Add(textResult);

                return result;
            }

            // The base formatter turns the six arrays into the full table text for the load case.
            var sb = GetAngularTextResult(Context, currentLoadcase, PropellerVelocity, DieselVelocity, GeneratorVelocity,
                                    ElectricMotorVelocity, SynthesisVelocity, SynPropIceVelocity);

            textResult.Content = sb.ToString();

            result.Add(textResult);

            return result;
        }

        public override ChartResultBlock GetChartResult(IResultContext context)
        {
            List<List<double>> yData = new List<List<double>>();
            string xAxisUnit = GetXaxisUnit(context);
            string yAxisUnit = "[rad/s]";
            var serieName = new List<string>();
            // yData and serieName are filled by this helper; false means no chart can be drawn,
            // and null is returned.
            if (GetAngularChartResult(context, PropellerVelocity, DieselVelocity, GeneratorVelocity, ElectricMotorVelocity, SynthesisVelocity, SynPropIceVelocity, yAxisUnit, ref yData, ref serieName) == false)
                return null;

            List<string> axisXTitle;
            var masses = TvcDataModel.Current.GetElements<Inertia>();
            // X values are taken against the Inertia masses, with the synthesis array as reference
            // data, and the x-axis title comes back through the out parameter.
            List<List<double>> xdata = GetXData(context, masses, SynthesisVelocity, xAxisUnit, out axisXTitle);

            string title = GetChartResultTitle(context, true, true, true);
            // Shortens the chart title by removing the "(single order and synthesis)" wording when
            // present.
            title = title.Replace("Angular velocity amplitudes (single order and synthesis)", "Angular velocity amplitudes");

            // Must follow the chart data call, since it reads the series names that call produced.
            var isCriteriaLines = SetDefaultIsCriteriaLines(serieName);
            ChartResultBlock chartResultBlock = new ChartResultBlock()
            {
                Title = title,
                XData = xdata,
                YData = yData,
                AxisXTitle = axisXTitle,
                AxisYTitle = "Angular velocity amplitude " + yAxisUnit,
                SerieName = serieName,
                DefaultStyle = DashStyle.Dash,
                AxisYFormat = AxisFormat.Number,
                AxisYDecimals = AxisYDecimals,
                IsAutoAxisYScale = IsAutoAxisYScale,
                IsCriteriaLines = isCriteriaLines
            };

            return chartResultBlock;
        }

        public override string GetResultName()
        {
            return "Angular velocity amplitudes (single order and synthesis)";
        }

        /// <summary>
        /// Text output lists every order, so none is selected. A chart needs several orders
        /// together with the single mass required by NeedMass.
        /// </summary>
        public override ResultNeedContextEnum NeedOrder
        {
            get
            {
                if (Context.IsTextResult)
                {
                    return ResultNeedContextEnum.No;
                }
                return ResultNeedContextEnum.Multiple;
            }
        }

        public override ResultNeedContextEnum NeedMass
        {
            get
            {
                if (Context.IsTextResult)
                {
                    return ResultNeedContextEnum.No;
                }
                return ResultNeedContextEnum.One;
            }
        }

        public override bool IsResultVisiable()
        {
            if (Context == null)
                return false;

            // Offered whenever the analysis is not free, whether text or chart is requested.
            if (!Context.IsFreeAnalysis)
                return true;

            return false;
        }

        public override ResultNeedContextEnum NeedShaft
        {
            get
            {
                return ResultNeedContextEnum.No;
            }
        }

        public override ResultNeedContextEnum NeedSpeed
        {
            get
            {
                return ResultNeedContextEnum.No;
            }
        }
    }
}
