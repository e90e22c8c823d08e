using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    // Result categories and selections that the torsional vibration window's result options,
    // charts and report read, over the result types of ResultTypes.

    public static partial class ResultHelper
    {
        public static bool IsFreeAnalysisResult(string category)
        {
            return category == ResultTypes.NaturalFrequency || category == ResultTypes.ModeShapes || category == ResultTypes.CampbellDiagram;
        }

        /// <summary>Amplitude results of the forced analysis in the frequency domain.</summary>
        public static bool IsForcedAnalysisFreqDomainResult(string category)
        {
            return category != null && category.Contains("amplitudes") && !category.Contains("in time domain");
        }

        public static bool IsSingleOrderAndSynthesisResult(string category)
        {
            return category != null && category.Contains("(single order and synthesis)");
        }

        /// <summary>Synthesis results of the worst misfiring search; the search adds no result category in this model.</summary>
        public static bool IsWorstMisfiringSynthesisResult(string category)
        {
            return category != null && category.Contains("(worst misfiring");
        }

        /// <summary>A series of one excitation order: an order number, optionally tagged (P1, G2, ...); not the synthesis.</summary>
        public static bool IsSingleOrderCurve(string serieName)
        {
            return serieName != null && Regex.IsMatch(serieName, @"^[A-Z]?\d+(\.\d+)?$");
        }

        /// <summary>Peak values are annotated on the synthesis amplitude charts.</summary>
        public static bool IsShowPeakValueRelevantResult(string category)
        {
            return category != null && category.Contains("(synthesis");
        }

        /// <summary>A peak value is shown for one load case.</summary>
        public static bool IsValidForShowPeakValue(IResultContext context)
        {
            return context != null && context.SelectedLoadCases.Count == 1;
        }

        public static bool IsAxesScaleSettingRelevantResult(string category)
        {
            return !IsFreeAnalysisResult(category);
        }

        public static bool IsDisplaySettingRelevantResult(string category)
        {
            return IsForcedAnalysisFreqDomainResult(category);
        }

        public static bool IsLegendBoxFormatNotRelevantResult(string category)
        {
            return category != null && category.Contains("in time domain");
        }

        /// <summary>Cuts the legend text off at CutOffLength, or wraps it every WordWrapLength characters.</summary>
        public static string FormatLegendBoxItemContent(string serieName, DisplaySetting displaySetting)
        {
            if (string.IsNullOrEmpty(serieName) || displaySetting == null)
            {
                return serieName;
            }
            if (displaySetting.LegendBoxFormat == EnumHelper.Description(LegendBoxFormatEnum.WordWrap) && displaySetting.WordWrapLength > 0)
            {
                return Regex.Replace(serieName, "(.{" + displaySetting.WordWrapLength + "})(?!$)", "$1\n");
            }
            if (displaySetting.LegendBoxFormat == EnumHelper.Description(LegendBoxFormatEnum.CutOff) && displaySetting.CutOffLength > 0 && serieName.Length > displaySetting.CutOffLength)
            {
                return serieName.Substring(0, displaySetting.CutOffLength);
            }
            return serieName;
        }

        public static List<string> GetPropellerOrders()
        {
            return new List<string> { "P1", "P2" };
        }

        /// <summary>Reciprocating pumps carry no excitation orders into the solver input of this model.</summary>
        public static List<string> GetReciprocatingPumpOrders()
        {
            return new List<string>();
        }

        public static bool HasCentrifugalPump()
        {
            return TvcDataModel.Current.GetElements<CentrifugalPump>().Count > 0;
        }

        public static bool HasReciprocatingPump()
        {
            return TvcDataModel.Current.GetElements<ReciprocatingPump>().Count > 0;
        }

        /// <summary>Centrifugal pumps carry no excitation orders in this model.</summary>
        public static int CentrifugalPumpExcitationOderAmount()
        {
            return 0;
        }

        /// <summary>The barred speed range of each diesel engine that has one, at the engine's rpm ratio.</summary>
        public static List<BsrChartInfo> GetBarredSpeedInfoForDrawingChart(IResultContext context)
        {
            return TvcDataModel.Current.GetElements<DieselEngine>().Cast<DieselEngine>()
                .Where(d => (double)d.MaxBarredSpeed > (double)d.MinBarredSpeed)
                .Select(d => new BsrChartInfo
                {
                    MinSpeed = (double)d.MinBarredSpeed,
                    MaxSpeed = (double)d.MaxBarredSpeed,
                    RpmRatio = d.RpmRatio
                }).ToList();
        }

        /// <summary>
        /// The total demanded power over speed: the sum of the consumers' standard power laws at
        /// 21 speeds up to the reference speed. False when there are no consumers.
        /// </summary>
        public static bool GetTotalDemandedPower(double referenceSpeed, ref List<IPowered> powerConsumers, ref List<List<double>> xPowerList, ref List<List<double>> yPowerList, ref List<string> engImoList)
        {
            if (powerConsumers == null || powerConsumers.Count == 0 || referenceSpeed <= 0)
            {
                return false;
            }
            var x = Enumerable.Range(0, 21).Select(i => referenceSpeed * i / 20).ToList();
            var y = new double[x.Count];
            foreach (var pc in powerConsumers)
            {
                List<double> xs = null, ys = null;
                TvcDataModelHelper.SetStandardPowerLaw(pc, ref xs, ref ys);
                for (int i = 0; i < x.Count; i++)
                {
                    y[i] += ys[i];
                }
            }
            xPowerList.Add(x);
            yPowerList.Add(y.ToList());
            return true;
        }
    }

    /// <summary>One engine's barred speed range drawn on a chart.</summary>
    public class BsrChartInfo
    {
        public double MinSpeed { get; set; }

        public double MaxSpeed { get; set; }

        public double RpmRatio { get; set; }

        public bool WithThreshold { get; set; }
    }

    public partial class Result
    {
        public static OperatingMode GetCurrentOperatingMode(IResultContext context)
        {
            int omIdx, lcIdx;
            GetLoadCaseIndex(context, out omIdx, out lcIdx);
            return omIdx >= 1 && omIdx <= TvcDataModel.Current.Data.OperatingModes.Count ? TvcDataModel.Current.Data.OperatingModes[omIdx - 1] : null;
        }

        /// <summary>"Synthesis" and the five single orders with the highest peak in the context's chart.</summary>
        public List<string> GetSynthesisAndTopFiveOrders(IResultContext context, int shaftIndex)
        {
            var chart = GetChartResult(context);
            if (chart == null || chart.SerieName == null || chart.YData == null)
            {
                return new List<string>();
            }
            var orders = chart.SerieName.Select((name, i) => new { name, peak = i < chart.YData.Count && chart.YData[i].Count > 0 ? chart.YData[i].Max(v => Math.Abs(v)) : 0 })
                .Where(s => ResultHelper.IsSingleOrderCurve(s.name))
                .OrderByDescending(s => s.peak).Take(5).Select(s => s.name);
            return new[] { "Synthesis" }.Concat(orders).ToList();
        }
    }

    public partial class PrintResult
    {
        public string Title { get; set; }

        public string AcceptanceCriteriaInfo { get; set; }

        public string AltText { get; set; }

        public bool IsDefaultResult { get; set; }

        public string SelectedWorstMisfiringResults { get; set; }
    }

    public partial class ChartResultBlock
    {
        /// <summary>Annotation texts and their chart positions.</summary>
        public Dictionary<string, double[]> DicAnnotation { get; set; }

        /// <summary>A result of the chart is over its allowable limit.</summary>
        public bool IsOverAllowableLimit { get; set; }
    }

    /// <summary>Power margin at the barred speed range; its computation stands in no part, so it is never listed.</summary>
    public class PowerMarginAtBSR : Result
    {
        public PowerMarginAtBSR(string resultFolder, IResultContext context) : base(resultFolder, context)
        {
        }

        public double MinBarredSpeedRatio { get; set; }

        public double MaxBarredSpeedRatio { get; set; }

        public double MaxBarredPower { get; set; }

        public double PowerPropellerBarred { get; set; }

        public double PowerEngineBarred { get; set; }

        public double PowerMargin { get; set; }
    }

    /// <summary>Mean indicated pressure over speed; its computation stands in no part, so it is never listed.</summary>
    public class MeanIndicatedPressureCurve : Result
    {
        public MeanIndicatedPressureCurve(string resultFolder, IResultContext context) : base(resultFolder, context)
        {
        }

        public double SpeedMCR { get; set; }
    }

    /// <summary>Total demanded power over speed; its computation stands in no part, so it is never listed.</summary>
    public class TotalDemandedPowerCurve : Result
    {
        public TotalDemandedPowerCurve(string resultFolder, IResultContext context) : base(resultFolder, context)
        {
        }
    }
}
