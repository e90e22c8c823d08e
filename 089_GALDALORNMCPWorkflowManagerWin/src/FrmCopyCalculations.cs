/*
 * A Windows Forms dialog that copies calculations chosen in a grid into a project in the store
 * picked by a ConnectionMode. The constructor binds the grid, and the caller's selection is
 * restored once binding completes. Destination projects load on a BackgroundWorker, and Import and
 * Add Project stay disabled until that load ends without error. Import checks for name clashes in
 * the target project and asks whether to replace, rename or cancel. It then copies each selected
 * row, first bringing over its calculation tool and missing tool versions when the row is of the
 * Calculation tool type. Every change is queued through the IBackgroundSaving service for the
 * destination mode, and the closing "Update database" save is issued only when no row failed.
 */
using GALDALOR.BRIX.Basis;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.WorkflowManager.BL;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.WorkflowManager.BL.Properties;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    public class FrmCopyCalculations : Form
    {
        /// <summary>
        /// Dialog titles: a Sqlite destination gets the "to Local" title, and every other mode gets
        /// the "to Server" title.
        /// </summary>
        private const string CopyBrumToLocal = "Copy Calculation(s) to Local";
        private const string CopyLocalToBrum = "Copy Calculation(s) to Server";
        /// <summary>
        /// Decides which saving service, tool library, project lookup and project factory are used.
        /// </summary>
        private readonly ConnectionMode _destinationMode;
        /// <summary>
        /// Rows whose bound item is in this list are selected after binding, matched with Contains.
        /// </summary>
        private readonly IList<ILightCalculation> _originalSelected;
        /// <summary>
        /// Filled on the worker thread by DoLoadDb and extended by AddProject. Each project OID
        /// appears at most once from the load.
        /// </summary>
        private readonly IList<ProjectInfo> _projectList;
        /// <summary>
        /// Used as a sorted set of category names. Every value is 0, and only the keys are passed
        /// on to frmProjectLight.
        /// </summary>
        private readonly SortedDictionary<string, int> _projectCategories;
        /// <summary>
        /// Fetched once in the constructor, and every Save in this form goes through it.
        /// </summary>
        private readonly IBackgroundSaving _backgroundSaving;
        private readonly string _dialogTitle;

        private IContainer components;
        private SplitContainer splitContainer1;
        private SplitContainer splitContainer2;
        private Label titleLabel;
        private DataGridViewImageColumn IconColumn;
        private DataGridViewTextBoxColumn Status;
        private DataGridViewTextBoxColumn NameColumn;
        private DataGridViewTextBoxColumn Reference;
        private DataGridViewTextBoxColumn ProgID;
        private DataGridViewTextBoxColumn ToolVersion;
        private DataGridViewTextBoxColumn ModifiedBy;
        private DataGridViewTextBoxColumn LastModified;
        private NMCPDataGridView dgvAttaCalcs;
        private OpenFileDialog browseDbDialog;
        private Label selectedItemLabel;
        private Label label1;
        private Label label2;
        private ComboBox comboProjectNameList;
        private Label loadingLabel;
        private Button btnAddProject;
        private Button btnClose;
        private Button btnImport;

        /// <summary>
        /// The selected list should hold items from calculations, or no row will be preselected.
        /// </summary>
        public FrmCopyCalculations(BindingList<ILightCalculation> calculations, IList<ILightCalculation> selected, ConnectionMode destinationMode)
        {
            _originalSelected = selected;
            _destinationMode = destinationMode;
            _dialogTitle = destinationMode == ConnectionMode.Sqlite ? CopyBrumToLocal : CopyLocalToBrum;
            _projectList = new List<ProjectInfo>();
            _projectCategories = new SortedDictionary<string, int>();
            _backgroundSaving = Utility.GetSavingService(_destinationMode);

            InitializeComponent();
            // Only the designer columns are shown, bound by their DataPropertyName. MultiSelect is
            // set after InitializeComponent because the designer sets it to false.
            dgvAttaCalcs.AutoGenerateColumns = false;
            dgvAttaCalcs.MultiSelect = true;
            // Binding raises DataBindingComplete, which reselects the caller's rows.
            dgvAttaCalcs.DataSource = calculations;
            Initialize();
            // Returns at once. LoadDbCompleted enables the buttons later.
            LoadDb();
        }

        private void Initialize()
        {
            btnImport.Enabled = false;
            btnAddProject.Enabled = false;
            Text = _dialogTitle;
        }

        /// <summary>
        /// Builds the selection label. Example: rows A, B and C selected gives "A, B, C are
        /// selected. Total 3 calculations are selected". The counter also counts rows whose item is
        /// not an ILightCalculation.
        /// </summary>
        private void CalculationSelectionChanged(object sender, EventArgs e)
        {
            var names = string.Empty;
            var counter = 0;
            foreach (DataGridViewRow row in dgvAttaCalcs.SelectedRows)
            {
                if (row.DataBoundItem is ILightCalculation item)
                {
                    names += item.Name + ", ";
                }

                counter++;
            }

            if (counter == 0)
            {
                selectedItemLabel.Text = string.Empty;
                return;
            }

            // Removes the trailing ", " left by the last append, along with any commas or spaces
            // that end the last name.
            names = names.TrimEnd(new[] { ',', ' ' });
            // Example: a 130-character list is cut to its first 115 characters plus "...", 118 in
            // all.
            if (names.Length > 115)
            {
                names = names.Substring(0, 115) + "...";
            }

            names += counter == 1 ? " is selected." : " are selected.";
            selectedItemLabel.Text = $@"{names} Total {counter} calculations are selected";
        }

        /// <summary>
        /// Clears the selection first so that only rows found in the caller's list end up selected.
        /// </summary>
        private void DataBindingCompleted(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            dgvAttaCalcs.ClearSelection();
            foreach (DataGridViewRow row in dgvAttaCalcs.Rows)
            {
                var calc = row.DataBoundItem as ILightCalculation;
                // A row that is not bound to an ILightCalculation passes null to Contains.
                row.Selected = _originalSelected.Contains(calc);
            }
        }

        /// <summary>
        /// The worker is started from the UI thread, so LoadDbCompleted runs back on that thread
        /// and may touch controls.
        /// </summary>
        private void LoadDb()
        {
            var bg = new BackgroundWorker();
            bg.DoWork += DoLoadDb;
            bg.RunWorkerCompleted += LoadDbCompleted;

            loadingLabel.Visible = true;
            Cursor = Cursors.WaitCursor;
            bg.RunWorkerAsync();
        }

        /// <summary>
        /// On error the message is shown and both buttons stay disabled, which leaves only Close.
        /// </summary>
        private void LoadDbCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            loadingLabel.Visible = false;
            Cursor = Cursors.Default;
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message);
                return;
            }

            FillProjectCombo();
            btnImport.Enabled = true;
            btnAddProject.Enabled = true;
        }

        /// <summary>
        /// Runs on the worker thread and touches no controls. Exceptions thrown here reach
        /// LoadDbCompleted as e.Error.
        /// </summary>
        private void DoLoadDb(object sender, DoWorkEventArgs e)
        {
            var stopWatch = Stopwatch.StartNew();
            ILightProjectsProxy allProjects;
            switch (_destinationMode)
            {
                // For Sqlite, the connection string comes from the app setting with the packaged
                // default as fallback. It is validated and the user initialised before projects
                // are looked up.
                case ConnectionMode.Sqlite:
                    var sqliteConnectionString = BxContext.GetStringValueFromAppSettings("SqliteConnectionString", Settings.Default.DefaultSqliteDbConnection);
                    Utility.Validate(_destinationMode, sqliteConnectionString);
                    Utility.InitUser(_destinationMode);
	                allProjects = Utility.FindAllProjectsProxy(_destinationMode);
                    break;
                default:
                    allProjects = Utility.FindAllProjectsProxy(_destinationMode);
                    break;
            }

            e.Result = allProjects;
            foreach (var project in allProjects)
            {
                // A project listed twice under the same LightProjectID is added once. The check
                // scans the whole list for each project.
                if (_projectList.All(x => x.Project.OID != project.LightProjectID))
                {
                    _projectList.Add(new ProjectInfo(project.RealLightProject));
                }

                if (!_projectCategories.ContainsKey(project.ProjectCategory))
                {
                    _projectCategories.Add(project.ProjectCategory, 0);
                }
            }

            stopWatch.Stop();
        }

        /// <summary>
        /// DataSource is cleared first so the member names can be set and the combo rebinds to the
        /// fresh sorted list.
        /// </summary>
        private void FillProjectCombo()
        {
            comboProjectNameList.DataSource = null;
            comboProjectNameList.DisplayMember = "DisplayName";
            comboProjectNameList.ValueMember = "Project";

            // The list is copied, so projects added to _projectList later show only after the next
            // call.
            var data = _projectList.OrderBy(x => x.DisplayName).ToList();
            comboProjectNameList.DataSource = data;

            comboProjectNameList.ResetBindings();
            comboProjectNameList.Refresh();
        }

        /// <summary>
        /// Nothing is created unless the dialog returns OK. The new project is queued for saving in
        /// SetProject, then listed and selected in the combo.
        /// </summary>
        private void AddProject(object sender, EventArgs e)
        {
            // The dialog receives the existing category keys and project names.
            var f = new frmProjectLight(null, _projectCategories.Keys, _projectList.Select(x => x.Project.ProjectName));
            if (f.ShowDialog() == DialogResult.OK)
            {
                var project = Utility.CreateProject(_destinationMode);
                SetProject(project, f);
                _projectList.Add(new ProjectInfo(project));
                FillProjectCombo();
                // The combo is reselected by OID because refilling it replaces its items.
                SelectItem(project.OID);
            }
        }

        /// <summary>
        /// Linear search by OID. If nothing matches, the selection is left as it is.
        /// </summary>
        private void SelectItem(Guid oid)
        {
            foreach (var item in comboProjectNameList.Items)
            {
                var p = item as ProjectInfo;
                if (p != null && p.Project.OID == oid)
                {
                    comboProjectNameList.SelectedItem = p;
                    break;
                }
            }
        }

        /// <summary>
        /// Copies the dialog values onto the project, then builds a proxy from the project and
        /// queues it as an Add.
        /// </summary>
        private void SetProject(ILightProject project, frmProjectLight form)
        {
            // Only the name is trimmed. The other fields are stored as entered.
            project.ProjectName = form.ProjectName.Trim();
            project.ProjectReference = form.ProjectReference;
            project.Manufacturer = form.Manufacturer;
            project.ProjectCategory = form.Category;
            project.Description = form.Description;
            project.Completed = form.Completed;

	        // Runs only when the flag is set and the responsible signature changed, compared
	        // case-insensitively. The uppercased signature is then looked up and cached in
	        // Utility.DepartmentInfos if it is not already a key.
	        if (PrivanixFunctions.IsCaldeLioUser && string.Compare(project.Responsible, form.Responsible, true, CultureInfo.InvariantCulture) != 0)
	        {
		        var key = form.Responsible.ToUpper();
		        if (!Utility.DepartmentInfos.ContainsKey(key) &&
		            PrivanixFunctions.GetDepartmentBySignature(key, out var firstName, out var department))
		        {
			        Utility.DepartmentInfos.Add(key, new DepartmentInfo(firstName, department));
		        }
	        }

            // Assigned after the comparison above, which needs the old value.
            project.Responsible = form.Responsible;

            // The proxy mirrors the project's fields and keeps a reference to it through
            // RealLightProject.
            var proxy = Utility.CreateProjectProxy(_destinationMode, project.OID, project.Scope);
            proxy.Completed = project.Completed;
            proxy.Status = project.Status;
            proxy.Description = project.Description;
            proxy.Manufacturer = project.Manufacturer;
            proxy.ProjectCategory = project.ProjectCategory;
            proxy.ProjectName = project.ProjectName;
            proxy.ProjectReference = project.ProjectReference;
            proxy.Responsible = project.Responsible;
            proxy.Department = project.Department;
            proxy.NumberOfCalculations = project.NumberOfCalculations;
            proxy.CompletedDate = project.CompletedDate;
            proxy.CreatedDate = project.CreatedDate;
            proxy.RealLightProject = project;
            _backgroundSaving.Save("Add Project", proxy, SavingType.Add);
        }

        /// <summary>
        /// Returns destination calculations whose names match a selected row, ignoring case with
        /// invariant rules. Example: selected "Beam1" matches an existing "BEAM1". Two selected
        /// rows with the same name add that match twice.
        /// </summary>
        private IList<ICalculation> GetExistedCalculations(ILightProject destProject)
        {
            var calcs = new List<ICalculation>();
            foreach (DataGridViewRow row in dgvAttaCalcs.SelectedRows)
            {
                if (row.DataBoundItem is ILightCalculation calc && destProject.Scope.Calculations.Any(x => x.CalculationName.Equals(calc.Name, StringComparison.InvariantCultureIgnoreCase)))
                {
                    // When several destination calculations share the name, the first one is
                    // taken.
                    var c = destProject.Scope.Calculations.FirstOrDefault(x => x.CalculationName.Equals(calc.Name, StringComparison.InvariantCultureIgnoreCase));
                    calcs.Add(c);
                }
            }

            return calcs;
        }

        private void ImportCalculations(object sender, EventArgs e)
        {
            var item = (ProjectInfo)comboProjectNameList.SelectedItem;
            if (item == null)
            {
                MessageBox.Show(@"The destination project does not exist.", _dialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            var project = item.Project;
            // When nothing clashes, the option stays Cancel. That is harmless, because every row
            // then takes the add path in DoImportCalculation.
            var copyOption = CopyOption.Cancel;
            var existedCalcs = GetExistedCalculations(project);
            if (existedCalcs.Any())
            {
                var form = new FrmCopyOption { Text = _dialogTitle };
                // Choosing Cancel in the option form returns before anything is copied.
                form.ShowDialog();
                copyOption = form.SelectedOption;
                if (copyOption == CopyOption.Cancel)
                {
                    return;
                }
            }

            // DoImportCalculation reports failed names itself and then throws, which skips the
            // success message here.
            try
            {
                DoImportCalculation(existedCalcs, project, copyOption);
                MessageBox.Show(@"Calculations are imported successfully.", _dialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Looks up the source tool by matching its OID string to the row's ProgID, then looks up a
        /// destination tool with the same name. Returns the destination tool's OID string, or null
        /// when the source tool is not found or a version copy fails.
        /// </summary>
        private string CopyToolToLocal(ILightCalculation calculation)
        {
            var oldLib = ServiceContainer.Current.GetObject<ICalculationToolLibrary>();
            var tool = oldLib.ToolsFromLibrary.FirstOrDefault(x => x.OID.ToString().Equals(calculation.ProgID, StringComparison.InvariantCultureIgnoreCase));
            var destinationLib = Utility.GetCalculationToolLibrary(_destinationMode);
            if (tool != null)
            {
                // If the tool cannot be found by oid then looking for the tool by name.
                var existed = destinationLib.ToolsFromLibrary.FirstOrDefault(x => x.Name.Equals(tool.Name, StringComparison.InvariantCultureIgnoreCase));
                int currentVersion;
                var missingTool = existed == null;
                // A missing tool is created from source version 1 and queued as an Add, so its
                // current version counts as 1.
                if (existed == null)
                {
                    existed = CreateTool(oldLib, destinationLib, tool);
                    currentVersion = 1;
                    _backgroundSaving.Save("Add Calculation Tool", existed, SavingType.Add);
                }
                else
                {
                    currentVersion = existed.VersionLatest;
                }

                // Example: destination at version 2, source at 5 and a Sqlite destination gives
                // versions 3, 4 and 5. An existing tool on another destination is left at its
                // version, and its OID is returned.
                if (currentVersion < tool.VersionLatest)
                {
                    if (missingTool || _destinationMode == ConnectionMode.Sqlite)
                    {
                        var versions = oldLib.GetVersions(tool);
                        if (!CopyVersionToTool(versions, existed, currentVersion + 1, out var message))
                        {
                            MessageBox.Show(message, _dialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            // The caller then stores this null as the calculation's ProgID.
                            return null;
                        }
                    }
                }

                return existed.OID.ToString();
            }

            return null;
        }

        /// <summary>
        /// Copies versions startVersion through originals.Count, so the versions are expected to be
        /// numbered 1 to Count. Example: start 3 with 5 versions gives i = 3, 4, 5. It stops at the
        /// first failure with a message, and versions already saved stay saved.
        /// </summary>
        private bool CopyVersionToTool(IList<ICalculationTool> originals, ICalculationTool dest, int startVersion, out string message)
        {
            message = string.Empty;
            for (var i = startVersion; i < originals.Count + 1; i++)
            {
                // Each version needs its own check out and check in. A failure message from either
                // step is passed back to the caller.
                if (!dest.CheckOut(out message))
                {
                    return false;
                }

                var filename = CreateToolFile(originals, dest.Name, i, out var description);
                if (string.IsNullOrWhiteSpace(filename))
                {
                    message = @"The tool file fails to be generated.";
                    return false;
                }

                if (!dest.CheckIn(filename, out message))
                {
                    return false;
                }

                // CreateToolFile already found version i, so this lookup matches.
                var original = originals.First(o => o.Version == i);
                dest.RevisionDateSort = DateTime.Now;
                dest.RevisionDescription = description;
                dest.RevisionAction = ActionType.Update;
                dest.Description = original.Description;
                dest.RuleReference = original.RuleReference;
                dest.RuleEdition = original.RuleEdition;
                dest.ResponsibleUnit = original.ResponsibleUnit;
                dest.ToolTypeDescription = original.ToolTypeDescription;
                dest.ForceUpdate();
                // Each checked-in version is queued as an Edit before the next check out.
                _backgroundSaving.Save("Admin Calc Tools - Check in tool", dest, SavingType.Edit);
            }

            message = string.Empty;
            return true;
        }

        /// <summary>
        /// Adds version 1 of the source tool to the destination library under the source name and
        /// its latest revision description, then copies the descriptive fields.
        /// </summary>
        private ICalculationTool CreateTool(ICalculationToolLibrary oldLib, ICalculationToolLibrary destLib, ICalculationTool original)
        {
            var versions = oldLib.GetVersions(original);
            var filename = CreateToolFile(versions, original.FullName, 1, out var description);
            var result = destLib.AddTool(filename, original.Name, original.RevisionDescription);

            result.Description = original.Description;
            result.RuleReference = original.RuleReference;
            result.RuleEdition = original.RuleEdition;
            result.ResponsibleUnit = original.ResponsibleUnit;
            result.ToolTypeDescription = original.ToolTypeDescription;
            result.ForceUpdate();
            return result;
        }

        /// <summary>
        /// Writes the requested version's bytes to a file of that name in the temp folder,
        /// overwriting any existing file. Returns the path and that revision's description, or null
        /// and an empty description when the version is absent.
        /// </summary>
        private string CreateToolFile(IEnumerable<ICalculationTool> versions, string name, int version, out string description)
        {
            var filename = Path.Combine(FileVisitor.GetTempPath(), name);
            // Need to create backup with file name we wanted
            var tool = versions.FirstOrDefault(x => x.Version == version);
            if (tool != null)
            {
                File.WriteAllBytes(filename, tool.ByteArray);
                description = tool.RevisionDescription;
                return filename;
            }

            description = string.Empty;
            return null;
        }

        /// <summary>
        /// Processes every selected row. A row that throws is recorded and skipped, and rows
        /// already queued stay queued.
        /// </summary>
        private void DoImportCalculation(IList<ICalculation> existedCalcs, ILightProject destProject, CopyOption copyOption)
        {
            var failedList = new List<string>();
            foreach (DataGridViewRow row in dgvAttaCalcs.SelectedRows)
            {
                var calc = row.DataBoundItem as ILightCalculation;
                try
                {
                    if (calc != null)
                    {
                        var progId = calc.ProgID;
                        // Only rows of the Calculation tool type get their tool copied. Other rows
                        // keep the source ProgID.
                        if (calc.ToolType == ToolType.Calculation)
                        {
                            progId = CopyToolToLocal(calc);
                        }

                        // Rows without a name clash are always added as new, whatever option was
                        // chosen.
                        if (existedCalcs.All(x => !x.CalculationName.Equals(calc.Name, StringComparison.InvariantCultureIgnoreCase)))
                        {
                            var newCalc = destProject.Scope.AddCalculation(calc.Name);
                            newCalc.CopyCalculationData(calc.Calculation, false);
                            newCalc.ProgID = progId;
                            _backgroundSaving.Save("Add Calculation", newCalc, SavingType.Add);
                        }
                        else if (copyOption == CopyOption.Replace)
                        {
                            var destCalc = destProject.Scope.Calculations.FirstOrDefault(x => x.CalculationName.Equals(calc.Name, StringComparison.InvariantCultureIgnoreCase));
                            if (destCalc != null)
                            {
                                destCalc.CopyCalculationData(calc.Calculation, true);
                                destCalc.ProgID = progId;
                                _backgroundSaving.Save("Update Calculation", destCalc, SavingType.Edit);
                            }
                        }
                        else if (copyOption == CopyOption.Rename)
                        {
                            // The clashing name gets a timestamp suffix, "name_yyyyMMddThhmmss",
                            // in which hh is a 12-hour hour.
                            var newName = calc.Name + '_' + DateTime.Now.ToString("yyyyMMddThhmmss");
                            var newCalc = destProject.Scope.AddCalculation(newName);
                            newCalc.CopyCalculationData(calc.Calculation, false);
                            newCalc.ProgID = progId;
                            _backgroundSaving.Save("Add Calculation", newCalc, SavingType.Add);
                        }
                    }
                }
                catch (Exception)
                {
                    failedList.Add(calc.Name);
                }
            }

            // The final database save is queued only when every row succeeded.
            if (failedList.Count == 0)
            {
                _backgroundSaving.Save("Update database");
            }
            else
            {
                MessageBox.Show(string.Join(", ", failedList) + @" contain(s) error. Please repair these files and copy the calculations.", _dialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Thrown after the message so that ImportCalculations skips its success message.
                throw new Exception("Fail to copy all the calculations.");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout and event wiring. The constructor later overrides the grid's
        /// MultiSelect, and Initialize later overrides the title text.
        /// </summary>
        private void InitializeComponent()
        {
            var headerStyle = new DataGridViewCellStyle();
            var cellStyle = new DataGridViewCellStyle();
            var rowHeaderStyle = new DataGridViewCellStyle();
            splitContainer1 = new SplitContainer();
            splitContainer2 = new SplitContainer();
            selectedItemLabel = new Label();
            titleLabel = new Label();
            dgvAttaCalcs = new NMCPDataGridView();
            IconColumn = new DataGridViewImageColumn();
            Status = new DataGridViewTextBoxColumn();
            NameColumn = new DataGridViewTextBoxColumn();
            Reference = new DataGridViewTextBoxColumn();
            ProgID = new DataGridViewTextBoxColumn();
            ToolVersion = new DataGridViewTextBoxColumn();
            ModifiedBy = new DataGridViewTextBoxColumn();
            LastModified = new DataGridViewTextBoxColumn();
            btnClose = new Button();
            btnImport = new Button();
            btnAddProject = new Button();
            loadingLabel = new Label();
            comboProjectNameList = new ComboBox();
            label2 = new Label();
            label1 = new Label();
            browseDbDialog = new OpenFileDialog();
            ((ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            ((ISupportInitialize)splitContainer2).BeginInit();
            splitContainer2.Panel1.SuspendLayout();
            splitContainer2.Panel2.SuspendLayout();
            splitContainer2.SuspendLayout();
            ((ISupportInitialize)dgvAttaCalcs).BeginInit();
            SuspendLayout();

            // splitContainer1
            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.FixedPanel = FixedPanel.Panel2;
            splitContainer1.IsSplitterFixed = true;
            splitContainer1.Location = new Point(0, 0);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Orientation = Orientation.Horizontal;
            splitContainer1.Panel1.Controls.Add(splitContainer2);
            splitContainer1.Panel1.Padding = new Padding(5);
            splitContainer1.Panel2.Controls.Add(btnClose);
            splitContainer1.Panel2.Controls.Add(btnImport);
            splitContainer1.Panel2.Controls.Add(btnAddProject);
            splitContainer1.Panel2.Controls.Add(loadingLabel);
            splitContainer1.Panel2.Controls.Add(comboProjectNameList);
            splitContainer1.Panel2.Controls.Add(label2);
            splitContainer1.Panel2.Controls.Add(label1);
            splitContainer1.Panel2.Padding = new Padding(5);
            splitContainer1.Size = new Size(915, 479);
            splitContainer1.SplitterDistance = 381;
            splitContainer1.TabIndex = 0;

            // splitContainer2
            splitContainer2.Dock = DockStyle.Fill;
            splitContainer2.FixedPanel = FixedPanel.Panel1;
            splitContainer2.IsSplitterFixed = true;
            splitContainer2.Location = new Point(5, 5);
            splitContainer2.Name = "splitContainer2";
            splitContainer2.Orientation = Orientation.Horizontal;
            splitContainer2.Panel1.Controls.Add(selectedItemLabel);
            splitContainer2.Panel1.Controls.Add(titleLabel);
            splitContainer2.Panel1.Padding = new Padding(5);
            splitContainer2.Panel2.Controls.Add(dgvAttaCalcs);
            splitContainer2.Size = new Size(905, 371);
            splitContainer2.SplitterDistance = 69;
            splitContainer2.TabIndex = 0;

            // selectedItemLabel
            selectedItemLabel.AutoSize = true;
            selectedItemLabel.Location = new Point(8, 32);
            selectedItemLabel.Name = "selectedItemLabel";
            selectedItemLabel.Size = new Size(35, 13);
            selectedItemLabel.TabIndex = 1;
            selectedItemLabel.Text = "label1";

            // titleLabel
            titleLabel.AutoSize = true;
            titleLabel.Dock = DockStyle.Fill;
            titleLabel.Font = new Font("Microsoft Sans Serif", 10f, FontStyle.Bold);
            titleLabel.Location = new Point(5, 5);
            titleLabel.Name = "titleLabel";
            titleLabel.Size = new Size(281, 17);
            titleLabel.TabIndex = 0;
            titleLabel.Text = "Select the Calculation(s) to be copied";

            // dgvAttaCalcs
            dgvAttaCalcs.AllowUserToAddRows = false;
            dgvAttaCalcs.AllowUserToDeleteRows = false;
            dgvAttaCalcs.AllowUserToResizeRows = false;
            headerStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            headerStyle.BackColor = SystemColors.Control;
            headerStyle.Font = new Font("Microsoft Sans Serif", 8.25f);
            headerStyle.ForeColor = SystemColors.WindowText;
            headerStyle.SelectionBackColor = SystemColors.Highlight;
            headerStyle.SelectionForeColor = SystemColors.HighlightText;
            headerStyle.WrapMode = DataGridViewTriState.True;
            dgvAttaCalcs.ColumnHeadersDefaultCellStyle = headerStyle;
            dgvAttaCalcs.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvAttaCalcs.Columns.AddRange(new DataGridViewColumn[] { IconColumn, Status, NameColumn, Reference, ProgID, ToolVersion, ModifiedBy, LastModified });
            cellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = SystemColors.Window;
            cellStyle.Font = new Font("Microsoft Sans Serif", 8.25f);
            cellStyle.ForeColor = SystemColors.ControlText;
            cellStyle.SelectionBackColor = SystemColors.Highlight;
            cellStyle.SelectionForeColor = SystemColors.HighlightText;
            cellStyle.WrapMode = DataGridViewTriState.False;
            dgvAttaCalcs.DefaultCellStyle = cellStyle;
            dgvAttaCalcs.Dock = DockStyle.Fill;
            dgvAttaCalcs.Location = new Point(0, 0);
            dgvAttaCalcs.MultiSelect = false;
            dgvAttaCalcs.Name = "dgvAttaCalcs";
            dgvAttaCalcs.ReadOnly = true;
            rowHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeaderStyle.BackColor = SystemColors.Control;
            rowHeaderStyle.Font = new Font("Microsoft Sans Serif", 7.8f, FontStyle.Regular, GraphicsUnit.Point, 0);
            rowHeaderStyle.ForeColor = SystemColors.WindowText;
            rowHeaderStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeaderStyle.WrapMode = DataGridViewTriState.True;
            dgvAttaCalcs.RowHeadersDefaultCellStyle = rowHeaderStyle;
            dgvAttaCalcs.RowHeadersVisible = false;
            dgvAttaCalcs.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dgvAttaCalcs.RowTemplate.Height = 24;
            dgvAttaCalcs.RowTemplate.Resizable = DataGridViewTriState.False;
            dgvAttaCalcs.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvAttaCalcs.Size = new Size(905, 298);
            dgvAttaCalcs.TabIndex = 3;
            dgvAttaCalcs.DataBindingComplete += DataBindingCompleted;
            dgvAttaCalcs.SelectionChanged += CalculationSelectionChanged;

            // IconColumn
            IconColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            IconColumn.DataPropertyName = "Icon";
            IconColumn.HeaderText = "";
            IconColumn.Name = "IconColumn";
            IconColumn.ReadOnly = true;
            IconColumn.Width = 5;

            // Status
            Status.DataPropertyName = "Status";
            Status.FillWeight = 50f;
            Status.HeaderText = "Status";
            Status.Name = "Status";
            Status.ReadOnly = true;
            Status.Width = 50;

            // NameColumn
            NameColumn.DataPropertyName = "Name";
            NameColumn.HeaderText = "Name";
            NameColumn.Name = "NameColumn";
            NameColumn.ReadOnly = true;

            // Reference
            Reference.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            Reference.DataPropertyName = "ProductName";
            Reference.HeaderText = "Reference";
            Reference.MinimumWidth = 80;
            Reference.Name = "Reference";
            Reference.ReadOnly = true;

            // ProgID
            ProgID.DataPropertyName = "ProgID";
            ProgID.HeaderText = "Tool";
            ProgID.Name = "ProgID";
            ProgID.ReadOnly = true;

            // ToolVersion
            ToolVersion.DataPropertyName = "ToolVersion";
            ToolVersion.HeaderText = "Version";
            ToolVersion.Name = "ToolVersion";
            ToolVersion.ReadOnly = true;

            // ModifiedBy
            ModifiedBy.DataPropertyName = "ModifiedBy";
            ModifiedBy.HeaderText = "Last modified by";
            ModifiedBy.Name = "ModifiedBy";
            ModifiedBy.ReadOnly = true;

            // LastModified
            LastModified.DataPropertyName = "LastModified";
            LastModified.HeaderText = "Last modified date";
            LastModified.Name = "LastModified";
            LastModified.ReadOnly = true;

            // btnClose
            btnClose.DialogResult = DialogResult.Cancel;
            btnClose.Location = new Point(811, 59);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(75, 23);
            btnClose.TabIndex = 6;
            btnClose.Text = "Close";
            btnClose.UseVisualStyleBackColor = true;

            // btnImport
            btnImport.Location = new Point(718, 59);
            btnImport.Name = "btnImport";
            btnImport.Size = new Size(75, 23);
            btnImport.TabIndex = 5;
            btnImport.Text = "Import";
            btnImport.UseVisualStyleBackColor = true;
            btnImport.Click += ImportCalculations;

            // btnAddProject
            btnAddProject.Location = new Point(297, 28);
            btnAddProject.Name = "btnAddProject";
            btnAddProject.Size = new Size(75, 23);
            btnAddProject.TabIndex = 4;
            btnAddProject.Text = "Add Project";
            btnAddProject.UseVisualStyleBackColor = true;
            btnAddProject.Click += AddProject;

            // loadingLabel
            loadingLabel.AutoSize = true;
            loadingLabel.Location = new Point(383, 33);
            loadingLabel.Name = "loadingLabel";
            loadingLabel.Size = new Size(90, 13);
            loadingLabel.TabIndex = 3;
            loadingLabel.Text = "Loading Project...";
            loadingLabel.Visible = false;

            // comboProjectNameList
            comboProjectNameList.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            comboProjectNameList.AutoCompleteSource = AutoCompleteSource.ListItems;
            comboProjectNameList.FormattingEnabled = true;
            comboProjectNameList.Location = new Point(90, 30);
            comboProjectNameList.Name = "comboProjectNameList";
            comboProjectNameList.Size = new Size(201, 21);
            comboProjectNameList.TabIndex = 2;

            // label2
            label2.AutoSize = true;
            label2.Location = new Point(10, 33);
            label2.Name = "label2";
            label2.Size = new Size(74, 13);
            label2.TabIndex = 1;
            label2.Text = "Project Name:";

            // label1
            label1.AutoSize = true;
            label1.Font = new Font("Microsoft Sans Serif", 10f, FontStyle.Bold);
            label1.Location = new Point(10, 5);
            label1.Name = "label1";
            label1.Size = new Size(222, 17);
            label1.TabIndex = 0;
            label1.Text = "Select the destination Project";

            // browseDbDialog
            browseDbDialog.CheckFileExists = false;
            browseDbDialog.Filter = "Database Files (*.db)|*.db";

            // FrmCopyCalculations
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnClose;
            ClientSize = new Size(915, 479);
            Controls.Add(splitContainer1);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmCopyCalculations";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = CopyBrumToLocal;
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            splitContainer1.Panel2.PerformLayout();
            ((ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            splitContainer2.Panel1.ResumeLayout(false);
            splitContainer2.Panel1.PerformLayout();
            splitContainer2.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainer2).EndInit();
            splitContainer2.ResumeLayout(false);
            ((ISupportInitialize)dgvAttaCalcs).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Combo item: DisplayMember reads DisplayName and ValueMember reads Project. Equality goes
        /// by project OID.
        /// </summary>
        private class ProjectInfo : IComparable<ProjectInfo>
        {
            public ProjectInfo(ILightProject project)
            {
                // Computed once, so later edits to the project's name or reference do not change
                // it.
                DisplayName = FormatDisplayName(project);
                Project = project;
            }

            public string DisplayName { get; }

            public ILightProject Project { get; }

            public int CompareTo(ProjectInfo other)
            {
                return DisplayName.CompareTo(other.DisplayName);
            }

            public override int GetHashCode()
            {
                return Project.GetHashCode();
            }

            public override bool Equals(object obj)
            {
                // Two items are equal when their projects share an OID.
                return Project.OID == ((ProjectInfo)obj).Project.OID;
            }

            public override string ToString()
            {
                return Project.OID.ToString();
            }

            private string FormatDisplayName(ILightProject project)
            {
                // Example: name "Hull" and reference "R-12" give "Hull (R-12)". A blank reference
                // gives "Hull".
                return !string.IsNullOrWhiteSpace(project.ProjectReference) ? $@"{project.ProjectName} ({project.ProjectReference})" : project.ProjectName;
            }
        }
    }
}
