/*
 * Builds lists of RUNAV loading conditions for one ship by scanning the ship's CLoadConditionTable
 * on every property access. Each scan wraps the matching rows in new RUNAVLoadingCondition
 * objects. Rows pass only if they are attached, not deleted and have a type. Further filters on
 * type, loading type and application split the rows into general, flooding, transverse-bulkhead
 * flooding and sloshing lists. GetLoadingConditions narrows one of these lists by condition, and
 * GetWheelLoads wraps a condition's child wheel-load rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using GALDALOR.ShipRules.Common;

using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;

namespace GALDALOR.Nauticus.Hull.Model
{
/// <summary>
/// It represents loading scenario.
/// </summary>
/// 
/// <seealso cref="RUNAVLoadScenario"/>
public class RUNAVPrescriptiveLoads
{
  private Ship _ship;
  public RUNAVPrescriptiveLoads(Ship ship)
  {
    _ship = ship;
  }

  /// <summary>
  /// The list of all CSR-specific loading conditions
  /// </summary>
  /// <remarks>
  /// These loading conditions also appear in 'AllLoadingConditions'</remarks>
  public ListRUNAVLoadingCondition LoadingConditions
  {
    get
    {
      // Loading types in this list are left out of LoadingConditions but still appear in
      // AllLoadingConditions.
      List<LoadingTypeEnum> loadingTypeToIgnore = new List<LoadingTypeEnum>() 
      { 
        LoadingTypeEnum.NoHolds_LightSh_X_1035,
        LoadingTypeEnum.NoHolds_LightSh_Z_1085,
        LoadingTypeEnum.NoHolds_SagRule_X_1060,
        LoadingTypeEnum.NoHolds_GmaxDivN_X_1068,
        LoadingTypeEnum.NoHolds_HogRule_X_1040,
        LoadingTypeEnum.NoHolds_SagMid_SBM_1065,
        LoadingTypeEnum.UpShear_CargoEn_X_1030,
        LoadingTypeEnum.NoHolds_FepL_Z_1090,
        LoadingTypeEnum.Stim_NoHold_FpMid_1086,
        LoadingTypeEnum.Stim_NoHold_Hog_1082,
        LoadingTypeEnum.Stim_NoHold_GmaxdivN_1100,
        LoadingTypeEnum.Ballast_Hog_1080,
        LoadingTypeEnum.Ballast_Sag_1085,
        LoadingTypeEnum.Ballast_FepL_Z_1090,
        LoadingTypeEnum.Ballast_FpMid_1086,
        LoadingTypeEnum.Ballast_GmaxDivN_1100,
        LoadingTypeEnum.Ballast_Hog_FepL_1099,
        LoadingTypeEnum.Ballast_Sag_FpMid_1096
      };
      ListRUNAVLoadingCondition loadingConditions = new ListRUNAVLoadingCondition();
      // Each access rescans the table and creates new wrapper objects, so two reads never return
      // the same instances.
      foreach (CLoadCondition lc in _ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable)
      {
        if (IsRowValid(lc) && lc.mType == (int)LoadConditionTypeEnum.RUNAV && !loadingTypeToIgnore.Contains((LoadingTypeEnum)lc.mLoadingType))
        {
          loadingConditions.Add(new RUNAVLoadingCondition(lc, _ship));
        }
      }
      return loadingConditions;
    }
  }

  public ListRUNAVLoadingCondition AllLoadingConditions
  {
    get
    {
      ListRUNAVLoadingCondition loadingConditions = new ListRUNAVLoadingCondition();
      foreach (CLoadCondition lc in _ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable)
      {
        if (IsRowValid(lc) && lc.mType == (int)LoadConditionTypeEnum.RUNAV)
        {
          loadingConditions.Add(new RUNAVLoadingCondition(lc, _ship));
        }
      }
      return loadingConditions;
    }
  }
  public ListRUNAVLoadingCondition LoadingConditionsFlooding
  {
    get
    {
      ListRUNAVLoadingCondition loadingConditions = new ListRUNAVLoadingCondition();
      foreach (CLoadCondition lc in _ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable)
      {
        // Flooding rows are chosen by a flooding-group type value, not by the RUNAV type. A null
        // or 0 application marks the general flooding set.
        if (IsRowValid(lc) && lc.mType == (int)RUNAVLoadCaseGroupEnum.RULoadCase_FloodingGroup)
        {
          if (lc.IsmApplicationNull() || lc.mApplication == 0)
          {
            loadingConditions.Add(new RUNAVLoadingCondition(lc, _ship));
          }
        }
      }
      return loadingConditions;
    }
  }

  public ListRUNAVLoadingCondition LoadingConditionsFloodingTransverseBhd
  {
    get
    {
      ListRUNAVLoadingCondition loadingConditions = new ListRUNAVLoadingCondition();
      foreach (CLoadCondition lc in _ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable)
      {
        // Only flooding rows whose application is exactly 1 land here. A row with application 2,
        // for example, is in neither flooding list.
        if (IsRowValid(lc) && lc.IsmApplicationNull() == false && lc.mType == (int)RUNAVLoadCaseGroupEnum.RULoadCase_FloodingGroup && lc.mApplication == 1)
        {
          loadingConditions.Add(new RUNAVLoadingCondition(lc, _ship));
        }
      }
      return loadingConditions;
    }
  }

  /// <summary>
  /// The collection of loading conditions related to Sloshing load scenario.
  /// </summary>
  public ListRUNAVLoadingCondition LoadingConditionsSloshing
  {
    get
    {
      List<int> loadingTypes = new List<int>();
      loadingTypes.Add((int)RUNAVLoadingTypeEnum.DryFullHold);
      loadingTypes.Add((int)RUNAVLoadingTypeEnum.DryLightHold);
      ListRUNAVLoadingCondition loadingConditions = new ListRUNAVLoadingCondition();
      foreach (CLoadCondition lc in _ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable)
      {
        // Only the dry full-hold and dry light-hold loading types are taken among RUNAV rows, and
        // the ignore list of LoadingConditions is not applied.
        if (IsRowValid(lc) && lc.mType == (int)LoadConditionTypeEnum.RUNAV && loadingTypes.Contains(lc.mLoadingType))
        {
          loadingConditions.Add(new RUNAVLoadingCondition(lc, _ship));
        }
      }
      return loadingConditions;
    }
  }

  public ListRUNAVLoadingCondition GetLoadingConditions(LoadingTypeEnum condition, RUNAVLoadScenarioEnum loadScenario)
  {
    ListRUNAVLoadingCondition loadingConditions = null;
    // The Flooding_SD scenario draws from the general flooding list; every other scenario draws
    // from the filtered RUNAV list. The result keeps only wrappers whose Condition equals the
    // requested loading type.
    if (loadScenario == RUNAVLoadScenarioEnum.Flooding_SD)
    {
      loadingConditions = LoadingConditionsFlooding;
    }
    else
    {
      loadingConditions = LoadingConditions;
    }
    ListRUNAVLoadingCondition resultLoadingConditions = new ListRUNAVLoadingCondition();
    foreach (RUNAVLoadingCondition lc in loadingConditions)
    {
      if (lc.Condition == condition)
      {
        resultLoadingConditions.Add(lc);
      }
    }
    return resultLoadingConditions;
  }

  private bool IsRowValid(CompAndLoadsDS.CLoadCondition lc)
  {
    // Checking mType for null here means the type comparisons in the callers never read a null
    // mType column.
    return lc.RowState != System.Data.DataRowState.Detached
            && lc.RowState != System.Data.DataRowState.Deleted
            && !lc.IsmTypeNull();    
  }

  /// <summary>
  /// The list of wheelloads.
  /// </summary>
  /// <param name="lc">CSIS Load condition</param>
  /// <returns>List of wheelloads</returns>
  public List<WheelLoad> GetWheelLoads(CompAndLoadsDS.CLoadCondition lc)
  {
    List<WheelLoad> ret = new List<WheelLoad>();
    // A null condition, or one with no wheel-load child rows, gives an empty list rather than
    // null.
    if (lc != null)
    {
      CompAndLoadsDS.CWheelLoadRow[] cwlRows = lc.GetCWheelLoadRows();
      if (cwlRows != null)
      {
        foreach (var row in cwlRows)
        {
          ret.Add(new WheelLoad(this._ship, row));
        }
      }
    }
    return ret;
  }
}
}
