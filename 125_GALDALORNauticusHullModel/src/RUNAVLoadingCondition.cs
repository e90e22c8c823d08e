/*
 * Wraps one load-condition row from the ship's CSIS data set as a RUNAV loading condition. It
 * resolves compartment loads through that row, or through its master condition when one is set. It
 * reads optional row fields with fixed defaults. It looks up still-water bending-moment and
 * shear-force curve values for a load scenario. Every accessor reads the stored row and ship live,
 * so changes to the data set show up at once, and the HeelAngle setter writes straight back into
 * the row.
 */
using System;
using System.Collections.Generic;
using System.Data;

using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.Model
{
/// <summary>
/// Represents loading condition.
/// </summary>
/// 
/// <seealso cref="CSRLoadingCondition"/>
[RuleInterfaceVisible("RUNAVLoadingCondition", "object", false, "The interface to RUNAV loading condition")]
public class RUNAVLoadingCondition : LoadingCondition
{
  /// <summary>
  /// Keeps references to the row and the ship without copying them; compartment lookups and curve
  /// queries reach the CSIS data through the ship.
  /// </summary>
  public RUNAVLoadingCondition(CLoadCondition lc, Ship ship)
    : base()
  {
    this._loadCondition = lc;
    this._ship = ship;
  }

  /// <summary>
  /// load for the given compartment.
  /// </summary>
  /// 
  /// <param name="compData">compData <see cref="RUNAVCompartmentLoad"/></param>
  public RUNAVCompartmentLoad CompartmentLoadFromCompData(CompartmentData compData)
  {
    // A null wrapper or a wrapper with no CSIS compartment gives null instead of a lookup;
    // otherwise the non-mirrored overload does the work.
    if (compData == null || compData.CsisComp == null)
    {
      return null;
    }
    else
    {  
      return CompartmentLoad(compData.CsisComp);
    }
  }

  /// <summary>
  /// load for the given compartment.
  /// </summary>
  /// 
  /// <param name="csisComp">CCompartment <see cref="CCompartment"/></param>
  public RUNAVCompartmentLoad GetCompartmentLoad(CCompartment csisComp, bool tryMirrored = false)
  {
    // Deleted rows are rejected here, before their column values are read.
    if (csisComp == null || csisComp.RowState == System.Data.DataRowState.Deleted)
    {
      return null;
    }
    else
    {  
      return CompartmentLoad(csisComp, tryMirrored);
    }
  }

  /// <summary>
  /// load for the given compartment.
  /// </summary>
  /// 
  /// <param name="compData">compData <see cref="MCompartment3D"/></param>
  public RUNAVCompartmentLoad CompartmentLoad(MCompartment3D compData)
  {
    if (compData == null)
    {
      return null;
    }
    else
    {
      // Maps the 3D compartment to its CSIS row through the ship, then follows the same path as a
      // direct CSIS lookup.
      CCompartment cComp = UtilityMethods.GetCCompartment(_ship.CsisShip, compData);
      return CompartmentLoad(cComp);
    }
  }

  /// <summary>
  /// load for the given compartment.
  /// </summary>
  /// 
  /// <param name="C_OID">OID of the compartment</param>
  public RUNAVCompartmentLoad GetCompartmentLoad(string C_OID)
  {
    CCompartment csisComp = UtilityMethods.GetCsisCompartmentByOID(_ship, C_OID);
    if (csisComp == null || csisComp.RowState == System.Data.DataRowState.Deleted)
    {
      return null;
    }
    else
    {  
      if (_ship == null)
      {
        return null;
      }
      if (_ship.CrossSectionComponent == null)
      {
        return null;
      }
      MCompartment3D comp = UtilityMethods.GetMCompartment3DFromCSISComp(csisComp, _ship.CrossSectionComponent);
      // When the first 3D cell is a mirror object and a mirror compartment exists, the load is
      // read from the mirror compartment's CSIS row instead.
      if (comp != null && comp.Cells3D.Count > 0 && comp.Cells3D[0].IsMirrorObject && comp.MirrorCompartment != null)
      {
        csisComp = UtilityMethods.GetCCompartment(_ship.CsisShip, comp.MirrorCompartment);
      }
      return CompartmentLoad(csisComp);
    }
  }

  /// <summary>
  /// load for the given compartment.
  /// </summary>
  /// 
  /// <param name="csisComp">CCompartment <see cref="CCompartment"/></param>
  internal RUNAVCompartmentLoad CompartmentLoad(CCompartment csisComp, bool tryMirrored = false)
  {
    if (csisComp == null || csisComp.RowState == System.Data.DataRowState.Deleted)
    {
      return null;
    }

    if (_loadCondition == null)
    {
      return null;
    }
    // A condition with a non-empty master OID holds no compartment loads of its own in this
    // lookup. The loads are taken from the master row, found by OID in the same
    // CLoadConditionTable.
    CLoadCondition mlc = _loadCondition;
    if (!mlc.IsmMasterC_OIDNull() && mlc.mMasterC_OID != "")
    {
      mlc = LoadConditionDSF.GetLoadConditionByOID(_ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable, mlc.mMasterC_OID);
    }

    // Only the first matching compartment load is used. An empty result gives null, so callers
    // must handle a compartment with no load in this condition.
    CCompLoad[] cLl = UtilityMethods.GetCompartmentLoads(mlc, csisComp, tryMirrored);
    if (cLl.Length > 0)
    {
      return new RUNAVCompartmentLoad(cLl[0]) { Ship = _ship };
    }
    return null;
  } // internal RUNAVCompartmentLoad CompartmentLoad(CCompartment csisComp)

  /// <summary>
  /// Lets code written against the base LoadingCondition reach the RUNAV-specific lookup above.
  /// </summary>
  internal override CompartmentLoad CompartmentBaseLoad(CCompartment csisComp, bool tryMirrored = false)
  {
    return this.CompartmentLoad(csisComp, tryMirrored);
  }

  /// Is the load condition a dynamic load case?
  /// 
  public bool IsRUNAVDynamicCondition(RUNAVLoadCaseEnum loadCase)
  {
    // Every load case other than Static counts as dynamic; the answer depends only on the
    // argument, not on this condition.
    return loadCase != RUNAVLoadCaseEnum.Static;
  }

  /// <summary>
  ///  Is the ship on pseudo open sea conditions?
  /// </summary>
  public bool PastOperation
  {
    // A null flag reads as false.
    get { return !_loadCondition.IsmPastOperationNull() && _loadCondition.mPastOperation; }
  } // bool PastOperation

  /// <summary>
  ///  Density type
  /// </summary>
  [RuleInterfaceVisible("DensityType", "HSRDensityTypeEnum", false, "DensityType")]
  public HSRDensityTypeEnum DensityType
  {
    get
    {
      // A null density type falls back to Nominal; otherwise the stored integer is cast to the
      // enum without a range check.
      if (!_loadCondition.IsmDensityTypeNull())
      {
        return (HSRDensityTypeEnum)_loadCondition.mDensityType;
      }
      else
      {
        return HSRDensityTypeEnum.Nominal;
      }        
    }
  } // HSRDensityTypeEnum DensityType

  public override double GetRUNAVStillWaterBendingMomentSA(RUNAVLoadScenarioEnum loadScenario, RUNAVSagHogCreHolEnum sagHogCreHol, double xPos)
  {
    int? index = -1;
    string ship = (string)CSRCurveShipType.RUNAV;
    string condition = "";
    // Extreme sea, harbour and sloshing all read the seagoing still-water curve, while flooding
    // reads the flooding curve. The four impact scenarios return 0 with no curve lookup, and any
    // other scenario throws.
    switch (loadScenario)
    {
      case RUNAVLoadScenarioEnum.ExtremeSea_SD:
      case RUNAVLoadScenarioEnum.Harbour_SD:
      case RUNAVLoadScenarioEnum.Sloshing_SL:
        condition = (string)CSRCurveCondition.Seagoing;
        break;
      case RUNAVLoadScenarioEnum.Flooding_SD:
        condition = (string)CSRCurveCondition.Flooding;
        break;

      case RUNAVLoadScenarioEnum.BottomSlamming_I:
      case RUNAVLoadScenarioEnum.BowImpact_I:
      case RUNAVLoadScenarioEnum.WetDeckSlamming_I:
      case RUNAVLoadScenarioEnum.PitchSlamming_I:
        return 0;
      default:
        throw new System.ApplicationException("No condition for still water bending moment is defined for load scenario '" + loadScenario.ToString() + "'.");
    }

    string hogOrSag = "";
    if (sagHogCreHol == RUNAVSagHogCreHolEnum.Sagging)
    {
      hogOrSag = (string)CSRCurveHogOrSag.Sagging;
    }
    else if (sagHogCreHol == RUNAVSagHogCreHolEnum.Hogging)
    {
      hogOrSag = (string)CSRCurveHogOrSag.Hogging;
    }

    // Builds a row-filter expression over the curve table from ship type, bending, still water,
    // condition and sag/hog; GetCurveValue then evaluates the selected curve at xPos.
    string where =
                   "mShipType = '" + ship + "' AND mBendingOrShear = '" + (string)CSRCurveBendingOrShear.Bending + "' "
               + "AND mStillWaterOrWave = '" + (string)CSRCurveStillwaterOrWave.Stillwater + "' AND mCondition = '" + condition + "' AND mHogOrSag = '" + hogOrSag + "'";
    if (index > 0)
    {
      where += " AND mIndex = '" + index.ToString() + "'";
    }
    bool failed;
    return UtilityMethods.GetCurveValue(_ship.CsisShip, where, xPos, out failed);
  }

  public override double GetRUNAVStillWaterShearForceSA(RUNAVLoadScenarioEnum loadScenario, bool isPositive, double xPos, bool useHarbourCurve = false)
  {
    int? index = 0;
    string ship = (string)CSRCurveShipType.RUNAV;
    string condition = "";
    switch (loadScenario)
    {
      case RUNAVLoadScenarioEnum.ExtremeSea_SD:
      case RUNAVLoadScenarioEnum.Harbour_SD:
        // The harbour curve is used only when the caller asks for it and the ship's hull girder
        // loads report harbour still-water loads as applicable. For example, with useHarbourCurve
        // true but harbour loads not applicable, the seagoing curve is read.
        if (useHarbourCurve && this._ship.HullGirderLoads.IsHarbourStillWaterLoadsApplicable)
        {
          condition = (string)CSRCurveCondition.Harbour;
        }
        else
        {
          condition = (string)CSRCurveCondition.Seagoing;  
        }
        break;
      // Unlike the bending-moment lookup, flooding and sloshing give zero still-water shear force
      // here.
      case RUNAVLoadScenarioEnum.Flooding_SD:
      case RUNAVLoadScenarioEnum.Sloshing_SL:
      case RUNAVLoadScenarioEnum.BottomSlamming_I:
      case RUNAVLoadScenarioEnum.BowImpact_I:
      case RUNAVLoadScenarioEnum.WetDeckSlamming_I:
      case RUNAVLoadScenarioEnum.PitchSlamming_I:
        return 0;
      default:
        throw new System.ApplicationException("No condition for still water shear force is defined for load scenario '" + loadScenario.ToString() + "'.");
    }

    string posOrNeg = "";
    // The sign choice is stored in the same mHogOrSag column that bending curves use for
    // sagging/hogging.
    if (isPositive)
    {
      posOrNeg = (string)CSRCurveHogOrSag.Positive;
    }
    else
    {
      posOrNeg = (string)CSRCurveHogOrSag.Negative;
    }

    string where =
                   "mShipType = '" + ship + "' AND mBendingOrShear = '" + (string)CSRCurveBendingOrShear.Shear + "' "
               + "AND mStillWaterOrWave = '" + (string)CSRCurveStillwaterOrWave.Stillwater + "' AND mCondition = '" + condition + "' AND mHogOrSag = '" + posOrNeg + "'";
    if (index > 0)
    {
      where += " AND mIndex = '" + index.ToString() + "'";
    }
    bool failed;
    return UtilityMethods.GetCurveValue(_ship.CsisShip, where, xPos, out failed);
  }

  public double FractionOfMaxPermissibleSWBM
  {
    get
    {
      // A null field means the full permissible moment, a fraction of 1.0.
      double fraction = 1.0;
      if (!_loadCondition.IsmFractionMaxPermissibleSWBMNull())
      {
        fraction = _loadCondition.mFractionMaxPermissibleSWBM;
      }
      return fraction;
    }
  }

  public double HeelAngle
  {
    get
    {
      if (!_loadCondition.IsmHeelAngleNull())
      {
        return _loadCondition.mHeelAngle;
      }
      // A null heel angle reads as 0.
      return 0;
    }
    set
    {
      // Writes into the data row itself, so the value persists in the data set and is read back by
      // the getter from then on.
      _loadCondition.mHeelAngle = value;

    }
  }
}


/// <summary>
/// List of <see cref="RUNAVLoadingCondition"/></summary>
///  
/// <seealso cref="RUNAVLoadingCondition"/>
public class ListRUNAVLoadingCondition : List<RUNAVLoadingCondition>
{
  public ListRUNAVLoadingCondition() : base() { }
}
}
