/*
 * Keeps the loading-condition tool strip in step with the active analysis mode (fatigue, flooding,
 * survival, special operation, intact) and the ship's rule category, and maps that combination to
 * the numeric loading-condition type in _loadConditionType. UpdateLoadingConditionFilter uses that
 * type to filter the loading-condition view and then narrows the dependent load views to the
 * current or selected conditions. Most of the per-grid filter methods clear _updateCellEnabling
 * while they change RowFilter, restore it, and then refresh their grid's cell enabling. The create
 * handlers pick HsrCommand or MelvenixRv5Command by rule category, then make the new conditions
 * current and selected and refresh buttons, fatigue controls and messages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;



namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
  public partial class LoadCondAndCompLoadsCtrl : CtrlToolBase
  {
    #region Load condition header and tool strip handling

    /// <summary>
    /// Rewrites the header text and fills the fatigue and flooding inputs from the ship's
    /// CVesselShipDataAttr row, then ends by refreshing which fatigue controls are visible. The
    /// mode words replace "Prescriptive" in the existing text, so a header that no longer holds
    /// that word is left as it is.
    /// </summary>
    protected virtual void UpdateLoadingConditionsHeader()
    {
      if (IsFatigue)
      {
        toolStripLCHeaderLabel.Text = toolStripLCHeaderLabel.Text.Replace("Prescriptive","Fatigue");
      }
      else if (IsFlooding)
      {
        toolStripLCHeaderLabel.Text = toolStripLCHeaderLabel.Text.Replace("Prescriptive", "Flooding");
      }
      else if (IsSurvival)
      {
        toolStripLCHeaderLabel.Text = toolStripLCHeaderLabel.Text.Replace("Prescriptive", "Survival");
      }
      else if (IsSpecialOperation)
      {
        toolStripLCHeaderLabel.Text = toolStripLCHeaderLabel.Text.Replace("Prescriptive","Special operation");
      }

      // For NewCsrCommon in intact mode the whole header is overwritten, whatever the mode
      // replacement above produced.
      if (_ctrl.RuleCategory == (int)RuleCategories.NewCsrCommon && IsIntact)
      {
        toolStripLCHeaderLabel.Text = "Transit loads";
      }

      // The outer and inner tests together pass only for fatigue under NewCsrCommon. The age box
      // is disabled there, so it only displays the stored age at conversion.
      if (!IsFatigue || _ctrl.RuleCategory != (int)RuleCategories.CsrOilTanker)
      {
        if (IsFatigue && _ctrl.RuleCategory == (int)(RuleCategories.NewCsrCommon))
        {
          MelvenixRv5Command.SetStandardFatigueData();

          toolStripLCTextAge.Enabled = false;

          // The age is written only when the data row exists, the age field is not null and the
          // hosted TextBox is available; otherwise the box keeps its previous text.
          if((_ctrl.Ship.ShipData.CVesselShipDataAttr != null) && (!_ctrl.Ship.ShipData.CVesselShipDataAttr.IsmAgeAtConversionNull()) 
            && (toolStripLCTextAge.TextBox != null))
          {
            // Invariant culture keeps the decimal separator independent of the user's locale. For
            // example, 12.5 is shown as "12.5" and never as "12,5".
            toolStripLCTextAge.TextBox.Text = _ctrl.Ship.ShipData.CVesselShipDataAttr.mAgeAtConversion.ToString(CultureInfo.InvariantCulture);
          }
        }
      }
      if (IsFatigue)
      {
        // Design life is filled for all three fatigue categories listed, but the label texts are
        // only changed for the container and common categories.
        if (_ctrl.RuleCategory == (int)(RuleCategories.CsrOilTanker) 
          || _ctrl.RuleCategory == (int)(RuleCategories.NewCsrContainer) 
          || _ctrl.RuleCategory == (int)(RuleCategories.NewCsrCommon))
        {
          if (_ctrl.RuleCategory != (int)(RuleCategories.CsrOilTanker))
          {
            // update ship type and trading
            if (_ctrl.RuleCategory == (int)(RuleCategories.NewCsrContainer)
              || _ctrl.RuleCategory == (int)(RuleCategories.NewCsrCommon))
            {
              MelvenixRv5Command.SetStandardFatigueData();

              // A converted NewCsrCommon ship has design life and age split into future and
              // previous trade. UpdateVisibleFatigueControls shows the age box in the same case.
              if (_ctrl.RuleCategory == (int)RuleCategories.NewCsrCommon && MelvenixRv5Command.GetConversion(false))
              {
                toolStripLCLabelDesignLife.Text = "Fatigue design life (future trade):";
                toolStripLCLabelAge.Text = "Age (previous trade)"; 
                
              }
              else
              {
                toolStripLCLabelDesignLife.Text = "Fatigue design life:";
              }
            }
          }

          // Design life is copied only when the attribute row exists and the value is not null, so
          // an unset value leaves the text box as it was.
          if ((_ctrl.Ship.ShipData.CVesselShipDataAttr != null) && 
            (!_ctrl.Ship.ShipData.CVesselShipDataAttr.IsmFatDesignlifeNull()) 
            && (toolStripLCTextDesignLife.TextBox != null))
          {
            toolStripLCTextDesignLife.TextBox.Text = 
              _ctrl.Ship.ShipData.CVesselShipDataAttr.mFatDesignlife.ToString(CultureInfo.InvariantCulture);
          }
        }
      }
      if (IsFatigue)
      {
        if (_ctrl.RuleCategory == (int)(RuleCategories.NewCsrContainer) || 
          _ctrl.RuleCategory == (int)(RuleCategories.NewCsrCommon))
        {
          MelvenixRv5Command.SetStandardFatigueData();
          if (_ctrl.Ship.ShipData.CVesselShipDataAttr != null)
          {
            if (!_ctrl.Ship.ShipData.CVesselShipDataAttr.IsmFractionTimeAtSeaNull()
              && toolStripLCTextFractionTimeAtSea.TextBox != null)
            {
              toolStripLCTextFractionTimeAtSea.TextBox.Text = _ctrl.Ship.ShipData.CVesselShipDataAttr.mFractionTimeAtSea.ToString(CultureInfo.InvariantCulture);
            }

            // Trading is loaded only into a visible combo that already has a DataSource and when
            // the stored trading value is not null.
            if (toolStripLCComboBoxTrading.ComboBox != null &&
              !_ctrl.Ship.ShipData.CVesselShipDataAttr.IsmTradingNull() && 
              toolStripLCComboBoxTrading.Visible &&
              toolStripLCComboBoxTrading.ComboBox.DataSource != null)
            {
              // The hosted ComboBox is created explicitly so that its Items and selection can be
              // filled before the tool strip has been shown.
              if (!toolStripLCComboBoxTrading.ComboBox.Created)
              {
                toolStripLCComboBoxTrading.ComboBox.CreateControl();
              }

              // This fill runs only while the combo is empty, so later header updates reuse the
              // existing items.
              if (toolStripLCComboBoxTrading.ComboBox.Items.Count <= 0)
              {
                // prevent problem with combo mustshow the same index as the data has
                var tmp = (ArrayList)toolStripLCComboBoxTrading.ComboBox.DataSource;
                //setting to null below prevents an exception being thrown 
                toolStripLCComboBoxTrading.ComboBox.DataSource = null;
               
                foreach (TradingEntry ent in tmp)
                {
                  // Each entry's display text is taken from its trading value before the entry is
                  // added, so the list shows the short trading texts.
                  ent.DisplayString = Trading.ShortText(ent.Trading);
                  toolStripLCComboBoxTrading.ComboBox.Items.Add(ent);
                }
                toolStripLCComboBoxTrading.ComboBox.DataSource = tmp;
                ((ListControl)toolStripLCComboBoxTrading.ComboBox).DisplayMember = "DisplayString";
                ((ListControl)toolStripLCComboBoxTrading.ComboBox).ValueMember = "Trading";
              }
              // The stored trading integer is used directly as the list position, so the data
              // source order has to match the trading values. A value outside the item range makes
              // SelectedIndex throw.
              toolStripLCComboBoxTrading.SelectedIndex = _ctrl.Ship.ShipData.CVesselShipDataAttr.mTrading;
            }
          }        
        }
      }

      // The density choice is hidden by default and shown only in flooding mode, either for HSR
      // cargo ships with the bulk carrier notation or for new CSR container ships where the max
      // ballast 6h deterioration condition applies.
      toolStripLabelDensityLessThan1p78.Visible = false;
      toolStripComboDensityLessThan1p78.Visible = false;
      if (IsFlooding)
      {
        if ((_ctrl.RuleCategory == (int)(RuleCategories.NewHsrCargo) && _ctrl.ClassNotationBulkCarrier == (int)(ClassNotationBulkCarrier.BC_Bulker_BC_BulkCarrier)) ||
          (_ctrl.RuleCategory == (int)(RuleCategories.NewCsrContainer) && MelvenixRv5Command.IsAlternateConditionApplicable(ConditionTypeEnum.MaxBallast6hDeterioration)))
        {
          toolStripLabelDensityLessThan1p78.Visible = true;
          toolStripComboDensityLessThan1p78.Visible = true;
          if (!toolStripComboDensityLessThan1p78.ComboBox.Created)
          {
            toolStripComboDensityLessThan1p78.ComboBox.CreateControl();
          }
          // A null flag is stored as false in the data row, so the following check always finds a
          // value and the combo never stays without a selection.
          if (_ctrl.Ship.ShipData.CVesselShipDataAttr.IsmAlternateDensityLE1p78Null())
          {
            _ctrl.Ship.ShipData.CVesselShipDataAttr.mAlternateDensityLE1p78 = false;
          }
          if (!_ctrl.Ship.ShipData.CVesselShipDataAttr.IsmAlternateDensityLE1p78Null())
          {
            // Index 1 stands for true and index 0 for false, so the combo items must keep that
            // order.
            if (_ctrl.Ship.ShipData.CVesselShipDataAttr.mAlternateDensityLE1p78 == true)
            {
              toolStripComboDensityLessThan1p78.ComboBox.SelectedIndex = 1;
            }
            else
            {
              toolStripComboDensityLessThan1p78.ComboBox.SelectedIndex = 0;
            }
          }
        }
      }
      UpdateVisibleFatigueControls();
    }

    /// <summary>
    /// Sets which fatigue inputs are visible for the current mode and rule category. For fatigue
    /// under CsrOilTanker it changes nothing and leaves the controls as they were.
    /// </summary>
    public void UpdateVisibleFatigueControls()
    {
      if (!IsFatigue || _ctrl.RuleCategory != (int) RuleCategories.CsrOilTanker)
      {
        // New CSR container fatigue shows design life, fraction of time at sea and trading, and
        // hides age and total fatigue life. It returns early so the hiding branch below does not
        // run.
        if (IsFatigue && _ctrl.RuleCategory == (int) RuleCategories.NewCsrContainer)
        {
          toolStripLCLabelAge.Visible = false;
          toolStripLCTextAge.Visible = false;
          toolStripLCUnitAge.Visible = false;
          toolStripLCLabelDesignLife.Visible = true;
          toolStripLCTextDesignLife.Visible = true;
          toolStripLCUnitDesignLife.Visible = true;
          toolStripLCLabelTotFatLife.Visible = false;
          toolStripLCTextTotFatLife.Visible = false;
          toolStripLCUnitTotFatLife.Visible = false;
          toolStripLabelFractionTimeAtSea.Visible = true;
          toolStripLCTextFractionTimeAtSea.Visible = true;
          toolStripLCLabelTrading.Visible = true;
          toolStripLCComboBoxTrading.Visible = true;

          return;
        }
        if (IsFatigue && _ctrl.RuleCategory == (int)(RuleCategories.NewCsrCommon))
        {
          // Age inputs follow the conversion flag. For example, a converted common-rules ship
          // shows age next to design life, and an unconverted one hides it.
          var showAge = MelvenixRv5Command.GetConversion(false);

          toolStripLCLabelAge.Visible = showAge;
          toolStripLCTextAge.Visible = showAge;
          toolStripLCUnitAge.Visible = showAge;
          toolStripLCLabelDesignLife.Visible = true;
          toolStripLCTextDesignLife.Visible = true;
          toolStripLCUnitDesignLife.Visible = true;
          toolStripLCLabelTotFatLife.Visible = false;
          toolStripLCTextTotFatLife.Visible = false;
          toolStripLCUnitTotFatLife.Visible = false;
          toolStripLabelFractionTimeAtSea.Visible = true;
          toolStripLCTextFractionTimeAtSea.Visible = true;
          toolStripLCLabelTrading.Visible = true;
          toolStripLCComboBoxTrading.Visible = true;

          return;
        }
        // Every other mode or category hides age, design life, total fatigue life and fraction of
        // time at sea. The trading label and combo are not changed here.
        toolStripLCLabelAge.Visible = false;
        toolStripLCTextAge.Visible = false;
        toolStripLCUnitAge.Visible = false;
        toolStripLCLabelDesignLife.Visible = false;
        toolStripLCTextDesignLife.Visible = false;
        toolStripLCUnitDesignLife.Visible = false;
        toolStripLCLabelTotFatLife.Visible = false;
        toolStripLCTextTotFatLife.Visible = false;
        toolStripLCUnitTotFatLife.Visible = false;
        toolStripLabelFractionTimeAtSea.Visible = false;
        toolStripLCTextFractionTimeAtSea.Visible = false;
      }
    }

    private void UpdateTooltipTextsWhenUsedFromDialog()
    {
      // Dialog use takes priority over the symmetric-model texts. When neither applies, the
      // tooltips keep whatever text they already had.
      if (UsedFromDialog)
      {
        toolStripCLCreateStandard.ToolTipText = "Create standard compartment load";
        toolStripCLCreateNew.ToolTipText = "Create new compartment loads";
      }
      else if (_ctrl.IsSymmetricModel)
      {
        toolStripCLCreateStandard.ToolTipText = "Create standard compartment loads for" +
          "\nall port side and centre compartments";
        toolStripCLCreateNew.ToolTipText = "Create new compartment loads for the port side and centre compartments selected in the tank plan." +
          "\nAlternatively drag the compartments from the tank plan and drop them in the Compartment loads grid";
      }
    }

    // Sets the LoadingConditionType of the Loading condition work items type.
    protected virtual void SetLoadingConditionType()
    {
      // Without _ctrl the previous _loadConditionType is kept. The switch checks the mode flags in
      // a fixed order, so fatigue wins over flooding, and flooding wins over the intact or
      // survival branches.
      if (_ctrl == null) return;
      switch(_ctrl.RuleCategory)
      {
        // Docking uses one type whatever the mode flags are.
        case (int) RuleCategories.NewHsrDocking:
          _loadConditionType = (int) CsisModel.Enums.LoadingConditionType.MaxStillWater;
          break;
        case (int) RuleCategories.NewHsrPassenger:
          if (IsFatigue)
          {
            _loadConditionType = (int) CsisModel.Enums.LoadingConditionType.Fatigue;
          }
          else
          {
            _loadConditionType = (int) CsisModel.Enums.LoadingConditionType.CargoHold;
          }
          break;
        case (int) RuleCategories.NewHsrCargo:
          if (IsFatigue)
          {
            _loadConditionType = (int) CsisModel.Enums.LoadingConditionType.FatigueCargo;
          }
          else if (IsFlooding)
          {
            _loadConditionType = (int)CsisModel.Enums.LoadingConditionType.FloodingCargo;
          }
          else
          {
            _loadConditionType = (int) CsisModel.Enums.LoadingConditionType.CargoHoldCargo;
          }
          break;
        case (int)RuleCategories.NewCsrContainer:
          if (IsFatigue)
          {
            _loadConditionType = (int) CsisModel.Enums.LoadingConditionType.FatigueContainer;
          }
          else if (IsFlooding)
          {
            _loadConditionType = (int)CsisModel.Enums.LoadingConditionType.FloodingContainer;
          }
          else if (IsIntact)
          {
            _loadConditionType = (int) CsisModel.Enums.LoadingConditionType.DockingContainer;
          }
          else
          {
            _loadConditionType = (int)CsisModel.Enums.LoadingConditionType.DwtEmptyHoldContainer;
          }
          break;
        // Common rules share the container fatigue, flooding and docking types, and add Transit
        // for survival. For example, NewCsrCommon with IsSurvival set gives
        // LoadingConditionType.Transit.
        case (int)RuleCategories.NewCsrCommon:
          if (IsFatigue)
          {
            _loadConditionType = (int) CsisModel.Enums.LoadingConditionType.FatigueContainer;
          }
          else if (IsFlooding)
          {
            _loadConditionType = (int)CsisModel.Enums.LoadingConditionType.FloodingContainer;
          }
          else if (IsSurvival)
          {
            _loadConditionType = (int) CsisModel.Enums.LoadingConditionType.Transit;
          }
          else
          {
            _loadConditionType = (int) CsisModel.Enums.LoadingConditionType.DockingContainer;
          }
          break;
        case (int)RuleCategories.NewCsrOilTanker:
          if (IsFlooding)
          {
            _loadConditionType = (int)CsisModel.Enums.LoadingConditionType.FloodingOilTanker;
          }
          else
          {
            _loadConditionType = (int)CsisModel.Enums.LoadingConditionType.DwtOilTanker;
          }
          break;
        case (int)RuleCategories.NewCsrBulk:
          if (IsFlooding)
          {
            _loadConditionType = (int)CsisModel.Enums.LoadingConditionType.FloodingBulkCarrier;
          }
          else
          {
            _loadConditionType = (int)CsisModel.Enums.LoadingConditionType.DwtBulkCarrier;
          }
          break;
        // Any rule category not listed, including CsrOilTanker, gets WeightData.
        default:
          _loadConditionType = (int) CsisModel.Enums.LoadingConditionType.WeightData;
          break;
      }
    }

    /// <summary>
    /// Filters the compartment-load grid to the current loading condition, or to the compartments
    /// common to all selected conditions. It also puts the condition name, or a multiple-selection
    /// note, into the compartment-loads header.
    /// </summary>
    protected void UpdateCompLoadsFilter()
    {
      var loadingConditionsID = "";
      CompAndLoadsDS compAndLoadsDS = _ctrl.Ship.CompAndLoads.DataSet;
      if (compAndLoadsDS == null)
      {
        _compLoadsDataView.RowFilter = "";
        return;
      }
      // When the table has no LoadConditionID column the filter is cleared, so every compartment
      // load row is shown.
      if (!compAndLoadsDS.CCompLoadAttrTable.Columns.Contains("LoadConditionID"))
      {
        _compLoadsDataView.RowFilter = "";
        return;
      }
      if (_compLoadsDataView == null)
        return;

      // The flag is saved and cleared while RowFilter changes, so code that checks it skips
      // enabling work during the change. It is restored just before the one explicit enabling
      // refresh at the end.
      bool updat = _updateCellEnabling;
      _updateCellEnabling = false;

      var selectedLCs = new List<CompAndLoadsDS.CLoadCondition>();
      GetSelectedLoadingConditionsForSelectedRowsAndCells(selectedLCs);

      // With two or more selected conditions, the multi-edit helper builds a filter over the
      // compartments they share, so edits apply to loads present in every selected condition.
      if (selectedLCs.Count > 1)
      {
        // More that one slected  
        var filter = MultiEditOfCompartmentLoads.GetFilterForCommonCompartmentsForMultipleLoadingConditions(selectedLCs);
        _compLoadsDataView.RowFilter = filter;
        loadingConditionsID = "Multiple loading conditions selected";
      }
      else
      {
        // Exactly one selection becomes the current condition both here and on _ctrl. With no
        // selection the previous current condition is kept.
        if (selectedLCs.Count == 1)
        {
          _currentLoadCondition = selectedLCs[0];
          _ctrl.CurrentLoadCondition = _currentLoadCondition;
        }
        CompAndLoadsDS.CLoadCondition lc = _currentLoadCondition;
        // A deleted or detached current row is not used for filtering, because its values can no
        // longer be read normally.
        if ((lc != null) && !lc.IsC_OIDNull() && (lc.RowState != DataRowState.Deleted && lc.RowState != DataRowState.Detached))
        {
          // This grid matches on C_OID, while the other load grids match on CLoadCondition_Id. For
          // example, a C_OID of 42 gives "LoadConditionID = '42'".
          var filter = "LoadConditionID = '" + lc.C_OID + "'";
          _compLoadsDataView.RowFilter = filter;

          if (!lc.IsmNameNull())
          {
            loadingConditionsID = lc.mName;
          }
        }
        else
        {
          // Filtering on an ID value that names no loading condition leaves the grid empty.
          _compLoadsDataView.RowFilter = "LoadConditionID = '<no load conditions>'";
        }
      }
      _updateCellEnabling = updat;
      UpdateCompLoadGridCellsEnablingDisabling();

      // The header is empty when no single valid condition is current or when that condition has
      // no name.
      toolStripCLHeaderLoadingCondition.Text = loadingConditionsID;
    }

    /// <summary>
    /// The loading-condition grid is limited to rows whose mType equals the type chosen by
    /// SetLoadingConditionType, compared as text. For example, a type value of 5 gives "mType =
    /// '5'".
    /// </summary>
    protected virtual void UpdateLoadingConditionFilter()
    {
      if (_loadCondsDataView == null) return;
      _loadCondsDataView.RowFilter = "mType = '" + _loadConditionType + "'";
      // Compartment loads are filtered first because that step can set _currentLoadCondition from
      // a single selection, and the later filters read it. Deck, wheel, acceleration and dynamic
      // pressure views are not refreshed here.
      UpdateCompLoadsFilter();
      UpdateHatchCoverLoadsFilter();
      UpdateContOnDeckLoadsFilter();
      UpdatePointLoadsFilter();
      UpdateCraneLoadsFilter();
    }

    /// <summary>
    /// Shows hatch cover loads for the current or selected conditions. Only rows with mLoadType
    /// above -1 are shown here; the mLoadType -1 rows of the same condition go to the
    /// containers-on-deck grid.
    /// </summary>
    protected void UpdateHatchCoverLoadsFilter()
    {
      if (_hatchCoverLoadsDataView == null)
        return;
      if (_ctrl.Ship.CompAndLoads.DataSet == null)
      {
        _hatchCoverLoadsDataView.RowFilter = "";
        return;
      }

      bool updat = _updateCellEnabling;
      _updateCellEnabling = false;

      var selectedLCs = new List<CompAndLoadsDS.CLoadCondition>();
      GetSelectedLoadingConditionsForSelectedRowsAndCells(selectedLCs);
      if (selectedLCs.Count > 1)
      {
        // More that one slected  
        var filter = MultiEditOfHatchCoverLoads.GetFilterForCommonHatchCoverLoadsForMultipleLoadingConditions(selectedLCs, false);
        _hatchCoverLoadsDataView.RowFilter = filter;
      }
      else if (_currentLoadCondition != null)
      {
        var filter = "CLoadCondition_Id = '" + _currentLoadCondition.CLoadCondition_Id + "' AND  mLoadType > '-1' ";
        _hatchCoverLoadsDataView.RowFilter = filter;
      }
      else
      {
        // With no current condition the ID '-1' is used to empty the grid.
        _hatchCoverLoadsDataView.RowFilter = "CLoadCondition_Id = '-1'";
      }
      _updateCellEnabling = updat;
      UpdateHatchCoverLoadsGridCellsEnablingDisabling();
    }

    /// <summary>
    /// Filters the containers-on-deck grid. It uses the same selection rules as the hatch cover
    /// grid, but only rows with mLoadType -1.
    /// </summary>
    protected void UpdateContOnDeckLoadsFilter()
    {
      if (_hatchCoverLoadsDataView == null)
        return;
      if (_ctrl.Ship.CompAndLoads.DataSet == null)
      {
        _contOnDeckLoadsDataView.RowFilter = "";
        return;
      }
   
      bool updat = _updateCellEnabling;
      _updateCellEnabling = false;

      var selectedLCs = new List<CompAndLoadsDS.CLoadCondition>();
      GetSelectedLoadingConditionsForSelectedRowsAndCells(selectedLCs);
      if (selectedLCs.Count > 1)
      {
        // More that one slected  
        var filter = MultiEditOfHatchCoverLoads.GetFilterForCommonHatchCoverLoadsForMultipleLoadingConditions(selectedLCs, true);
        _contOnDeckLoadsDataView.RowFilter = filter;
      }
      else if (_currentLoadCondition != null)
      {
        var filter = "CLoadCondition_Id = '" + _currentLoadCondition.CLoadCondition_Id + "' AND mLoadType = -1";
        _contOnDeckLoadsDataView.RowFilter = filter;
      }
      else
      {
        _contOnDeckLoadsDataView.RowFilter = "CLoadCondition_Id = '-1'";
      }
      _updateCellEnabling = updat;
      UpdateContOnDeckLoadsGridCellsEnablingDisabling();
    }

    /// <summary>
    /// Filters deck block loads. Unlike the other grids, a single selected condition is made
    /// current here when none is current yet, and it is also passed on to _ctrl.
    /// </summary>
    protected void UpdateDeckLoadsFilter()
    {
      if (_deckLoadsDataView == null)
        return;
      if (_ctrl.Ship.CompAndLoads.DataSet == null)
      {
        _deckLoadsDataView.RowFilter = "";
        return;
      }

      bool updat = _updateCellEnabling;
      _updateCellEnabling = false;

      var selectedLCs = new List<CompAndLoadsDS.CLoadCondition>();
      GetSelectedLoadingConditionsForSelectedRowsAndCells(selectedLCs);
      if (selectedLCs.Count > 1)
      {
        // More that one slected  
        var filter = MultiEditOfDeckBlockLoads.GetFilterForCommonDeckLoadsForMultipleLoadingConditions(selectedLCs, IsForFeaTemplate);
        _deckLoadsDataView.RowFilter = filter;
      }
      else if (_currentLoadCondition != null || selectedLCs.Count == 1)
      {
        if (_currentLoadCondition == null)
        {
          _currentLoadCondition = selectedLCs[0];
          _ctrl.CurrentLoadCondition = _currentLoadCondition;
        }
        var filter = "CLoadCondition_Id = '" + _currentLoadCondition.CLoadCondition_Id + "'";
        _deckLoadsDataView.RowFilter = filter;
      }
      else
      {
        _deckLoadsDataView.RowFilter = "CLoadCondition_Id = '-1'";
      }
      _updateCellEnabling = updat;
      UpdateDeckLoadsGridCellsEnablingDisabling();
    }

    /// <summary>
    /// Filters wheel loads to the current condition, or to the wheel loads common to several
    /// selected conditions.
    /// </summary>
    protected void UpdateWheelLoadsFilter()
    {
      if (_wheelLoadsDataView == null)
        return;
      if (_ctrl.Ship.CompAndLoads.DataSet == null)
      {
        _wheelLoadsDataView.RowFilter = "";
        return;
      }
   
      bool updat = _updateCellEnabling;
      _updateCellEnabling = false;

      var selectedLCs = new List<CompAndLoadsDS.CLoadCondition>();
      GetSelectedLoadingConditionsForSelectedRowsAndCells(selectedLCs);
      if (selectedLCs.Count > 1)
      {
        // More that one slected  
        var filter = MultiEditOfWheelLoads.GetFilterForCommonWheelLoadsForMultipleLoadingConditions(selectedLCs);
        _wheelLoadsDataView.RowFilter = filter;
      }
      else if (_currentLoadCondition != null)
      {
        var filter = "CLoadCondition_Id = '" + _currentLoadCondition.CLoadCondition_Id + "'";
        _wheelLoadsDataView.RowFilter = filter;
      }
      else
      {
        _wheelLoadsDataView.RowFilter = "CLoadCondition_Id = '-1'";
      }
      _updateCellEnabling = updat;
      UpdateWheelLoadsGridCellsEnablingDisabling();
    }

    /// <summary>
    /// Filters point loads. In the multiple-selection case the helper gets the current condition,
    /// the selection and all table rows, not just the rows the view shows now.
    /// </summary>
    protected void UpdatePointLoadsFilter()
    {
      if (_pointLoadsDataView == null)
        return;
      if (_ctrl.Ship.CompAndLoads.DataSet == null)
      {
        _pointLoadsDataView.RowFilter = "";
        return;
      }

      bool updat = _updateCellEnabling;
      _updateCellEnabling = false;

      var selectedLCs = new List<CompAndLoadsDS.CLoadCondition>();
      GetSelectedLoadingConditionsForSelectedRowsAndCells(selectedLCs);
      if (selectedLCs.Count > 1)
      {
        // More that one slected  
        DataRowCollection rows = _pointLoadsDataView.Table.Rows;
        var filter = MultiEditOfHeavyUnitLoads.GetFilterForCommonHeavyUnitLoadsForMultipleLoadingConditions(_currentLoadCondition, selectedLCs, rows);
        // The filter is cleared before the new multi-selection filter is set.
        _pointLoadsDataView.RowFilter = string.Empty;
        _pointLoadsDataView.RowFilter = filter;
      }
      else if (_currentLoadCondition != null)
      {
        var filter = "CLoadCondition_Id = '" + _currentLoadCondition.CLoadCondition_Id + "'";
        _pointLoadsDataView.RowFilter = filter;
      }
      else
      {
        _pointLoadsDataView.RowFilter = "CLoadCondition_Id = '-1'";
      }
      _updateCellEnabling = updat;
      UpdatePointLoadsGridCellsEnablingDisabling();
    }

    /// <summary>
    /// Filters crane loads. Instead of a cell-enabling refresh it ends by calling
    /// NotifyCranesInViewForLoadCaseChanged.
    /// </summary>
    protected void UpdateCraneLoadsFilter()
    {
      if (_craneLoadsDataView == null)
        return;
      if (_ctrl.Ship.CompAndLoads.DataSet == null)
      {
        _craneLoadsDataView.RowFilter = "";
        return;
      }

      bool updat = _updateCellEnabling;
      _updateCellEnabling = false;

      var selectedLCs = new List<CompAndLoadsDS.CLoadCondition>();
      GetSelectedLoadingConditionsForSelectedRowsAndCells(selectedLCs);
      if (selectedLCs.Count > 1)
      {
        // More that one slected  
        string filter = MultiEditOfCraneLoads.GetFilterForCommonCraneLoadsForMultipleLoadingConditions(selectedLCs);
        _craneLoadsDataView.RowFilter = filter;
      }
      else if (_currentLoadCondition != null)
      {
        var filter = "CLoadCondition_Id = '" + _currentLoadCondition.CLoadCondition_Id + "'";
        _craneLoadsDataView.RowFilter = filter;
      }
      else
      {
        _craneLoadsDataView.RowFilter = "CLoadCondition_Id = '-1'";
      }
      _updateCellEnabling = updat;
      NotifyCranesInViewForLoadCaseChanged();
    }

    /// <summary>
    /// Does nothing here; subclasses can override it to react when the crane filter changes.
    /// </summary>
    public virtual void NotifyCranesInViewForLoadCaseChanged()
    { 
    }

    /// <summary>
    /// Filters accelerations to the current condition only. This method neither suspends cell
    /// enabling nor refreshes it.
    /// </summary>
    protected void UpdateAccelerationsFilter()
    {
      if (_accelerationsDataView == null)
        return;
      if (_ctrl.Ship.CompAndLoads.DataSet == null)
      {
        _accelerationsDataView.RowFilter = "";
        return;
      }
      if (_currentLoadCondition != null)
      {
        var filter = "CLoadCondition_Id = '" + _currentLoadCondition.CLoadCondition_Id + "'";
        _accelerationsDataView.RowFilter = filter;
      }
      else
      {
        _accelerationsDataView.RowFilter = "CLoadCondition_Id = '-1'";
      }
    }

    /// <summary>
    /// Filters dynamic sea pressures to the current condition only; selecting several conditions
    /// does not widen the filter.
    /// </summary>
    protected void UpdateDynamicPressureFilter()
    {
      if (_dynamicSeaPressureDataView == null)
        return;
      if (_ctrl.Ship.CompAndLoads.DataSet == null)
      {
        _dynamicSeaPressureDataView.RowFilter = "";
        return;
      }

      bool updat = _updateCellEnabling;
      _updateCellEnabling = false;

      if (_currentLoadCondition != null)
      {
        var filter = "CLoadCondition_Id = '" + _currentLoadCondition.CLoadCondition_Id + "'";
        _dynamicSeaPressureDataView.RowFilter = filter;
      }
      else
      {
        _dynamicSeaPressureDataView.RowFilter = "CLoadCondition_Id = '-1'";
      }

      _updateCellEnabling = updat;
      UpdateDynamicSeaPressureGridCellsEnablingDisabling();
    }

    private void toolStripButtonLCCreateStandard_Click(object sender, EventArgs e)
    {
      CreateStandardLoadingConditions(false);
    }

    private void toolStripButtonLCCreateStandard2_Click(object sender, EventArgs e)
    {
      // The second button passes true for the combination-carrier tank-load option.
      CreateStandardLoadingConditions(true);
    }

    /// <summary>
    /// Creates the rule category's standard loading conditions for every compartment while the wait
    /// cursor is shown and updates are paused. The previous cursor is restored at the end.
    /// </summary>
    protected virtual void CreateStandardLoadingConditions(bool createTankLoadForCombinationCarrier = false)
    {
      Cursor cur = Cursor.Current;
      Cursor.Current = Cursors.WaitCursor;
      
      StopUpdate();
      //Prevent updating the fat panel grids and others which can take a few seconds...
      var wasLC = _loadCondsDataView?.Count > 0;

      // find all compartments
      var compartmentsAll = new List<CompAndLoadsDS.CCompartment>();
      GetCompartmentsAll(compartmentsAll);

      var newLCs = new List<CompAndLoadsDS.CLoadCondition>();
      // Rule categories not listed create nothing, so newLCs stays empty and the refresh block
      // below is skipped.
      switch (_ctrl.RuleCategory)
      {
        case (int)RuleCategories.NewHsrCargo:
          HsrCommand.CreateStandardLoadingConditions(ConditionType, compartmentsAll, newLCs);
          break;
        case (int)RuleCategories.NewCsrContainer:
          MelvenixRv5Command.CreateStandardLoadingConditions(ConditionType, compartmentsAll, newLCs);
          break;
        case (int)RuleCategories.NewCsrCommon:
            MelvenixRv5Command.CreateStandardLoadingConditions(ConditionType, compartmentsAll, newLCs);
            break;
        case (int)RuleCategories.NewCsrOilTanker:
          MelvenixRv5Command.CreateStandardLoadingConditions(ConditionType, compartmentsAll, newLCs);
          break;
        case (int)RuleCategories.NewCsrBulk:
          MelvenixRv5Command.CreateStandardLoadingConditions(ConditionType, compartmentsAll, newLCs);
          break;
      }

      if (newLCs.Count > 0)
      {
        // The temporary compartment-load columns are refreshed before any new condition becomes
        // current, so its grids are built with those columns in place.
        _ctrl.UpdateTemporaryCompLoadAttrColumns();
        SetCurrentLoadingCondition(newLCs[0]);

        // The first new condition is made current, and then every new condition is added to the
        // selection.
        foreach (var newLC in newLCs)
        {
          SelectLoadingCondition(newLC);
        }

        UpdateCompartmentLoadsButtons();
        UpdateLoadCondGridCellsEnablingDisabling();
        UpdateVisibleFatigueControls();

        UpdateMessages(true);
      }

      // This runs even when nothing was created.
      SelectOnlyFirstNewLoadingCondition();

      ContinueUpdate();
      //Update not done above if dataset is empty - we must do this to update CG-calculations!
      if(!wasLC)
      {
        dataGridViewLoadingConditions_CurrentCellChanged(null, null);
      }
      // The cross-section component is told that the table data changed, whether or not any
      // condition was created.
      _ctrl.CrossSectionComponent.Commands.NotifyTableInfoChanged();

      Cursor.Current = cur;
    }
   
    private void toolStripButtonLCCreateNew_Click(object sender, EventArgs e)
    {
      CreateNewLoadingCondition();
    }

    /// <summary>
    /// Creates one empty loading condition of the current ConditionType. Nothing happens unless
    /// both the ship data and compartment-load data sets exist.
    /// </summary>
    protected virtual void CreateNewLoadingCondition()
    {
      if (_ctrl.Ship.ShipData.DataSet == null)
      {
        return;
      }
      if (_ctrl.Ship.CompAndLoads.DataSet == null)
      {
        return;
      }

      CompAndLoadsDS.CLoadCondition item = null;
      // Categories not listed leave item null, so nothing is selected or refreshed.
      switch (_ctrl.RuleCategory)
      {
        case (int)RuleCategories.NewHsrCargo:
          item = HsrCommand.CreateNewLoadingCondition(ConditionType);
          break;
        case (int)RuleCategories.NewCsrContainer:
          item = MelvenixRv5Command.CreateNewLoadingCondition(ConditionType);
          break;
        case (int)RuleCategories.NewCsrCommon:
          item = MelvenixRv5Command.CreateNewLoadingCondition(ConditionType);
          break;
        case (int)RuleCategories.NewCsrOilTanker:
        case (int)RuleCategories.NewCsrBulk:
          item = MelvenixRv5Command.CreateNewLoadingCondition(ConditionType);
          break;
      }

      if (item != null)
      {
        //NOTE:First we set teh CG to current item, something happens in the grid that selects same item several

        SetCurrentLoadingCondition( item );
        SelectLoadingCondition(item);  
       
        UpdateLoadCondGridCellsEnablingDisabling();
        UpdateVisibleFatigueControls();

        // In special-operation mode the new condition also gets standard compartment loads right
        // away. Here the method is called with null.
        if (IsSpecialOperation)
        {
          CreateStandardCompartmentLoads(null);
        }

        UpdateMessages(true);
        UpdateCompartmentLoadsButtons();
      }
    }
    
    /// <summary>
    /// The tool strip button and the menu item both lead to the same edit routine.
    /// </summary>
    private void toolStripButtonLCEdit_Click(object sender, EventArgs e)
    {
      EditLoadingConditions();
    }

    private void toolStripMenuItemLCEdit_Click(object sender, EventArgs e)
    {
      EditLoadingConditions();
    }

    #endregion
  }
}
