/*
 * Implements a dialog that creates or edits a calculation. It collects a name, a reference, a
 * status, comments, a rule/code society, chapter and version, and a tool source: the
 * ToolsFromNauticus list, the ToolsFromLibrary list, or an attached file. Every constructor calls
 * Init, which builds the controls, binds the text fields to an AddCalculationViewModel and fills
 * the rule combos from the design-code library unless offline. The edit constructor then loads an
 * existing calculation and hides the tool section. The rule combos cascade from name to chapter to
 * version. btnOK_Click validates the input and sets DialogResult.OK, after which the caller reads
 * the results through the public read-only properties.
 */
using GALDALOR.NMCP.Common.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.WorkflowManager.Models;
using System.Drawing;
using GALDALOR.NMCP.WorkflowManager.Win.ViewModels;
using GALDALOR.NMCP.WorkflowManager.Update;
using System.Text.RegularExpressions;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    public partial class frmAddCalculation : Form
    {
        /// <summary>
        /// Set in Init only when online, so it stays null offline; every method that uses it first
        /// checks OfflineService.IsOffline.
        /// </summary>
        private IDesignCodeLibrary _codelibrary;
        private readonly ICalculationToolLibrary _toollibrary;
        /// <summary>
        /// Names that a new or renamed calculation may not reuse. The constructors replace this
        /// list with the caller's list after Init runs.
        /// </summary>
        private readonly IList<String> _existingCalcNames = new List<String>();

        /// <summary>
        /// Sort state for the tool grid. The column index starts at 0 (Name) and the direction at
        /// 1, so the first header click on Name flips the direction to -1 and sorts descending,
        /// because the constructors have already sorted by name ascending.
        /// </summary>
        private int _calculationsSortColumn = 0;
        private int _calculationsSortDirection = 1;
        /// <summary>
        /// Number appended to default calculation names, as in "&lt;tool&gt; calculation 3" or
        /// "Attachment calculation 3".
        /// </summary>
        private int _newCalculationIndex = 0;
        private bool _isEdit;
        private string _oldCalcName;
        /// <summary>
        /// Set by any key press in the name box and never cleared; after that, grid selection no
        /// longer overwrites the name.
        /// </summary>
        private bool _isCalculationNamedChangedByUser = false;
        /// <summary>
        /// Read only by Init: the date picker is shown but disabled, so the date comes from the
        /// view model.
        /// </summary>
        private bool _showCalcDate = true;
        private bool _enableCalcDate = false;
        private AddCalculationViewModel _vm;

        /// <summary>
        /// Constructor for a new calculation: the grid starts on the ToolsFromNauticus list, sorted
        /// by name.
        /// </summary>
        public frmAddCalculation(int newCalcIdx, IList<String> existingCalcNames)
        {
            this._toollibrary = ServiceContainer.Current.GetObject<ICalculationToolLibrary>();
            this.Init(false, newCalcIdx);
            this._existingCalcNames = existingCalcNames;
            this.ShowNauticusToolsInGrid();
            this.SortCalculationsByToolName();
        }

        /// <summary>
        /// Same setup as the two-argument constructor; prodname is not read here.
        /// </summary>
        public frmAddCalculation(string prodname, int newCalcIdx, IList<String> existingCalcNames)
        {
            this._toollibrary = ServiceContainer.Current.GetObject<ICalculationToolLibrary>();
            this.Init(false, newCalcIdx);
            this._existingCalcNames = existingCalcNames;
            this.ShowNauticusToolsInGrid();
            this.SortCalculationsByToolName();
        }

        /// <summary>
        /// Sorts the bound tool list in place by Name, then rebinds both the BindingSource and the
        /// grid so the new order is shown. The cast requires bindTools.DataSource to be a
        /// BindingList&lt;ICalculationTool&gt;.
        /// </summary>
        private void SortCalculationsByToolName()
        {
            var tools = (BindingList<ICalculationTool>)this.bindTools.DataSource;
            var list = tools.ToList();
            // String.CompareTo gives the usual culture-aware ascending order.
            list.Sort(delegate(ICalculationTool t1, ICalculationTool t2)
            {
                return t1.Name.CompareTo(t2.Name);
            });
            tools.Clear();
            foreach (var item in list)
            {
                tools.Add(item);
            }
            // Setting the data sources to null and back forces the grid to rebuild its rows from
            // the reordered list.
            this.bindTools.DataSource = null;
            this.bindTools.DataSource = tools;
            this.dgvTools.DataSource = null;
            this.dgvTools.DataSource = this.bindTools;
            dgvTools.Invalidate();

        }

        /// <summary>
        /// Shared constructor setup. The order matters: the status items must exist before
        /// UpdateInputControls selects index 0, the status handler must be attached first so that
        /// selection reaches the view model, and _codelibrary must be assigned before the combos
        /// are filled.
        /// </summary>
        private void Init(bool isEdit, int newCalcIdx)
        {
            InitializeComponent();
            dtpCalcDate.Enabled = _enableCalcDate;
            dtpCalcDate.Visible = _showCalcDate;

            // Enum names are split at lower-to-upper case boundaries for display, so a name like
            // "NotStarted" appears as "Not Started". Enum.GetValues returns members in ascending
            // value order, which is why an item's index maps to value index + 1 elsewhere in this
            // class.
            this.cboStatus.Items.AddRange(
                    Enum.GetValues(typeof(CalculationStatus))
                        .Cast<object>()
                        .Select(x => Regex.Replace(x.ToString(), "([a-z])([A-Z])", "$1 $2"))
                        .ToArray()
                    );
            // The bindings tie each control to a view-model property. The public properties read
            // the view model, so typed text must reach the view model through these bindings.
            _vm = new AddCalculationViewModel();
            txtProductName.DataBindings.Add("Text", _vm, "CalculationReference");
            txtDisplayName.DataBindings.Add("Text", _vm, "CalculationName");
            txtComments.DataBindings.Add("Text", _vm, "Comments");
            dtpCalcDate.DataBindings.Add("Value", _vm, "LastModifiedDate");
            cboRuleName.DataBindings.Add("Text", _vm, "RuleName");
            cboRuleChapter.DataBindings.Add("Text", _vm, "RuleChapter");
            cboRuleVersion.DataBindings.Add("Text", _vm, "RuleVersion");
            this.cboStatus.SelectedIndexChanged += StatusChangedHandle;


            this._isEdit = isEdit;
            if(!OfflineService.IsOffline)
            {
                this._codelibrary = ServiceContainer.Current.GetObject<IDesignCodeLibrary>();
            }
            // Shared styling helpers are applied before the edit-mode layout changes, so the size
            // and position arithmetic below uses the styled positions.
            CellStyles.FormatDialog(this, true, true);
            NMCPDataGridView.FormatDataGridView(this.dgvTools, false, true, true);
            UpdateInputControls();
            this.collapsibleGroupBox1.IsCollapsed = true;
            this._newCalculationIndex = newCalcIdx;
            // These two columns are shown only for ToolsFromLibrary; see rbToolFromLibrary_Click.
            this.ruleEditionDataGridViewTextBoxColumn.Visible = false;
            this.responsibleUnitDataGridViewTextBoxColumn.Visible = false;
            // Edit mode disables and hides the whole tool section. OK and Cancel move up to the
            // "Calculation Tool" heading row, and the form shrinks to fit. With the designer
            // values, the height is 310 + 23 + 65 = 398.
            if (isEdit)
            {
                this.Text = "Edit calculation";
                this.rbToolFromNauticus.Enabled = false;
                this.rbToolFromLibrary.Enabled = false;
                this.rbToolFromAttachment.Enabled = false;
                this.btnBrowseAttachment.Enabled = false;
                this.dgvTools.Enabled = false;
                this.label6.Visible = false;
                this.label7.Visible = false;
                this.rbToolFromNauticus.Visible = false;
                this.rbToolFromLibrary.Visible = false;
                this.rbToolFromAttachment.Visible = false;
                this.label8.Visible = false;
                this.txtAttachment.Visible = false;
                this.btnBrowseAttachment.Visible = false;
                this.dgvTools.Visible = false;
                this.chkActivate.Visible = false;
                this.txtDisplayName.Width = this.txtProductName.Width;
                this.btnOK.Location = new System.Drawing.Point(btnOK.Location.X, label6.Location.Y);
                this.btnCancel.Location = new System.Drawing.Point(btnCancel.Location.X, label6.Location.Y);
                this.Height = this.btnCancel.Location.Y + this.btnCancel.Height + 65;
            }
        }

        /// <summary>
        /// Edit constructor: loads an existing calculation into the view model, disables
        /// activation, and restores the tool source and selected row so that CalculationProgID and
        /// FileName return the calculation's current tool.
        /// </summary>
        public frmAddCalculation(ICalculation calc, IList<String> existingCalcNames)
        {
            _toollibrary = ServiceContainer.Current.GetObject<ICalculationToolLibrary>();
            this.Init(true, 0);
            this._existingCalcNames = existingCalcNames;
            this._oldCalcName = calc.CalculationName;
            this.chkActivate.Checked = false;
            this.chkActivate.Enabled = false;
            this.chkActivate.Visible = false;
            _vm.CalculationReference = calc.ProductName;
            _vm.CalculationName = calc.CalculationName;
            _vm.LastModifiedDate = calc.LastModified;
            _vm.Comments = calc.Comments;
            // The method group binds to the StatusChangedHandle(CalculationStatus) overload, which
            // keeps the combo in step when the view model changes its status.
            this._vm.CalculationStatusChanged += this.StatusChangedHandle;

            // When the calculation has no RuleEdition, the null-conditional leaves all three rule
            // fields null.
            _vm.RuleName = calc.RuleEdition?.Society;
            _vm.RuleChapter = calc.RuleEdition?.Chapter;
            _vm.RuleVersion = calc.RuleEdition?.Version;
            // Converts the enum value to a combo index by subtracting 1. A status with value 1
            // selects the first item.
            this.cboStatus.SelectedIndex = (int)calc.Status - 1;
            ToolType toolType = calc.ToolType;
            string progID = calc.ProgID;
            CalculationTools calcTools = null;
            // For an attachment there is no tool list; the stored ProgID, which is the file path,
            // goes into txtAttachment.
            if (toolType == ToolType.Nauticus)
            {
                this.rbToolFromNauticus.Checked = true;
                calcTools = _toollibrary.ToolsFromNauticus;
                this.bindTools.DataSource = calcTools;
            }
            else if (toolType == ToolType.Library)
            {
                this.rbToolFromLibrary.Checked = true;
                calcTools = _toollibrary.ToolsFromLibrary;
                this.bindTools.DataSource = calcTools;
            }
            else
            {
                this.rbToolFromAttachment.Checked = true;
                this.txtAttachment.Text = calc.ProgID;
            }
            // Scans the list for the tool whose ActivateIdentifier matches the stored ProgID and
            // moves the binding position to it. The return ends the constructor early, which is
            // safe because nothing follows the loop. If no tool matches, the position stays where
            // it was.
            if (calcTools != null)
            {
                int idx = 0;
                foreach (ICalculationTool item in calcTools)
                {
                    if (item.ActivateIdentifier == progID)
                    {
                        this.bindTools.Position = idx;
                        return;
                    }
                    idx++;
                }
            }
        }

        /// <summary>
        /// Selects the first status, then fills the three rule combos with every distinct society,
        /// chapter and version. Empty filter strings are passed for the chapter and version
        /// queries. Offline, the combos stay empty but editable.
        /// </summary>
        private void UpdateInputControls()
        {
            cboStatus.SelectedIndex = 0;

            if (OfflineService.IsOffline)
            {
                return;
            }

            foreach(IDesignCode designCode in _codelibrary.DesignCodes)
            {
                AddUniqueComboString(cboRuleName, designCode.Society);
            }
            foreach (IDesignCode designCode in _codelibrary.SocietyChapters(""))
            {
                AddUniqueComboString(cboRuleChapter, designCode.Chapter);
            }
            foreach (IDesignCode designCode in _codelibrary.ChapterVersions("", ""))
            {
                AddUniqueComboString(cboRuleVersion, designCode.Version);
            }
        }

        /// <summary>
        /// Shows a file picker. The chosen path is accepted only if Util.AllowAttachment returns
        /// true for the maximum size and deny/warn settings from the business layer. A rejected
        /// file leaves txtAttachment unchanged.
        /// </summary>
        private void btnBrowseAttachment_Click(object sender, EventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.CheckFileExists = true;
            fileDialog.RestoreDirectory = true;
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                Util.UnlockOpenFileDialog(fileDialog);

                if (!Util.AllowAttachment(fileDialog.FileName, true, WorkflowManager.BL.Utility.GetMaximumAttachmentSize(), WorkflowManager.BL.Utility.GetDenyWarn()))
                    return;

                this.txtAttachment.Text = fileDialog.FileName;
            }
        }

        /// <summary>
        /// Each value property reads the view model that Init creates.
        /// </summary>
        public string CalculationProductName
        {
            get
            {
                if (this._vm != null)
                    return this._vm.CalculationReference;
                else
                    return this.txtProductName.Text;
            }
        }
        public string CalculationName
        {
            get
            {
                if (_vm != null)
                    return _vm.CalculationName;
                else
                    return this.txtDisplayName.Text;
            }
        }

        public DateTime CalculationDate
        {
            get
            {
                if (_vm != null)
                    return _vm.LastModifiedDate;
                else
                    return this.dtpCalcDate.Value;
            }
        }

        /// <summary>
        /// Builds the design code from the three combo texts, untrimmed, by asking the service
        /// container for an IDesignCode with those three values as arguments.
        /// </summary>
        public IDesignCode CalculationDesignCode
        {
            get
            {
                object[] designcode = new object[3] { this.cboRuleName.Text, this.cboRuleChapter.Text, this.cboRuleVersion.Text };
                return ServiceContainer.Current.GetObject<IDesignCode>(designcode);
            }
        }

        public string CalculationStatus
        {
            get
            {
                if (_vm != null)
                    return _vm.Status;
                else
                    return this.cboStatus.Text ;
            }
        }

        public string CalculationComments
        {
            get
            {
                if (_vm != null)
                    return _vm.Comments;
                else
                    return this.txtComments.Text;
            }
        }

        public ToolType CalculationToolType
        {
            get
            {
                if (this.rbToolFromNauticus.Checked)
                    return ToolType.Nauticus;
                else if (this.rbToolFromLibrary.Checked)
                    return ToolType.Library;
                else
                    return ToolType.Attachment;
            }
        }

        /// <summary>
        /// Attachment mode returns the file path. The other modes return the current grid row's
        /// ActivateIdentifier, or "" when no row is current.
        /// </summary>
        public string CalculationProgID
        {
            get
            {
                if (this.rbToolFromAttachment.Checked)
                    return this.txtAttachment.Text;
                ICalculationTool calculationTool = (ICalculationTool)this.bindTools.Current;
                if (calculationTool == null)
                    return "";
                else
                    return calculationTool.ActivateIdentifier;
            }
        }

        /// <summary>
        /// Library tools return OriginalPath when that file exists on disk, otherwise FullName.
        /// ToolsFromNauticus tools return ActivateIdentifier, and attachments return the path.
        /// </summary>
        public string FileName
        {
            get
            {
                if (this.rbToolFromAttachment.Checked)
                    return this.txtAttachment.Text;
                ICalculationTool calculationTool;
                if (this.rbToolFromLibrary.Checked)
                {
                    calculationTool = (ICalculationTool)this.bindTools.Current;
                    if (calculationTool == null)
                        return "";
                    if (System.IO.File.Exists(calculationTool.OriginalPath))
                        return calculationTool.OriginalPath;
                    return calculationTool.FullName;
                }
                calculationTool = (ICalculationTool)this.bindTools.Current;
                if (calculationTool == null)
                    return "";
                else
                    return calculationTool.ActivateIdentifier;
            }
        }

        /// <summary>
        /// Reads bindTools.Current whatever tool source is selected.
        /// </summary>
        public string CalculationProgVersion
        {
            get
            {
                ICalculationTool calculationTool = (ICalculationTool)this.bindTools.Current;
                if (calculationTool == null)
                    return "";
                else
                    return calculationTool.VersionNauticusToolLocal;
            }
        }

        public bool ActivateCalculation
        {
            get
            {
                return this.chkActivate.Checked;
            }
        }

        public bool IsDirty
        {
            get
            {
                if (this._vm != null)
                    return this._vm.IsDirty;
                else

                    return false;
            }
        }

        /// <summary>
        /// Refills the chapter list with the chapters of the society typed or chosen in
        /// cboRuleName. It runs on both text and selection changes, so each keystroke refilters it.
        /// </summary>
        private void UpdateChapterCombo()
        {
            if (OfflineService.IsOffline)
            {
                return;
            }

            cboRuleChapter.Items.Clear();
            foreach (IDesignCode designCode in _codelibrary.SocietyChapters(cboRuleName.Text))
            {
                AddUniqueComboString(cboRuleChapter, designCode.Chapter);
            }
        }

        /// <summary>
        /// Refills the versions filtered by both the society and the chapter texts.
        /// </summary>
        private void UpdateVersionCombo()
        {
            if (OfflineService.IsOffline)
            {
                return;
            }

            cboRuleVersion.Items.Clear();
            foreach (IDesignCode designCode in _codelibrary.ChapterVersions(cboRuleName.Text, cboRuleChapter.Text))
            {
                AddUniqueComboString(cboRuleVersion, designCode.Version);
            }
        }

        /// <summary>
        /// Adds the text only when no existing item equals it (ordinal string equality). The scan
        /// is linear, so filling a combo of n items costs about n²/2 comparisons.
        /// </summary>
        private void AddUniqueComboString(ComboBox combo, string text)
        {
            // True when a matching item was found, in which case nothing is added.
            bool isUniue = false;
            foreach (object item in combo.Items)
            {
                if ((string)item == text)
                {
                    isUniue = true;
                    break;
                }
            }
            if (!isUniue)
                combo.Items.Add(text);
        }

        private void cboRuleName_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateChapterCombo();
        }

        private void cboRuleName_TextChanged(object sender, EventArgs e)
        {
            UpdateChapterCombo();

        }

        private void cboRuleChapter_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateVersionCombo();
        }

        private void cboRuleChapter_TextChanged(object sender, EventArgs e)
        {
            UpdateVersionCombo();

        }

        /// <summary>
        /// Validation runs in this order: forbidden characters, a duplicate name, an empty name,
        /// then a required reference for one user domain. The first failure shows a message and
        /// keeps the dialog open. On success, the design code is recorded and DialogResult.OK
        /// closes the modal dialog.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            var calcName = _vm != null ? _vm.CalculationName : txtDisplayName.Text;
            var productName = _vm != null ? _vm.CalculationReference : txtProductName.Text;
            //calc name validate
            var specialCharacter = new[] { "\\", "/", ":", "*", "?", "\"", "<", ">", "|" };
            if (specialCharacter.Any(calcName.Contains))
            {
                MessageBox.Show($"The calculation name cannot contain: {string.Join(" ", specialCharacter)}", "Invalid Name", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            string caption = _isEdit ? "Edit Calculation" : "New Calculation";
            // The comparison is exact and case-sensitive, so "Calc" and "calc" are treated as
            // different names.
            bool noDuplicates = _existingCalcNames.All(name => name != calcName);
            // && binds before ||, so this reads (edit and renamed) or new. When editing, keeping
            // the old name skips the check even though that name is in the list.
            if (_isEdit && calcName != _oldCalcName || !_isEdit)
            {
                if (!noDuplicates)
                {
                    MessageBox.Show("The calculation name is invalid since there is already one calculation has the same name in current project.", caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
            }

            // Trim makes a whitespace-only name count as empty. It passed the checks above because
            // whitespace is not a forbidden character.
            if (string.IsNullOrEmpty(calcName.Trim()))
            {
                MessageBox.Show("Please specify the calculation name.", caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // The reference is required only when the Windows user domain name equals this fixed
            // value.
            if (Environment.UserDomainName == "CALDELIO" && productName.Trim() == "")
            {
                MessageBox.Show("Please specify the reference.", caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            this.UpdateDesignCode();
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Records the society/chapter/version combination in the design-code library when at least
        /// one part is non-empty after trimming. Offline, nothing is recorded.
        /// </summary>
        private void UpdateDesignCode()
        {
            string society = this.cboRuleName.Text.Trim();
            string chapter = this.cboRuleChapter.Text.Trim();
            string version = this.cboRuleVersion.Text.Trim();
            if (society != "" || chapter != "" || version != "")
            {
                if(!OfflineService.IsOffline)
                {
                    this._codelibrary.AddDesignCode(society, chapter, version);
                }
            }
        }

        /// <summary>
        /// Switches the grid to the ToolsFromNauticus list and shows the version column instead of
        /// the library-only columns. The new list is not re-sorted.
        /// </summary>
        private void rbToolFromNauticus_Click(object sender, EventArgs e)
        {
            ShowNauticusToolsInGrid();
            this.responsibleUnitDataGridViewTextBoxColumn.Visible = false;
            this.ruleEditionDataGridViewTextBoxColumn.Visible = false;
            this.VersionNauticusToolLocal.Visible = true;
        }

        private void rbToolFromLibrary_Click(object sender, EventArgs e)
        {
            ShowLibraryToolsInGrid();
            this.responsibleUnitDataGridViewTextBoxColumn.Visible = true;
            this.ruleEditionDataGridViewTextBoxColumn.Visible = true;
            this.VersionNauticusToolLocal.Visible = false;


        }

        /// <summary>
        /// Detaches the grid from the binding and disables it, enables Browse, and always sets the
        /// default attachment name. Unlike dgvTools_SelectionChanged, it does not check
        /// _isCalculationNamedChangedByUser.
        /// </summary>
        private void rbToolFromAttachment_Click(object sender, EventArgs e)
        {
            this.btnBrowseAttachment.Enabled = true;
            this.dgvTools.DataSource = null;
            this.dgvTools.Enabled = false;
            string calcName = "Attachment calculation " + this._newCalculationIndex;  //更改默认的rename，作成与tool相同的rename
            if (this._vm != null)
                _vm.CalculationName = calcName;
            else
                this.txtDisplayName.Text = calcName;

            this.responsibleUnitDataGridViewTextBoxColumn.Visible = false;
            this.ruleEditionDataGridViewTextBoxColumn.Visible = false;
            this.VersionNauticusToolLocal.Visible = true;
        }

        /// <summary>
        /// Maps the combo index back to the enum name for the view model. For example, index 2
        /// gives Enum.GetName for value 3.
        /// </summary>
        private void StatusChangedHandle(object sender, EventArgs e)
        {
            if (_vm != null)
                _vm.Status = Enum.GetName(typeof(CalculationStatus), cboStatus.SelectedIndex + 1);
        }
        /// <summary>
        /// Reverse mapping, used when the view model raises CalculationStatusChanged: value n
        /// selects item n - 1.
        /// </summary>
        private void StatusChangedHandle(CalculationStatus newStatus)
        {
            this.cboStatus.SelectedIndex = (int)newStatus -1;
        }

        /// <summary>
        /// The grid is re-pointed at bindTools because rbToolFromAttachment_Click sets its
        /// DataSource to null.
        /// </summary>
        private void ShowNauticusToolsInGrid()
        {
            this.btnBrowseAttachment.Enabled = false;
            this.dgvTools.Enabled = true;
            this.bindTools.DataSource = this._toollibrary.ToolsFromNauticus;
            this.dgvTools.DataSource = this.bindTools;
        }

        private void ShowLibraryToolsInGrid()
        {
            this.btnBrowseAttachment.Enabled = false;
            this.dgvTools.Enabled = true;
            this.bindTools.DataSource = this._toollibrary.ToolsFromLibrary;
            this.dgvTools.DataSource = this.bindTools;
        }

        /// <summary>
        /// Proposes "&lt;tool name&gt; calculation &lt;index&gt;" as the name, for example "Beam
        /// calculation 3". It does nothing in edit mode, after the user has typed in the name box,
        /// or when the selected row's first cell (Name) is empty.
        /// </summary>
        private void dgvTools_SelectionChanged(object sender, EventArgs e)
        {
            if (this._isEdit || this._isCalculationNamedChangedByUser)
                return;

            if (this.dgvTools.SelectedRows.Count != 1)
                return;
            if (this.dgvTools.SelectedRows[0].Cells[0].Value == null)
                return;
            string toolName = this.dgvTools.SelectedRows[0].Cells[0].Value.ToString();
            if (_vm != null)
                _vm.CalculationName = toolName + " calculation " + this._newCalculationIndex;
            else
                this.txtDisplayName.Text = toolName + " calculation " + this._newCalculationIndex;
        }

        /// <summary>
        /// Clicking the same header again reverses the sort direction; a new column starts
        /// ascending. Only the Name, Description, Rule reference and Version columns have
        /// comparers. Clicking any other column still records the direction and rebinds the list in
        /// its current order.
        /// </summary>
        private void dgvTools_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            BindingList<ICalculationTool> calculationTools = (BindingList<ICalculationTool>)this.bindTools.DataSource;
            if (this._calculationsSortColumn == e.ColumnIndex)
            {
                this._calculationsSortDirection = -this._calculationsSortDirection;
            }
            else
            {
                this._calculationsSortDirection = 1;
                this._calculationsSortColumn = e.ColumnIndex;
            }
            var list = calculationTools.ToList();
            if (this.dgvTools.Columns[e.ColumnIndex] == this.nameDataGridViewTextBoxColumn)
            {
                list.Sort(delegate(ICalculationTool t1, ICalculationTool t2)
                {
                    // Multiplying by -1 reverses the comparer's sign, which turns ascending into
                    // descending.
                    return this._calculationsSortDirection * t1.Name.CompareTo(t2.Name);
                });
            }
            else if (this.dgvTools.Columns[e.ColumnIndex] == this.descriptionDataGridViewTextBoxColumn)
            {
                list.Sort(delegate(ICalculationTool t1, ICalculationTool t2)
                {
                    return this._calculationsSortDirection * t1.Description.CompareTo(t2.Description);
                });
            }
            else if (this.dgvTools.Columns[e.ColumnIndex] == this.ruleReferenceDataGridViewTextBoxColumn)
            {
                list.Sort(delegate(ICalculationTool t1, ICalculationTool t2)
                {
                    return this._calculationsSortDirection * t1.RuleReference.CompareTo(t2.RuleReference);
                });
            }
            else if (this.dgvTools.Columns[e.ColumnIndex] == this.VersionNauticusToolLocal)
            {
                list.Sort(delegate (ICalculationTool t1, ICalculationTool t2)
                {
                    return this._calculationsSortDirection * t1.VersionNauticusToolLocal.CompareTo(t2.VersionNauticusToolLocal);
                });
            }
            // Writes the sorted order back into the same BindingList, then rebinds the
            // BindingSource and the grid as SortCalculationsByToolName does.
            calculationTools.Clear();
            foreach (var item in list)
            {
                calculationTools.Add(item);
            }
            this.bindTools.DataSource = null;
            this.bindTools.DataSource = calculationTools;
            this.dgvTools.DataSource = null;
            this.dgvTools.DataSource = this.bindTools;
            dgvTools.Invalidate();
        }

        /// <summary>
        /// Any key, including Tab or an arrow key, counts as a user edit and stops automatic naming
        /// from grid selection.
        /// </summary>
        private void txtDisplayName_KeyDown(object sender, KeyEventArgs e)
        {
            this._isCalculationNamedChangedByUser = true;
        }
    }
}
