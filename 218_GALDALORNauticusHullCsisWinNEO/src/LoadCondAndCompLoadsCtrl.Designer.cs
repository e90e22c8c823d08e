namespace GALDALOR.Nauticus.Hull.CsisWinNEO;

public partial class LoadCondAndCompLoadsCtrl : CtrlToolBase
{
    protected void GetSelectedDeckLoads(global::System.Collections.Generic.List<global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CDistributedLoadRow> selectedDeckLoads)
    {
        if (selectedDeckLoads == null)
            return;

        global::System.Collections.Generic.List<global::System.Windows.Forms.DataGridViewRow> selectedRows = new global::System.Collections.Generic.List<global::System.Windows.Forms.DataGridViewRow>();
        GetSelectedDeckLoadDataGridViewRows(selectedRows);
        foreach (global::System.Windows.Forms.DataGridViewRow selectedRow in selectedRows)
        {
            if (selectedRow != null)
            {
                global::System.Data.DataRowView drv = (global::System.Data.DataRowView)selectedRow.DataBoundItem;
                if (drv != null && drv.Row != null)
                {
                    global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CDistributedLoadRow deckLoadRow = (global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CDistributedLoadRow)drv.Row;
                    selectedDeckLoads.Add(deckLoadRow);
                }
            }
        }
    }

    protected void GetAllDeckLoadsInGrid(global::System.Collections.Generic.List<global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CDistributedLoadRow> deckLoads)
    {
        if (deckLoads == null)
            return;

        foreach (global::System.Windows.Forms.DataGridViewRow selectedRow in dataGridViewDeckLoads.Rows)
        {
            if (selectedRow != null)
            {
                global::System.Data.DataRowView drv = (global::System.Data.DataRowView)selectedRow.DataBoundItem;
                if (drv != null && drv.Row != null)
                {
                    global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CDistributedLoadRow deckLoadRow = (global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CDistributedLoadRow)drv.Row;
                    deckLoads.Add(deckLoadRow);
                }
            }
        }
    }

    protected global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CDistributedLoadRow GetCurrentDeckLoad()
    {
        global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CDistributedLoadRow selectedDeckLoad = null;
        if (dataGridViewDeckLoads.CurrentRow != null)
        {
            global::System.Data.DataRowView drv = (global::System.Data.DataRowView)dataGridViewDeckLoads.CurrentRow.DataBoundItem;
            if (drv != null && drv.Row != null)
                selectedDeckLoad = (global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CDistributedLoadRow)drv.Row;
        }
        return selectedDeckLoad;
    }

    protected void SelectDeckLoad(global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CDistributedLoadRow deckLoad)
    {
        if (deckLoad == null)
            return;

        global::System.Windows.Forms.DataGridViewRow row = GetDeckLoadDataGridViewRow(deckLoad);
        if (row != null)
            row.Selected = true;
    }

    protected void SetCurrentDeckLoad(global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CDistributedLoadRow deckLoad)
    {
        if (deckLoad == null)
            return;

        global::System.Windows.Forms.DataGridViewRow row = GetDeckLoadDataGridViewRow(deckLoad);
        if (row != null && row.Cells.Count > 0 && row.Cells[0].Visible == true)
            dataGridViewDeckLoads.CurrentCell = row.Cells[0];
        else if (row != null && row.Cells.Count > 1 && row.Cells[1].Visible == true)
            dataGridViewDeckLoads.CurrentCell = row.Cells[1];
    }

    private void SetCurrentDeckLoadCell(global::System.Windows.Forms.DataGridViewCell cell)
    {
        if (cell == null)
            return;

        bool found = false;
        for (int i = 0; i < dataGridViewDeckLoads.Rows.Count && found == false; i++)
        {
            found = dataGridViewDeckLoads.Rows[i].Cells.Contains(cell);
        }

        if (found == true)
            dataGridViewDeckLoads.CurrentCell = cell;
    }

    private global::System.Windows.Forms.DataGridViewRow GetDeckLoadDataGridViewRow(global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CDistributedLoadRow deckLoad)
    {
        if (deckLoad == null)
            return null;

        global::System.Windows.Forms.DataGridViewRow foundRow = null;
        for (int i = 0; i < dataGridViewDeckLoads.Rows.Count && foundRow == null; i++)
        {
            global::System.Windows.Forms.DataGridViewRow gridRow = dataGridViewDeckLoads.Rows[i];
            if (gridRow != null && gridRow.DataBoundItem != null &&
               ((global::System.Data.DataRowView)gridRow.DataBoundItem).Row == deckLoad)
            {
                foundRow = gridRow;
            }
        }
        return foundRow;
    }

    protected void GetSelectedWheelLoadDataGridViewRows(global::System.Collections.Generic.List<global::System.Windows.Forms.DataGridViewRow> dataGridViewRows)
    {
        if (dataGridViewRows == null)
            return;

        if (dataGridViewWheelLoads.SelectedRows.Count > 0)
        {
            foreach (global::System.Windows.Forms.DataGridViewRow row in dataGridViewWheelLoads.SelectedRows)
            {
                dataGridViewRows.Add(row);
            }
        }
        else if (dataGridViewWheelLoads.CurrentRow != null)
        {
            dataGridViewRows.Add(dataGridViewWheelLoads.CurrentRow);
        }
    }

    protected void GetWheelLoadDataGridViewRowsWhereCellsSelected(global::System.Collections.Generic.List<global::System.Windows.Forms.DataGridViewRow> selectedRows)
    {
        if (selectedRows == null)
            return;

        global::System.Collections.Generic.List<global::System.Windows.Forms.DataGridViewColumn> columnsNotMultiEditable = new global::System.Collections.Generic.List<global::System.Windows.Forms.DataGridViewColumn>();
        foreach (global::System.Windows.Forms.DataGridViewColumn column in dataGridViewWheelLoads.Columns)
        {
            global::GALDALOR.Nauticus.Hull.CsisWinNEO.DataGridColumnDisableManager colDisableManager = column.Tag as global::GALDALOR.Nauticus.Hull.CsisWinNEO.DataGridColumnDisableManager;
            if (colDisableManager != null && colDisableManager.IsMultiEditable == false)
                columnsNotMultiEditable.Add(column);
        }

        foreach (global::System.Windows.Forms.DataGridViewRow row in dataGridViewWheelLoads.Rows)
        {
            if (row != null)
            {
                bool wheelLoadCellSelected = false;
                for (int j = 0; j < row.Cells.Count && wheelLoadCellSelected == false; j++)
                {
                    global::System.Windows.Forms.DataGridViewCell wheelLoadCell = row.Cells[j];
                    if (wheelLoadCell != null && wheelLoadCell.ReadOnly == false && !columnsNotMultiEditable.Contains(wheelLoadCell.OwningColumn))
                        wheelLoadCellSelected = wheelLoadCell.Selected;
                }
                if (wheelLoadCellSelected == true)
                    selectedRows.Add(row);
            }
        }
    }

    protected void GetSelectedWheelLoads(global::System.Collections.Generic.List<global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CWheelLoadRow> selectedWheelLoads)
    {
        if (selectedWheelLoads == null)
            return;

        global::System.Collections.Generic.List<global::System.Windows.Forms.DataGridViewRow> selectedRows = new global::System.Collections.Generic.List<global::System.Windows.Forms.DataGridViewRow>();
        GetSelectedWheelLoadDataGridViewRows(selectedRows);
        foreach (global::System.Windows.Forms.DataGridViewRow selectedRow in selectedRows)
        {
            if (selectedRow != null)
            {
                global::System.Data.DataRowView drv = (global::System.Data.DataRowView)selectedRow.DataBoundItem;
                if (drv != null && drv.Row != null)
                {
                    global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CWheelLoadRow selectedRow2 = (global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CWheelLoadRow)drv.Row;
                    selectedWheelLoads.Add(selectedRow2);
                }
            }
        }
    }

    protected void GetAllWheelLoadsInGrid(global::System.Collections.Generic.List<global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CWheelLoadRow> wheelLoads)
    {
        if (wheelLoads == null)
            return;

        foreach (global::System.Windows.Forms.DataGridViewRow selectedRow in dataGridViewWheelLoads.Rows)
        {
            if (selectedRow != null)
            {
                global::System.Data.DataRowView drv = (global::System.Data.DataRowView)selectedRow.DataBoundItem;
                if (drv != null && drv.Row != null)
                {
                    wheelLoads.Add(((global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CWheelLoadRow)drv.Row));
                }
            }
        }
    }

    protected global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CWheelLoadRow GetCurrentWheelLoad()
    {
        global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CWheelLoadRow selectedWheelLoad = null;
        if (dataGridViewWheelLoads.CurrentRow != null)
        {
            global::System.Data.DataRowView drv = (global::System.Data.DataRowView)dataGridViewWheelLoads.CurrentRow.DataBoundItem;
            if (drv != null && drv.Row != null)
                selectedWheelLoad = (global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CWheelLoadRow)drv.Row;
        }
        return selectedWheelLoad;
    }

    protected void SelectWheelLoad(global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CWheelLoadRow wheelLoad)
    {
        if (wheelLoad == null)
            return;

        global::System.Windows.Forms.DataGridViewRow row = GetWheelLoadDataGridViewRow(wheelLoad);
        if (row != null)
            row.Selected = true;
    }

    protected void SetCurrentWheelLoad(global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CWheelLoadRow wheelLoad)
    {
        if (wheelLoad == null)
            return;

        global::System.Windows.Forms.DataGridViewRow row = GetWheelLoadDataGridViewRow(wheelLoad);
        if (row != null && row.Cells.Count > 0)
            dataGridViewWheelLoads.CurrentCell = row.Cells[0];
    }

    private void SetCurrentWheelLoadCell(global::System.Windows.Forms.DataGridViewCell cell)
    {
        if (cell == null)
            return;

        bool found = false;
        for (int i = 0; i < dataGridViewWheelLoads.Rows.Count && found == false; i++)
        {
            found = dataGridViewWheelLoads.Rows[i].Cells.Contains(cell);
        }

        if (found == true)
            dataGridViewWheelLoads.CurrentCell = cell;
    }

    private global::System.Windows.Forms.DataGridViewRow GetWheelLoadDataGridViewRow(global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CWheelLoadRow wheelLoad)
    {
        if (wheelLoad == null)
            return null;

        global::System.Windows.Forms.DataGridViewRow foundRow = null;
        for (int i = 0; i < dataGridViewWheelLoads.Rows.Count && foundRow == null; i++)
        {
            global::System.Windows.Forms.DataGridViewRow gridRow = dataGridViewWheelLoads.Rows[i];
            if (gridRow != null && gridRow.DataBoundItem != null &&
               ((global::System.Data.DataRowView)gridRow.DataBoundItem).Row == wheelLoad)
            {
                foundRow = gridRow;
            }
        }
        return foundRow;
    }

    protected void GetSelectedPointLoadDataGridViewRows(global::System.Collections.Generic.List<global::System.Windows.Forms.DataGridViewRow> dataGridViewRows)
    {
        if (dataGridViewRows == null)
            return;

        if (dataGridViewPointLoads.SelectedRows.Count > 0)
        {
            foreach (global::System.Windows.Forms.DataGridViewRow row in dataGridViewPointLoads.Rows)
            {
                if (row.Selected)
                {
                    dataGridViewRows.Add(row);
                }
            }
        }
        else if (dataGridViewPointLoads.CurrentRow != null)
        {
            dataGridViewRows.Add(dataGridViewPointLoads.CurrentRow);
        }
    }

    protected void GetPointLoadDataGridViewRowsWhereCellsSelected(global::System.Collections.Generic.List<global::System.Windows.Forms.DataGridViewRow> selectedRows)
    {
        if (selectedRows == null)
            return;

        global::System.Collections.Generic.List<global::System.Windows.Forms.DataGridViewColumn> columnsNotMultiEditable = new global::System.Collections.Generic.List<global::System.Windows.Forms.DataGridViewColumn>();
        foreach (global::System.Windows.Forms.DataGridViewColumn column in dataGridViewPointLoads.Columns)
        {
            global::GALDALOR.Nauticus.Hull.CsisWinNEO.DataGridColumnDisableManager colDisableManager = column.Tag as global::GALDALOR.Nauticus.Hull.CsisWinNEO.DataGridColumnDisableManager;
            if (colDisableManager != null && colDisableManager.IsMultiEditable == false)
                columnsNotMultiEditable.Add(column);
        }

        foreach (global::System.Windows.Forms.DataGridViewRow row in dataGridViewPointLoads.Rows)
        {
            if (row != null)
            {
                bool pointLoadCellSelected = false;
                for (int j = 0; j < row.Cells.Count && pointLoadCellSelected == false; j++)
                {
                    global::System.Windows.Forms.DataGridViewCell pointLoadCell = row.Cells[j];
                    if (pointLoadCell != null && pointLoadCell.ReadOnly == false && !columnsNotMultiEditable.Contains(pointLoadCell.OwningColumn))
                        pointLoadCellSelected = pointLoadCell.Selected;
                }
                if (pointLoadCellSelected == true)
                    selectedRows.Add(row);
            }
        }
    }

    protected void GetSelectedPointLoads(global::System.Collections.Generic.List<global::GALDALOR.Nauticus.Hull.CsisWinNEO.Models.PointLoadProxy> selectedPointLoads)
    {
        if (selectedPointLoads == null)
            return;

        global::System.Collections.Generic.List<global::System.Windows.Forms.DataGridViewRow> selectedRows = new global::System.Collections.Generic.List<global::System.Windows.Forms.DataGridViewRow>();
        //First see if there are editable cells selected in multieditable columns
        GetPointLoadDataGridViewRowsWhereCellsSelected(selectedRows);
        if (selectedRows.Count <= 0)
            GetSelectedPointLoadDataGridViewRows(selectedRows);

        foreach (global::System.Windows.Forms.DataGridViewRow selectedRow in selectedRows)
        {
            if (selectedRow != null)
            {
                global::System.Data.DataRowView drv = (global::System.Data.DataRowView)selectedRow.DataBoundItem;
                if (drv != null && drv.Row != null)
                {
                    global::GALDALOR.Nauticus.Hull.CsisWinNEO.Models.PointLoadProxy selectedRow2 = (global::GALDALOR.Nauticus.Hull.CsisWinNEO.Models.PointLoadProxy)(object)drv.Row;
                    selectedPointLoads.Add(selectedRow2);
                }
            }
        }
    }

    protected void GetAllPointLoadsInGrid(global::System.Collections.Generic.List<global::GALDALOR.Nauticus.Hull.CsisWinNEO.Models.PointLoadProxy> pointLoads)
    {
        if (pointLoads == null)
            return;

        foreach (global::System.Windows.Forms.DataGridViewRow selectedRow in dataGridViewPointLoads.Rows)
        {
            if (selectedRow != null)
            {
                global::System.Data.DataRowView drv = (global::System.Data.DataRowView)selectedRow.DataBoundItem;
                if (drv != null && drv.Row != null)
                {
                    pointLoads.Add(((global::GALDALOR.Nauticus.Hull.CsisWinNEO.Models.PointLoadProxy)(object)drv.Row));
                }
            }
        }
    }

    protected global::GALDALOR.Nauticus.Hull.CsisWinNEO.Models.PointLoadProxy GetCurrentPointLoad()
    {
        global::GALDALOR.Nauticus.Hull.CsisWinNEO.Models.PointLoadProxy selectedPointLoad = null;
        if (dataGridViewPointLoads.CurrentRow != null)
        {
            global::System.Data.DataRowView drv = (global::System.Data.DataRowView)dataGridViewPointLoads.CurrentRow.DataBoundItem;
            if (drv != null && drv.Row != null)
                selectedPointLoad = (global::GALDALOR.Nauticus.Hull.CsisWinNEO.Models.PointLoadProxy)(object)drv.Row;
        }
        return selectedPointLoad;
    }

    protected void SelectPointLoad(global::GALDALOR.Nauticus.Hull.CsisWinNEO.Models.PointLoadProxy pointLoad)
    {
        if (pointLoad == null)
            return;

        global::System.Windows.Forms.DataGridViewRow row = GetPointLoadDataGridViewRow(pointLoad);
        if (row != null)
            row.Selected = true;
    }

    protected void SetCurrentPointLoad(global::GALDALOR.Nauticus.Hull.CsisWinNEO.Models.PointLoadProxy pointLoad)
    {
        if (pointLoad == null)
            return;

        global::System.Windows.Forms.DataGridViewRow row = GetPointLoadDataGridViewRow(pointLoad);
        if (row != null && row.Cells.Count > 0)
            dataGridViewPointLoads.CurrentCell = row.Cells[0];
    }

    private void SetCurrentPointLoadCell(global::System.Windows.Forms.DataGridViewCell cell)
    {
        if (cell == null)
            return;

        bool found = false;
        for (int i = 0; i < dataGridViewPointLoads.Rows.Count && found == false; i++)
        {
            found = dataGridViewPointLoads.Rows[i].Cells.Contains(cell);
        }

        if (found == true)
            dataGridViewPointLoads.CurrentCell = cell;
    }

    private global::System.Windows.Forms.DataGridViewRow GetPointLoadDataGridViewRow(global::GALDALOR.Nauticus.Hull.CsisWinNEO.Models.PointLoadProxy pointLoad)
    {
        if (pointLoad == null)
            return null;

        global::System.Windows.Forms.DataGridViewRow foundRow = null;
        for (int i = 0; i < dataGridViewPointLoads.Rows.Count && foundRow == null; i++)
        {
            global::System.Windows.Forms.DataGridViewRow gridRow = dataGridViewPointLoads.Rows[i];
            if (gridRow != null && gridRow.DataBoundItem != null &&
               (object)((global::System.Data.DataRowView)gridRow.DataBoundItem).Row == (object)pointLoad)
            {
                foundRow = gridRow;
            }
        }
        return foundRow;
    }

    protected void GetSelectedCraneLoadDataGridViewRows(global::System.Collections.Generic.List<global::System.Windows.Forms.DataGridViewRow> dataGridViewRows)
    {
        if (dataGridViewRows == null)
            return;

        if (dataGridViewCraneLoads.SelectedRows.Count > 0)
        {
            foreach (global::System.Windows.Forms.DataGridViewRow row in dataGridViewCraneLoads.SelectedRows)
            {
                dataGridViewRows.Add(row);
            }
        }
        else if (dataGridViewCraneLoads.CurrentRow != null)
        {
            dataGridViewRows.Add(dataGridViewCraneLoads.CurrentRow);
        }
    }

    protected void GetCraneLoadDataGridViewRowsWhereCellsSelected(global::System.Collections.Generic.List<global::System.Windows.Forms.DataGridViewRow> selectedRows)
    {
        if (selectedRows == null)
            return;

        global::System.Collections.Generic.List<global::System.Windows.Forms.DataGridViewColumn> columnsNotMultiEditable = new global::System.Collections.Generic.List<global::System.Windows.Forms.DataGridViewColumn>();
        foreach (global::System.Windows.Forms.DataGridViewColumn column in dataGridViewCraneLoads.Columns)
        {
            global::GALDALOR.Nauticus.Hull.CsisWinNEO.DataGridColumnDisableManager colDisableManager = column.Tag as global::GALDALOR.Nauticus.Hull.CsisWinNEO.DataGridColumnDisableManager;
            if (colDisableManager != null && colDisableManager.IsMultiEditable == false)
                columnsNotMultiEditable.Add(column);
        }

        foreach (global::System.Windows.Forms.DataGridViewRow row in dataGridViewCraneLoads.Rows)
        {
            if (row != null)
            {
                bool craneLoadCellSelected = false;
                for (int j = 0; j < row.Cells.Count && craneLoadCellSelected == false; j++)
                {
                    global::System.Windows.Forms.DataGridViewCell craneLoadCell = row.Cells[j];
                    if (craneLoadCell != null && craneLoadCell.ReadOnly == false && !columnsNotMultiEditable.Contains(craneLoadCell.OwningColumn))
                        craneLoadCellSelected = craneLoadCell.Selected;
                }
                if (craneLoadCellSelected == true)
                    selectedRows.Add(row);
            }
        }
    }

    protected void GetSelectedCraneLoads(global::System.Collections.Generic.List<global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CCraneLoadsRow> selectedCraneLoads)
    {
        if (selectedCraneLoads == null)
            return;

        global::System.Collections.Generic.List<global::System.Windows.Forms.DataGridViewRow> selectedRows = new global::System.Collections.Generic.List<global::System.Windows.Forms.DataGridViewRow>();
        GetSelectedCraneLoadDataGridViewRows(selectedRows);

        foreach (global::System.Windows.Forms.DataGridViewRow selectedRow in selectedRows)
        {
            if (selectedRow != null)
            {
                global::System.Data.DataRowView drv = (global::System.Data.DataRowView)selectedRow.DataBoundItem;
                if (drv != null && drv.Row != null)
                {
                    global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CCraneLoadsRow selectedRow2 = (global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CCraneLoadsRow)drv.Row;
                    selectedCraneLoads.Add(selectedRow2);
                }
            }
        }
    }

    protected void GetAllCraneLoadsInGrid(global::System.Collections.Generic.List<global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CCraneLoadsRow> craneLoads)
    {
        if (craneLoads == null)
            return;

        foreach (global::System.Windows.Forms.DataGridViewRow selectedRow in dataGridViewCraneLoads.Rows)
        {
            if (selectedRow != null)
            {
                global::System.Data.DataRowView drv = (global::System.Data.DataRowView)selectedRow.DataBoundItem;
                if (drv != null && drv.Row != null)
                {
                    craneLoads.Add(((global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CCraneLoadsRow)drv.Row));
                }
            }
        }
    }

    protected global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CCraneLoadsRow GetCurrentCraneLoad()
    {
        global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CCraneLoadsRow selectedCraneLoad = null;
        if (dataGridViewCraneLoads.CurrentRow != null)
        {
            global::System.Data.DataRowView drv = (global::System.Data.DataRowView)dataGridViewCraneLoads.CurrentRow.DataBoundItem;
            if (drv != null && drv.Row != null)
                selectedCraneLoad = (global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CCraneLoadsRow)drv.Row;
        }
        return selectedCraneLoad;
    }

    protected void SelectCraneLoad(global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CCraneLoadsRow craneLoad)
    {
        if (craneLoad == null)
            return;

        global::System.Windows.Forms.DataGridViewRow row = GetCraneLoadDataGridViewRow(craneLoad);
        if (row != null)
            row.Selected = true;
    }

    protected void SetCurrentCraneLoad(global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CCraneLoadsRow craneLoad)
    {
        if (craneLoad == null)
            return;

        global::System.Windows.Forms.DataGridViewRow row = GetCraneLoadDataGridViewRow(craneLoad);
        if (row != null && row.Cells.Count > 0)
            dataGridViewCraneLoads.CurrentCell = row.Cells[0];
    }

    private void SetCurrentCraneLoadCell(global::System.Windows.Forms.DataGridViewCell cell)
    {
        if (cell == null)
            return;

        bool found = false;
        for (int i = 0; i < dataGridViewCraneLoads.Rows.Count && found == false; i++)
        {
            found = dataGridViewCraneLoads.Rows[i].Cells.Contains(cell);
        }

        if (found == true)
            dataGridViewCraneLoads.CurrentCell = cell;
    }

    private global::System.Windows.Forms.DataGridViewRow GetCraneLoadDataGridViewRow(global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CCraneLoadsRow craneLoad)
    {
        if (craneLoad == null)
            return null;

        global::System.Windows.Forms.DataGridViewRow foundRow = null;
        for (int i = 0; i < dataGridViewCraneLoads.Rows.Count && foundRow == null; i++)
        {
            global::System.Windows.Forms.DataGridViewRow gridRow = dataGridViewCraneLoads.Rows[i];
            if (gridRow != null && gridRow.DataBoundItem != null &&
               ((global::System.Data.DataRowView)gridRow.DataBoundItem).Row == craneLoad)
            {
                foundRow = gridRow;
            }
        }
        return foundRow;
    }

    protected void GetSelectedAccelerationsDataGridViewRows(global::System.Collections.Generic.List<global::System.Windows.Forms.DataGridViewRow> dataGridViewRows)
    {
        if (dataGridViewRows == null)
            return;

        if (dataGridViewAccelerations.SelectedRows.Count > 0)
        {
            foreach (global::System.Windows.Forms.DataGridViewRow row in dataGridViewAccelerations.SelectedRows)
            {
                dataGridViewRows.Add(row);
            }
        }
        else if (dataGridViewAccelerations.CurrentRow != null)
        {
            dataGridViewRows.Add(dataGridViewAccelerations.CurrentRow);
        }
    }

    protected void GetSelectedAccelerations(global::System.Collections.Generic.List<global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CAccelerationRow> selectedAccelerations)
    {
        if (selectedAccelerations == null)
            return;

        global::System.Collections.Generic.List<global::System.Windows.Forms.DataGridViewRow> selectedRows = new global::System.Collections.Generic.List<global::System.Windows.Forms.DataGridViewRow>();
        GetSelectedAccelerationsDataGridViewRows(selectedRows);

        foreach (global::System.Windows.Forms.DataGridViewRow selectedRow in selectedRows)
        {
            if (selectedRow != null)
            {
                global::System.Data.DataRowView drv = (global::System.Data.DataRowView)selectedRow.DataBoundItem;
                if (drv != null && drv.Row != null)
                {
                    global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CAccelerationRow selectedRow2 = (global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CAccelerationRow)drv.Row;
                    selectedAccelerations.Add(selectedRow2);
                }
            }
        }
    }

    protected global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CAccelerationRow GetCurrentAcceleration()
    {
        global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CAccelerationRow selectedAcceleration = null;
        if (dataGridViewAccelerations.CurrentRow != null)
        {
            global::System.Data.DataRowView drv = (global::System.Data.DataRowView)dataGridViewAccelerations.CurrentRow.DataBoundItem;
            if (drv != null && drv.Row != null)
                selectedAcceleration = (global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CAccelerationRow)drv.Row;
        }
        return selectedAcceleration;
    }

    protected void SelectAcceleration(global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CAccelerationRow acceleration)
    {
        if (acceleration == null)
            return;

        global::System.Windows.Forms.DataGridViewRow row = GetAccelerationDataGridViewRow(acceleration);
        if (row != null)
            row.Selected = true;
    }

    protected void SetCurrentWheelLoad(global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CAccelerationRow acceleration)
    {
        if (acceleration == null)
            return;

        global::System.Windows.Forms.DataGridViewRow row = GetAccelerationDataGridViewRow(acceleration);
        if (row != null && row.Cells.Count > 0)
            dataGridViewAccelerations.CurrentCell = row.Cells[0];
    }

    private global::System.Windows.Forms.DataGridViewRow GetAccelerationDataGridViewRow(global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CAccelerationRow acceleration)
    {
        if (acceleration == null)
            return null;

        global::System.Windows.Forms.DataGridViewRow foundRow = null;
        for (int i = 0; i < dataGridViewAccelerations.Rows.Count && foundRow == null; i++)
        {
            global::System.Windows.Forms.DataGridViewRow gridRow = dataGridViewAccelerations.Rows[i];
            if (gridRow != null && gridRow.DataBoundItem != null &&
               ((global::System.Data.DataRowView)gridRow.DataBoundItem).Row == acceleration)
            {
                foundRow = gridRow;
            }
        }
        return foundRow;
    }

    protected void GetSelectedDynamicPressureDataGridViewRows(global::System.Collections.Generic.List<global::System.Windows.Forms.DataGridViewRow> dataGridViewRows)
    {
        if (dataGridViewRows == null)
            return;

        if (dataGridViewDynamicSeaPressure.SelectedRows.Count > 0)
        {
            foreach (global::System.Windows.Forms.DataGridViewRow row in dataGridViewDynamicSeaPressure.SelectedRows)
            {
                dataGridViewRows.Add(row);
            }
        }
        else if (dataGridViewDynamicSeaPressure.CurrentRow != null)
        {
            dataGridViewRows.Add(dataGridViewDynamicSeaPressure.CurrentRow);
        }
    }

    protected void GetSelectedDynamicPressures(global::System.Collections.Generic.List<global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CDynamicSeaPressureRow> selectedDynamicPressures)
    {
        if (selectedDynamicPressures == null)
            return;

        global::System.Collections.Generic.List<global::System.Windows.Forms.DataGridViewRow> selectedRows = new global::System.Collections.Generic.List<global::System.Windows.Forms.DataGridViewRow>();
        GetSelectedDynamicPressureDataGridViewRows(selectedRows);

        foreach (global::System.Windows.Forms.DataGridViewRow selectedRow in selectedRows)
        {
            if (selectedRow != null)
            {
                global::System.Data.DataRowView drv = (global::System.Data.DataRowView)selectedRow.DataBoundItem;
                if (drv != null && drv.Row != null)
                {
                    global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CDynamicSeaPressureRow selectedRow2 = (global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CDynamicSeaPressureRow)drv.Row;
                    selectedDynamicPressures.Add(selectedRow2);
                }
            }
        }
    }

    protected global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CDynamicSeaPressureRow GetCurrentDynamicPressure()
    {
        global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CDynamicSeaPressureRow selectedDynamicPressure = null;
        if (dataGridViewDynamicSeaPressure.CurrentRow != null)
        {
            global::System.Data.DataRowView drv = (global::System.Data.DataRowView)dataGridViewDynamicSeaPressure.CurrentRow.DataBoundItem;
            if (drv != null && drv.Row != null)
                selectedDynamicPressure = (global::GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CDynamicSeaPressureRow)drv.Row;
        }
        return selectedDynamicPressure;
    }
}
