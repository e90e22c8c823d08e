/*
 * Keeps the forward membrane tank input view and its model in step. On initialisation, the
 * draught, metacentric height and roll radius controls get ship-dimension constants labelled "Tsc"
 * or "B". The load-case controls are then seeded from the default model's patterns. UpdateModel
 * copies control values into the model's loading patterns, and UpdateView copies them back. If the
 * model holds too few patterns, UpdateView first swaps in the default pattern list. Pattern
 * numbers are 1-based while control arrays are 0-based, so the code shifts indexes by one when
 * crossing between them.
 */
using System.Linq;

using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
    /// <summary>
    /// 前方の船倉Presenterクラス
    /// </summary>
    internal class LoadCombinationForForwardMembraneTankPresenter
        : LoadCombinationForTankPresenter<LoadCombinationForForwardMembraneTankModel>
    {

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="LoadCombinationForForwardMembraneTankPresenter"/> class.
        /// </summary>
        /// <param name="view">前方の船倉のViewの各種Controlを提供するインターフェース</param>
        public LoadCombinationForForwardMembraneTankPresenter(ILoadCombinationForTankViewControls view)
        {
            // View is assigned before Initialized() so that anything that call triggers finds the
            // controls already available.
            View = view;

            // 初期化
            Initialized();
        }
        #endregion Constructor

        #region Properties
        public override ILoadCombinationTankModel ModelInterface
        {
            // Exposes the typed model through the shared interface so base-class code can work
            // with it without knowing the concrete type.
            get { return Model; }
        }

        /// <summary>
        /// 各種Controlクラスを取得、設定する。
        /// </summary>
        public ILoadCombinationForTankViewControls View { get; private set; }
        #endregion Properties

        #region Protected Method
        /// <summary>
        /// Viewの初期化
        /// </summary>
        protected override void InitializeView()
        {
            // 満載喫水
            View.DraughtControl[(int)OperationTypeEnum.Full].SetConstant(ScantlingDraught, "Tsc");

            // 満載喫水(目標SF)
            View.DraughtControl[(int)OperationTypeEnum.VoyageFullPartPVTFull].SetConstant(ScantlingDraught, "Tsc");

            // 満載喫水(Hullチェック用)
            View.DraughtControl[(int)OperationTypeEnum.HullCheckPCompPartHTankFullCargo].SetConstant(ScantlingDraught, "Tsc");

            // The draught control at index 4, addressed by number rather than by an enum member,
            // also gets the scantling draught constant.
            View.DraughtControl[4].SetConstant(ScantlingDraught, "Tsc");

            // 満載喫水(外海状態)
            View.DraughtControl[(int)OperationTypeEnum.ApproSeaStateFull].SetConstant(ScantlingDraught, "Tsc");

            // 満載喫水(Hullチェック用/外海状態)
            View.DraughtControl[(int)OperationTypeEnum.ApproSeaStateHCheckPCompPartHTankFull].SetConstant(ScantlingDraught, "Tsc");

            // メタセンタ高さ
            View.MetacentricHeightControl[(int)OperationTypeEnum.Full].SetConstant(MouldedBreadth, "B");

            // メタセンタ高さ(目標SF)
            View.MetacentricHeightControl[(int)OperationTypeEnum.VoyageFullPartPVTFull].SetConstant(MouldedBreadth, "B");

            // メタセンタ高さ(Hullチェック用)
            View.MetacentricHeightControl[(int)OperationTypeEnum.HullCheckPCompPartHTankFullCargo].SetConstant(MouldedBreadth, "B");

            // The sea-side hull-check entry gets the breadth constant just like the cargo-side one
            // above, for both metacentric height here and roll radius below.
            View.MetacentricHeightControl[(int)OperationTypeEnum.HullCheckPCompPartHTankFullSea].SetConstant(MouldedBreadth, "B");

            // 横揺時の慣性半径
            View.RollRadiusOfGyrationControl[(int)OperationTypeEnum.Full].SetConstant(MouldedBreadth, "B");

            // 横揺時の慣性半径(目標SF)
            View.RollRadiusOfGyrationControl[(int)OperationTypeEnum.VoyageFullPartPVTFull].SetConstant(MouldedBreadth, "B");

            // 横揺時の慣性半径(Hullチェック用)
            View.RollRadiusOfGyrationControl[(int)OperationTypeEnum.HullCheckPCompPartHTankFullCargo].SetConstant(MouldedBreadth, "B");

            View.RollRadiusOfGyrationControl[(int)OperationTypeEnum.HullCheckPCompPartHTankFullSea].SetConstant(MouldedBreadth, "B");

            // ロードケース
            for (int i = 1; i <= DefaultModel.GetLoadingPatternCount(); ++i)
            {
                // Patterns start at 1 and controls at 0, hence i - 1. The managers are seeded from
                // DefaultModel, not Model, so they start from the default design loads.
                View.LoadCaseControl[i - 1].InitializeLoadCaseManager(DefaultModel.GetLoadingPattern(i).DesignLoads);
            }

            // タンク内機器該当隔壁
            View.TargetPositionsControl.Activate(GetEditCompartmentController);
        }

        /// <summary>
        /// モデルの更新
        /// </summary>
        protected override void UpdateModel()
        {
            // Scalar inputs are copied straight across, so the model keeps whatever the controls
            // hold, with no range checks here.
            Model.Density = View.CargoDensityControl.Value;
            Model.PressureValveSettingCargoTank = View.CargoPressureControl.Value;
            Model.PressurePoNormalOperationTank = View.AlsPoPressureControl.Value;

            Model.BallastDensity = View.BallastDensityControl.Value;

            // 喫水
            int patternCount = 0;

            // Draughts pair by position: the nth pattern in the list takes the nth draught
            // control. DraughtControl must have at least as many entries as there are patterns.
            foreach (LoadCombinationForTank pattern in Model.LoadingPattern)
            {
                // Overwrites each pattern's draught with the control value, so a draught edited in
                // the model elsewhere is lost on the next update.
                pattern.Draught = View.DraughtControl[patternCount].Value;
                ++patternCount;
            }

            // メタセンタ高さ
            Model.GetLoadingPattern(
                (int)OperationTypeEnum.Full + 1).MetacentricHeight = View.MetacentricHeightControl[(int)OperationTypeEnum.Full].Value;
            // GetLoadingPattern takes a 1-based number, so each enum value used as a 0-based
            // control index is shifted by one. Only these four operation types carry a metacentric
            // height and roll radius.
            Model.GetLoadingPattern(
                (int)OperationTypeEnum.VoyageFullPartPVTFull + 1).MetacentricHeight = View.MetacentricHeightControl[(int)OperationTypeEnum.VoyageFullPartPVTFull].Value;
            Model.GetLoadingPattern(
                (int)OperationTypeEnum.HullCheckPCompPartHTankFullCargo + 1).MetacentricHeight = View.MetacentricHeightControl[(int)OperationTypeEnum.HullCheckPCompPartHTankFullCargo].Value;
            Model.GetLoadingPattern(
                (int)OperationTypeEnum.HullCheckPCompPartHTankFullSea + 1).MetacentricHeight = View.MetacentricHeightControl[(int)OperationTypeEnum.HullCheckPCompPartHTankFullSea].Value;

            // 横揺
            Model.GetLoadingPattern(
                (int)OperationTypeEnum.Full + 1).RollRadiusOfGyration = View.RollRadiusOfGyrationControl[(int)OperationTypeEnum.Full].Value;
            Model.GetLoadingPattern(
                (int)OperationTypeEnum.VoyageFullPartPVTFull + 1).RollRadiusOfGyration = View.RollRadiusOfGyrationControl[(int)OperationTypeEnum.VoyageFullPartPVTFull].Value;
            Model.GetLoadingPattern(
                (int)OperationTypeEnum.HullCheckPCompPartHTankFullCargo + 1).RollRadiusOfGyration = View.RollRadiusOfGyrationControl[(int)OperationTypeEnum.HullCheckPCompPartHTankFullCargo].Value;
            Model.GetLoadingPattern(
                (int)OperationTypeEnum.HullCheckPCompPartHTankFullSea + 1).RollRadiusOfGyration = View.RollRadiusOfGyrationControl[(int)OperationTypeEnum.HullCheckPCompPartHTankFullSea].Value;

            // タンク内機器該当隔壁
            Model.TargetPositions = View.TargetPositionsControl.Value;

            // ロードケース
            for (int i = 1; i <= Model.GetLoadingPatternCount(); ++i)
            {
                // ToList copies the control's combinations into a new list, so later edits in the
                // control do not reach the model until the next update.
                Model.GetLoadingPattern(i).DesignLoads
                    = View.LoadCaseControl[i - 1].Combinations.ToList();
            }
        }

        /// <summary>
        /// Viewを更新する
        /// </summary>
        protected override void UpdateView()
        {
            // Mirrors the scalar assignments in UpdateModel, in the opposite direction.
            View.CargoDensityControl.Value = Model.Density;
            View.CargoPressureControl.Value = Model.PressureValveSettingCargoTank;
            View.AlsPoPressureControl.Value = Model.PressurePoNormalOperationTank;

            View.BallastDensityControl.Value = Model.BallastDensity;

            // 8パターンを取得出来ているか確認して、出来ていない場合はロードケースを8パターンに拡張する。
            if (Model.LoadingPattern.Count < (int)OperationTypeEnum.ApproSeaStateHCheckPCompPartHTankFull + 1)
            {
                // A model with fewer patterns than that enum member's index plus one has its whole
                // pattern list replaced by the defaults, discarding what it held. This ensures
                // that the indexed reads that follow find a pattern for every control.
                Model.LoadingPattern = DefaultModel.LoadingPattern;
            }

            // 喫水
            int patternCount = 0;

            foreach (LoadCombinationForTank pattern in Model.LoadingPattern)
            {
                // Same positional pairing as in UpdateModel: one draught control per pattern, in
                // list order.
                View.DraughtControl[patternCount].Value = pattern.Draught;
                ++patternCount;
            }

            // メタセンタ高さ
            View.MetacentricHeightControl[(int)OperationTypeEnum.Full].Value = Model.GetLoadingPattern((int)OperationTypeEnum.Full + 1).MetacentricHeight;
            // These use the same enum-plus-one mapping as UpdateModel, so the same four patterns
            // round-trip their values.
            View.MetacentricHeightControl[(int)OperationTypeEnum.VoyageFullPartPVTFull].Value = Model.GetLoadingPattern((int)OperationTypeEnum.VoyageFullPartPVTFull + 1).MetacentricHeight;
            View.MetacentricHeightControl[(int)OperationTypeEnum.HullCheckPCompPartHTankFullCargo].Value = Model.GetLoadingPattern((int)OperationTypeEnum.HullCheckPCompPartHTankFullCargo + 1).MetacentricHeight;
            View.MetacentricHeightControl[(int)OperationTypeEnum.HullCheckPCompPartHTankFullSea].Value = Model.GetLoadingPattern((int)OperationTypeEnum.HullCheckPCompPartHTankFullSea + 1).MetacentricHeight;

            // 横揺
            View.RollRadiusOfGyrationControl[(int)OperationTypeEnum.Full].Value = Model.GetLoadingPattern((int)OperationTypeEnum.Full + 1).RollRadiusOfGyration;
            View.RollRadiusOfGyrationControl[(int)OperationTypeEnum.VoyageFullPartPVTFull].Value = Model.GetLoadingPattern((int)OperationTypeEnum.VoyageFullPartPVTFull + 1).RollRadiusOfGyration;
            View.RollRadiusOfGyrationControl[(int)OperationTypeEnum.HullCheckPCompPartHTankFullCargo].Value = Model.GetLoadingPattern((int)OperationTypeEnum.HullCheckPCompPartHTankFullCargo + 1).RollRadiusOfGyration;
            View.RollRadiusOfGyrationControl[(int)OperationTypeEnum.HullCheckPCompPartHTankFullSea].Value = Model.GetLoadingPattern((int)OperationTypeEnum.HullCheckPCompPartHTankFullSea + 1).RollRadiusOfGyration;

            // タンク内機器該当隔壁
            View.TargetPositionsControl.Value = Model.TargetPositions;

            // ロードケース
            for (int i = 1; i <= Model.GetLoadingPatternCount(); ++i)
            {
                // Unlike UpdateModel, this assigns the model's list directly without copying.
                View.LoadCaseControl[i - 1].Combinations = Model.GetLoadingPattern(i).DesignLoads;
            }
        }

        /// <summary>
        /// 諸条件の既定Modelオブジェクトを取得する。
        /// </summary>
        /// <returns>
        /// 諸条件の既定Modelオブジェクト
        /// </returns>
        protected override LoadCombinationForForwardMembraneTankModel GetDefaultModel()
        {
            // The default model is built from the presenter's current ship dimensions, so its
            // derived draughts follow them. The two tank pressures start at 25.0 and 10.0.
            return new LoadCombinationForForwardMembraneTankModel(
                RuleLength,
                MouldedDepth,
                MouldedBreadth,
                ScantlingDraught,
                MinimumBallastDraught)
            {
                PressureValveSettingCargoTank = 25.0,
                PressurePoNormalOperationTank = 10.0
            };
        }
        #endregion Protected Method
    }
}
