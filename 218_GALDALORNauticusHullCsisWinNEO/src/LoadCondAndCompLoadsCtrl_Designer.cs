/*
 * Configures the grids, toolbars and context menus for wheel, deck, hatch cover, container, point
 * and crane loads, binding columns to model fields and wiring their handlers.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
namespace GALDALOR.Nauticus.Hull.CsisWinNEO;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

public partial class LoadCondAndCompLoadsCtrl : CtrlToolBase
{
    /// <summary>
    /// Header heights are set only on STA threads, and several cell styles are shared between
    /// grids, so changing one restyles the others.
    /// </summary>
    private void InitializeComponentPart4()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadCondAndCompLoadsCtrl));

        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle17 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle19 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle20 = new System.Windows.Forms.DataGridViewCellStyle();

        dataGridViewCellStyle15.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        colWLName.DefaultCellStyle = dataGridViewCellStyle15;
        colWLName.HeaderText = "Name";
        colWLName.Name = "colWLName";
        colWLName.ToolTipText = "Name";
        colWLName.Width = 150;

        contextMenuStripWL.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemWLEdit,
            this.toolStripMenuItemWLCopyToClipboard,
            this.toolStripMenuItemWLPasteFromClipboard});
        this.contextMenuStripWL.Name = "contextMenuStripLC";
        this.contextMenuStripWL.Size = new System.Drawing.Size(103, 70);

        this.toolStripMenuItemWLEdit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemWLEdit.Image")));
        this.toolStripMenuItemWLEdit.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.toolStripMenuItemWLEdit.Name = "toolStripMenuItemWLEdit";
        this.toolStripMenuItemWLEdit.Size = new System.Drawing.Size(102, 22);
        this.toolStripMenuItemWLEdit.Text = "Edit";
        this.toolStripMenuItemWLEdit.Click += new System.EventHandler(this.toolStripMenuItemWLEdit_Click);

        this.toolStripMenuItemWLCopyToClipboard.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemWLCopyToClipboard.Image")));
        this.toolStripMenuItemWLCopyToClipboard.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.toolStripMenuItemWLCopyToClipboard.ImageTransparentColor = System.Drawing.Color.Red;
        this.toolStripMenuItemWLCopyToClipboard.Name = "toolStripMenuItemWLCopyToClipboard";
        this.toolStripMenuItemWLCopyToClipboard.Size = new System.Drawing.Size(102, 22);
        this.toolStripMenuItemWLCopyToClipboard.Text = "Copy";
        this.toolStripMenuItemWLCopyToClipboard.Click += new System.EventHandler(this.toolStripMenuItemWLCopyToClipboard_Click);

        this.toolStripMenuItemWLPasteFromClipboard.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemWLPasteFromClipboard.Image")));
        this.toolStripMenuItemWLPasteFromClipboard.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.toolStripMenuItemWLPasteFromClipboard.ImageTransparentColor = System.Drawing.Color.Red;
        this.toolStripMenuItemWLPasteFromClipboard.Name = "toolStripMenuItemWLPasteFromClipboard";
        this.toolStripMenuItemWLPasteFromClipboard.Size = new System.Drawing.Size(102, 22);
        this.toolStripMenuItemWLPasteFromClipboard.Text = "Paste";
        this.toolStripMenuItemWLPasteFromClipboard.Click += new System.EventHandler(this.toolStripMenuItemWLPasteFromClipboard_Click);

        this.toolStripWL.Dock = System.Windows.Forms.DockStyle.Left;
        this.toolStripWL.Font = new System.Drawing.Font("Tahoma", 8.25F);
        this.toolStripWL.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
        this.toolStripWL.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripWLCreateStandard,
            this.toolStripWLCreateNew,
            this.toolStripWLEdit,
            this.toolStripWLDelete,
            this.toolStripWLResetSorting});
        this.toolStripWL.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Table;
        this.toolStripWL.Location = new System.Drawing.Point(0, 0);
        this.toolStripWL.Name = "toolStripWL";
        this.toolStripWL.Size = new System.Drawing.Size(91, 186);
        this.toolStripWL.TabIndex = 31;
        this.toolStripWL.Text = "toolStrip1";

        this.toolStripWLCreateStandard.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        this.toolStripWLCreateStandard.Image = ((System.Drawing.Image)(resources.GetObject("toolStripWLCreateStandard.Image")));
        this.toolStripWLCreateStandard.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.toolStripWLCreateStandard.Name = "toolStripWLCreateStandard";
        this.toolStripWLCreateStandard.Size = new System.Drawing.Size(90, 17);
        this.toolStripWLCreateStandard.Text = "Create standard";
        this.toolStripWLCreateStandard.ToolTipText = "Create standard wheel loads";
        this.toolStripWLCreateStandard.Click += new System.EventHandler(this.toolStripWLCreateStandard_Click);

        this.toolStripWLCreateNew.AutoSize = false;
        this.toolStripWLCreateNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        this.toolStripWLCreateNew.Image = ((System.Drawing.Image)(resources.GetObject("toolStripWLCreateNew.Image")));
        this.toolStripWLCreateNew.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.toolStripWLCreateNew.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.toolStripWLCreateNew.Name = "toolStripWLCreateNew";
        this.toolStripWLCreateNew.Size = new System.Drawing.Size(90, 18);
        this.toolStripWLCreateNew.Text = "Create new";
        this.toolStripWLCreateNew.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.toolStripWLCreateNew.ToolTipText = "Create new wheel load";
        this.toolStripWLCreateNew.Click += new System.EventHandler(this.toolStripWLCreateNew_Click);

        this.toolStripWLEdit.AutoSize = false;
        this.toolStripWLEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        this.toolStripWLEdit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripWLEdit.Image")));
        this.toolStripWLEdit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.toolStripWLEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.toolStripWLEdit.Name = "toolStripWLEdit";
        this.toolStripWLEdit.Size = new System.Drawing.Size(90, 18);
        this.toolStripWLEdit.Text = "Edit";
        this.toolStripWLEdit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.toolStripWLEdit.ToolTipText = "Edit selected wheel loads or wheel load attributes";
        this.toolStripWLEdit.Click += new System.EventHandler(this.toolStripWLEdit_Click);

        this.toolStripWLDelete.AutoSize = false;
        this.toolStripWLDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        this.toolStripWLDelete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripWLDelete.Image")));
        this.toolStripWLDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.toolStripWLDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.toolStripWLDelete.Name = "toolStripWLDelete";
        this.toolStripWLDelete.Size = new System.Drawing.Size(90, 18);
        this.toolStripWLDelete.Text = "Delete";
        this.toolStripWLDelete.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.toolStripWLDelete.ToolTipText = "Delete selected wheel loads";
        this.toolStripWLDelete.Click += new System.EventHandler(this.toolStripWLDelete_Click);

        this.toolStripWLResetSorting.AutoSize = false;
        this.toolStripWLResetSorting.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        this.toolStripWLResetSorting.Image = ((System.Drawing.Image)(resources.GetObject("toolStripWLResetSorting.Image")));
        this.toolStripWLResetSorting.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.toolStripWLResetSorting.Name = "toolStripWLResetSorting";
        this.toolStripWLResetSorting.Size = new System.Drawing.Size(90, 18);
        this.toolStripWLResetSorting.Text = "Reset sorting";
        this.toolStripWLResetSorting.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.toolStripWLResetSorting.Click += new System.EventHandler(this.toolStripWLResetSorting_Click);

        this.panelDeckLoads.Controls.Add(this.dataGridViewDeckLoads);
        this.panelDeckLoads.Controls.Add(this.toolStripDL);
        this.panelDeckLoads.Location = new System.Drawing.Point(818, 29);
        this.panelDeckLoads.Name = "panelDeckLoads";
        this.panelDeckLoads.Size = new System.Drawing.Size(365, 186);
        this.panelDeckLoads.TabIndex = 34;

        this.dataGridViewDeckLoads.AllowDrop = true;
        this.dataGridViewDeckLoads.AllowUserToAddRows = false;
        this.dataGridViewDeckLoads.AllowUserToDeleteRows = false;
        this.dataGridViewDeckLoads.BackgroundColor = SystemColors.Window;
        this.dataGridViewDeckLoads.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;

        dataGridViewCellStyle16.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle16.BackColor = System.Drawing.SystemColors.Control;
        dataGridViewCellStyle16.Font = new System.Drawing.Font("Verdana", 8.25F);
        dataGridViewCellStyle16.ForeColor = System.Drawing.SystemColors.WindowText;
        dataGridViewCellStyle16.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle16.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle16.WrapMode = System.Windows.Forms.DataGridViewTriState.True;

        this.dataGridViewDeckLoads.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle16;
        this.dataGridViewDeckLoads.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
        if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
        {
            this.dataGridViewDeckLoads.ColumnHeadersHeight = 65;
        }
        this.dataGridViewDeckLoads.DefaultCellStyle.Format = "0.####";
        this.dataGridViewDeckLoads.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colLoadTypeForLoadArea,
            this.colDLDeckHeight,
            this.colDLDeckHeightTolerance,
            this.colLoadTypeForDeckLoad,
            this.colDLUDL,
            this.colBlockLoadAreaForDeckLoad,
            this.colUserSpecifiedLoadArea,
            this.colDLXAft,
            this.colDLXFwd,
            this.colDLYSb,
            this.colDLYPo,
            colDLUseEnvelopeAcc});
        this.dataGridViewDeckLoads.ContextMenuStrip = this.contextMenuStripDL;
        this.dataGridViewDeckLoads.Dock = System.Windows.Forms.DockStyle.Fill;
        this.dataGridViewDeckLoads.Location = new System.Drawing.Point(91, 0);
        this.dataGridViewDeckLoads.Name = "dataGridViewDeckLoads";
        this.dataGridViewDeckLoads.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
        this.dataGridViewDeckLoads.RowHeadersWidth = 25;
        this.dataGridViewDeckLoads.RowTemplate.Height = 19;
        this.dataGridViewDeckLoads.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
        this.dataGridViewDeckLoads.ShowCellToolTips = false;
        this.dataGridViewDeckLoads.Size = new System.Drawing.Size(274, 186);
        this.dataGridViewDeckLoads.TabIndex = 9;
        this.dataGridViewDeckLoads.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewDeckLoads_CellContentClick);
        this.dataGridViewDeckLoads.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewDeckLoads_CellDoubleClick);
        this.dataGridViewDeckLoads.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewDeckLoads_CellEnter);
        this.dataGridViewDeckLoads.CellLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewDeckLoads_CellLeave);
        this.dataGridViewDeckLoads.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewDeckLoads_CellMouseDown);
        this.dataGridViewDeckLoads.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewDeckLoads_CellMouseEnter);
        this.dataGridViewDeckLoads.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewDeckLoads_CellMouseLeave);
        this.dataGridViewDeckLoads.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGridViewDeckLoads_CellBeginEdit);
        this.dataGridViewDeckLoads.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewDeckLoads_CellValueChanged);
        this.dataGridViewDeckLoads.CurrentCellChanged += new System.EventHandler(this.dataGridViewDeckLoads_CurrentCellChanged);
        this.dataGridViewDeckLoads.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewDeckLoads_DataError);
        this.dataGridViewDeckLoads.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridViewDeckLoads_EditingControlShowing);
        this.dataGridViewDeckLoads.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dataGridViewDeckLoads_RowsAdded);
        this.dataGridViewDeckLoads.Leave += new EventHandler(DataGridViewDeckLoads_Leave);
        this.dataGridViewDeckLoads.SelectionChanged += new System.EventHandler(this.dataGridViewDeckLoads_SelectionChanged);
        this.dataGridViewDeckLoads.KeyDown += new KeyEventHandler(this.dataGridViewDeckLoads_KeyDown);

        this.colDLDeckHeight.DataPropertyName = "mZPos";
        dataGridViewCellStyle17.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        this.colDLDeckHeight.DefaultCellStyle = dataGridViewCellStyle17;
        this.colDLDeckHeight.HeaderText = "Deck height\\nfrom BL\\n(mm)";
        this.colDLDeckHeight.Name = "colDLDeckHeight";
        this.colDLDeckHeight.ToolTipText = "Position of deck measured from BL";

        this.colDLDeckHeightTolerance.DataPropertyName = "mZTolerance";
        dataGridViewCellStyle17.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        this.colDLDeckHeightTolerance.DefaultCellStyle = dataGridViewCellStyle17;
        this.colDLDeckHeightTolerance.HeaderText = "Tolerance of\\ndeck height\\n(mm)";
        this.colDLDeckHeightTolerance.Name = "colDLDeckHeightTolerance";
        this.colDLDeckHeightTolerance.ToolTipText = "Optional tolerance in case of several decks are close to each other.";

        this.colLoadTypeForLoadArea.DataPropertyName = "mLoadType";
        this.colLoadTypeForLoadArea.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.colLoadTypeForLoadArea.HeaderText = "Deck type / position";
        this.colLoadTypeForLoadArea.Name = "colLoadTypeForLoadArea";
        this.colLoadTypeForLoadArea.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
        this.colLoadTypeForLoadArea.ToolTipText = "load type" + "\\n" + "Weather deck loads are transferred to wet surface set for deck defined in GeniE" + "\\n" + "Loads on double bottom and other internal decks, requires definition of a polygon around load area.";
        this.colLoadTypeForLoadArea.Width = 100;
        this.colLoadTypeForLoadArea.Visible = false;

        this.colLoadTypeForDeckLoad.DataPropertyName = "mLoadType";
        this.colLoadTypeForDeckLoad.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.colLoadTypeForDeckLoad.HeaderText = "Load Type";
        this.colLoadTypeForDeckLoad.Name = "colLoadTypeForDeckLoad";
        this.colLoadTypeForDeckLoad.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
        this.colLoadTypeForDeckLoad.ToolTipText = "load type" + "\\n" + "Uniform Distributed Load or block loading" + "\\n" + "The difference is that block loading has transverse traction load according to the rules.";
        this.colLoadTypeForDeckLoad.Width = 80;
        this.colLoadTypeForDeckLoad.Visible = false;

        this.colDLUDL.DataPropertyName = "mLoadIntensity";
        this.colDLUDL.HeaderText = "UDL" + "\\n" + "(t/m2)";
        this.colDLUDL.Name = "colDLUDL";
        this.colDLUDL.ToolTipText = "Distributed deck load";
        this.colDLUDL.Width = 60;

        this.colBlockLoadAreaForDeckLoad.DataPropertyName = "mLoadAreaDescription";
        this.colBlockLoadAreaForDeckLoad.HeaderText = "Load area";
        this.colBlockLoadAreaForDeckLoad.Name = "colBlockLoadAreaForDeckLoad";
        this.colBlockLoadAreaForDeckLoad.ToolTipText = "Load area for block loading" + "\\n" + "Click the link label in the cell to edit load area";
        this.colBlockLoadAreaForDeckLoad.Width = 80;
        this.colBlockLoadAreaForDeckLoad.Visible = false;

        this.colUserSpecifiedLoadArea.DataPropertyName = "mUserSpecifiedLoadArea";
        this.colUserSpecifiedLoadArea.HeaderText = "Specify\\nload\\narea";
        this.colUserSpecifiedLoadArea.Name = "colUserSpecifiedLoadArea";
        this.colUserSpecifiedLoadArea.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
        this.colUserSpecifiedLoadArea.ToolTipText = "Specify load area in the horizontal plane";
        this.colUserSpecifiedLoadArea.Width = 80;

        this.colDLXAft.DataPropertyName = "mXMin";
        this.colDLXAft.DSFormat = FrameNoDataSetFormat.dsFrameNo;
        this.colDLXAft.FrameTable = null;
        this.colDLXAft.HeaderText = "Load area" + "\\n" + "X aft" + "\\n" + "(#)";
        this.colDLXAft.Name = "colDLXAft";
        this.colDLXAft.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
        this.colDLXAft.ToolTipText = "Aft extent of load area";

        this.colDLXFwd.DataPropertyName = "mXMax";
        this.colDLXFwd.DSFormat = FrameNoDataSetFormat.dsFrameNo;
        this.colDLXFwd.FrameTable = null;
        this.colDLXFwd.HeaderText = "Load area" + "\\n" + "X forward" + "\\n" + "(#)";
        this.colDLXFwd.Name = "colDLXFwd";
        this.colDLXFwd.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
        this.colDLXFwd.ToolTipText = "Forward extent of load area";

        this.colDLYSb.DataPropertyName = "mYMin";
        this.colDLYSb.HeaderText = "Load area" + "\\n" + "Y starboard" + "\\n" + "(mm)";
        this.colDLYSb.Name = "colDLYSb";
        this.colDLYSb.Resizable = DataGridViewTriState.True;
        this.colDLYSb.ToolTipText = "Starboard side extent of load area";

        this.colDLYPo.DataPropertyName = "mYMax";
        this.colDLYPo.HeaderText = "Load area" + "\\n" + "Y port" + "\\n" + "(mm)";
        this.colDLYPo.Name = "colDLYPo";
        this.colDLYPo.ToolTipText = "Port side extent of load area";

        this.colDLUseEnvelopeAcc.DataPropertyName = "mUseEnvelopeAcc";
        this.colDLUseEnvelopeAcc.HeaderText = "Use" + "\\n" + "envelope" + "\\n" + "acceleration";
        this.colDLUseEnvelopeAcc.Name = "colDLUseEnvelopeAcc";
        this.colDLUseEnvelopeAcc.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
        this.colDLUseEnvelopeAcc.ToolTipText = "Use envelope acceleration in calculation of deck load";
        this.colDLUseEnvelopeAcc.Visible = false;

        this.contextMenuStripDL.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemDLEdit,
            this.toolStripMenuItemDLCopyToClipboard,
            this.toolStripMenuItemDLPasteFromClipboard});
        this.contextMenuStripDL.Name = "contextMenuStripLC";
        this.contextMenuStripDL.Size = new System.Drawing.Size(103, 70);

        this.toolStripMenuItemDLEdit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemDLEdit.Image")));
        this.toolStripMenuItemDLEdit.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.toolStripMenuItemDLEdit.Name = "toolStripMenuItemDLEdit";
        this.toolStripMenuItemDLEdit.Size = new System.Drawing.Size(102, 22);
        this.toolStripMenuItemDLEdit.Text = "Edit";
        this.toolStripMenuItemDLEdit.Click += new System.EventHandler(this.toolStripMenuItemDLEdit_Click);

        this.toolStripMenuItemDLCopyToClipboard.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemDLCopyToClipboard.Image")));
        this.toolStripMenuItemDLCopyToClipboard.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.toolStripMenuItemDLCopyToClipboard.ImageTransparentColor = System.Drawing.Color.Red;
        this.toolStripMenuItemDLCopyToClipboard.Name = "toolStripMenuItemDLCopyToClipboard";
        this.toolStripMenuItemDLCopyToClipboard.Size = new System.Drawing.Size(102, 22);
        this.toolStripMenuItemDLCopyToClipboard.Text = "Copy";
        this.toolStripMenuItemDLCopyToClipboard.Click += new System.EventHandler(this.toolStripMenuItemDLCopyToClipboard_Click);

        this.toolStripMenuItemDLPasteFromClipboard.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemDLPasteFromClipboard.Image")));
        this.toolStripMenuItemDLPasteFromClipboard.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.toolStripMenuItemDLPasteFromClipboard.ImageTransparentColor = System.Drawing.Color.Red;
        this.toolStripMenuItemDLPasteFromClipboard.Name = "toolStripMenuItemDLPasteFromClipboard";
        this.toolStripMenuItemDLPasteFromClipboard.Size = new System.Drawing.Size(102, 22);
        this.toolStripMenuItemDLPasteFromClipboard.Text = "Paste";
        this.toolStripMenuItemDLPasteFromClipboard.Click += new System.EventHandler(this.toolStripMenuItemDLPasteFromClipboard_Click);

        this.toolStripDL.Dock = System.Windows.Forms.DockStyle.Left;
        this.toolStripDL.Font = new System.Drawing.Font("Tahoma", 8.25F);
        this.toolStripDL.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
        this.toolStripDL.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDLCreateStandard,
            this.toolStripDLCreateNew,
            this.toolStripDLEdit,
            this.toolStripDLDelete,
            this.toolStripDLResetSorting});
        this.toolStripDL.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Table;
        this.toolStripDL.Location = new System.Drawing.Point(0, 0);
        this.toolStripDL.Name = "toolStripDL";
        this.toolStripDL.Size = new System.Drawing.Size(91, 186);
        this.toolStripDL.TabIndex = 31;
        this.toolStripDL.Text = "toolStrip1";

        this.toolStripDLCreateStandard.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        this.toolStripDLCreateStandard.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDLCreateStandard.Image")));
        this.toolStripDLCreateStandard.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.toolStripDLCreateStandard.Name = "toolStripDLCreateStandard";
        this.toolStripDLCreateStandard.Size = new System.Drawing.Size(90, 17);
        this.toolStripDLCreateStandard.Text = "Create standard";
        this.toolStripDLCreateStandard.ToolTipText = "Create standard deck loads";
        this.toolStripDLCreateStandard.Click += new System.EventHandler(this.toolStripDLCreateStandard_Click);

        this.toolStripDLCreateNew.AutoSize = false;
        this.toolStripDLCreateNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        this.toolStripDLCreateNew.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDLCreateNew.Image")));
        this.toolStripDLCreateNew.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.toolStripDLCreateNew.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.toolStripDLCreateNew.Name = "toolStripDLCreateNew";
        this.toolStripDLCreateNew.Size = new System.Drawing.Size(90, 18);
        this.toolStripDLCreateNew.Text = "Create new";
        this.toolStripDLCreateNew.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.toolStripDLCreateNew.ToolTipText = "Create new deck load";
        this.toolStripDLCreateNew.Click += new System.EventHandler(this.toolStripDLCreateNew_Click);

        this.toolStripDLEdit.AutoSize = false;
        this.toolStripDLEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        this.toolStripDLEdit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDLEdit.Image")));
        this.toolStripDLEdit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.toolStripDLEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.toolStripDLEdit.Name = "toolStripDLEdit";
        this.toolStripDLEdit.Size = new System.Drawing.Size(90, 18);
        this.toolStripDLEdit.Text = "Edit";
        this.toolStripDLEdit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.toolStripDLEdit.ToolTipText = "Edit selected deck loads or deck load attributes";
        this.toolStripDLEdit.Click += new System.EventHandler(this.toolStripDLEdit_Click);

        this.toolStripDLDelete.AutoSize = false;
        this.toolStripDLDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        this.toolStripDLDelete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDLDelete.Image")));
        this.toolStripDLDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.toolStripDLDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.toolStripDLDelete.Name = "toolStripDLDelete";
        this.toolStripDLDelete.Size = new System.Drawing.Size(90, 18);
        this.toolStripDLDelete.Text = "Delete";
        this.toolStripDLDelete.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.toolStripDLDelete.ToolTipText = "Delete selected deck loads";
        this.toolStripDLDelete.Click += new System.EventHandler(this.toolStripDLDelete_Click);

        this.toolStripDLResetSorting.AutoSize = false;
        this.toolStripDLResetSorting.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        this.toolStripDLResetSorting.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDLResetSorting.Image")));
        this.toolStripDLResetSorting.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.toolStripDLResetSorting.Name = "toolStripDLResetSorting";
        this.toolStripDLResetSorting.Size = new System.Drawing.Size(90, 18);
        this.toolStripDLResetSorting.Text = "Reset sorting";
        this.toolStripDLResetSorting.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.toolStripDLResetSorting.Click += new System.EventHandler(this.toolStripDLResetSorting_Click);

        this.panelHatchCoverLoads.Controls.Add(this.dataGridViewHatchCoverLoads);
        this.panelHatchCoverLoads.Controls.Add(this.toolStripHL);
        this.panelHatchCoverLoads.Location = new System.Drawing.Point(409, 45);
        this.panelHatchCoverLoads.Name = "panelHatchCoverLoads";
        this.panelHatchCoverLoads.Size = new System.Drawing.Size(376, 186);
        this.panelHatchCoverLoads.TabIndex = 33;
        this.panelHatchCoverLoads.Visible = false;
        
        this.dataGridViewHatchCoverLoads.AllowDrop = true;
        this.dataGridViewHatchCoverLoads.AllowUserToAddRows = false;
        this.dataGridViewHatchCoverLoads.AllowUserToDeleteRows = false;
        this.dataGridViewHatchCoverLoads.BackgroundColor = SystemColors.Window;
        this.dataGridViewHatchCoverLoads.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
        dataGridViewCellStyle19.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle19.BackColor = System.Drawing.SystemColors.Control;
        dataGridViewCellStyle19.Font = new System.Drawing.Font("Verdana", 8.25F);
        dataGridViewCellStyle19.ForeColor = System.Drawing.SystemColors.WindowText;
        dataGridViewCellStyle19.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle19.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle19.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        this.dataGridViewHatchCoverLoads.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle19;
        this.dataGridViewHatchCoverLoads.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
        if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
        {
            this.dataGridViewHatchCoverLoads.ColumnHeadersHeight = 57;
        }
        this.dataGridViewHatchCoverLoads.DefaultCellStyle.Format = "0.####";
        this.dataGridViewHatchCoverLoads.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colHatchCoverArrangement,
            this.colLoadTypeOnHatchCovers,
            this.colContainersOnHatchCovers,
            this.colBlockLoadsOnHatchCovers,
            this.colUdlForBlockLoadOnHatchCovers,
            this.colCogForBlockLoadOnHatchCovers,
            this.colUseEnvelopeAccelerationOnHatchCovers});
        this.dataGridViewHatchCoverLoads.ContextMenuStrip = this.contextMenuStripHL;
        this.dataGridViewHatchCoverLoads.Dock = System.Windows.Forms.DockStyle.Fill;
        this.dataGridViewHatchCoverLoads.Location = new System.Drawing.Point(91, 0);
        this.dataGridViewHatchCoverLoads.Name = "dataGridViewHatchCoverLoads";
        this.dataGridViewHatchCoverLoads.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
        this.dataGridViewHatchCoverLoads.RowHeadersWidth = 25;
        this.dataGridViewHatchCoverLoads.RowTemplate.Height = 19;
        this.dataGridViewHatchCoverLoads.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
        this.dataGridViewHatchCoverLoads.ShowCellToolTips = false;
        this.dataGridViewHatchCoverLoads.Size = new System.Drawing.Size(285, 186);
        this.dataGridViewHatchCoverLoads.TabIndex = 33;
        this.dataGridViewHatchCoverLoads.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewHatchCoverLoads_CellContentClick);
        this.dataGridViewHatchCoverLoads.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewHatchCoverLoads_CellDoubleClick);
        this.dataGridViewHatchCoverLoads.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewHatchCoverLoads_CellEnter);
        this.dataGridViewHatchCoverLoads.CellLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewHatchCoverLoads_CellLeave);
        this.dataGridViewHatchCoverLoads.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewHatchCoverLoads_CellMouseDown);
        this.dataGridViewHatchCoverLoads.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewHatchCoverLoads_CellMouseEnter);
        this.dataGridViewHatchCoverLoads.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewHatchCoverLoads_CellMouseLeave);
        this.dataGridViewHatchCoverLoads.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGridViewHatchCoverLoads_CellBeginEdit);
        this.dataGridViewHatchCoverLoads.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewHatchCoverLoads_CellValueChanged);
        this.dataGridViewHatchCoverLoads.CurrentCellChanged += new System.EventHandler(this.dataGridViewHatchCoverLoads_CurrentCellChanged);
        this.dataGridViewHatchCoverLoads.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewHatchCoverLoads_DataError);
        this.dataGridViewHatchCoverLoads.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridViewHatchCoverLoads_EditingControlShowing);
        this.dataGridViewHatchCoverLoads.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dataGridViewHatchCoverLoads_RowsAdded);
        this.dataGridViewHatchCoverLoads.SelectionChanged += new System.EventHandler(this.dataGridViewHatchCoverLoads_SelectionChanged);
        this.dataGridViewHatchCoverLoads.DragDrop += new DragEventHandler(this.dataGridViewHatchCoverLoads_DragDrop);
        this.dataGridViewHatchCoverLoads.DragEnter += new DragEventHandler(this.dataGridViewHatchCoverLoads_DragEnter);
        this.dataGridViewHatchCoverLoads.KeyDown += new KeyEventHandler(this.dataGridViewHatchCoverLoads_KeyDown);

        this.colHatchCoverArrangement.DataPropertyName = "mHatchCoverDescription";
        dataGridViewCellStyle20.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle20.BackColor = System.Drawing.SystemColors.Control;
        this.colHatchCoverArrangement.DefaultCellStyle = dataGridViewCellStyle20;
        this.colHatchCoverArrangement.HeaderText = "\\nHatch cover\\narrangement\\n";
        this.colHatchCoverArrangement.Name = "colHatchCoverArrangement";
        this.colHatchCoverArrangement.ReadOnly = true;
        this.colHatchCoverArrangement.ToolTipText = "Hatch cover arrangement";
        this.colHatchCoverArrangement.Width = 120;

        this.colLoadTypeOnHatchCovers.DataPropertyName = "mLoadType";
        this.colLoadTypeOnHatchCovers.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.colLoadTypeOnHatchCovers.HeaderText = "Load Type";
        this.colLoadTypeOnHatchCovers.Name = "colLoadTypeOnHatchCovers";
        this.colLoadTypeOnHatchCovers.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
        this.colLoadTypeOnHatchCovers.ToolTipText = "load type on hatch covers" + "\\n" + "container or UDL (Uniform Distributed Load)";
        this.colLoadTypeOnHatchCovers.Width = 80;

        this.colContainersOnHatchCovers.DataPropertyName = "mContainersDescription";
        this.colContainersOnHatchCovers.HeaderText = "Containers";
        this.colContainersOnHatchCovers.Name = "colContainersOnHatchCovers";
        this.colContainersOnHatchCovers.ToolTipText = "Container on hatch covers" + "\\n" + "Click the link label in the cell to edit containers";
        this.colContainersOnHatchCovers.Width = 80;

        this.colBlockLoadsOnHatchCovers.DataPropertyName = "mLoadAreaDescription";
        this.colBlockLoadsOnHatchCovers.HeaderText = "Load area";
        this.colBlockLoadsOnHatchCovers.Name = "colBlockLoadsOnHatchCovers";
        this.colBlockLoadsOnHatchCovers.ToolTipText = "Load area for block loading" + "\\n" + "Click the link label in the cell to edit load area";
        this.colBlockLoadsOnHatchCovers.Width = 80;

        this.colUdlForBlockLoadOnHatchCovers.DataPropertyName = "mLoadIntensity";
        this.colUdlForBlockLoadOnHatchCovers.HeaderText = "UDL" + "\\n" + "(t/m2)";
        this.colUdlForBlockLoadOnHatchCovers.Name = "colUdlForBlockLoadOnHatchCovers";
        this.colUdlForBlockLoadOnHatchCovers.ToolTipText = "UDL, load intensity for block load in [t/m2]";
        this.colUdlForBlockLoadOnHatchCovers.Width = 80;

        this.colCogForBlockLoadOnHatchCovers.DataPropertyName = "mCogZ";
        this.colCogForBlockLoadOnHatchCovers.HeaderText = "Vertical COG from baseline" + "\\n" + "(mm)";
        this.colCogForBlockLoadOnHatchCovers.Name = "colCogForBlockLoadOnHatchCovers";
        this.colCogForBlockLoadOnHatchCovers.ToolTipText = "Vertical Z-distance from baseline (Z=0) to COG of block load in [mm]";
        this.colCogForBlockLoadOnHatchCovers.Width = 100;

        this.colUseEnvelopeAccelerationOnHatchCovers.DataPropertyName = "mUseEnvelopeAcc";
        this.colUseEnvelopeAccelerationOnHatchCovers.HeaderText = "Use envelope acceleration";
        this.colUseEnvelopeAccelerationOnHatchCovers.Name = "colUseEnvelopeAccelerationOnHatchCovers";
        this.colUseEnvelopeAccelerationOnHatchCovers.ToolTipText = "Select if envelope acceleration is to be used for the block loding.";
        this.colUseEnvelopeAccelerationOnHatchCovers.Width = 90;

        this.contextMenuStripHL.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemHLEdit,
            this.toolStripMenuItemHLCopyToClipboard,
            this.toolStripMenuItemHLPasteFromClipboard});
        this.contextMenuStripHL.Name = "contextMenuStripHL";
        this.contextMenuStripHL.Size = new System.Drawing.Size(103, 70);

        this.toolStripMenuItemHLEdit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemHLEdit.Image")));
        this.toolStripMenuItemHLEdit.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.toolStripMenuItemHLEdit.Name = "toolStripMenuItemHLEdit";
        this.toolStripMenuItemHLEdit.Size = new System.Drawing.Size(102, 22);
        this.toolStripMenuItemHLEdit.Text = "Edit";
        this.toolStripMenuItemHLEdit.Click += new System.EventHandler(this.toolStripMenuItemHLEdit_Click);

        this.toolStripMenuItemHLCopyToClipboard.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemHLCopyToClipboard.Image")));
        this.toolStripMenuItemHLCopyToClipboard.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.toolStripMenuItemHLCopyToClipboard.ImageTransparentColor = System.Drawing.Color.Red;
        this.toolStripMenuItemHLCopyToClipboard.Name = "toolStripMenuItemHLCopyToClipboard";
        this.toolStripMenuItemHLCopyToClipboard.Size = new System.Drawing.Size(102, 22);
        this.toolStripMenuItemHLCopyToClipboard.Text = "Copy";
        this.toolStripMenuItemHLCopyToClipboard.Click += new System.EventHandler(this.toolStripMenuItemHLCopyToClipboard_Click);

        this.toolStripMenuItemHLPasteFromClipboard.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemHLPasteFromClipboard.Image")));
        this.toolStripMenuItemHLPasteFromClipboard.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.toolStripMenuItemHLPasteFromClipboard.ImageTransparentColor = System.Drawing.Color.Red;
        this.toolStripMenuItemHLPasteFromClipboard.Name = "toolStripMenuItemHLPasteFromClipboard";
        this.toolStripMenuItemHLPasteFromClipboard.Size = new System.Drawing.Size(102, 22);
        this.toolStripMenuItemHLPasteFromClipboard.Text = "Paste";
        this.toolStripMenuItemHLPasteFromClipboard.Click += new System.EventHandler(this.toolStripMenuItemHLPasteFromClipboard_Click);

        this.toolStripHL.Dock = System.Windows.Forms.DockStyle.Left;
        this.toolStripHL.Font = new System.Drawing.Font("Tahoma", 8.25F);
        this.toolStripHL.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
        this.toolStripHL.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripHLCreateNew,
            this.toolStripHLEdit,
            this.toolStripHLDelete,
            this.toolStripHLResetSorting});
        this.toolStripHL.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Table;
        this.toolStripHL.Location = new System.Drawing.Point(0, 0);
        this.toolStripHL.Name = "toolStripHL";
        this.toolStripHL.Size = new System.Drawing.Size(91, 186);
        this.toolStripHL.TabIndex = 32;
        this.toolStripHL.Text = "toolStrip1";

        this.toolStripHLCreateNew.AutoSize = false;
        this.toolStripHLCreateNew.AutoToolTip = false;
        this.toolStripHLCreateNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        this.toolStripHLCreateNew.Image = ((System.Drawing.Image)(resources.GetObject("toolStripHLCreateNew.Image")));
        this.toolStripHLCreateNew.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.toolStripHLCreateNew.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.toolStripHLCreateNew.Name = "toolStripHLCreateNew";
        this.toolStripHLCreateNew.Size = new System.Drawing.Size(90, 18);
        this.toolStripHLCreateNew.Text = "Create new";
        this.toolStripHLCreateNew.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.toolStripHLCreateNew.ToolTipText = resources.GetString("toolStripHLCreateNew.ToolTipText");
        this.toolStripHLCreateNew.Click += new System.EventHandler(this.toolStripHLCreateNew_Click);

        this.toolStripHLEdit.AutoSize = false;
        this.toolStripHLEdit.AutoToolTip = false;
        this.toolStripHLEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        this.toolStripHLEdit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripHLEdit.Image")));
        this.toolStripHLEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.toolStripHLEdit.Name = "toolStripHLEdit";
        this.toolStripHLEdit.Size = new System.Drawing.Size(90, 18);
        this.toolStripHLEdit.Text = "Edit";
        this.toolStripHLEdit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.toolStripHLEdit.ToolTipText = "Edit selected hatch cover loads";
        this.toolStripHLEdit.Click += new System.EventHandler(this.toolStripHLEdit_Click);

        this.toolStripHLDelete.AutoSize = false;
        this.toolStripHLDelete.AutoToolTip = false;
        this.toolStripHLDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        this.toolStripHLDelete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripHLDelete.Image")));
        this.toolStripHLDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.toolStripHLDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.toolStripHLDelete.Name = "toolStripHLDelete";
        this.toolStripHLDelete.Size = new System.Drawing.Size(90, 18);
        this.toolStripHLDelete.Text = "Delete";
        this.toolStripHLDelete.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.toolStripHLDelete.ToolTipText = "Delete selected hatch cover loads";
        this.toolStripHLDelete.Click += new System.EventHandler(this.toolStripHLDelete_Click);

        this.toolStripHLResetSorting.AutoToolTip = false;
        this.toolStripHLResetSorting.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        this.toolStripHLResetSorting.Image = ((System.Drawing.Image)(resources.GetObject("toolStripHLResetSorting.Image")));
        this.toolStripHLResetSorting.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.toolStripHLResetSorting.Name = "toolStripHLResetSorting";
        this.toolStripHLResetSorting.Size = new System.Drawing.Size(75, 17);
        this.toolStripHLResetSorting.Text = "Reset sorting";
        this.toolStripHLResetSorting.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.toolStripHLResetSorting.ToolTipText = "Reset sorting";
        this.toolStripHLResetSorting.Click += new System.EventHandler(this.toolStripHLResetSorting_Click);

        this.panelContOnDeckLoads.Controls.Add(this.dataGridViewContOnDeckLoads);
        this.panelContOnDeckLoads.Controls.Add(this.toolStripCD);
        this.panelContOnDeckLoads.Location = new System.Drawing.Point(409, 45);
        this.panelContOnDeckLoads.Name = "panelContOnDeckLoads";
        this.panelContOnDeckLoads.Size = new System.Drawing.Size(376, 186);
        this.panelContOnDeckLoads.TabIndex = 33;
        this.panelContOnDeckLoads.Visible = false;

        this.dataGridViewContOnDeckLoads.AllowDrop = true;
        this.dataGridViewContOnDeckLoads.AllowUserToAddRows = false;
        this.dataGridViewContOnDeckLoads.AllowUserToDeleteRows = false;
        this.dataGridViewContOnDeckLoads.BackgroundColor = SystemColors.Window;
        this.dataGridViewContOnDeckLoads.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
        dataGridViewCellStyle19.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle19.BackColor = System.Drawing.SystemColors.Control;
        dataGridViewCellStyle19.Font = new System.Drawing.Font("Verdana", 8.25F);
        dataGridViewCellStyle19.ForeColor = System.Drawing.SystemColors.WindowText;
        dataGridViewCellStyle19.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle19.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle19.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        this.dataGridViewContOnDeckLoads.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle19;
        this.dataGridViewContOnDeckLoads.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
        if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
        {
            this.dataGridViewContOnDeckLoads.ColumnHeadersHeight = 57;
        }
        this.dataGridViewContOnDeckLoads.DefaultCellStyle.Format = "0.####";
        this.dataGridViewContOnDeckLoads.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colContOnDeckArrangement,
            this.colContainersOnDeck});
        this.dataGridViewContOnDeckLoads.ContextMenuStrip = this.contextMenuStripCD;
        this.dataGridViewContOnDeckLoads.Dock = System.Windows.Forms.DockStyle.Fill;
        this.dataGridViewContOnDeckLoads.Location = new System.Drawing.Point(91, 0);
        this.dataGridViewContOnDeckLoads.Name = "dataGridViewContOnDeckLoads";
        this.dataGridViewContOnDeckLoads.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
        this.dataGridViewContOnDeckLoads.RowHeadersWidth = 25;
        this.dataGridViewContOnDeckLoads.RowTemplate.Height = 19;
        this.dataGridViewContOnDeckLoads.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
        this.dataGridViewContOnDeckLoads.ShowCellToolTips = false;
        this.dataGridViewContOnDeckLoads.Size = new System.Drawing.Size(285, 186);
        this.dataGridViewContOnDeckLoads.TabIndex = 33;
        this.dataGridViewContOnDeckLoads.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewContOnDeckLoads_CellContentClick);
        this.dataGridViewContOnDeckLoads.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewContOnDeckLoads_CellDoubleClick);
        this.dataGridViewContOnDeckLoads.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewContOnDeckLoads_CellEnter);
        this.dataGridViewContOnDeckLoads.CellLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewContOnDeckLoads_CellLeave);
        this.dataGridViewContOnDeckLoads.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewContOnDeckLoads_CellMouseDown);
        this.dataGridViewContOnDeckLoads.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewContOnDeckLoads_CellMouseEnter);
        this.dataGridViewContOnDeckLoads.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewContOnDeckLoads_CellMouseLeave);
        this.dataGridViewContOnDeckLoads.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGridViewContOnDeckLoads_CellBeginEdit);
        this.dataGridViewContOnDeckLoads.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewContOnDeckLoads_CellValueChanged);
        this.dataGridViewContOnDeckLoads.CurrentCellChanged += new System.EventHandler(this.dataGridViewContOnDeckLoads_CurrentCellChanged);
        this.dataGridViewContOnDeckLoads.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewContOnDeckLoads_DataError);
        this.dataGridViewContOnDeckLoads.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridViewContOnDeckLoads_EditingControlShowing);
        this.dataGridViewContOnDeckLoads.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dataGridViewContOnDeckLoads_RowsAdded);
        this.dataGridViewContOnDeckLoads.SelectionChanged += new System.EventHandler(this.dataGridViewContOnDeckLoads_SelectionChanged);
        this.dataGridViewContOnDeckLoads.DragDrop += new DragEventHandler(this.dataGridViewContOnDeckLoads_DragDrop);
        this.dataGridViewContOnDeckLoads.DragEnter += new DragEventHandler(this.dataGridViewContOnDeckLoads_DragEnter);
        this.dataGridViewContOnDeckLoads.KeyDown += new KeyEventHandler(this.dataGridViewContOnDeckLoads_KeyDown);

        this.colContOnDeckArrangement.DataPropertyName = "mHatchCoverDescription";
        dataGridViewCellStyle20.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle20.BackColor = System.Drawing.SystemColors.Control;
        this.colContOnDeckArrangement.DefaultCellStyle = dataGridViewCellStyle20;
        this.colContOnDeckArrangement.HeaderText = "\\nHatch cover\\narrangement\\n";
        this.colContOnDeckArrangement.Name = "colContOnDeckArrangement";
        this.colContOnDeckArrangement.ReadOnly = true;
        this.colContOnDeckArrangement.ToolTipText = "Container on deck arrangement";
        this.colContOnDeckArrangement.Width = 120;

        this.colContainersOnDeck.DataPropertyName = "mContainersDescription";
        this.colContainersOnDeck.HeaderText = "Containers";
        this.colContainersOnDeck.Name = "colContainersOnDeck";
        this.colContainersOnDeck.ToolTipText = "Container on deck" + "\\n" + "Click the link label in the cell to edit containers";
        this.colContainersOnDeck.Width = 80;

        this.contextMenuStripCD.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemCDEdit,
            this.toolStripMenuItemCDCopyToClipboard,
            this.toolStripMenuItemCDPasteFromClipboard});
        this.contextMenuStripCD.Name = "contextMenuStripCD";
        this.contextMenuStripCD.Size = new System.Drawing.Size(103, 70);

        this.toolStripMenuItemCDEdit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemHLEdit.Image")));
        this.toolStripMenuItemCDEdit.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.toolStripMenuItemCDEdit.Name = "toolStripMenuItemCDEdit";
        this.toolStripMenuItemCDEdit.Size = new System.Drawing.Size(102, 22);
        this.toolStripMenuItemCDEdit.Text = "Edit";
        this.toolStripMenuItemCDEdit.Click += new System.EventHandler(this.toolStripMenuItemCDEdit_Click);

        this.toolStripMenuItemCDCopyToClipboard.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemHLCopyToClipboard.Image")));
        this.toolStripMenuItemCDCopyToClipboard.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.toolStripMenuItemCDCopyToClipboard.ImageTransparentColor = System.Drawing.Color.Red;
        this.toolStripMenuItemCDCopyToClipboard.Name = "toolStripMenuItemCDCopyToClipboard";
        this.toolStripMenuItemCDCopyToClipboard.Size = new System.Drawing.Size(102, 22);
        this.toolStripMenuItemCDCopyToClipboard.Text = "Copy";
        this.toolStripMenuItemCDCopyToClipboard.Click += new System.EventHandler(this.toolStripMenuItemCDCopyToClipboard_Click);

        this.toolStripMenuItemCDPasteFromClipboard.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemHLPasteFromClipboard.Image")));
        this.toolStripMenuItemCDPasteFromClipboard.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.toolStripMenuItemCDPasteFromClipboard.ImageTransparentColor = System.Drawing.Color.Red;
        this.toolStripMenuItemCDPasteFromClipboard.Name = "toolStripMenuItemCDPasteFromClipboard";
        this.toolStripMenuItemCDPasteFromClipboard.Size = new System.Drawing.Size(102, 22);
        this.toolStripMenuItemCDPasteFromClipboard.Text = "Paste";
        this.toolStripMenuItemCDPasteFromClipboard.Click += new System.EventHandler(this.toolStripMenuItemCDPasteFromClipboard_Click);

        this.toolStripCD.Dock = System.Windows.Forms.DockStyle.Left;
        this.toolStripCD.Font = new System.Drawing.Font("Tahoma", 8.25F);
        this.toolStripCD.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
        this.toolStripCD.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripCDCreateNew,
            this.toolStripCDEdit,
            this.toolStripCDDelete,
            this.toolStripCDResetSorting});
        this.toolStripCD.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Table;
        this.toolStripCD.Location = new System.Drawing.Point(0, 0);
        this.toolStripCD.Name = "toolStripCD";
        this.toolStripCD.Size = new System.Drawing.Size(91, 186);
        this.toolStripCD.TabIndex = 32;
        this.toolStripCD.Text = "toolStrip1";

        this.toolStripCDCreateNew.AutoSize = false;
        this.toolStripCDCreateNew.AutoToolTip = false;
        this.toolStripCDCreateNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        this.toolStripCDCreateNew.Image = ((System.Drawing.Image)(resources.GetObject("toolStripHLCreateNew.Image")));
        this.toolStripCDCreateNew.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.toolStripCDCreateNew.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.toolStripCDCreateNew.Name = "toolStripCDCreateNew";
        this.toolStripCDCreateNew.Size = new System.Drawing.Size(90, 18);
        this.toolStripCDCreateNew.Text = "Create new";
        this.toolStripCDCreateNew.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.toolStripCDCreateNew.ToolTipText = "Create new containers on deck load";
        this.toolStripCDCreateNew.Click += new System.EventHandler(this.toolStripCDCreateNew_Click);

        this.toolStripCDEdit.AutoSize = false;
        this.toolStripCDEdit.AutoToolTip = false;
        this.toolStripCDEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        this.toolStripCDEdit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripHLEdit.Image")));
        this.toolStripCDEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.toolStripCDEdit.Name = "toolStripCDEdit";
        this.toolStripCDEdit.Size = new System.Drawing.Size(90, 18);
        this.toolStripCDEdit.Text = "Edit";
        this.toolStripCDEdit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.toolStripCDEdit.ToolTipText = "Edit selected container on deck loads";
        this.toolStripCDEdit.Click += new System.EventHandler(this.toolStripCDEdit_Click);

        this.toolStripCDDelete.AutoSize = false;
        this.toolStripCDDelete.AutoToolTip = false;
        this.toolStripCDDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        this.toolStripCDDelete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripHLDelete.Image")));
        this.toolStripCDDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.toolStripCDDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.toolStripCDDelete.Name = "toolStripCDDelete";
        this.toolStripCDDelete.Size = new System.Drawing.Size(90, 18);
        this.toolStripCDDelete.Text = "Delete";
        this.toolStripCDDelete.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.toolStripCDDelete.ToolTipText = "Delete selected container on deck loads";
        this.toolStripCDDelete.Click += new System.EventHandler(this.toolStripCDDelete_Click);

        this.toolStripCDResetSorting.AutoToolTip = false;
        this.toolStripCDResetSorting.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        this.toolStripCDResetSorting.Image = ((System.Drawing.Image)(resources.GetObject("toolStripHLResetSorting.Image")));
        this.toolStripCDResetSorting.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.toolStripCDResetSorting.Name = "toolStripCDResetSorting";
        this.toolStripCDResetSorting.Size = new System.Drawing.Size(75, 17);
        this.toolStripCDResetSorting.Text = "Reset sorting";
        this.toolStripCDResetSorting.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.toolStripCDResetSorting.ToolTipText = "Reset sorting";
        this.toolStripCDResetSorting.Click += new System.EventHandler(this.toolStripCDResetSorting_Click);

        this.panelPointLoads.Controls.Add(this.dataGridViewPointLoads);
        this.panelPointLoads.Controls.Add(this.toolStripPL);
        this.panelPointLoads.Location = new System.Drawing.Point(818, 29);
        this.panelPointLoads.Name = "panelPointLoads";
        this.panelPointLoads.Size = new System.Drawing.Size(365, 186);
        this.panelPointLoads.TabIndex = 34;
    
        this.dataGridViewPointLoads.AllowDrop = true;
        this.dataGridViewPointLoads.AllowUserToAddRows = false;
        this.dataGridViewPointLoads.AllowUserToDeleteRows = false;
        this.dataGridViewPointLoads.BackgroundColor = SystemColors.Window;
        this.dataGridViewPointLoads.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
        this.dataGridViewPointLoads.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle16;
        this.dataGridViewPointLoads.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
        if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
        {
            this.dataGridViewPointLoads.ColumnHeadersHeight = 44;
        }
        this.dataGridViewPointLoads.DefaultCellStyle.Format = "0.####";
        this.dataGridViewPointLoads.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colPLMass,
            this.colPLXcog,
            this.colPLYcog,
            this.colPLZcog,
            this.colPLAccelerationLink,
            this.colPLFootPrintDescription });
        this.dataGridViewPointLoads.ContextMenuStrip = this.contextMenuStripPL;
        this.dataGridViewPointLoads.Dock = System.Windows.Forms.DockStyle.Fill;
        this.dataGridViewPointLoads.Location = new System.Drawing.Point(91, 0);
        this.dataGridViewPointLoads.Name = "dataGridViewPointLoads";
        this.dataGridViewPointLoads.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
        this.dataGridViewPointLoads.RowHeadersWidth = 25;
        this.dataGridViewPointLoads.RowTemplate.Height = 19;
        this.dataGridViewPointLoads.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
        this.dataGridViewPointLoads.ShowCellToolTips = false;
        this.dataGridViewPointLoads.Size = new System.Drawing.Size(274, 186);
        this.dataGridViewPointLoads.TabIndex = 9;
        this.dataGridViewPointLoads.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewPointLoads_CellContentClick);
        this.dataGridViewPointLoads.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewPointLoads_CellDoubleClick);
        this.dataGridViewPointLoads.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewPointLoads_CellEnter);
        this.dataGridViewPointLoads.CellLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewPointLoads_CellLeave);
        this.dataGridViewPointLoads.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewPointLoads_CellMouseDown);
        this.dataGridViewPointLoads.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewPointLoads_CellMouseEnter);
        this.dataGridViewPointLoads.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewPointLoads_CellMouseLeave);
        this.dataGridViewPointLoads.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewPointLoads_CellValueChanged);
        this.dataGridViewPointLoads.CurrentCellChanged += new System.EventHandler(this.dataGridViewPointLoads_CurrentCellChanged);
        this.dataGridViewPointLoads.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewPointLoads_DataError);
        this.dataGridViewPointLoads.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridViewPointLoads_EditingControlShowing);
        this.dataGridViewPointLoads.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dataGridViewPointLoads_RowsAdded);
        this.dataGridViewPointLoads.SelectionChanged += new System.EventHandler(this.dataGridViewPointLoads_SelectionChanged);
        this.dataGridViewPointLoads.KeyDown += new KeyEventHandler(this.dataGridViewPointLoads_KeyDown);

        this.colPLMass.DataPropertyName = "mMass";
        this.colPLMass.HeaderText = "Equipment\\nMass\\n(t)";
        this.colPLMass.Name = "colPLMass";
        this.colPLMass.Resizable = DataGridViewTriState.True;
        this.colPLMass.ToolTipText = "Point load mass";

        this.colPLXcog.DataPropertyName = "mXcog";
        this.colPLXcog.DSFormat = FrameNoDataSetFormat.dsFrameNo;
        this.colPLXcog.FrameTable = null;
        this.colPLXcog.HeaderText = "Center of gravity" + "\\n" + "cog X-pos" + "\\n" + "(#)";
        this.colPLXcog.Name = "colPLXcog";
        this.colPLXcog.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
        this.colPLXcog.ToolTipText = "X position of center of gravity for point load mass";

        this.colPLYcog.DataPropertyName = "mYcog";
        this.colPLYcog.HeaderText = "Center of gravity" + "\\n" + "cog Y-pos" + "\\n" + "(mm)";
        this.colPLYcog.Name = "colPLYcog";
        this.colPLYcog.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
        this.colPLYcog.ToolTipText = "Y position of center of gravity for point load mass";

        this.colPLZcog.DataPropertyName = "mZcog";
        this.colPLZcog.HeaderText = "Center of gravity" + "\\n" + "cog Z-pos" + "\\n" + "(mm)";
        this.colPLZcog.Name = "colPLZcog";
        this.colPLZcog.Resizable = DataGridViewTriState.True;
        this.colPLZcog.ToolTipText = "Z position of center of gravity for point load mass";

        this.colPLAccelerationLink.DataPropertyName = "mAcceleration";
        this.colPLAccelerationLink.HeaderText = "Acceleration" + "\\n" + "ax, ay, az" + "\\n" + "(m/s2)";
        this.colPLAccelerationLink.Name = "colPLAccelerationLink";
        this.colPLAccelerationLink.ToolTipText = "Definition of Acceleration in X, Y and Z-direction at center of gravity for point load mass" + "\\n" + "Click the link label in the cell to edit the acceleration";
        this.colPLAccelerationLink.Width = 120;

        this.colPLFootPrintDescription.DataPropertyName = "mFootPrint";
        this.colPLFootPrintDescription.HeaderText = "Support points";
        this.colPLFootPrintDescription.Name = "colPLFootPrintDescription";
        this.colPLFootPrintDescription.ToolTipText = "Definition of support points for unit or equipment point loads" + "\\n" + "Click the link label in the cell to edit support points";
        this.colPLFootPrintDescription.Width = 80;
        
        this.contextMenuStripPL.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemPLEdit,
            this.toolStripMenuItemPLCopyToClipboard,
            this.toolStripMenuItemPLPasteFromClipboard});
        this.contextMenuStripPL.Name = "contextMenuStripPL";
        this.contextMenuStripPL.Size = new System.Drawing.Size(103, 70);

        this.toolStripMenuItemPLEdit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemDLEdit.Image")));
        this.toolStripMenuItemPLEdit.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.toolStripMenuItemPLEdit.Name = "toolStripMenuItemPLEdit";
        this.toolStripMenuItemPLEdit.Size = new System.Drawing.Size(102, 22);
        this.toolStripMenuItemPLEdit.Text = "Edit";
        this.toolStripMenuItemPLEdit.Click += new System.EventHandler(this.toolStripMenuItemPLEdit_Click);

        this.toolStripMenuItemPLCopyToClipboard.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemDLCopyToClipboard.Image")));
        this.toolStripMenuItemPLCopyToClipboard.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.toolStripMenuItemPLCopyToClipboard.ImageTransparentColor = System.Drawing.Color.Red;
        this.toolStripMenuItemPLCopyToClipboard.Name = "toolStripMenuItemPLCopyToClipboard";
        this.toolStripMenuItemPLCopyToClipboard.Size = new System.Drawing.Size(102, 22);
        this.toolStripMenuItemPLCopyToClipboard.Text = "Copy";
        this.toolStripMenuItemPLCopyToClipboard.Click += new System.EventHandler(this.toolStripMenuItemPLCopyToClipboard_Click);

        this.toolStripMenuItemPLPasteFromClipboard.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemDLPasteFromClipboard.Image")));
        this.toolStripMenuItemPLPasteFromClipboard.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.toolStripMenuItemPLPasteFromClipboard.ImageTransparentColor = System.Drawing.Color.Red;
        this.toolStripMenuItemPLPasteFromClipboard.Name = "toolStripMenuItemPLPasteFromClipboard";
        this.toolStripMenuItemPLPasteFromClipboard.Size = new System.Drawing.Size(102, 22);
        this.toolStripMenuItemPLPasteFromClipboard.Text = "Paste";
        this.toolStripMenuItemPLPasteFromClipboard.Click += new System.EventHandler(this.toolStripMenuItemPLPasteFromClipboard_Click);

        this.toolStripPL.Dock = System.Windows.Forms.DockStyle.Left;
        this.toolStripPL.Font = new System.Drawing.Font("Tahoma", 8.25F);
        this.toolStripPL.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
        this.toolStripPL.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripPLCreateStandard,
            this.toolStripPLCreateNew,
            this.toolStripPLEdit,
            this.toolStripPLDelete,
            this.toolStripPLResetSorting});
        this.toolStripPL.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Table;
        this.toolStripPL.Location = new System.Drawing.Point(0, 0);
        this.toolStripPL.Name = "toolStripPL";
        this.toolStripPL.Size = new System.Drawing.Size(91, 186);
        this.toolStripPL.TabIndex = 31;
        this.toolStripPL.Text = "toolStrip2";

        this.toolStripPLCreateStandard.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        this.toolStripPLCreateStandard.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDLCreateStandard.Image")));
        this.toolStripPLCreateStandard.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.toolStripPLCreateStandard.Name = "toolStripPLCreateStandard";
        this.toolStripPLCreateStandard.Size = new System.Drawing.Size(90, 17);
        this.toolStripPLCreateStandard.Text = "Create standard";
        this.toolStripPLCreateStandard.ToolTipText = "Create standard point loads";
        this.toolStripPLCreateStandard.Click += new System.EventHandler(this.toolStripPLCreateStandard_Click);

        this.toolStripPLCreateNew.AutoSize = false;
        this.toolStripPLCreateNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        this.toolStripPLCreateNew.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDLCreateNew.Image")));
        this.toolStripPLCreateNew.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.toolStripPLCreateNew.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.toolStripPLCreateNew.Name = "toolStripPLCreateNew";
        this.toolStripPLCreateNew.Size = new System.Drawing.Size(90, 18);
        this.toolStripPLCreateNew.Text = "Create new";
        this.toolStripPLCreateNew.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.toolStripPLCreateNew.ToolTipText = "Create new point load";
        this.toolStripPLCreateNew.Click += new System.EventHandler(this.toolStripPLCreateNew_Click);

        this.toolStripPLEdit.AutoSize = false;
        this.toolStripPLEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        this.toolStripPLEdit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDLEdit.Image")));
        this.toolStripPLEdit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.toolStripPLEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.toolStripPLEdit.Name = "toolStripPLEdit";
        this.toolStripPLEdit.Size = new System.Drawing.Size(90, 18);
        this.toolStripPLEdit.Text = "Edit";
        this.toolStripPLEdit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.toolStripPLEdit.ToolTipText = "Edit selected point loads or point load attributes";
        this.toolStripPLEdit.Click += new System.EventHandler(this.toolStripPLEdit_Click);

        this.toolStripPLDelete.AutoSize = false;
        this.toolStripPLDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        this.toolStripPLDelete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDLDelete.Image")));
        this.toolStripPLDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.toolStripPLDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.toolStripPLDelete.Name = "toolStripPLDelete";
        this.toolStripPLDelete.Size = new System.Drawing.Size(90, 18);
        this.toolStripPLDelete.Text = "Delete";
        this.toolStripPLDelete.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.toolStripPLDelete.ToolTipText = "Delete selected deck loads";
        this.toolStripPLDelete.Click += new System.EventHandler(this.toolStripPLDelete_Click);

        this.toolStripPLResetSorting.AutoSize = false;
        this.toolStripPLResetSorting.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        this.toolStripPLResetSorting.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDLResetSorting.Image")));
        this.toolStripPLResetSorting.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.toolStripPLResetSorting.Name = "toolStripPLResetSorting";
        this.toolStripPLResetSorting.Size = new System.Drawing.Size(90, 18);
        this.toolStripPLResetSorting.Text = "Reset sorting";
        this.toolStripPLResetSorting.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.toolStripPLResetSorting.Click += new System.EventHandler(this.toolStripPLResetSorting_Click);
        
        this.panelCraneLoads.Controls.Add(this.dataGridViewCraneLoads);
        this.panelCraneLoads.Controls.Add(this.toolStripCrane);
        this.panelCraneLoads.Location = new System.Drawing.Point(1220, 29);
        this.panelCraneLoads.Name = "panelCraneLoads";
        this.panelCraneLoads.Size = new System.Drawing.Size(365, 186);
        this.panelCraneLoads.TabIndex = 35;
        
        this.dataGridViewCraneLoads.AllowDrop = true;
        this.dataGridViewCraneLoads.AllowUserToAddRows = false;
        this.dataGridViewCraneLoads.AllowUserToDeleteRows = false;
        this.dataGridViewCraneLoads.BackgroundColor = SystemColors.Window;
        this.dataGridViewCraneLoads.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
        this.dataGridViewCraneLoads.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle16;
        this.dataGridViewCraneLoads.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
        if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
        {
            this.dataGridViewCraneLoads.ColumnHeadersHeight = 44;
        }
        this.dataGridViewCraneLoads.DefaultCellStyle.Format = "0.####";
        this.dataGridViewCraneLoads.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colCraneFswl,
            this.colCraneBoom,
            this.colCraneAngl,
            this.colCranePosX,
            this.colCranePosY,
            this.colCranePosZ});
        this.dataGridViewCraneLoads.ContextMenuStrip = this.contextMenuStripCrane;
        this.dataGridViewCraneLoads.Dock = System.Windows.Forms.DockStyle.Fill;
        this.dataGridViewCraneLoads.Location = new System.Drawing.Point(91, 0);
        this.dataGridViewCraneLoads.Name = "dataGridViewCraneLoads";
        this.dataGridViewCraneLoads.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
        this.dataGridViewCraneLoads.RowHeadersWidth = 25;
        this.dataGridViewCraneLoads.RowTemplate.Height = 19;
        this.dataGridViewCraneLoads.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
        this.dataGridViewCraneLoads.ShowCellToolTips = false;
        this.dataGridViewCraneLoads.Size = new System.Drawing.Size(274, 186);
        this.dataGridViewCraneLoads.TabIndex = 9;
        this.dataGridViewCraneLoads.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewCraneLoads_CellContentClick);
        this.dataGridViewCraneLoads.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewCraneLoads_CellDoubleClick);
        this.dataGridViewCraneLoads.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewCraneLoads_CellEnter);
        this.dataGridViewCraneLoads.CellLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewCraneLoads_CellLeave);
        this.dataGridViewCraneLoads.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewCraneLoads_CellMouseDown);
        this.dataGridViewCraneLoads.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewCraneLoads_CellMouseEnter);
        this.dataGridViewCraneLoads.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewCraneLoads_CellMouseLeave);
        this.dataGridViewCraneLoads.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGridViewCraneLoads_CellBeginEdit);
        this.dataGridViewCraneLoads.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewCraneLoads_CellValueChanged);
        this.dataGridViewCraneLoads.CurrentCellChanged += new System.EventHandler(this.dataGridViewCraneLoads_CurrentCellChanged);
        this.dataGridViewCraneLoads.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewCraneLoads_DataError);
        this.dataGridViewCraneLoads.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridViewCraneLoads_EditingControlShowing);
        this.dataGridViewCraneLoads.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dataGridViewCraneLoads_RowsAdded);
        this.dataGridViewCraneLoads.SelectionChanged += new System.EventHandler(this.dataGridViewCraneLoads_SelectionChanged);
        this.dataGridViewCraneLoads.KeyDown += new KeyEventHandler(this.dataGridViewCraneLoads_KeyDown);

        this.colCraneFswl.DataPropertyName = "mSwlForce";
        this.colCraneFswl.DefaultCellStyle = dataGridViewCellStyle15;
        this.colCraneFswl.HeaderText = "SWL + W\\n(t)";
        this.colCraneFswl.Name = "colCraneFswl";
        this.colCraneFswl.ToolTipText = "Safe working load for crane plus crane and boom weight in [t]";
        this.colCraneFswl.Width = 80;
        
        this.colCraneBoom.DataPropertyName = "mMomentArm";
        this.colCraneBoom.DefaultCellStyle = dataGridViewCellStyle15;
        this.colCraneBoom.HeaderText = "Moment arm\\n(boom length)\\n(mm)";
        this.colCraneBoom.Name = "colCraneBoom";
        this.colCraneBoom.ToolTipText = "Maksimum horisontal length in [mm] from boom tip to support point given,\\n or equivalent arm for specified moment from crane supplier.";
        this.colCraneBoom.Width = 80;
        
        this.colCraneAngl.DataPropertyName = "mDirectionAngle";
        this.colCraneAngl.DefaultCellStyle = dataGridViewCellStyle15;
        this.colCraneAngl.HeaderText = "Angle\\n(deg)";
        this.colCraneAngl.Name = "colCraneAngl";
        this.colCraneAngl.ToolTipText = "Direction of boom and moment from line parallel to CL. " + "\\n" + "+90 degree is outward for a crane on port side." + "\\n" + "-90 or 270 degree is then inward.";
        this.colCraneAngl.Width = 80;
        
        this.colCranePosX.DataPropertyName = "mXPos";
        this.colCranePosX.DefaultCellStyle = dataGridViewCellStyle15;
        this.colCranePosX.DSFormat = FrameNoDataSetFormat.dsFrameNo;
        this.colCranePosX.FrameTable = null;
        this.colCranePosX.HeaderText = "X\\n(#)";
        this.colCranePosX.Name = "colCranePosX";
        this.colCranePosX.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
        this.colCranePosX.ToolTipText = "X-position of independent support point for crane in GeniE";
        this.colCranePosX.Width = 80;

        this.colCranePosY.DataPropertyName = "mYPos";
        dataGridViewCellStyle15.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        this.colCranePosY.DefaultCellStyle = dataGridViewCellStyle15;
        this.colCranePosY.HeaderText = "Y\\n(mm)";
        this.colCranePosY.Name = "colCranePosY";
        this.colCranePosY.ToolTipText = "Y-position of independent support point for crane in GeniE";
        this.colCranePosY.Width = 80;

        this.colCranePosZ.DataPropertyName = "mZPos";
        dataGridViewCellStyle15.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        this.colCranePosZ.DefaultCellStyle = dataGridViewCellStyle15;
    }	
}
