/*
 * Lists the old calculation files found in a chosen folder and converts the selected ones into new
 * XML model files in a target folder. Candidate folders come from saved settings, the typed or
 * browsed path, and a recent-path file under Program Files. Selecting a folder scans it with two
 * file processors that append NMCPCalculation entries to one shared list. That list is renumbered
 * and copied into a binding list that the grid shows, and header clicks re-sort it the same way.
 * Convert hands each selected row to DataConvertManager.DataConvert, and BeforeLeave writes the
 * folders and paths back to settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;

using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.WorkflowManager.BL.Properties;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Update;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    public class DataFileConverter : NMCPToolBase
    {
        /// <summary>
        /// Master list of the last scan: both processors append to it, and header sorting reorders
        /// it in place. The grid never binds to it directly, so changes appear only after
        /// FilterCalculations copies it.
        /// </summary>
        private readonly List<NMCPCalculation> _calclist = new List<NMCPCalculation>();
        /// <summary>
        /// Bound to the grid through bindFiles. It is rebuilt from _calclist on every
        /// FilterCalculations call, never edited directly.
        /// </summary>
        private readonly BindingList<NMCPCalculation> _filteredlist = new BindingList<NMCPCalculation>();

        /// <summary>
        /// Index of the last clicked header. Together with the direction below it decides whether
        /// the next click on a header toggles the order or starts ascending.
        /// </summary>
        private int _dataConvertSortColumn;
        /// <summary>
        /// Either 1 or -1, and it is multiplied into every sort comparison, so -1 reverses the
        /// order.
        /// </summary>
        private int _dataConvertSortDirection = 1; // ascending

        private IContainer components;
        private NMCPDataGridView dgvFiles;
        private Button btnFromBrowse;
        private TextBox txtFromPath;
        private Label lbFromPath;
        private Button btnConvert;
        private BindingSource bindFiles;
        private Label lblInfo;
        private Label lbToPath;
        private TextBox txtToPath;
        private Button btnToBrowse;
        private Label lbSelectedDirs;
        private ListBox listBoxDirs;
        private Label lbFoundCalcs;
        private CheckBox cbSearchSubFolder;
        private ToolTip toolTip1;
        private DataGridViewTextBoxColumn DataGridViewIdColumn;
        private DataGridViewTextBoxColumn toolNameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dateDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn DataGridViewPersonColumn;
        private DataGridViewTextBoxColumn DataGridViewUnitColumn;
        private DataGridViewTextBoxColumn DataGridViewStatusColumn;
        private DataGridViewTextBoxColumn projectDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn DataGridViewReferenceColumn;
        private DataGridViewTextBoxColumn DataGridViewFileNameColumn;
        private SplitContainer splitContainer1;

        public DataFileConverter()
        {
            InitializeComponent();
            NMCPDataGridView.FormatDataGridView(dgvFiles, true, true, true);
            BackColor = Color.White;
            // The chain is grid to bindFiles to _filteredlist. It is set after
            // InitializeComponent, which bound bindFiles only to the NMCPCalculation type for the
            // column schema, so the live list replaces that.
            dgvFiles.DataSource = bindFiles;
            bindFiles.DataSource = _filteredlist;
            // Runs last because it fills listBoxDirs and relies on IsPathInList, which reads that
            // control.
            InitListBoxDirs();
        }

        /// <summary>
        /// Compares paths after normalizing them with GetFullPath, upper-casing and forcing a
        /// trailing backslash, so "c:\data" and "C:\Data\" count as the same folder. The loop does
        /// not stop at the first hit: it returns true if any entry matches, and false for an empty
        /// list.
        /// </summary>
        private bool IsPathInList(string path)
        {
            var res = false;
            var dirInfo = new DirectoryInfo(path);

            if (listBoxDirs.Items.Count > 0)
            {
                foreach (var item in listBoxDirs.Items)
                {
                    var dirInfoInList = new DirectoryInfo((string)item);

                    // workaround for comparing the strings
                    var fullSourcePath = Path.GetFullPath(dirInfo.FullName).ToUpper();
                    var fullDestinationPath = Path.GetFullPath(dirInfoInList.FullName).ToUpper();

                    // Without the forced separator, a drive root such as "C:\" and a folder typed
                    // without a slash would never compare equal to their stored forms.
                    if (!fullSourcePath.EndsWith("\\"))
                        fullSourcePath += "\\";

                    if (!fullDestinationPath.EndsWith("\\"))
                        fullDestinationPath += "\\";

                    if (fullSourcePath == fullDestinationPath)
                        res = true;
                }
            }
            else
            {
                res = false;
            }
            return res;
        }

        /// <summary>
        /// Fills the folder list in a fixed order: saved folders first (kept only if they still
        /// exist), then the two saved text-box paths, then the Program Files folder and its
        /// recent-path file. Saved folders are filtered only by existence, while the Program Files
        /// entries also go through IsPathInList.
        /// </summary>
        private void InitListBoxDirs()
        {
            if (Settings.Default.DataConvertFromFolders != null)
                foreach (var path in Settings.Default.DataConvertFromFolders)
                {
                    if (Directory.Exists(path))
                        listBoxDirs.Items.Add(path);
                }

            if (Settings.Default.DataConvertFromPath != null)
                txtFromPath.Text = Settings.Default.DataConvertFromPath;

            if (Settings.Default.DataConvertToPath != null)
                txtToPath.Text = Settings.Default.DataConvertToPath;

            string devFolder = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
                "GALDALOR\\Nauticus\\NMCP\\");
            if (Directory.Exists(devFolder))
            {
                if (!IsPathInList(devFolder))
                    listBoxDirs.Items.Add(devFolder);

                // load the recently used path in the Nmcp.win
                string filePath = Path.Combine(devFolder, "NMCPRecentPathList.ini");
                if (File.Exists(filePath))
                {
                    // Each line of the file is taken as one folder path. Lines that are not
                    // existing directories, blank lines included, are skipped.
                    string[] paths = File.ReadAllLines(filePath);
                    foreach (var path in paths)
                    {
                        if (Directory.Exists(path))
                        {
                            if (!IsPathInList(path))
                                listBoxDirs.Items.Add(path);
                        }
                    }
                }
            }
        }

        public sealed override Color BackColor
        {
            get => base.BackColor;
            set => base.BackColor = value;
        }

        #region Control event-handlers(events), init action handler(?), OS related things

        /// <summary>
        /// Conversion stops before doing any work if the target folder is missing. Only rows
        /// selected in the grid are converted, each through its bound NMCPCalculation.
        /// </summary>
        private void btnConvert_Click(object sender, EventArgs e)
        {
            if (!Directory.Exists(txtToPath.Text))
            {
                MessageBox.Show("The Convert to folder does not exist, please assign a correct one",
                                "Nauticus Machinery", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            Cursor = Cursors.WaitCursor;
            lblInfo.Visible = false;

            var successfulFiles = 0;
            var failList = new List<string>();

            foreach (DataGridViewRow dgvRow in dgvFiles.SelectedRows)
            {
                var calc = (NMCPCalculation)dgvRow.DataBoundItem;

                if (calc != null)
                {
                    var toolName = calc.ToolName;

                    // Turns the tool names stored in old files into the names the converter
                    // expects, for example "Gear Faceload" becomes "Gear Faceload Distribution".
                    // Any other name passes through unchanged.
                    if (toolName == "Shaft alignment")
                        toolName = "Shaft Alignment";
                    else if (toolName == "Gear rating")
                        toolName = "Gear Rating";
                    else if (toolName == "Gear Faceload")
                        toolName = "Gear Faceload Distribution";
                    else if (toolName == "Torsional vibrations")
                        toolName = "Torsional Vibrations";
                    else if (toolName == "Shaft fatigue")
                        toolName = "Shaft Fatigue";

                    var fileName = calc.File;
                    // Builds the output name from the target folder plus the source base name. For
                    // example, target "D:\out" and file "C:\calc\shaft1.xml" give
                    // "D:\out\shaft1_Converted.xml".
                    var fileNameTo = txtToPath.Text + "\\" +
                                     Path.GetFileNameWithoutExtension(fileName) + "_Converted.xml";
                    // DataConvert sets this through ref. A warning appears only when conversion
                    // returns false and this flag says the output name already exists.
                    bool fileNameExist = false;
                    
                    if (DataConvertManager.DataConvert(toolName, fileName, fileNameTo, failList, ref fileNameExist))
                    {
                        successfulFiles++;
                    }
                    else
                    {
                        if (fileNameExist == true)
                            MessageBox.Show("Target folder already has the file name: " + Path.GetFileName(fileNameTo) +
                                            ", please check",
                                            "Nauticus Machinery", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }

            // The failed count is the number of entries DataConvert added to failList, because
            // nothing else in this method touches that list.
            var info = "Successful: " + successfulFiles;
            if (failList.Count > 0)
                info += ", Failed: " + failList.Count;

            lblInfo.Text = info;
            lblInfo.Visible = true;

            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Rebuilds the calculation list for the selected folder from scratch. Results from an
        /// earlier folder never mix with the new ones.
        /// </summary>
        private void ScanFolder()
        {
            this.Cursor = Cursors.WaitCursor;

            dgvFiles.Rows.Clear();
            _calclist.Clear();

            try
            {
                // When nothing is selected, SelectedItem is null. The resulting exception lands in
                // the empty catch below, and the grid ends up empty.
                var dir = listBoxDirs.SelectedItem.ToString();

                // A three-character path ending in a backslash is a drive root such as "C:\". For
                // a root, the subfolder search is switched off and unchecked before scanning.
                if (dir.Length == 3 && dir.EndsWith("\\"))
                {
                    cbSearchSubFolder.Enabled = cbSearchSubFolder.Checked = false;
                }
                else
                {
                    cbSearchSubFolder.Enabled = true;
                }

                // Two passes over the same folder share _calclist, so XML project entries come
                // before dataset entries. Each processor ignores files that are not its type. An
                // exception in the first pass skips the second, but entries already added are
                // kept.
                var xmlProcessor = new DataConvertXmlProcessor(_calclist);
                var xmlVisitor = new FileVisitor(dir, xmlProcessor, cbSearchSubFolder.Checked);
                xmlVisitor.Run();

                var torsionalVibrationProcessor = new DataConvertDatasetProcessor(_calclist);
                var torsionalVibFileVisitor = new FileVisitor(dir, torsionalVibrationProcessor, cbSearchSubFolder.Checked);
                torsionalVibFileVisitor.Run();
            }
            catch { }

            // Called outside the try block, so whatever was collected before a failure is still
            // shown.
            FilterCalculations();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Copies every entry without filtering and renumbers Id from 1 in the current order. After
        /// sorting, the first row is Id 1 again. The Ids are written onto the shared
        /// NMCPCalculation objects.
        /// </summary>
        private void FilterCalculations()
        {
            _filteredlist.Clear();
            var id = 1;

            foreach (var calc in _calclist)
            {
                calc.Id = id++;
                _filteredlist.Add(calc);
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            var fbd = new FolderBrowserDialog();
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                txtFromPath.Text = fbd.SelectedPath;
                AddFromPath();
            }
        }

        /// <summary>
        /// Removes one trailing backslash unless the path is a root of length 3, so "D:\calc\"
        /// becomes "D:\calc" while "C:\" stays. Paths shorter than three characters are ignored.
        /// The path is added only if it is new and exists.
        /// </summary>
        private void AddFromPath()
        {
            var path = txtFromPath.Text;
            if (path.Length > 3 && path.EndsWith("\\"))
                path = path.Substring(0, path.Length - 1);
            else if (path.Length < 3)
                return;

            if (!IsPathInList(path) && Directory.Exists(path))
                listBoxDirs.Items.Add(path);
        }

        /// <summary>
        /// The Delete key removes the selected folder from the list. BeforeLeave then saves the
        /// list without it.
        /// </summary>
        private void listBoxDirs_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
                listBoxDirs.Items.Remove(listBoxDirs.SelectedItem);
        }

        private void btnToBrowse_Click(object sender, EventArgs e)
        {
            var fbd = new FolderBrowserDialog();
            if (fbd.ShowDialog() == DialogResult.OK)
                txtToPath.Text = fbd.SelectedPath;
        }

        // triggers scan
        private void listBoxDirs_SelectedValueChanged(object sender, EventArgs e)
        {
            ScanFolder();
        }

        /// <summary>
        /// Replaces the saved collection rather than adding to it, so removed folders are forgotten
        /// and folders that no longer exist are dropped. Settings are saved before the base handler
        /// runs.
        /// </summary>
        public override bool BeforeLeave()
        {
            Settings.Default.DataConvertFromFolders = new System.Collections.Specialized.StringCollection();

            foreach (var path in listBoxDirs.Items)
            {
                if (Directory.Exists((string)path))
                    Settings.Default.DataConvertFromFolders.Add((string)path);
            }
            Settings.Default.DataConvertFromPath = txtFromPath.Text;
            Settings.Default.DataConvertToPath = txtToPath.Text;
            Settings.Default.Save();

            return base.BeforeLeave();
        }

        /// <summary>
        /// Sorts a copy of _calclist, writes the copy back, then re-binds through
        /// FilterCalculations, which also renumbers Id. Clicking Date sets direction 1, clicking it
        /// again sets -1, and clicking Project resets it to 1. The Id column has no branch, so
        /// clicking it only updates the state and re-copies the list in its current order.
        /// </summary>
        private void dgvFiles_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            var calcs = _calclist.ToList();

            // case: clicked the same header as last time
            _dataConvertSortDirection = _dataConvertSortColumn == e.ColumnIndex ? -_dataConvertSortDirection : 1;
            _dataConvertSortColumn = e.ColumnIndex;

            // Columns are matched by object rather than by index. Each branch sorts on the
            // property that the column's DataPropertyName binds.
            if (dgvFiles.Columns[e.ColumnIndex] == toolNameDataGridViewTextBoxColumn)
            {
                calcs.Sort((t1, t2) => _dataConvertSortDirection * t1.ToolName.CompareTo(t2.ToolName));
            }
            else if (dgvFiles.Columns[e.ColumnIndex] == dateDataGridViewTextBoxColumn)
            {
                calcs.Sort((t1, t2) => _dataConvertSortDirection * t1.Date.CompareTo(t2.Date));
            }
            else if (dgvFiles.Columns[e.ColumnIndex] == DataGridViewPersonColumn)
            {
                calcs.Sort((t1, t2) => _dataConvertSortDirection * t1.Responsible.CompareTo(t2.Responsible));
            }
            else if (dgvFiles.Columns[e.ColumnIndex] == DataGridViewUnitColumn)
            {
                calcs.Sort((t1, t2) => _dataConvertSortDirection * t1.Unit.CompareTo(t2.Unit));
            }
            else if (dgvFiles.Columns[e.ColumnIndex] == DataGridViewStatusColumn)
            {
                calcs.Sort((t1, t2) => _dataConvertSortDirection * t1.Status.CompareTo(t2.Status));
            }
            else if (dgvFiles.Columns[e.ColumnIndex] == projectDataGridViewTextBoxColumn)
            {
                calcs.Sort((t1, t2) => _dataConvertSortDirection * t1.Project.CompareTo(t2.Project));
            }
            else if (dgvFiles.Columns[e.ColumnIndex] == DataGridViewReferenceColumn)
            {
                calcs.Sort((t1, t2) => _dataConvertSortDirection * t1.Reference.CompareTo(t2.Reference));
            }
            else if (dgvFiles.Columns[e.ColumnIndex] == DataGridViewFileNameColumn)
            {
                calcs.Sort((t1, t2) => _dataConvertSortDirection * t1.File.CompareTo(t2.File));
            }

            _calclist.Clear();
            foreach (var calc in calcs)
            {
                _calclist.Add(calc);
            }

            FilterCalculations();
        }

        /// <summary>
        /// Leaving the box and pressing Return both add the typed path through the same checks.
        /// </summary>
        private void txtFromPath_Leave(object sender, EventArgs e)
        {
            AddFromPath();
        }

        private void txtFromPath_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                AddFromPath();
        }
        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds two panels: the upper one holds the source and target paths and the folder list,
        /// the lower one the grid, Convert button and result label. The grid has
        /// AutoGenerateColumns off, and each column binds to an NMCPCalculation property by
        /// DataPropertyName. Event handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var columnHeadersStyle = new DataGridViewCellStyle();
            var defaultCellStyle = new DataGridViewCellStyle();
            var rowHeadersStyle = new DataGridViewCellStyle();
            this.dgvFiles = new NMCPDataGridView();
            this.DataGridViewIdColumn = new DataGridViewTextBoxColumn();
            this.DataGridViewPersonColumn = new DataGridViewTextBoxColumn();
            this.DataGridViewUnitColumn = new DataGridViewTextBoxColumn();
            this.DataGridViewStatusColumn = new DataGridViewTextBoxColumn();
            this.DataGridViewReferenceColumn = new DataGridViewTextBoxColumn();
            this.DataGridViewFileNameColumn = new DataGridViewTextBoxColumn();
            this.btnFromBrowse = new Button();
            this.txtFromPath = new TextBox();
            this.lbFromPath = new Label();
            this.btnConvert = new Button();
            this.lblInfo = new Label();
            this.lbToPath = new Label();
            this.txtToPath = new TextBox();
            this.btnToBrowse = new Button();
            this.lbSelectedDirs = new Label();
            this.listBoxDirs = new ListBox();
            this.lbFoundCalcs = new Label();
            this.cbSearchSubFolder = new CheckBox();
            this.toolTip1 = new ToolTip(this.components);
            this.splitContainer1 = new SplitContainer();
            this.toolNameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.dateDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.projectDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.bindFiles = new BindingSource(this.components);
            ((ISupportInitialize)this.dgvFiles).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((ISupportInitialize)this.bindFiles).BeginInit();
            this.SuspendLayout();
            // 
            // dgvFiles
            // 
            this.dgvFiles.AllowUserToOrderColumns = true;
            this.dgvFiles.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.dgvFiles.AutoGenerateColumns = false;
            columnHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            columnHeadersStyle.BackColor = SystemColors.Control;
            columnHeadersStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            columnHeadersStyle.ForeColor = SystemColors.WindowText;
            columnHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            columnHeadersStyle.WrapMode = DataGridViewTriState.True;
            this.dgvFiles.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
            this.dgvFiles.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvFiles.Columns.AddRange(new DataGridViewColumn[]
            {
                this.DataGridViewIdColumn,
                this.toolNameDataGridViewTextBoxColumn,
                this.dateDataGridViewTextBoxColumn,
                this.DataGridViewPersonColumn,
                this.DataGridViewUnitColumn,
                this.DataGridViewStatusColumn,
                this.projectDataGridViewTextBoxColumn,
                this.DataGridViewReferenceColumn,
                this.DataGridViewFileNameColumn
            });
            this.dgvFiles.DataSource = this.bindFiles;
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = SystemColors.Window;
            defaultCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            defaultCellStyle.ForeColor = SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            this.dgvFiles.DefaultCellStyle = defaultCellStyle;
            this.dgvFiles.Location = new Point(6, 25);
            this.dgvFiles.Name = "dgvFiles";
            rowHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeadersStyle.BackColor = SystemColors.Control;
            rowHeadersStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            rowHeadersStyle.ForeColor = SystemColors.WindowText;
            rowHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeadersStyle.WrapMode = DataGridViewTriState.True;
            this.dgvFiles.RowHeadersDefaultCellStyle = rowHeadersStyle;
            this.dgvFiles.Size = new Size(907, 316);
            this.dgvFiles.TabIndex = 4;
            this.dgvFiles.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(this.dgvFiles_ColumnHeaderMouseClick);
            // 
            // DataGridViewIdColumn
            // 
            this.DataGridViewIdColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.DataGridViewIdColumn.DataPropertyName = "Id";
            this.DataGridViewIdColumn.FillWeight = 30F;
            this.DataGridViewIdColumn.HeaderText = "Id";
            this.DataGridViewIdColumn.Name = "DataGridViewIdColumn";
            this.DataGridViewIdColumn.ReadOnly = true;
            this.DataGridViewIdColumn.Width = 41;
            // 
            // DataGridViewPersonColumn
            // 
            this.DataGridViewPersonColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.DataGridViewPersonColumn.DataPropertyName = "Responsible";
            this.DataGridViewPersonColumn.HeaderText = "Person";
            this.DataGridViewPersonColumn.Name = "DataGridViewPersonColumn";
            this.DataGridViewPersonColumn.ReadOnly = true;
            this.DataGridViewPersonColumn.Width = 65;
            // 
            // DataGridViewUnitColumn
            // 
            this.DataGridViewUnitColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.DataGridViewUnitColumn.DataPropertyName = "Unit";
            this.DataGridViewUnitColumn.HeaderText = "Unit";
            this.DataGridViewUnitColumn.Name = "DataGridViewUnitColumn";
            this.DataGridViewUnitColumn.ReadOnly = true;
            this.DataGridViewUnitColumn.Width = 51;
            // 
            // DataGridViewStatusColumn
            // 
            this.DataGridViewStatusColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.DataGridViewStatusColumn.DataPropertyName = "Status";
            this.DataGridViewStatusColumn.HeaderText = "Status";
            this.DataGridViewStatusColumn.Name = "DataGridViewStatusColumn";
            this.DataGridViewStatusColumn.ReadOnly = true;
            this.DataGridViewStatusColumn.Width = 62;
            // 
            // DataGridViewReferenceColumn
            // 
            this.DataGridViewReferenceColumn.DataPropertyName = "Reference";
            this.DataGridViewReferenceColumn.FillWeight = 120F;
            this.DataGridViewReferenceColumn.HeaderText = "Project reference";
            this.DataGridViewReferenceColumn.Name = "DataGridViewReferenceColumn";
            this.DataGridViewReferenceColumn.ReadOnly = true;
            this.DataGridViewReferenceColumn.Width = 120;
            // 
            // DataGridViewFileNameColumn
            // 
            this.DataGridViewFileNameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.DataGridViewFileNameColumn.DataPropertyName = "File";
            this.DataGridViewFileNameColumn.HeaderText = "File name";
            this.DataGridViewFileNameColumn.Name = "DataGridViewFileNameColumn";
            this.DataGridViewFileNameColumn.ReadOnly = true;
            // 
            // btnFromBrowse
            // 
            this.btnFromBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnFromBrowse.Location = new Point(922, 27);
            this.btnFromBrowse.Name = "btnFromBrowse";
            this.btnFromBrowse.Size = new Size(24, 23);
            this.btnFromBrowse.TabIndex = 8;
            this.btnFromBrowse.Text = "...";
            this.toolTip1.SetToolTip(this.btnFromBrowse, "Browse for folder");
            this.btnFromBrowse.UseVisualStyleBackColor = true;
            this.btnFromBrowse.Click += new EventHandler(this.btnBrowse_Click);
            // 
            // txtFromPath
            // 
            this.txtFromPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtFromPath.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.txtFromPath.AutoCompleteSource = AutoCompleteSource.FileSystemDirectories;
            this.txtFromPath.Location = new Point(6, 30);
            this.txtFromPath.Name = "txtFromPath";
            this.txtFromPath.Size = new Size(907, 20);
            this.txtFromPath.TabIndex = 7;
            this.txtFromPath.KeyUp += new KeyEventHandler(this.txtFromPath_KeyUp);
            this.txtFromPath.Leave += new EventHandler(this.txtFromPath_Leave);
            // 
            // lbFromPath
            // 
            this.lbFromPath.AutoSize = true;
            this.lbFromPath.Location = new Point(3, 10);
            this.lbFromPath.Name = "lbFromPath";
            this.lbFromPath.Size = new Size(204, 13);
            this.lbFromPath.TabIndex = 6;
            this.lbFromPath.Text = "Convert from (path to old calculation files):";
            // 
            // btnConvert
            // 
            this.btnConvert.Anchor = AnchorStyles.Left;
            this.btnConvert.Location = new Point(6, 349);
            this.btnConvert.Name = "btnConvert";
            this.btnConvert.Size = new Size(75, 23);
            this.btnConvert.TabIndex = 15;
            this.btnConvert.Text = "&Convert";
            this.btnConvert.UseVisualStyleBackColor = true;
            this.btnConvert.Click += new EventHandler(this.btnConvert_Click);
            // 
            // lblInfo
            // 
            this.lblInfo.Anchor = AnchorStyles.Left;
            this.lblInfo.AutoSize = true;
            this.lblInfo.ForeColor = Color.RoyalBlue;
            this.lblInfo.Location = new Point(106, 354);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new Size(35, 13);
            this.lblInfo.TabIndex = 19;
            this.lblInfo.Text = "label2";
            this.lblInfo.Visible = false;
            // 
            // lbToPath
            // 
            this.lbToPath.AutoSize = true;
            this.lbToPath.Location = new Point(3, 60);
            this.lbToPath.Name = "lbToPath";
            this.lbToPath.Size = new Size(176, 13);
            this.lbToPath.TabIndex = 20;
            this.lbToPath.Text = "Convert to (path to new model files):";
            // 
            // txtToPath
            // 
            this.txtToPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtToPath.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.txtToPath.AutoCompleteSource = AutoCompleteSource.FileSystemDirectories;
            this.txtToPath.Location = new Point(6, 80);
            this.txtToPath.Name = "txtToPath";
            this.txtToPath.Size = new Size(907, 20);
            this.txtToPath.TabIndex = 21;
            // 
            // btnToBrowse
            // 
            this.btnToBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnToBrowse.Location = new Point(922, 77);
            this.btnToBrowse.Name = "btnToBrowse";
            this.btnToBrowse.Size = new Size(24, 23);
            this.btnToBrowse.TabIndex = 22;
            this.btnToBrowse.Text = "...";
            this.toolTip1.SetToolTip(this.btnToBrowse, "Browse for folder");
            this.btnToBrowse.UseVisualStyleBackColor = true;
            this.btnToBrowse.Click += new EventHandler(this.btnToBrowse_Click);
            // 
            // lbSelectedDirs
            // 
            this.lbSelectedDirs.AutoSize = true;
            this.lbSelectedDirs.Location = new Point(3, 112);
            this.lbSelectedDirs.Name = "lbSelectedDirs";
            this.lbSelectedDirs.Size = new Size(391, 13);
            this.lbSelectedDirs.TabIndex = 24;
            this.lbSelectedDirs.Text = "Look for calculations in the following directories (press DEL to remove directories):";
            // 
            // listBoxDirs
            // 
            this.listBoxDirs.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.listBoxDirs.FormattingEnabled = true;
            this.listBoxDirs.Location = new Point(6, 132);
            this.listBoxDirs.Name = "listBoxDirs";
            this.listBoxDirs.Size = new Size(907, 147);
            this.listBoxDirs.TabIndex = 23;
            this.listBoxDirs.SelectedValueChanged += new EventHandler(this.listBoxDirs_SelectedValueChanged);
            this.listBoxDirs.KeyUp += new KeyEventHandler(this.listBoxDirs_KeyUp);
            // 
            // lbFoundCalcs
            // 
            this.lbFoundCalcs.AutoSize = true;
            this.lbFoundCalcs.Location = new Point(3, 6);
            this.lbFoundCalcs.Name = "lbFoundCalcs";
            this.lbFoundCalcs.Size = new Size(113, 13);
            this.lbFoundCalcs.TabIndex = 25;
            this.lbFoundCalcs.Text = "Calculation files found:";
            // 
            // cbSearchSubFolder
            // 
            this.cbSearchSubFolder.AutoSize = true;
            this.cbSearchSubFolder.Location = new Point(6, 285);
            this.cbSearchSubFolder.Name = "cbSearchSubFolder";
            this.cbSearchSubFolder.Size = new Size(109, 17);
            this.cbSearchSubFolder.TabIndex = 27;
            this.cbSearchSubFolder.Text = "Search sub folder";
            this.cbSearchSubFolder.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.lbFromPath);
            this.splitContainer1.Panel1.Controls.Add(this.cbSearchSubFolder);
            this.splitContainer1.Panel1.Controls.Add(this.txtFromPath);
            this.splitContainer1.Panel1.Controls.Add(this.btnFromBrowse);
            this.splitContainer1.Panel1.Controls.Add(this.lbSelectedDirs);
            this.splitContainer1.Panel1.Controls.Add(this.lbToPath);
            this.splitContainer1.Panel1.Controls.Add(this.listBoxDirs);
            this.splitContainer1.Panel1.Controls.Add(this.txtToPath);
            this.splitContainer1.Panel1.Controls.Add(this.btnToBrowse);
            this.splitContainer1.Panel2.Controls.Add(this.dgvFiles);
            this.splitContainer1.Panel2.Controls.Add(this.lbFoundCalcs);
            this.splitContainer1.Panel2.Controls.Add(this.btnConvert);
            this.splitContainer1.Panel2.Controls.Add(this.lblInfo);
            this.splitContainer1.Size = new Size(949, 702);
            this.splitContainer1.SplitterDistance = 313;
            this.splitContainer1.TabIndex = 28;
            // 
            // toolNameDataGridViewTextBoxColumn
            // 
            this.toolNameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.toolNameDataGridViewTextBoxColumn.DataPropertyName = "ToolName";
            this.toolNameDataGridViewTextBoxColumn.HeaderText = "Program";
            this.toolNameDataGridViewTextBoxColumn.Name = "toolNameDataGridViewTextBoxColumn";
            this.toolNameDataGridViewTextBoxColumn.ReadOnly = true;
            this.toolNameDataGridViewTextBoxColumn.Width = 71;
            // 
            // dateDataGridViewTextBoxColumn
            // 
            this.dateDataGridViewTextBoxColumn.DataPropertyName = "Date";
            this.dateDataGridViewTextBoxColumn.FillWeight = 120F;
            this.dateDataGridViewTextBoxColumn.HeaderText = "Date";
            this.dateDataGridViewTextBoxColumn.Name = "dateDataGridViewTextBoxColumn";
            this.dateDataGridViewTextBoxColumn.ReadOnly = true;
            this.dateDataGridViewTextBoxColumn.Width = 120;
            // 
            // projectDataGridViewTextBoxColumn
            // 
            this.projectDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.projectDataGridViewTextBoxColumn.DataPropertyName = "Project";
            this.projectDataGridViewTextBoxColumn.HeaderText = "Project name";
            this.projectDataGridViewTextBoxColumn.Name = "projectDataGridViewTextBoxColumn";
            this.projectDataGridViewTextBoxColumn.ReadOnly = true;
            this.projectDataGridViewTextBoxColumn.Width = 87;
            // 
            // bindFiles
            // 
            this.bindFiles.AllowNew = false;
            this.bindFiles.DataSource = typeof(NMCPCalculation);
            // 
            // DataFileConverter
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoScrollMinSize = new Size(949, 702);
            this.Controls.Add(this.splitContainer1);
            this.Name = "DataFileConverter";
            this.Size = new Size(788, 519);
            ((ISupportInitialize)this.dgvFiles).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            ((ISupportInitialize)this.bindFiles).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region File processor code
        /// <summary>
        /// Accepts only files whose extension is exactly ".xml", compared case-sensitively. A file
        /// is listed only if its root is Project and its ProjectInfo has CalculationProgram,
        /// ProjectReference, RespPerson, Date and ProjectName. Status and Maker are optional, and
        /// Maker fills Unit. Files missing a required node are skipped silently. A load or parse
        /// error shows one message box per file and the scan then goes on.
        /// </summary>
        private class DataConvertXmlProcessor : IFileProcessor
        {
            private readonly List<NMCPCalculation> _calclist;

            public DataConvertXmlProcessor(List<NMCPCalculation> calclist)
            {
                _calclist = calclist;
            }

            public void Process(string fileName)
            {
                if (Path.GetExtension(fileName) != ".xml")
                    return;

                try
                {
                    var doc = new XmlDocument();
                    doc.Load(fileName);
                    var xProject = (XmlElement)doc.SelectSingleNode("Project");
                    if (xProject != null)
                    {
                        var xProjectInfo = (XmlElement)xProject.SelectSingleNode("ProjectInfo");
                        if (xProjectInfo != null)
                        {
                            var xFileType = (XmlElement)xProjectInfo.SelectSingleNode("CalculationProgram");
                            var xRef = (XmlElement)xProjectInfo.SelectSingleNode("ProjectReference");
                            var xResp = (XmlElement)xProjectInfo.SelectSingleNode("RespPerson");
                            var xDate = (XmlElement)xProjectInfo.SelectSingleNode("Date");
                            var xProject_name = (XmlElement)xProjectInfo.SelectSingleNode("ProjectName");
                            var xStatus = (XmlElement)xProjectInfo.SelectSingleNode("Status");
                            var xMaker = (XmlElement)xProjectInfo.SelectSingleNode("Maker");

                            if (xFileType != null && xRef != null && xResp != null && xDate != null && xProject_name != null)
                            {
                                var toolName = xFileType.InnerText;
                                var calc = new NMCPCalculation(fileName, xProject_name.InnerText, xRef.InnerText,
                                                               toolName, xResp.InnerText, xDate.InnerText);

                                if (xStatus != null)
                                    calc.Status = xStatus.InnerText;

                                if (xMaker != null)
                                    calc.Unit = xMaker.InnerText;

                                _calclist.Add(calc);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show("An error occured while parsing the following file: " + Path.GetFileName(fileName), "Convert data",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Picks up files ending in ".xml.dataset" under the DSMassElasticSystem root and labels
        /// them all "Torsional Vibrations". The listed file is the companion without ".dataset",
        /// for example "ship.xml.dataset" maps to "ship.xml", and it must exist. Errors show the
        /// exception message here, so ScanFolder's catch never sees them.
        /// </summary>
        private class DataConvertDatasetProcessor : IFileProcessor
        {
            private readonly List<NMCPCalculation> _calclist;

            public DataConvertDatasetProcessor(List<NMCPCalculation> calclist)
            {
                _calclist = calclist;
            }

            public void Process(string fileName)
            {
                if (!fileName.EndsWith(".xml.dataset"))
                    return;

                try
                {
                    var doc = new XmlDocument();
                    doc.Load(fileName);

                    var xProject = (XmlElement)doc.SelectSingleNode("DSMassElasticSystem");
                    if (xProject != null)
                    {
                        var xProjectInfo = (XmlElement)xProject.SelectSingleNode("CCurrentSettings");
                        if (xProjectInfo != null)
                        {
                            var xFileType = "Torsional Vibrations";
                            var xRef = (XmlElement)xProjectInfo.SelectSingleNode("mProjectReference");
                            var xResp = (XmlElement)xProjectInfo.SelectSingleNode("mProjectResponsiblePerson");
                            var xDate = (XmlElement)xProjectInfo.SelectSingleNode("mProjectDateCreated");
                            var xProject_name = (XmlElement)xProjectInfo.SelectSingleNode("mProjectName");

                            // Replace removes every ".dataset" in the name. When fileName is
                            // already rooted, Path.Combine returns that stripped name itself.
                            FileInfo fileInfo = new FileInfo(Path.Combine(Path.GetDirectoryName(fileName), fileName.Replace(".dataset", "")));

                            if (fileInfo.Exists &&
                                xRef != null && xResp != null && xDate != null && xProject_name != null)
                            {
                                // Parsed with the current culture and written back as yyyy-MM-dd.
                                // An unparsable date throws into the catch below, so that file is
                                // not listed.
                                var dateCreated = Convert.ToDateTime(xDate.InnerText);
                                var calc = new NMCPCalculation(fileInfo.FullName, xProject_name.InnerText, xRef.InnerText,
                                                               xFileType, xResp.InnerText, dateCreated.ToString("yyyy-MM-dd"));
                                _calclist.Add(calc);
                            }
                        }
                    }
                }
                catch (Exception exp)
                {
                    MessageBox.Show(exp.Message);
                }
            }
        }
        #endregion
    }
}
