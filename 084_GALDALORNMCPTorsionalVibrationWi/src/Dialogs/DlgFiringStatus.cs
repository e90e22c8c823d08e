/*
 * Shows and edits the per-cylinder firing status of one operating mode and load case. The
 * constructor builds one grid row per cylinder bank, with entry names and percents set from the
 * model's data, and binds the rows to the grid. dgwMisfiring_CellBeginEdit stores an XML copy of
 * the current row's entry, and dgwMisfiring_CellEndEdit reads that copy. The end handler sets the
 * percent cell from the chosen status, passes the copy's status and percent to the controller's
 * EditFiringStatus, and updates the public FiringStatus summary through DetermineFiringStatus.
 * Because of this, a begin-edit must come before each end-edit, or the copy is still null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;

using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Controller;

namespace GALDALOR.NMCP.TorsionalVibration.Win.Dialogs
{
    public partial class DlgFiringStatus : Form
    {
        /// <summary>
        /// Supplies the model whose cylinders are listed, and receives each edit through
        /// EditFiringStatus.
        /// </summary>
        private LoadCaseController _loadCaseController = null;
        /// <summary>
        /// Set by dgwMisfiring_CellBeginEdit and read by dgwMisfiring_CellEndEdit; it stays null
        /// until the first cell edit begins.
        /// </summary>
        private CylinderFiringStatus cloneCylinderFiringStatus;
        /// <summary>
        /// The positions of the mode and load case chosen below are the indices into each
        /// cylinder's FiringStatusA and FiringStatusB lists.
        /// </summary>
        private OperatingMode _om;
        private LoadCase _lc;
        /// <summary>
        /// A FiringStatusDescriptionEnum description written only when a cell edit ends; it stays
        /// null while no cell has been edited.
        /// </summary>
        public string FiringStatus;

        public DlgFiringStatus(LoadCaseController loadCaseController, OperatingMode om, LoadCase lc)
        {
            _loadCaseController = loadCaseController;
            _om = om;
            _lc = lc;
            // omIndex picks the operating mode entry and lcIndex the load case entry inside it,
            // e.g. FiringStatusA[omIndex].ListCylinderFiringStatus[lcIndex].
            int omIndex = loadCaseController.Model.Data.OperatingModes.IndexOf(om);
            int lcIndex = om.LoadCaseList.IndexOf(lc);
            InitializeComponent();

            // The combo items are description strings, not enum values, so every status check in
            // this class compares against EnumHelper.Description results.
            this.firingStatusDataGridViewComboBoxColumn.Items.Clear();
            string[] firingStatusNames = EnumHelper.GetDescriptions<FiringStatusEnum>();
            for (int i = 0; i < firingStatusNames.Length; i++)
            {
                this.firingStatusDataGridViewComboBoxColumn.Items.Add(firingStatusNames[i]);
            }

            CellStyles.FormatDialog(this, true, true);
            NMCPDataGridView.FormatDataGridView(this.dgwFiringStatus, false, true, true);
            // The column is found by its Name. "N1" shows one decimal, so 87.46 appears as 87.5.
            DataGridViewColumn pcFiringPerCol = this.dgwFiringStatus.Columns["firingPercentDataGridViewTextBoxColumn"];
            if (pcFiringPerCol != null)
            {
                pcFiringPerCol.DefaultCellStyle.Format = "N1";
                pcFiringPerCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }

            List<CylinderFiringStatus> cylinderMisfirings = new List<CylinderFiringStatus>();
            // Only Cylinder elements produce rows; a cylinder with no parent diesel gets the
            // engine label "NA" and only a bank A row.
            foreach (Element element in _loadCaseController.Model.Data.Elements)
            {
                if (element is Cylinder)
                {
                    Cylinder cyl = element as Cylinder;
                    DieselEngine diesel = Cylinder.ParentDiesel(cyl);
                    // A diesel with Index 2 gives "<Name> ( engine 2 )". A cylinder with
                    // CylinderIndex 3 and Index 12 gives "Cyl-3 (mass 12)".
                    string engineName = diesel == null ? "NA" : diesel.Name + " ( engine " + diesel.Index + " )";
                    string cylinderName = string.Format("Cyl-{0} (mass {1})",cyl.CylinderIndex,cyl.Index);
                    // Entries are touched only when bank A holds an entry for omIndex and lcIndex;
                    // the bank B entry at the same indices is written inside the same block.
                    if (omIndex < cyl.FiringStatusA.Count && lcIndex < cyl.FiringStatusA[omIndex].ListCylinderFiringStatus.Count)
                    {
                        cyl.FiringStatusA[omIndex].ListCylinderFiringStatus[lcIndex].EngineName = engineName;
                        cyl.FiringStatusB[omIndex].ListCylinderFiringStatus[lcIndex].EngineName = engineName;
                        cyl.FiringStatusA[omIndex].ListCylinderFiringStatus[lcIndex].CylinderName = cylinderName;
                        cyl.FiringStatusB[omIndex].ListCylinderFiringStatus[lcIndex].CylinderName = cylinderName;
                        // Normal firing forces 100 percent and the three cut-off statuses force 0.
                        // Partial keeps its stored percent.
                        if (cyl.FiringStatusB[omIndex].ListCylinderFiringStatus[lcIndex].FiringStatus == EnumHelper.Description<FiringStatusEnum>(FiringStatusEnum.NormalFiring))
                        {
                            cyl.FiringStatusB[omIndex].ListCylinderFiringStatus[lcIndex].FiringPercent = 100;
                        }
                        else if (cyl.FiringStatusB[omIndex].ListCylinderFiringStatus[lcIndex].FiringStatus == EnumHelper.Description<FiringStatusEnum>(FiringStatusEnum.NormalFiring)
                            || cyl.FiringStatusB[omIndex].ListCylinderFiringStatus[lcIndex].FiringStatus == EnumHelper.Description<FiringStatusEnum>(FiringStatusEnum.CutOffInlet)
                            || cyl.FiringStatusB[omIndex].ListCylinderFiringStatus[lcIndex].FiringStatus == EnumHelper.Description<FiringStatusEnum>(FiringStatusEnum.CutOffExhaust)
                            || cyl.FiringStatusB[omIndex].ListCylinderFiringStatus[lcIndex].FiringStatus == EnumHelper.Description<FiringStatusEnum>(FiringStatusEnum.CutOffInletExhaust))
                        {
                            cyl.FiringStatusB[omIndex].ListCylinderFiringStatus[lcIndex].FiringPercent = 0;
                        }
                        if (cyl.FiringStatusA[omIndex].ListCylinderFiringStatus[lcIndex].FiringStatus == EnumHelper.Description<FiringStatusEnum>(FiringStatusEnum.NormalFiring))
                        {
                            cyl.FiringStatusA[omIndex].ListCylinderFiringStatus[lcIndex].FiringPercent = 100;
                        }
                        else if (cyl.FiringStatusA[omIndex].ListCylinderFiringStatus[lcIndex].FiringStatus == EnumHelper.Description<FiringStatusEnum>(FiringStatusEnum.NormalFiring)
                            || cyl.FiringStatusA[omIndex].ListCylinderFiringStatus[lcIndex].FiringStatus == EnumHelper.Description<FiringStatusEnum>(FiringStatusEnum.CutOffInlet)
                            || cyl.FiringStatusA[omIndex].ListCylinderFiringStatus[lcIndex].FiringStatus == EnumHelper.Description<FiringStatusEnum>(FiringStatusEnum.CutOffExhaust)
                            || cyl.FiringStatusA[omIndex].ListCylinderFiringStatus[lcIndex].FiringStatus == EnumHelper.Description<FiringStatusEnum>(FiringStatusEnum.CutOffInletExhaust))
                        {
                            cyl.FiringStatusA[omIndex].ListCylinderFiringStatus[lcIndex].FiringPercent = 0;
                        }

                        // Every cylinder that passes the bounds check adds its bank A entry as one
                        // row.
                        cylinderMisfirings.Add(cyl.FiringStatusA[omIndex].ListCylinderFiringStatus[lcIndex]);                //Bank A-PORT
                    }

                    // Vee engines add a second row for bank B, so an inline engine shows one row
                    // per cylinder and a Vee engine shows two.
                    if (diesel != null && diesel.EngineType == DieselType.Vee && omIndex <= cyl.FiringStatusB.Count - 1)
                    {
                        cylinderMisfirings.Add(cyl.FiringStatusB[omIndex].ListCylinderFiringStatus[lcIndex]);               //Bank B-STARBOARD
                    }
                }
            }
            // The grid edits the same CylinderFiringStatus objects the cylinders hold, so a cell
            // change is written straight into the model entry.
            this.firingStatusBindingSource.DataSource = new BindingList<CylinderFiringStatus>(cylinderMisfirings);
        }

        private void btOk_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void dgwMisfiring_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // The owning cylinder is looked up first by the row's CylinerOid guid.
            CylinderFiringStatus cylSelected = firingStatusBindingSource.Current as CylinderFiringStatus;
            Cylinder cylinderController = TvcDataModelHelper.FindElementByGuid(_loadCaseController.Model, cylSelected.CylinerOid) as Cylinder;
            // Fallback: scan every Cylinder in TvcDataModel.Current for a bank A or bank B entry
            // that is the same object as the row. The break leaves only the innermost loop, so the
            // scan goes on through the remaining lists and cylinders.
            if (cylinderController == null)
            {
                foreach(Cylinder cyl in TvcDataModel.Current.GetElements<Cylinder>())
                {
                    List<LoadCaseCylinderFiringStatus> allfiringStatus = new List<LoadCaseCylinderFiringStatus>();
                    allfiringStatus.AddRange(cyl.FiringStatusA);
                    allfiringStatus.AddRange(cyl.FiringStatusB);
                    foreach(LoadCaseCylinderFiringStatus f in allfiringStatus)
                    {
                        foreach(CylinderFiringStatus cfs in f.ListCylinderFiringStatus)
                        {
                            if (cfs == cylSelected)
                            {
                                cylinderController = cyl; break;
                            }
                        }
                    }
                }
            }
            // With no owning cylinder found, nothing is sent to the controller and FiringStatus is
            // not updated.
            if (cylinderController == null) return;
            
            bool isChanged = false;
            DataGridView dgw = sender as DataGridView;
            // Column 3 is the firing status and column 4 the percent, following the order the
            // columns were added in the designer.
            if (dgw[3, e.RowIndex].Value.ToString() == EnumHelper.Description<FiringStatusEnum>(FiringStatusEnum.CutOffInlet)
                || dgw[3, e.RowIndex].Value.ToString() == EnumHelper.Description<FiringStatusEnum>(FiringStatusEnum.CutOffExhaust)
                || dgw[3, e.RowIndex].Value.ToString() == EnumHelper.Description<FiringStatusEnum>(FiringStatusEnum.CutOffInletExhaust))
            {
                dgw[4, e.RowIndex].Value = 0;
                dgw[4, e.RowIndex].ReadOnly = true;
            }
            else if (dgw[3, e.RowIndex].Value.ToString() == EnumHelper.Description<FiringStatusEnum>(FiringStatusEnum.NormalFiring))
            {
                dgw[4, e.RowIndex].Value = 100;
                dgw[4, e.RowIndex].ReadOnly = true;
            }
            else if (dgw[3, e.RowIndex].Value.ToString() == EnumHelper.Description<FiringStatusEnum>(FiringStatusEnum.Partial))
            {
                // Partial firing is clamped to the range 40 to 100. For example, 25 becomes 40,
                // 120 becomes 100 and 75 is kept. Only a clamped value sets isChanged and shows
                // the warning. double.Parse uses the current culture.
                if (double.Parse(dgw[4, e.RowIndex].Value.ToString()) < 40)
                {
                    dgw[4, e.RowIndex].Value = 40;
                    isChanged = true;

                }
                if (double.Parse(dgw[4, e.RowIndex].Value.ToString()) > 100)
                {
                    dgw[4, e.RowIndex].Value = 100;
                    isChanged = true;
                }
                dgw[4, e.RowIndex].ReadOnly = false;
            }
            // The controller gets the row's bank name together with the status and percent of the
            // copy taken when the edit began.
            _loadCaseController.EditFiringStatus(_om, _lc, cylinderController, cylSelected.BankName, cloneCylinderFiringStatus.FiringStatus, cloneCylinderFiringStatus.FiringPercent);
            if (isChanged)
            {
                MessageBox.Show("Firing percent for partial firing must be between 40% and 100%", @"Warning information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            // The flags start as "all normal" and the warning as "on"; DetermineFiringStatus
            // clears or sets them row by row.
            bool isNormalFiring = true;
            bool isMisFiring = false;
            bool isPartialFiring = false;
            bool showWarningForNoNormalFiring = true;
            this.DetermineFiringStatus(dgw, ref showWarningForNoNormalFiring, ref isPartialFiring, ref isNormalFiring, ref isMisFiring);
            if (showWarningForNoNormalFiring)
            {
                MessageBox.Show("At least one cylinder must have normal firing!", @"Warning information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            // FiringStatus is overwritten here only when every row is normal, or when both cut-off
            // and partial rows exist. Otherwise the value left by DetermineFiringStatus stands.
            if (isNormalFiring)
                this.FiringStatus = EnumHelper.Description<FiringStatusDescriptionEnum>(FiringStatusDescriptionEnum.Normal);
            else if (isMisFiring && isPartialFiring)
                this.FiringStatus = EnumHelper.Description<FiringStatusDescriptionEnum>(FiringStatusDescriptionEnum.Misfiring);
        }

        /// <summary>
        /// Determine the Firing status for current cases.
        /// </summary>
        private void DetermineFiringStatus(DataGridView dgw, ref bool showWarningForNoNormalFiring, ref bool isPartialFiring, ref bool isNormalFiring, ref bool isMisFiring)
        {
            // Every row is scanned, and any Normal row turns the warning off. Each cut-off or
            // Partial row rewrites FiringStatus, so the last such row decides the value. For
            // example, rows Partial then CutOffInlet leave Misfiring.
            for (int j = 0; j < dgw.RowCount; j++)
            {
                if (dgw[3, j].Value.ToString() == EnumHelper.Description<FiringStatusEnum>(FiringStatusEnum.NormalFiring))
                {
                    showWarningForNoNormalFiring = false;
                }
                else if (dgw[3, j].Value.ToString() == EnumHelper.Description<FiringStatusEnum>(FiringStatusEnum.CutOffInlet)
                    || dgw[3, j].Value.ToString() == EnumHelper.Description<FiringStatusEnum>(FiringStatusEnum.CutOffExhaust)
                    || dgw[3, j].Value.ToString() == EnumHelper.Description<FiringStatusEnum>(FiringStatusEnum.CutOffInletExhaust))
                {
                    this.FiringStatus = EnumHelper.Description<FiringStatusDescriptionEnum>(FiringStatusDescriptionEnum.Misfiring);
                    isMisFiring = true;
                    isNormalFiring = false;
                }
                else if (dgw[3, j].Value.ToString() == EnumHelper.Description<FiringStatusEnum>(FiringStatusEnum.Partial))
                {
                    this.FiringStatus = EnumHelper.Description<FiringStatusDescriptionEnum>(FiringStatusDescriptionEnum.PartiallyFired);
                    isPartialFiring = true;
                    isNormalFiring = false;
                }
            }
        }

        /// <summary>
        /// Runs before any cell value changes, so the copy holds the entry as it was before this
        /// edit.
        /// </summary>
        private void dgwMisfiring_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            CylinderFiringStatus cylinder = firingStatusBindingSource.Current as CylinderFiringStatus;
            if (cylinder == null)
            {
                return;
            }
            cloneCylinderFiringStatus = this.Clone(cylinder);

            DataGridView dgw = sender as DataGridView;
            // The percent cell is editable only for Partial rows; for other statuses it is made
            // read-only and the edit is cancelled.
            if (e.ColumnIndex == 4)
            {
                if (dgw[3, e.RowIndex].Value.ToString() != EnumHelper.Description<FiringStatusEnum>(FiringStatusEnum.Partial))
                {
                    dgw[4, e.RowIndex].ReadOnly = true;
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Makes a deep copy by saving to XML and loading it back through one fixed file in the
        /// temp path, which each call overwrites.
        /// </summary>
        public CylinderFiringStatus Clone(CylinderFiringStatus cylinderFiringStatus)
        {
            string fileName = Path.Combine(FileVisitor.GetTempPath(), "Serialized_CylinderFiringStatus.dat");
            ObjectXMLSerializer<CylinderFiringStatus>.Save(cylinderFiringStatus, fileName, SerializedFormat.Document);
            CylinderFiringStatus cloneCylinderFiringStatus = ObjectXMLSerializer<CylinderFiringStatus>.Load(fileName, SerializedFormat.Document);
            return cloneCylinderFiringStatus;
        }
    }
}
