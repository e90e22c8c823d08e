using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    public partial class ManageCalculationsLight
    {
        /// <summary>
        /// The screen's controls, laid out plainly: the project toolbar and filters on top, the
        /// project list above, and below it the function tree beside the drawing area over the
        /// calculation list.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            toolStrip1 = new ToolStrip { Dock = DockStyle.Top };
            btnCreateProject = new ToolStripButton("New project");
            btnEditProject = new ToolStripButton("Edit project");
            btnCopyProject = new ToolStripButton("Copy project");
            btnCompleteProject = new ToolStripButton("Complete project");
            btnDeleteProject = new ToolStripButton("Delete project");
            printProjectToWordItem = new ToolStripMenuItem("Project report");
            printProjectToClipboardItem = new ToolStripMenuItem("Copy project report");
            toolStripSeparator1 = new ToolStripSeparator();
            ProjectNameFilterLabel = new ToolStripLabel("Project:");
            comboProjectNameFilter = new ToolStripComboBox();
            responsibleLabel = new ToolStripLabel("Responsible:");
            comboResponsibleFilter = new ToolStripComboBox();
            unitLabel = new ToolStripLabel("Unit:");
            comboUnitFilter = new ToolStripComboBox();
            statusLabel = new ToolStripLabel("Status:");
            comboStatusFilter = new ToolStripComboBox();
            btnStartSearch = new ToolStripButton("Search");
            toolStripSeparator2 = new ToolStripSeparator();
            btnDropDownView = new ToolStripDropDownButton("View");
            btnViewProjectList = new ToolStripMenuItem("Project list") { CheckOnClick = false };
            btnViewFunctionTree = new ToolStripMenuItem("Function tree");
            btnViewDrawingArea = new ToolStripMenuItem("Drawing area");
            toolStripSeparator5 = new ToolStripSeparator();
            btnCopyToLocal = new ToolStripButton("Copy to local");
            btnCopyToServer = new ToolStripButton("Copy to server");
            btnEmailToSupport = new ToolStripButton("E-mail to support");
            btnDropDownView.DropDownItems.AddRange(new ToolStripItem[] { btnViewProjectList, btnViewFunctionTree, btnViewDrawingArea });
            toolStrip1.Items.AddRange(new ToolStripItem[]
            {
                btnCreateProject, btnEditProject, btnCopyProject, btnCompleteProject, btnDeleteProject, printProjectToWordItem,
                printProjectToClipboardItem, toolStripSeparator1, ProjectNameFilterLabel, comboProjectNameFilter, responsibleLabel,
                comboResponsibleFilter, unitLabel, comboUnitFilter, statusLabel, comboStatusFilter, btnStartSearch, toolStripSeparator2,
                btnDropDownView, toolStripSeparator5, btnCopyToLocal, btnCopyToServer, btnEmailToSupport
            });

            projectsBindingSource = new BindingSource(components);
            folderDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn { DataPropertyName = "ProjectName", HeaderText = "Project name" };
            projectNumberDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn { DataPropertyName = "ProjectReference", HeaderText = "Project reference" };
            yardNameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn { DataPropertyName = "Manufacturer", HeaderText = "Yard/Manufacturer" };
            folderDescriptionDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn { DataPropertyName = "Description", HeaderText = "Information" };
            yardNumberDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn { DataPropertyName = "ProjectCategory", HeaderText = "Project category" };
            responsibleDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn { DataPropertyName = "Responsible", HeaderText = "Responsible" };
            departmentDataGridViewColumn = new DataGridViewTextBoxColumn { DataPropertyName = "Department", HeaderText = "Unit" };
            createdDateDataGridViewColumn = new DataGridViewTextBoxColumn { DataPropertyName = "CreatedDate", HeaderText = "Created date" };
            isHistoricDataGridViewColumn = new DataGridViewTextBoxColumn { DataPropertyName = "Status", HeaderText = "Status" };
            dgvProjects = new NMCPDataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowDrop = true, ReadOnly = true };
            dgvProjects.Columns.AddRange(new DataGridViewColumn[]
            {
                folderDataGridViewTextBoxColumn, projectNumberDataGridViewTextBoxColumn, yardNameDataGridViewTextBoxColumn,
                folderDescriptionDataGridViewTextBoxColumn, yardNumberDataGridViewTextBoxColumn, responsibleDataGridViewTextBoxColumn,
                departmentDataGridViewColumn, createdDateDataGridViewColumn, isHistoricDataGridViewColumn
            });
            dgvProjects.DataSource = projectsBindingSource;

            stripFunctions = new ToolStrip { Dock = DockStyle.Top };
            btnAddFunction = new ToolStripButton("Add function");
            btnModifyFunction = new ToolStripButton("Edit function");
            btnDeleteFunction = new ToolStripButton("Delete");
            toolStripButtonRefresh = new ToolStripButton("Refresh");
            stripFunctions.Items.AddRange(new ToolStripItem[] { btnAddFunction, btnModifyFunction, btnDeleteFunction, toolStripButtonRefresh });
            tvFunctions = new TreeView { Dock = DockStyle.Fill, AllowDrop = true, HideSelection = false, LabelEdit = true };

            toolStrip3 = new ToolStrip { Dock = DockStyle.Top };
            toolStripLabel1 = new ToolStripLabel("Drawing:");
            cboDrawing = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            btnAddDrawing = new ToolStripButton("Add drawing");
            btnEditDrawing = new ToolStripButton("Edit drawing");
            btnCopyDrawing = new ToolStripButton("Copy drawing");
            btnDeleteDrawing = new ToolStripButton("Delete drawing");
            toolStrip3.Items.AddRange(new ToolStripItem[] { toolStripLabel1, cboDrawing, btnAddDrawing, btnEditDrawing, btnCopyDrawing, btnDeleteDrawing });
            drawingHighlight = new DrawingHighlight { Dock = DockStyle.Fill, AllowDrop = true };

            toolStrip2 = new ToolStrip { Dock = DockStyle.Top };
            btnAdd = new ToolStripButton("Add");
            btnOpen = new ToolStripButton("Open");
            btnEdit = new ToolStripButton("Edit");
            btnDelete = new ToolStripButton("Delete");
            toolStripSplitButtonCopy = new ToolStripSplitButton("Copy");
            toolStripMenuItemDuplicate = new ToolStripMenuItem("Duplicate");
            toolStripMenuItemCopyToProject = new ToolStripMenuItem("Copy to project...");
            toolStripSplitButtonCopy.DropDownItems.AddRange(new ToolStripItem[] { toolStripMenuItemDuplicate, toolStripMenuItemCopyToProject });
            btnCopyCalculation = new ToolStripButton("Copy calculation");
            btnAssign = new ToolStripDropDownButton("Assign");
            btnAssignToProject = new ToolStripMenuItem("To project");
            btnAssignToCalculation = new ToolStripMenuItem("To calculation");
            btnAssign.DropDownItems.AddRange(new ToolStripItem[] { btnAssignToProject, btnAssignToCalculation });
            btnHistory = new ToolStripButton("History");
            btnImport = new ToolStripButton("Import");
            btnExport = new ToolStripButton("Export");
            printCalctoWordtem = new ToolStripMenuItem("Calculation report");
            printCalctoClipboardtem = new ToolStripMenuItem("Copy calculation report");
            toolStripSeparator3 = new ToolStripSeparator();
            showLabel = new ToolStripLabel("Show:");
            comboShowCalculations = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            toolStripSeparator4 = new ToolStripSeparator();
            btnRefresh = new ToolStripButton("Refresh");
            toolStrip2.Items.AddRange(new ToolStripItem[]
            {
                btnAdd, btnOpen, btnEdit, btnDelete, toolStripSplitButtonCopy, btnCopyCalculation, btnAssign, btnHistory, btnImport, btnExport,
                printCalctoWordtem, printCalctoClipboardtem, toolStripSeparator3, showLabel, comboShowCalculations, toolStripSeparator4, btnRefresh
            });
            Icon = new DataGridViewImageColumn { DataPropertyName = "Icon", HeaderText = "", Width = 24, ImageLayout = DataGridViewImageCellLayout.Zoom };
            Status = new DataGridViewTextBoxColumn { DataPropertyName = "Status", HeaderText = "Status" };
            nameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn { DataPropertyName = "Name", HeaderText = "Name" };
            Reference = new DataGridViewTextBoxColumn { DataPropertyName = "ProductName", HeaderText = "Reference" };
            Tool = new DataGridViewTextBoxColumn { DataPropertyName = "Tool", HeaderText = "Tool" };
            ToolVersion = new DataGridViewTextBoxColumn { DataPropertyName = "ToolVersion", HeaderText = "Version" };
            ModifiedBy = new DataGridViewTextBoxColumn { DataPropertyName = "ModifiedBy", HeaderText = "Modified by" };
            LastModified = new DataGridViewTextBoxColumn { DataPropertyName = "LastModified", HeaderText = "Modified date" };
            dgvAttaCalcs = new NMCPDataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowDrop = true, ReadOnly = true };
            dgvAttaCalcs.Columns.AddRange(new DataGridViewColumn[] { Icon, Status, nameDataGridViewTextBoxColumn, Reference, Tool, ToolVersion, ModifiedBy, LastModified });

            menuDragCalculation = new ContextMenuStrip(components);
            moveCalculationToolStripMenuItem = new ToolStripMenuItem("Move calculation");
            copyCalculationToolStripMenuItem = new ToolStripMenuItem("Copy calculation");
            menuDragCalculation.Items.AddRange(new ToolStripItem[] { moveCalculationToolStripMenuItem, copyCalculationToolStripMenuItem });

            splitContainer1 = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            splitContainer2 = new SplitContainer { Dock = DockStyle.Fill };
            splitContainer3 = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            splitContainer1.Panel1.Controls.Add(dgvProjects);
            splitContainer1.Panel2.Controls.Add(splitContainer2);
            splitContainer2.Panel1.Controls.Add(tvFunctions);
            splitContainer2.Panel1.Controls.Add(stripFunctions);
            splitContainer2.Panel2.Controls.Add(splitContainer3);
            splitContainer3.Panel1.Controls.Add(drawingHighlight);
            splitContainer3.Panel1.Controls.Add(toolStrip3);
            splitContainer3.Panel2.Controls.Add(dgvAttaCalcs);
            splitContainer3.Panel2.Controls.Add(toolStrip2);

            btnCreateProject.Click += btnCreateProject_Click;
            btnEditProject.Click += btnEditProject_Click;
            btnCopyProject.Click += btnCopyProject_Click;
            btnCompleteProject.Click += btnCompleteProject_Click;
            printProjectToWordItem.Click += printProjectToWordItem_Click;
            printProjectToClipboardItem.Click += printProjectToClipboardItem_Click;
            btnViewProjectList.Click += btnViewProjectList_Click;
            btnViewFunctionTree.Click += btnViewFunctionTree_Click;
            btnViewDrawingArea.Click += btnViewDrawingArea_Click;
            btnCopyToLocal.Click += CopyToLocalClicked;
            btnCopyToServer.Click += CopyToServerClicked;
            btnEmailToSupport.Click += btnEmailToSupport_Click;
            projectsBindingSource.CurrentChanged += projectsBindingSource_CurrentChanged;
            dgvProjects.ColumnHeaderMouseClick += dgvProjects_ColumnHeaderMouseClick;
            dgvProjects.DragDrop += dgvProjects_DragDrop;
            dgvProjects.DragOver += dgvProjects_DragOver;
            btnAddFunction.Click += btnAddFunction_Click;
            btnModifyFunction.Click += btnModifyFunction_Click;
            btnDeleteFunction.Click += btnDeleteFunction_Click;
            toolStripButtonRefresh.Click += toolStripButtonRefresh_Click;
            tvFunctions.AfterSelect += tvFunctions_AfterSelect;
            tvFunctions.AfterLabelEdit += tvFunctions_AfterLabelEdit;
            tvFunctions.BeforeLabelEdit += tvFunctions_BeforeLabelEdit;
            tvFunctions.DragDrop += tvFunctions_DragDrop;
            tvFunctions.DragOver += tvFunctions_DragOver;
            tvFunctions.ItemDrag += tvFunctions_ItemDrag;
            tvFunctions.KeyDown += tvFunctions_KeyDown;
            cboDrawing.SelectedIndexChanged += cboDrawing_SelectedIndexChanged;
            btnAddDrawing.Click += btnAddDrawing_Click;
            btnEditDrawing.Click += btnEditDrawing_Click;
            btnCopyDrawing.Click += btnCopyDrawing_Click;
            btnDeleteDrawing.Click += btnDeleteDrawing_Click;
            btnAdd.Click += btnAdd_Click;
            btnOpen.Click += btnOpen_Click;
            btnEdit.Click += btnEdit_Click;
            btnDelete.Click += btnDelete_Click;
            toolStripSplitButtonCopy.ButtonClick += toolStripSplitButtonCopy_ButtonClick;
            toolStripMenuItemDuplicate.Click += toolStripMenuItemDuplicate_Click;
            toolStripMenuItemCopyToProject.Click += toolStripMenuItemCopyToProject_Click;
            btnCopyCalculation.Click += btnCopyCalculation_Click;
            btnAssignToProject.Click += btnAssignToProject_Click;
            btnAssignToCalculation.Click += btnAssignToCalculation_Click;
            btnHistory.Click += btnHistory_Click;
            btnImport.Click += btnImport_Click;
            btnExport.Click += btnExport_Click;
            printCalctoWordtem.Click += printCalctoWordtem_Click;
            printCalctoClipboardtem.Click += printCalctoClipboardtem_Click;
            comboShowCalculations.SelectedIndexChanged += comboShowCalculations_SelectedIndexChanged;
            btnRefresh.Click += btnRefresh_Click;
            dgvAttaCalcs.CellDoubleClick += dgvAttaCalcs_CellDoubleClick;
            dgvAttaCalcs.ColumnHeaderMouseClick += dgvAttaCalcs_ColumnHeaderMouseClick;
            dgvAttaCalcs.DragDrop += dgvAttaCalcs_DragDrop;
            dgvAttaCalcs.DragOver += dgvAttaCalcs_DragOver;
            dgvAttaCalcs.MouseDown += dgvAttaCalcs_MouseDown;
            dgvAttaCalcs.SelectionChanged += dgvAttaCalcs_SelectionChanged;
            moveCalculationToolStripMenuItem.Click += moveCalculationToolStripMenuItem_Click;
            copyCalculationToolStripMenuItem.Click += copyCalculationToolStripMenuItem_Click;

            Controls.Add(splitContainer1);
            Controls.Add(toolStrip1);
            Size = new System.Drawing.Size(1000, 700);
        }
    }
}
