/*
 * Loads per-mass angular deflection amplitudes for this instance's shaft index and load case,
 * converts them to milliradians, and shows them as a text table or chart. The constructor reads
 * six arrays, lets PostProcessingSingleOrderResults rework the four single-order ones by
 * reference, and then scales every non-null array by 1000 in place. All later formatting relies on
 * that conversion having happened, since the text title and the chart axis are both labelled
 * [mrad]. Text and chart building go through shared base helpers.
 */
using ChartFX.WinForms;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using System.Collections.Generic;
using System.Drawing.Drawing2D;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    public class AngularDeflectionAmplitudes : Result
    {
        /// <summary>
        /// Backing fields allow the by-ref call in the constructor; auto-properties cannot be
        /// passed by ref.
        /// </summary>
        private double[] _propellerDeflection;
        private double[] _dieselDeflection;
        private double[] _generatorDeflection;
        private double[] _electricMotorDeflection;

        public double[] PropellerDeflection
        {
            get { return _propellerDeflection; }
            private set { _propellerDeflection = value; }
        }

        public double[] DieselDeflection
        {
            get { return _dieselDeflection; }
            private set { _dieselDeflection = value; }
        }

        public double[] GeneratorDeflection
        {
            get { return _generatorDeflection; }
            private set { _generatorDeflection = value; }
        }

        public double[] ElectricMotorDeflection
        {
            get { return _electricMotorDeflection; }
            private set { _electricMotorDeflection = value; }
        }

        public double[] SynthesisDeflection { get; private set; }

        public double[] SynPropIceDeflection { get; private set; }

        public AngularDeflectionAmplitudes(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            // Each file is read for this instance's ResultFolder, OmIndex and LoadCaseIndex.
            PropellerDeflection = DataModel.Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "PropellerDeflection.bin");
            DieselDeflection = DataModel.Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "DieselDeflection.bin");
            GeneratorDeflection = DataModel.Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "GeneratorDeflection.bin");
            ElectricMotorDeflection = DataModel.Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "ElectricMotorDeflection.bin");
            SynthesisDeflection = DataModel.Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "SynthesisDeflection.bin");
            SynPropIceDeflection = DataModel.Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "SynPropIceDeflection.bin");
            // Post-processing runs before the scaling below, so it still sees the values in
            // radians.
            PostProcessingSingleOrderResults(ref _dieselDeflection, ref _propellerDeflection, ref _generatorDeflection, ref _electricMotorDeflection);
            
            // The null test sits in the loop condition, so an array that was not loaded is skipped
            // instead of throwing. For example, 0.0025 becomes 2.5. Values are overwritten in the
            // same array.
            for (int i = 0; PropellerDeflection!=null&&i < PropellerDeflection.Length; i++)
            {
                PropellerDeflection[i] = PropellerDeflection[i]*1000; // 弧度转换为mrad
            }
            for (int i = 0; DieselDeflection!=null&&i < DieselDeflection.Length; i++)
            {
                DieselDeflection[i] = DieselDeflection[i] * 1000; // 弧度转换为mrad
            }
            for (int i = 0; GeneratorDeflection!=null&&i < GeneratorDeflection.Length; i++)
            {
                GeneratorDeflection[i] = GeneratorDeflection[i] * 1000; // 弧度转换为mrad
            }
            for (int i = 0; ElectricMotorDeflection!=null&&i < ElectricMotorDeflection.Length; i++)
            {
                ElectricMotorDeflection[i] = ElectricMotorDeflection[i] * 1000; // 弧度转换为mrad
            }
            // The synthesis and ice synthesis arrays are scaled too, so every series on one chart
            // shares the mrad unit.
            for (int i = 0; SynthesisDeflection!=null&&i < SynthesisDeflection.Length; i++)
            {
                SynthesisDeflection[i] = SynthesisDeflection[i] * 1000; // 弧度转换为mrad
            }
            for (int i = 0; SynPropIceDeflection!=null&&i < SynPropIceDeflection.Length; i++)
            {
                SynPropIceDeflection[i] = SynPropIceDeflection[i] * 1000; // 弧度转换为mrad
            }
        }

        public override IList<TextResultBlock> GetTextResult(IResultContext context)
        {
            List<TextResultBlock> result = new List<TextResultBlock>();

            var textResult = new TextResultBlock()
            {
                Title = GetTextResultTitle(context, true, "Angular deflection amplitudes for all masses [mrad]".ToUpper())
            };

            LoadCase currentLoadcase = GetCurrentLoadcase(context);
            // Without a current load case, one block with blank title and content is still
            // returned.
            if (currentLoadcase == null)
            {
                textResult.Title = textResult.Content = string.Empty;

                result.Add(textResult);

                return result;
            }

            // The shared formatter builds the whole table from the already converted arrays.
            var sb = GetAngularTextResult(Context, currentLoadcase, PropellerDeflection, DieselDeflection, GeneratorDeflection,
                                    ElectricMotorDeflection, SynthesisDeflection, SynPropIceDeflection);

            textResult.Content = sb.ToString();

            result.Add(textResult);

            return result;
        }

        public override ChartResultBlock GetChartResult(IResultContext context)
        {
            List<List<double>> yData = new List<List<double>>();
            string xAxisUnit = GetXaxisUnit(context);
            string yAxisUnit = "[mrad]";
            var serieName = new List<string>();
            // When the helper cannot produce series from the arrays, no chart block is returned.
            if (GetAngularChartResult(context, PropellerDeflection, DieselDeflection, GeneratorDeflection, ElectricMotorDeflection, SynthesisDeflection, SynPropIceDeflection, yAxisUnit, ref yData, ref serieName) == false)
                return null;

            List<string> axisXTitle;
            var masses = TvcDataModel.Current.GetElements<Inertia>();
            // X values follow the Inertia masses, with the synthesis array as reference data;
            // axisXTitle is filled by GetXData.
            List<List<double>> xdata = GetXData(context, masses, SynthesisDeflection, xAxisUnit, out axisXTitle);

            string title = GetChartResultTitle(context, true, true, true);
            // Removes the "(single order and synthesis)" wording from the chart title where it
            // appears.
            title = title.Replace("Angular deflection amplitudes (single order and synthesis)", "Angular deflection amplitudes");

            // Derived from serieName, so it must come after the chart data call that fills it.
            var isCriteriaLines = SetDefaultIsCriteriaLines(serieName);
            ChartResultBlock chartResultBlock = new ChartResultBlock()
            {
                Title = title,
                XData = xdata,
                YData = yData,
                AxisXTitle = axisXTitle,
                AxisYTitle = "Angular displacement amplitude " + yAxisUnit,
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
            return "Angular deflection amplitudes (single order and synthesis)";
        }

        /// <summary>
        /// Text mode needs no order selection because the table spans all orders. A chart needs
        /// several orders and, per NeedMass, exactly one mass.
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

        public override bool IsResultVisiable()
        {
            if (Context == null)
                return false;

            // Visible for every non-free analysis, in text and chart mode alike.
            if (!Context.IsFreeAnalysis)
                return true;

            return false;
        }
    }
}
