/*
 * Fills the compartment-load grid's combo-box columns, picks a per-row load-type list for values
 * the column no longer offers, and sets the fatigue information texts in the toolbar.
 * SetComboBoxDataSource chooses every column's option list from the rule category, the condition
 * type (flooding, fatigue, special operation) and the ship's applicable-rule flags, then binds the
 * still-water curve column to curves read from the ship data. HandleDeprecatedComboBoxValues
 * compares one row's load-type cell against the list that SetComboBoxDataSource placed on
 * colLoadType, so it does nothing useful until that list is set. UpdateInformationTexts reads the
 * same rule category and class notations to build a tooltip listing the supported fatigue
 * conditions.
 */
using System;
using System.Linq;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using CsisModel = GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.HSR;
using GALDALOR.ShipRules.GALRETO;


namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	public partial class LoadCondAndCompLoadsCtrl : CtrlToolBase
	{
		#region Class methods.
		// Adjust the LoadType drop down list depending on setting (ie. rulecategory, container or not, fatigue or not etc..)
		private void SetComboBoxDataSource()
		{
			// Each flag is null when ShipHM or ApplicableRules is null; the later
			// GetValueOrDefault calls then treat it as false.
			bool? isIgcLoadsApplicable = _ctrl.ShipHM?.ApplicableRules?.IsIgcLoadsToBeIncluded;
			bool? isFuelingLoadApplicable = _ctrl.ShipHM?.ApplicableRules?.IsLFL;
			bool? isBclapplicable = _ctrl.ShipHM?.ApplicableRules?.IsBCLIQ;
			bool? isCombinationCarrier = _ctrl.ShipHM?.ApplicableRules?.IsCSRCombinationCarrier;

			// This switch sets only the load-type column; a rule category not listed falls to the
			// general CompLoadType.DataSource.
			switch (_ctrl.RuleCategory)
			{
				case (int)ClassSupportedRuleName.RendaFenCsrHullRules:
					// Flooding conditions take a flooding list; a positive bulk carrier class
					// notation picks the bulk variant, and zero or less picks the tank variant.
					if (ConditionType == ConditionTypeEnum.Flooding)
					{
						if (_ctrl.ClassNotationBulkCarrier > 0)
						{
							colLoadType.DataSource = CompLoadType.DataSourceCSRHFloodingBulk;
						}
						else
						{
							colLoadType.DataSource = CompLoadType.DataSourceCSRHFloodingTank;
						}
					}
					else
					{
						if (_ctrl.ClassNotationBulkCarrier > 0)
						{
							colLoadType.DataSource = (_ctrl.Ship.ShipData.HasSteelCoilLoads) ?
								CompLoadType.DataSourceCSRHBulkWithSteelCoils : CompLoadType.DataSourceCSRHBulk;
							// The combination-carrier flag overrides the list just chosen, while
							// the steel-coil flag still decides between the two
							// combination-carrier lists.
							if (isCombinationCarrier.GetValueOrDefault())
							{
								colLoadType.DataSource = (_ctrl.Ship.ShipData.HasSteelCoilLoads) ?
									CompLoadType.DataSourceCSRHBulkWithSteelCoilsCombinationCarrier : CompLoadType.DataSourceCSRHBulkCombinationCarrier;
							}
                        }
						else
						{
							colLoadType.DataSource = CompLoadType.DataSourceCSRHTank;
						}
					}
					break;

				case (int)ClassSupportedRuleName.RendaFenVeryShortTermHullGirderStrength:
					if (ConditionType == ConditionTypeEnum.Flooding)
					{
						// When flooded transverse bulkhead loads apply, the flooding list with
						// dry-cargo entries is used instead of the plain flooding list.
						if (MelvenixRv5Command.IsFloodedTransverseBulkheadLoadsApplicable())
						{
							colLoadType.DataSource = CompLoadType.DataSourceObbeBexFloodingDryCargo;
						}
						else
						{
							colLoadType.DataSource = CompLoadType.DataSourceObbeBexFlooding;
						}
					}
					else
					{
						if (_ctrl.IsDryCargoShip)
						{
							// Held in a local ArrayList so that BC liquid entries can be inserted
							// before it is bound to the column.
							ArrayList loadTypes;
							if (_ctrl.Ship.ShipData.HasSteelCoilLoads)
							{
								// The IGC and LFL flags pick one of four lists: both set gives the
								// combined list, otherwise whichever single flag is set, otherwise
								// the plain list; for example IGC true with LFL null gives the
								// gas-fueled list.
								if (isIgcLoadsApplicable.GetValueOrDefault() && isFuelingLoadApplicable.GetValueOrDefault())
								{
									loadTypes = CompLoadType.DataSourceObbeBexDryCargoWithSteelCoilsGasAndLflFueled;
								}
								else if (isIgcLoadsApplicable.GetValueOrDefault())
								{
									loadTypes = CompLoadType.DataSourceObbeBexDryCargoWithSteelCoilsGasFueled;
								}
								else if (isFuelingLoadApplicable.GetValueOrDefault())
								{
									loadTypes = CompLoadType.DataSourceObbeBexDryCargoWithSteelCoilsLflFueled;
								}
								else
								{
									loadTypes = CompLoadType.DataSourceObbeBexDryCargoWithSteelCoils;
								}
							}
							else
							{
								if (isIgcLoadsApplicable.GetValueOrDefault() && isFuelingLoadApplicable.GetValueOrDefault())
								{
									loadTypes = CompLoadType.DataSourceObbeBexDryCargoGasAndLflFueled;
								}
								else if (isIgcLoadsApplicable.GetValueOrDefault())
								{
									loadTypes = CompLoadType.DataSourceObbeBexDryCargoGasFueled;
								}
								else if (isFuelingLoadApplicable.GetValueOrDefault())
								{
									loadTypes = CompLoadType.DataSourceObbeBexDryCargoLflFueled;
								}
								else
								{
									loadTypes = CompLoadType.DataSourceObbeBexDryCargo;
								}
							}
							// Each insert goes at Count - 1, just before the current last entry,
							// so the last entry stays last; with five entries the order ends
							// BCLiquidAny, CatIILow, CatIIHigh, then the original fifth entry. The
							// chosen list must hold at least one entry, since Insert at -1 throws.
							if (isBclapplicable.GetValueOrDefault())
							{
								loadTypes.Insert(loadTypes.Count - 1, new CompLoadTypeEntry((int)CompLoadTypeEnum.BCLiquidAny, CompLoadType.ShortText(CompLoadTypeEnum.BCLiquidAny)));
								// The pattern binds the nullable category II flag; the two
								// category II entries are added only when it is non-null and true.
								if (_ctrl.ShipHM?.ApplicableRules?.IsBCLIQCat2 is var catVal && catVal != null && catVal.Value)
								{
									loadTypes.Insert(loadTypes.Count - 1, new CompLoadTypeEntry((int)CompLoadTypeEnum.BCLiquidCatIILow, CompLoadType.ShortText(CompLoadTypeEnum.BCLiquidCatIILow)));
									loadTypes.Insert(loadTypes.Count - 1, new CompLoadTypeEntry((int)CompLoadTypeEnum.BCLiquidCatIIHigh, CompLoadType.ShortText(CompLoadTypeEnum.BCLiquidCatIIHigh)));
								}
							}
							colLoadType.DataSource = loadTypes;
						}
						else
						{
							// Ships that are not dry cargo use the general lists, chosen by the
							// same IGC and LFL rule as the dry-cargo lists.
							if (isIgcLoadsApplicable.GetValueOrDefault() && isFuelingLoadApplicable.GetValueOrDefault())
							{
								colLoadType.DataSource = CompLoadType.DataSourceObbeBexGeneralGasAndLflFueled;
							}
							else if (isIgcLoadsApplicable.GetValueOrDefault())
							{
								colLoadType.DataSource = CompLoadType.DataSourceObbeBexGeneralGasFueled;
							}
							else if (isFuelingLoadApplicable.GetValueOrDefault())
							{
								colLoadType.DataSource = CompLoadType.DataSourceObbeBexGeneralLflFueled;
							}
							else
							{
								colLoadType.DataSource = CompLoadType.DataSourceObbeBexGeneral;
							}
						}
					}
					break;
				// Offshore uses the same flooding list and the same general-list choice as the
				// non-dry-cargo branch above.
				case (int)ClassSupportedRuleName.OBBEBEXOffshore:
					if (IsFlooding)
					{
						colLoadType.DataSource = CompLoadType.DataSourceObbeBexFlooding;
					}
					else
					{
						if (isIgcLoadsApplicable.GetValueOrDefault() && isFuelingLoadApplicable.GetValueOrDefault())
						{
							colLoadType.DataSource = CompLoadType.DataSourceObbeBexGeneralGasAndLflFueled;
						}
						else if (isIgcLoadsApplicable.GetValueOrDefault())
						{
							colLoadType.DataSource = CompLoadType.DataSourceObbeBexGeneralGasFueled;
						}
						else if (isFuelingLoadApplicable.GetValueOrDefault())
						{
							colLoadType.DataSource = CompLoadType.DataSourceObbeBexGeneralLflFueled;
						}
						else
						{
							colLoadType.DataSource = CompLoadType.DataSourceObbeBexGeneral;
						}
					}
					break;


				case (int)ClassSupportedRuleName.RCDHSLC:
					if (IsFlooding)
					{
						colLoadType.DataSource = CompLoadType.DataSourceHSLCFlooding;
					}
					else
					{
						colLoadType.DataSource = CompLoadType.DataSourceHSLCGeneral;
					}
					break;

				case (int)ClassSupportedRuleName.RUNAV:
					if (IsFlooding)
					{
						colLoadType.DataSource = CompLoadType.DataSourceRUNAVFlooding;
					}
					else
					{
						colLoadType.DataSource = CompLoadType.DataSourceRUNAVGeneral;
					}
					break;

				// CSR Bulk, CSR Tank and the fatigue category each have one list, whatever the
				// condition type.
				case (int)ClassSupportedRuleName.CSRBulk:
					colLoadType.DataSource = CompLoadType.DataSourceCSRBulk;
					break;

				case (int)ClassSupportedRuleName.CSRTank:
					colLoadType.DataSource = CompLoadType.DataSourceCSRTank;
					break;

				case (int)ClassSupportedRuleName.RendaFenFatigueForHullGirderStrength:
					colLoadType.DataSource = CompLoadType.DataSourceRendaFenFatigue;
					break;

				default:
					colLoadType.DataSource = CompLoadType.DataSource;
					break;
			}
			// The cell value is the chosen entry's RuleCode, and its DisplayString is what the
			// user sees.
			colLoadType.ValueMember = "RuleCode";
			colLoadType.DisplayMember = "DisplayString";


			// Condition lists are bound only when the column is shown; a category missing from
			// this switch keeps the column's current DataSource, but the members below are still
			// set.
			if (colCondition.Visible)
			{
				switch (_ctrl.RuleCategory)
				{
					case (int)ClassSupportedRuleName.RendaFenCsrHullRules:
						if (IsFatigue)
						{
							// "is false" matches only a non-null false, so a bulk ship whose
							// combination-carrier flag is null matches neither bulk branch and
							// gets the tank fatigue list.
							if (_ctrl.ClassNotationBulkCarrier > 0 && isCombinationCarrier is false)
							{
								colCondition.DataSource = LoadingType.DataSourceCSRHBulkFatigue;
							}
							else if (_ctrl.ClassNotationBulkCarrier > 0 && isCombinationCarrier.GetValueOrDefault())
							{
								colCondition.DataSource = LoadingType.DataSourceCSRHBulkCombinationCarrierFatigue;
							}
							else
							{
								colCondition.DataSource = LoadingType.DataSourceCSRHTankFatigue;
							}
						}
						else if (IsFlooding)
						{
							colCondition.DataSource = LoadingType.DataSourceCSRHFlooding;
						}
						else
						{
							if (_ctrl.ClassNotationBulkCarrier > 0)
							{
								// This branch tests the class notation property rather than the
								// ApplicableRules flag used above; with steel coil loads both of
								// its choices give the same steel-coil list.
								if (_ctrl.ClassNotationCSRCombinationCarrier)
								{
									colCondition.DataSource = (_ctrl.Ship.ShipData.HasSteelCoilLoads) ?
										LoadingType.DataSourceCSRHBulkWithSteelCoil : LoadingType.DataSourceCSRHBulkCombinationCarrier;
								}
								else
								{
									colCondition.DataSource = (_ctrl.Ship.ShipData.HasSteelCoilLoads) ?
										LoadingType.DataSourceCSRHBulkWithSteelCoil : LoadingType.DataSourceCSRHBulk;
								}
							}
							else
							{
								colCondition.DataSource = LoadingType.DataSourceCSRHTank;
							}
						}
						break;

					case (int)ClassSupportedRuleName.RendaFenVeryShortTermHullGirderStrength:
						if (IsFatigue)
						{
							if (_ctrl.IsDryCargoShip)
							{
								colCondition.DataSource = LoadingType.DataSourceDNVRV5DryCargoFatigue;
							}
							else
							{
								if (_ctrl.ClassNotationContainerCarrier)
								{
									colCondition.DataSource = LoadingType.DataSourceDNVRV5ContainerFatigue;
								}
								else if (_ctrl.ShipHM?.ApplicableRules != null && _ctrl.ShipHM.ApplicableRules.IsTanker)
								{
									colCondition.DataSource = LoadingType.DataSourceDNVRV5GeneralFatigue;
								}
								else
								{
									colCondition.DataSource = LoadingType.DataSourceDNVRV5GeneralFatigue;
								}
							}
						}
						else if (IsFlooding)
						{
							colCondition.DataSource = LoadingType.DataSourceDNVRV5Flooding;
						}
						else if (IsSpecialOperation)
						{
							// The IGC enhanced loading entry is appended at the end of the
							// special-operation list when IGC loads are included.
							var sources = LoadingType.DataSourceDNVRV5SpecialOperation;

							if (_ctrl.ShipHM?.ApplicableRules != null && _ctrl.ShipHM.ApplicableRules.IsIgcLoadsToBeIncluded)
							{
								sources.Add(new LoadingTypeEntry((int)LoadingTypeEnum.CardoTankIGCEnhancedLoading, LoadingType.ShortText(LoadingTypeEnum.CardoTankIGCEnhancedLoading)));
							}

							colCondition.DataSource = sources;
						}
						else
						{
							// Dry cargo ships choose by steel coil loads; all others choose the
							// tank list for tankers and the other list for the rest.
							var source = _ctrl.IsDryCargoShip
								? (_ctrl.Ship.ShipData.HasSteelCoilLoads
									? LoadingType.DataSourceDNVRV5DryCargoWithSteelCoil
									: LoadingType.DataSourceDNVRV5DryCargo)
								: (_ctrl.ShipHM?.ApplicableRules != null && _ctrl.ShipHM.ApplicableRules.IsTanker)
									? LoadingType.DataSourceDNVRV5Tank
									: LoadingType.DataSourceDNVRV5Other;

							// Adding the Bulk-Inter liner For Ore Carrier Alone if it is Not there
							if (_ctrl.ShipHM?.ApplicableRules != null && _ctrl.ShipHM.ApplicableRules.IsOreCarrier)
							{
								// The Any check stops a second bulk inter-liner entry from being
								// added when the list already holds one.
								if (!source.Any(p => p.Condition == (int)LoadingTypeEnum.BulkInterLiner))
								{
									// FindIndex returns -1 when BreakBulk is absent, and the entry
									// is then appended at the end; otherwise it goes straight
									// after BreakBulk, so BreakBulk at index 2 puts it at index 3.
									int insertIndex = source.FindIndex(p => p.Condition == (int)LoadingTypeEnum.BreakBulk);
									source.Insert(insertIndex >= 0 ? insertIndex + 1 : source.Count, new LoadingTypeEntry((int)LoadingTypeEnum.BulkInterLiner, LoadingType.ShortText(LoadingTypeEnum.BulkInterLiner)));
								}
							}

							// The IGC enhanced loading entry is appended only once, at the end of
							// the list.
							if (_ctrl.ShipHM?.ApplicableRules != null && _ctrl.ShipHM.ApplicableRules.IsIgcLoadsToBeIncluded)
							{
								if (!source.Any(p => p.Condition == (int)LoadingTypeEnum.CardoTankIGCEnhancedLoading))
								{
									source.Add(new LoadingTypeEntry((int)LoadingTypeEnum.CardoTankIGCEnhancedLoading, LoadingType.ShortText(LoadingTypeEnum.CardoTankIGCEnhancedLoading)));
								}
							}

							colCondition.DataSource = source;
							
						}
						break;
					case (int)ClassSupportedRuleName.OBBEBEXOffshore:
						if (IsFatigue)
						{
							// Production and storage units get their own fatigue list; every other
							// offshore unit gets the drilling or well-intervention list.
							if(_ctrl.ShipHM?.ApplicableRules!= null && _ctrl.ShipHM.ApplicableRules.IsProductionAndStorageUnit)
							{
								colCondition.DataSource = LoadingType.DataSourceOBBEBEXOffshoreProductionAndStorageUnitFatigue;
							}
							else
							{
								colCondition.DataSource = LoadingType.DataSourceOBBEBEXOffshoreDrillingOrWellInterventionUnitFatigue;
							}
							
						}
                        else if (IsFlooding)
						{
							colCondition.DataSource = LoadingType.DataSourceDNVRV5Flooding;
						}
                        else if( _ctrl.ShipHM?.ApplicableRules!= null && _ctrl.ShipHM.ApplicableRules.IsIgcLoadsToBeIncluded)
                        {
                            colCondition.DataSource = LoadingType.DataSourceDNVRV5Tank;
                        }
                        else
						{
							colCondition.DataSource = LoadingType.DataSourceDNVRV5Other;
						}
						break;
					case (int)ClassSupportedRuleName.RCDHSLC:
						if (IsFlooding)
						{
							colCondition.DataSource = LoadingType.DataSourceHSLCFlooding;
						}
						else
						{
							colCondition.DataSource = LoadingType.DataSourceHSLCOther;
						}
						break;
					case (int)ClassSupportedRuleName.RUNAV:
						if (IsFlooding)
						{
							colCondition.DataSource = LoadingType.DataSourceRUNAVFlooding;
						}
						else
						{
							colCondition.DataSource = LoadingType.DataSourceRUNAVOther;
						}
						break;
					case (int)ClassSupportedRuleName.CSRBulk:
						if (IsFatigue)
						{
							colCondition.DataSource = LoadingType.DataSourceCSRBulkFatigue;
						}
						else
						{
							colCondition.DataSource = LoadingType.DataSourceCSRBulk;
						}
						break;
					case (int)ClassSupportedRuleName.CSRTank:
						colCondition.DataSource = LoadingType.DataSourceCSRTank;
						break;

					case (int)ClassSupportedRuleName.RendaFenFatigueForHullGirderStrength:
						colCondition.DataSource = LoadingType.DataSourceMELVENIXGeneral;
						break;
				}
				// The cell value is the entry's Condition code.
				colCondition.ValueMember = "Condition";
				colCondition.DisplayMember = "DisplayString";
			}



			// Flooding takes precedence over BC liquid when both apply.
			if (colDensityType.Visible)
			{
				if (IsFlooding)
				{
					colDensityType.DataSource = HSRDensityType.DataSourceFlooding;
				}
				else if (IsBCLIQ)
				{
					colDensityType.DataSource = HSRDensityType.DataSourceBCLIQ;
				}
				else
				{
					colDensityType.DataSource = HSRDensityType.DataSource;
				}
				colDensityType.ValueMember = "DensityType";
				colDensityType.DisplayMember = "DisplayString";
			}

			if (colApplication.Visible)
			{
				colApplication.DataSource = HSRLoadApplication.DataSource;
				colApplication.ValueMember = "Application";
				colApplication.DisplayMember = "DisplayString";
			}
			// Filled by GetStillWaterBendingMomentCurves below; it stays empty when the condition
			// below is false.
			var stillWaterCurves = new List<CsisModel.ShipDataDS.CMomentAndShearForceCurves>();
			// Curves are skipped for fatigue under the four named categories, so the still-water
			// column then gets an empty list.
			if (!(((_ctrl.RuleCategory == (int)ClassSupportedRuleName.RendaFenCsrHullRules) || (_ctrl.RuleCategory == (int)ClassSupportedRuleName.RendaFenVeryShortTermHullGirderStrength) || (_ctrl.RuleCategory == (int)ClassSupportedRuleName.OBBEBEXOffshore) || (_ctrl.RuleCategory == (int)ClassSupportedRuleName.RUNAV)) && IsFatigue))
			{
				// A result of zero or less triggers default curve entries, and the list is read
				// again; the second result is not checked.
				if (GetStillWaterBendingMomentCurves(stillWaterCurves) <= 0)
				{
					CurveCmd.InitializeMomentAndShearForceCurves(true); // To add default entries into data structure, if non are specified.
					GetStillWaterBendingMomentCurves(stillWaterCurves);
				}
			}
			if (colStillWaterBendingMoment.Visible)
			{
				List<CurveTypeEntry> curveSource = new();
				var curveTypes = new List<string>();
				var curveType = "";
				var curveName = "";

				// Deleted and detached rows are skipped because their field values are not current
				// data.
				foreach (CsisModel.ShipDataDS.CMomentAndShearForceCurves curveEntry in stillWaterCurves)
				{
					if (curveEntry.RowState != DataRowState.Deleted && curveEntry.RowState != DataRowState.Detached)
					{
						// For CSR Bulk, CSR Tank and categories other than the two handled below,
						// curveType and curveName keep their previous values, which start as empty
						// strings.
						if (_ctrl.RuleCategory != (int)ClassSupportedRuleName.CSRBulk && _ctrl.RuleCategory != (int)ClassSupportedRuleName.CSRTank)
						{
							if (_ctrl.RuleCategory == (int)ClassSupportedRuleName.RendaFenCsrHullRules)
							{
								curveType = HsrCommand.GetHullGirderLoadCurveTypeString(curveEntry);
								curveName = HsrCommand.GetStillWaterBendingMomentCurveDisplayString(curveEntry);
							}
							else if (_ctrl.RuleCategory == (int)ClassSupportedRuleName.RendaFenVeryShortTermHullGirderStrength ||
									 _ctrl.RuleCategory == (int)ClassSupportedRuleName.GALRETO)
							{
								curveType = MelvenixRv5Command.GetHullGirderLoadCurveTypeString(curveEntry);
								curveName = MelvenixRv5Command.GetStillWaterBendingMomentCurveDisplayString(curveEntry);
							}
						}

						// Only the first curve of each type adds an entry, so that curve's display
						// name is the one shown for the type.
						if (!curveTypes.Contains(curveType))
						{
							curveTypes.Add(curveType);
							curveSource.Add(new CurveTypeEntry(curveType, curveName));
						}
					}
				}

				// The cell value is the entry's Type string.
				colStillWaterBendingMoment.DataSource = curveSource;
				colStillWaterBendingMoment.ValueMember = "Type";
				colStillWaterBendingMoment.DisplayMember = "DisplayString";
			}

			// The wheel load columns are fields that can be null, so each is bound only when it
			// exists.
			if (_colWlWheelsInGroup != null)
			{
				_colWlWheelsInGroup.DataSource = WheelsInGroup.DataSource;
				_colWlWheelsInGroup.ValueMember = "Number";
				_colWlWheelsInGroup.DisplayMember = "DisplayString";
			}

			if (_colWlMovingDirection != null)
			{
				_colWlMovingDirection.DataSource = WheelLoadMovingDirection.DataSource;
				_colWlMovingDirection.ValueMember = "Direction";
				_colWlMovingDirection.DisplayMember = "DisplayString";
			}


			// The trading combo box is always bound, whatever the rule category or the column
			// visibility.
			toolStripLCComboBoxTrading.ComboBox.DataSource = Trading.DataSource;
			toolStripLCComboBoxTrading.ComboBox.DisplayMember = "DisplayString";
			toolStripLCComboBoxTrading.ComboBox.ValueMember = "Trading";
		}

		/// <summary>
		/// Gives one row's load-type cell its own list when its value is not in the column list,
		/// with that value listed first and wrapped in DepreciatedPrefix and DepreciatedPostfix;
		/// once the value is valid again the cell goes back to the column list.
		/// </summary>
		private void HandleDeprecatedComboBoxValues(DataGridViewRow dataGridViewRow)
		{
			// Rows whose load-type cell is not a combo box cell are left unchanged.
			if(!(dataGridViewRow.Cells[colLoadType.Index] is DataGridViewComboBoxCell comboBoxCell))
			{
				return;
			}

			// We don't modify the combo box that has focus and is in edit mode.
			// Because once focus leaves the individual row, it will then have the correct combo box
			if(dataGridViewCompartmentLoads.CurrentCell == comboBoxCell && dataGridViewCompartmentLoads.IsCurrentCellInEditMode)
			{
				return;
			}

			// A column source that is null or not an ArrayList leaves the cell as it is.
			var originalDataSource = colLoadType.DataSource as ArrayList;
			if(originalDataSource == null)
			{
				return;
			}

			// "as int?" gives null when the value is not a boxed int, such as DBNull, so an empty
			// cell never counts as deprecated.
			int? cellLoadType = comboBoxCell.Value as int?;

			var isDeprecated = false;
			if(cellLoadType is {}) {
				// We only do these checks if the cell has a current value
				isDeprecated = !(originalDataSource.Cast<CompLoadTypeEntry>().Any(entry => entry.RuleCode == cellLoadType.Value));
			}

			// If deprecation has not changed, we don't have to change combo box.
			if ((!isDeprecated && comboBoxCell.DataSource == originalDataSource) || (isDeprecated && comboBoxCell.DataSource != originalDataSource))
			{
				return;
			}

			if(isDeprecated)
			{
				// The column list is copied so that the extra entry appears only in this cell; for
				// a value of 17 that is not offered, the copy starts with an entry for code 17
				// whose text is the prefix, the short text and the postfix.
				var changedDataSource = new ArrayList(originalDataSource);
				var customValue = new CompLoadTypeEntry(cellLoadType.Value, DepreciatedPrefix + CompLoadType.ShortText((CompLoadTypeEnum)cellLoadType.Value) + DepreciatedPostfix);
				changedDataSource.Insert(0, customValue);
				comboBoxCell.DataSource = changedDataSource;
			}
			else
			{
				// A value that is valid again, or an empty cell, returns to the shared column
				// list.
				comboBoxCell.DataSource = originalDataSource;
			}

			// Do not know why, but we need to set these again, else we will see "numbers" instead of the displaystrings
			comboBoxCell.ValueMember = "RuleCode";
			comboBoxCell.DisplayMember = "DisplayString";
		}
		/// <summary>
		/// Sets the fatigue tooltip on the header button and the header label, both driven by the
		/// rule category and the bulk carrier class notations.
		/// </summary>
		private void UpdateInformationTexts()
		{
			// The label is hidden first and shown again only for CSR hull rule bulk carriers that
			// are also combination carriers.
			toolStripLabelHeaderLCInformation.Visible = false;

			if (IsFatigue)
			{
				// The tooltip is built by appending one line per supported condition to this
				// heading.
				var hullGirderInformationText = "Please note that only the following standard loading conditions are supported in the fatigue calculations:";
				switch (_ctrl.RuleCategory)
				{
					case (int)ClassSupportedRuleName.CSRBulk:
						hullGirderInformationText += "\n  * Homogeneous condition";
						// The alternate condition is listed only for the AlternateB bulk carrier
						// notation.
						if (_ctrl.ClassNotationBulkCarrier == (int)BulkCarrierClassNotation.AlternateB)
						{
							hullGirderInformationText += "\n  * Alternate condition";
						}
						hullGirderInformationText += "\n  * Ballast condition";
						hullGirderInformationText += "\n  * Heavy ballast condition";
						toolStripButtonHeaderLCInformation.ToolTipText = hullGirderInformationText;
						toolStripButtonHeaderLCInformation.Visible = true;
						break;
					case (int)ClassSupportedRuleName.CSRTank:
						hullGirderInformationText += "\n  * Full load condition";
						hullGirderInformationText += "\n  * Ballast condition";
						// For CSR Tank, the limitations about one load per compartment and
						// stiffener position are added to the same tooltip.
						hullGirderInformationText += "\n\nPlease also note the following limitations:";
						hullGirderInformationText += "\n  * The calculation routines support one load per compartment. This means that it can not";
						hullGirderInformationText += "\n     be specified loads in both full load and ballast conditions for one compartment.";
						hullGirderInformationText += "\n  * It is the position of the analysed stiffener that determines whether the load is applied";
						hullGirderInformationText += "\n     in full load or ballast, and not whether it is specified in ballast or full load condition.";
						hullGirderInformationText += "\n     The implementation assumes a regular cross section with double bottom and double side.";
						hullGirderInformationText += "\n     Loads in compartments in the double hull are applied in ballast condition, and loads";
						hullGirderInformationText += "\n     in the cargo hold is applied in full load condition.";
						toolStripButtonHeaderLCInformation.ToolTipText = hullGirderInformationText;
						toolStripButtonHeaderLCInformation.Visible = true;
						break;
					case (int)ClassSupportedRuleName.RendaFenCsrHullRules:
						// Bulk carriers list the bulk conditions, and any other ship lists only
						// full load and ballast.
						if (_ctrl.ClassNotationBulkCarrier > 0)
						{
							hullGirderInformationText += "\n  * Homogeneous condition";
							if (_ctrl.ClassNotationBulkCarrier == (int)BulkCarrierClassNotation.AlternateB)
							{
								hullGirderInformationText += "\n  * Alternate condition";
							}
							hullGirderInformationText += "\n  * Ballast condition";
							hullGirderInformationText += "\n  * Heavy ballast condition";
							if (_ctrl.ClassNotationCSRCombinationCarrier)
							{
								hullGirderInformationText += "\n  * Full load condition (life time fraction must be adjusted manually)";
								// The lifetime-fraction note appears in the visible label as well
								// as in the tooltip line above.
								toolStripLabelHeaderLCInformation.Text = "Fatigue loading conditions shall be adjusted manually according to agreed operations, especially for lifetime fraction. Sum of all fatigue loading conditions lifetime fraction shall be 1.0";
								toolStripLabelHeaderLCInformation.Visible = true;
							}
						}
						else
						{
							hullGirderInformationText += "\n  * Full load condition";
							hullGirderInformationText += "\n  * Ballast condition";
						}
						toolStripButtonHeaderLCInformation.ToolTipText = hullGirderInformationText;
						toolStripButtonHeaderLCInformation.Visible = true;
						break;
					// These two categories, and any category not listed, show no fatigue tooltip.
					case (int)ClassSupportedRuleName.RendaFenVeryShortTermHullGirderStrength:
					case (int)ClassSupportedRuleName.OBBEBEXOffshore:
						toolStripButtonHeaderLCInformation.Visible = false;
						break;
					default:
						toolStripButtonHeaderLCInformation.Visible = false;
						break;
				}
			}
			else
			{
				// The tooltip button is shown only for fatigue conditions.
				toolStripButtonHeaderLCInformation.Visible = false;
			}
		}
		#endregion


	}

}
