/*
 * Amplitude synthesis results per inertia mass: angular deflection, velocity and acceleration,
 * plus generator rotor views of resultant amplitude and inertia torque. Each concrete class loads
 * a flat array of doubles in its constructor, from a binary file chosen by its om and load case
 * index. The abstract base slices that array into equal blocks, one per inertia element, so the
 * points per element equal the array length divided by the inertia count. It uses those blocks to
 * draw charts, to format per-speed text and to rank masses for the top-five list. Acceptance
 * limits for the selected mass come from InertiaAcceptanceCriteria and are added through the
 * criteria helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.Brix.Units;
using System.Collections;
using ChartFX.WinForms;
using System.Drawing.Drawing2D;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    /// <summary>
    /// Shared text, chart and top-five logic over Synthesis, Unit and Title, which the amplitude
    /// subclasses set in their constructors.
    /// </summary>
    public abstract class MassAmplitudeSynthesisResult : Result
    {
        // Angular acceleration amplitudes SI unit: rad/s2; USC unit: rad/s2
        // angular displacement amplitudes SI unit:  mrad; USC unit:  mrad
        // Angular velocity amplitudes SI unit: rad/s; USC unit: rad/s
        public double[] Synthesis { get; protected set; }        
        public String Unit { get; set; }
        public String Title { set; get; }
        /// <summary>
        /// True when the model has at least one generator; the rotor results hide themselves when
        /// it is false.
        /// </summary>
        protected bool containsGen
        {
            get { return TvcDataModel.Current.GetElements<Generator>().Count != 0; }
        }

        public MassAmplitudeSynthesisResult(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
        }

        public override IList<TextResultBlock> GetTextResult(IResultContext context)
        {
            // result
            List<TextResultBlock> textResults = new List<TextResultBlock>();

            #region Synthesis Result

            TextResultBlock teresult = new TextResultBlock();
            // The title joins the subclass Title and Unit, for example "Angular velocity
            // amplitudes [rad/s]".
            teresult.Title = GetTextResultTitle(context, true, Title + " " + this.Unit, false);

            DataModel.LoadCase loadcase = GetCurrentLoadcase(context);
            // Without a load case the single block is still returned, with an empty title and
            // empty content.
            if (loadcase == null)
            {
                teresult.Title = teresult.Content = string.Empty;
            }
            else
            {
                string unitName = this.Unit;

                // Speeds for the table follow the load case and the user-defined speed step from
                // the context.
                List<double> speedList = GetSpeedList(loadcase, context.UserDefineSpeedStep);

                StringBuilder sb = GetDeflectionVelocityAccelerationSynthesis(loadcase,
                    Synthesis, unitName, speedList
                    );

                teresult.Content = sb.ToString();

            }
            textResults.Add(teresult);
            #endregion

            return textResults;
        }

        public override ChartResultBlock GetChartResult(IResultContext context)
        {
            IList<Element> elements = TvcDataModel.Current.GetElements<Inertia>();

            // list of data points for each curve
            // List(curveIndex)(dataPointIndex)
            List<List<double>> yPoints = new List<List<double>>();

            string xUnitName = GetXaxisUnit(context);

            string unitName = this.Unit;
            List<string> yCurvesName = new List<string>();

            // The chart returns null when there is no current load case.
            var currentLoadCase = GetCurrentLoadcase(context);
            if (currentLoadCase == null)
            {
                return null;
            }

            // Points per element is Synthesis length divided by the inertia count; for example
            // 1200 values and 12 inertias give blocks of 100 points.
            GetDeflectionVelocityAccelerationSynthesisChartData(context.SelectedMasses.Values.ToList(), Synthesis.Length / elements.Count, Synthesis, 0, null, null, unitName, ref yCurvesName, ref yPoints);

            List<string> xLabel;
            // X data and axis labels come from the shared helper, and the Y data is then adjusted
            // for the unit.
            List<List<double>> xPoints = GetXData(context, elements, Synthesis, xUnitName, out xLabel);
            AdjustAxisY(unitName, true, yPoints);

            // Criteria flags start from the curve names, and SetInertiaCriteria then receives the
            // Y data, names and flags by reference.
            List<bool> defaultIsCriteriaLines = SetDefaultIsCriteriaLines(yCurvesName);
            SetInertiaCriteria(ref yPoints, ref yCurvesName, ref defaultIsCriteriaLines);
            return new ChartResultBlock
            {
                // chart result
                Title = GetChartResultTitle(context, true, false, false, true),  
                XData = xPoints,
                YData = yPoints,
                AxisXTitle = xLabel,
                AxisYTitle = Title + " " + unitName,
                SerieName = yCurvesName,
                DefaultStyle = DashStyle.Solid,

                // Axis Format
                AxisYFormat = this.AxisYFormat,
                AxisYDecimals = AxisYDecimals,
                IsAutoAxisYScale = this.IsAutoAxisYScale,

                IsCriteriaLines = defaultIsCriteriaLines
            };
        }

        public override ResultNeedContextEnum NeedSpeed
        {
            get
            {
                return ResultNeedContextEnum.No;
            }
        }

        public override ResultNeedContextEnum NeedShaft
        {
            get
            {
                return ResultNeedContextEnum.No;
            }
        }

        /// <summary>
        /// Text mode needs no mass selection; the chart needs one or more masses.
        /// </summary>
        public override ResultNeedContextEnum NeedMass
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

        /// <summary>
        /// Builds the same Y data as the chart but for every mass in listAllMass, then lets the
        /// base helper pick the top five; it returns null without a load case.
        /// </summary>
        public override IList<int> GetTopFiveIndex(IResultContext context, IList<int> listAllMass)
        {    
            // allElementNumber
            IList<Element> elements = TvcDataModel.Current.GetElements<Inertia>();

            // list of data points for each curve
            // List(curveIndex)(dataPointIndex)
            List<List<double>> yPoints = new List<List<double>>();
            string unitName = this.Unit;
            List<string> yCurvesName = new List<string>();

            var currentLoadCase = GetCurrentLoadcase(context);
            if (currentLoadCase == null)
            {
                return null;
            }

            GetDeflectionVelocityAccelerationSynthesisChartData(listAllMass, Synthesis.Length / elements.Count, Synthesis, 0, null, null, unitName, ref yCurvesName, ref yPoints);

            return GetTopFiveFromYData(yPoints);
        }

        /// <summary>
        /// Visible in both chart and text mode, except during free analysis.
        /// </summary>
        public override bool IsResultVisiable()
        {
            if (this.Context == null)
            {
                return false;
            }
            if (this.Context.IsFreeAnalysis)
            {
            }
            else
            {
                return true;
            }
            return false;
        }
    }
    public class AngularDeflectionAmplitudesSynthesisResult : MassAmplitudeSynthesisResult
    {      
        public AngularDeflectionAmplitudesSynthesisResult(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            // OmIndex and LoadCaseIndex from the base class choose which stored deflection file is
            // read.
            Synthesis = Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "SynthesisDeflection.bin");
            Unit = "[mrad]";
            Title = "Angular deflection amplitudes";

            // Values are multiplied by 1000 in place to match the [mrad] unit, so 0.0025 becomes
            // 2.5; the null check skips the loop when the loader returned no array.
            for (int i = 0; Synthesis != null && i < Synthesis.Length; i++)
            {
                Synthesis[i] = Synthesis[i] * 1000;
            }
        }   

        public override string GetResultName()
        {
            return "Angular deflection amplitudes (synthesis)";
        }

        /// <summary>
        /// The limit is the selected inertia's maximum vibratory displacement in chart mode; text
        /// mode, or no selected inertia, gives 0.
        /// </summary>
        public override double InertiaAcceptanceCriteria
        {
            get
            {
                if (!Context.IsTextResult)
                {
                    Inertia inertia = GetSelectedElement<Inertia>();
                    if (inertia != null)
                    {
                        return Convert.ToDouble(inertia.MaxVibratoryDisplacement.Amount);
                    }
                }
                return 0;
            }
        }
    }
    /// <summary>
    /// Velocity amplitudes are used exactly as loaded, in rad/s.
    /// </summary>
    public class AngularVelocityAmplitudesSynthesisResult : MassAmplitudeSynthesisResult
    {  
        public AngularVelocityAmplitudesSynthesisResult(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            Synthesis = Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "SynthesisVelocity.bin");
            Unit = "[rad/s]";
            Title = "Angular velocity amplitudes";
        }       
        public override string GetResultName()
        {
            return "Angular velocity amplitudes (synthesis)";
        }

        /// <summary>
        /// Same rule as for deflection, using the maximum vibratory velocity.
        /// </summary>
        public override double InertiaAcceptanceCriteria
        {
            get
            {
                if (!Context.IsTextResult)
                {
                    Inertia inertia = GetSelectedElement<Inertia>();
                    if (inertia != null)
                    {
                        return Convert.ToDouble(inertia.MaxVibratoryVelocity.Amount);
                    }
                }
                return 0;
            }
        }
    }
    /// <summary>
    /// Acceleration amplitudes are used exactly as loaded, in rad/s2.
    /// </summary>
    public class AngularAccelerationAmplitudesSynthesisResult : MassAmplitudeSynthesisResult
    {
      
        public AngularAccelerationAmplitudesSynthesisResult(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            Synthesis = Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "SynthesisAcceleration.bin");
            Unit = "[rad/s2]";
            Title = "Angular acceleration amplitudes";
        }       

        public override string GetResultName()
        {
            return "Angular acceleration amplitudes (synthesis)";
        }

        /// <summary>
        /// Same rule as for deflection, using the maximum vibratory acceleration.
        /// </summary>
        public override double InertiaAcceptanceCriteria
        {
            get
            {
                if (!Context.IsTextResult)
                {
                    Inertia inertia = GetSelectedElement<Inertia>();
                    if (inertia != null)
                    {
                        return Convert.ToDouble(inertia.MaxVibratoryAcceleration.Amount);
                    }
                }
                return 0;
            }
        }
    }
    /// <summary>
    /// Chart of the resultant vibration amplitude at generator rotors, built from the unscaled
    /// deflection file; Synthesis is not set here, and the class is visible only as a chart.
    /// </summary>
    public class ResultantVibrationAmplitudeAtRotors : MassAmplitudeSynthesisResult
    {      
        public ResultantVibrationAmplitudeAtRotors(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            // Each instance holds the data of its own load case.
            SynthesisDeflectionResults = Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "SynthesisDeflection.bin");
        }
        
        public double[] SynthesisDeflectionResults { get; private set; }

        /// <summary>
        /// Returns null unless at least one generator is selected; the rotor curves are built from
        /// the selected generator numbers before the load case is checked.
        /// </summary>
        public override ChartResultBlock GetChartResult(IResultContext context)
        {
            if (context.SelectedGenerators.Values.Count != 0)
            {
                // selectedMassNumber
                List<int> selectedGeneratorNumber = context.SelectedGenerators.Values.ToList();

                List<List<double>> yPoints = new List<List<double>>();
                List<string> yCurvesName = new List<string>();
                var allElementNumber = TvcDataModel.Current.GetElements<Inertia>().Count;
                // Called with false and deflection data here, while the torque result calls it
                // with true and acceleration data.
                GetResultsAtRotors(selectedGeneratorNumber, 
                    SynthesisDeflectionResults, allElementNumber, false, ref yCurvesName, ref yPoints);

                string xUnitName = GetXaxisUnit(context);
                // Y values are titled in degrees, and the acceptance limit below is converted to
                // degrees to match.
                string unitName = "[deg]";

                var currentLoadCase = GetCurrentLoadcase(context);
                if (currentLoadCase == null)
                {
                    return null;
                }

                IList<Element> elements = TvcDataModel.Current.GetElements<Inertia>();
                List<string> xLabel;
                List<List<double>> xPoints = GetXData(context, elements, SynthesisDeflectionResults, xUnitName, out xLabel);

                List<bool> defaultIsCriteriaLines = SetDefaultIsCriteriaLines(yCurvesName);
                SetInertiaCriteria(ref yPoints, ref yCurvesName, ref defaultIsCriteriaLines);
                return new ChartResultBlock
                {
                    Title = GetChartResultTitle(context, true,true,  true, false),
                    XData = xPoints,
                    YData = yPoints,
                    AxisXTitle = xLabel,
                    AxisYTitle = "Resultant vibration amplitude at the rotors " + unitName,  
                    SerieName = yCurvesName,
                    DefaultStyle = DashStyle.Solid,

                    // Axis Format
                    AxisYFormat = AxisFormat.Number,
                    AxisYDecimals = AxisYDecimals,
                    IsAutoAxisYScale = this.IsAutoAxisYScale,

                    IsCriteriaLines = defaultIsCriteriaLines
                };
            }
            return null;
        }

        public override string GetResultName()
        {
            return "Resultant vibration amplitude at rotors";        
        }

        public override bool IsResultVisiable()
        {
            if (this.Context == null)
            {
                return false;
            }
            // Hidden in free analysis, in text mode, and when the model has no generator.
            if (this.Context.IsFreeAnalysis
                || this.Context.IsTextResult
                || !containsGen)
            {
            }
            else
            {
                return true;
            }
            return false;
        }

        public override ResultNeedContextEnum NeedMass
        {
            get
            {
                return ResultNeedContextEnum.Multiple;
            }
        }

        /// <summary>
        /// The limit applies only when the selected inertia is a Generator; other masses and text
        /// mode give 0.
        /// </summary>
        public override double InertiaAcceptanceCriteria
        {
            get
            {
                if (!Context.IsTextResult)
                {
                    Generator Generator = GetSelectedElement<Inertia>() as Generator;
                    if (Generator != null)
                    {
                        return Generator.MaxResultantVibrationAmplitude.ConvertTo(Angle.Degree);
                    }
                }
                return 0;
            }
        }
    }
    /// <summary>
    /// Chart of the vibratory inertia torque at generator rotors, built from the acceleration file
    /// loaded in the constructor; like the amplitude chart, it is visible only as a chart with a
    /// generator present.
    /// </summary>
    public class VibratoryInertiaTorqueAtRotor : MassAmplitudeSynthesisResult
    {      
        public VibratoryInertiaTorqueAtRotor(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            // Each instance holds the data of its own load case, in the same way as
            // SynthesisDeflectionResults.
            SynthesisAcceleration = Utility.LoadResultFromFileToDouble(ResultFolder, OmIndex, LoadCaseIndex, "SynthesisAcceleration.bin");
        }
        
        public double[] SynthesisAcceleration { get; private set; }

        public override ChartResultBlock GetChartResult(IResultContext context)
        {
          
            if (context.SelectedGenerators.Values.Count != 0)
            {
                // selectedMassNumber
                List<int> selectedGeneratorNumber = context.SelectedGenerators.Values.ToList();

                List<List<double>> yPoints = new List<List<double>>();
                List<string> yCurvesName = new List<string>();
                var allElementNumber = TvcDataModel.Current.GetElements<Inertia>().Count;
                // Called with true and acceleration data, while the amplitude result calls it with
                // false and deflection data.
                GetResultsAtRotors(selectedGeneratorNumber,
                    SynthesisAcceleration, allElementNumber, true, ref yCurvesName, ref yPoints);

                string xUnitName = GetXaxisUnit(context);
                // The axis unit follows the display unit for moment of force, the same unit the
                // generator limit is converted to below.
                string unitName = string.Format("[{0}]", Quantity<MomentOfForce>.DisplayUnit.GetDisplayUnitName());

                var currentLoadCase = GetCurrentLoadcase(context);
                if (currentLoadCase == null)
                {
                    return null;
                }

                IList<Element> elements = TvcDataModel.Current.GetElements<Inertia>();
                List<string> xLabel;
                List<List<double>> xPoints =  GetXData(context, elements, SynthesisAcceleration, xUnitName, out xLabel);

                List<bool> defaultIsCriteriaLines = SetDefaultIsCriteriaLines(yCurvesName);
                SetInertiaCriteria(ref yPoints, ref yCurvesName, ref defaultIsCriteriaLines);
                return new ChartResultBlock
                {
                    Title = GetChartResultTitle(context, true, true, true, false),
                    XData = xPoints,
                    YData = yPoints,
                    AxisXTitle = xLabel,
                    AxisYTitle = "Vibratory inertia torque at rotor "+unitName,
                    SerieName = yCurvesName,
                    DefaultStyle = DashStyle.Solid,

                    // Axis Format
                    AxisYFormat = AxisFormat.Number,
                    AxisYDecimals = AxisYDecimals,
                    IsAutoAxisYScale = this.IsAutoAxisYScale,

                    IsCriteriaLines = defaultIsCriteriaLines
                };
            }
            return null;
        }

        public override string GetResultName()
        {
            return "Vibratory inertia torque at rotors";
        }

        public override bool IsResultVisiable()
        {
            if (this.Context == null)
            {
                return false;
            }
            if (this.Context.IsFreeAnalysis
                || this.Context.IsTextResult
                || !containsGen)
            {
            }
            else
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Always asks for several masses, in both chart and text mode.
        /// </summary>
        public override ResultNeedContextEnum NeedMass
        {
            get
            {
                return ResultNeedContextEnum.Multiple;
            }
        }

        public override double InertiaAcceptanceCriteria
        {
            get
            {
                if (!Context.IsTextResult)
                {
                    Generator Generator = GetSelectedElement<Inertia>() as Generator;
                    if (Generator != null)
                    {
                        // The generator's maximum inertia torque, converted to the current display
                        // unit so it matches the axis.
                        return Generator.MaxVibratoryInertiaTorque.ConvertTo(Quantity<MomentOfForce>.DisplayUnit);
                    }
                }
                return 0;
            }
        }
    }
}
