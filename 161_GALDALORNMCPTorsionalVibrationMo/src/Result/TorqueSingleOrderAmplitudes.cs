/*
 * Loads per-source dynamic torque amplitude arrays from binary result files for the current
 * operating mode and load case, and presents them as a text table or a chart. The sources are
 * propeller, diesel, generator and electric motor, plus a synthesis array and an ice synthesis
 * array. The constructor must run first: it reads, converts and post-processes the arrays held in
 * the shared fields, and GetTextResult and GetChartResult only read them afterwards. The text path
 * passes all six arrays to one table builder for a single speed. The chart path sorts the selected
 * orders by source, has the base class build curves for the chosen shaft, then adds series names,
 * criteria lines and y-axis scaling.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;

using GALDALOR.Brix.Units;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
  /// <summary>
  /// This class contain the information of the dynamic torque amplitude results (single order and synthesis).
  /// </summary>
  public class TorqueSingleOrderAmplitudes : GALDALOR.NMCP.TorsionalVibration.Model.Result.Result
  {
    /// <summary>
    /// PropellerTorque.
    /// </summary>
    protected double[] PropellerTorque;

    /// <summary>
    /// DieselTorque.
    /// </summary>
    protected double[] DieselTorque;

    /// <summary>
    /// GeneratorTorque.
    /// </summary>
    protected double[] GeneratorTorque;

    /// <summary>
    /// ElectorMotorTorque.
    /// </summary>
    protected double[] ElectorMotorTorque;

    /// <summary>
    /// Gets SynthesisTorque.
    /// </summary>
    public double[] SynthesisTorque { get; protected set; }

    /// <summary>
    /// Get SynthesisPropIceTorque.
    /// </summary>
    public double[] SynPropIceTorque { get; protected set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="TorqueSingleOrderAmplitudes"/> class.
    /// </summary>
    /// <param name="resultFolder">resultFolder.</param>
    /// <param name="context">context.</param>
    public TorqueSingleOrderAmplitudes(string resultFolder, IResultContext context)
      : base(resultFolder, context)
    {
      // Each array is read with the base class's operating mode and load case indices, so one
      // instance holds the data of a single load case only; the ElectorMotorTorque field is filled
      // from ElectricMotorTorque.bin.
      this.PropellerTorque = Utility.LoadResultFromFileToDouble(this.ResultFolder, base.OmIndex, base.LoadCaseIndex, "PropellerTorque.bin");
      this.SynPropIceTorque = Utility.LoadResultFromFileToDouble(this.ResultFolder, base.OmIndex, base.LoadCaseIndex, "SynPropIceTorque.bin");
      this.SynthesisTorque = Utility.LoadResultFromFileToDouble(this.ResultFolder, base.OmIndex, base.LoadCaseIndex, "SynthesisTorque.bin");

      this.DieselTorque = Utility.LoadResultFromFileToDouble(this.ResultFolder, base.OmIndex, base.LoadCaseIndex, "DieselTorque.bin");
      this.GeneratorTorque = Utility.LoadResultFromFileToDouble(this.ResultFolder, base.OmIndex, base.LoadCaseIndex, "GeneratorTorque.bin");
      this.ElectorMotorTorque = Utility.LoadResultFromFileToDouble(this.ResultFolder, base.OmIndex, base.LoadCaseIndex, "ElectricMotorTorque.bin");

      // The converter's return value is not kept, so any MomentOfForce conversion has to act on
      // the passed arrays themselves; it runs before post-processing, so the later steps see
      // converted values.
      ResultHelper.ConvertDoubleArray<MomentOfForce>(this.PropellerTorque);
      ResultHelper.ConvertDoubleArray<MomentOfForce>(this.SynPropIceTorque);
      ResultHelper.ConvertDoubleArray<MomentOfForce>(this.SynthesisTorque);

      ResultHelper.ConvertDoubleArray<MomentOfForce>(this.DieselTorque);
      ResultHelper.ConvertDoubleArray<MomentOfForce>(this.GeneratorTorque);
      ResultHelper.ConvertDoubleArray<MomentOfForce>(this.ElectorMotorTorque);

      // Only the four single-order arrays go through both post-processing steps, passed by ref in
      // diesel, propeller, generator, motor order so either helper may replace them; the synthesis
      // and ice synthesis arrays keep their converted file values.
      PostProcessingSingleOrderResults(ref DieselTorque, ref PropellerTorque, ref GeneratorTorque, ref ElectorMotorTorque);
      GALDALOR.NMCP.TorsionalVibration.Model.Result.ResultHelper.PostProcessingGetTorqueStressAmplitudes(ref this.DieselTorque, ref this.PropellerTorque, ref this.GeneratorTorque, ref this.ElectorMotorTorque);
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

      // Without a current load case, text stays null and the single returned block has an empty
      // title and content, so callers always get exactly one block.
      LoadCase loadCase = Result.GetCurrentLoadcase(context);
      IList<double> speedValue = context.SelectedSpeed.Values.ToList();
      List<double> speedList = Enumerable.ToList(speedValue);

      if (loadCase != null)
      {
        // The helper takes the arrays in propeller, diesel, generator, motor, synthesis, ice
        // order, which differs from the diesel-first order used in the constructor; the unit label
        // is the MomentOfForce display unit name in brackets.
        text = GetTorqueStressSingleOrder(
          loadCase,
          PropellerTorque,
          DieselTorque,
          GeneratorTorque,
          ElectorMotorTorque,
          SynthesisTorque,
          SynPropIceTorque,
          string.Format("[{0}]", Quantity<MomentOfForce>.DisplayUnit.GetDisplayUnitName()));
        string strPoint = "Speed ";
        // Load cases whose type equals entry 2 or 4 of LoadCaseSettings are labelled with "Load "
        // instead of "Speed ".
        if (loadCase.Type == DataModel.Utility.LoadCaseSettings[2]
            || loadCase.Type == DataModel.Utility.LoadCaseSettings[4])
        {
          strPoint = "Load ";
        }

        // TextTitle contains a {0} placeholder, so string.Format inserts the unit name. For
        // example, with unit name kN*m and a first selected speed of 750, the text becomes "TORQUE
        // AMPLITUDE [kN*m] for Speed 750 " followed by the x-axis unit. Only the first selected
        // speed is used, and an empty selection leaves the value out.
        textTitle = text is null ? string.Empty : this.GetTextResultTitle(context, true, string.Format(this.TextTitle + strPoint, Quantity<MomentOfForce>.DisplayUnit.GetDisplayUnitName()) + (speedList.Count != 0 ? speedList[0].ToString() : string.Empty) + " " + GetXaxisUnit(context));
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
      string xAxisUnit = GALDALOR.NMCP.TorsionalVibration.Model.Result.Result.GetXaxisUnit(context);

      string yAxisUnit = string.Format("[{0}]", Quantity<MomentOfForce>.DisplayUnit.GetDisplayUnitName());
      List<string> orders = new List<string>();
      List<string> orders1 = new List<string>();
      List<string> orders2 = new List<string>();
      List<string> orders3 = new List<string>();

      int hasSyn = 0;
      int hasSynPIce = 0;
      List<string> criteriaSeria = new List<string>();

      // No chart is built without a current load case; null is also returned further down when the
      // chart data helper reports failure.
      if (Result.GetCurrentLoadcase(context) is null)
      {
        return null;
      }

      IList<Element> elements = TvcDataModel.Current.GetElements<Stiffness>();
      // Each selected order lands in one bucket: P1 and P2 in orders, G1 to G4 in orders2, E1 to
      // E4 in orders3, and anything else in orders1. The buckets are passed next to the propeller,
      // diesel, generator and motor arrays respectively. Synthesis and PIce only set a flag and
      // add their series name at once.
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

      // yData is filled by ref for the selected shafts; hasSyn and hasSynPIce are 0 or 1 and tell
      // the helper whether to include the synthesis and ice synthesis curves.
      if (!GetTorqueStressPowerlossSynthesisChartData2(
            context.SelectedShafts.Values.ToList(),
            orders,
            PropellerTorque,
            orders1,
            DieselTorque,
            orders2,
            GeneratorTorque,
            orders3,
            ElectorMotorTorque,
            hasSyn,
            SynthesisTorque,
            hasSynPIce,
            SynPropIceTorque,
            yAxisUnit,
            ref yData))
      {
        return null;
      }

      // Names are appended after the data call in a fixed sequence: synthesis entries in selection
      // order, then propeller, other, generator and motor orders, each copied unchanged. For
      // example, the selection 5, P1, Synthesis, G2 yields S, P1, 5, G2.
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

      // The x values are built from the stiffness elements and the synthesis array, and the axis
      // title comes back through the out list.
      var xData = GetXData(context, elements, SynthesisTorque, xAxisUnit, out List<string> axisXTitle);

      string chartTitle = GetChartResultTitle(context, true, true, true, true);
      // The default chart title contains the long result name; replacing it with the overridable
      // ChartTitle shortens it to "Torque amplitudes" here.
      chartTitle = chartTitle.Replace(this.GetResultName(), this.ChartTitle);

      // Flags are first set for the order and synthesis names; SetStiffnessCriteria then receives
      // yData, the names and the flags together by ref, so the three lists are updated as a set.
      List<bool> isCriteriaLines = SetDefaultIsCriteriaLines(criteriaSeria);
      SetStiffnessCriteria(ref yData, ref criteriaSeria, ref isCriteriaLines);

      // isStress false scales the y axis as torque, while the stress results pass true.
      AdjustAxisY(yAxisUnit, isStress: false, yData);

      // The y-axis title rewrites "[kN*m]" as "[kNm]" and shows any other unit name as given; Dash
      // is the default line style.
      return new ChartResultBlock
      {
        Title = chartTitle,
        XData = xData,
        YData = yData,
        AxisXTitle = axisXTitle,
        AxisYTitle = this.ChartTitle + " " + (yAxisUnit == "[kN*m]" ? "[kNm]" : yAxisUnit),
        SerieName = criteriaSeria,
        DefaultStyle = DashStyle.Dash,
        AxisYFormat = AxisYFormat,
        AxisYDecimals = AxisYDecimals,
        IsAutoAxisYScale = IsAutoAxisYScale,
        IsCriteriaLines = isCriteriaLines
      };
    }

    /// <summary>
    /// Gets text title T.
    /// </summary>
    public virtual string ChartTitle
    {
      get
      {
        return "Torque amplitudes";
      }
    }

    /// <summary>
    /// Gets text title of Text Result.
    /// </summary>
    public virtual string TextTitle
    {
      get
      {
        return "TORQUE AMPLITUDE [{0}] for ";
      }
    }

    /// <summary>
    /// Get text title.
    /// </summary>
    /// <returns>Text.</returns>
    public override string GetResultName()
    {
      return "Torque amplitudes (single order and synthesis)";
    }

    /// <summary>
    /// Gets need or not need order.
    /// </summary>
    public override ResultNeedContextEnum NeedOrder
    {
      get
      {
        // Text output needs one speed and no order or shaft; chart output needs several orders,
        // one shaft and no speed. This matches how GetTextResult reads SelectedSpeed and
        // GetChartResult reads SelectedOrders and SelectedShafts.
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
    /// Gets need or not need speed.
    /// </summary>
    public override ResultNeedContextEnum NeedSpeed
    {
      get
      {
        if (Context.IsTextResult)
        {
          return ResultNeedContextEnum.One;
        }

        return ResultNeedContextEnum.No;
      }
    }

    /// <summary>
    /// Whether need display torque amplitude results (single order and synthesis).
    /// </summary>
    /// <returns>Whether need display.</returns>
    public override bool IsResultVisiable()
    {
      // The result is shown only when a context exists and the analysis is not a free analysis.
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
    public override List<List<double>> StiffnessAcceptanceCriteria => TorqueOrHeatCriteria;
  }
}
