/*
 * Time-domain chart results: each subclass constructor asks the current load case's
 * TimeDomainResult for one named chart and stores the returned x, y and series-name lists. The
 * shared GetChartResult wraps those lists in a chart block with a time axis and an automatic y
 * scale. Two subclasses override it, one to change the x-axis title and one to add criteria lines.
 * The base also writes a text grid of engine shut-down cases by phase angle and propeller speed,
 * and decides whether a given worst case matches a recorded shut-down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ChartFX.WinForms;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Model.TimeDomain;
using GALDALOR.NMCP.Common.Unit;
using System.Text;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    /// <summary>
    /// Xdata, Ydata and SeriaNames are fields rather than properties, which lets subclasses pass
    /// them as out and ref arguments.
    /// </summary>
    public abstract class TransientResult:Result
    {
        public List<List<double>> Xdata;
        public List<List<double>> Ydata;
        public List<string> SeriaNames;
        public string Unit { get; set; }
        public string Ytitle { get; set; }
        public string Title { get; set; }

        protected TransientResult(string resultFolder, IResultContext context) : base(resultFolder, context)
        {}

        /// <summary>
        /// Writes nothing when no shut-down data exists. Otherwise it prints the speeds in blocks
        /// of up to 18 columns, each block listing every phase angle as a row with X or - per
        /// speed.
        /// </summary>
        protected void ShowEngineShutDownInformation(LoadCase loadCase, StringBuilder sb)
        {
            var tmResult = loadCase.TmResult;
            if (tmResult.ShutDownSpeedAndAngles != null)
            {
                sb.AppendLine();
                sb.AppendLine("Engine shut down information - Phase angle vs propeller speed");
                sb.Append("---------------------------------------------------------------------------------------\r\n");
                var loop = 0;
                var x = loadCase.TvcTransientDataLc.PropellerRpmSteps.Count;
                while (loop < loadCase.TvcTransientDataLc.PropellerRpmSteps.Count)
                {
                    sb.Append(" ".PadRight(5));
                    // The block width is the remaining count capped at 18. For example, 40 speed
                    // steps give blocks of 18, 18 and 4.
                    var l = x - loop > 18 ? 18 : x - loop;
                    for (int i = loop; i < loop + l; i++)
                    {
                        // Every cell is padded to 5 characters, so the speed header, the unit row
                        // and the X/- cells line up in columns.
                        sb.Append(loadCase.TvcTransientDataLc.PropellerRpmSteps[i].ToString().PadRight(5));
                    }
                    sb.AppendLine();
                    sb.Append("deg".PadRight(5));
                    for (int i = loop; i < loop + l; i++)
                    {
                        sb.Append("rpm".PadRight(5));
                    }
                    sb.AppendLine();
                    sb.AppendLine();
                    // The full list of phase angles is repeated for every block of speeds.
                    for (int i = 0; i < loadCase.TvcTransientDataLc.PhaseAngles.Count; i++)
                    {
                        var item = loadCase.TvcTransientDataLc.PhaseAngles[i];
                        sb.Append(item.ToString().PadRight(5));
                        for (int k = loop;k<loop+l;k++)
                        {
                            bool engineShutdown = false;
                            var rpm = loadCase.TvcTransientDataLc.PropellerRpmSteps[k];
                            // Speeds and angles are matched by exact double equality, so they must
                            // equal the stored keys and list values bit for bit.
                            if (tmResult.ShutDownSpeedAndAngles.Keys.Contains(rpm))
                            {
                                var angles = new List<double>();
                                // The list created above is replaced by the value TryGetValue
                                // returns.
                                tmResult.ShutDownSpeedAndAngles.TryGetValue(rpm, out angles);
                                engineShutdown = angles.Contains(item);
                            }

                            var str = engineShutdown == true ? "X" : "-";
                            sb.Append(str.PadRight(5));
                        }
                        sb.AppendLine();

                    }
                    sb.AppendLine();
                    loop += l;

                }
                sb.AppendLine();
                sb.Append("Note: X means engine shut down in this case");
            }
        }
        /// <summary>
        /// Returns null without a load case. Otherwise it returns the series prepared by the
        /// constructor, also storing the title in the Title property.
        /// </summary>
        public override ChartResultBlock GetChartResult(IResultContext context)
        {
            List<string> xAxisTitle = new List<string> {"Time [s]"};
            if (GetCurrentLoadcase(context) == null)
            {
                return null;
            }
            Title = GetChartResultTitle(context, true, true, true, false); 
            return new ChartResultBlock
                      {
                          Title = Title,                         
                          XData = Xdata,
                          YData = Ydata,
                          AxisXTitle = xAxisTitle,
                          AxisYTitle = Ytitle + Unit,
                          SerieName = SeriaNames,
                          DefaultStyle = System.Drawing.Drawing2D.DashStyle.Solid,
                          AxisYFormat = AxisFormat.Number,
                          AxisYDecimals = AxisYDecimals,                                                                     
                          IsAutoAxisYScale = true
                      };
        }
          
        public override ResultNeedContextEnum NeedSpeed
        {
            get { return ResultNeedContextEnum.No; }
        }
        public override ResultNeedContextEnum NeedShaft
        {
            get { return ResultNeedContextEnum.No; }
        }
        public override ResultNeedContextEnum NeedMass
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

        /// <summary>
        /// In speed mode, worstCase is a speed. It is true when that speed has a shut-down entry
        /// and either no worst phase angles exist or the first one is among that speed's shut-down
        /// angles. Otherwise worstCase is an angle, and the speed is found from the worst
        /// free-water entries.
        /// </summary>
        protected internal bool IsShutDownEngine(TimeDomainResult tmResult, double worstCase, double maxPeakTorque, bool isForSpeed)
        {
            // The lookup table starts as the worst free-water speeds and is swapped for the worst
            // phase angles in speed mode.
            Dictionary<double, List<double>> worstFreeWaterAngles = tmResult.WorstFreeWaterRpms;
            if (tmResult.ShutDownSpeedAndAngles == null)
                return false;
            if (isForSpeed)
            {
                worstFreeWaterAngles = tmResult.WorstPhaseAngles;
                List<double> shutDownSpeeds = tmResult.ShutDownSpeedAndAngles.Keys.ToList();
                if (shutDownSpeeds.Count > 0 && shutDownSpeeds.Contains(worstCase))
                {
                    if (worstFreeWaterAngles == null || worstFreeWaterAngles.Keys.Count <= 0)
                        return true;
                    else if (worstFreeWaterAngles.Keys.Count > 0)
                    {
                        // Only the first key, in enumeration order, is compared.
                        var worstFreeWaterAngle = worstFreeWaterAngles.Keys.ToList()[0];
                        List<double> shutDownAngles;
                        if (tmResult.ShutDownSpeedAndAngles.TryGetValue(worstCase, out shutDownAngles) && shutDownAngles != null &&
                            shutDownAngles.Count > 0 && shutDownAngles.Contains(worstFreeWaterAngle))
                        {
                            return true;
                        }
                    }
                }
            }
            else
            {
                // With exactly one shut-down speed, its angle list is checked directly, and
                // maxPeakTorque plays no part.
                if (tmResult.ShutDownSpeedAndAngles.Keys.Count == 1)
                {
                    List<double> shutDownAngles = tmResult.ShutDownSpeedAndAngles.Values.ToList()[0];
                    if (shutDownAngles.Count > 0 && shutDownAngles.Contains(worstCase))
                    {
                        return true;
                    }
                }
                else
                {
                    if (tmResult.ShutDownSpeedAndAngles.Keys.Count > 1 && worstFreeWaterAngles != null && worstFreeWaterAngles.Keys.Count >0)
                    {
                        // Finds the worst speed whose first stored value equals maxPeakTorque
                        // within 1e-9. For example, with entries {95: [310.2], 100: [412.7]} and a
                        // peak of 412.7, the key is 100. If none matches, the default pair gives
                        // key 0.
                        var kv = worstFreeWaterAngles.FirstOrDefault(x => Math.Abs(x.Value[0] - maxPeakTorque) < 0.000000001);
                        double firstKey = kv.Key;
                        List<double> shutDownAngles;
                        if (tmResult.ShutDownSpeedAndAngles.ContainsKey(firstKey) && tmResult.ShutDownSpeedAndAngles.TryGetValue(firstKey, out shutDownAngles)
                            && shutDownAngles != null && shutDownAngles.Count > 0 && shutDownAngles.Contains(worstCase))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }

    public class IceTorqueTimeDomain : TransientResult
    {
        /// <summary>
        /// Without a load case, tmResult is null, so Ydata stays null and the out fields are not
        /// assigned.
        /// </summary>
        public IceTorqueTimeDomain(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            LoadCase loadCase = GetCurrentLoadcase(context);
            Ytitle = "Ice torque ";
            Unit = string.Format("[{0}]", Quantity<MomentOfForce>.DisplayUnit.GetDisplayUnitName());
            TimeDomainResult tmResult = loadCase?.TmResult;
            Ydata = tmResult?.GetChartResult("Ice torque in time domain", null, out Xdata, out SeriaNames, null);
        }

        /// <summary>
        /// A mass is asked for only when the model contains at least one propeller element.
        /// </summary>
        public override ResultNeedContextEnum NeedMass
        {
            get
            {
                IList<Element> storages = TvcDataModel.Current.GetElements<Propeller>();
                if (storages == null || storages.Count == 0)
                    return ResultNeedContextEnum.No;
                return ResultNeedContextEnum.One;
            }
        }

        public override string GetResultName()
        {
            return "Ice torque in time domain";
        }
    }

    public class IceTorqueWithRotationalAngle : TransientResult
    {
        public IceTorqueWithRotationalAngle(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            LoadCase loadCase = GetCurrentLoadcase(context);
            // The y values are a dimensionless ratio, hence the unit "[-]".
            Ytitle = "Q/Qmax ";
            Unit = "[-]";
            TimeDomainResult tmResult = loadCase?.TmResult;
            Ydata = tmResult?.GetChartResult("Ice torque excitation sequence", null, out Xdata, out SeriaNames, null);
        }

        /// <summary>
        /// Differs from the base only in the x-axis title, which is the propeller rotational angle
        /// instead of time.
        /// </summary>
        public override ChartResultBlock GetChartResult(IResultContext context)
        {
            List<string> xAxisTitle = new List<string> { "Propeller rotational angle [deg]" };
            if (GetCurrentLoadcase(context) == null)
            {
                return null;
            }
            Title = GetChartResultTitle(context, true, true, true, false);
            return new ChartResultBlock
            {
                Title = Title,
                XData = Xdata,
                YData = Ydata,
                AxisXTitle = xAxisTitle,
                AxisYTitle = Ytitle + Unit,
                SerieName = SeriaNames,
                DefaultStyle = System.Drawing.Drawing2D.DashStyle.Solid,
                AxisYFormat = AxisFormat.Number,
                AxisYDecimals = AxisYDecimals,
                IsAutoAxisYScale = true
            };
        }

        public override ResultNeedContextEnum NeedMass
        {
            get
            {
                IList<Element> storages = TvcDataModel.Current.GetElements<Propeller>();
                if (storages == null || storages.Count == 0)
                    return ResultNeedContextEnum.No;
                return ResultNeedContextEnum.One;
            }
        }

        public override string GetResultName()
        {
            return "Ice torque excitation sequence";
        }
    }

    public class MassVelocityTimeDomain : TransientResult
    {
        public MassVelocityTimeDomain(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            LoadCase loadCase = GetCurrentLoadcase(context);
            Ytitle = "Angular velocity ";
            Unit = "[RPM]";
            TimeDomainResult tmResult = loadCase?.TmResult;
            // The selected masses are read even when there is no load case, because this line sits
            // outside the null-conditional chain.
            List<int> masses = context.SelectedMasses.Values.ToList();
            Ydata = tmResult?.GetChartResult("Rotational speed in time domain", masses, out Xdata, out SeriaNames, null);
        }

        public override ResultNeedContextEnum NeedMass
        {
            get { return ResultNeedContextEnum.One; }
        }

        public override string GetResultName()
        {
            return "Rotational speed in time domain";
        }
    }

    public class ShaftTorqueAndIceImpact : TransientResult
    {
        public ShaftTorqueAndIceImpact(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            LoadCase loadCase = GetCurrentLoadcase(context);
            Ytitle = "Shaft torque and ice impact ";
            Unit = string.Format("[{0}]", Quantity<MomentOfForce>.DisplayUnit.GetDisplayUnitName());
            TimeDomainResult tmResult = loadCase?.TmResult;
            // The selected shaft numbers choose which shafts' series the time-domain result
            // returns.
            List<int> shafts = context.SelectedShafts.Values.ToList();
            Ydata = tmResult?.GetChartResult("Shaft torque and ice impact", shafts, out Xdata, out SeriaNames, null);
        }

        public override ResultNeedContextEnum NeedShaft
        {
            get { return ResultNeedContextEnum.One; }
        }

        public override string GetResultName()
        {
            return "Shaft torque and ice impact";
        }
    }

    public class ElasticTorqueTimeDomain : TransientResult
    {
        public ElasticTorqueTimeDomain(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            LoadCase loadCase = GetCurrentLoadcase(context);
            Ytitle = "Elastic torque ";
            Unit = string.Format("[{0}]", Quantity<MomentOfForce>.DisplayUnit.GetDisplayUnitName());
            TimeDomainResult tmResult = loadCase?.TmResult;
            List<int> shafts = context.SelectedShafts.Values.ToList();
            Ydata = tmResult?.GetChartResult("Elastic torque in time domain", shafts, out Xdata, out SeriaNames, null);
        }

        /// <summary>
        /// The flags are built from the constructor's series names before
        /// SetMaxTransientElasticTorque runs. That call takes the data, names and flags by ref, so
        /// the added maximum-torque lines are returned with matching flags.
        /// </summary>
        public override ChartResultBlock GetChartResult(IResultContext context)
        {
            List<string> xAxisTitle = new List<string> { "Time [s]" };
            if (GetCurrentLoadcase(context) == null)
            {
                return null;
            }
            Title = GetChartResultTitle(context, true, true, true, false);
            var isCriteria = SetDefaultIsCriteriaLines(SeriaNames);
            SetMaxTransientElasticTorque(ref Ydata, ref SeriaNames, ref isCriteria);
            return new ChartResultBlock
            {
                Title = Title,
                XData = Xdata,
                YData = Ydata,
                AxisXTitle = xAxisTitle,
                AxisYTitle = Ytitle + Unit,
                SerieName = SeriaNames,
                DefaultStyle = System.Drawing.Drawing2D.DashStyle.Solid,
                AxisYFormat = AxisFormat.Number,
                AxisYDecimals = AxisYDecimals,
                IsAutoAxisYScale = true
            };
        }

        /// <summary>
        /// The acceptance criteria come from the maximum transient torque criteria, not the
        /// steady-state torque criteria.
        /// </summary>
        public override List<List<double>> StiffnessAcceptanceCriteria
        {
            get { return GetMaxTransientTorqueCriteria(); }
        }

        public override ResultNeedContextEnum NeedShaft
        {
            get { return ResultNeedContextEnum.One; }
        }

        public override string GetResultName()
        {
            return "Elastic torque in time domain";
        }
    }
}
