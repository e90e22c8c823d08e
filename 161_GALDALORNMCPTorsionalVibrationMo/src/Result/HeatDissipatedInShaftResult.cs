/*
 * Presents the power lost as heat in each shaft, read from a binary result file for the current
 * operating mode and load case. The same loaded array feeds three outputs: a text table per speed,
 * a chart of the selected shafts plus a max-dissipated-heat criteria line, and a ranking of the
 * top five shafts. The displayed unit label is shown as [W] when the display unit name is kW. The
 * text and chart paths both return early when no current load case exists. Acceptance criteria
 * come either from each shaft's own MaxDissipatedHeat limit or from a custom set.
 */
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using ChartFX.WinForms;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    /// <summary>
    /// Implement Heat dissipated in shaft result
    /// </summary>
    public class HeatDissipatedInShaftResult : Result
    {
        /// <summary>
        /// Heat dissipated in shaft
        /// </summary>
        public double[] HeatDissipated { get; private set; }

        public HeatDissipatedInShaftResult(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            // The loaded values are then passed to the RateOfEnergy conversion helper. The array
            // is indexed by shaft and speed, so every later use depends on this single load.
            HeatDissipated = Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "ShaftPowerLoss.bin");
            ResultHelper.ConvertDoubleArray<RateOfEnergy>(HeatDissipated);
            SeriaName = new List<string>();
        }

        public override IList<TextResultBlock> GetTextResult(IResultContext context)
        {
            var lstRtn = new List<TextResultBlock>();
            var strTitle = string.Format("[{0}]", RateOfEnergy.DisplayUnit.GetDisplayUnitName());
            //Need change unit name when need the M-dot data, because engineer always want to know the value is kW or W, but from the Unit, we only have M-dot, not W
            if (strTitle == "[kW]") strTitle = "[W]";
            var txt = new TextResultBlock { Title = GetTextResultTitle(context, true, "POWER LOSS IN SHAFTS".ToUpper() + strTitle, false) };
            var loadCase = GetCurrentLoadcase(context);
            // Without a load case the caller still receives one block, but its title and content
            // are both emptied rather than left as a header with no data.
            if (loadCase == null) { txt.Title = txt.Content = string.Empty; lstRtn.Add(txt); return lstRtn; }
            var listRpm = GetSpeedList(loadCase, context.UserDefineSpeedStep);
            var strShowValue = GetTorqueStressPowerlossSynthesis(loadCase, HeatDissipated, strTitle, listRpm);
            txt.Content = strShowValue.ToString();
            lstRtn.Add(txt);
            return lstRtn;

        }

        public override ChartResultBlock GetChartResult(IResultContext context)
        {
            var listShaft = TvcDataModel.Current.GetElements<Stiffness>();
            var yData = new List<List<double>>();
            var xUnitName = GetXaxisUnit(context);
            var strPD = string.Format("[{0}]", RateOfEnergy.DisplayUnit.GetDisplayUnitName());
            if (strPD == "[kW]") strPD = "[W]";
            var lineLegend = new List<string>();
            var loadCase = GetCurrentLoadcase(context);
            // The chart path returns null instead of an empty block when no load case is
            // available.
            if (loadCase == null) return null;
            // Values per shaft are found by dividing the flat array by the shaft count. For
            // example, 300 values and 3 shafts give 100 entries per shaft.
            GetTorqueStressPowerlossSynthesisChartData(context.SelectedShafts.Values.ToList(), HeatDissipated.Length / listShaft.Count, HeatDissipated, 0, null, null, strPD, ref lineLegend, ref yData);
            var titles = new List<string>();
            var lstData = GetXData(context, listShaft, HeatDissipated, xUnitName, out titles);
            var numberSpeed = loadCase.SpeedCount;
            // The criteria flags start from the shaft series legend. SetMaxDissipatedHeatCriteria
            // then appends the heat-limit series, its legend and its flag together, so the three
            // lists stay aligned.
            var IS_CRITERIA_LINE = SetDefaultIsCriteriaLines(lineLegend);
            SetMaxDissipatedHeatCriteria(ref yData, ref lineLegend, ref IS_CRITERIA_LINE);

            return new ChartResultBlock
            {
                Title = GetChartResultTitle(context, true, false, false, true),
                XData = lstData,
                YData = yData,
                AxisXTitle = titles,
                AxisYTitle = "Power loss in shafts " + strPD,
                SerieName = lineLegend,
                DefaultStyle = DashStyle.Solid,
                AxisYFormat = AxisFormat.Number,
                AxisYDecimals = AxisYDecimals,
                IsAutoAxisYScale = true,
                IsCriteriaLines = IS_CRITERIA_LINE
            };
        }
        /// <summary>
        /// Ranks every shaft passed in, not just the selected ones, and returns null when there is
        /// no load case. The unit label is fixed at [W], since only the values feed
        /// GetTopFiveFromYData.
        /// </summary>
        public override IList<int> GetTopFiveIndex(IResultContext context, IList<int> listAllShaft)
        {
            var eleList = TvcDataModel.Current.GetElements<Stiffness>();
            var yData = new List<List<double>>();

            var listName = new List<string>();
            var loadCase = GetCurrentLoadcase(context);
            if (loadCase == null) return null;
            GetTorqueStressPowerlossSynthesisChartData(listAllShaft, HeatDissipated.Length / eleList.Count, HeatDissipated, 0, null, null, "[W]", ref listName, ref yData);
            return Result.GetTopFiveFromYData(yData);
        }
        public override string GetResultName()
        {
            return "Heat dissipated (synthesis)";
        }

        /// <summary>
        /// A text result lists all shafts and needs no shaft choice, while a chart asks the user to
        /// pick one or more shafts.
        /// </summary>
        public override ResultNeedContextEnum NeedShaft
        {
            get
            {
                if (Context.IsTextResult) return ResultNeedContextEnum.No;
                return ResultNeedContextEnum.Multiple;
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
            if (Context == null) return false;
            // Visible for any non-free analysis, whether it is shown as text or as a chart.
            if (!Context.IsFreeAnalysis) return true;
            return false;
        }
        
        public override List<List<double>> StiffnessAcceptanceCriteria
        {
            get
            {
                // The default criterion repeats the selected shaft's MaxDissipatedHeat, converted
                // to W, once per speed. It is empty for text results, when no shaft is selected,
                // or when there are zero speeds.
                if (!IsCustomAcceptanceDissipatedHeat())
                {
                    var criteria = new List<List<double>>();
                    if (!Context.IsTextResult)
                    {
                        var stiffness = GetSelectedElement<Stiffness>();
                        var loadCase = GetCurrentLoadcase(Context);
                        var speedCount = loadCase == null ? 0 : loadCase.SpeedCount;
                        if (stiffness != null && speedCount != 0)
                        {
                            criteria.Add(new List<double>());
                            // Counts down from the speed count, so the series length equals the
                            // number of speeds. For example, 4 speeds give four identical limit
                            // values.
                            for (var speed = speedCount; speed > 0; speed--)
                                criteria[0].Add(stiffness.MaxDissipatedHeat.ConvertTo(RateOfEnergy.W));
                        }
                    }
                    return criteria;
                }
                else
                    return TorqueOrHeatCriteria;

            }
        }
    }
}
