/*
 * Reads vibratory torsional stress amplitude arrays per source from binary result files for the
 * current operating mode and load case. The sources are propeller, diesel, generator and electric
 * motor, plus synthesis and ice synthesis arrays. The data is served as a text table for one speed
 * or as a chart for one shaft. The flow matches the torque amplitude result, but uses
 * VibratoryStress units, stress y-axis scaling and StressCriteria. The constructor fills and
 * post-processes the arrays once; both output methods only read them through the properties.
 */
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
  /// This class contain the information of the torsional stress amplitudes (single order and synthesis) result.
  /// </summary>
  public class TortionalStressAmplitudesSingleOrderResult : Result
  {
    /// <summary>
    /// C# cannot pass properties by ref, so these backing fields are what the constructor hands to
    /// post-processing, which may swap in new arrays that the public getters then return.
    /// </summary>
    private double[] _propellerStress;
    private double[] _dieselStress;
    private double[] _generatortress;
    private double[] _electricMotorStress;

    /// <summary>
    /// Gets or sets propellerStress.
    /// </summary>
    public double[] PropellerStress
    {
      get
      {
        return this._propellerStress;
      }

      private set
      {
        this._propellerStress = value;
      }
    }

    /// <summary>
    /// Get SynPropIceStress.
    /// </summary>
    public double[] SynPropIceStress { get; private set; }

    /// <summary>
    /// SynthesisStress.
    /// </summary>
    public double[] SynthesisStress { get; private set; }

    /// <summary>
    /// Gets or sets dieselStress.
    /// </summary>
    public double[] DieselStress
    {
      get
      {
        return this._dieselStress;
      }

      private set
      {
        this._dieselStress = value;
      }
    }

    /// <summary>
    /// Gets or sets generatorStress.
    /// </summary>
    public double[] GeneratorStress
    {
      get
      {
        return this._generatortress;
      }

      private set
      {
        this._generatortress = value;
      }
    }

    /// <summary>
    /// Gets or sets electricMotorStress.
    /// </summary>
    public double[] ElectricMotorStress
    {
      get
      {
        return this._electricMotorStress;
      }

      private set
      {
        this._electricMotorStress = value;
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TortionalStressAmplitudesSingleOrderResult"/> class.
    /// </summary>
    /// <param name="resultFolder">result folder.</param>
    /// <param name="context">result context.</param>
    public TortionalStressAmplitudesSingleOrderResult(string resultFolder, IResultContext context)
      : base(resultFolder, context)
    {
      // Each file is read with the base operating mode and load case indices and converted right
      // away; the converter's return value is dropped, so the conversion has to work on the array
      // itself.
      this.PropellerStress = Utility.LoadResultFromFileToDouble(this.ResultFolder, base.OmIndex, base.LoadCaseIndex, "PropellerStress.bin");
      ResultHelper.ConvertDoubleArray<VibratoryStress>(this.PropellerStress);
      this.SynPropIceStress = Utility.LoadResultFromFileToDouble(this.ResultFolder, base.OmIndex, base.LoadCaseIndex, "SynPropIceStress.bin");
      ResultHelper.ConvertDoubleArray<VibratoryStress>(this.SynPropIceStress);
      this.SynthesisStress = Utility.LoadResultFromFileToDouble(this.ResultFolder, base.OmIndex, base.LoadCaseIndex, "SynthesisStress.bin");
      ResultHelper.ConvertDoubleArray<VibratoryStress>(this.SynthesisStress);

      this.DieselStress = Utility.LoadResultFromFileToDouble(this.ResultFolder, base.OmIndex, base.LoadCaseIndex, "DieselStress.bin");
      ResultHelper.ConvertDoubleArray<VibratoryStress>(this.DieselStress);
      this.GeneratorStress = Utility.LoadResultFromFileToDouble(this.ResultFolder, base.OmIndex, base.LoadCaseIndex, "GeneratorStress.bin");
      ResultHelper.ConvertDoubleArray<VibratoryStress>(this.GeneratorStress);
      this.ElectricMotorStress = Utility.LoadResultFromFileToDouble(this.ResultFolder, base.OmIndex, base.LoadCaseIndex, "ElectricMotorStress.bin");
      ResultHelper.ConvertDoubleArray<VibratoryStress>(this.ElectricMotorStress);

      // Both steps receive the four single-order arrays by ref in diesel, propeller, generator,
      // motor order; SynthesisStress and SynPropIceStress skip post-processing and keep their
      // converted file values.
      PostProcessingSingleOrderResults(ref _dieselStress, ref _propellerStress, ref _generatortress, ref _electricMotorStress);
      GALDALOR.NMCP.TorsionalVibration.Model.Result.ResultHelper.PostProcessingGetTorqueStressAmplitudes(ref this._dieselStress, ref this._propellerStress, ref this._generatortress, ref this._electricMotorStress);
      this.SeriaName = new List<string>();
    }

    /// <summary>
    /// Get Text Result.
    /// </summary>
    /// <param name="context">Context.</param>
    /// <returns>Text Result string.</returns>
    public override IList<TextResultBlock> GetTextResult(IResultContext context)
    {
      List<TextResultBlock> blocks = new List<TextResultBlock>();
      string textTitle = string.Empty;
      System.Text.StringBuilder text = null;

      // Without a current load case, text stays null and the one returned block has an empty title
      // and content.
      LoadCase loadCase = Result.GetCurrentLoadcase(context);
      IList<double> speedValue = context.SelectedSpeed.Values.ToList();
      List<double> speedList = Enumerable.ToList(speedValue);
      if (loadCase != null)
      {
        // The arrays go to the helper in propeller, diesel, generator, motor, synthesis, ice
        // order, with the VibratoryStress display unit name in brackets as the unit label.
        text = GetTorqueStressSingleOrder(
          loadCase,
          PropellerStress,
          DieselStress,
          GeneratorStress,
          ElectricMotorStress,
          SynthesisStress,
          SynPropIceStress,
          string.Format("[{0}]", Quantity<VibratoryStress>.DisplayUnit.GetDisplayUnitName()));
        string strPoint = "RPM";
        // Load case types equal to entry 2 or 4 of LoadCaseSettings use "Load %" in the title
        // instead of "RPM".
        if (loadCase.Type == DataModel.Utility.LoadCaseSettings[2]
            || loadCase.Type == DataModel.Utility.LoadCaseSettings[4])
        {
          strPoint = "Load %";
        }

        // The title text is formatted with the unit name, then the first selected speed (if any)
        // and the x-axis unit are appended; further selected speeds are ignored.
        textTitle = text is null ? string.Empty : this.GetTextResultTitle(context, true, string.Format("TORSIONAL STRESS AMPLITUDE [{0}] for " + strPoint, Quantity<VibratoryStress>.DisplayUnit.GetDisplayUnitName()) + (speedList.Count != 0 ? speedList[0].ToString() : string.Empty) + " " + GetXaxisUnit(context));
      }

      TextResultBlock block = new TextResultBlock
      {
        Title = textTitle,
        Content = text is null ? string.Empty : text.ToString()
      };
      blocks.Add(block);

      return blocks;
    }

    /// <summary>
    /// Get Chart Result.
    /// </summary>
    /// <param name="context">Context.</param>
    /// <returns>Chart result block list.</returns>
    public override ChartResultBlock GetChartResult(IResultContext context)
    {
      List<List<double>> yData = new List<List<double>>();
      string xAxisUnit = GetXaxisUnit(context);

      string yAxisUnit = string.Format("[{0}]", Quantity<VibratoryStress>.DisplayUnit.GetDisplayUnitName());
      List<string> orders = new List<string>();
      List<string> orders1 = new List<string>();
      List<string> orders2 = new List<string>();
      List<string> orders3 = new List<string>();

      int hasSyn = 0;
      int hasSynPIce = 0;
      List<string> criteriaSeria = new List<string>();

      // No chart without a current load case; null is also returned below if the chart data helper
      // reports failure.
      if (Result.GetCurrentLoadcase(context) is null)
      {
        return null;
      }

      IList<Element> elements = TvcDataModel.Current.GetElements<Stiffness>();

      // P1 and P2 go to orders, G1 to G4 to orders2, E1 to E4 to orders3, and any other name to
      // orders1. These are paired below with the propeller, diesel, generator and motor stresses.
      // Synthesis and PIce set a 0 or 1 flag and name their series immediately.
      foreach (string item in context.SelectedOrders.Values)
      {
        switch (item)
        {
          case "P1":
          case "P2":
            orders.Add(item);
            break;
          case "G1":
          case "G2":
          case "G3":
          case "G4":
            orders2.Add(item);
            break;
          case "E1":
          case "E2":
          case "E3":
          case "E4":
            orders3.Add(item);
            break;
          case "Synthesis":
            hasSyn = 1;
            criteriaSeria.Add("S");
            break;
          case "PIce":
            hasSynPIce = 1;
            criteriaSeria.Add("PIce");
            break;
          default:
            orders1.Add(item);
            break;
        }
      }

      // The helper fills yData by ref for the selected shafts and uses the two flags to decide
      // whether the synthesis and ice synthesis curves are included.
      if (!GetTorqueStressPowerlossSynthesisChartData2(
            context.SelectedShafts.Values.ToList(),
            orders,
            PropellerStress,
            orders1,
            DieselStress,
            orders2,
            GeneratorStress,
            orders3,
            ElectricMotorStress,
            hasSyn,
            SynthesisStress,
            hasSynPIce,
            SynPropIceStress,
            yAxisUnit,
            ref yData))
      {
        return null;
      }

      // Order names follow the synthesis names in the sequence propeller, other, generator, motor.
      // For example, the selection G1, 6, PIce, P2 gives PIce, P2, 6, G1.
      criteriaSeria.AddRange(
        orders.Select(item =>
        {
          return item;
        }).ToList());
      criteriaSeria.AddRange(
        orders1.Select(item =>
        {
          return item;
        }).ToList());
      criteriaSeria.AddRange(
        orders2.Select(item =>
        {
          return item;
        }).ToList());
      criteriaSeria.AddRange(
        orders3.Select(item =>
        {
          return item;
        }).ToList());

      // The x values come from the stiffness elements and the synthesis stress array, and the axis
      // title is returned through the out list.
      var xData = GetXData(context, elements, SynthesisStress, xAxisUnit, out List<string> axisXTitle);

      string chartTitle = GetChartResultTitle(context, true, true, true, true);
      // The long result name is replaced by a literal here, so a change to GetResultName must be
      // matched in this string, or the title keeps the long name.
      chartTitle = chartTitle.Replace("Torsional stress amplitudes (single order and synthesis)", "Torsional stress amplitudes");

      // The default flags cover the order and synthesis names; SetStiffnessCriteria then receives
      // yData, names and flags together by ref, so the three lists are updated as one set.
      List<bool> isCriteriaLines = SetDefaultIsCriteriaLines(criteriaSeria);
      SetStiffnessCriteria(ref yData, ref criteriaSeria, ref isCriteriaLines);

      // true marks the y axis as a stress axis, where the torque result passes false.
      AdjustAxisY(yAxisUnit, true, yData);

      // The y-axis title shows the unit name as given, without the kN*m rewrite used for torque;
      // Dash is the default line style.
      return new ChartResultBlock
      {
        Title = chartTitle,
        XData = xData,
        YData = yData,
        AxisXTitle = axisXTitle,
        AxisYTitle = "Torsional stress amplitude " + yAxisUnit,
        SerieName = criteriaSeria,
        DefaultStyle = DashStyle.Dash,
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
      return "Torsional stress amplitudes (single order and synthesis)";
    }

    /// <summary>
    /// Gets need or not need speed.
    /// </summary>
    public override ResultNeedContextEnum NeedSpeed
    {
      get
      {
        // Text output asks for exactly one speed and charts for none. NeedOrder and NeedShaft
        // below work the other way round, asking for several orders and one shaft only when a
        // chart is built.
        if (Context.IsTextResult)
        {
          return ResultNeedContextEnum.One;
        }

        return ResultNeedContextEnum.No;
      }
    }

    /// <summary>
    /// Gets need or not need order.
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

        return ResultNeedContextEnum.One;
      }
    }

    /// <summary>
    /// Whether need display torsional stress amplitudes (single order and synthesis) results.
    /// </summary>
    /// <returns>Whether need display.</returns>
    public override bool IsResultVisiable()
    {
      // The result is visible only when a context exists and the analysis is not a free analysis.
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
