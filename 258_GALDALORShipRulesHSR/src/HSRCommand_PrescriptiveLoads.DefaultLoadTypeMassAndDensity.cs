/*
 * Works out default load settings for one compartment in one loading condition. It picks the load
 * type together with a "standard" flag, and it computes the default bulk cargo mass, the density,
 * the pressure valve setting and the liquid filling height. Each private method first reads the
 * condition's loading type (and usually its density type) and the compartment's CSR type, then
 * chooses a result by matching on those values and on the ConditionTypeEnum passed in. The public
 * overloads turn a comp load attribute ID into its compartment and loading condition and then call
 * the private version. Masses are rounded to whole units and densities to three decimals.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.HSR;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;

namespace GALDALOR.ShipRules.HSR
{
   public partial class HSRCommand_PrescriptiveLoads : CommonCommand_PrescriptiveLoads
   {
      /// <summary>
      /// Chooses the fatigue load type by matching first on the condition's loading type and then
      /// on the compartment's CSR type. The returned value is 0 (standard false) when either
      /// argument is null or the pairing has no case below. condDensityType is read but no case
      /// here uses it.
      /// </summary>
      private CompLoadTypeEnum GetDefaultCompartmentLoadTypeBulkFatigue(CLoadCondition loadingCondition, CCompartment compartment, ref bool standard)
      {
         CompLoadTypeEnum loadType = 0;
         // Reset before the null checks so that every early return also reports false through the
         // ref parameter.
         standard = false;

         if (loadingCondition == null)
            return loadType;

         if (compartment == null)
            return loadType;

         HSRDensityTypeEnum condDensityType = GetCSISLoadConditionDensityType(loadingCondition);
         LoadingTypeEnum condLoadType = GetCSISLoadConditionCondition(loadingCondition);
         CSRCompartmentTypeEnum compType = GetCSISCompartmentCSRType(compartment);

         // Hold number that is looked up in the two hold lists below; only the cargo hold cases
         // read it.
         int compNumber = GetCSISCompartmentHoldNo(compartment);
         List<int> emptyHoldsInSeaList = new List<int>();
         List<int> ballastHoldsForSeagoingList = new List<int>();

         // Both lists are filled only for cargo holds, and they stay empty for every other type.
         // Only cargo hold cases call Contains, so the empty lists are never queried.
         if (compType == CSRCompartmentTypeEnum.CargoHold)
         {
            // The helpers add to the lists passed in rather than returning new ones, so each call
            // starts from the fresh lists created above.
            GetEmptyHoldsForAlternateCondition(loadingCondition, emptyHoldsInSeaList);
            GetHoldsAssignedAsBallastHoldsSeagoing(ballastHoldsForSeagoingList);
         }

         switch (condLoadType)
         {
             // Under maximum cargo density every listed compartment type is standard. A cargo hold
             // always gets CargoMhd whether or not it appears in the empty-hold list.
             case LoadingTypeEnum.MaximumCargoDensity:
                 switch (compType)
                 {
                     case CSRCompartmentTypeEnum.CargoHold:
                         loadType = CompLoadTypeEnum.CargoMhd;
                         standard = true;
                         break;
                     case CSRCompartmentTypeEnum.DoubleBottom:
                         loadType = CompLoadTypeEnum.FuelOil;
                         standard = true;
                         break;
                     case CSRCompartmentTypeEnum.LubricationOilTank:
                         loadType = CompLoadTypeEnum.LubeOil;
                         standard = true;
                         break;
                     case CSRCompartmentTypeEnum.CargoOilTank:
                         loadType = CompLoadTypeEnum.FuelOil;
                         standard = true;
                         break;
                     case CSRCompartmentTypeEnum.Deep:
                         loadType = CompLoadTypeEnum.FreshWater;
                         standard = true;
                         break;
                 }
                 break;
             case LoadingTypeEnum.MaximumMassCargo:
                 switch (compType)
                 {
                     case CSRCompartmentTypeEnum.CargoHold:
                         loadType = CompLoadTypeEnum.CargoMh;
                         // A hold that is empty in the alternate condition still gets CargoMh, but
                         // it is not standard. For example, if holds 2 and 4 are listed as empty,
                         // hold 4 returns CargoMh with standard false and hold 3 returns CargoMh
                         // with standard true.
                         if (!emptyHoldsInSeaList.Contains(compNumber))
                             standard = true;
                         break;
                     case CSRCompartmentTypeEnum.DoubleBottom:
                         loadType = CompLoadTypeEnum.FuelOil;
                         standard = true;
                         break;
                     case CSRCompartmentTypeEnum.LubricationOilTank:
                         loadType = CompLoadTypeEnum.LubeOil;
                         standard = true;
                         break;
                     case CSRCompartmentTypeEnum.CargoOilTank:
                         loadType = CompLoadTypeEnum.FuelOil;
                         standard = true;
                         break;
                     case CSRCompartmentTypeEnum.Deep:
                         loadType = CompLoadTypeEnum.FreshWater;
                         standard = true;
                         break;
                 }
                 break;
             // Ballast tanks and cargo holds both get WB here, but only the ballast tanks are
             // standard.
             case LoadingTypeEnum.BW_Exchange:
                 switch (compType)
                 {
                     case CSRCompartmentTypeEnum.BallastWaterTank:
                         loadType = CompLoadTypeEnum.WB;
                         standard = true;
                         break;
                     case CSRCompartmentTypeEnum.CargoHold:
                         loadType = CompLoadTypeEnum.WB;
                         standard = false;
                         break;
                     case CSRCompartmentTypeEnum.DoubleBottom:
                         loadType = CompLoadTypeEnum.FuelOil;
                         standard = true;
                         break;
                     case CSRCompartmentTypeEnum.LubricationOilTank:
                         loadType = CompLoadTypeEnum.LubeOil;
                         standard = true;
                         break;
                     case CSRCompartmentTypeEnum.CargoOilTank:
                         loadType = CompLoadTypeEnum.FuelOil;
                         standard = true;
                         break;
                     case CSRCompartmentTypeEnum.Deep:
                         loadType = CompLoadTypeEnum.FreshWater;
                         standard = true;
                         break;
                 }
                 break;
             case LoadingTypeEnum.BallastVoyage:
                 switch (compType)
                 {
                     case CSRCompartmentTypeEnum.BallastWaterTank:
                         loadType = CompLoadTypeEnum.WB;
                         standard = true;
                         break;
                     case CSRCompartmentTypeEnum.CargoHold:
                         loadType = CompLoadTypeEnum.WB;
                         // During a ballast voyage a cargo hold is standard only when it is among
                         // the holds assigned as seagoing ballast holds; all other holds get WB
                         // with standard false.
                         if (ballastHoldsForSeagoingList.Contains(compNumber))
                             standard = true;
                         break;
                     case CSRCompartmentTypeEnum.DoubleBottom:
                         loadType = CompLoadTypeEnum.FuelOil;
                         standard = true;
                         break;
                     case CSRCompartmentTypeEnum.LubricationOilTank:
                         loadType = CompLoadTypeEnum.LubeOil;
                         standard = true;
                         break;
                     case CSRCompartmentTypeEnum.CargoOilTank:
                         loadType = CompLoadTypeEnum.FuelOil;
                         standard = true;
                         break;
                     case CSRCompartmentTypeEnum.Deep:
                         loadType = CompLoadTypeEnum.FreshWater;
                         standard = true;
                         break;
                 }
                 break;
             case LoadingTypeEnum.Harbour:
                 // Harbour sets a load type only for cargo holds on a ship whose rules mark it as
                 // a CSR combination carrier. Every other harbour compartment keeps 0 and false.
                 if ((ShipHM.ApplicableRules.IsCSRCombinationCarrier) && (compType == CSRCompartmentTypeEnum.CargoHold))
                 {
                     loadType = CompLoadTypeEnum.Oil;
                     standard = true;
                 }
                 break;
             // Loading types with no case leave the initial 0 and false.
             default:
                 break;
         }

         return loadType;
      }

      /// <summary>
      /// Chooses the load type for flooding checks. It first branches on the condition's
      /// application and then, for the non-general case, on loading type and density type. The null
      /// handling and the ref flag work the same way as in the fatigue variant.
      /// </summary>
      private CompLoadTypeEnum GetDefaultCompartmentLoadTypeBulkFlooding(CLoadCondition loadingCondition, CCompartment compartment, ref bool standard)
      {
         CompLoadTypeEnum loadType = 0;
         standard = false;

         if (loadingCondition == null)
            return loadType;

         if (compartment == null)
            return loadType;

         HSRLoadApplicationEnum loadConditionApplication = GetCSISLoadConditionApplication(loadingCondition);
         HSRDensityTypeEnum condDensityType = GetCSISLoadConditionDensityType(loadingCondition);
         LoadingTypeEnum condLoadType = GetCSISLoadConditionCondition(loadingCondition);
         CSRCompartmentTypeEnum compType = GetCSISCompartmentCSRType(compartment);
         int compNumber = GetCSISCompartmentHoldNo(compartment); 
         List<int> emptyHoldsInSeaList = new List<int>();
         List<int> ballastHoldsForSeagoingList = new List<int>();
         // Hold lists are built only for cargo holds, as in the fatigue method. Here only the
         // empty-hold list is read later.
         if (compType == CSRCompartmentTypeEnum.CargoHold)
         {
            GetEmptyHoldsForAlternateCondition(loadingCondition, emptyHoldsInSeaList);
            GetHoldsAssignedAsBallastHoldsSeagoing(ballastHoldsForSeagoingList);
         }

         // In the general bulk cargo case every compartment is Flooded, whatever the loading type.
         // The switch below only decides which compartment types count as standard.
         if (loadConditionApplication == HSRLoadApplicationEnum.BulkCargoGeneralCase) // general case
         {
            loadType = CompLoadTypeEnum.Flooded;
            switch (compType)
            {
                case CSRCompartmentTypeEnum.VoidSpace:
                case CSRCompartmentTypeEnum.CargoHold:
                case CSRCompartmentTypeEnum.Cofferdam:
                case CSRCompartmentTypeEnum.PipeTunnel:
                case CSRCompartmentTypeEnum.Interbarrier:
                case CSRCompartmentTypeEnum.DrySpace:
                    standard = true;
                    break;
                default:
                    standard = false;
                    break;
            }
         }
         else
         {
            // Outside the general case, only cargo holds under maximum cargo density or maximum
            // mass cargo get a load type; all else stays 0 and false.
            switch (condLoadType)
            {
                case LoadingTypeEnum.MaximumCargoDensity:
                    if (compType == CSRCompartmentTypeEnum.CargoHold)
                    {
                        // With a user density the hold gets CargoMh and is standard only when
                        // ClassNotationBulkCarrier equals 12 or 13. Any other density type gives
                        // CargoMhd and is always standard.
                        if (condDensityType == HSRDensityTypeEnum.User)
                        {
                            loadType = CompLoadTypeEnum.CargoMh;
                            standard = (ClassNotationBulkCarrier == 13 || ClassNotationBulkCarrier == 12);
                        }
                        else
                        {
                            loadType = CompLoadTypeEnum.CargoMhd;
                            standard = true;
                        }
                    }
                    break;
                case LoadingTypeEnum.MaximumMassCargo:
                    if (compType == CSRCompartmentTypeEnum.CargoHold)
                    {
                        // The density type chooses between CargoMh and CargoMhd. The standard
                        // check after this chain depends only on the empty-hold list.
                        if (condDensityType == HSRDensityTypeEnum.User)
                        {
                            loadType = CompLoadTypeEnum.CargoMh;
                        }
                        else if (condDensityType == HSRDensityTypeEnum.Full)
                        {
                            loadType = CompLoadTypeEnum.CargoMhd;
                        }
                        else if (condDensityType == HSRDensityTypeEnum.Maximum)
                        {
                            // For maximum density the choice follows the ratio of the Mhd value to
                            // the full volume. For example, 15000 / 10000 = 1.5 is below 1.78 and
                            // gives CargoMh, while 20000 / 10000 = 2.0 gives CargoMhd. A volume of
                            // zero or less skips the division and gives CargoMhd.
                            var Mft = GetCSISCompartmentMhd(compartment);
                            var VolFull = GetCSISCompartmentVolume(compartment);

                            if (VolFull > 0 && ((Mft / VolFull) < 1.78))
                            {
                                loadType = CompLoadTypeEnum.CargoMh;
                            }
                            else
                            {
                                loadType = CompLoadTypeEnum.CargoMhd;
                            }
                        }

                        // Holds listed as empty in the alternate condition keep their load type
                        // but are not standard.
                        if (!emptyHoldsInSeaList.Contains(compNumber))
                            standard = true;
                    }
                    break;
                default:
                    break;
            }
         }

         return loadType;
      }

      /// <summary>
      /// Chooses the tank load type from the ConditionTypeEnum given by the caller instead of the
      /// condition's application. Inside that it matches on loading type and then on CSR
      /// compartment type. Nulls and unmatched combinations return 0 with standard false.
      /// </summary>
      private CompLoadTypeEnum GetDefaultCompartmentLoadTypeTank(CLoadCondition loadingCondition, CCompartment compartment, ConditionTypeEnum conditionType, ref bool standard)
      {
         CompLoadTypeEnum loadType = 0;
         standard = false;

         if (loadingCondition == null)
            return loadType;

         if (compartment == null)
            return loadType;

         LoadingTypeEnum condLoadType = GetCSISLoadConditionCondition(loadingCondition);
         CSRCompartmentTypeEnum compType = GetCSISCompartmentCSRType(compartment);

         switch (conditionType)
         {
             case ConditionTypeEnum.Homogeneous:
                 switch (condLoadType)
                 {
                     case LoadingTypeEnum.BW_Exchange:
                         switch (compType)
                         {
                             // Cargo oil tanks and cargo holds have an empty case here, so under
                             // ballast water exchange they return 0 with standard false.
                             case CSRCompartmentTypeEnum.CargoOilTank:
                             case CSRCompartmentTypeEnum.CargoHold:
                                 break;
                             case CSRCompartmentTypeEnum.DoubleBottom:
                                 loadType = CompLoadTypeEnum.FuelOil;
                                 standard = true;
                                 break;
                             case CSRCompartmentTypeEnum.LubricationOilTank:
                                 loadType = CompLoadTypeEnum.LubeOil;
                                 standard = true;
                                 break;
                             case CSRCompartmentTypeEnum.Deep:
                                 loadType = CompLoadTypeEnum.FreshWater;
                                 standard = true;
                                 break;
                             case CSRCompartmentTypeEnum.BallastWaterTank:
                                 loadType = CompLoadTypeEnum.WB;
                                 standard = true;
                                 break;
                         }
                         break;
                     // Harbour and tank test are treated the same: only cargo oil tanks get Oil,
                     // and every other tank stays 0 and false.
                     case LoadingTypeEnum.Harbour:
                     case LoadingTypeEnum.TankTest:
                         if (compType == CSRCompartmentTypeEnum.CargoOilTank)
                         {
                             loadType = CompLoadTypeEnum.Oil;
                             standard = true;
                         }
                         break;
                     default:
                         break;
                 }
                 break;
             // Under heavy ballast, ballast water exchange gives WB only to ballast water tanks.
             case ConditionTypeEnum.Heavy_Ballast:
                 switch (condLoadType)
                 {
                     case LoadingTypeEnum.BW_Exchange:
                         if (compType == CSRCompartmentTypeEnum.BallastWaterTank)
                         {
                             loadType = CompLoadTypeEnum.WB;
                             standard = true;
                         }
                         break;
                     case LoadingTypeEnum.Harbour:
                     case LoadingTypeEnum.TankTest:
                         if (compType == CSRCompartmentTypeEnum.CargoOilTank)
                         {
                             loadType = CompLoadTypeEnum.Oil;
                             standard = true;
                         }
                         break;
                     default:
                         break;
                 }
                 break;
             // Light ballast sets Flooded on every compartment and ignores the loading type.
             // Unlike the general flooding case, cargo holds are not among the standard types
             // here.
             case ConditionTypeEnum.Light_Ballast:
                 loadType = CompLoadTypeEnum.Flooded;
                 if ((compType == CSRCompartmentTypeEnum.VoidSpace) ||
                     (compType == CSRCompartmentTypeEnum.Cofferdam) ||
                     (compType == CSRCompartmentTypeEnum.PipeTunnel) ||
                     (compType == CSRCompartmentTypeEnum.Interbarrier) ||
                     (compType == CSRCompartmentTypeEnum.DrySpace))
                     standard = true;
                 else
                     standard = false;
                 break;
             // Condition types with no case return 0 and false.
             default:
                 break;
         }
         return loadType;
      }

      /// <summary>
      /// Computes the default bulk cargo mass from the compartment's stored mass values. Which
      /// value is used depends on the condition type, the loading type and, in one case, the
      /// density type. Null inputs and unmatched cases give 0.
      /// </summary>
      private double GetDefaultBulkCargoMass(CCompartment comp, CLoadCondition lc, ConditionTypeEnum conditionType)
      {
         if (comp == null)
            return 0.0;

         if (lc == null)
            return 0.0;

         double mass = 0.0;

         LoadingTypeEnum condLoadType = GetCSISLoadConditionCondition(lc);
         HSRDensityTypeEnum condDensityType = GetCSISLoadConditionDensityType(lc);

         // Heavy and light ballast use the same mapping: maximum cargo density takes the Mh value,
         // maximum mass cargo takes the Mhd value, and other loading types give 0.
         if (conditionType == ConditionTypeEnum.Heavy_Ballast)
         {
            switch (condLoadType)
            {
                case LoadingTypeEnum.MaximumCargoDensity:
                    mass = GetCSISCompartmentMh(comp);
                    break;
                case LoadingTypeEnum.MaximumMassCargo:
                    mass = GetCSISCompartmentMhd(comp);
                    break;
                default:
                    break;
            }
         }
         else if (conditionType == ConditionTypeEnum.Light_Ballast)
         {
            switch (condLoadType)
            {
                case LoadingTypeEnum.MaximumCargoDensity:
                    mass = GetCSISCompartmentMh(comp);
                    break;
                case LoadingTypeEnum.MaximumMassCargo:
                    mass = GetCSISCompartmentMhd(comp);
                    break;
                default:
                    break;
            }
         }
         else
         {
            // Any other condition type reaches this branch. Under maximum cargo density the Full
            // density type uses the Mfull value, User uses the Mh value, and other density types
            // give 0.
            switch (condLoadType)
            {
                case LoadingTypeEnum.MaximumCargoDensity:
                    switch (condDensityType)
                    {
                        case HSRDensityTypeEnum.Full:
                            mass = GetCSISCompartmentMfull(comp);
                            break;
                        case HSRDensityTypeEnum.User:
                            mass = GetCSISCompartmentMh(comp);
                            break;
                        default:
                            break;
                    }

                    break;
                case LoadingTypeEnum.MaximumMassCargo:
                    // Maximum mass cargo adds a tenth of Mh to Mhd whatever the density type. For
                    // example, Mhd 20000 and Mh 18000 give 20000 + 1800 = 21800.
                    mass = GetCSISCompartmentMhd(comp) + 0.1 * GetCSISCompartmentMh(comp);

                    break;
                default:
                    break;
            }
         }

         // Rounds to a whole value with halves going away from zero, so 21800.5 becomes 21801.
         return Math.Round(mass, 0, MidpointRounding.AwayFromZero);
      }

      /// <summary>
      /// Follows the chain attribute, comp load, compartment, loading condition. If any link is
      /// null it returns false and leaves mass as the caller passed it. Otherwise it returns true,
      /// even when the computed mass is 0.
      /// </summary>
      public bool GetDefaultBulkCargoMass(string compLoadAttrId, ConditionTypeEnum conditionType, ref double mass)
      {
         CCompLoadAttr cla = GetCompLoadAttrFromID(compLoadAttrId);
         if (cla == null)
            return false;

         CCompLoad cl = cla.CCompLoad;
         if (cl == null)
            return false;

         CCompartment cc = GetCSISCompartmentLoadCompartment(cl);
         if (cc == null)
            return false;

         CLoadCondition lc = cl.CLoadCondition;
         if (lc == null)
            return false;

         // The only place the ref argument is written; the loading condition's own type decides
         // which branch runs.
         mass = GetDefaultBulkCargoMass(cc, lc, conditionType);

         return true;
      }

      /// <summary>
      /// Chooses between the bulk and the liquid density rule based on the load type passed in. A
      /// null compartment gives 0 before any dispatch.
      /// </summary>
      private double GetDefaultDensity(CCompartment comp, CLoadCondition lc, CompLoadTypeEnum loadType, ConditionTypeEnum conditionType)
      {
         if (comp == null)
            return 0.0;

         double density = 0.0;

         // CargoMhd, CargoMh and Flooded all use the bulk rule, so a flooded compartment gets a
         // cargo-based density. Every other load type, including 0, gets a liquid density.
         switch (loadType)
         {
             case CompLoadTypeEnum.CargoMhd:
             case CompLoadTypeEnum.CargoMh:
             case CompLoadTypeEnum.Flooded:
                 density = GetDefaultBulkCargoDensity(comp, lc, conditionType);
                 break;
             default:
                 density = GetDefaultLiquidDensity(loadType, conditionType);
                 break;
         }

         // The bulk result is already rounded to three places, so this rounding only changes
         // liquid densities. Those are fixed values with at most three decimals, so they pass
         // through unchanged.
         return Math.Round(density, 3, MidpointRounding.AwayFromZero);
      }

      /// <summary>
      /// Works like the mass overload, but it reads the load type already stored on the comp load
      /// rather than recomputing a default one.
      /// </summary>
      public bool GetDefaultDensity(string compLoadAttrId, ConditionTypeEnum conditionType, ref double density)
      {
         CCompLoadAttr cla = GetCompLoadAttrFromID(compLoadAttrId);
         if (cla == null)
            return false;

         CCompLoad cl = cla.CCompLoad;
         if (cl == null)
            return false;

         CCompartment cc = GetCSISCompartmentLoadCompartment(cl);
         if (cc == null)
            return false;

         CLoadCondition lc = cl.CLoadCondition;
         if (lc == null)
            return false;

         CompLoadTypeEnum loadType = GetCSISCompartmentLoadType(cl);

         density = GetDefaultDensity(cc, lc, loadType, conditionType);

         return true;
      }

      /// <summary>
      /// Computes the default bulk density from stored masses and volumes. The result depends on
      /// condition type, loading type and density type, and a volume of zero or less leaves 0 in
      /// every volume-based branch.
      /// </summary>
      private double GetDefaultBulkCargoDensity(CCompartment comp, CLoadCondition lc, ConditionTypeEnum conditionType)
      {
         if (comp == null)
            return 0.0;

         if (lc == null)
            return 0.0;

         double density = 0.0;

         LoadingTypeEnum condLoadType = GetCSISLoadConditionCondition(lc);
         HSRDensityTypeEnum condDensityType = GetCSISLoadConditionDensityType(lc);

         // All five values are read up front even though each branch uses at most two of them; vh
         // is not used by any branch.
         double mh = GetCSISCompartmentMh(comp);
         double mhd = GetCSISCompartmentMhd(comp);

         double mfull = GetCSISCompartmentMfull(comp);
         double vh = GetCSISCompartmentVh(comp);
         double vol = GetCSISCompartmentVolume(comp);

         // Under heavy ballast, maximum cargo density divides Mh by volume. Maximum mass cargo
         // uses GetMaxBulkCargoDensity with the argument 3.0 and does not look at the density
         // type.
         if (conditionType == ConditionTypeEnum.Heavy_Ballast)
         {
            switch (condLoadType)
            {
                case LoadingTypeEnum.MaximumCargoDensity:
                    if (vol > 0)
                        density = mh / vol;
                    break;
                case LoadingTypeEnum.MaximumMassCargo:
                    density = GetMaxBulkCargoDensity(3.0);
                    break;
                default:
                    break;
            }
         }
         else if (conditionType == ConditionTypeEnum.Light_Ballast)
         {
            switch (condLoadType)
            {
                case LoadingTypeEnum.MaximumCargoDensity:
                    // Under light ballast, a user density type defers to
                    // GetMaxBulkCargoDensity(3.0). Every other density type divides Mh by the
                    // volume.
                    switch (condDensityType)
                    {
                        case HSRDensityTypeEnum.User:
                            density = GetMaxBulkCargoDensity(3.0);
                            break;
                        default:
                            if (vol > 0)
                                density = mh / vol;
                            break;
                    }
                    break;
                case LoadingTypeEnum.MaximumMassCargo:
                    switch (condDensityType)
                    {
                        // Full divides Mhd by volume, User defers to GetMaxBulkCargoDensity(3.0),
                        // Maximum returns the fixed 1.78 used as the threshold in the flooding
                        // method, and any other density type gives 0.
                        case HSRDensityTypeEnum.Full:
                            if (vol > 0)
                                density = mhd / vol;
                            break;
                        case HSRDensityTypeEnum.User:
                            density = GetMaxBulkCargoDensity(3.0);
                            break;
                        case HSRDensityTypeEnum.Maximum:
                            density = 1.78;
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
         }
         else
         {
            switch (condLoadType)
            {
                case LoadingTypeEnum.MaximumCargoDensity:
                    // For other condition types, maximum cargo density with a user density defers
                    // to GetMaxBulkCargoDensity(3.0). All other density types use the Mfull-based
                    // value with a lower limit.
                    if (condDensityType == HSRDensityTypeEnum.User)
                    {
                        density = GetMaxBulkCargoDensity(3.0);
                    }
                    else
                    {
                        // The result is never below 1.0. For example, Mfull 8000 over volume 10000
                        // gives 0.8, which is raised to 1.0. With a volume of zero or less the
                        // division is skipped, and the next line still raises 0 to 1.0.
                        if (vol > 0)
                            density = Math.Max((mfull / vol), 1.0);
                        density = Math.Max(density, 1.0);
                    }
                    break;
                case LoadingTypeEnum.MaximumMassCargo:
                    switch (condDensityType)
                    {
                        case HSRDensityTypeEnum.Full:
                            // The same numerator as the default mass for maximum mass cargo,
                            // divided by volume. For example, (20000 + 0.1 × 18000) / 10000 =
                            // 2.18.
                            if (vol > 0)
                                density = (mhd + 0.1 * mh) / vol;
                            break;
                        case HSRDensityTypeEnum.User:
                            density = GetMaxBulkCargoDensity(3.0);
                            break;
                        // Maximum and other density types give 0 for maximum mass cargo outside
                        // the ballast cases.
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
         }

         // Rounds to three decimals with halves away from zero, so 2.1805 becomes 2.181.
         return Math.Round(density, 3, MidpointRounding.AwayFromZero);
      }

      /// <summary>
      /// Returns 1.025 for every liquid load type except Oil under heavy ballast, which gets 0.9.
      /// The density type and compartment play no part.
      /// </summary>
      private double GetDefaultLiquidDensity( CompLoadTypeEnum loadType, ConditionTypeEnum conditionType)
      {
         double density = 1.025; // default
         if ((conditionType == ConditionTypeEnum.Heavy_Ballast)  && (loadType == CompLoadTypeEnum.Oil ))
            density = 0.9;

         return density;
      }

      /// <summary>
      /// Returns 0 for a null compartment and for heavy ballast. Otherwise cargo oil tanks get 25.0
      /// and all other types get 0.
      /// </summary>
      private double GetDefaultPressureValveSetting(CCompartment comp, ConditionTypeEnum conditionType, bool isCombinationCarrier = false)
      {
         if (comp == null)
            return 0.0;

         if (conditionType == ConditionTypeEnum.Heavy_Ballast)
            return 0.0;

         double pressure = 0.0;
         CSRCompartmentTypeEnum compType = GetCSISCompartmentCSRType(comp); 
         // When the caller marks the ship as a combination carrier, a cargo hold is treated as a
         // cargo oil tank and so also gets 25.0. The default false leaves cargo holds at 0.
         if (isCombinationCarrier && compType == CSRCompartmentTypeEnum.CargoHold)
         {
            compType = CSRCompartmentTypeEnum.CargoOilTank;
         }

         if (compType == CSRCompartmentTypeEnum.CargoOilTank)
         {
            pressure = 25.0;
         }

         return pressure;
      }

      /// <summary>
      /// Starts from the compartment's default filling height and changes it only under heavy
      /// ballast.
      /// </summary>
      private double GetDefaultLiquidFillingHeight(CCompartment comp, ConditionTypeEnum conditionType)
      {
         if (comp == null)
            return 0.0;

         double fillingHeight = GetCSISCompartmentDefaultFillingHeight(comp);

         if (conditionType == ConditionTypeEnum.Heavy_Ballast)
         {
            // Under heavy ballast with a RuleEdition below the constant checked here, double
            // bottom, deep and lube oil tanks use the filling-height overload with the argument
            // 0.5. Newer editions and all other compartment types keep the default height.
            if (ShipHM.ApplicableRules.RuleEdition < 202101)
            {
               CSRCompartmentTypeEnum compType = GetCSISCompartmentCSRType(comp);

               if ((compType == CSRCompartmentTypeEnum.DoubleBottom) || (compType == CSRCompartmentTypeEnum.Deep) || (compType == CSRCompartmentTypeEnum.LubricationOilTank))
               {
                  fillingHeight = GetCSISCompartmentDefaultFillingHeight(comp, 0.5);
               }
            }
         }

         return fillingHeight;
      }
   }
}
