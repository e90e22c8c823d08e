/*
 * Builds the chart data for a Campbell diagram of the current load case. GetChartResult turns each
 * natural frequency into a flat line across the load case's speed range. It then adds one sloped
 * line for each order value in the context's selected speeds, and all series share the same
 * two-point speed list. Each new instance fills the static excitation order list, falling back to
 * orders 1 to 20.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    /// <summary>
    /// Campbell diagram: the natural frequencies (vibs/min) over the speed range of the load case
    /// with the excitation order lines (order x rpm); the selected speeds of the context hold the
    /// orders to draw.
    /// </summary>
    public class CampbellDiagram : Result
    {
        public CampbellDiagram(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            ExcitationOrderList = ResultHelper.CreateDieselHeader();
            // If the diesel header yields no orders, the list becomes the twenty texts "1.0" to
            // "20.0". The property is static, so every construction replaces what all other
            // instances see.
            if (ExcitationOrderList.Count == 0)
            {
                ExcitationOrderList = Enumerable.Range(1, 20).Select(i => ((double)i).ToString("F1")).ToList();
            }
        }

        /// <summary>
        /// Excitation orders of the model as "F1" texts, set by the last built diagram.
        /// </summary>
        public static List<string> ExcitationOrderList { get; private set; }

        public override string GetResultName()
        {
            return ResultTypes.CampbellDiagram;
        }

        public override bool IsResultVisiable()
        {
            // The result is hidden when there are no natural frequencies to draw.
            return !IsArrayEmpty(GetNaturalFrequencies());
        }

        public override ResultNeedContextEnum NeedShaft => ResultNeedContextEnum.No;

        public override ResultNeedContextEnum NeedMass => ResultNeedContextEnum.No;

        public override ResultNeedContextEnum NeedEngine => ResultNeedContextEnum.No;

        public override ResultNeedContextEnum NeedMotor => ResultNeedContextEnum.No;

        public override ResultNeedContextEnum NeedCylinder => ResultNeedContextEnum.No;

        public override ResultNeedContextEnum NeedSpeed => ResultNeedContextEnum.Multiple;

        public override ChartResultBlock GetChartResult(IResultContext context)
        {
            LoadCase loadcase = GetCurrentLoadcase(context);
            double[] naturalFrequencies = GetNaturalFrequencies();
            // Without a load case there is no speed range, and without frequencies there are no
            // mode lines, so no chart is made.
            if (loadcase == null || naturalFrequencies == null)
            {
                return null;
            }

            // Every series is a straight two-point line, so only the end speeds are needed; the
            // same list object serves as X data for all series.
            var rpms = new List<double> { loadcase.MinSpeed, loadcase.MaxSpeed };
            var block = new ChartResultBlock
            {
                Title = GetChartResultTitle(context, true, false),
                XData = new List<List<double>>(),
                YData = new List<List<double>>(),
                AxisXTitle = new List<string> { "Speed [rpm]" },
                AxisYTitle = "Frequency [vibs/min]",
                SerieName = new List<string>(),
                AxisYFormat = ChartFX.WinForms.AxisFormat.Number,
                AxisYDecimals = 0
            };
            for (int i = 0; i < naturalFrequencies.Length; i++)
            {
                // The factor 30/π converts rad/s into cycles per minute: 10π rad/s gives 300
                // vibs/min, drawn as a horizontal line at that height.
                double vibsPerMin = naturalFrequencies[i] * 30 / Math.PI;
                block.XData.Add(rpms);
                block.YData.Add(new List<double> { vibsPerMin, vibsPerMin });
                block.SerieName.Add("Mode " + (i + 1));
            }

            foreach (double order in context.SelectedSpeed.Values)
            {
                block.XData.Add(rpms);
                // An order line rises as order × rpm: order 2.0 over 300 to 600 rpm runs from 600
                // to 1200 vibs/min. Its crossings with the mode lines mark the speeds where that
                // order meets a natural frequency.
                block.YData.Add(rpms.Select(rpm => order * rpm).ToList());
                block.SerieName.Add("Order " + order.ToString("F1"));
            }

            // Criteria line flags are derived from the final series names, so this must come after
            // both kinds of series are added.
            block.IsCriteriaLines = SetDefaultIsCriteriaLines(block.SerieName);
            return block;
        }
    }
}
