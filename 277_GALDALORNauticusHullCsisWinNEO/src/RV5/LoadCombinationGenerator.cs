/*
 * Turns one ore-hold load combination into CSIS loads inside a given load condition. Generate
 * walks each position in the hold data and looks up the load type that the combination's pattern
 * assigns to it. It passes each compartment at that position to CreateCsisCompartmentLoad, which
 * picks a cargo or liquid load call from the pair of compartment type and load type. After that,
 * and only when the combination says they apply, the model's hatch cover reaction forces are added
 * to the same condition. All work goes through the loadCommand object, and the class keeps no
 * state of its own.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;
using GALDALOR.ShipRules.GALRETO;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5;

public class LoadCombinationGenerator
{
    public static void Generate(GALRETOFEMCommands_LoadConditions loadCommand, CLoadCondition csisLoadCondition,
        LoadCombinationForOreHoldModel model, OreHoldData holdData, LoadCombinationForOre loadCombination)
    {
        foreach (var position in holdData.Compartments.Positions)
        {
            // Positions missing from the pattern are skipped, so their compartments get no load in
            // this condition.
            if (loadCombination.Pattern.Positions.ContainsKey(position.Key))
            {
                var compartmentLoad = loadCombination.Pattern.Positions[position.Key];
                // Every compartment grouped under the position gets the same load type from the
                // pattern.
                foreach (var compartment in position.Value)
                {
                    CreateCsisCompartmentLoad(loadCommand, model, csisLoadCondition, compartmentLoad, compartment);
                }
            }
        }

        // Runs after all compartment loads are created, and is skipped entirely when the
        // combination flags the forces as not applicable.
        if (loadCombination.AreHatchCoverReactionForcesApplicable)
        {
            CreateCsisHatchCoverReactionForces(loadCommand, csisLoadCondition, model);
        }
    }

    /// <summary>
    /// Dispatches on compartment type first and load type second. Any pairing not listed here, such
    /// as WB in a fore peak or Ore in a double bottom, creates nothing and raises no error.
    /// </summary>
    private static void CreateCsisCompartmentLoad(GALRETOFEMCommands_LoadConditions loadCommand,
        LoadCombinationForOreHoldModel model, CLoadCondition csisLoadCondition,
        CompLoadTypeEnum compartmentLoad, DNVRV5CompartmentData compartment)
    {
        switch (compartment.Type)
        {
            case CSRCompartmentTypeEnum.CargoHold:
                switch (compartmentLoad)
                {
                    case CompLoadTypeEnum.Ore:
                    case CompLoadTypeEnum.FilledBulkHold:
                        // Ore and filled bulk loads pass 0.0 as the last argument, while BCLIQ1
                        // below passes the model's category 1 density through the same call.
                        loadCommand.CreateCSISOreCargoLoad(csisLoadCondition, compartment, compartmentLoad, 0.0);
                        break;
                    case CompLoadTypeEnum.WB:
                        // Liquid loads take their level as MaxZ divided by 1000, so a MaxZ of
                        // 18500 gives a level of 18.5 at the compartment top.
                        loadCommand.CreateCSISLiquidLoad(csisLoadCondition, compartment.CsisComp, compartmentLoad, 1.025,
                            0.0, compartment.MaxZ / 1000);
                        break;
                    case CompLoadTypeEnum.BCLIQ1:
                        loadCommand.CreateCSISOreCargoLoad(csisLoadCondition, compartment, compartmentLoad, model.DensityForBcLiqCat1Loads);
                        break;
                    case CompLoadTypeEnum.BCLIQ2:
                        loadCommand.CreateCSISLiquidLoad(csisLoadCondition, compartment.CsisComp, compartmentLoad, model.DensityForBcLiqCat2Loads,
                            0.0, compartment.MaxZ / 1000);
                        break;
                    case CompLoadTypeEnum.BCLIQ2_R:
                        // BCLIQ2_R first creates the same liquid load as BCLIQ2, then overwrites
                        // its filling height with the default bulk filling height, scaled by
                        // 1/1000 like the level. If creation returns null, the height step is
                        // skipped.
                        var compAndLoad = loadCommand.CreateCSISLiquidLoad(csisLoadCondition, compartment.CsisComp, compartmentLoad, model.DensityForBcLiqCat2Loads,
                            0.0, compartment.MaxZ / 1000);
                        if (compAndLoad != null)
                        {
                            double fillingHeight = loadCommand.DefaultFemBulkCompartmentLoadFillingHeight(compAndLoad);
                            FEMCommands_LoadConditions.SetCSISCompartmentLoadFillingHeight(compAndLoad, fillingHeight / 1000);                            
                        }

                        break;
                }

                break;
            case CSRCompartmentTypeEnum.DoubleBottom:
                switch (compartmentLoad)
                {
                    case CompLoadTypeEnum.WB:
                        loadCommand.CreateCSISLiquidLoad(csisLoadCondition, compartment.CsisComp, compartmentLoad,
                            1.025, 0, compartment.MaxZ / 1000);
                        break;
                    case CompLoadTypeEnum.DOUBLE_BOTTOM_LIQUID:
                        // When the model marks the ballast tank across an empty hold as full, the
                        // level is the tank top (MaxZ). Otherwise it is the tank bottom (MinZ), so
                        // a MinZ of 1500 gives a level of 1.5.
                        double waterlevel = model.IsWaterBallastTankAcrossEmptyHoldFull ? compartment.MaxZ : compartment.MinZ;
                        loadCommand.CreateCSISLiquidLoad(csisLoadCondition, compartment.CsisComp, compartmentLoad, 1.025,
                            0, waterlevel / 1000);
                        break;
                }

                break;
            // Peak tanks are listed so that any load the pattern assigns to them is explicitly
            // ignored.
            case CSRCompartmentTypeEnum.ForepeakTank:
            case CSRCompartmentTypeEnum.AftPeak:
                break;
            case CSRCompartmentTypeEnum.LiquefiedGasTank:
                switch (compartmentLoad)
                {
                    case CompLoadTypeEnum.GasCargo:
                        loadCommand.CreateCSISLiquidLoad(csisLoadCondition, compartment.CsisComp, compartmentLoad, 1.025,
                            0.0, compartment.MaxZ / 1000);
                        break;
                    case CompLoadTypeEnum.LiquidLoadLiquefiedPetroleumGasRPlus25:
                        // The LPG case uses density 0.8 and passes 25.0 in the slot that the other
                        // liquid loads fill with 0.0.
                        loadCommand.CreateCSISLiquidLoad(csisLoadCondition, compartment.CsisComp, compartmentLoad, 0.8,
                            25.0, compartment.MaxZ / 1000);
                        break;
                    case CompLoadTypeEnum.WB:
                        loadCommand.CreateCSISLiquidLoad(csisLoadCondition, compartment.CsisComp, compartmentLoad, 1.025,
                            0.0, compartment.MaxZ / 1000);
                        break;
                }
                break;
            case CSRCompartmentTypeEnum.BallastWaterTank:
            case CSRCompartmentTypeEnum.WingBallast:
                switch (compartmentLoad)
                {
                    case CompLoadTypeEnum.WB:
                        loadCommand.CreateCSISLiquidLoad(csisLoadCondition, compartment.CsisComp, compartmentLoad, 1.025,
                            0.0, compartment.MaxZ / 1000);
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Adds one reaction force for each entry of the model's list, passing its position and force
    /// components unchanged; an empty list adds nothing.
    /// </summary>
    private static void CreateCsisHatchCoverReactionForces(GALRETOFEMCommands_LoadConditions loadCommand,
        CLoadCondition csisLoadCondition, LoadCombinationForOreHoldModel model)
    {
        foreach (var force in model.HatchCoverReactionForces)
        {
            loadCommand.CreateCsisHatchCoverReactionForce(csisLoadCondition,
                force.xPosition, force.yPosition, force.zPosition, force.xForce, force.yForce, force.zForce);
        }
    }
}
