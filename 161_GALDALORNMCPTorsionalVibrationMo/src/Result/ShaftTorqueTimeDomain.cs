/*
 * Builds the charts and text reports for transient (time-domain) torsional vibration results. Each
 * chart class looks up the current load case in its constructor, sets the Y-axis title and display
 * unit, and asks the load case's TmResult for series data by a result-name string. That call fills
 * the inherited Xdata, Ydata and SeriaNames fields, Ydata as its return value and the other two
 * through out parameters. The two crank-angle classes also override GetChartResult to package
 * those fields into a ChartResultBlock themselves. The text classes do all their work on demand in
 * GetTextResult, returning a title block followed by a content block. Overridden Need* properties
 * and IsResultVisiable declare which selections each result uses and when it is offered.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.ShaftFatigue.Solver;
using GALDALOR.NMCP.TorsionalVibration.Model.TimeDomain;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    /// <summary>
    /// Chart of shaft torque over time for the selected shafts; all data is fetched once, when the
    /// object is constructed.
    /// </summary>
    public class ShaftTorqueTimeDomain : TransientResult
    {
        public ShaftTorqueTimeDomain(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            // When there is no current load case or it has no TmResult, the null-conditional chain
            // sets Ydata to null and never calls GetChartResult, so Xdata and SeriaNames are not
            // assigned here.
            LoadCase singleLC = GetCurrentLoadcase(context);

            Ytitle = "Shaft torque ";
            // Wraps the current display unit name of moment of force in brackets; a unit named
            // "kNm" would give "[kNm]".
            Unit = string.Format("[{0}]", Quantity<MomentOfForce>.DisplayUnit.GetDisplayUnitName());
            var timeDomainResult = singleLC?.TmResult;

            // The selected shafts are passed as a list in the dictionary's enumeration order.
            var shafts = context.SelectedShafts.Values.ToList();
            // The string selects which time-domain quantity TmResult returns and is the same text
            // GetResultName reports; X values and series names come back through the out
            // parameters.
            Ydata = timeDomainResult?.GetChartResult("Shaft torque in time domain", shafts, out Xdata, out SeriaNames);
        }

        /// <summary>
        /// Declares that this result works from a single shaft selection.
        /// </summary>
        public override ResultNeedContextEnum NeedShaft
        {
            get { return ResultNeedContextEnum.One; }
        }

        public override string GetResultName()
        {
            return "Shaft torque in time domain";
        }
    }

    /// <summary>
    /// Same flow as the shaft torque chart, but for shaft stress, with the unit taken from the
    /// vibratory stress display unit.
    /// </summary>
    public class ShaftStressInTimeDomain : TransientResult
    {
        public ShaftStressInTimeDomain(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            LoadCase singleLC = GetCurrentLoadcase(context);

            Ytitle = "Shaft stress ";
            Unit = string.Format("[{0}]", Quantity<VibratoryStress>.DisplayUnit.GetDisplayUnitName());
            var timeDomainResult = singleLC?.TmResult;

            var shafts = context.SelectedShafts.Values.ToList();
            // The result-name key differs from the torque chart, so TmResult returns the stress
            // series for the same selected shafts.
            Ydata = timeDomainResult?.GetChartResult("Shaft stress in time domain", shafts, out Xdata, out SeriaNames);
        }

        public override ResultNeedContextEnum NeedShaft
        {
            get { return ResultNeedContextEnum.One; }
        }

        public override string GetResultName()
        {
            return "Shaft stress in time domain";
        }
    }

    /// <summary>
    /// Gas torque plotted against crank angle for the selected engines; the series are built in the
    /// constructor and packaged into a chart by the GetChartResult override.
    /// </summary>
    public class GasForceCrankangle : TransientResult
    {
        public GasForceCrankangle(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            LoadCase singleLC = GetCurrentLoadcase(context);

            Ytitle = "Gas torque ";
            Unit = string.Format("[{0}]", Quantity<MomentOfForce>.DisplayUnit.GetDisplayUnitName());
            TimeDomainResult timeDomainResult = singleLC?.TmResult;
            var engines = context.SelectedEngines.Values.ToList();
            // Engines, not shafts, form the series list here, matching NeedShaft returning No
            // below.
            Ydata = timeDomainResult?.GetChartResult("Gas torque with crank angle", engines, out Xdata, out SeriaNames);
        }

        public override ChartResultBlock GetChartResult(IResultContext context)
        {
            var axisTitles = new List<string>() { "Crank angle [deg]" };
            // Returns null when there is no current load case, so no chart is built from fields
            // the constructor may have left unset.
            if (GetCurrentLoadcase(context) == null)
            {
                return null;
            }
            // The chart title is produced by the base helper from the context; the boolean flags
            // are passed as they stand.
            Title = GetChartResultTitle(context, true, true, true, false);
            // The Y-axis label joins Ytitle and Unit; the trailing space in Ytitle makes "Gas
            // torque " + "[kNm]" read "Gas torque [kNm]". The X axis is labelled as crank angle in
            // degrees.
            var chartResult = new ChartResultBlock
            {
                Title = Title,
                XData = Xdata,
                YData = Ydata,
                AxisXTitle = axisTitles,
                AxisYTitle = Ytitle + Unit,
                SerieName = SeriaNames,
                DefaultStyle = System.Drawing.Drawing2D.DashStyle.Solid,
                AxisYFormat = ChartFX.WinForms.AxisFormat.Number,
                AxisYDecimals = AxisYDecimals,
                IsAutoAxisYScale = true
            };

            return chartResult;
        }

        /// <summary>
        /// No shaft selection is needed because the series are per engine.
        /// </summary>
        public override ResultNeedContextEnum NeedShaft
        {
            get { return ResultNeedContextEnum.No; }
        }

        public override string GetResultName()
        {
            return "Gas torque with crank angle";
        }
    }

    /// <summary>
    /// Mass torque counterpart of the gas torque crank-angle chart, using the same engine list and
    /// chart layout.
    /// </summary>
    public class MassForceCrankangle : TransientResult
    {
        public MassForceCrankangle(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            LoadCase singleLC = GetCurrentLoadcase(context);

            Ytitle = "Mass torque ";
            Unit = string.Format("[{0}]", Quantity<MomentOfForce>.DisplayUnit.GetDisplayUnitName());
            TimeDomainResult timeDomainResult = singleLC?.TmResult;
            var engines = context.SelectedEngines.Values.ToList();
            Ydata = timeDomainResult?.GetChartResult("Mass torque with crank angle", engines, out Xdata, out SeriaNames);
        }

        /// <summary>
        /// Mirrors the gas torque override: null without a load case, otherwise a solid-line chart
        /// with an auto-scaled Y axis and a crank-angle X axis.
        /// </summary>
        public override ChartResultBlock GetChartResult(IResultContext context)
        {
            var axisTitles = new List<string>() { "Crank angle [deg]" };
            if (GetCurrentLoadcase(context) == null)
            {
                return null;
            }
            Title = GetChartResultTitle(context, true, true, true, false);
            var chartResult = new ChartResultBlock
            {
                Title = Title,
                XData = Xdata,
                YData = Ydata,
                AxisXTitle = axisTitles,
                AxisYTitle = Ytitle + Unit,
                SerieName = SeriaNames,
                DefaultStyle = System.Drawing.Drawing2D.DashStyle.Solid,
                AxisYFormat = ChartFX.WinForms.AxisFormat.Number,
                AxisYDecimals = AxisYDecimals,
                IsAutoAxisYScale = true
            };

            return chartResult;
        }
        public override ResultNeedContextEnum NeedShaft
        {
            get { return ResultNeedContextEnum.No; }
        }

        public override string GetResultName()
        {
            return "Mass torque with crank angle";
        }
    }

    /// <summary>
    /// Gas torque over time, with one series per selected cylinder.
    /// </summary>
    public class GasForceInTimeDomain : TransientResult
    {
        public GasForceInTimeDomain(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            LoadCase singleLC = GetCurrentLoadcase(context);

            Ytitle = "Gas torque ";
            Unit = string.Format("[{0}]", Quantity<MomentOfForce>.DisplayUnit.GetDisplayUnitName());
            TimeDomainResult timeDomainResult = singleLC?.TmResult;
           
            var cylinders = context.SelectedCylinders.Values.ToList();
            var engines = context.SelectedEngines.Values.ToList();
            // Cylinders are the series list and the selected engines go in as the extra trailing
            // argument of GetChartResult.
            Ydata = timeDomainResult?.GetChartResult("Gas torque in time domain", cylinders, out Xdata, out SeriaNames, engines);
        }

        public override ResultNeedContextEnum NeedShaft
        {
            get { return ResultNeedContextEnum.No; }
        }

        /// <summary>
        /// Declares that several cylinders may be selected at once, one series each.
        /// </summary>
        public override ResultNeedContextEnum NeedCylinder
        {
            get { return ResultNeedContextEnum.Multiple; }
        }

        public override string GetResultName()
        {
            return "Gas torque in time domain";
        }
    }

    /// <summary>
    /// Mass torque over time, built the same way as the gas torque time chart, from cylinders plus
    /// engines.
    /// </summary>
    public class MassForceInTimeDomain : TransientResult
    {
        public MassForceInTimeDomain(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            LoadCase singleLC = GetCurrentLoadcase(context);

            Ytitle = "Mass torque ";
            Unit = string.Format("[{0}]", Quantity<MomentOfForce>.DisplayUnit.GetDisplayUnitName());
            TimeDomainResult timeDomainResult = singleLC?.TmResult;
            
            var cylinders = context.SelectedCylinders.Values.ToList();
            var engines = context.SelectedEngines.Values.ToList();
            Ydata = timeDomainResult?.GetChartResult("Mass torque in time domain", cylinders, out Xdata, out SeriaNames, engines);
        }

        public override ResultNeedContextEnum NeedShaft
        {
            get { return ResultNeedContextEnum.No; }
        }

        public override ResultNeedContextEnum NeedCylinder
        {
            get { return ResultNeedContextEnum.Multiple; }
        }

        public override string GetResultName()
        {
            return "Mass torque in time domain";
        }
    }

    /// <summary>
    /// Text report of the worst excitation phase angles found by the transient analysis.
    /// </summary>
    public class PhaseAngleResults : TransientResult
    {
        public PhaseAngleResults(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
        }
        public override IList<TextResultBlock> GetTextResult(IResultContext context)
        {
            LoadCase singleLC = GetCurrentLoadcase(context);
            var timeDomainResult = singleLC.TmResult;
            IList<TextResultBlock> blocks = new List<TextResultBlock>();
            // Each WorstPhaseAngles entry pairs a phase angle key with a value read at indices 0,
            // 1 and 2 as peak, min and amplitude torque. Entry 0 is reported as the worst by peak
            // torque, and entry 1, when present, as the worst by amplitude.
            if (timeDomainResult != null && timeDomainResult.WorstPhaseAngles.Count != 0)
            {
                // Keys and Values are each turned into lists and read at the same position, so
                // index 0 of both is taken as one key/value pair.
                var worstPhaseAngle = timeDomainResult.WorstPhaseAngles.Keys.ToList()[0];
                // Invariant culture keeps '.' as the decimal separator whatever the machine
                // locale; 22.5 prints as "22.5".
                string shutDownEngineRankSeries = worstPhaseAngle.ToString(CultureInfo.InvariantCulture);
                var torque = timeDomainResult.WorstPhaseAngles.Values.ToList()[0][0];
                var torqueMin = timeDomainResult.WorstPhaseAngles.Values.ToList()[0][1];
                var torqueAmplitude = timeDomainResult.WorstPhaseAngles.Values.ToList()[0][2];
                string shutDown = string.Empty;
                // isForSpeed false tells the base helper that the key is a phase angle rather than
                // a speed; a true result appends the shut-down note to the peak-torque line.
                if (IsShutDownEngine(timeDomainResult, worstPhaseAngle, torque, isForSpeed: false))
                {
                    shutDown = "- Engine shut down in this case!";
                }

                var textResult = new TextResultBlock();
                var content = new StringBuilder();
                {
                    var title = new TextResultBlock
                    {
                        Title = GetTextResultTitle(context, isNeedLoadCass: true, title: GetResultName().ToUpper()),
                        Content = string.Empty
                    };
                    blocks.Add(title);

                    // Values are rounded to two decimals, e.g. 123.456 becomes 123.46. "kNm" is
                    // fixed text here and does not follow the display unit.
                    content.AppendLine($"Worst phase angle regarding peak torque: {shutDownEngineRankSeries} deg  -  Worst case peak torque: {Math.Round(torque, 2)} kNm {shutDown}");
                    content.AppendLine($"Min torque for this phase angle: {Math.Round(torqueMin, 2)} kNm");
                    content.AppendLine($"Torque amplitude for this phase angle: {Math.Round(torqueAmplitude, 2)} kNm");
                    content.AppendLine();
                    // With a single entry, one angle is worst for both criteria, so the else
                    // branch states that instead of printing a second set of values.
                    if (timeDomainResult.WorstPhaseAngles.Keys.ToList().Count > 1)
                    {
                        var phase = timeDomainResult.WorstPhaseAngles.Keys.ToList()[1];
                        string phaseAngle = phase.ToString(CultureInfo.InvariantCulture);
                        var peakTorque = timeDomainResult.WorstPhaseAngles.Values.ToList()[1][0];
                        var minTorque = timeDomainResult.WorstPhaseAngles.Values.ToList()[1][1];
                        var amplitudeTorque = timeDomainResult.WorstPhaseAngles.Values.ToList()[1][2];
                        content.AppendLine($"Worst phase angle regarding torque amplitude: {phaseAngle} deg -  Worst case torque amplitude: {Math.Round(amplitudeTorque, 2)} kNm");
                        content.AppendLine($"Peak torque for this phase angle: {Math.Round(peakTorque, 2)} kNm");
                        content.AppendLine($"Min torque for this phase angle: {Math.Round(minTorque, 2)} kNm");
                        content.AppendLine();
                    }
                    else
                    {
                        content.AppendLine($"Worst phase angle regarding torque amplitude is also: {shutDownEngineRankSeries} deg");
                    }
                    content.AppendLine($"Reference shaft for the worst phase angle calculation: {timeDomainResult.WorstPhaseAngleRefShaft.Description}");
                    // The first key is the phase angle reported as the one the charts were
                    // computed with.
                    content.AppendLine($"Note! The chart result is calculated with phase angle = {shutDownEngineRankSeries} deg");

                    // Appends the load case's engine shut-down details after the phase-angle
                    // lines.
                    ShowEngineShutDownInformation(singleLC, content);

                    textResult.Content = content.ToString();
                    blocks.Add(textResult);
                    return blocks;
                }
            }
            else
            {
                // An empty or missing result gives a single block with no title, explaining which
                // option produces this report.
                var noresult = new TextResultBlock
                {
                    Content = "This result is only available when the function 'Find worst excitation phase angle' is activated"
                };
                blocks.Add(noresult);
                return blocks;
            }
        }

        public override string GetResultName()
        {
            return "Worst phase angles";
        }

        /// <summary>
        /// Offered only when a context exists, the analysis is not a free analysis and text results
        /// are being shown.
        /// </summary>
        public override bool IsResultVisiable()
        {
           if (Context == null)
            {
                return false;
            }
            if (Context.IsFreeAnalysis == false && Context.IsTextResult)
            {
                return true;
            }
            return false;
        }

        public override ResultNeedContextEnum NeedShaft
        {
            get { return ResultNeedContextEnum.No; }
        }

        /// <summary>
        /// No speed selection is needed; the report covers the whole load case.
        /// </summary>
        public override ResultNeedContextEnum NeedSpeed
        {
            get { return ResultNeedContextEnum.No; }
        }
    }

    /// <summary>
    /// Text report of the worst free water running speeds from a speed-range simulation, laid out
    /// the same way as the phase-angle report.
    /// </summary>
    public class SpeedRangeResults : TransientResult
    {
        public SpeedRangeResults(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
        }

        public override IList<TextResultBlock> GetTextResult(IResultContext context)
        {
            LoadCase singleLC = GetCurrentLoadcase(context);
            var timeDomainResult = singleLC.TmResult;
            IList<TextResultBlock> blocks = new List<TextResultBlock>();
            // WorstFreeWaterRpms is read like WorstPhaseAngles: the key is an rpm, the value holds
            // peak, min and amplitude at indices 0 to 2, entry 0 is worst by peak and entry 1 is
            // worst by amplitude.
            if (timeDomainResult != null && timeDomainResult.WorstFreeWaterRpms.Count != 0)
            {
                var worstFwRpm = timeDomainResult.WorstFreeWaterRpms.Keys.ToList()[0];
                string worstFWR = worstFwRpm.ToString(CultureInfo.InvariantCulture);
                var torque = timeDomainResult.WorstFreeWaterRpms.Values.ToList()[0][0];
                var torqueMin = timeDomainResult.WorstFreeWaterRpms.Values.ToList()[0][1];
                var torqueAmplitude = timeDomainResult.WorstFreeWaterRpms.Values.ToList()[0][2];

                string shutDown = string.Empty;
                // isForSpeed true marks the key as a speed for the shut-down check.
                if (IsShutDownEngine(timeDomainResult, worstFwRpm, torque, isForSpeed: true))
                {
                    shutDown = "- Engine shut down in this case!";
                }

                var textResult = new TextResultBlock();
                var content = new StringBuilder();

                var title = new TextResultBlock
                {
                    Title = GetTextResultTitle(context, isNeedLoadCass: true, title: GetResultName().ToUpper()),
                    Content = string.Empty
                };
                blocks.Add(title);
                content.AppendLine($"Worst free water speed regarding peak torque: {worstFWR} rpm  -  Worst case peak torque: {Math.Round(torque, 2)} kNm  {shutDown}");
                content.AppendLine($"Min torque for this speed: {Math.Round(torqueMin, 2)} kNm");
                content.AppendLine($"Torque amplitude for this speed: {Math.Round(torqueAmplitude, 2)} kNm");
                content.AppendLine();
                // Only when a second entry exists is a separate speed reported for the worst
                // amplitude.
                if (timeDomainResult.WorstFreeWaterRpms.Keys.ToList().Count > 1)
                {
                    var worstRpm = timeDomainResult.WorstFreeWaterRpms.Keys.ToList()[1];
                    string worstFWRAmplitude = worstRpm.ToString(CultureInfo.InvariantCulture);
                    var peakTorque = timeDomainResult.WorstFreeWaterRpms.Values.ToList()[1][0];
                    var minTorque = timeDomainResult.WorstFreeWaterRpms.Values.ToList()[1][1];
                    var amplitudeTorque = timeDomainResult.WorstFreeWaterRpms.Values.ToList()[1][2];
                    content.AppendLine($"Worst speed regarding torque amplitude: {worstFWRAmplitude} rpm -  Worst case torque amplitude: {Math.Round(amplitudeTorque, 2)} kNm");
                    content.AppendLine($"Peak torque for this speed: {Math.Round(peakTorque, 2)} kNm");
                    content.AppendLine($"Min torque for this speed: {Math.Round(minTorque, 2)} kNm");
                    content.AppendLine();
                }
                else
                {
                    content.AppendLine($"Worst free water speed regarding torque amplitude is also: {worstFWR} rpm");
                }
                // The reference shaft line reads WorstPhaseAngleRefShaft, the same property the
                // phase-angle report uses.
                content.AppendLine($"Reference shaft for the worst free water speed calculation: {timeDomainResult.WorstPhaseAngleRefShaft.Description}");
                // The first key is reported as the speed the charts were computed with.
                content.AppendLine($"Note! The chart result is calculated with speed = {worstFWR} rpm");
                content.AppendLine();
                
                ShowEngineShutDownInformation(singleLC, content);

                textResult.Content = content.ToString();
                blocks.Add(textResult);
                return blocks;
            }
            else
            {
                var noresult = new TextResultBlock
                {
                    Content = "This result is only available when the function 'Run simulation for speed range' is activated"
                };
                blocks.Add(noresult);
                return blocks;
            }
        }

        public override string GetResultName()
        {
            return "Worst free water running speeds";
        }

        public override bool IsResultVisiable()
        {
            if (Context == null)
            {
                return false;
            }
            if (Context.IsFreeAnalysis == false && Context.IsTextResult)
            {
                return true;
            }
            return false;
        }

        public override ResultNeedContextEnum NeedShaft
        {
            get { return ResultNeedContextEnum.No; }
        }

        public override ResultNeedContextEnum NeedSpeed
        {
            get { return ResultNeedContextEnum.No; }
        }
    }

    /// <summary>
    /// Text summary of the settings used for a time-domain ice impact calculation, including drive
    /// units, filter constants and digital control constants.
    /// </summary>
    public class IceImpactingSetting : TransientResult
    {
        public IceImpactingSetting(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
        }

        public override IList<TextResultBlock> GetTextResult(IResultContext context)
        {
            var singleLC = GetCurrentLoadcase(context);
            var blocks = new List<TextResultBlock>();
            var timeDomainResult = singleLC.TmResult;
            // Motors, diesel engines and the propeller come from the global data model, not from
            // the context; the first Propeller element is used.
            var electricMotors = TvcDataModel.Current.GetElements<ElectricMotor>();
            var openEngines = TvcDataModel.Current.GetElements<DieselEngine>();
            var propeller = TvcDataModel.Current.GetElements<Propeller>()[0] as Propeller;
            // With a speed-range run the worst speed found by the simulation is shown; otherwise
            // the configured free water rpm is shown. For example, WorstSpeed 110 is shown only
            // when IsRunSimulationForSpeedRange is true.
            double fwrRpm = singleLC.TvcTransientDataLc.IsRunSimulationForSpeedRange ? timeDomainResult.WorstSpeed : singleLC.TvcTransientDataLc.FreeWaterRunningRpm;
            // Chosen the same way: the worst angle found when the search is on, otherwise the
            // configured ice impacting phase angle.
            double iceImpactingPhaseAngle = singleLC.TvcTransientDataLc.IsFindWorstExciAngle ? timeDomainResult.WorstAngle : singleLC.TvcTransientDataLc.IceImpactingPhaseAngle;
            var textResult = new TextResultBlock();
            var content = new StringBuilder();
            var title = new TextResultBlock
            {
                Title = GetTextResultTitle(context, isNeedLoadCass: true, title: GetResultName().ToUpper()),
                Content = string.Empty
            };
            blocks.Add(title);
            // Content is filled only for the "Time domain" method; for any other method the
            // content block is still added after the title but its Content is never set.
            if (singleLC.IceCalculationAnalysisMethod == "Time domain")
            {
                content.AppendLine($"Ice impacting setting information:");
                // PadRight(35) pads each label to 35 characters so the values line up in one
                // column.
                content.AppendLine($"Analysis method:".PadRight(35) + singleLC.IceCalculationAnalysisMethod);
                content.AppendLine($"Ice class:".PadRight(35) + singleLC.LoadCaseIce.IceCommonDataLC.IceClassNotation);
                // The icebreaker flag is printed only for polar ice classes.
                if (singleLC.LoadCaseIce.IceCommonDataLC.IsPolarIceClass)
                    content.AppendLine($"Is icebreaker:".PadRight(35) + singleLC.LoadCaseIce.IceCommonDataLC.IsIceBreaker.ToString());
                content.AppendLine("Ice impacting pattern:".PadRight(35) + singleLC.LoadCaseIce.IceCommonDataLC.IceExcitationPattern);
                content.AppendLine("Cq:".PadRight(35) + singleLC.LoadCaseIce.IceCommonDataLC.Cq);
                content.AppendLine("Alpha1:".PadRight(35) + singleLC.LoadCaseIce.IceCommonDataLC.Alphai + "deg");
                content.AppendLine("Damping method:".PadRight(35) + singleLC.TvcTransientDataLc.DampingMethod);
                // The extra line depends on the damping method text: a critical mode number or a
                // dominating order.
                if (singleLC.TvcTransientDataLc.DampingMethod == "Critical mode")
                    content.AppendLine("Critical mode number:".PadRight(35) + singleLC.TvcTransientDataLc.CriticalModeNumber);
                if (singleLC.TvcTransientDataLc.DampingMethod == "Dominating order")
                    content.AppendLine("Dominating order:".PadRight(35) + singleLC.TvcTransientDataLc.DominatingOrder);
                // "E3" prints scientific notation with three decimals; a step of 0.0005 prints as
                // "5.000E-004".
                content.AppendLine("Time step:".PadRight(35) + singleLC.TvcTransientDataLc.TimeStep.ToString("E3") + " s");
                // The fixed phase angle is printed only when diesel engines exist and no
                // worst-angle search was run; the search outcome is reported by the phase-angle
                // report instead.
                if (openEngines.Count != 0 && singleLC.TvcTransientDataLc.IsFindWorstExciAngle == false)
                    content.AppendLine("Excitation phase angle:".PadRight(35) + iceImpactingPhaseAngle.ToString("F2") + " deg");
                content.AppendLine("Propeller RPM free water running:".PadRight(35) + fwrRpm.ToString("F2") + " RPM");
                content.AppendLine();
                // The search parameters appear only for the options that were enabled.
                if (singleLC.TvcTransientDataLc.IsFindWorstExciAngle)
                {
                    content.AppendLine("The phase angle step is used to find the worst ice excitation phase angle");
                    content.AppendLine("Phase angle step:".PadRight(35) + singleLC.TvcTransientDataLc.PhaseAngleStep.ToString("F2") + " deg");
                    content.AppendLine();
                }
                if (singleLC.TvcTransientDataLc.IsRunSimulationForSpeedRange)
                {
                    content.AppendLine("The speed range is used to find the worst free water running speed");
                    content.AppendLine("RPM range:".PadRight(35) + singleLC.TvcTransientDataLc.MinPropellerRpm + "  -  " + singleLC.TvcTransientDataLc.MaxPropellerRpm + " RPM");
                    content.AppendLine("RPM step:".PadRight(35) + singleLC.TvcTransientDataLc.PropellerRpmStep + " RPM");
                    // The barred range is printed only when it is considered in the speed sweep.
                    if (singleLC.TvcTransientDataLc.IsConsiderBarredSpeedRange)
                        content.AppendLine("Barred speed range:".PadRight(35) + singleLC.TvcTransientDataLc.LowerBoundaryRpm + "  -  " + singleLC.TvcTransientDataLc.UpperBoundaryRpm + " RPM");
                    content.AppendLine();
                }
                content.AppendLine("Rev. before ice impact:".PadRight(35) + singleLC.TvcTransientDataLc.RevBeforeIceImpact + " rev");
                content.AppendLine("Total propeller revolutions:".PadRight(35) + singleLC.TvcTransientDataLc.TotalPropellerRevolutions + " rev");
                content.AppendLine();
                // A blank line follows each element, even if the pattern match fails.
                foreach (var obj in electricMotors)
                {
                    if (obj is ElectricMotor elmotor)
                    {
                        content.AppendLine("Electric motor name:".PadRight(35) + elmotor.Name);
                        content.AppendLine($"Torque curve method:".PadRight(35) + elmotor.TorqueCurveMethod);
                        // Method index 1 prints the torque capacity table; index 0 prints the
                        // knuckle point instead.
                        if (elmotor.TorqueCurveMethod == Utility.ElectricMotorTorqueCurveMethod[1])
                        {
                            content.AppendLine($"Torque capacity curve of {elmotor.Description}:");
                            content.AppendLine("Speed ratios   Torque ratios:");
                            // Rows are counted by the speed ratios, and the torque ratio at the
                            // same index is read with each one, so the two lists are treated as
                            // paired.
                            for (int i = 0; i < elmotor.TorqueCurveSpeedRatios.Count; i++)
                            {
                                // Each column is padded to 15 characters to form a two-column
                                // table.
                                content.AppendLine(elmotor.TorqueCurveSpeedRatios[i].ToString().PadRight(15) + elmotor.TorqueCurveTorqueRatios[i].ToString().PadRight(15));
                            }
                        }
                        if (elmotor.TorqueCurveMethod == Utility.ElectricMotorTorqueCurveMethod[0])
                            content.AppendLine("KnucklePoint:".PadRight(35) + elmotor.KnucklePoint);
                    }
                    content.AppendLine();
                }
                // Each diesel engine prints its torque capacity curve in the same two-column
                // layout as the motors.
                foreach (var obj in openEngines)
                {
                    content.AppendLine($"Torque capacity curve of {obj.Name}:");
                    content.AppendLine("Speed ratios   Torque ratios:");
                    for (int i = 0; i < obj.TorqueCurveSpeedRatios.Count; i++)
                    {
                        content.AppendLine(obj.TorqueCurveSpeedRatios[i].ToString().PadRight(15) + obj.TorqueCurveTorqueRatios[i].ToString().PadRight(15));
                    }
                    content.AppendLine();
                }
                // Filter time constants are listed for each electric motor, then for the speed
                // signal reference mass when diesel engines exist, then for the propeller.
                content.AppendLine($"FILTER TIME CONSTANT(S):");
                foreach (var obj in electricMotors)
                {
                    var elmotor = obj as ElectricMotor;
                    content.AppendLine("Electric motor name:".PadRight(35) + elmotor.Name);
                    content.AppendLine("Filter time constant:".PadRight(35) + elmotor.FilterTimeConstant);
                    content.AppendLine();
                }
                if (openEngines.Count > 0)
                {
                    // The speed signal reference mass is looked up only when there is at least one
                    // diesel engine.
                    Inertia speedSignalRefMass = TvcDataModel.Current.GetSpeedSignalRefMass();
                    content.AppendLine("Speed signal ref mass:".PadRight(35) + speedSignalRefMass.Name);
                    content.AppendLine("Filter time constant:".PadRight(35) + speedSignalRefMass.FilterTimeConstant);
                    content.AppendLine();
                }
                content.AppendLine("Propeller name:".PadRight(35) + propeller.Name);
                content.AppendLine("Filter time constant:".PadRight(35) + propeller.FilterTimeConstant);
                content.AppendLine();
                // The digital control section is written only when electric motors exist.
                if (electricMotors.Count != 0)
                {
                    content.AppendLine($"DIGITAL TIME CONSTANT(S):");
                    foreach (var obj in electricMotors)
                    {
                        var elmotor = obj as ElectricMotor;
                        content.AppendLine("Electric motor name:".PadRight(35) + elmotor.Name);
                        content.AppendLine("Digital control constant:".PadRight(35) + elmotor.DigitalControlConstant);
                        content.AppendLine();
                    }
                }
                textResult.Content = content.ToString();
            }
            // The content block is added in both cases, so the list always holds a title block
            // plus a content block.
            blocks.Add(textResult);
            return blocks;
        }

        public override string GetResultName()
        {
            return "Ice impacting setting";
        }

        /// <summary>
        /// Same visibility rule as the other text reports: a context, no free analysis, and text
        /// result mode.
        /// </summary>
        public override bool IsResultVisiable()
        {
            if (Context == null)
            {
                return false;
            }
            if (Context.IsFreeAnalysis == false && Context.IsTextResult)
            {
                return true;
            }
            return false;
        }
        public override ResultNeedContextEnum NeedShaft
        {
            get { return ResultNeedContextEnum.No; }
        }

        public override ResultNeedContextEnum NeedSpeed
        {
            get { return ResultNeedContextEnum.No; }
        }
    }
}
