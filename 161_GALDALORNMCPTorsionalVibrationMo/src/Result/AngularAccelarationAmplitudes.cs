/*
 * Loads per-mass angular acceleration amplitudes for this instance's shaft index and load case
 * from result files, then presents them as a text table or a chart. The constructor reads six
 * arrays and passes the four single-order ones by reference to PostProcessingSingleOrderResults,
 * which may replace them; the synthesis and ice synthesis arrays keep their loaded values.
 * GetTextResult and GetChartResult only format those arrays through shared base helpers. The Need
 * properties tell the caller which selections each mode asks for.
 */
using ChartFX.WinForms;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using System.Collections.Generic;
using System.Drawing.Drawing2D;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    public class AngularAccelarationAmplitudes : Result
    {
        /// <summary>
        /// These four arrays use backing fields rather than auto-properties because the constructor
        /// passes them by ref, and properties cannot be passed by ref.
        /// </summary>
        private double[] _propellerAccele;
        private double[] _dieselAccele;
        private double[] _generatorAccele;
        private double[] _electricMotorAccele;

        public double[] PropellerAccele
        {
            get { return _propellerAccele; }
            private set { _propellerAccele = value; }
        }

        public double[] DieselAccele
        {
            get { return _dieselAccele; }
            private set { _dieselAccele = value; }
        }

        public double[] GeneratorAccele
        {
            get { return _generatorAccele; }
            private set { _generatorAccele = value; }
        }

        public double[] ElectricMotorAccele
        {
            get { return _electricMotorAccele; }
            private set { _electricMotorAccele = value; }
        }

        public double[] SynthesisAcceleration { get; private set; }

        public double[] SynPropIceAccele { get; private set; }

        public AngularAccelarationAmplitudes(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            // Each file is read for this instance's ResultFolder, OmIndex and LoadCaseIndex.
            PropellerAccele = DataModel.Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "PropellerAccele.bin");
            DieselAccele = DataModel.Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "DieselAccele.bin");
            GeneratorAccele = DataModel.Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "GeneratorAccele.bin");
            ElectricMotorAccele = DataModel.Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "ElectricMotorAccele.bin");
            SynthesisAcceleration = DataModel.Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "SynthesisAcceleration.bin");
            SynPropIceAccele = DataModel.Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "SynPropIceAccele.bin");
            // Runs once, after every file is loaded. Only the single-order arrays are handed over,
            // with diesel first in the argument order; the two synthesis arrays stay as read.
            PostProcessingSingleOrderResults(ref _dieselAccele, ref _propellerAccele, ref _generatorAccele, ref _electricMotorAccele);
        }

        public override IList<TextResultBlock> GetTextResult(IResultContext context)
        {
            List<TextResultBlock> result = new List<TextResultBlock>();

            var textResult = new TextResultBlock()
            {
                Title = GetTextResultTitle(context, true, "Angular acceleration amplitudes for all masses [rad/s2]".ToUpper())
            };

            LoadCase currentLoadcase = GetCurrentLoadcase(context);
            // Without a current load case, the block keeps its place but both title and content
            // are blanked. The caller still receives exactly one block.
            if (currentLoadcase == null)
            {
                textResult.Title = textResult.Content = string.Empty;

                result.Add(textResult);

                return result;
            }

            // The shared formatter receives all six arrays and builds the whole table for the load
            // case.
            var sb = GetAngularTextResult(Context, currentLoadcase, PropellerAccele, DieselAccele, GeneratorAccele,
                                    ElectricMotorAccele, SynthesisAcceleration, SynPropIceAccele);

            textResult.Content = sb.ToString();

            result.Add(textResult);

            return result;
        }

        public override ChartResultBlock GetChartResult(IResultContext context)
        {
            List<List<double>> yData = new List<List<double>>();
            string xAxisUnit = GetXaxisUnit(context);
            string yAxisUnit = "[rad/s2]";
            var serieName = new List<string>();
            // The helper fills yData and serieName from the arrays; a false return means nothing
            // can be plotted, so no chart block is made.
            if (GetAngularChartResult(context, PropellerAccele, DieselAccele, GeneratorAccele, ElectricMotorAccele, SynthesisAcceleration, SynPropIceAccele, yAxisUnit, ref yData, ref serieName) == false)
                return null;


            List<string> axisXTitle;
            // X values are laid out against the Inertia masses, with the synthesis array as
            // reference data; GetXData also sets axisXTitle.
            var masses = TvcDataModel.Current.GetElements<Inertia>();
            List<List<double>> xdata = GetXData(context, masses, SynthesisAcceleration, xAxisUnit, out axisXTitle);



            string title = GetChartResultTitle(context, true, true, true);
            // Drops the "(single order and synthesis)" wording from the chart title where it
            // appears.
            title = title.Replace("Angular acceleration amplitudes (single order and synthesis)", "Angular acceleration amplitudes");

            // Criteria-line flags come from the series names, so this must follow the chart data
            // call that filled serieName.
            var isCriteriaLines = SetDefaultIsCriteriaLines(serieName);

            ChartResultBlock chartResultBlock = new ChartResultBlock()
            {
                Title = title,
                XData = xdata,
                YData = yData,
                AxisXTitle = axisXTitle,
                AxisYTitle = "Angular acceleration amplitude " + yAxisUnit,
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
            return "Angular acceleration amplitudes (single order and synthesis)";
        }

        /// <summary>
        /// A text table covers all orders and masses at once, so no selection is asked for. A chart
        /// asks for several orders and exactly one mass.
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

            // Visible for any non-free analysis in both text and chart mode.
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
