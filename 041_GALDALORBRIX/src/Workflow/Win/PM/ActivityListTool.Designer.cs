namespace GALDALOR.BRIX.Workflow.Win.PM
{
    using System.Windows.Forms;
    using Assetta.ColumnStyles;
    using GALDALOR.BRIX.Win.Toolbox;

    public partial class ActivityListTool
    {
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivityListTool));
            funDataGrid1 = new GALDALOR.BRIX.Win.Toolbox.FunDataGrid();
            tableStyleWorklist = new GALDALOR.BRIX.Win.Toolbox.FunDataGridTableStyle();
            colIcon = new Assetta.ColumnStyles.ImageColumn();
            colProjectInfoName = new Assetta.ColumnStyles.LabelColumn();
            colProjectInfoId = new Assetta.ColumnStyles.LabelColumn();
            colLongName = new Assetta.ColumnStyles.LabelColumn();
            colProjectInfoTargetName = new Assetta.ColumnStyles.LabelColumn();
            colComment = new Assetta.ColumnStyles.LabelColumn();
            colProjectInfoDescriptionName = new Assetta.ColumnStyles.LabelColumn();
            colCreatedDate = new Assetta.ColumnStyles.LabelColumn();
            colStartDate = new Assetta.ColumnStyles.LabelColumn();
            colDueDate = new Assetta.ColumnStyles.LabelColumn();
            colCompletionDate = new Assetta.ColumnStyles.LabelColumn();
            colVerificationDate = new Assetta.ColumnStyles.LabelColumn();
            colResponsible = new Assetta.ColumnStyles.LabelColumn();
            colResponsibleUnit = new Assetta.ColumnStyles.LabelColumn();
            colExecutionStatus = new Assetta.ColumnStyles.LabelColumn();
            colProjectInfoStatus = new Assetta.ColumnStyles.LabelColumn();
            colProjectInfoOnHold = new Assetta.ColumnStyles.BooleanColumn();
            colProjectInfoOnHoldNote = new Assetta.ColumnStyles.LabelColumn();
            colProjectInfoSentDate = new Assetta.ColumnStyles.LabelColumn();
            colProjectInfoSentFromId = new Assetta.ColumnStyles.LabelColumn();
            colProjectInfoSentFromName = new Assetta.ColumnStyles.LabelColumn();
            tableStyleSearchActivities = new GALDALOR.BRIX.Win.Toolbox.FunDataGridTableStyle();
            colIconSearch = new Assetta.ColumnStyles.ImageColumn();
            colProjectNameSearch = new Assetta.ColumnStyles.LabelColumn();
            colProjectIdSearch = new Assetta.ColumnStyles.LabelColumn();
            colNameSearch = new Assetta.ColumnStyles.LabelColumn();
            colProjectInfoTargetNameSearch = new Assetta.ColumnStyles.LabelColumn();
            colCommentSearch = new Assetta.ColumnStyles.LabelColumn();
            colProjectInfoDescriptionNameSearch = new Assetta.ColumnStyles.LabelColumn();
            colResponsibleSearch = new Assetta.ColumnStyles.LabelColumn();
            colCreatedDateSearch = new Assetta.ColumnStyles.LabelColumn();
            colStartDateSearch = new Assetta.ColumnStyles.LabelColumn();
            colDueDateSearch = new Assetta.ColumnStyles.LabelColumn();
            colCompletionDateSearch = new Assetta.ColumnStyles.LabelColumn();
            colVerificationDateSearch = new Assetta.ColumnStyles.LabelColumn();
            colProjectInfoResponsibleNameSearch = new Assetta.ColumnStyles.LabelColumn();
            colProjectInfoResponsibleUnitSearch = new Assetta.ColumnStyles.LabelColumn();
            colExecutionStatusSearch = new Assetta.ColumnStyles.LabelColumn();
            colProjectInfoStatusSearch = new Assetta.ColumnStyles.LabelColumn();
            colProjectInfoOnHoldSearch = new Assetta.ColumnStyles.BooleanColumn();
            colProjectInfoOnHoldNoteSearch = new Assetta.ColumnStyles.LabelColumn();
            colProjectInfoSentDateSearch = new Assetta.ColumnStyles.LabelColumn();
            colProjectInfoSentFromIdSearch = new Assetta.ColumnStyles.LabelColumn();
            colProjectInfoSentFromNameSearch = new Assetta.ColumnStyles.LabelColumn();
            tableStyleReassign = new GALDALOR.BRIX.Win.Toolbox.FunDataGridTableStyle();
            colProjectNameReassign = new Assetta.ColumnStyles.LabelColumn();
            colProjectIdReassign = new Assetta.ColumnStyles.LabelColumn();
            colLongNameReassign = new Assetta.ColumnStyles.LabelColumn();
            colResponsibleIdReassign = new Assetta.ColumnStyles.LabelColumn();
            colResponsibleNameReassign = new Assetta.ColumnStyles.LabelColumn();
            colResponsibleRoleReassign = new Assetta.ColumnStyles.LabelColumn();
            colDueDateReassign = new Assetta.ColumnStyles.LabelColumn();
            colOperationStatusReassign = new Assetta.ColumnStyles.LabelColumn();
            tableStyleProcessOverview = new GALDALOR.BRIX.Win.Toolbox.FunDataGridTableStyle();
            colIconPO = new Assetta.ColumnStyles.ImageColumn();
            colTempNameOP = new Assetta.ColumnStyles.LabelColumn();
            colResponsibleOP = new Assetta.ColumnStyles.LabelColumn();
            colResponsibleRoleOP = new Assetta.ColumnStyles.LabelColumn();
            colDueDateOP = new Assetta.ColumnStyles.LabelColumn();
            colStatusOP = new Assetta.ColumnStyles.LabelColumn();
            coExecutionStatusOP = new Assetta.ColumnStyles.LabelColumn();
            funGuiStandard = new GALDALOR.BRIX.Win.Toolbox.FunGuiStandard(components);
            contextMenu1 = new System.Windows.Forms.ContextMenu();
            menuItemOpen = new System.Windows.Forms.MenuItem();
            menuItemDetails = new System.Windows.Forms.MenuItem();
            menuItemEditComment = new System.Windows.Forms.MenuItem();
            menuItemReassign = new System.Windows.Forms.MenuItem();
            menuItemReassignRoles = new System.Windows.Forms.MenuItem();
            menuItemReassignJobResponsibility = new System.Windows.Forms.MenuItem();
            menuItemDueDate = new System.Windows.Forms.MenuItem();
            menuItemComplete = new System.Windows.Forms.MenuItem();
            menuItemTerminate = new System.Windows.Forms.MenuItem();
            menuItemSeperator = new System.Windows.Forms.MenuItem();
            menuItemSplit = new System.Windows.Forms.MenuItem();
            menuItemMerge = new System.Windows.Forms.MenuItem();
            menuItemEnclosure = new System.Windows.Forms.MenuItem();
            menuItemMove = new System.Windows.Forms.MenuItem();
            menuItemDeleteJob = new System.Windows.Forms.MenuItem();
            menuItemEditOnHold = new System.Windows.Forms.MenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.funDataGrid1)).BeginInit();
            this.SuspendLayout();
            // 
            // funDataGrid1
            // 
            this.funDataGrid1.AllowMultiSelect = true;
            this.funDataGrid1.AllowNavigation = false;
            this.funDataGrid1.AlternatingBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(245)))), ((int)(((byte)(255)))));
            this.funDataGrid1.BackColor = System.Drawing.Color.White;
            this.funDataGrid1.BackgroundColor = System.Drawing.Color.White;
            this.funDataGrid1.CaptionVisible = false;
            this.funDataGrid1.DataMember = "";
            this.funDataGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.funDataGrid1.FlatMode = true;
            this.funDataGrid1.ForeColor = System.Drawing.Color.Black;
            this.funDataGrid1.FullRowSelect = true;
            this.funDataGrid1.GridLineColor = System.Drawing.Color.Gainsboro;
            this.funDataGrid1.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
            this.funDataGrid1.HeaderBackColor = System.Drawing.Color.Gainsboro;
            this.funDataGrid1.HeaderForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(85)))), ((int)(((byte)(147)))));
            this.funDataGrid1.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(85)))), ((int)(((byte)(147)))));
            this.funDataGrid1.Location = new System.Drawing.Point(0, 0);
            this.funDataGrid1.Name = "funDataGrid1";
            this.funDataGrid1.ParentRowsVisible = false;
            this.funDataGrid1.RowHeadersVisible = false;
            this.funDataGrid1.RowHeaderWidth = 15;
            this.funDataGrid1.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(85)))), ((int)(((byte)(147)))));
            this.funDataGrid1.SelectionForeColor = System.Drawing.Color.White;
            this.funDataGrid1.Size = new System.Drawing.Size(344, 272);
            this.funDataGrid1.TabIndex = 0;
            this.funDataGrid1.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.tableStyleWorklist,
            this.tableStyleSearchActivities,
            this.tableStyleReassign,
            this.tableStyleProcessOverview});
            this.funDataGrid1.UseMaxSizeColumn = true;
            this.funDataGrid1.FunDoubleClicked += new System.EventHandler(this.funDataGrid1_FunDoubleClicked);
            this.funDataGrid1.FunRowHeaderClicked += new System.EventHandler(this.funDataGrid1_FunRowHeaderClicked);
            // 
            // tableStyleWorklist
            // 
            this.tableStyleWorklist.AlternatingBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(245)))), ((int)(((byte)(255)))));
            this.tableStyleWorklist.AutosizeColumns = false;
            this.tableStyleWorklist.BackColor = System.Drawing.Color.White;
            this.tableStyleWorklist.DataGrid = this.funDataGrid1;
            this.tableStyleWorklist.ForeColor = System.Drawing.Color.Black;
            this.tableStyleWorklist.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
            this.colIcon,
            this.colProjectInfoName,
            this.colProjectInfoId,
            this.colLongName,
            this.colProjectInfoTargetName,
            this.colComment,
            this.colProjectInfoDescriptionName,
            this.colCreatedDate,
            this.colStartDate,
            this.colDueDate,
            this.colCompletionDate,
            this.colVerificationDate,
            this.colResponsible,
            this.colResponsibleUnit,
            this.colExecutionStatus,
            this.colProjectInfoStatus,
            this.colProjectInfoOnHold,
            this.colProjectInfoOnHoldNote,
            this.colProjectInfoSentDate,
            this.colProjectInfoSentFromId,
            this.colProjectInfoSentFromName});
            this.tableStyleWorklist.GridLineColor = System.Drawing.Color.Gainsboro;
            this.tableStyleWorklist.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
            this.tableStyleWorklist.HeaderBackColor = System.Drawing.Color.Gainsboro;
            this.tableStyleWorklist.HeaderForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(85)))), ((int)(((byte)(147)))));
            this.tableStyleWorklist.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(85)))), ((int)(((byte)(147)))));
            this.tableStyleWorklist.MaxSizeColumns = new string[] {
        "projectInfoName",
        "mLongName",
        "mLongName",
        "projectInfoTargetName",
        "mComment",
        "mComment",
        "mComment",
        "projectInfoDescription",
        "projectInfoDescription",
        "projectInfoDescription",
        "mCreatedDate",
        "mStartDate",
        "mDueDate",
        "mCompletionDate",
        "mVerificationDate",
        "projectInfoResponsibleName",
        "projectInfoResponsibleUnitName",
        "executionStatus",
        "projectInfoStatus",
        "projectInfoOnHold",
        "projectInfoOnHoldNote",
        "projectInfoSentDate",
        "projectInfoSentFromId",
        "projectInfoSentFromName"};
            this.tableStyleWorklist.RowHeaderWidth = 15;
            this.tableStyleWorklist.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(85)))), ((int)(((byte)(147)))));
            this.tableStyleWorklist.SelectionForeColor = System.Drawing.Color.White;
            this.tableStyleWorklist.UseMaxSizeColumns = true;
            // 
            // colIcon
            // 
            this.colIcon.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colIcon.AlwaysVisible = true;
            this.colIcon.BackColor = System.Drawing.SystemColors.Window;
            this.colIcon.ContextMenu = null;
            this.colIcon.FillCellWithBackColor = false;
            this.colIcon.ImageIndex = -1;
            this.colIcon.ImageList = null;
            this.colIcon.MappingName = "projectInfoIconIndex";
            this.colIcon.NullText = "";
            this.colIcon.ReadOnly = true;
            this.colIcon.RespectReadOnly = true;
            this.colIcon.ShowCellMargins = true;
            this.colIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.colIcon.SmoothScrolling = true;
            this.colIcon.UsingDataForImageIndex = true;
            this.colIcon.UsingTableStyleColors = false;
            this.colIcon.VisibleInParentRow = true;
            this.colIcon.Width = 25;
            // 
            // colProjectInfoName
            // 
            this.colProjectInfoName.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoName.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoName.BackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoName.ContextMenu = null;
            this.colProjectInfoName.DisabledWhenReadOnly = false;
            this.colProjectInfoName.ForeColor = System.Drawing.Color.Black;
            this.colProjectInfoName.Format = "F2";
            this.colProjectInfoName.HeaderText = "Job Particular";
            this.colProjectInfoName.MappingName = "projectInfoName";
            this.colProjectInfoName.RespectReadOnly = true;
            this.colProjectInfoName.SmoothScrolling = true;
            this.colProjectInfoName.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.colProjectInfoName.Text = "";
            this.colProjectInfoName.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colProjectInfoName.UsingDataForText = true;
            this.colProjectInfoName.UsingTableStyleColors = true;
            this.colProjectInfoName.Width = 75;
            this.colProjectInfoName.WordWrap = false;
            // 
            // colProjectInfoId
            // 
            this.colProjectInfoId.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoId.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoId.BackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoId.ContextMenu = null;
            this.colProjectInfoId.DisabledWhenReadOnly = false;
            this.colProjectInfoId.ForeColor = System.Drawing.Color.Black;
            this.colProjectInfoId.Format = "F2";
            this.colProjectInfoId.HeaderText = "Job Id";
            this.colProjectInfoId.MappingName = "projectInfoId";
            this.colProjectInfoId.RespectReadOnly = true;
            this.colProjectInfoId.SmoothScrolling = true;
            this.colProjectInfoId.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.colProjectInfoId.Text = "";
            this.colProjectInfoId.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colProjectInfoId.UsingDataForText = true;
            this.colProjectInfoId.UsingTableStyleColors = true;
            this.colProjectInfoId.Width = 75;
            this.colProjectInfoId.WordWrap = false;
            // 
            // colLongName
            // 
            this.colLongName.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colLongName.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colLongName.BackColor = System.Drawing.SystemColors.Window;
            this.colLongName.ContextMenu = null;
            this.colLongName.DisabledWhenReadOnly = false;
            this.colLongName.ForeColor = System.Drawing.Color.Black;
            this.colLongName.Format = "F2";
            this.colLongName.HeaderText = "Activity Description";
            this.colLongName.MappingName = "mLongName";
            this.colLongName.RespectReadOnly = true;
            this.colLongName.SmoothScrolling = true;
            this.colLongName.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.colLongName.Text = "";
            this.colLongName.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colLongName.UsingDataForText = true;
            this.colLongName.UsingTableStyleColors = true;
            this.colLongName.Width = 120;
            this.colLongName.WordWrap = false;
            // 
            // colProjectInfoTargetName
            // 
            this.colProjectInfoTargetName.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoTargetName.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoTargetName.BackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoTargetName.ContextMenu = null;
            this.colProjectInfoTargetName.DisabledWhenReadOnly = false;
            this.colProjectInfoTargetName.ForeColor = System.Drawing.Color.Black;
            this.colProjectInfoTargetName.Format = "F2";
            this.colProjectInfoTargetName.HeaderText = "Target Name";
            this.colProjectInfoTargetName.MappingName = "projectInfoTargetName";
            this.colProjectInfoTargetName.RespectReadOnly = true;
            this.colProjectInfoTargetName.SmoothScrolling = true;
            this.colProjectInfoTargetName.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.colProjectInfoTargetName.Text = "";
            this.colProjectInfoTargetName.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colProjectInfoTargetName.UsingDataForText = true;
            this.colProjectInfoTargetName.UsingTableStyleColors = true;
            this.colProjectInfoTargetName.Width = 120;
            this.colProjectInfoTargetName.WordWrap = false;
            // 
            // colComment
            // 
            this.colComment.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colComment.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colComment.BackColor = System.Drawing.SystemColors.Window;
            this.colComment.ContextMenu = null;
            this.colComment.DisabledWhenReadOnly = false;
            this.colComment.ForeColor = System.Drawing.SystemColors.WindowText;
            this.colComment.Format = "F2";
            this.colComment.HeaderText = "Comment";
            this.colComment.MappingName = "mComment";
            this.colComment.RespectReadOnly = true;
            this.colComment.SmoothScrolling = true;
            this.colComment.StringTrimming = System.Drawing.StringTrimming.None;
            this.colComment.Text = "";
            this.colComment.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colComment.UsingDataForText = true;
            this.colComment.UsingTableStyleColors = true;
            this.colComment.Width = 50;
            this.colComment.WordWrap = true;
            // 
            // colProjectInfoDescriptionName
            // 
            this.colProjectInfoDescriptionName.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoDescriptionName.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoDescriptionName.BackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoDescriptionName.ContextMenu = null;
            this.colProjectInfoDescriptionName.DisabledWhenReadOnly = false;
            this.colProjectInfoDescriptionName.ForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoDescriptionName.Format = "F2";
            this.colProjectInfoDescriptionName.HeaderText = "Description";
            this.colProjectInfoDescriptionName.MappingName = "projectInfoDescription";
            this.colProjectInfoDescriptionName.RespectReadOnly = true;
            this.colProjectInfoDescriptionName.SmoothScrolling = true;
            this.colProjectInfoDescriptionName.StringTrimming = System.Drawing.StringTrimming.None;
            this.colProjectInfoDescriptionName.Text = "";
            this.colProjectInfoDescriptionName.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colProjectInfoDescriptionName.UsingDataForText = true;
            this.colProjectInfoDescriptionName.UsingTableStyleColors = true;
            this.colProjectInfoDescriptionName.Width = 75;
            this.colProjectInfoDescriptionName.WordWrap = true;
            // 
            // colCreatedDate
            // 
            this.colCreatedDate.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colCreatedDate.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colCreatedDate.BackColor = System.Drawing.SystemColors.Window;
            this.colCreatedDate.ContextMenu = null;
            this.colCreatedDate.DisabledWhenReadOnly = false;
            this.colCreatedDate.ForeColor = System.Drawing.Color.Black;
            this.colCreatedDate.Format = "d";
            this.colCreatedDate.HeaderText = "Creation Date";
            this.colCreatedDate.MappingName = "mCreatedDate";
            this.colCreatedDate.NullText = "";
            this.colCreatedDate.RespectReadOnly = true;
            this.colCreatedDate.SmoothScrolling = true;
            this.colCreatedDate.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.colCreatedDate.Text = "";
            this.colCreatedDate.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colCreatedDate.UsingDataForText = true;
            this.colCreatedDate.UsingTableStyleColors = true;
            this.colCreatedDate.Width = 75;
            this.colCreatedDate.WordWrap = false;
            // 
            // colStartDate
            // 
            this.colStartDate.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colStartDate.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colStartDate.BackColor = System.Drawing.SystemColors.Window;
            this.colStartDate.ContextMenu = null;
            this.colStartDate.DisabledWhenReadOnly = false;
            this.colStartDate.ForeColor = System.Drawing.Color.Black;
            this.colStartDate.Format = "d";
            this.colStartDate.HeaderText = "Start Date";
            this.colStartDate.MappingName = "mStartDate";
            this.colStartDate.NullText = "";
            this.colStartDate.RespectReadOnly = true;
            this.colStartDate.SmoothScrolling = true;
            this.colStartDate.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.colStartDate.Text = "";
            this.colStartDate.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colStartDate.UsingDataForText = true;
            this.colStartDate.UsingTableStyleColors = true;
            this.colStartDate.Width = 75;
            this.colStartDate.WordWrap = false;
            // 
            // colDueDate
            // 
            this.colDueDate.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colDueDate.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colDueDate.BackColor = System.Drawing.SystemColors.Window;
            this.colDueDate.ContextMenu = null;
            this.colDueDate.DisabledWhenReadOnly = false;
            this.colDueDate.ForeColor = System.Drawing.Color.Black;
            this.colDueDate.Format = "d";
            this.colDueDate.HeaderText = "Due Date";
            this.colDueDate.MappingName = "mDueDate";
            this.colDueDate.NullText = "";
            this.colDueDate.RespectReadOnly = true;
            this.colDueDate.SmoothScrolling = true;
            this.colDueDate.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.colDueDate.Text = "";
            this.colDueDate.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colDueDate.UsingDataForText = true;
            this.colDueDate.UsingTableStyleColors = true;
            this.colDueDate.Width = 75;
            this.colDueDate.WordWrap = false;
            // 
            // colCompletionDate
            // 
            this.colCompletionDate.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colCompletionDate.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colCompletionDate.BackColor = System.Drawing.SystemColors.Window;
            this.colCompletionDate.ContextMenu = null;
            this.colCompletionDate.DisabledWhenReadOnly = false;
            this.colCompletionDate.ForeColor = System.Drawing.Color.Black;
            this.colCompletionDate.Format = "d";
            this.colCompletionDate.HeaderText = "Completion Date";
            this.colCompletionDate.MappingName = "mCompletionDate";
            this.colCompletionDate.NullText = "";
            this.colCompletionDate.RespectReadOnly = true;
            this.colCompletionDate.SmoothScrolling = true;
            this.colCompletionDate.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.colCompletionDate.Text = "";
            this.colCompletionDate.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colCompletionDate.UsingDataForText = true;
            this.colCompletionDate.UsingTableStyleColors = true;
            this.colCompletionDate.Width = 75;
            this.colCompletionDate.WordWrap = false;
            // 
            // colVerificationDate
            // 
            this.colVerificationDate.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colVerificationDate.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colVerificationDate.BackColor = System.Drawing.SystemColors.Window;
            this.colVerificationDate.ContextMenu = null;
            this.colVerificationDate.DisabledWhenReadOnly = false;
            this.colVerificationDate.ForeColor = System.Drawing.Color.Black;
            this.colVerificationDate.Format = "d";
            this.colVerificationDate.HeaderText = "Verification Date";
            this.colVerificationDate.MappingName = "mVerificationDate";
            this.colVerificationDate.NullText = "";
            this.colVerificationDate.RespectReadOnly = true;
            this.colVerificationDate.SmoothScrolling = true;
            this.colVerificationDate.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.colVerificationDate.Text = "";
            this.colVerificationDate.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colVerificationDate.UsingDataForText = true;
            this.colVerificationDate.UsingTableStyleColors = true;
            this.colVerificationDate.Width = 75;
            this.colVerificationDate.WordWrap = false;
            // 
            // colResponsible
            // 
            this.colResponsible.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colResponsible.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colResponsible.BackColor = System.Drawing.SystemColors.Window;
            this.colResponsible.ContextMenu = null;
            this.colResponsible.DisabledWhenReadOnly = false;
            this.colResponsible.ForeColor = System.Drawing.SystemColors.WindowText;
            this.colResponsible.Format = "F2";
            this.colResponsible.HeaderText = "Job Resp.";
            this.colResponsible.MappingName = "projectInfoResponsibleName";
            this.colResponsible.NullText = "";
            this.colResponsible.RespectReadOnly = true;
            this.colResponsible.SmoothScrolling = true;
            this.colResponsible.StringTrimming = System.Drawing.StringTrimming.None;
            this.colResponsible.Text = "";
            this.colResponsible.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colResponsible.UsingDataForText = true;
            this.colResponsible.UsingTableStyleColors = true;
            this.colResponsible.Width = 75;
            this.colResponsible.WordWrap = true;
            // 
            // colResponsibleUnit
            // 
            this.colResponsibleUnit.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colResponsibleUnit.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colResponsibleUnit.BackColor = System.Drawing.SystemColors.Window;
            this.colResponsibleUnit.ContextMenu = null;
            this.colResponsibleUnit.DisabledWhenReadOnly = false;
            this.colResponsibleUnit.ForeColor = System.Drawing.SystemColors.WindowText;
            this.colResponsibleUnit.Format = "F2";
            this.colResponsibleUnit.HeaderText = "Resp. Unit";
            this.colResponsibleUnit.MappingName = "projectInfoResponsibleUnitName";
            this.colResponsibleUnit.NullText = "";
            this.colResponsibleUnit.RespectReadOnly = true;
            this.colResponsibleUnit.SmoothScrolling = true;
            this.colResponsibleUnit.StringTrimming = System.Drawing.StringTrimming.None;
            this.colResponsibleUnit.Text = "";
            this.colResponsibleUnit.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colResponsibleUnit.UsingDataForText = true;
            this.colResponsibleUnit.UsingTableStyleColors = true;
            this.colResponsibleUnit.Width = 75;
            this.colResponsibleUnit.WordWrap = true;
            // 
            // colExecutionStatus
            // 
            this.colExecutionStatus.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colExecutionStatus.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colExecutionStatus.BackColor = System.Drawing.SystemColors.Window;
            this.colExecutionStatus.ContextMenu = null;
            this.colExecutionStatus.DisabledWhenReadOnly = false;
            this.colExecutionStatus.ForeColor = System.Drawing.SystemColors.WindowText;
            this.colExecutionStatus.Format = "F2";
            this.colExecutionStatus.HeaderText = "Exec.Status";
            this.colExecutionStatus.MappingName = "executionStatus";
            this.colExecutionStatus.NullText = "";
            this.colExecutionStatus.RespectReadOnly = true;
            this.colExecutionStatus.SmoothScrolling = true;
            this.colExecutionStatus.StringTrimming = System.Drawing.StringTrimming.None;
            this.colExecutionStatus.Text = "";
            this.colExecutionStatus.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colExecutionStatus.UsingDataForText = true;
            this.colExecutionStatus.UsingTableStyleColors = true;
            this.colExecutionStatus.Width = 75;
            this.colExecutionStatus.WordWrap = true;
            // 
            // colProjectInfoStatus
            // 
            this.colProjectInfoStatus.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoStatus.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoStatus.BackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoStatus.ContextMenu = null;
            this.colProjectInfoStatus.DisabledWhenReadOnly = false;
            this.colProjectInfoStatus.ForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoStatus.Format = "F2";
            this.colProjectInfoStatus.HeaderText = "Job Status";
            this.colProjectInfoStatus.MappingName = "projectInfoStatus";
            this.colProjectInfoStatus.NullText = "";
            this.colProjectInfoStatus.RespectReadOnly = true;
            this.colProjectInfoStatus.SmoothScrolling = true;
            this.colProjectInfoStatus.StringTrimming = System.Drawing.StringTrimming.None;
            this.colProjectInfoStatus.Text = "";
            this.colProjectInfoStatus.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colProjectInfoStatus.UsingDataForText = true;
            this.colProjectInfoStatus.UsingTableStyleColors = true;
            this.colProjectInfoStatus.Width = 75;
            this.colProjectInfoStatus.WordWrap = true;
            // 
            // colProjectInfoOnHold
            // 
            this.colProjectInfoOnHold.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoOnHold.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoOnHold.BackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoOnHold.ContextMenu = null;
            this.colProjectInfoOnHold.CustomDataType = "";
            this.colProjectInfoOnHold.DataType = Assetta.ColumnStyles.ULDataType.Standard;
            this.colProjectInfoOnHold.DisabledWhenReadOnly = false;
            this.colProjectInfoOnHold.FalseText = "False";
            this.colProjectInfoOnHold.FalseValue = false;
            this.colProjectInfoOnHold.ForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoOnHold.HeaderText = "On Hold";
            this.colProjectInfoOnHold.MappingName = "projectInfoOnHold";
            this.colProjectInfoOnHold.NullText = "";
            this.colProjectInfoOnHold.NullValue = ((object)(resources.GetObject("colProjectInfoOnHold.NullValue")));
            this.colProjectInfoOnHold.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.colProjectInfoOnHold.SmoothScrolling = true;
            this.colProjectInfoOnHold.StringTrimming = System.Drawing.StringTrimming.None;
            this.colProjectInfoOnHold.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colProjectInfoOnHold.TriState = true;
            this.colProjectInfoOnHold.TrueText = "True";
            this.colProjectInfoOnHold.TrueValue = true;
            this.colProjectInfoOnHold.UsingImageForDisplay = false;
            this.colProjectInfoOnHold.UsingTableStyleColors = true;
            this.colProjectInfoOnHold.UsingTextForDisplay = false;
            this.colProjectInfoOnHold.Width = 75;
            // 
            // colProjectInfoOnHoldNote
            // 
            this.colProjectInfoOnHoldNote.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoOnHoldNote.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoOnHoldNote.BackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoOnHoldNote.ContextMenu = null;
            this.colProjectInfoOnHoldNote.DisabledWhenReadOnly = false;
            this.colProjectInfoOnHoldNote.ForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoOnHoldNote.Format = "F2";
            this.colProjectInfoOnHoldNote.HeaderText = "On Hold Note";
            this.colProjectInfoOnHoldNote.MappingName = "projectInfoOnHoldNote";
            this.colProjectInfoOnHoldNote.NullText = "";
            this.colProjectInfoOnHoldNote.RespectReadOnly = true;
            this.colProjectInfoOnHoldNote.SmoothScrolling = true;
            this.colProjectInfoOnHoldNote.StringTrimming = System.Drawing.StringTrimming.None;
            this.colProjectInfoOnHoldNote.Text = "";
            this.colProjectInfoOnHoldNote.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colProjectInfoOnHoldNote.UsingDataForText = true;
            this.colProjectInfoOnHoldNote.UsingTableStyleColors = true;
            this.colProjectInfoOnHoldNote.Width = 75;
            this.colProjectInfoOnHoldNote.WordWrap = true;
            // 
            // colProjectInfoSentDate
            // 
            this.colProjectInfoSentDate.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoSentDate.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoSentDate.BackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoSentDate.ContextMenu = null;
            this.colProjectInfoSentDate.DisabledWhenReadOnly = false;
            this.colProjectInfoSentDate.ForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoSentDate.Format = "d";
            this.colProjectInfoSentDate.HeaderText = "Received Date";
            this.colProjectInfoSentDate.MappingName = "projectInfoSentDate";
            this.colProjectInfoSentDate.NullText = "";
            this.colProjectInfoSentDate.RespectReadOnly = true;
            this.colProjectInfoSentDate.SmoothScrolling = true;
            this.colProjectInfoSentDate.StringTrimming = System.Drawing.StringTrimming.None;
            this.colProjectInfoSentDate.Text = "";
            this.colProjectInfoSentDate.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colProjectInfoSentDate.UsingDataForText = true;
            this.colProjectInfoSentDate.UsingTableStyleColors = true;
            this.colProjectInfoSentDate.Width = 75;
            this.colProjectInfoSentDate.WordWrap = true;
            // 
            // colProjectInfoSentFromId
            // 
            this.colProjectInfoSentFromId.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoSentFromId.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoSentFromId.BackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoSentFromId.ContextMenu = null;
            this.colProjectInfoSentFromId.DisabledWhenReadOnly = false;
            this.colProjectInfoSentFromId.ForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoSentFromId.Format = "F2";
            this.colProjectInfoSentFromId.HeaderText = "Sent From Id";
            this.colProjectInfoSentFromId.MappingName = "projectInfoSentFromId";
            this.colProjectInfoSentFromId.NullText = "";
            this.colProjectInfoSentFromId.RespectReadOnly = true;
            this.colProjectInfoSentFromId.SmoothScrolling = true;
            this.colProjectInfoSentFromId.StringTrimming = System.Drawing.StringTrimming.None;
            this.colProjectInfoSentFromId.Text = "";
            this.colProjectInfoSentFromId.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colProjectInfoSentFromId.UsingDataForText = true;
            this.colProjectInfoSentFromId.UsingTableStyleColors = true;
            this.colProjectInfoSentFromId.Width = 75;
            this.colProjectInfoSentFromId.WordWrap = true;
            // 
            // colProjectInfoSentFromName
            // 
            this.colProjectInfoSentFromName.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoSentFromName.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoSentFromName.BackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoSentFromName.ContextMenu = null;
            this.colProjectInfoSentFromName.DisabledWhenReadOnly = false;
            this.colProjectInfoSentFromName.ForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoSentFromName.Format = "F2";
            this.colProjectInfoSentFromName.HeaderText = "Sent From";
            this.colProjectInfoSentFromName.MappingName = "projectInfoSentFromName";
            this.colProjectInfoSentFromName.NullText = "";
            this.colProjectInfoSentFromName.RespectReadOnly = true;
            this.colProjectInfoSentFromName.SmoothScrolling = true;
            this.colProjectInfoSentFromName.StringTrimming = System.Drawing.StringTrimming.None;
            this.colProjectInfoSentFromName.Text = "";
            this.colProjectInfoSentFromName.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colProjectInfoSentFromName.UsingDataForText = true;
            this.colProjectInfoSentFromName.UsingTableStyleColors = true;
            this.colProjectInfoSentFromName.Width = 75;
            this.colProjectInfoSentFromName.WordWrap = true;
            // 
            // tableStyleSearchActivities
            // 
            this.tableStyleSearchActivities.AlternatingBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(245)))), ((int)(((byte)(255)))));
            this.tableStyleSearchActivities.AutosizeColumns = false;
            this.tableStyleSearchActivities.BackColor = System.Drawing.Color.White;
            this.tableStyleSearchActivities.DataGrid = this.funDataGrid1;
            this.tableStyleSearchActivities.ForeColor = System.Drawing.Color.Black;
            this.tableStyleSearchActivities.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
            this.colIconSearch,
            this.colProjectNameSearch,
            this.colProjectIdSearch,
            this.colNameSearch,
            this.colProjectInfoTargetNameSearch,
            this.colCommentSearch,
            this.colProjectInfoDescriptionNameSearch,
            this.colResponsibleSearch,
            this.colCreatedDateSearch,
            this.colStartDateSearch,
            this.colDueDateSearch,
            this.colCompletionDateSearch,
            this.colVerificationDateSearch,
            this.colProjectInfoResponsibleNameSearch,
            this.colProjectInfoResponsibleUnitSearch,
            this.colExecutionStatusSearch,
            this.colProjectInfoStatusSearch,
            this.colProjectInfoOnHoldSearch,
            this.colProjectInfoOnHoldNoteSearch,
            this.colProjectInfoSentDateSearch,
            this.colProjectInfoSentFromIdSearch,
            this.colProjectInfoSentFromNameSearch});
            this.tableStyleSearchActivities.GridLineColor = System.Drawing.Color.Gainsboro;
            this.tableStyleSearchActivities.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
            this.tableStyleSearchActivities.HeaderBackColor = System.Drawing.Color.Gainsboro;
            this.tableStyleSearchActivities.HeaderForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(85)))), ((int)(((byte)(147)))));
            this.tableStyleSearchActivities.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(85)))), ((int)(((byte)(147)))));
            this.tableStyleSearchActivities.MaxSizeColumns = new string[] {
        "projectInfoName",
        "mName",
        "projectInfoTargetName",
        "mComment",
        "mComment",
        "mComment",
        "projectInfoDescription",
        "projectInfoDescription",
        "projectInfoDescription",
        "mResponsibleName",
        "mCreatedDate",
        "mStartDate",
        "mDueDate",
        "mCompletionDate",
        "mVerificationDate",
        "projectInfoResponsibleName",
        "projectInfoResponsibleUnitName",
        "executionStatus",
        "projectInfoStatus",
        "projectInfoOnHold",
        "projectInfoOnHoldNote",
        "projectInfoSentDate",
        "projectInfoSentFromId",
        "projectInfoSentFromName"};
            this.tableStyleSearchActivities.RowHeaderWidth = 15;
            this.tableStyleSearchActivities.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(85)))), ((int)(((byte)(147)))));
            this.tableStyleSearchActivities.SelectionForeColor = System.Drawing.Color.White;
            this.tableStyleSearchActivities.UseMaxSizeColumns = true;
            // 
            // colIconSearch
            // 
            this.colIconSearch.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colIconSearch.AlwaysVisible = true;
            this.colIconSearch.BackColor = System.Drawing.SystemColors.Window;
            this.colIconSearch.ContextMenu = null;
            this.colIconSearch.FillCellWithBackColor = false;
            this.colIconSearch.ImageIndex = -1;
            this.colIconSearch.ImageList = null;
            this.colIconSearch.MappingName = "projectInfoIconIndex";
            this.colIconSearch.NullText = "";
            this.colIconSearch.RespectReadOnly = true;
            this.colIconSearch.ShowCellMargins = true;
            this.colIconSearch.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.colIconSearch.SmoothScrolling = true;
            this.colIconSearch.UsingDataForImageIndex = true;
            this.colIconSearch.UsingTableStyleColors = false;
            this.colIconSearch.VisibleInParentRow = true;
            this.colIconSearch.Width = 15;
            // 
            // colProjectNameSearch
            // 
            this.colProjectNameSearch.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colProjectNameSearch.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectNameSearch.BackColor = System.Drawing.SystemColors.Window;
            this.colProjectNameSearch.ContextMenu = null;
            this.colProjectNameSearch.DisabledWhenReadOnly = false;
            this.colProjectNameSearch.ForeColor = System.Drawing.Color.Black;
            this.colProjectNameSearch.Format = "F2";
            this.colProjectNameSearch.HeaderText = "Job";
            this.colProjectNameSearch.MappingName = "projectInfoName";
            this.colProjectNameSearch.RespectReadOnly = true;
            this.colProjectNameSearch.SmoothScrolling = true;
            this.colProjectNameSearch.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.colProjectNameSearch.Text = "";
            this.colProjectNameSearch.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colProjectNameSearch.UsingDataForText = true;
            this.colProjectNameSearch.UsingTableStyleColors = true;
            this.colProjectNameSearch.Width = 75;
            this.colProjectNameSearch.WordWrap = false;
            // 
            // colProjectIdSearch
            // 
            this.colProjectIdSearch.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colProjectIdSearch.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectIdSearch.BackColor = System.Drawing.SystemColors.Window;
            this.colProjectIdSearch.ContextMenu = null;
            this.colProjectIdSearch.DisabledWhenReadOnly = false;
            this.colProjectIdSearch.ForeColor = System.Drawing.Color.Black;
            this.colProjectIdSearch.Format = "F2";
            this.colProjectIdSearch.HeaderText = "Job Id";
            this.colProjectIdSearch.MappingName = "projectInfoId";
            this.colProjectIdSearch.RespectReadOnly = true;
            this.colProjectIdSearch.SmoothScrolling = true;
            this.colProjectIdSearch.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.colProjectIdSearch.Text = "";
            this.colProjectIdSearch.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colProjectIdSearch.UsingDataForText = true;
            this.colProjectIdSearch.UsingTableStyleColors = true;
            this.colProjectIdSearch.Width = 75;
            this.colProjectIdSearch.WordWrap = false;
            // 
            // colNameSearch
            // 
            this.colNameSearch.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colNameSearch.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colNameSearch.BackColor = System.Drawing.SystemColors.Window;
            this.colNameSearch.ContextMenu = null;
            this.colNameSearch.DisabledWhenReadOnly = false;
            this.colNameSearch.ForeColor = System.Drawing.Color.Black;
            this.colNameSearch.Format = "F2";
            this.colNameSearch.HeaderText = "Activity Description";
            this.colNameSearch.MappingName = "mName";
            this.colNameSearch.RespectReadOnly = true;
            this.colNameSearch.SmoothScrolling = true;
            this.colNameSearch.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.colNameSearch.Text = "";
            this.colNameSearch.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colNameSearch.UsingDataForText = true;
            this.colNameSearch.UsingTableStyleColors = true;
            this.colNameSearch.Width = 120;
            this.colNameSearch.WordWrap = false;
            // 
            // colProjectInfoTargetNameSearch
            // 
            this.colProjectInfoTargetNameSearch.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoTargetNameSearch.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoTargetNameSearch.BackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoTargetNameSearch.ContextMenu = null;
            this.colProjectInfoTargetNameSearch.DisabledWhenReadOnly = false;
            this.colProjectInfoTargetNameSearch.ForeColor = System.Drawing.Color.Black;
            this.colProjectInfoTargetNameSearch.Format = "F2";
            this.colProjectInfoTargetNameSearch.HeaderText = "Target Name";
            this.colProjectInfoTargetNameSearch.MappingName = "projectInfoTargetName";
            this.colProjectInfoTargetNameSearch.RespectReadOnly = true;
            this.colProjectInfoTargetNameSearch.SmoothScrolling = true;
            this.colProjectInfoTargetNameSearch.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.colProjectInfoTargetNameSearch.Text = "";
            this.colProjectInfoTargetNameSearch.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colProjectInfoTargetNameSearch.UsingDataForText = true;
            this.colProjectInfoTargetNameSearch.UsingTableStyleColors = true;
            this.colProjectInfoTargetNameSearch.Width = 120;
            this.colProjectInfoTargetNameSearch.WordWrap = false;
            // 
            // colCommentSearch
            // 
            this.colCommentSearch.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colCommentSearch.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colCommentSearch.BackColor = System.Drawing.SystemColors.Window;
            this.colCommentSearch.ContextMenu = null;
            this.colCommentSearch.DisabledWhenReadOnly = false;
            this.colCommentSearch.ForeColor = System.Drawing.SystemColors.WindowText;
            this.colCommentSearch.Format = "F2";
            this.colCommentSearch.HeaderText = "Note";
            this.colCommentSearch.MappingName = "mComment";
            this.colCommentSearch.RespectReadOnly = true;
            this.colCommentSearch.SmoothScrolling = true;
            this.colCommentSearch.StringTrimming = System.Drawing.StringTrimming.None;
            this.colCommentSearch.Text = "";
            this.colCommentSearch.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colCommentSearch.UsingDataForText = true;
            this.colCommentSearch.UsingTableStyleColors = true;
            this.colCommentSearch.Width = 50;
            this.colCommentSearch.WordWrap = true;
            // 
            // colProjectInfoDescriptionNameSearch
            // 
            this.colProjectInfoDescriptionNameSearch.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoDescriptionNameSearch.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoDescriptionNameSearch.BackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoDescriptionNameSearch.ContextMenu = null;
            this.colProjectInfoDescriptionNameSearch.DisabledWhenReadOnly = false;
            this.colProjectInfoDescriptionNameSearch.ForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoDescriptionNameSearch.Format = "F2";
            this.colProjectInfoDescriptionNameSearch.HeaderText = "Description";
            this.colProjectInfoDescriptionNameSearch.MappingName = "projectInfoDescription";
            this.colProjectInfoDescriptionNameSearch.RespectReadOnly = true;
            this.colProjectInfoDescriptionNameSearch.SmoothScrolling = true;
            this.colProjectInfoDescriptionNameSearch.StringTrimming = System.Drawing.StringTrimming.None;
            this.colProjectInfoDescriptionNameSearch.Text = "";
            this.colProjectInfoDescriptionNameSearch.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colProjectInfoDescriptionNameSearch.UsingDataForText = true;
            this.colProjectInfoDescriptionNameSearch.UsingTableStyleColors = true;
            this.colProjectInfoDescriptionNameSearch.Width = 75;
            this.colProjectInfoDescriptionNameSearch.WordWrap = true;
            // 
            // colResponsibleSearch
            // 
            this.colResponsibleSearch.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colResponsibleSearch.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colResponsibleSearch.BackColor = System.Drawing.SystemColors.Window;
            this.colResponsibleSearch.ContextMenu = null;
            this.colResponsibleSearch.DisabledWhenReadOnly = false;
            this.colResponsibleSearch.ForeColor = System.Drawing.Color.Black;
            this.colResponsibleSearch.Format = "F2";
            this.colResponsibleSearch.HeaderText = "Resp.";
            this.colResponsibleSearch.MappingName = "mResponsibleName";
            this.colResponsibleSearch.RespectReadOnly = true;
            this.colResponsibleSearch.SmoothScrolling = true;
            this.colResponsibleSearch.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.colResponsibleSearch.Text = "";
            this.colResponsibleSearch.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colResponsibleSearch.UsingDataForText = true;
            this.colResponsibleSearch.UsingTableStyleColors = true;
            this.colResponsibleSearch.Width = 75;
            this.colResponsibleSearch.WordWrap = false;
            // 
            // colCreatedDateSearch
            // 
            this.colCreatedDateSearch.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colCreatedDateSearch.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colCreatedDateSearch.BackColor = System.Drawing.SystemColors.Window;
            this.colCreatedDateSearch.ContextMenu = null;
            this.colCreatedDateSearch.DisabledWhenReadOnly = false;
            this.colCreatedDateSearch.ForeColor = System.Drawing.Color.Black;
            this.colCreatedDateSearch.Format = "d";
            this.colCreatedDateSearch.HeaderText = "Creation Date";
            this.colCreatedDateSearch.MappingName = "mCreatedDate";
            this.colCreatedDateSearch.NullText = "";
            this.colCreatedDateSearch.RespectReadOnly = true;
            this.colCreatedDateSearch.SmoothScrolling = true;
            this.colCreatedDateSearch.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.colCreatedDateSearch.Text = "";
            this.colCreatedDateSearch.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colCreatedDateSearch.UsingDataForText = true;
            this.colCreatedDateSearch.UsingTableStyleColors = true;
            this.colCreatedDateSearch.Width = 75;
            this.colCreatedDateSearch.WordWrap = false;
            // 
            // colStartDateSearch
            // 
            this.colStartDateSearch.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colStartDateSearch.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colStartDateSearch.BackColor = System.Drawing.SystemColors.Window;
            this.colStartDateSearch.ContextMenu = null;
            this.colStartDateSearch.DisabledWhenReadOnly = false;
            this.colStartDateSearch.ForeColor = System.Drawing.Color.Black;
            this.colStartDateSearch.Format = "d";
            this.colStartDateSearch.HeaderText = "Start Date";
            this.colStartDateSearch.MappingName = "mStartDate";
            this.colStartDateSearch.NullText = "";
            this.colStartDateSearch.RespectReadOnly = true;
            this.colStartDateSearch.SmoothScrolling = true;
            this.colStartDateSearch.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.colStartDateSearch.Text = "";
            this.colStartDateSearch.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colStartDateSearch.UsingDataForText = true;
            this.colStartDateSearch.UsingTableStyleColors = true;
            this.colStartDateSearch.Width = 75;
            this.colStartDateSearch.WordWrap = false;
            // 
            // colDueDateSearch
            // 
            this.colDueDateSearch.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colDueDateSearch.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colDueDateSearch.BackColor = System.Drawing.SystemColors.Window;
            this.colDueDateSearch.ContextMenu = null;
            this.colDueDateSearch.DisabledWhenReadOnly = false;
            this.colDueDateSearch.ForeColor = System.Drawing.Color.Black;
            this.colDueDateSearch.Format = "d";
            this.colDueDateSearch.HeaderText = "Due Date";
            this.colDueDateSearch.MappingName = "mDueDate";
            this.colDueDateSearch.NullText = "";
            this.colDueDateSearch.RespectReadOnly = true;
            this.colDueDateSearch.SmoothScrolling = true;
            this.colDueDateSearch.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.colDueDateSearch.Text = "";
            this.colDueDateSearch.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colDueDateSearch.UsingDataForText = true;
            this.colDueDateSearch.UsingTableStyleColors = true;
            this.colDueDateSearch.Width = 75;
            this.colDueDateSearch.WordWrap = false;
            // 
            // colCompletionDateSearch
            // 
            this.colCompletionDateSearch.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colCompletionDateSearch.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colCompletionDateSearch.BackColor = System.Drawing.SystemColors.Window;
            this.colCompletionDateSearch.ContextMenu = null;
            this.colCompletionDateSearch.DisabledWhenReadOnly = false;
            this.colCompletionDateSearch.ForeColor = System.Drawing.Color.Black;
            this.colCompletionDateSearch.Format = "d";
            this.colCompletionDateSearch.HeaderText = "Completion Date";
            this.colCompletionDateSearch.MappingName = "mCompletionDate";
            this.colCompletionDateSearch.NullText = "";
            this.colCompletionDateSearch.RespectReadOnly = true;
            this.colCompletionDateSearch.SmoothScrolling = true;
            this.colCompletionDateSearch.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.colCompletionDateSearch.Text = "";
            this.colCompletionDateSearch.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colCompletionDateSearch.UsingDataForText = true;
            this.colCompletionDateSearch.UsingTableStyleColors = true;
            this.colCompletionDateSearch.Width = 75;
            this.colCompletionDateSearch.WordWrap = false;
            // 
            // colVerificationDateSearch
            // 
            this.colVerificationDateSearch.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colVerificationDateSearch.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colVerificationDateSearch.BackColor = System.Drawing.SystemColors.Window;
            this.colVerificationDateSearch.ContextMenu = null;
            this.colVerificationDateSearch.DisabledWhenReadOnly = false;
            this.colVerificationDateSearch.ForeColor = System.Drawing.Color.Black;
            this.colVerificationDateSearch.Format = "d";
            this.colVerificationDateSearch.HeaderText = "Verification Date";
            this.colVerificationDateSearch.MappingName = "mVerificationDate";
            this.colVerificationDateSearch.NullText = "";
            this.colVerificationDateSearch.RespectReadOnly = true;
            this.colVerificationDateSearch.SmoothScrolling = true;
            this.colVerificationDateSearch.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.colVerificationDateSearch.Text = "";
            this.colVerificationDateSearch.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colVerificationDateSearch.UsingDataForText = true;
            this.colVerificationDateSearch.UsingTableStyleColors = true;
            this.colVerificationDateSearch.Width = 75;
            this.colVerificationDateSearch.WordWrap = false;
            // 
            // colProjectInfoResponsibleNameSearch
            // 
            this.colProjectInfoResponsibleNameSearch.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoResponsibleNameSearch.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoResponsibleNameSearch.BackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoResponsibleNameSearch.ContextMenu = null;
            this.colProjectInfoResponsibleNameSearch.DisabledWhenReadOnly = false;
            this.colProjectInfoResponsibleNameSearch.ForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoResponsibleNameSearch.Format = "F2";
            this.colProjectInfoResponsibleNameSearch.HeaderText = "Job Resp.";
            this.colProjectInfoResponsibleNameSearch.MappingName = "projectInfoResponsibleName";
            this.colProjectInfoResponsibleNameSearch.RespectReadOnly = true;
            this.colProjectInfoResponsibleNameSearch.SmoothScrolling = true;
            this.colProjectInfoResponsibleNameSearch.StringTrimming = System.Drawing.StringTrimming.None;
            this.colProjectInfoResponsibleNameSearch.Text = "";
            this.colProjectInfoResponsibleNameSearch.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colProjectInfoResponsibleNameSearch.UsingDataForText = true;
            this.colProjectInfoResponsibleNameSearch.UsingTableStyleColors = true;
            this.colProjectInfoResponsibleNameSearch.Width = 75;
            this.colProjectInfoResponsibleNameSearch.WordWrap = true;
            // 
            // colProjectInfoResponsibleUnitSearch
            // 
            this.colProjectInfoResponsibleUnitSearch.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoResponsibleUnitSearch.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoResponsibleUnitSearch.BackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoResponsibleUnitSearch.ContextMenu = null;
            this.colProjectInfoResponsibleUnitSearch.DisabledWhenReadOnly = false;
            this.colProjectInfoResponsibleUnitSearch.ForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoResponsibleUnitSearch.Format = "F2";
            this.colProjectInfoResponsibleUnitSearch.HeaderText = "Resp. Unit";
            this.colProjectInfoResponsibleUnitSearch.MappingName = "projectInfoResponsibleUnitName";
            this.colProjectInfoResponsibleUnitSearch.RespectReadOnly = true;
            this.colProjectInfoResponsibleUnitSearch.SmoothScrolling = true;
            this.colProjectInfoResponsibleUnitSearch.StringTrimming = System.Drawing.StringTrimming.None;
            this.colProjectInfoResponsibleUnitSearch.Text = "";
            this.colProjectInfoResponsibleUnitSearch.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colProjectInfoResponsibleUnitSearch.UsingDataForText = true;
            this.colProjectInfoResponsibleUnitSearch.UsingTableStyleColors = true;
            this.colProjectInfoResponsibleUnitSearch.Width = 75;
            this.colProjectInfoResponsibleUnitSearch.WordWrap = true;
            // 
            // colExecutionStatusSearch
            // 
            this.colExecutionStatusSearch.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colExecutionStatusSearch.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colExecutionStatusSearch.BackColor = System.Drawing.SystemColors.Window;
            this.colExecutionStatusSearch.ContextMenu = null;
            this.colExecutionStatusSearch.DisabledWhenReadOnly = false;
            this.colExecutionStatusSearch.ForeColor = System.Drawing.Color.Black;
            this.colExecutionStatusSearch.Format = "F2";
            this.colExecutionStatusSearch.HeaderText = "Exec.Status";
            this.colExecutionStatusSearch.MappingName = "executionStatus";
            this.colExecutionStatusSearch.RespectReadOnly = true;
            this.colExecutionStatusSearch.SmoothScrolling = true;
            this.colExecutionStatusSearch.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.colExecutionStatusSearch.Text = "";
            this.colExecutionStatusSearch.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colExecutionStatusSearch.UsingDataForText = true;
            this.colExecutionStatusSearch.UsingTableStyleColors = true;
            this.colExecutionStatusSearch.Width = 75;
            this.colExecutionStatusSearch.WordWrap = false;
            // 
            // colProjectInfoStatusSearch
            // 
            this.colProjectInfoStatusSearch.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoStatusSearch.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoStatusSearch.BackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoStatusSearch.ContextMenu = null;
            this.colProjectInfoStatusSearch.DisabledWhenReadOnly = false;
            this.colProjectInfoStatusSearch.ForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoStatusSearch.Format = "F2";
            this.colProjectInfoStatusSearch.HeaderText = "Job Status";
            this.colProjectInfoStatusSearch.MappingName = "projectInfoStatus";
            this.colProjectInfoStatusSearch.NullText = "";
            this.colProjectInfoStatusSearch.RespectReadOnly = true;
            this.colProjectInfoStatusSearch.SmoothScrolling = true;
            this.colProjectInfoStatusSearch.StringTrimming = System.Drawing.StringTrimming.None;
            this.colProjectInfoStatusSearch.Text = "";
            this.colProjectInfoStatusSearch.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colProjectInfoStatusSearch.UsingDataForText = true;
            this.colProjectInfoStatusSearch.UsingTableStyleColors = true;
            this.colProjectInfoStatusSearch.Width = 75;
            this.colProjectInfoStatusSearch.WordWrap = true;
            // 
            // colProjectInfoOnHoldSearch
            // 
            this.colProjectInfoOnHoldSearch.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoOnHoldSearch.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoOnHoldSearch.BackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoOnHoldSearch.ContextMenu = null;
            this.colProjectInfoOnHoldSearch.CustomDataType = "";
            this.colProjectInfoOnHoldSearch.DataType = Assetta.ColumnStyles.ULDataType.Standard;
            this.colProjectInfoOnHoldSearch.DisabledWhenReadOnly = false;
            this.colProjectInfoOnHoldSearch.FalseText = "False";
            this.colProjectInfoOnHoldSearch.FalseValue = false;
            this.colProjectInfoOnHoldSearch.ForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoOnHoldSearch.HeaderText = "On Hold";
            this.colProjectInfoOnHoldSearch.MappingName = "projectInfoOnHold";
            this.colProjectInfoOnHoldSearch.NullText = "";
            this.colProjectInfoOnHoldSearch.NullValue = ((object)(resources.GetObject("colProjectInfoOnHoldSearch.NullValue")));
            this.colProjectInfoOnHoldSearch.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.colProjectInfoOnHoldSearch.SmoothScrolling = true;
            this.colProjectInfoOnHoldSearch.StringTrimming = System.Drawing.StringTrimming.None;
            this.colProjectInfoOnHoldSearch.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colProjectInfoOnHoldSearch.TriState = true;
            this.colProjectInfoOnHoldSearch.TrueText = "True";
            this.colProjectInfoOnHoldSearch.TrueValue = true;
            this.colProjectInfoOnHoldSearch.UsingImageForDisplay = false;
            this.colProjectInfoOnHoldSearch.UsingTableStyleColors = true;
            this.colProjectInfoOnHoldSearch.UsingTextForDisplay = false;
            this.colProjectInfoOnHoldSearch.Width = 75;
            // 
            // colProjectInfoOnHoldNoteSearch
            // 
            this.colProjectInfoOnHoldNoteSearch.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoOnHoldNoteSearch.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoOnHoldNoteSearch.BackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoOnHoldNoteSearch.ContextMenu = null;
            this.colProjectInfoOnHoldNoteSearch.DisabledWhenReadOnly = false;
            this.colProjectInfoOnHoldNoteSearch.ForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoOnHoldNoteSearch.Format = "F2";
            this.colProjectInfoOnHoldNoteSearch.HeaderText = "On Hold Note";
            this.colProjectInfoOnHoldNoteSearch.MappingName = "projectInfoOnHoldNote";
            this.colProjectInfoOnHoldNoteSearch.NullText = "";
            this.colProjectInfoOnHoldNoteSearch.RespectReadOnly = true;
            this.colProjectInfoOnHoldNoteSearch.SmoothScrolling = true;
            this.colProjectInfoOnHoldNoteSearch.StringTrimming = System.Drawing.StringTrimming.None;
            this.colProjectInfoOnHoldNoteSearch.Text = "";
            this.colProjectInfoOnHoldNoteSearch.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colProjectInfoOnHoldNoteSearch.UsingDataForText = true;
            this.colProjectInfoOnHoldNoteSearch.UsingTableStyleColors = true;
            this.colProjectInfoOnHoldNoteSearch.Width = 75;
            this.colProjectInfoOnHoldNoteSearch.WordWrap = true;
            // 
            // colProjectInfoSentDateSearch
            // 
            this.colProjectInfoSentDateSearch.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoSentDateSearch.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoSentDateSearch.BackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoSentDateSearch.ContextMenu = null;
            this.colProjectInfoSentDateSearch.DisabledWhenReadOnly = false;
            this.colProjectInfoSentDateSearch.ForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoSentDateSearch.Format = "d";
            this.colProjectInfoSentDateSearch.HeaderText = "Received Date";
            this.colProjectInfoSentDateSearch.MappingName = "projectInfoSentDate";
            this.colProjectInfoSentDateSearch.NullText = "";
            this.colProjectInfoSentDateSearch.RespectReadOnly = true;
            this.colProjectInfoSentDateSearch.SmoothScrolling = true;
            this.colProjectInfoSentDateSearch.StringTrimming = System.Drawing.StringTrimming.None;
            this.colProjectInfoSentDateSearch.Text = "";
            this.colProjectInfoSentDateSearch.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colProjectInfoSentDateSearch.UsingDataForText = true;
            this.colProjectInfoSentDateSearch.UsingTableStyleColors = true;
            this.colProjectInfoSentDateSearch.Width = 75;
            this.colProjectInfoSentDateSearch.WordWrap = true;
            // 
            // colProjectInfoSentFromIdSearch
            // 
            this.colProjectInfoSentFromIdSearch.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoSentFromIdSearch.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoSentFromIdSearch.BackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoSentFromIdSearch.ContextMenu = null;
            this.colProjectInfoSentFromIdSearch.DisabledWhenReadOnly = false;
            this.colProjectInfoSentFromIdSearch.ForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoSentFromIdSearch.Format = "F2";
            this.colProjectInfoSentFromIdSearch.HeaderText = "Sent From Id";
            this.colProjectInfoSentFromIdSearch.MappingName = "projectInfoSentFromId";
            this.colProjectInfoSentFromIdSearch.NullText = "";
            this.colProjectInfoSentFromIdSearch.RespectReadOnly = true;
            this.colProjectInfoSentFromIdSearch.SmoothScrolling = true;
            this.colProjectInfoSentFromIdSearch.StringTrimming = System.Drawing.StringTrimming.None;
            this.colProjectInfoSentFromIdSearch.Text = "";
            this.colProjectInfoSentFromIdSearch.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colProjectInfoSentFromIdSearch.UsingDataForText = true;
            this.colProjectInfoSentFromIdSearch.UsingTableStyleColors = true;
            this.colProjectInfoSentFromIdSearch.Width = 75;
            this.colProjectInfoSentFromIdSearch.WordWrap = true;
            // 
            // colProjectInfoSentFromNameSearch
            // 
            this.colProjectInfoSentFromNameSearch.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoSentFromNameSearch.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoSentFromNameSearch.BackColor = System.Drawing.SystemColors.Window;
            this.colProjectInfoSentFromNameSearch.ContextMenu = null;
            this.colProjectInfoSentFromNameSearch.DisabledWhenReadOnly = false;
            this.colProjectInfoSentFromNameSearch.ForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectInfoSentFromNameSearch.Format = "F2";
            this.colProjectInfoSentFromNameSearch.HeaderText = "Sent From";
            this.colProjectInfoSentFromNameSearch.MappingName = "projectInfoSentFromName";
            this.colProjectInfoSentFromNameSearch.NullText = "";
            this.colProjectInfoSentFromNameSearch.RespectReadOnly = true;
            this.colProjectInfoSentFromNameSearch.SmoothScrolling = true;
            this.colProjectInfoSentFromNameSearch.StringTrimming = System.Drawing.StringTrimming.None;
            this.colProjectInfoSentFromNameSearch.Text = "";
            this.colProjectInfoSentFromNameSearch.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colProjectInfoSentFromNameSearch.UsingDataForText = true;
            this.colProjectInfoSentFromNameSearch.UsingTableStyleColors = true;
            this.colProjectInfoSentFromNameSearch.Width = 75;
            this.colProjectInfoSentFromNameSearch.WordWrap = true;
            // 
            // tableStyleReassign
            // 
            this.tableStyleReassign.AlternatingBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(245)))), ((int)(((byte)(255)))));
            this.tableStyleReassign.BackColor = System.Drawing.Color.White;
            this.tableStyleReassign.DataGrid = this.funDataGrid1;
            this.tableStyleReassign.ForeColor = System.Drawing.Color.Black;
            this.tableStyleReassign.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
            this.colProjectNameReassign,
            this.colProjectIdReassign,
            this.colLongNameReassign,
            this.colResponsibleIdReassign,
            this.colResponsibleNameReassign,
            this.colResponsibleRoleReassign,
            this.colDueDateReassign,
            this.colOperationStatusReassign});
            this.tableStyleReassign.GridLineColor = System.Drawing.Color.Gainsboro;
            this.tableStyleReassign.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
            this.tableStyleReassign.HeaderBackColor = System.Drawing.Color.Gainsboro;
            this.tableStyleReassign.HeaderForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(85)))), ((int)(((byte)(147)))));
            this.tableStyleReassign.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(85)))), ((int)(((byte)(147)))));
            this.tableStyleReassign.MaxSizeColumns = new string[] {
        "projectInfoName",
        "projectInfoName",
        "mLongName",
        "mLongName",
        "projectInfoResponsibleName",
        "projectInfoResponsibleUnitName",
        "mDueDate",
        "operationStatus",
        "operationStatus",
        "operationStatus"};
            this.tableStyleReassign.RowHeaderWidth = 15;
            this.tableStyleReassign.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(85)))), ((int)(((byte)(147)))));
            this.tableStyleReassign.SelectionForeColor = System.Drawing.Color.White;
            this.tableStyleReassign.UseMaxSizeColumns = true;
            // 
            // colProjectNameReassign
            // 
            this.colProjectNameReassign.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colProjectNameReassign.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectNameReassign.BackColor = System.Drawing.SystemColors.Window;
            this.colProjectNameReassign.ContextMenu = null;
            this.colProjectNameReassign.DisabledWhenReadOnly = false;
            this.colProjectNameReassign.ForeColor = System.Drawing.Color.Black;
            this.colProjectNameReassign.Format = "F2";
            this.colProjectNameReassign.HeaderText = "Job";
            this.colProjectNameReassign.MappingName = "projectInfoName";
            this.colProjectNameReassign.RespectReadOnly = true;
            this.colProjectNameReassign.SmoothScrolling = true;
            this.colProjectNameReassign.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.colProjectNameReassign.Text = "";
            this.colProjectNameReassign.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colProjectNameReassign.UsingDataForText = true;
            this.colProjectNameReassign.UsingTableStyleColors = true;
            this.colProjectNameReassign.Width = 75;
            this.colProjectNameReassign.WordWrap = false;
            // 
            // colProjectIdReassign
            // 
            this.colProjectIdReassign.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colProjectIdReassign.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectIdReassign.BackColor = System.Drawing.SystemColors.Window;
            this.colProjectIdReassign.ContextMenu = null;
            this.colProjectIdReassign.DisabledWhenReadOnly = false;
            this.colProjectIdReassign.ForeColor = System.Drawing.SystemColors.WindowText;
            this.colProjectIdReassign.Format = "F2";
            this.colProjectIdReassign.HeaderText = "Job Id";
            this.colProjectIdReassign.MappingName = "projectInfoId";
            this.colProjectIdReassign.RespectReadOnly = true;
            this.colProjectIdReassign.SmoothScrolling = true;
            this.colProjectIdReassign.StringTrimming = System.Drawing.StringTrimming.None;
            this.colProjectIdReassign.Text = "";
            this.colProjectIdReassign.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colProjectIdReassign.UsingDataForText = true;
            this.colProjectIdReassign.UsingTableStyleColors = true;
            this.colProjectIdReassign.Width = 75;
            this.colProjectIdReassign.WordWrap = true;
            // 
            // colLongNameReassign
            // 
            this.colLongNameReassign.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colLongNameReassign.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colLongNameReassign.BackColor = System.Drawing.SystemColors.Window;
            this.colLongNameReassign.ContextMenu = null;
            this.colLongNameReassign.DisabledWhenReadOnly = false;
            this.colLongNameReassign.ForeColor = System.Drawing.Color.Black;
            this.colLongNameReassign.Format = "F2";
            this.colLongNameReassign.HeaderText = "Activity";
            this.colLongNameReassign.MappingName = "mLongName";
            this.colLongNameReassign.NullText = "";
            this.colLongNameReassign.RespectReadOnly = true;
            this.colLongNameReassign.SmoothScrolling = true;
            this.colLongNameReassign.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.colLongNameReassign.Text = "";
            this.colLongNameReassign.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colLongNameReassign.UsingDataForText = true;
            this.colLongNameReassign.UsingTableStyleColors = true;
            this.colLongNameReassign.Width = 120;
            this.colLongNameReassign.WordWrap = false;
            // 
            // colResponsibleIdReassign
            // 
            this.colResponsibleIdReassign.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colResponsibleIdReassign.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colResponsibleIdReassign.BackColor = System.Drawing.SystemColors.Window;
            this.colResponsibleIdReassign.ContextMenu = null;
            this.colResponsibleIdReassign.DisabledWhenReadOnly = false;
            this.colResponsibleIdReassign.ForeColor = System.Drawing.Color.Black;
            this.colResponsibleIdReassign.Format = "F2";
            this.colResponsibleIdReassign.HeaderText = "Resp. Id";
            this.colResponsibleIdReassign.MappingName = "mResponsibleId";
            this.colResponsibleIdReassign.NullText = "";
            this.colResponsibleIdReassign.RespectReadOnly = true;
            this.colResponsibleIdReassign.SmoothScrolling = true;
            this.colResponsibleIdReassign.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.colResponsibleIdReassign.Text = "";
            this.colResponsibleIdReassign.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colResponsibleIdReassign.UsingDataForText = true;
            this.colResponsibleIdReassign.UsingTableStyleColors = true;
            this.colResponsibleIdReassign.Width = 75;
            this.colResponsibleIdReassign.WordWrap = false;
            // 
            // colResponsibleNameReassign
            // 
            this.colResponsibleNameReassign.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colResponsibleNameReassign.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colResponsibleNameReassign.BackColor = System.Drawing.SystemColors.Window;
            this.colResponsibleNameReassign.ContextMenu = null;
            this.colResponsibleNameReassign.DisabledWhenReadOnly = false;
            this.colResponsibleNameReassign.ForeColor = System.Drawing.Color.Black;
            this.colResponsibleNameReassign.Format = "F2";
            this.colResponsibleNameReassign.HeaderText = "Resp. Name";
            this.colResponsibleNameReassign.MappingName = "mResponsibleName";
            this.colResponsibleNameReassign.NullText = "";
            this.colResponsibleNameReassign.RespectReadOnly = true;
            this.colResponsibleNameReassign.SmoothScrolling = true;
            this.colResponsibleNameReassign.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.colResponsibleNameReassign.Text = "";
            this.colResponsibleNameReassign.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colResponsibleNameReassign.UsingDataForText = true;
            this.colResponsibleNameReassign.UsingTableStyleColors = true;
            this.colResponsibleNameReassign.Width = 75;
            this.colResponsibleNameReassign.WordWrap = false;
            // 
            // colResponsibleRoleReassign
            // 
            this.colResponsibleRoleReassign.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colResponsibleRoleReassign.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colResponsibleRoleReassign.BackColor = System.Drawing.SystemColors.Window;
            this.colResponsibleRoleReassign.ContextMenu = null;
            this.colResponsibleRoleReassign.DisabledWhenReadOnly = false;
            this.colResponsibleRoleReassign.ForeColor = System.Drawing.Color.Black;
            this.colResponsibleRoleReassign.Format = "F2";
            this.colResponsibleRoleReassign.HeaderText = "Role";
            this.colResponsibleRoleReassign.MappingName = "responsibleRole";
            this.colResponsibleRoleReassign.NullText = "";
            this.colResponsibleRoleReassign.RespectReadOnly = true;
            this.colResponsibleRoleReassign.SmoothScrolling = true;
            this.colResponsibleRoleReassign.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.colResponsibleRoleReassign.Text = "";
            this.colResponsibleRoleReassign.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colResponsibleRoleReassign.UsingDataForText = true;
            this.colResponsibleRoleReassign.UsingTableStyleColors = true;
            this.colResponsibleRoleReassign.Width = 75;
            this.colResponsibleRoleReassign.WordWrap = false;
            // 
            // colDueDateReassign
            // 
            this.colDueDateReassign.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colDueDateReassign.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colDueDateReassign.BackColor = System.Drawing.SystemColors.Window;
            this.colDueDateReassign.ContextMenu = null;
            this.colDueDateReassign.DisabledWhenReadOnly = false;
            this.colDueDateReassign.ForeColor = System.Drawing.Color.Black;
            this.colDueDateReassign.Format = "d";
            this.colDueDateReassign.HeaderText = "Due Date";
            this.colDueDateReassign.MappingName = "mDueDate";
            this.colDueDateReassign.NullText = "";
            this.colDueDateReassign.RespectReadOnly = true;
            this.colDueDateReassign.SmoothScrolling = true;
            this.colDueDateReassign.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.colDueDateReassign.Text = "";
            this.colDueDateReassign.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colDueDateReassign.UsingDataForText = true;
            this.colDueDateReassign.UsingTableStyleColors = true;
            this.colDueDateReassign.Width = 75;
            this.colDueDateReassign.WordWrap = false;
            // 
            // colOperationStatusReassign
            // 
            this.colOperationStatusReassign.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colOperationStatusReassign.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colOperationStatusReassign.BackColor = System.Drawing.SystemColors.Window;
            this.colOperationStatusReassign.ContextMenu = null;
            this.colOperationStatusReassign.DisabledWhenReadOnly = false;
            this.colOperationStatusReassign.ForeColor = System.Drawing.SystemColors.WindowText;
            this.colOperationStatusReassign.Format = "F2";
            this.colOperationStatusReassign.HeaderText = "Result";
            this.colOperationStatusReassign.MappingName = "operationStatus";
            this.colOperationStatusReassign.NullText = "";
            this.colOperationStatusReassign.RespectReadOnly = true;
            this.colOperationStatusReassign.SmoothScrolling = true;
            this.colOperationStatusReassign.StringTrimming = System.Drawing.StringTrimming.None;
            this.colOperationStatusReassign.Text = "";
            this.colOperationStatusReassign.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colOperationStatusReassign.UsingDataForText = true;
            this.colOperationStatusReassign.UsingTableStyleColors = true;
            this.colOperationStatusReassign.Width = 75;
            this.colOperationStatusReassign.WordWrap = true;
            // 
            // tableStyleProcessOverview
            // 
            this.tableStyleProcessOverview.AlternatingBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(245)))), ((int)(((byte)(255)))));
            this.tableStyleProcessOverview.BackColor = System.Drawing.Color.White;
            this.tableStyleProcessOverview.DataGrid = this.funDataGrid1;
            this.tableStyleProcessOverview.ForeColor = System.Drawing.Color.Black;
            this.tableStyleProcessOverview.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
            this.colIconPO,
            this.colTempNameOP,
            this.colResponsibleOP,
            this.colResponsibleRoleOP,
            this.colDueDateOP,
            this.colStatusOP,
            this.coExecutionStatusOP});
            this.tableStyleProcessOverview.GridLineColor = System.Drawing.Color.Gainsboro;
            this.tableStyleProcessOverview.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
            this.tableStyleProcessOverview.HeaderBackColor = System.Drawing.Color.Gainsboro;
            this.tableStyleProcessOverview.HeaderForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(85)))), ((int)(((byte)(147)))));
            this.tableStyleProcessOverview.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(85)))), ((int)(((byte)(147)))));
            this.tableStyleProcessOverview.MaxSizeColumns = new string[] {
        "tempName",
        "tempName",
        "mResponsibleName",
        "responsibleRole",
        "mDueDate",
        "mStatus",
        "executionStatus"};
            this.tableStyleProcessOverview.RowHeaderWidth = 15;
            this.tableStyleProcessOverview.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(85)))), ((int)(((byte)(147)))));
            this.tableStyleProcessOverview.SelectionForeColor = System.Drawing.Color.White;
            this.tableStyleProcessOverview.UseMaxSizeColumns = true;
            // 
            // colIconPO
            // 
            this.colIconPO.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colIconPO.AlwaysVisible = true;
            this.colIconPO.BackColor = System.Drawing.SystemColors.Window;
            this.colIconPO.ContextMenu = null;
            this.colIconPO.FillCellWithBackColor = false;
            this.colIconPO.ImageIndex = -1;
            this.colIconPO.ImageList = null;
            this.colIconPO.MappingName = "projectInfoIconIndex";
            this.colIconPO.NullText = "";
            this.colIconPO.RespectReadOnly = true;
            this.colIconPO.ShowCellMargins = true;
            this.colIconPO.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.colIconPO.SmoothScrolling = true;
            this.colIconPO.UsingDataForImageIndex = true;
            this.colIconPO.UsingTableStyleColors = false;
            this.colIconPO.VisibleInParentRow = true;
            this.colIconPO.Width = 25;
            // 
            // colTempNameOP
            // 
            this.colTempNameOP.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colTempNameOP.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colTempNameOP.BackColor = System.Drawing.SystemColors.Window;
            this.colTempNameOP.ContextMenu = null;
            this.colTempNameOP.DisabledWhenReadOnly = false;
            this.colTempNameOP.ForeColor = System.Drawing.Color.Black;
            this.colTempNameOP.Format = "F2";
            this.colTempNameOP.HeaderText = "Activity";
            this.colTempNameOP.MappingName = "tempName";
            this.colTempNameOP.RespectReadOnly = true;
            this.colTempNameOP.SmoothScrolling = true;
            this.colTempNameOP.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.colTempNameOP.Text = "";
            this.colTempNameOP.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colTempNameOP.UsingDataForText = true;
            this.colTempNameOP.UsingTableStyleColors = true;
            this.colTempNameOP.Width = 75;
            this.colTempNameOP.WordWrap = false;
            // 
            // colResponsibleOP
            // 
            this.colResponsibleOP.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colResponsibleOP.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colResponsibleOP.BackColor = System.Drawing.SystemColors.Window;
            this.colResponsibleOP.ContextMenu = null;
            this.colResponsibleOP.DisabledWhenReadOnly = false;
            this.colResponsibleOP.ForeColor = System.Drawing.SystemColors.WindowText;
            this.colResponsibleOP.Format = "F2";
            this.colResponsibleOP.HeaderText = "Responsible";
            this.colResponsibleOP.MappingName = "mResponsibleName";
            this.colResponsibleOP.RespectReadOnly = true;
            this.colResponsibleOP.SmoothScrolling = true;
            this.colResponsibleOP.StringTrimming = System.Drawing.StringTrimming.None;
            this.colResponsibleOP.Text = "";
            this.colResponsibleOP.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colResponsibleOP.UsingDataForText = true;
            this.colResponsibleOP.UsingTableStyleColors = true;
            this.colResponsibleOP.Width = 75;
            this.colResponsibleOP.WordWrap = true;
            // 
            // colResponsibleRoleOP
            // 
            this.colResponsibleRoleOP.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colResponsibleRoleOP.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colResponsibleRoleOP.BackColor = System.Drawing.SystemColors.Window;
            this.colResponsibleRoleOP.ContextMenu = null;
            this.colResponsibleRoleOP.DisabledWhenReadOnly = false;
            this.colResponsibleRoleOP.ForeColor = System.Drawing.Color.Black;
            this.colResponsibleRoleOP.Format = "F2";
            this.colResponsibleRoleOP.HeaderText = "Role";
            this.colResponsibleRoleOP.MappingName = "responsibleRole";
            this.colResponsibleRoleOP.NullText = "";
            this.colResponsibleRoleOP.RespectReadOnly = true;
            this.colResponsibleRoleOP.SmoothScrolling = true;
            this.colResponsibleRoleOP.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.colResponsibleRoleOP.Text = "";
            this.colResponsibleRoleOP.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colResponsibleRoleOP.UsingDataForText = true;
            this.colResponsibleRoleOP.UsingTableStyleColors = true;
            this.colResponsibleRoleOP.Width = 75;
            this.colResponsibleRoleOP.WordWrap = false;
            // 
            // colDueDateOP
            // 
            this.colDueDateOP.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colDueDateOP.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colDueDateOP.BackColor = System.Drawing.SystemColors.Window;
            this.colDueDateOP.ContextMenu = null;
            this.colDueDateOP.DisabledWhenReadOnly = false;
            this.colDueDateOP.ForeColor = System.Drawing.Color.Black;
            this.colDueDateOP.Format = "d";
            this.colDueDateOP.HeaderText = "Due Date";
            this.colDueDateOP.MappingName = "mDueDate";
            this.colDueDateOP.NullText = "";
            this.colDueDateOP.RespectReadOnly = true;
            this.colDueDateOP.SmoothScrolling = true;
            this.colDueDateOP.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.colDueDateOP.Text = "";
            this.colDueDateOP.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colDueDateOP.UsingDataForText = true;
            this.colDueDateOP.UsingTableStyleColors = true;
            this.colDueDateOP.Width = 30;
            this.colDueDateOP.WordWrap = false;
            // 
            // colStatusOP
            // 
            this.colStatusOP.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colStatusOP.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colStatusOP.BackColor = System.Drawing.SystemColors.Window;
            this.colStatusOP.ContextMenu = null;
            this.colStatusOP.DisabledWhenReadOnly = false;
            this.colStatusOP.ForeColor = System.Drawing.SystemColors.WindowText;
            this.colStatusOP.Format = "F2";
            this.colStatusOP.HeaderText = "Status";
            this.colStatusOP.MappingName = "mStatus";
            this.colStatusOP.RespectReadOnly = true;
            this.colStatusOP.SmoothScrolling = true;
            this.colStatusOP.StringTrimming = System.Drawing.StringTrimming.None;
            this.colStatusOP.Text = "";
            this.colStatusOP.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.colStatusOP.UsingDataForText = true;
            this.colStatusOP.UsingTableStyleColors = true;
            this.colStatusOP.Width = 75;
            this.colStatusOP.WordWrap = true;
            // 
            // coExecutionStatusOP
            // 
            this.coExecutionStatusOP.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.coExecutionStatusOP.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.coExecutionStatusOP.BackColor = System.Drawing.SystemColors.Window;
            this.coExecutionStatusOP.ContextMenu = null;
            this.coExecutionStatusOP.DisabledWhenReadOnly = false;
            this.coExecutionStatusOP.ForeColor = System.Drawing.Color.Black;
            this.coExecutionStatusOP.Format = "F2";
            this.coExecutionStatusOP.HeaderText = "Execution Status";
            this.coExecutionStatusOP.MappingName = "executionStatus";
            this.coExecutionStatusOP.RespectReadOnly = false;
            this.coExecutionStatusOP.SmoothScrolling = true;
            this.coExecutionStatusOP.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.coExecutionStatusOP.Text = "E";
            this.coExecutionStatusOP.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.coExecutionStatusOP.UsingDataForText = true;
            this.coExecutionStatusOP.UsingTableStyleColors = true;
            this.coExecutionStatusOP.Width = 75;
            this.coExecutionStatusOP.WordWrap = false;
            // 
            // funGuiStandard
            // 
            funGuiStandard.Control = this;
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemOpen,
            this.menuItemDetails,
            this.menuItemEditComment,
            this.menuItemEditOnHold,
            this.menuItemReassign,
            this.menuItemReassignRoles,
            this.menuItemReassignJobResponsibility,
            this.menuItemDueDate,
            this.menuItemComplete,
            this.menuItemTerminate,
            this.menuItemSeperator,
            this.menuItemSplit,
            this.menuItemMerge,
            this.menuItemEnclosure,
            this.menuItemMove,
            this.menuItemDeleteJob});
            // 
            // menuItemOpen
            // 
            this.menuItemOpen.Index = 0;
            this.menuItemOpen.Text = "&Open Job";
            this.menuItemOpen.Click += new System.EventHandler(this.menuItemOpen_Click);
            // 
            // menuItemDetails
            // 
            this.menuItemDetails.Index = 1;
            this.menuItemDetails.MergeOrder = 1;
            this.menuItemDetails.Text = "View Job &Details";
            this.menuItemDetails.Click += new System.EventHandler(this.menuItemDetails_Click);
            // 
            // menuItemEditComment
            // 
            this.menuItemEditComment.Index = 2;
            this.menuItemEditComment.MergeOrder = 2;
            this.menuItemEditComment.Text = "&Activity Info";
            this.menuItemEditComment.Click += new System.EventHandler(this.menuItemEditComment_Click);
            // 
            // menuItemReassign
            // 
            this.menuItemReassign.Index = 4;
            this.menuItemReassign.MergeOrder = 4;
            this.menuItemReassign.Text = "Reassign &Activities";
            this.menuItemReassign.Click += new System.EventHandler(this.menuItemReassign_Click);
            // 
            // menuItemReassignRoles
            // 
            this.menuItemReassignRoles.Index = 5;
            this.menuItemReassignRoles.MergeOrder = 5;
            this.menuItemReassignRoles.Text = "Reassign Ro&les";
            this.menuItemReassignRoles.Click += new System.EventHandler(this.menuItemReassignRoles_Click);
            // 
            // menuItemReassignJobResponsibility
            // 
            this.menuItemReassignJobResponsibility.Index = 6;
            this.menuItemReassignJobResponsibility.MergeOrder = 6;
            this.menuItemReassignJobResponsibility.Text = "&Reassign Job Responsibility";
            this.menuItemReassignJobResponsibility.Click += new System.EventHandler(this.menuItemReassignJobResponsibility_Click);
            // 
            // menuItemDueDate
            // 
            this.menuItemDueDate.Index = 7;
            this.menuItemDueDate.MergeOrder = 7;
            this.menuItemDueDate.Text = "Change D&ue-Date";
            this.menuItemDueDate.Click += new System.EventHandler(this.menuItemDueDate_Click);
            // 
            // menuItemComplete
            // 
            this.menuItemComplete.Index = 8;
            this.menuItemComplete.MergeOrder = 8;
            this.menuItemComplete.Text = "Complete Process";
            this.menuItemComplete.Click += new System.EventHandler(this.menuItemComplete_Click);
            // 
            // menuItemTerminate
            // 
            this.menuItemTerminate.Index = 9;
            this.menuItemTerminate.MergeOrder = 9;
            this.menuItemTerminate.Text = "Terminate Process";
            this.menuItemTerminate.Click += new System.EventHandler(this.menuItemTerminate_Click);
            // 
            // menuItemSeperator
            // 
            this.menuItemSeperator.Index = 10;
            this.menuItemSeperator.MergeOrder = 10;
            this.menuItemSeperator.Text = "-";
            // 
            // menuItemSplit
            // 
            this.menuItemSplit.Index = 11;
            this.menuItemSplit.MergeOrder = 11;
            this.menuItemSplit.Text = "S&plit Job...";
            this.menuItemSplit.Click += new System.EventHandler(this.menuItemSplit_Click);
            // 
            // menuItemMerge
            // 
            this.menuItemMerge.Index = 12;
            this.menuItemMerge.MergeOrder = 12;
            this.menuItemMerge.Text = "&Merge Jobs...";
            this.menuItemMerge.Click += new System.EventHandler(this.menuItemMerge_Click);
            // 
            // menuItemEnclosure
            // 
            this.menuItemEnclosure.Index = 13;
            this.menuItemEnclosure.MergeOrder = 13;
            this.menuItemEnclosure.Text = "Set Enclosures Recei&ved at AC date...";
            this.menuItemEnclosure.Click += new System.EventHandler(this.menuItemEnclosure_Click);
            // 
            // menuItemMove
            // 
            this.menuItemMove.Index = 14;
            this.menuItemMove.MergeOrder = 14;
            this.menuItemMove.Text = "Move Job...";
            this.menuItemMove.Click += new System.EventHandler(this.menuItemMove_Click);
            // 
            // menuItemDeleteJob
            // 
            this.menuItemDeleteJob.Index = 15;
            this.menuItemDeleteJob.MergeOrder = 15;
            this.menuItemDeleteJob.Text = "Delete Job...";
            this.menuItemDeleteJob.Click += new System.EventHandler(this.menuItemDeleteJob_Click);
            // 
            // menuItemEditOnHold
            // 
            this.menuItemEditOnHold.Index = 3;
            this.menuItemEditOnHold.MergeOrder = 3;
            this.menuItemEditOnHold.Text = "Edit On &Hold Status...";
            this.menuItemEditOnHold.Click += new System.EventHandler(this.menuItemEditOnHold_Click);
            // 
            // ActivityListTool
            // 
            this.Controls.Add(this.funDataGrid1);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "ActivityListTool";
            this.Size = new System.Drawing.Size(344, 272);
            ((System.ComponentModel.ISupportInitialize)(this.funDataGrid1)).EndInit();
            this.ResumeLayout(false);

        }
    
        private System.ComponentModel.IContainer components;
        private GALDALOR.BRIX.Win.Toolbox.FunDataGrid funDataGrid1;
        private GALDALOR.BRIX.Win.Toolbox.FunDataGridTableStyle tableStyleWorklist;
        private Assetta.ColumnStyles.ImageColumn colIcon;
        private Assetta.ColumnStyles.LabelColumn colProjectInfoName;
        private Assetta.ColumnStyles.LabelColumn colProjectInfoId;
        private Assetta.ColumnStyles.LabelColumn colLongName;
        private Assetta.ColumnStyles.LabelColumn colProjectInfoTargetName;
        private Assetta.ColumnStyles.LabelColumn colComment;
        private Assetta.ColumnStyles.LabelColumn colProjectInfoDescriptionName;
        private Assetta.ColumnStyles.LabelColumn colCreatedDate;
        private Assetta.ColumnStyles.LabelColumn colStartDate;
        private Assetta.ColumnStyles.LabelColumn colDueDate;
        private Assetta.ColumnStyles.LabelColumn colCompletionDate;
        private Assetta.ColumnStyles.LabelColumn colVerificationDate;
        private Assetta.ColumnStyles.LabelColumn colResponsible;
        private Assetta.ColumnStyles.LabelColumn colResponsibleUnit;
        private Assetta.ColumnStyles.LabelColumn colExecutionStatus;
        private Assetta.ColumnStyles.LabelColumn colProjectInfoStatus;
        private Assetta.ColumnStyles.BooleanColumn colProjectInfoOnHold;
        private Assetta.ColumnStyles.LabelColumn colProjectInfoOnHoldNote;
        private Assetta.ColumnStyles.LabelColumn colProjectInfoSentDate;
        private Assetta.ColumnStyles.LabelColumn colProjectInfoSentFromId;
        private Assetta.ColumnStyles.LabelColumn colProjectInfoSentFromName;
        private GALDALOR.BRIX.Win.Toolbox.FunDataGridTableStyle tableStyleSearchActivities;
        private Assetta.ColumnStyles.ImageColumn colIconSearch;
        private Assetta.ColumnStyles.LabelColumn colProjectNameSearch;
        private Assetta.ColumnStyles.LabelColumn colProjectIdSearch;
        private Assetta.ColumnStyles.LabelColumn colNameSearch;
        private Assetta.ColumnStyles.LabelColumn colProjectInfoTargetNameSearch;
        private Assetta.ColumnStyles.LabelColumn colCommentSearch;
        private Assetta.ColumnStyles.LabelColumn colProjectInfoDescriptionNameSearch;
        private Assetta.ColumnStyles.LabelColumn colResponsibleSearch;
        private Assetta.ColumnStyles.LabelColumn colCreatedDateSearch;
        private Assetta.ColumnStyles.LabelColumn colStartDateSearch;
        private Assetta.ColumnStyles.LabelColumn colDueDateSearch;
        private Assetta.ColumnStyles.LabelColumn colCompletionDateSearch;
        private Assetta.ColumnStyles.LabelColumn colVerificationDateSearch;
        private Assetta.ColumnStyles.LabelColumn colProjectInfoResponsibleNameSearch;
        private Assetta.ColumnStyles.LabelColumn colProjectInfoResponsibleUnitSearch;
        private Assetta.ColumnStyles.LabelColumn colExecutionStatusSearch;
        private Assetta.ColumnStyles.LabelColumn colProjectInfoStatusSearch;
        private Assetta.ColumnStyles.BooleanColumn colProjectInfoOnHoldSearch;
        private Assetta.ColumnStyles.LabelColumn colProjectInfoOnHoldNoteSearch;
        private Assetta.ColumnStyles.LabelColumn colProjectInfoSentDateSearch;
        private Assetta.ColumnStyles.LabelColumn colProjectInfoSentFromIdSearch;
        private Assetta.ColumnStyles.LabelColumn colProjectInfoSentFromNameSearch;
        private GALDALOR.BRIX.Win.Toolbox.FunDataGridTableStyle tableStyleReassign;
        private Assetta.ColumnStyles.LabelColumn colProjectNameReassign;
        private Assetta.ColumnStyles.LabelColumn colProjectIdReassign;
        private Assetta.ColumnStyles.LabelColumn colLongNameReassign;
        private Assetta.ColumnStyles.LabelColumn colResponsibleIdReassign;
        private Assetta.ColumnStyles.LabelColumn colResponsibleNameReassign;
        private Assetta.ColumnStyles.LabelColumn colResponsibleRoleReassign;
        private Assetta.ColumnStyles.LabelColumn colDueDateReassign;
        private Assetta.ColumnStyles.LabelColumn colOperationStatusReassign;
        private GALDALOR.BRIX.Win.Toolbox.FunDataGridTableStyle tableStyleProcessOverview;
        private Assetta.ColumnStyles.ImageColumn colIconPO;
        private Assetta.ColumnStyles.LabelColumn colTempNameOP;
        private Assetta.ColumnStyles.LabelColumn colResponsibleOP;
        private Assetta.ColumnStyles.LabelColumn colResponsibleRoleOP;
        private Assetta.ColumnStyles.LabelColumn colDueDateOP;
        private Assetta.ColumnStyles.LabelColumn colStatusOP;
        private Assetta.ColumnStyles.LabelColumn coExecutionStatusOP;
        private GALDALOR.BRIX.Win.Toolbox.FunGuiStandard funGuiStandard;
        private System.Windows.Forms.ContextMenu contextMenu1;
        private System.Windows.Forms.MenuItem menuItemOpen;
        private System.Windows.Forms.MenuItem menuItemDetails;
        private System.Windows.Forms.MenuItem menuItemEditComment;
        private System.Windows.Forms.MenuItem menuItemReassign;
        private System.Windows.Forms.MenuItem menuItemReassignRoles;
        private System.Windows.Forms.MenuItem menuItemReassignJobResponsibility;
        private System.Windows.Forms.MenuItem menuItemDueDate;
        private System.Windows.Forms.MenuItem menuItemComplete;
        private System.Windows.Forms.MenuItem menuItemTerminate;
        private System.Windows.Forms.MenuItem menuItemSeperator;
        private System.Windows.Forms.MenuItem menuItemSplit;
        private System.Windows.Forms.MenuItem menuItemMerge;
        private System.Windows.Forms.MenuItem menuItemEnclosure;
        private System.Windows.Forms.MenuItem menuItemMove;
        private System.Windows.Forms.MenuItem menuItemDeleteJob;
        private System.Windows.Forms.MenuItem menuItemEditOnHold;
    }
}
