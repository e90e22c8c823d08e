/*
 * Keeps data that depends on a hatch cover arrangement row in step after one of its columns
 * changes. AttributeValueChanged first runs the base handling and drops rows, columns and null
 * values it cannot use. It then switches on the changed column. A name edit is copied into the
 * matching hatch cover loads. End, height and free-stack edits recompute z-bottom and container
 * positions through the command objects. A count edit rewrites the four width columns. Both
 * command objects are built lazily from the shared controller and then reused.
 */
using System;
using System.Collections;
using System.Data;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;


namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    public class HatchCoverArrDataTableUpdateManager : DataTableUpdateManager
    {
        /// <summary>
        /// Source of the ship, selected vessel, cross-section component and vessel-type flag that
        /// every handler reads; it is not null-checked before use outside the name update.
        /// </summary>
        private EditCompartmentController _ctrl;
        /// <summary>
        /// These two fields start null and are filled only by the hcaCmd and loadCmd properties, so
        /// code should read the properties rather than the fields.
        /// </summary>
        private FEMCommands_HatchCovers _hcaCmd;
        private FEMCommands_LoadConditions _loadCmd;

        public HatchCoverArrDataTableUpdateManager(DataTable dataTable, EditCompartmentController ctrl) : base(dataTable)
        {
            _ctrl = ctrl;
            _hcaCmd = null;
            _loadCmd = null;
        }

        /// <summary>
        /// Built on first use from the controller's ship and selected vessel at that moment. The
        /// vessel data is loaded and the cross-section component attached before the object is
        /// returned. Later calls reuse the same object, so the vessel bound here stays bound for
        /// the life of this manager.
        /// </summary>
        private FEMCommands_HatchCovers hcaCmd
        {
            get
            {
                if (_hcaCmd == null)
                {
                    _hcaCmd = new FEMCommands_HatchCovers(_ctrl.Ship);
                    _hcaCmd.SetVesselID(_ctrl.SelectedVesselId);
                    _hcaCmd.GetVesselData();
                    _hcaCmd.CrossSectionComponent = _ctrl.CrossSectionComponent;
                }
                return _hcaCmd;
            }
        }

        /// <summary>
        /// Same lazy pattern as hcaCmd, but for the load-condition commands used to reposition
        /// containers on hatch cover loads.
        /// </summary>
        private FEMCommands_LoadConditions loadCmd
        {
            get
            {
                if (_loadCmd == null)
                {
                    _loadCmd = new FEMCommands_LoadConditions(_ctrl.Ship);
                    _loadCmd.SetVesselID(_ctrl.SelectedVesselId);
                    _loadCmd.GetVesselData();
                    _loadCmd.CrossSectionComponent = _ctrl.CrossSectionComponent;
                }
                return _loadCmd;
            }
        }

        public override void AttributeValueChanged(DataRow dataRow, string dataPropertyName, ArrayList dataPropertyNames, ArrayList values)
        {
            // The base handling runs before any guard, so it still happens for a null row, an
            // unknown column or a null value, where the follow-ups below are skipped.
            base.AttributeValueChanged(dataRow, dataPropertyName, dataPropertyNames, values);

            int noOfHatchCovers;
            double watchStationAft, watchStationFwd;
            double defaultWidth;
            if (dataRow == null)
            {
                return;
            }
            if (_dataTable == null)
            {
                return;
            }
            if (!_dataTable.Columns.Contains(dataPropertyName))
            {
                return;
            }
            // A value cleared to DBNull triggers no recalculation; the dependent data keeps its
            // previous state.
            if (dataRow.IsNull(dataPropertyName))
            {
                return;
            }
            switch (dataPropertyName)
            {
                case "mName":
                    // The follow-up runs only when the base class has flagged the change as made
                    // in the grid. The C_OID key links this arrangement to its hatch cover loads.
                    if (_valueChangedInGrid)
                    {
                        string tmpStr =      (string)GetAttributeValue(dataRow, "mName", dataPropertyNames, values);
                        string hatchCoverArrId = (string)GetAttributeValue(dataRow, "C_OID", dataPropertyNames, values);
                        UpdateHatchCoverLoadsHatchCoverArrName(hatchCoverArrId, tmpStr);
                    }
                    break;
                case "mXAft":
                    // Either end changing moves the arrangement lengthwise. Z-bottom is recomputed
                    // first, then the load container positions, and both run for each edit of
                    // either end.
                    if (_valueChangedInGrid)
                    {
                        string hatchCoverArrId = (string)GetAttributeValue(dataRow, "C_OID", dataPropertyNames, values);
                        UpdateHatchCoverArrangementZBottom(hatchCoverArrId);
                        UpdateHatchCoverLoadsContainerPositions(hatchCoverArrId);
                    }
                    break;
                case "mXFwd":
                    if (_valueChangedInGrid)
                    {
                        string hatchCoverArrId = (string)GetAttributeValue(dataRow, "C_OID", dataPropertyNames, values);
                        UpdateHatchCoverArrangementZBottom(hatchCoverArrId);
                        UpdateHatchCoverLoadsContainerPositions(hatchCoverArrId);
                    }
                    break;
                case "mHeight":
                    if (_valueChangedInGrid)
                    {
                        string hatchCoverArrId = (string)GetAttributeValue(dataRow, "C_OID", dataPropertyNames, values);
                        UpdateHatchCoverLoadsContainerPositions(hatchCoverArrId);
                    }
                    break;
                // Unlike the other cases, this one does not check _valueChangedInGrid, so widths
                // are rewritten however the count was changed.
                case "mNoOfHatchCovers":
                    noOfHatchCovers = (int)GetAttributeValue(dataRow, "mNoOfHatchCovers", dataPropertyNames, values);
                    // The aft and forward stations are divided by 1000 before being passed to the
                    // default-width calculation. The widths written below are scaled back up by
                    // 1000.
                    watchStationAft = (double)GetAttributeValue(dataRow, "mXAft", dataPropertyNames, values) / 1000.0;
                    watchStationFwd = (double)GetAttributeValue(dataRow, "mXFwd", dataPropertyNames, values) / 1000.0;
                    // Computed before the vessel-type branch, so the hatch cover command object is
                    // created here even when that branch ignores the result.
                    defaultWidth = hcaCmd.GetHatchCoverArrangementDefaultWidth(watchStationAft, watchStationFwd);
                    double defaultWidthHC1;
                    // For this vessel type the count is ignored. HC1 and HC2 both get the rounded
                    // value of mB times 1000, HC3 and HC4 are left as they were, and nothing is
                    // written if mB is null or the result is not positive.
                    if (_ctrl.IsDryCargoMultiPurposeVesselWithLongCargoHold)
                    {
                        defaultWidthHC1 = _ctrl.ShipHM.CsisShip.ShipData.CVesselPrincipleDataAttr.IsmBNull() ? 0 : Math.Round(_ctrl.ShipHM.CsisShip.ShipData.CVesselPrincipleDataAttr.mB * 1000);
                        if (defaultWidthHC1 > 0)
                        {
                            SetAttributeValue(dataRow, "mWidthHC1", defaultWidthHC1, dataPropertyNames, values);
                            SetAttributeValue(dataRow, "mWidthHC2", defaultWidthHC1, dataPropertyNames, values);
                        }
                        break;
                    }
                    // Slot i is for hatch cover i+1. At most four widths are kept, so counts above
                    // four fill all four slots.
                    string[] widthPropNames = { "mWidthHC1",
                                                "mWidthHC2",
                                                "mWidthHC3",
                                                "mWidthHC4" };
                    for (int i = 0; i < widthPropNames.Length; ++i)
                    {
                        // With a count of zero or less, only HC1 gets a value, mB times 1000
                        // rounded, for example 32.2 becomes 32200. If mB is null, HC1 falls
                        // through to the zero branch instead.
                        if (noOfHatchCovers <= 0 && i==0 && !_ctrl.ShipHM.CsisShip.ShipData.CVesselPrincipleDataAttr.IsmBNull())
                        {
                            double mBinMeter = Math.Round(_ctrl.ShipHM.CsisShip.ShipData.CVesselPrincipleDataAttr.mB * 1000);
                            if (mBinMeter > 0)
                            {
                                SetAttributeValue(dataRow, widthPropNames[i], mBinMeter, dataPropertyNames, values);
                            }
                        }
                        else if (i < noOfHatchCovers)
                        {
                            // The default width is shared evenly among the covers. For example,
                            // 12.5 and three covers gives 12500 / 3 = 4166.67, rounded to 4167 for
                            // HC1 to HC3, while HC4 is zeroed. A non-positive result leaves the
                            // slot unchanged.
                            defaultWidthHC1 = Math.Round((defaultWidth * 1000.0) / noOfHatchCovers, 0, MidpointRounding.AwayFromZero);
                            if (defaultWidthHC1 > 0)
                            {
                                SetAttributeValue(dataRow, widthPropNames[i], defaultWidthHC1, dataPropertyNames, values);
                            }
                        }
                        else
                        {
                            // Slots beyond the count are set to zero rather than left, so a
                            // reduced count clears the higher widths.
                            double zeroWidth = 0;
                            SetAttributeValue(dataRow, widthPropNames[i], zeroWidth, dataPropertyNames, values);
                        }
                    }
                    break;
                case "mFreeSpaceStacks":
                    if (_valueChangedInGrid)
                    {
                        string hatchCoverArrId = (string)GetAttributeValue(dataRow, "C_OID", dataPropertyNames, values);
                        UpdateHatchCoverLoadsContainerPositions(hatchCoverArrId);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Copies the arrangement's new name into mHatchCoverDescription of each hatch cover load
        /// whose rHatchCoverArr equals the given key. If any link from the controller down to the
        /// dataset is null, it returns without changes.
        /// </summary>
        private void UpdateHatchCoverLoadsHatchCoverArrName(string hatchCoverArrId, string hatchCoverArrName)
        {
            if (_ctrl == null)
            {
                return;
            }
            if (_ctrl.Ship == null)
            {
                return;
            }
            if (_ctrl.Ship.CompAndLoads == null)
            {
                return;
            }
            if (_ctrl.Ship.CompAndLoads.DataSet == null)
            {
                return;
            }
            foreach (CompAndLoadsDS.CHatchCoverLoad hatchCoverLoad in _ctrl.Ship.CompAndLoads.DataSet.CHatchCoverLoadTable)
            {
                if (hatchCoverLoad == null)
                {
                    continue;
                }
                // Deleted rows are skipped because their current values cannot be read. Detached
                // rows are skipped because they are no longer in the table's data.
                if (hatchCoverLoad.RowState == DataRowState.Deleted ||
                    hatchCoverLoad.RowState == DataRowState.Detached)
                {
                    continue;
                }
                if (hatchCoverLoad.IsrHatchCoverArrNull())
                {
                    continue;
                }
                // Matching is exact, case-sensitive string equality on the key. Loads with a null
                // reference were skipped just above.
                if (hatchCoverLoad.rHatchCoverArr == hatchCoverArrId)
                {
                    hatchCoverLoad.mHatchCoverDescription = hatchCoverArrName;
                }
            }
        }

        /// <summary>
        /// If no arrangement is found for the key, nothing is recomputed and no error is raised.
        /// </summary>
        private void UpdateHatchCoverArrangementZBottom(string hatchCoverArrId)
        {
            CompAndLoadsDS.CHatchCoverArr hatchCoverArrangement = hcaCmd.GetHatchCoverArrangement(hatchCoverArrId);
            if (hatchCoverArrangement != null)
            {
                hcaCmd.UpdateHatchCoverArrangementZBottom(hatchCoverArrangement);
            }
        }

        /// <summary>
        /// Delegates entirely to the load-condition commands, which take only the arrangement key.
        /// </summary>
        private void UpdateHatchCoverLoadsContainerPositions(string hatchCoverArrId)
        {
            loadCmd.UpdateContainerPositionsForHatchCoverLoads(hatchCoverArrId);
        }

    }
}
