/*
 * Builds the propeller power chart, the ice excitation text report, and the diesel cylinder
 * pressure chart and text views of a torsional vibration result. Each class derives from Result
 * and decides whether it is visible from the shared context's free-analysis and text-result flags.
 * The Need* properties declare which selections the user must make before the result is drawn.
 * Chart views fill ChartResultBlock lists of X and Y curves, and text views return TextResultBlock
 * lists. Cylinder pressures are computed in the constructor from the first selected engine and
 * kept in properties, so the chart and text methods only format that data and return null when the
 * constructor produced none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;
using ChartFX.WinForms;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    /// <summary>
    /// Chart of propeller power against speed or load, drawn for one selected mass.
    /// </summary>
    public class PropellerResult : Result
    {
        public PropellerResult(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            // Y axis defaults are whole numbers, plain number format and automatic scaling, and
            // the block built in GetChartResult copies all three.
            this.AxisYDecimals = 0;
            this.AxisYFormat = AxisFormat.Number;
            this.IsAutoAxisYScale = true;
        }

        public override string GetResultName()
        {
            return "Propeller curve";
        }

        public override bool IsResultVisiable()
        {
            if (this.Context == null)
            {
                return false;
            }
            // Free analysis or text mode falls through this empty branch to false, so only a chart
            // context outside free analysis is visible.
            if (this.Context.IsFreeAnalysis || this.Context.IsTextResult)
            {
            }
            else
            {
                return true;
            }
            return false;
        }

        public override ChartResultBlock GetChartResult(IResultContext context)
        {
            List<List<double>> yPoints = new List<List<double>>();
            List<string> yCurvesName = new List<string>();

            string xUnitName = GetXaxisUnit(context);
            // The Y unit follows the current display unit of the power quantity, wrapped in
            // brackets.
            string yUnitName = string.Format("[{0}]", Quantity<RateOfEnergy>.DisplayUnit.GetDisplayUnitName());              

            List<List<double>> xPoints = new List<List<double>>();
            List<string> xLabel = new List<string>();

            var currentLoadCase = GetCurrentLoadcase(context);
            if (currentLoadCase == null)
            {
                return null;
            }

            // Only the first selected mass is used; when nothing is selected, or that mass is not
            // a Propeller, no X series is added and the chart gets an empty X list.
            IList<Element> elements = TvcDataModel.Current.GetElements<Inertia>();
            List<int> selectedMassNumber = context.SelectedMasses.Values.ToList();
            foreach (Element element in elements)
            {
                if (selectedMassNumber.Count != 0 && element.Index == selectedMassNumber[0])
                {
                    Propeller propeller = element as Propeller;
                    if (propeller != null)
                    {
                        // The number of X points comes from the load case speed count; with zero
                        // or fewer, the X series list is never created and the loop below does not
                        // run.
                        int num = currentLoadCase.SpeedCount;
                        if (num > 0)
                        {
                            xPoints.Add(new List<double>());

                            string loadType = "speed";
                            // Load case types at positions 2 and 4 of the settings table label the
                            // axis "load" instead of "speed".
                            if (currentLoadCase.Type == Utility.LoadCaseSettings[2] || currentLoadCase.Type == Utility.LoadCaseSettings[4])
                            {
                                loadType = "load";
                            }
                            if (propeller.IsUsePitchRatioOm)
                            {
                                xLabel.Add("Pitch ratio [-]");
                            }
                            else
                            {
                                xLabel.Add("Propeller " + loadType + xUnitName);
                            }
                        }

                        // X values are load case speeds scaled by the propeller rpm ratio, or left
                        // unscaled when pitch ratio is used; for example MinSpeed 50, StepSpeed 5
                        // and ratio 0.5 give 25, 27.5, 30 and so on.
                        double rpmRatio = propeller.RpmRatio;
                        if (propeller.IsUsePitchRatioOm)
                        {
                            rpmRatio = 1;
                        }
                        for (int i = 0; i < num; i++)
                        {
                            xPoints[0].Add((currentLoadCase.MinSpeed + i * currentLoadCase.StepSpeed) * rpmRatio);
                        }
                    }
                }
            }

            // Y curves and their names come from the base helper, and the criteria flags are then
            // derived from those names.
            GetPropellerChartData(context, yUnitName, ref yPoints, ref yCurvesName);
            List<bool> defaultIsCriteriaLines = SetDefaultIsCriteriaLines(yCurvesName);
            // The axis title shortens a "[kN*m]" unit to "[kNm]", and the curves default to dashed
            // lines.
            return new ChartResultBlock
            {
                Title = GetChartResultTitle(context, true, true, true, false),
                XData = xPoints,
                YData = yPoints,
                AxisXTitle = xLabel,
                AxisYTitle = "Power " + (yUnitName == "[kN*m]" ? "[kNm]" : yUnitName),
                SerieName = yCurvesName,
                DefaultStyle = DashStyle.Dash,

                // Axis Format
                AxisYFormat = this.AxisYFormat,
                AxisYDecimals = AxisYDecimals,
                IsAutoAxisYScale = this.IsAutoAxisYScale,

                IsCriteriaLines = defaultIsCriteriaLines
            };
        }

        /// <summary>
        /// Asks for exactly one mass when the model has any propeller, and for none otherwise.
        /// </summary>
        public override ResultNeedContextEnum NeedMass
        {
            get 
            {
                IList<Element> propellers = TvcDataModel.Current.GetElements<Propeller>();
                if (propellers == null || propellers.Count == 0)
                {
                    return ResultNeedContextEnum.No;
                }
                return ResultNeedContextEnum.One;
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
    /// <summary>
    /// Text report of ice excitation harmonic data for the propeller at the first selected mass; it
    /// is visible only as a text result.
    /// </summary>
    public class IceImpactingExcitationDataResult : Result
    {
        public IceImpactingExcitationDataResult(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
        }

        public override IList<TextResultBlock> GetTextResult(IResultContext context)
        {
            // allElementNumber
            IList<Element> elements = TvcDataModel.Current.GetElements<Inertia>();
            List<int> selectedMassNumber = context.SelectedMasses.Values.ToList();
            LoadCase currentLoadcase = GetCurrentLoadcase(context);

            if (currentLoadcase == null)
            {
                return null;
            }

            // A load case is present from here on.
            string pattern = currentLoadcase.LoadCaseIce.IceExcitationPattern; 

            // Only the first selected mass counts; if nothing is selected or that mass is not a
            // propeller, the method returns null.
            if (selectedMassNumber.Count != 0)
            {
                foreach (var element in elements)
                {
                    if (element.Index == selectedMassNumber[0])
                    {
                        var propeller = element as Propeller;
                        if (propeller != null)
                        {
                            // There is no data path when the pattern is "No Case" or the propeller
                            // is not ice class.
                            string iceExcitationDataPath = pattern == "No Case" || !Utility.IsIceClass(propeller) ? null : currentLoadcase.LoadCaseIce.IceExcitationDataPath;

                            LoadCase theLoadcase = GetCurrentLoadcase(context);
                            // With ten speed ratios, the path is replaced by the SI or US variant
                            // according to the model unit system, whatever the checks above
                            // decided.
                            if (currentLoadcase.LoadCaseIce.HasTenSpeedRatios)
                            {
                                iceExcitationDataPath = TvcDataModel.Current.UnitSystem.IsSiUnit ? currentLoadcase.LoadCaseIce.IceExcitationDataPathWordAdaptedSi : currentLoadcase.LoadCaseIce.IceExcitationDataPathWordAdaptedUs;
                            }                        

                            // The path, load case and propeller ice class go to the base helper,
                            // and a title block with empty content is put in front of the blocks
                            // it returns.
                            var textResult = GetIceExcitationDataResult(iceExcitationDataPath, theLoadcase, propeller.IceClass);
                            if (textResult != null)
                            {
                                textResult.Insert(0, new TextResultBlock
                                {
                                    // text result
                                    Title = GetTextResultTitle(context, true, GetResultName().ToUpper(), false),
                                    Content = string.Empty
                                });
                            }
                            return textResult;
                        }
                    }
                }
            }

            return null;
        }

        public override string GetResultName()
        {
            return "Ice excitation harmonic components data";
        }

        public override bool IsResultVisiable()
        {
            if (this.Context == null)
            {
                return false;
            }
            // Visible only as a text result outside free analysis.
            if (this.Context.IsFreeAnalysis
                || !this.Context.IsTextResult)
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
                IList<Element> propellers = TvcDataModel.Current.GetElements<Propeller>();
                if (propellers == null || propellers.Count == 0)
                {
                    return ResultNeedContextEnum.No;
                }
                return ResultNeedContextEnum.One;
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
    
    /// <summary>
    /// Absolute cylinder pressure results for the first selected diesel engine; this class serves
    /// the text view and AbsoluteCylinderPressureMcr serves the chart view.
    /// </summary>
    public class CylinderPressures : Result
    {
        public CylinderPressures(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            if (context.SelectedEngines.Count != 0)
            {
                // Pressures are computed only for theoretical excitation; without that, or with no
                // engine selected, every pressure property stays null and both result methods
                // return null.
                DieselEngine diesel = TvcDataModel.Current.Data.Diesels[context.SelectedEngines.ToList()[0].Key];
                if (diesel.ExcitationMethod == ExcitationMethodType.Theoretical)
                {
                    List<List<double>> cylinderPressuresMisfiring;
                    CylinderPressure = diesel.CalculateCylinderPressures(out cylinderPressuresMisfiring);
                    // Row 9 of both the normal and the misfiring tables is kept as the MCR curve,
                    // so both tables must have at least ten rows.
                    CylinderPressureAtMcr = CylinderPressure[9];
                    CylinderPressureMisfiringAtMcr = cylinderPressuresMisfiring[9];
                    // The text output starts as the full normal-firing table, and its public
                    // setter lets callers hand in another table.
                    TextResultsToBeDisplayed = CylinderPressure;
                }
            }
        }

        public List<List<double>> CylinderPressure { get; private set; }
        public List<double> CylinderPressureAtMcr { get; private set; }
        public List<double> CylinderPressureMisfiringAtMcr { get; private set; }
        public List<List<double>> TextResultsToBeDisplayed { get; set; }
        /// <summary>
        /// Passed to the text formatter; it stays false unless set from outside.
        /// </summary>
        public bool IsMisfiring;



        public override string GetResultName()
        {
            return "Absolute cylinder pressure";
        }

        public override bool IsResultVisiable()
        {
            if (Context == null)
            {
                return false;
            }
            if (Context.IsFreeAnalysis
                || !Context.IsTextResult)
            {
            }
            else
            {
                return true;
            }
            return false;
        }

        public override ChartResultBlock GetChartResult(IResultContext context)
        {
            
            // Draws two curves at MCR, normal firing and misfiring, across one engine cycle.
            if (CylinderPressure != null)
            {
                DieselEngine diesel = TvcDataModel.Current.Data.Diesels[context.SelectedEngines.ToList()[0].Key];

                //two curves: results without misfiring and results with misfiring
                var yPoints = new List<List<double>> { CylinderPressureAtMcr.ToList() };
                yPoints.Add(CylinderPressureMisfiringAtMcr);
                   

                string xUnitName = "[deg]";
                string unitName = "[bar]";
                
                // For each curve, needs a CurveName
                List<string> yCurvesName = new List<string>();

                var currentLoadCase = GetCurrentLoadcase(context);
                if (currentLoadCase == null)
                {
                    return null;
                }

                List<string> xLabel = new List<string> { "Crank angle " + xUnitName + "\r\nCrank angle 0 is the first BDC." };

                var nStoke = new List<List<double>> { new List<double>() };

                // The X axis covers one cycle in whole degrees: 0 to 359 when NumberOfStrokes is
                // "2", otherwise 0 to 719.
                int deg = diesel.NumberOfStrokes == "2" ? 360 : 720;
                for (int i = 0; i < deg; i++)
                {
                    nStoke[0].Add(i);
                }

                // The Y data is adjusted by the base helper for the bar unit before the block is
                // built.
                AdjustAxisY(unitName, true, yPoints);
                yCurvesName.Add("Normal firing");
                yCurvesName.Add("Misfiring");

                return new ChartResultBlock
                {
                    // chart result
                    Title = GetChartResultTitle(context, true, false, false, true),  
                    XData = nStoke,
                    YData = yPoints,
                    AxisXTitle = xLabel,
                    AxisYTitle = "Cylinder pressure MCR " + unitName,
                    SerieName = yCurvesName,
                    DefaultStyle = DashStyle.Solid,

                    // Axis Format
                    AxisYFormat = this.AxisYFormat,
                    AxisYDecimals = AxisYDecimals,
                    IsAutoAxisYScale = this.IsAutoAxisYScale
                };
            }
            return null;
        }

        public override IList<TextResultBlock> GetTextResult(IResultContext context)
        {
            List<TextResultBlock> textResults = new List<TextResultBlock>();

            if (CylinderPressure != null)
            {
                DieselEngine diesel = TvcDataModel.Current.Data.Diesels[context.SelectedEngines.ToList()[0].Key];
                // The MIP values feed the formatter together with the table held in
                // TextResultsToBeDisplayed and the IsMisfiring flag.
                double[] mips = diesel.CalculateMips();

                #region Result for Mips
                TextResultBlock teresult = new TextResultBlock
                {
                    // text result
                    Title = GetTextResultTitle(context, true, string.Format("// CYLINDER PRESSURES AT MIPs [{0}] " + diesel.Description, Quantity<Pressure>.DisplayUnit.GetDisplayUnitName()), true)
                };

                LoadCase loadcase = GetCurrentLoadcase(context);
                 
                // Without a load case the block is still returned, but with an empty title and
                // empty content.
                if (loadcase == null)
                {
                    teresult.Title = teresult.Content = string.Empty;
                }
                else
                {
                    StringBuilder sbCylinderPressuresResult =
                                Utility.FormNauticusCylinderPressures(TextResultsToBeDisplayed,
                                                                       diesel.NumberOfStrokes,
                                                                       diesel.ConnectingRodRatio,
                                                                       11,
                                                                       mips, IsMisfiring);

                    teresult.Content = sbCylinderPressuresResult.ToString();
                }
                textResults.Add(teresult);
                return textResults;
               #endregion
            }
            return null;
        }

        /// <summary>
        /// Needs one engine and neither a speed nor a mass selection.
        /// </summary>
        public override ResultNeedContextEnum NeedSpeed
        {
            get
            {
                return ResultNeedContextEnum.No;
            }
        }

        public override ResultNeedContextEnum NeedMass
        {
            get
            {
                return ResultNeedContextEnum.No;
            }
        }

        public override ResultNeedContextEnum NeedEngine
        {
            get
            {
                return ResultNeedContextEnum.One;
            }
        }
    }
    /// <summary>
    /// Chart view of the MCR cylinder pressures; it reuses the base constructor's data and chart
    /// method and changes only the name and visibility.
    /// </summary>
    public class AbsoluteCylinderPressureMcr : CylinderPressures
    {
        public AbsoluteCylinderPressureMcr(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            // Repeats the base conditions and reruns the calculation without keeping its output,
            // so GetChartResult still draws the properties set by the base constructor.
            if (context.SelectedEngines.Count != 0)
            {
                DieselEngine diesel = TvcDataModel.Current.Data.Diesels[context.SelectedEngines.ToList()[0].Key];
                if (diesel.ExcitationMethod == ExcitationMethodType.Theoretical)
                {
                    List<List<double>> tmp2;
                    diesel.CalculateCylinderPressures(out tmp2);
                }
            }
        }       

        public override string GetResultName()
        {
            return "Absolute cylinder pressure at MCR";
        }

        public override bool IsResultVisiable()
        {
            if (Context == null)
            {
                return false;
            }
            // Visible only as a chart outside free analysis, the opposite mode to the base class.
            if (Context.IsFreeAnalysis || Context.IsTextResult)
            {
            }
            else
            {
                return true;
            }
            return false;
        }
    }
}
