/*
 * Handles the FEM load-condition grids' link-cell, button-cell, editing-control and mouse events,
 * and creates new, standard and duplicated load conditions. Link clicks on container, hatch-cover,
 * deck-area, point-load and acceleration columns open a modal dialog for the current row. Several
 * of these branches save the current load condition and row id first, then refresh the data
 * tables, and restore the selection by those ids if the dialog is cancelled. The creation and
 * duplication methods wrap their work in StopUpdate and ContinueUpdate, then make one new
 * condition current and select the new ones. State is shared through _currentLoadCondition, the
 * grid views and the dataset held by _ctrl.Ship.CompAndLoads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisWinNEO.Models;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisModel.Interfaces;
using GALDALOR.ShipRules.Common;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    public partial class FEMLoadCondAndCompLoadsCtrl : LoadCondAndCompLoadsCtrl
    {
        #region Cell Change Methods


        /// <summary>
        /// Updates the checkboxes and buttons for the cell clicked.
        /// </summary>
        /// <param name="cell"> cell that is clicked. </param>
        protected override void OnLinkCellContentClick(DataGridViewCell cell)
        {
            // A null cell ends the click at once, before either this class or the base class does
            // anything.
            if (cell == null)
            {
                return;
            }

            // The six FEM-specific link columns are kept away from the base handler. Every other
            // clicked cell goes to the base handler first and then still runs the checks below.
            // colContainersInBay is not in this list, so for that column both the base handler and
            // the branch below run.
            if ((cell.OwningColumn != colPLFootPrintDescription) &&
                (cell.OwningColumn != colPLAccelerationLink) &&
                (cell.OwningColumn != colBlockLoadAreaForDeckLoad) &&
                (cell.OwningColumn != colContainersOnHatchCovers) &&
                (cell.OwningColumn != colBlockLoadsOnHatchCovers) &&
                (cell.OwningColumn != colContainersOnDeck))
            {
                base.OnLinkCellContentClick(cell);
            }

            // From here on only editable link cells with a column are handled. Button cells, text
            // cells and read-only links stop after any base handling above.
            if (cell is not DataGridViewLinkCell ||
                cell.OwningColumn == null ||
                cell.ReadOnly)
                return;

            //Container Column in Hold
            if (cell.OwningColumn == colContainersInBay)
            {
                // The compartment load of the current row must exist. If it does not, the click
                // does nothing further.
                CCompLoadAttr compLoadAttr = GetCurrentCompartmentLoadAttr();
                if (compLoadAttr != null)
                {
                    // A container bay is required for the hold dialog. Compartments without one
                    // leave the cell unchanged.
                    CContainerBay containerBay = MelvenixRv5CommandLoad.GetCSISCompartmentLoadContainerBay(compLoadAttr.CCompLoad);
                    if (containerBay != null)
                    {
                        CContainerArr containerArr = MelvenixRv5CommandLoad.GetCSISCompartmentLoadContainerArr(compLoadAttr.CCompLoad);
                        // The first time a compartment load is opened it gets an empty container
                        // arrangement with a new Guid. The arrangement is linked through its
                        // C_OID, so the dialog edits a row that is already stored on the load.
                        if (containerArr == null)
                        {
                            containerArr = csisCompAndLoadsDSF.CreateContainerArrangement(_ctrl.Ship.CompAndLoads.DataSet, Guid.NewGuid());
                            compLoadAttr.rContainerArr = containerArr.C_OID;
                        }

                        // Both ids are taken before the tables are refreshed and the dialog opens,
                        // so the selection can be restored by id afterwards. A null id leaves an
                        // empty string.
                        string savedCLId = "";
                        if (_currentLoadCondition?.IsC_OIDNull() == false)
                        {
                            savedCLId = _currentLoadCondition.C_OID;
                        }

                        string savedCCLId = "";
                        if (compLoadAttr.CCompLoad?.IsC_OIDNull() == false)
                        {
                            savedCCLId = compLoadAttr.CCompLoad.C_OID;
                        }

                        UpdateDataTables();

                        ContainersDlg contDlg = new ContainersDlg();
                        contDlg.InitialiseInHold(_ctrl, containerArr, containerBay);
                        // On OK the cell shows the arrangement's display string and the method
                        // returns, which skips the restore. Any other result falls through to the
                        // restore.
                        DialogResult containerResult = contDlg.ShowDialog();
                        if (containerResult == DialogResult.OK)
                        {
                            cell.Value = FEMCommands_Containers.GetContainerArrangementDisplayString(containerArr);
                            return;
                        }

                        // On cancel the saved load condition is made current first, then the saved
                        // compartment load within it.
                        SetCurrentLoadingCondition(savedCLId);
                        SetCurrentCompartmentLoad(savedCCLId);
                    }
                }
            }
            //Container Column on Hatch cover
            else if (cell.OwningColumn == colContainersOnHatchCovers)
            {
                // The previous text is kept in _oldHatchCoverLoadCellValue before any editing.
                // cell.Value must be non-null here, because ToString is called on it directly.
                _oldHatchCoverLoadCellValue = cell.Value.ToString();

                CHatchCoverLoad hcLoad = GetCurrentHatchCoverLoad();
                if (hcLoad != null)
                {
                    // Containers on a hatch need a hatch cover arrangement. Without one, nothing
                    // opens.
                    CHatchCoverArr hatchCoverArr = MelvenixRv5CommandLoad.GetCSISHatchCoverLoadHatchCoverArr(hcLoad);
                    if (hatchCoverArr != null)
                    {
                        CContainerArr containerArr = MelvenixRv5CommandLoad.GetCSISHatchCoverLoadContainerArr(hcLoad);
                        if (containerArr == null)
                        {
                            // As in the hold case, a missing container arrangement is created and
                            // linked through rContainerArr before the dialog edits it.
                            containerArr = csisCompAndLoadsDSF.CreateContainerArrangement(_ctrl.Ship.CompAndLoads.DataSet, Guid.NewGuid());
                            hcLoad.rContainerArr = containerArr.C_OID;
                        }

                        string savedCLId = "";
                        if (_currentLoadCondition?.IsC_OIDNull() == false)
                        {
                            savedCLId = _currentLoadCondition.C_OID;
                        }

                        string savedHCLId = "";
                        if (hcLoad.IsC_OIDNull() == false)
                        {
                            savedHCLId = hcLoad.C_OID;
                        }

                        UpdateDataTables();

                        ContainersDlg contDlg = new ContainersDlg();
                        // This uses the same dialog class as the hold case, initialised with the
                        // hatch cover arrangement instead of a bay.
                        contDlg.InitialiseOnHatch(_ctrl, containerArr, hatchCoverArr);
                        DialogResult containerResult = contDlg.ShowDialog();
                        if (containerResult == DialogResult.OK)
                        {
                            cell.Value = FEMCommands_Containers.GetContainerArrangementDisplayString(containerArr);
                            return;
                        }

                        // Cancelling restores the load condition and then the hatch cover load
                        // through their saved ids.
                        SetCurrentLoadingCondition(savedCLId);
                        SetCurrentHatchCoverLoad(savedHCLId);
                    }
                }

            }
            //block loads on hatch covers
            else if (cell.OwningColumn == colBlockLoadsOnHatchCovers)
            {
                // Block loads on hatch covers record the old cell text in the same field as
                // containers on hatch covers.
                _oldHatchCoverLoadCellValue = cell.Value.ToString();

                CHatchCoverLoad hcLoad = GetCurrentHatchCoverLoad();
                if (hcLoad != null)
                {
                    CHatchCoverArr hatchCoverArr = MelvenixRv5CommandLoad.GetCSISHatchCoverLoadHatchCoverArr(hcLoad);

                    // Only a non-null mLoadType of 1 opens the area dialog. The dialog gets a
                    // one-element zero array as its bounding box and no z position. The
                    // arrangement is passed as found, even when it is null.
                    if (hcLoad.IsmLoadTypeNull() == false && hcLoad.mLoadType == 1) //block load
                    {
                        HatchCoverLoadAreaDlg hclaDlg =
                            new HatchCoverLoadAreaDlg(_ctrl, cell.Value.ToString(), hatchCoverArr, new double[1], null);
                        if (hclaDlg.ShowDialog() == DialogResult.OK)
                        {
                            // Only the cell text is taken from the dialog. Unlike the deck-load
                            // branch, no bounding box is written back to the row.
                            cell.Value = hclaDlg.getValue();
                        }
                    }
                }

            }
            //area for deck load
            else if (cell.OwningColumn == colBlockLoadAreaForDeckLoad)
            {
                // The deck-load area also saves its old text in _oldHatchCoverLoadCellValue.
                _oldHatchCoverLoadCellValue = cell.Value.ToString();

                CDistributedLoadRow distributedLoad = GetCurrentDeckLoad();
                // The row must exist and have a load type. Rows without a load type ignore the
                // click.
                if (distributedLoad != null && distributedLoad.IsmLoadTypeNull() == false)
                {

                    // All four bounds start at zero. ymax = -ymin gives negative zero, which
                    // compares equal to 0.
                    double xmin = 0, xmax = 0, ymin = 0, ymax = -ymin;
                    double? zPos = null;

                    // Each bound is copied only when the row has a value for it, so missing bounds
                    // stay 0. For example, XMin 5 and XMax 20 with no Y values give {5, 20, 0, 0}.
                    if (distributedLoad.IsmXMinNull() == false)
                        xmin = distributedLoad.mXMin;
                    if (distributedLoad.IsmXMaxNull() == false)
                        xmax = distributedLoad.mXMax;
                    if (distributedLoad.IsmYMinNull() == false)
                        ymin = distributedLoad.mYMin;
                    if (distributedLoad.IsmYMaxNull() == false)
                        ymax = distributedLoad.mYMax;
                    if (distributedLoad.IsmZPosNull() == false)
                        zPos = distributedLoad.mZPos;

                    // The order xmin, xmax, ymin, ymax here is the same order in which the result
                    // is read back below.
                    double[] boundingBox = { xmin, xmax, ymin, ymax };

                    // No hatch cover arrangement is passed for a deck load. The dialog gets the
                    // row's box and its z position, or null if the row has none.
                    HatchCoverLoadAreaDlg hclaDlg =
                        new HatchCoverLoadAreaDlg(_ctrl, cell.Value.ToString(), null, boundingBox, zPos);
                    if (hclaDlg.ShowDialog() == DialogResult.OK)
                    {
                        cell.Value = hclaDlg.getValue();

                        boundingBox = hclaDlg.GetBoundingBoxArray();
                        // The bounds are written back only when the dialog returns at least four
                        // values. A shorter array updates the cell text but leaves the row's
                        // bounds as they were.
                        if (boundingBox.Length > 3)
                        {
                            distributedLoad.mXMin = boundingBox[0];
                            distributedLoad.mXMax = boundingBox[1];
                            distributedLoad.mYMin = boundingBox[2];
                            distributedLoad.mYMax = boundingBox[3];
                        }
                    }

                }
            }
            //Container Column on Deck
            else if (cell.OwningColumn == colContainersOnDeck)
            {
                // Containers on deck keep their old text in their own field,
                // _oldContOnDeckLoadCellValue. The row is a CHatchCoverLoad, so the hatch cover
                // lookups below apply to it.
                _oldContOnDeckLoadCellValue = cell.Value.ToString();

                CHatchCoverLoad ccLoad = GetCurrentContOnDeckLoad();
                if (ccLoad != null)
                {
                    CHatchCoverArr hatchCoverArr = MelvenixRv5CommandLoad.GetCSISHatchCoverLoadHatchCoverArr(ccLoad);
                    if (hatchCoverArr != null)
                    {
                        CContainerArr containerArr = MelvenixRv5CommandLoad.GetCSISHatchCoverLoadContainerArr(ccLoad);
                        if (containerArr == null)
                        {
                            // A missing arrangement is created and linked to the deck load's
                            // rContainerArr before the dialog opens.
                            containerArr = csisCompAndLoadsDSF.CreateContainerArrangement(_ctrl.Ship.CompAndLoads.DataSet, Guid.NewGuid());
                            ccLoad.rContainerArr = containerArr.C_OID;
                        }

                        string savedCLId = "";
                        if (_currentLoadCondition?.IsC_OIDNull() == false)
                        {
                            savedCLId = _currentLoadCondition.C_OID;
                        }

                        string savedCCLId = "";
                        if (ccLoad.IsC_OIDNull() == false)
                        {
                            savedCCLId = ccLoad.C_OID;
                        }

                        UpdateDataTables();

                        ContainersDlg contDlg = new ContainersDlg();
                        contDlg.InitialiseOnHatch(_ctrl, containerArr, hatchCoverArr);
                        DialogResult containerResult = contDlg.ShowDialog();
                        if (containerResult == DialogResult.OK)
                        {
                            cell.Value = FEMCommands_Containers.GetContainerArrangementDisplayString(containerArr);
                            return;
                        }

                        SetCurrentLoadingCondition(savedCLId);
                        // Cancelling restores the load condition and then the container-on-deck
                        // row through the saved ids.
                        SetCurrentContOnDeckLoad(savedCCLId);
                    }
                }

            }
            //Point Load Description link
            else if (cell.OwningColumn == colPLFootPrintDescription)
            {
                // The point load link needs a control, a support-points dialog and a current point
                // load. If any of them is null, the click is ignored.
                PointLoadProxy pl = GetCurrentPointLoad();
                if (_ctrl != null && _ctrl.HeavyUnitLoadSupportPointsDialog != null && pl != null)
                {
                    string savedCLId = "";
                    if (_currentLoadCondition?.IsC_OIDNull() == false)
                    {
                        savedCLId = _currentLoadCondition.C_OID;
                    }


                    string srNo = "";
                    bool copyLoadPoints = string.IsNullOrEmpty(pl.mFootPrint) ||
                                          pl.mFootPrint.Contains("Eq") || pl.mFootPrint == "<none>";

                    if (pl.mName != pl.LoadObject.mName)
                        pl.LoadObject.mName = pl.mName;

                    // The proxy's name and centre-of-gravity coordinates are pushed into the load
                    // object, so the dialog starts from the values shown in the grid.
                    CLoadObject loadObject = pl.LoadObject;
                    if (pl.mName != null) 
                        loadObject.mName = pl.mName;

                    loadObject.mXcog = pl.mXcog;
                    loadObject.mYcog = pl.mYcog;
                    loadObject.mZcog = pl.mZcog;
                    
                    IHeavyUnitLoadSupportPoints dialog = _ctrl.HeavyUnitLoadSupportPointsDialog;
                    dialog.InitialiseDialog(_ctrl, loadObject, srNo, copyLoadPoints);

                    bool? result = dialog.ShowModal();
                    // ShowModal returns a nullable bool. Only true counts as OK; false or null
                    // takes the restore path below.
                    if (result.HasValue && result.Value)//OK
                    {
                        // update now the loadObject (CLoadObject) from dialog
                        dialog.UpdateLoadObject(_ctrl.Ship.CompAndLoads.DataSet);
                        // The cell and the proxy take their name back from the load object after
                        // the dialog has updated it, so a rename in the dialog shows in the grid.
                        cell.Value = loadObject.mName;
                        pl.mName = loadObject.mName;


                        //We don't need to do anything more in the single LC case because we have changed the single datatable
                        List<CLoadCondition> selectedLCs = new List<CLoadCondition>();
                        // The load conditions for the selected rows and cells decide whether the
                        // dialog's points are spread to other conditions.
                        GetSelectedLoadingConditionsForSelectedRowsAndCells(selectedLCs);

                        if (selectedLCs.Count > 1)
                        {
                            //Copy the point loads to the other selected load conditions
                            DataRowCollection remainingRows = _pointLoadsDataView.Table.Rows;
                            // The copy is given every row of the point-load view's underlying
                            // table, together with the current condition, the edited proxy and the
                            // dialog.
                            MultiEditOfHeavyUnitLoads.CopyLoadPointsFromDialogToOtherLoadConditions(_currentLoadCondition, pl,
                                remainingRows, selectedLCs,
                                dialog, _ctrl.Ship.CompAndLoads.DataSet);
                        }
                    }
                    else
                    {
                        // On cancel, the load condition is restored by id and the same point load
                        // proxy is made current again.
                        SetCurrentLoadingCondition(savedCLId);
                        SetCurrentPointLoad(pl);
                    }

                }
            }
            //Acceleration link
            else if (cell.OwningColumn == colPLAccelerationLink)
            {
                // The acceleration link needs a control, an acceleration dialog and a current
                // point load.
                PointLoadProxy pl = GetCurrentPointLoad();
                if (_ctrl != null && _ctrl.HeavyUnitLoadAccelerationDialog != null && pl != null)
                {
                    string savedCLId = "";
                    if (_currentLoadCondition?.IsC_OIDNull() == false)
                    {
                        savedCLId = _currentLoadCondition.C_OID;
                    }

                    // The current condition's name, or an empty string, is passed to the dialog
                    // together with the accelerations.
                    string savedCLName = "";
                    CLoadCondition lc = _currentLoadCondition;
                    if (lc?.IsmNameNull() == false)
                    {
                        savedCLName = lc.mName;
                    }

                    // All six accelerations start at zero. If a calculation throws, the dialog
                    // still opens with zeros or with whatever was set before the failure.
                    double xA = 0.0;
                    double yA = 0.0;
                    double zA = 0.0;
                    double xAe = 0.0;
                    double yAe = 0.0;
                    double zAe = 0.0;

                    Cursor cursor = Cursor.Current;
                    try
                    {

                        // The point coordinates are scaled by 0.001 before the rule calls. For
                        // example, an mXcog of 12500 becomes 12.5.
                        double pX = 0.001 * pl.mXcog;
                        double pY = 0.001 * pl.mYcog;
                        double pZ = 0.001 * pl.mZcog;

                        Cursor.Current = Cursors.WaitCursor;

                        // Under HSR only the rule acceleration is calculated, so the three
                        // envelope values stay zero. Other categories fill both sets.
                        if (_ctrl.RuleCategory == CategoryEnum.HSR)
                        {
                            HsrCommandLoad.GetAccelerationsRuleLoad(lc, pX, pY, pZ, ref xA, ref yA, ref zA);
                        }
                        else
                        {
                            MelvenixRv5CommandLoad.GetAccelerationsRuleLoad(lc, pX, pY, pZ, ref xA, ref yA, ref zA);
                            MelvenixRv5CommandLoad.GetAccelerationsHeavyUnitEnvelope(lc, pX, pY, pZ, ref xAe, ref yAe, ref zAe);
                        }

                        // The previous cursor is put back on both the success path and the catch
                        // path.
                        Cursor.Current = cursor;

                        // Each value is rounded to three decimals before display. For example,
                        // 1.23456 becomes 1.235.
                        xA = Math.Round(xA, 3);
                        yA = Math.Round(yA, 3);
                        zA = Math.Round(zA, 3);
                        xAe = Math.Round(xAe, 3);
                        yAe = Math.Round(yAe, 3);
                        zAe = Math.Round(zAe, 3);
                    }
                    catch (Exception ex)
                    {
                        // Calculation errors go only to the console. The user still gets the
                        // dialog.
                        Console.WriteLine("Error when getting rule and envelope acceleration: " + ex.Message);
                        Cursor.Current = cursor;
                    }

                    IHeavyUnitLoadAcceleration dialog = _ctrl.HeavyUnitLoadAccelerationDialog;
                    // The proxy's acceleration value is stored in the load object's mAssemblyId
                    // before the dialog reads the load object.
                    if (pl.mAcceleration != pl.LoadObject.mAssemblyId)
                        pl.LoadObject.mAssemblyId = pl.mAcceleration;

                    CLoadObject loadObject = pl.LoadObject;
                    dialog.InitialiseDialog(loadObject, xA, yA, zA, xAe, yAe, zAe, savedCLName);

                    bool? res = dialog.ShowModal();

                    // Only an explicit true applies the change. The text returned by
                    // UpdateLoadObject becomes the cell value.
                    if (res == true)//OK
                    {
                        // update now the loadObject (CLoadObject) from dialog
                        cell.Value = dialog.UpdateLoadObject(ref loadObject);
                    }
                    else
                    {
                        // On cancel the load condition is restored by id and the point load is
                        // made current again.
                        SetCurrentLoadingCondition(savedCLId);
                        SetCurrentPointLoad(pl);
                    }
                }
            }
        }

        /// <summary>
        /// The load-case combo box is given a new list only for rule category 4 with the container
        /// carrier notation, outside fatigue, and only while its editing control is showing.
        /// </summary>
        protected override void EditingControlShowingLoadingConditions()
        {
            if (_ctrl.RuleCategory == 4 &&
                _ctrl.ClassNotationContainerCarrier &&
                !IsFatigue &&
                dataGridViewLoadingConditions.CurrentCell != null &&
                dataGridViewLoadingConditions.CurrentCell.OwningColumn == colLoadCase &&
                dataGridViewLoadingConditions.EditingControl != null)//load case column under new container carrier class notation
            {
                CLoadCondition loadCond = GetCurrentLoadingCondition();
                if (loadCond != null)
                {
                    // The editing control on the load-case column must be a combo box control. Any
                    // other control type would make this cast throw.
                    DataGridViewComboBoxEditingControl comboBox = (DataGridViewComboBoxEditingControl)dataGridViewLoadingConditions.EditingControl;
                    HSRLoadScenarioEnum loadScenario = FEMCommands_LoadConditions.GetCSISLoadConditionLoadScenario(loadCond);
                    // Harbour, flooding, testing and special operation scenarios get the static
                    // load cases, and Seagoing_Ex gets the dynamic ones. Any other scenario keeps
                    // whatever list the combo box already has.
                    switch (loadScenario)
                    {
                        case HSRLoadScenarioEnum.Harbour_S:
                        case HSRLoadScenarioEnum.Flooding_S:
                        case HSRLoadScenarioEnum.Testing:
                        case HSRLoadScenarioEnum.SpecialOperation_S:
                            comboBox.DataSource = HSRLoadCase.DataSourceStatic;
                            break;
                        case HSRLoadScenarioEnum.Seagoing_Ex:
                            comboBox.DataSource = HSRLoadCase.DataSourceDynamic;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// For GALRETO_1996, the bay column's dropdown list is rebuilt for the current compartment
        /// load each time its editor is shown.
        /// </summary>
        protected override void EditingControlShowingCompLoads()
        {
            if ((_ctrl.RuleCategory == CategoryEnum.GALRETO_1996) &&
                dataGridViewCompartmentLoads.CurrentCell != null &&
                dataGridViewCompartmentLoads.CurrentCell.OwningColumn == colContainerBay &&
                dataGridViewCompartmentLoads.EditingControl != null)//bay column
            {
                DataGridViewComboBoxEditingControl comboBox = (DataGridViewComboBoxEditingControl)dataGridViewCompartmentLoads.EditingControl;

                CCompLoadAttr currCLA = GetCurrentCompartmentLoadAttr();
                var dataSource = CreateContainerBaysDataSource(currCLA);
                comboBox.DataSource = dataSource;
            }
        }

        /// <summary>
        /// A mouse-down on a bay cell rebuilds that cell's dropdown list from its own row, so each
        /// row can list different bays. A mouse-down on the temperature column fills in a missing
        /// description.
        /// </summary>
        protected override void CellMouseDownCompLoads(DataGridViewCell cell)
        {
            if (cell?.OwningColumn != null && cell.OwningRow != null)
            {
                if ((cell.OwningColumn == colContainerBay) && (cell is DataGridViewComboBoxCell))//bay column
                {
                    // The row must be bound through a DataRowView whose row is a CCompLoadAttr,
                    // because the cast below is direct.
                    DataRowView drv = (DataRowView)cell.OwningRow.DataBoundItem;
                    if (drv?.Row != null)
                    {
                        DataGridViewComboBoxCell comboCell = (DataGridViewComboBoxCell)cell;
                        CCompLoadAttr currCLA = (CCompLoadAttr)drv.Row;
                        
                        var dataSource = CreateContainerBaysDataSource(currCLA);
                        comboCell.DataSource = dataSource;
                    }
                }
                else if ((cell.OwningColumn == colCLTemperatureLink) && (!cell.ReadOnly) && (cell.OwningRow.DataBoundItem != null))//temperature column
                {
                    DataRowView drv = cell.OwningRow.DataBoundItem as DataRowView;
                    CCompLoadAttr currCLA = drv?.Row as CCompLoadAttr;
                    if (currCLA != null)
                    {
                        if (currCLA.IsmTemperatureLoadDescriptionNull())
                        {
                            currCLA.mTemperatureLoadDescription = "<none>";
                            cell.Value = "none";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Entering a cell by keyboard runs the same preparation as a mouse-down, so bay lists and
        /// temperature defaults are set either way.
        /// </summary>
        protected override void CellEnterCompLoads(DataGridViewCell cell)
        {
            this.CellMouseDownCompLoads(cell);
        }
        #endregion

        /// <summary>
        /// Event handler to handle a change in the loading selection in the hatch cover arrangement view
        /// </summary>
        public void OnSelectionInHatchCoverArrViewChanged(List<CHatchCoverArr> hatchCoverArrangements,
            CHatchCoverArr currentHatchCoverArr, EventArgs e)
        {
            // The hatch cover view's selection is forwarded to the grid, so the grid follows the
            // arrangements picked there.
            UpdateGridSelectionFromHatchCoverView(hatchCoverArrangements, currentHatchCoverArr);
        }

        /// <summary>
        /// Event handler to handle a change in the cranes selected in the hatch cover arrangement view
        /// </summary>
        public void OnCraneSelectionInHatchCoverViewChanged(List<CCraneLoadsRow> selectedCranes, CCraneLoadsRow currentCrane, EventArgs e)
        {
            // The cranes picked in the hatch cover view are forwarded to the crane selection in
            // the grid.
            UpdateCraneSelectionFromHatchCoverView(selectedCranes, currentCrane);
        }

		#region Cell Content event handlers

		/// <summary>
		/// A null cell ends the click at once.
		/// </summary>
		protected override void OnButtonCellContentClick(DataGridViewCell cell)
        {
            if (cell == null)
            {
                return;
            }

            // Only editable button cells with a column are handled.
            if (cell.ReadOnly ||
                cell is not DataGridViewButtonCell ||
                cell.OwningColumn == null)
                return;

            //Still water vertical moment button
            if (cell is DataGridViewHGLoadCurveCell)
            {
                CLoadCondition loadCondition = GetLoadingConditionDataRow(cell.OwningRow);
                if (loadCondition != null)
                {
                    List<CSRCurveHogOrSag> permittedHog = new();
                    string loadCondName = "";
                    if (loadCondition.IsmNameNull() == false)
                    {
                        loadCondName = loadCondition.mName;
                    }

                    // Intact and Fatigue differ only in the curve condition passed to the
                    // selection dialog. Both allow hogging, minimum hogging and ballast curves.
                    // Other condition types do nothing.
                    switch (ConditionType)
                    {
                        case ConditionTypeEnum.Intact:
                            if (cell.OwningColumn == colStillWaterVerticalMomentButton)
                            {
                                permittedHog.Add(CSRCurveHogOrSag.Hogging);
                                permittedHog.Add(CSRCurveHogOrSag.MinHogging);
                                permittedHog.Add(CSRCurveHogOrSag.Ballast);

                                //Get the current value for curveSWBM
                                CMomentAndShearForceCurves curveSWBM =
                                    MelvenixRv5Command.GetStillWaterBendingMomentCurve(loadCondition);
                                CMomentAndShearForceCurves newCurveSWBM;
                                // Only when the dialog returns true is the new curve stored and
                                // the loading-condition buttons refreshed. Otherwise the existing
                                // curve stays.
                                if (SelectHullGirderLoadCurveFromDialog(curveSWBM, loadCondName,
                                        CSRCurveBendingOrShear.Bending, CSRCurveStillwaterOrWave.Stillwater,
                                        CSRCurveCondition.Seagoing, permittedHog, out newCurveSWBM) == true)
                                {
                                    MelvenixRv5Command.SetStillWaterBendingMomentCurve(loadCondition, newCurveSWBM);
                                    UpdateLoadingConditionsButtons();
                                }
                            }

                            break;
                        case ConditionTypeEnum.Fatigue:

                            if (cell.OwningColumn == colStillWaterVerticalMomentButton)
                            {
                                permittedHog.Add(CSRCurveHogOrSag.Hogging);
                                permittedHog.Add(CSRCurveHogOrSag.MinHogging);
                                permittedHog.Add(CSRCurveHogOrSag.Ballast);

                                //Get the current value for curveSWBM
                                CMomentAndShearForceCurves curveSWBM =
                                    MelvenixRv5Command.GetStillWaterBendingMomentCurve(loadCondition);
                                CMomentAndShearForceCurves newCurveSWBM;
                                if (SelectHullGirderLoadCurveFromDialog(curveSWBM, loadCondName,
                                        CSRCurveBendingOrShear.Bending, CSRCurveStillwaterOrWave.Stillwater,
                                        CSRCurveCondition.Fatigue, permittedHog, out newCurveSWBM) == true)
                                {
                                    MelvenixRv5Command.SetStillWaterBendingMomentCurve(loadCondition, newCurveSWBM);
                                    UpdateLoadingConditionsButtons();
                                }
                            }

                            break;
                        default:
                            break;
                    }
                }
            }

        }

        #endregion

        protected override void CreateStandardLoadingConditions(bool createTankLoadForCombinationCarrier = false)
        {
            // Updates are held back while the conditions are created and selected, and are resumed
            // before the current-cell handler runs.
            StopUpdate();

            // Whether the grid was empty is taken before creation, because after creation the
            // count includes the new rows.
            bool gridIsEmpty = (_loadCondsDataView.Count == 0);

            // Create the standard load conditions
            var newLCs = new List<CLoadCondition>();
            // The first argument is the inverse of IsFatigue. The new conditions are collected in
            // newLCs.
            CreateStandardLoadConditions(!IsFatigue, newLCs, createTankLoadForCombinationCarrier);
            if (newLCs.Count > 0)
            {
                _ctrl.UpdateTemporaryCompLoadAttrColumns();
                // The first new condition becomes current, and every new condition is selected
                // before the selection is narrowed to the first one below.
                SetCurrentLoadingCondition(newLCs[0]);
                foreach (var cl in newLCs)
                {
                    SelectLoadingCondition(cl);
                    // this must be already set - just to be sure
                    cl.mFeAnalysisLoadId = FeAnalysisId.ToString(); // any load condition of analysis type static can't be of rule base lashing or main supporting structur type
                    // This reads as: a non-null type equal to 13, 2 or 3. Only these types get a
                    // new acceleration and dynamic pressure.
                    if (cl.IsmAnalysisTypeNull() == false && (cl.mAnalysisType == 13 ||// FEM CSR Mixed Rule-/LC-based analysis / Fatigue
                                                                                      //2 is FEI_STATIC(CSR rule-based analysis) fei_fine_mesh(main supporting structure analyses)
                                                                                      //3 is fei_local_mesh (rule based lashing analyses)
                        (cl.mAnalysisType == 2 || cl.mAnalysisType == 3)))
                    {
                        //create new acceleration and dynamic pressure for the load condition
                        CreateNewAccelerationForLoadCondition(cl);
                        CreateNewDynamicPressForLoadCondition(cl);
                    }
                }
            }

            // The standard loads are selected during the grid drawing.
            // TEMP data table, if needed, has been set in the above method
            SelectOnlyFirstNewLoadingCondition();
            // Updates resume only after the new conditions are set up and selected.
            ContinueUpdate();

            // Check if the datagridView.CurrentRow has been set to -1.
            // This means that the user has been editing when this method
            //  has been called, which is usually impossible
            if (gridIsEmpty)
            {
                // When the grid started empty, the current-cell handler is called by hand with
                // null sender and arguments.
                dataGridViewLoadingConditions_CurrentCellChanged(null, null);
            }
            // We want to update the Data tables as well to prepare them for writing to
            // the xml file
            _ctrl.CrossSectionComponent.Commands.NotifyTableInfoChanged();
        }

        /// <summary>
        /// Returns true at once when special operations apply; a null anywhere in that chain counts
        /// as not applicable. Otherwise the draught must be set and positive, or the user sees a
        /// message and false is returned. For example, a draught of 0 gives false and 8.5 gives
        /// true.
        /// </summary>
        protected override bool CheckInputRequiredForDynamicPressure(CLoadCondition loadCond)
        {
            bool pressureUpdateAllowed = true;
            // Check to see whether the pressure can be calculated.
            if (ShipData?.CsisShip?.ShipData?.IsSpecialOperationsApplicable ?? false) 
            {
                return pressureUpdateAllowed;
            }
            if (loadCond.IsmDraughtNull() || loadCond.mDraught <= 0)
            {
                pressureUpdateAllowed = false;
                MessageBox.Show("Please specify draught for the load case first", "Missing input for pressure calculation",
                    MessageBoxButtons.OK);
                return pressureUpdateAllowed;
            }
            return pressureUpdateAllowed;
        } //end checkInputRequiredForDynamicPressure

        protected override void CreateNewLoadingCondition()
        {
            // The method returns before StopUpdate when either dataset is missing, so a stop
            // without a matching continue cannot happen on that path.
            if (_ctrl.Ship.ShipData.DataSet is null) return;

            CompAndLoadsDS cDS = _ctrl.Ship.CompAndLoads.DataSet;

            if (cDS is null) return;

            StopUpdate();

            // The new condition is named "New_LC" and takes the selected vessel, the condition
            // type and the current data version.
            CLoadCondition lc = csisCompAndLoadsDSF.CreateLoadCondition(cDS, Guid.NewGuid(), _ctrl.SelectedVesselId,
                _loadConditionType, "New_LC", _currentDataVersion);
            
            if (lc != null)
            {
                lc.mFeAnalysisLoadId = FeAnalysisId.ToString(); // any load condition of analysis type static can't be of rule base lashing or main supporting structur type
                int ruleCategory = _ctrl.RuleCategory;
                
                // HSR, MELVENIX_RV_2004_July and GALRETO_1996 all get the same default data from
                // the HSR commands. Other categories keep the defaults set at creation.
                switch (ruleCategory)
                {
                    case CategoryEnum.HSR:
                    {
                        HsrCommandLoad.SetDefaultLoadingConditionData(lc, _currentMidHoldNo, IsFatigue);
                    }
                        break;
                    case CategoryEnum.MELVENIX_RV_2004_July: 
                    case CategoryEnum.GALRETO_1996:
                    {
                        HsrCommandLoad.SetDefaultLoadingConditionData(lc, _currentMidHoldNo, IsFatigue);
                    }
                        break;
                    default:
                        break;

                }
                // Set the current load condition to this row
                SetCurrentLoadingCondition(lc);
                SelectLoadingCondition(lc);
            }
            // Updates resume even when creation returned null.
            ContinueUpdate();
        }

        /// <summary>
        /// Duplicates every selected load condition. When nothing is selected, it returns without
        /// stopping updates.
        /// </summary>
        protected override void DuplicateLoadingConditions()
        {
            if (_ctrl.Ship.ShipData.DataSet is null) return;

            CompAndLoadsDS cDS = _ctrl.Ship.CompAndLoads.DataSet;

            if (cDS is null) return;

            List<CLoadCondition> selectedLCs = new List<CLoadCondition>();
            GetSelectedLoadingConditionsForSelectedRowsAndCells(selectedLCs);
            if (selectedLCs.Count > 0)
            {
                // A pending cell edit is committed first, so the copies include the value that was
                // being typed.
                dataGridViewLoadingConditions.CommitEdit(DataGridViewDataErrorContexts.Commit);
                StopUpdate();
                List<CLoadCondition> newLCs = new List<CLoadCondition>();
                foreach (CLoadCondition lc in selectedLCs)
                {
                    if (lc != null)
                    {
                        //get the original name, attach copy to it
                        string newName = "Copy_of_";
                        // The copy's name is "Copy_of_" followed by the source name. For example,
                        // "Ballast" becomes "Copy_of_Ballast", and an unnamed source gives just
                        // "Copy_of_".
                        if (!lc.IsmNameNull())
                        {
                            newName += lc.mName;
                        }

                        CLoadCondition newLC = LoadConditionDSF.DuplicateLoadingCondition(lc, cDS, _ctrl.SelectedVesselId,
                            _currentDataVersion, newName, _ctrl.HeavyUnitLoadSupportPointsDialog);
                        // Sources that are null or fail to duplicate are skipped, so fewer copies
                        // than selected conditions can result.
                        if (newLC != null)
                        {
                            newLCs.Add(newLC);
                        }
                    }
                }
                bool first = true;
                foreach (CLoadCondition lc in newLCs)
                {
                    //An update was stopped just before the duplication was started, 
                    //via a call to UpdateCompLoadAttr (as currently happens when a copy and paste is done)
                    //In this case this point load copy business is moved from the
                    //copy and paste to here
                    UpdatePointLoadProxyWithNewPointLoads(lc);
                    // Only the first copy becomes current, and every copy is selected.
                    if (first)
                    {
                        first = false;
                        SetCurrentLoadingCondition(lc);
                    }
                    SelectLoadingCondition(lc);
                }
                // The temporary compartment-load columns are refreshed and the table change is
                // announced before updates resume.
                _ctrl.UpdateTemporaryCompLoadAttrColumns();
                _ctrl.CrossSectionComponent.Commands.NotifyTableInfoChanged();
                ContinueUpdate();
                // The point load filter is refreshed only when more than one condition was
                // duplicated.
                if (selectedLCs.Count > 1)
                {
                    UpdatePointLoadsFilter();
                }

            }


        }
    }
}
