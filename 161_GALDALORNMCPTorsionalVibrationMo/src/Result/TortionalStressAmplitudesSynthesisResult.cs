using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;

using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
  /// <summary>
  /// This class contain the information of the torsional stress amplitudes (synthesis) result.
  /// </summary>
  public class TortionalStressAmplitudesSynthesisResult : Result
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="TortionalStressAmplitudesSynthesisResult" /> class.
    /// </summary>
    /// <param name="resultFolder">Result folder.</param>
    /// <param name="context">Context.</param>
    public TortionalStressAmplitudesSynthesisResult(string resultFolder, IResultContext context)
      : base(resultFolder, context)
    {
      this.SynthesisStress = Utility.LoadResultFromFileToDouble(this.ResultFolder, base.OmIndex, base.LoadCaseIndex, "SynthesisStress.bin");
      // The stress is converted in place with the VibratoryStress unit, matching the
      // VibratoryStress display unit name used in the titles.
      ResultHelper.ConvertDoubleArray<VibratoryStress>(this.SynthesisStress);
      this.SeriaName = new List<string>();
    }

    /// <summary>
    /// Gets synthesis stress.
    /// </summary>
    public double[] SynthesisStress { get; private set; }

    /// <summary>
    /// Gets text result.
    /// </summary>
    /// <param name="context">Results context condition.</param>
    /// <returns>Text result.</returns>
    public override IList<TextResultBlock> GetTextResult(IResultContext context)
    {
      List<TextResultBlock> blocks = new List<TextResultBlock>();
      TextResultBlock block = new TextResultBlock
      {
        Title = this.GetTextResultTitle(context, true, string.Format("SYNTHESIS OF TORSIONAL STRESS AMPLITUDE [{0}]", Quantity<VibratoryStress>.DisplayUnit.GetDisplayUnitName()))
      };

      LoadCase loadCase = Result.GetCurrentLoadcase(context);
      if (loadCase is null)
      {
        // With no load case, both the title and the content are blanked, so one empty block is
        // still returned.
        block.Title = block.Content = string.Empty;
      }
      else
      {
        // The text table uses the user-defined speed steps, which are resolved against the load
        // case, rather than a selected speed, which is why NeedSpeed is always No.
        double speedValue = context.UserDefineSpeedStep;
        List<double> speedList = this.GetSpeedList(loadCase, speedValue);

        var text = this.GetTorqueStressPowerlossSynthesis(
          loadCase,
          this.SynthesisStress,
          string.Format("[{0}]", Quantity<VibratoryStress>.DisplayUnit.GetDisplayUnitName()),
          speedList);
        block.Content = text.ToString();
      }

      blocks.Add(block);
      return blocks;
    }

    /// <summary>
    /// Gets chart result.
    /// </summary>
    /// <param name="context">Results context condition.</param>
    /// <returns>Chart_result.</returns>
    public override ChartResultBlock GetChartResult(IResultContext context)
    {
      IList<Element> elements = TvcDataModel.Current.GetElements<Stiffness>();
      List<List<double>> yData = new List<List<double>>();
      string xAxisUnit = GetXaxisUnit(context);
      string yAxisUnit = string.Format("[{0}]", Quantity<VibratoryStress>.DisplayUnit.GetDisplayUnitName());
      List<string> criteriaSeria = new List<string>();
      if (Result.GetCurrentLoadcase(context) is null)
      {
        return null;
      }

      // The second argument is the number of values per stiffness element, taken from the flat
      // array length. For example, 300 values over 10 elements gives 30 points per element. This
      // assumes the array length is a multiple of the element count and that elements is not
      // empty, since integer division by zero would throw. The 0, null, null arguments mean there
      // is no second data series.
      GetTorqueStressPowerlossSynthesisChartData(
        context.SelectedShafts.Values.ToList(),
        this.SynthesisStress.Length / elements.Count,
        this.SynthesisStress,
        0,
        null,
        null,
        yAxisUnit,
        ref criteriaSeria,
        ref yData);

      var xData = GetXData(context, elements, this.SynthesisStress, xAxisUnit, out List<string> axisXTitle);

      // Here the y-axis is adjusted before the criteria lines are added, so the axis range is
      // based only on the data series.
      AdjustAxisY(yAxisUnit, true, yData);

      List<bool> isCriteriaLines = SetDefaultIsCriteriaLines(criteriaSeria);
      SetStiffnessCriteria(ref yData, ref criteriaSeria, ref isCriteriaLines);

      return new ChartResultBlock
      {
        Title = this.GetChartResultTitle(context, true, false, false, true),
        XData = xData,
        YData = yData,
        AxisXTitle = axisXTitle,
        AxisYTitle = "Torsional stress amplitude " + yAxisUnit,
        SerieName = criteriaSeria,
        DefaultStyle = DashStyle.Solid,
        AxisYFormat = AxisYFormat,
        AxisYDecimals = AxisYDecimals,
        IsAutoAxisYScale = IsAutoAxisYScale,
        IsCriteriaLines = isCriteriaLines
      };
    }

    /// <summary>
    /// Get text title.
    /// </summary>
    /// <returns>Text title.</returns>
    public override string GetResultName()
    {
      return "Torsional stress amplitudes (synthesis)";
    }

    /// <summary>
    /// Gets need or not need speed.
    /// </summary>
    public override ResultNeedContextEnum NeedSpeed => ResultNeedContextEnum.No;

    /// <summary>
    /// Gets need or not need shaft.
    /// </summary>
    public override ResultNeedContextEnum NeedShaft
    {
      get
      {
        if (Context.IsTextResult)
        {
          return ResultNeedContextEnum.No;
        }

        // Several shafts can be compared in one chart.
        return ResultNeedContextEnum.Multiple;
      }
    }

    /// <summary>
    /// Get top five index.
    /// </summary>
    /// <param name="context">Result context.</param>
    /// <param name="listAllShaft">List all shaft.</param>
    /// <returns>Top five index.</returns>
    public override IList<int> GetTopFiveIndex(IResultContext context, IList<int> listAllShaft)
    {
      // The same chart data is built for every shaft in listAllShaft rather than the selected
      // ones, so the ranking covers all of them. A missing load case returns null rather than an
      // empty list.
      IList<Element> elements = TvcDataModel.Current.GetElements<Stiffness>();
      List<List<double>> yData = new List<List<double>>();
      string yAxisUnit = string.Format("[{0}]", Quantity<VibratoryStress>.DisplayUnit.GetDisplayUnitName());
      List<string> criteriaSeria = new List<string>();
      if (Result.GetCurrentLoadcase(context) is null)
      {
        return null;
      }

      GetTorqueStressPowerlossSynthesisChartData(
        listAllShaft,
        this.SynthesisStress.Length / elements.Count,
        this.SynthesisStress,
        0,
        null,
        null,
        yAxisUnit,
        ref criteriaSeria,
        ref yData);

      return GetTopFiveFromYData(yData);
    }

    /// <summary>
    /// Whether need display torsional stress amplitudes (synthesis)results.
    /// </summary>
    /// <returns>Whether need display.</returns>
    public override bool IsResultVisiable()
    {
      if (this.Context == null)
      {
        return false;
      }

      if (!this.Context.IsFreeAnalysis)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Get stiffness criteria.
    /// </summary>
    public override List<List<double>> StiffnessAcceptanceCriteria => StressCriteria;
  }
}
