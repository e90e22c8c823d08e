/*
 * Connects a load-combination editor view to an aft membrane tank model. It fills fixed draught,
 * metacentric height and roll radius controls with hull constants, then copies tank settings,
 * per-pattern draughts, stability values, target positions and design-load combinations between
 * view and model in both directions. Loading patterns are numbered from 1 while control arrays are
 * indexed from 0, so pattern n always pairs with control n-1.
 */
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
  internal class LoadCombinationForAftMembraneTankPresenter : LoadCombinationForTankPresenter<LoadCombinationForAftMembraneTankModel>
  {
    public override ILoadCombinationTankModel ModelInterface => Model;
    public ILoadCombinationForTankViewControls View { get; private set; }

    /// <summary>
    /// The view is stored before Initialized() so that any overridden hook run from it finds View
    /// already set.
    /// </summary>
    public LoadCombinationForAftMembraneTankPresenter(ILoadCombinationForTankViewControls view)
    {
      View = view;
      Initialized();
    }

    protected override void InitializeView()
    {
      // Only draught controls 0, 1, 3, 5 and 6 are tied to the scantling draught, labelled Tsc;
      // controls 2 and 4 get no constant here.
      this.View.DraughtControl[0].SetConstant(this.ScantlingDraught, "Tsc");
      this.View.DraughtControl[1].SetConstant(this.ScantlingDraught, "Tsc");
      this.View.DraughtControl[3].SetConstant(this.ScantlingDraught, "Tsc");
      this.View.DraughtControl[5].SetConstant(this.ScantlingDraught, "Tsc");
      this.View.DraughtControl[6].SetConstant(this.ScantlingDraught, "Tsc");
      this.View.MetacentricHeightControl[0].SetConstant(this.MouldedBreadth, "B");
      this.View.MetacentricHeightControl[1].SetConstant(this.MouldedBreadth, "B");
      this.View.MetacentricHeightControl[2].SetConstant(this.MouldedBreadth, "B");
      this.View.RollRadiusOfGyrationControl[0].SetConstant(this.MouldedBreadth, "B");
      this.View.RollRadiusOfGyrationControl[1].SetConstant(this.MouldedBreadth, "B");
      this.View.RollRadiusOfGyrationControl[2].SetConstant(this.MouldedBreadth, "B");
      // The load-case managers are seeded from the default model's patterns, not the current
      // model's. For example, pattern 1 initializes LoadCaseControl[0].
      for (int loadingPatternIndex = 1; loadingPatternIndex <= this.DefaultModel.GetLoadingPatternCount(); loadingPatternIndex++)
      {
        this.View.LoadCaseControl[loadingPatternIndex - 1].InitializeLoadCaseManager(this.DefaultModel.GetLoadingPattern(loadingPatternIndex).DesignLoads);
      }
      this.View.TargetPositionsControl.Activate(GetEditCompartmentController);
    }

    protected override void UpdateModel()
    {
      this.Model.Density = this.View.CargoDensityControl.Value;
      this.Model.PressureValveSettingCargoTank = this.View.CargoPressureControl.Value;
      this.Model.PressurePoNormalOperationTank = this.View.AlsPoPressureControl.Value;
      this.Model.BallastDensity = View.BallastDensityControl.Value;
      
      // Draughts are matched by enumeration order, so the i-th pattern reads DraughtControl[i];
      // the view must offer at least as many draught controls as the model has patterns.
      var i = 0;
      foreach (var lcCase in this.Model.LoadingPattern)
      {
        lcCase.Draught = this.View.DraughtControl[i].Value;
        i++;
      }

      // Only patterns 1 to 3 carry metacentric height and roll radius of gyration, each backed by
      // one of three controls.
      this.Model.GetLoadingPattern(1).MetacentricHeight = this.View.MetacentricHeightControl[0].Value;
      this.Model.GetLoadingPattern(2).MetacentricHeight = this.View.MetacentricHeightControl[1].Value;
      this.Model.GetLoadingPattern(3).MetacentricHeight = this.View.MetacentricHeightControl[2].Value;
      this.Model.GetLoadingPattern(1).RollRadiusOfGyration = this.View.RollRadiusOfGyrationControl[0].Value;
      this.Model.GetLoadingPattern(2).RollRadiusOfGyration = this.View.RollRadiusOfGyrationControl[1].Value;
      this.Model.GetLoadingPattern(3).RollRadiusOfGyration = this.View.RollRadiusOfGyrationControl[2].Value;
      this.Model.TargetPositions = this.View.TargetPositionsControl.Value;
      for (int loadingPatternIndex = 1; loadingPatternIndex <= this.Model.GetLoadingPatternCount(); loadingPatternIndex++)
      {
        // ToList takes a snapshot of the control's combinations, so the model holds its own list
        // rather than the control's sequence.
        this.Model.GetLoadingPattern(loadingPatternIndex).DesignLoads = View.LoadCaseControl[loadingPatternIndex - 1].Combinations.ToList();
      }
    }

    protected override void UpdateView()
    {
      this.View.CargoDensityControl.Value = this.Model.Density;
      this.View.CargoPressureControl.Value = this.Model.PressureValveSettingCargoTank;
      this.View.AlsPoPressureControl.Value = this.Model.PressurePoNormalOperationTank;
      this.View.BallastDensityControl.Value = Model.BallastDensity;

      // A model with fewer than seven patterns, such as one holding five, has its whole pattern
      // list replaced by the default model's before anything is shown. This means the draught loop
      // and the lookups of patterns 1 to 3 below run against the default set.
      if (Model.LoadingPattern.Count < 7)
      {
        Model.LoadingPattern = DefaultModel.LoadingPattern;
      }

      var i = 0;
      foreach (var lcCase in this.Model.LoadingPattern)
      {
        this.View.DraughtControl[i].Value = lcCase.Draught;
        i++;
      }

      this.View.MetacentricHeightControl[0].Value = this.Model.GetLoadingPattern(1).MetacentricHeight;
      this.View.MetacentricHeightControl[1].Value = this.Model.GetLoadingPattern(2).MetacentricHeight;
      this.View.MetacentricHeightControl[2].Value = this.Model.GetLoadingPattern(3).MetacentricHeight;
      this.View.RollRadiusOfGyrationControl[0].Value = this.Model.GetLoadingPattern(1).RollRadiusOfGyration;
      this.View.RollRadiusOfGyrationControl[1].Value = this.Model.GetLoadingPattern(2).RollRadiusOfGyration;
      this.View.RollRadiusOfGyrationControl[2].Value = this.Model.GetLoadingPattern(3).RollRadiusOfGyration;
      this.View.TargetPositionsControl.Value = this.Model.TargetPositions;
      for (int loadingPatternIndex = 1; loadingPatternIndex <= this.Model.GetLoadingPatternCount(); loadingPatternIndex++)
      {
        // Here the model's list is handed to the control as is, unlike UpdateModel, which copies
        // it.
        this.View.LoadCaseControl[loadingPatternIndex - 1].Combinations = this.Model.GetLoadingPattern(loadingPatternIndex).DesignLoads;
      }
    }

    /// <summary>
    /// Defaults are built from the hull dimensions held by the base presenter. The cargo tank valve
    /// setting is 25 and the normal-operation pressure is 10.
    /// </summary>
    protected override LoadCombinationForAftMembraneTankModel GetDefaultModel()
    {
      return new LoadCombinationForAftMembraneTankModel(RuleLength, MouldedDepth, MouldedBreadth, ScantlingDraught, MinimumBallastDraught)
      {
        PressureValveSettingCargoTank = 25,
        PressurePoNormalOperationTank = 10
      };
    }
  }
}
