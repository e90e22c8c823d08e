/*
 * A Windows Forms user control for searching process templates by name, category and version,
 * showing the hits in a grid and reporting which one is selected. EnterTool chooses one of two
 * grid table styles, drops columns according to configuration, and then calls BindData. BindData
 * builds a filtered DataView, sorted by name, over the controller's CProjectInfo table. A search,
 * started from the selector event or the public SearchTemplates, builds criteria for the
 * controller and then refreshes the hit count, icon indexes and OK-button state. BeforeLeave
 * copies the selected template into SearchItem, which BindData later uses to refill the selector.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Resources;
using System.Text;

using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win.Toolbox;
using DSWorkflow = GALDALOR.BRIX.Workflow.DSWorkflow;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Workflow.Win.PM;

namespace GALDALOR.BRIX.Workflow.Win
{
	// This is a generic tool to be used by similar tools. It is a way to share common code.
	public class SearchTemplateTool : CtrlToolBase
	{
		#region <TOOL CONTEXT KEYS>

		#region Config settings

		/// <summary>
		/// Boolean context or app-setting keys read by EnterTool; category and version default to
		/// shown, while description and created date default to hidden.
		/// </summary>
		public const string ShowTemplatesCategoryKey = "ShowTemplatesCategory";
		public const string ShowTemplatesVersionKey = "ShowTemplatesVersion";
		public const string ShowTemplatesDescriptionKey = "ShowTemplatesDescription";
		public const string ShowTemplatesCreatedDateKey = "ShowTemplatesCreatedDate";

		/// <summary>
		/// String keys holding LIKE patterns that BindData excludes by template name and category;
		/// an empty value excludes nothing.
		/// </summary>
		public const string HideTemplateNameFilterKey = "HideTemplateNameFilter";
		public const string HideTemplateCategoryFilterKey = "HideTemplateCategoryFilter";

		#endregion

		#endregion

		#region <CONTROLS>

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.CheckBox chbActiveTemplates;
		private GALDALOR.BRIX.Win.Toolbox.FunDataGrid funDataGrid1;
		private GALDALOR.BRIX.Win.Toolbox.FunGuiStandard funGuiStandard1;
		private System.Windows.Forms.Label lblHits;
		private Assetta.ColumnStyles.LabelColumn colTemplateName;
		private Assetta.ColumnStyles.LabelColumn colTemplateCategory;
		private Assetta.ColumnStyles.LabelColumn colTemplateVersion;
		private Assetta.ColumnStyles.LabelColumn colTemplateCreatedDate;
		private Assetta.ColumnStyles.BooleanColumn colTemplateActive;
		private System.Windows.Forms.Label labelTemplateHeader;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panelSearchCriteria;
		private System.Windows.Forms.Panel panel2;
		private GALDALOR.BRIX.Win.Toolbox.FunDataGridTableStyle tableStyleDetailed;
		private GALDALOR.BRIX.Win.Toolbox.FunDataGridTableStyle tableStyleGeneral;
		private Assetta.ColumnStyles.ImageColumn imageColumn1;
		private Assetta.ColumnStyles.LabelColumn labelColumn4;
		private Assetta.ColumnStyles.ImageColumn colTemplateImage;
		private Assetta.ColumnStyles.LabelColumn colTemplateDescription;
		private GALDALOR.BRIX.Workflow.Win.PM.TemplateSelector templateSelector1;
        
        #endregion </CONTROLS>

		#region <EVENTS>
		/// <summary>
		/// Raised by the grid double-click handler before any OK-button emulation, unless
		/// IgnoreDoubleClick is set.
		/// </summary>
		public event System.EventHandler DoubleClickTemplate;
        
		/// <summary>
		/// Raised on each grid click, and by UpdateUI whenever a result has at least one row.
		/// </summary>
		public event System.EventHandler SingleClickTemplate;

        #endregion

		#region <MEMBERS>

		#region <PRIVATE>
		/// <summary>
		/// Backing field for Controller; the constructor reads Controller, which fills this field
		/// with a default controller if none was set.
		/// </summary>
		private PMActivityListController _ctrl;
		/// <summary>
		/// Readable summary of the last criteria, rebuilt by SearchCriteria.
		/// </summary>
		private string _searchString;
		/// <summary>
		/// When true, BindData prepends the controller's TemplateFilter to the row filter.
		/// </summary>
		private bool _filterTemplates = false;
		private bool _ignoreDoubleClick = false;
		private bool _displayActiveColumn = false;
		/// <summary>
		/// Last criteria and selection: BeforeLeave writes it, and BindData copies it back into the
		/// selector.
		/// </summary>
		private SearchItem _searchItem;
		/// <summary>
		/// Buttons supplied by the hosting form; UpdateUI enables or disables OK, and a
		/// double-click may press it programmatically.
		/// </summary>
		private Button _buttonOK = null;
		private Button _buttonCancel = null;
		#endregion </PRIVATE>

		#endregion </MEMBERS>

		#region <CONSTRUCTORS>
		public SearchTemplateTool()
		{
			// This call is required by the Windows.Forms Designer.
            InitializeComponent();
			
			// Reading Controller here creates the default controller as a side effect, so _ctrl is
			// set before EnterTool or BindData use it directly.
			string dateFormat = Config.ResolveDateFormat(Controller.ToolContext);
			colTemplateCreatedDate.Format = dateFormat;
		}
		#endregion </CONSTRUCTOR

		#region <DISPOSE>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion </DISPOSE>
		
		#region <DESIGNER>

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			// For resources
			ComponentResourceManager resources = new ComponentResourceManager (typeof(SearchTemplateTool));

			#region <CONTROL INSTANTIATIONS>

			this.templateSelector1 = new GALDALOR.BRIX.Workflow.Win.PM.TemplateSelector();
			this.chbActiveTemplates = new System.Windows.Forms.CheckBox();
			this.labelTemplateHeader = new System.Windows.Forms.Label();
			this.funDataGrid1 = new GALDALOR.BRIX.Win.Toolbox.FunDataGrid();
			this.tableStyleDetailed = new GALDALOR.BRIX.Win.Toolbox.FunDataGridTableStyle();
			this.colTemplateImage = new Assetta.ColumnStyles.ImageColumn();
			this.colTemplateName = new Assetta.ColumnStyles.LabelColumn();
			this.colTemplateCategory = new Assetta.ColumnStyles.LabelColumn();
			this.colTemplateVersion = new Assetta.ColumnStyles.LabelColumn();
			this.colTemplateDescription = new Assetta.ColumnStyles.LabelColumn();
			this.colTemplateCreatedDate = new Assetta.ColumnStyles.LabelColumn();
			this.colTemplateActive = new Assetta.ColumnStyles.BooleanColumn();
			this.tableStyleGeneral = new GALDALOR.BRIX.Win.Toolbox.FunDataGridTableStyle();
			this.imageColumn1 = new Assetta.ColumnStyles.ImageColumn();
			this.labelColumn4 = new Assetta.ColumnStyles.LabelColumn();
			this.panelSearchCriteria = new System.Windows.Forms.Panel();
			this.lblHits = new System.Windows.Forms.Label();
			this.funGuiStandard1 = new GALDALOR.BRIX.Win.Toolbox.FunGuiStandard(this.components);
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();


			((System.ComponentModel.ISupportInitialize)(this.funDataGrid1)).BeginInit();
			this.panelSearchCriteria.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			#endregion </CONTROL INSTANTIATIONS>

			// templateSelector1
			this.templateSelector1.BackColor = System.Drawing.Color.White;
			this.templateSelector1.FindIDButtonText = "F&ind";
			this.templateSelector1.FindNameButtonText = "Fi&nd";
			this.templateSelector1.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.templateSelector1.ForeColor = System.Drawing.Color.Black;
			this.templateSelector1.LabelID = "Categor&y:";
			this.templateSelector1.LabelID2 = "Ver&sion:";
			this.templateSelector1.LabelName = "Tem&plate:";
			this.templateSelector1.Location = new System.Drawing.Point(8, 4);
			this.templateSelector1.Name = "templateSelector1";
			this.templateSelector1.SearchOnEmptyCriteria = true;
			this.templateSelector1.ShowID2 = true;
			this.templateSelector1.ShowMandatoryCue = true;
			this.templateSelector1.Size = new System.Drawing.Size(568, 84);
			this.templateSelector1.TabIndex = 0;
			this.templateSelector1.TextID = "";
			this.templateSelector1.TextID2 = "";
			this.templateSelector1.TextName = "";
			this.templateSelector1.UseSearcher = false;
			this.templateSelector1.SearchIsInitiated += new GALDALOR.BRIX.Win.Toolbox.Selector.SearchEventHandler(this.templateSelector1_SearchIsInitiated);
			// 
			// chbActiveTemplates
			// 
			this.chbActiveTemplates.Location = new System.Drawing.Point(129, 88);
			this.chbActiveTemplates.Name = "chbActiveTemplates";
			this.chbActiveTemplates.Size = new System.Drawing.Size(256, 16);
			this.chbActiveTemplates.TabIndex = 1;
			this.chbActiveTemplates.Text = "Search for active templates only";
			// 
			// labelTemplateHeader
			// 
			this.labelTemplateHeader.Font = new System.Drawing.Font("Verdana", 12F);
			this.labelTemplateHeader.Location = new System.Drawing.Point(5, 8);
			this.labelTemplateHeader.Name = "labelTemplateHeader";
			this.labelTemplateHeader.Size = new System.Drawing.Size(259, 23);
			this.labelTemplateHeader.TabIndex = 0;
			this.labelTemplateHeader.Tag = "h2";
			this.labelTemplateHeader.Text = "Search for Process Template:";
			// 
			// funDataGrid1
			// 
            this.funDataGrid1.AllowNavigation = false;
			this.funDataGrid1.AlternatingBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(245)))), ((int)(((byte)(255)))));
			this.funDataGrid1.BackColor = System.Drawing.Color.White;
			this.funDataGrid1.BackgroundColor = System.Drawing.Color.White;
			this.funDataGrid1.BorderStyle = System.Windows.Forms.BorderStyle.None;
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
			this.funDataGrid1.Location = new System.Drawing.Point(0, 160);
			this.funDataGrid1.MaxSizeColumn = "mTemplateName";
			this.funDataGrid1.Name = "funDataGrid1";
			this.funDataGrid1.ParentRowsVisible = false;
			this.funDataGrid1.RowHeadersVisible = false;
			this.funDataGrid1.RowHeaderWidth = 15;
			this.funDataGrid1.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(85)))), ((int)(((byte)(147)))));
			this.funDataGrid1.SelectionForeColor = System.Drawing.Color.White;
			this.funDataGrid1.Size = new System.Drawing.Size(584, 192);
			this.funDataGrid1.TabIndex = 3;
			this.funDataGrid1.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																									 this.tableStyleDetailed,
																									 this.tableStyleGeneral});
			this.funDataGrid1.UseMaxSizeColumn = true;
			this.funDataGrid1.DoubleClick += new System.EventHandler(this.funDataGrid1_DoubleClick);
			this.funDataGrid1.Click += new System.EventHandler(this.funDataGrid1_Click);
			// 
			// tableStyleDetailed
			// 
			this.tableStyleDetailed.DataGrid = this.funDataGrid1;
			this.tableStyleDetailed.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
																						  this.colTemplateImage,
																						  this.colTemplateName,
																						  this.colTemplateCategory,
																						  this.colTemplateVersion,
																						  this.colTemplateDescription,
																						  this.colTemplateCreatedDate,
																						  this.colTemplateActive});
            this.tableStyleDetailed.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.tableStyleDetailed.MappingName = "CProjectInfo";
			this.tableStyleDetailed.MaxSizeColumns = new String[] {"mTemplateName", "mTemplateName", "mDescription", "mDescription"};
			this.tableStyleDetailed.UseMaxSizeColumns = true;
			// 
			// colTemplateImage
			// 
			this.colTemplateImage.ActiveBackColor = System.Drawing.SystemColors.Window;
			this.colTemplateImage.AlwaysVisible = true;
			this.colTemplateImage.BackColor = System.Drawing.SystemColors.Window;
			this.colTemplateImage.ContextMenu = null;
			this.colTemplateImage.FillCellWithBackColor = false;
			this.colTemplateImage.ImageIndex = -1;
			this.colTemplateImage.ImageList = null;
			this.colTemplateImage.MappingName = "projectInfoIconIndex";
			this.colTemplateImage.NullText = "";
			this.colTemplateImage.RespectReadOnly = true;
			this.colTemplateImage.ShowCellMargins = true;
			this.colTemplateImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
			this.colTemplateImage.SmoothScrolling = true;
			this.colTemplateImage.UsingDataForImageIndex = true;
			this.colTemplateImage.UsingTableStyleColors = false;
			this.colTemplateImage.VisibleInParentRow = true;
			this.colTemplateImage.Width = 75;
			// 
			// colTemplateName
			// 
			this.colTemplateName.ActiveBackColor = System.Drawing.SystemColors.Window;
			this.colTemplateName.ActiveForeColor = System.Drawing.SystemColors.WindowText;
			this.colTemplateName.BackColor = System.Drawing.SystemColors.Window;
			this.colTemplateName.ContextMenu = null;
			this.colTemplateName.DisabledWhenReadOnly = true;
			this.colTemplateName.ForeColor = System.Drawing.SystemColors.WindowText;
			this.colTemplateName.Format = "F2";
			this.colTemplateName.HeaderText = "Template";
			this.colTemplateName.MappingName = "mTemplateName";
			this.colTemplateName.RespectReadOnly = true;
			this.colTemplateName.SmoothScrolling = true;
			this.colTemplateName.StringTrimming = System.Drawing.StringTrimming.None;
			this.colTemplateName.Text = "";
			this.colTemplateName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.colTemplateName.UsingDataForText = true;
			this.colTemplateName.UsingTableStyleColors = true;
			this.colTemplateName.Width = 75;
			this.colTemplateName.WordWrap = true;
			// 
			// colTemplateCategory
			// 
			this.colTemplateCategory.ActiveBackColor = System.Drawing.SystemColors.Window;
			this.colTemplateCategory.ActiveForeColor = System.Drawing.SystemColors.WindowText;
			this.colTemplateCategory.BackColor = System.Drawing.SystemColors.Window;
			this.colTemplateCategory.ContextMenu = null;
			this.colTemplateCategory.DisabledWhenReadOnly = true;
			this.colTemplateCategory.ForeColor = System.Drawing.SystemColors.WindowText;
			this.colTemplateCategory.Format = "F2";
			this.colTemplateCategory.HeaderText = "Category";
			this.colTemplateCategory.MappingName = "mTemplateCategory";
			this.colTemplateCategory.RespectReadOnly = true;
			this.colTemplateCategory.SmoothScrolling = true;
			this.colTemplateCategory.StringTrimming = System.Drawing.StringTrimming.None;
			this.colTemplateCategory.Text = "";
			this.colTemplateCategory.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.colTemplateCategory.UsingDataForText = true;
			this.colTemplateCategory.UsingTableStyleColors = true;
			this.colTemplateCategory.Width = 75;
			this.colTemplateCategory.WordWrap = true;
			// 
			// colTemplateVersion
			// 
			this.colTemplateVersion.ActiveBackColor = System.Drawing.SystemColors.Window;
			this.colTemplateVersion.ActiveForeColor = System.Drawing.SystemColors.WindowText;
			this.colTemplateVersion.BackColor = System.Drawing.SystemColors.Window;
			this.colTemplateVersion.ContextMenu = null;
			this.colTemplateVersion.DisabledWhenReadOnly = true;
			this.colTemplateVersion.ForeColor = System.Drawing.SystemColors.WindowText;
			this.colTemplateVersion.Format = "F2";
			this.colTemplateVersion.HeaderText = "Version";
			this.colTemplateVersion.MappingName = "mTemplateVersion";
			this.colTemplateVersion.RespectReadOnly = true;
			this.colTemplateVersion.SmoothScrolling = true;
			this.colTemplateVersion.StringTrimming = System.Drawing.StringTrimming.None;
			this.colTemplateVersion.Text = "";
			this.colTemplateVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.colTemplateVersion.UsingDataForText = true;
			this.colTemplateVersion.UsingTableStyleColors = true;
			this.colTemplateVersion.Width = 75;
			this.colTemplateVersion.WordWrap = true;
			// 
			// colTemplateDescription
			// 
			this.colTemplateDescription.ActiveBackColor = System.Drawing.SystemColors.Window;
			this.colTemplateDescription.ActiveForeColor = System.Drawing.SystemColors.WindowText;
			this.colTemplateDescription.BackColor = System.Drawing.SystemColors.Window;
			this.colTemplateDescription.ContextMenu = null;
			this.colTemplateDescription.DisabledWhenReadOnly = true;
			this.colTemplateDescription.ForeColor = System.Drawing.SystemColors.WindowText;
			this.colTemplateDescription.Format = "F2";
			this.colTemplateDescription.HeaderText = "Description";
			this.colTemplateDescription.MappingName = "mDescription";
			this.colTemplateDescription.RespectReadOnly = true;
			this.colTemplateDescription.SmoothScrolling = true;
			this.colTemplateDescription.StringTrimming = System.Drawing.StringTrimming.None;
			this.colTemplateDescription.Text = "";
			this.colTemplateDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.colTemplateDescription.UsingDataForText = true;
			this.colTemplateDescription.UsingTableStyleColors = true;
			this.colTemplateDescription.Width = 75;
			this.colTemplateDescription.WordWrap = true;
			// 
			// colTemplateCreatedDate
			// 
            this.colTemplateCreatedDate.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.colTemplateCreatedDate.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.colTemplateCreatedDate.BackColor = System.Drawing.SystemColors.Window;
            this.colTemplateCreatedDate.ContextMenu = null;
            this.colTemplateCreatedDate.DisabledWhenReadOnly = true;
            this.colTemplateCreatedDate.ForeColor = System.Drawing.SystemColors.WindowText;
            this.colTemplateCreatedDate.Format = "d";
            this.colTemplateCreatedDate.HeaderText = "Created Date";
            this.colTemplateCreatedDate.MappingName = "mCreatedDate";
            this.colTemplateCreatedDate.RespectReadOnly = true;
            this.colTemplateCreatedDate.SmoothScrolling = true;
            this.colTemplateCreatedDate.StringTrimming = System.Drawing.StringTrimming.None;
            this.colTemplateCreatedDate.Text = "";
            this.colTemplateCreatedDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.colTemplateCreatedDate.UsingDataForText = true;
            this.colTemplateCreatedDate.UsingTableStyleColors = true;
            this.colTemplateCreatedDate.Width = 75;
            this.colTemplateCreatedDate.WordWrap = true;
			// 
			// colTemplateActive
			// 
			this.colTemplateActive.ActiveBackColor = System.Drawing.SystemColors.Window;
			this.colTemplateActive.ActiveForeColor = System.Drawing.SystemColors.WindowText;
			this.colTemplateActive.BackColor = System.Drawing.SystemColors.Window;
			this.colTemplateActive.ContextMenu = null;
			this.colTemplateActive.CustomDataType = "";
			this.colTemplateActive.DataType = Assetta.ColumnStyles.ULDataType.Boolean;
			this.colTemplateActive.DisabledWhenReadOnly = true;
			this.colTemplateActive.FalseText = "Inactive";
			this.colTemplateActive.FalseValue = false;
			this.colTemplateActive.ForeColor = System.Drawing.SystemColors.WindowText;
			this.colTemplateActive.HeaderText = "Status";
			this.colTemplateActive.MappingName = "mTemplateActive";
			this.colTemplateActive.NullText = "(null)";
			this.colTemplateActive.NullValue = resources.GetObject("colTemplateActive.NullValue");
			this.colTemplateActive.ReadOnly = true;
			this.colTemplateActive.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
			this.colTemplateActive.SmoothScrolling = true;
			this.colTemplateActive.StringTrimming = System.Drawing.StringTrimming.None;
			this.colTemplateActive.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.colTemplateActive.TriState = true;
			this.colTemplateActive.TrueText = "Active";
			this.colTemplateActive.TrueValue = true;
			this.colTemplateActive.UsingImageForDisplay = false;
			this.colTemplateActive.UsingTableStyleColors = true;
			this.colTemplateActive.UsingTextForDisplay = true;
			this.colTemplateActive.Width = 75;
			// 
			// tableStyleGeneral
			// 
			this.tableStyleGeneral.DataGrid = this.funDataGrid1;
			this.tableStyleGeneral.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
																						  this.imageColumn1,
																						  this.labelColumn4});
            this.tableStyleGeneral.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.tableStyleGeneral.MaxSizeColumns = null;
			// 
			// imageColumn1
			// 
			this.imageColumn1.ActiveBackColor = System.Drawing.SystemColors.Window;
			this.imageColumn1.AlwaysVisible = true;
			this.imageColumn1.BackColor = System.Drawing.SystemColors.Window;
			this.imageColumn1.ContextMenu = null;
			this.imageColumn1.FillCellWithBackColor = false;
			this.imageColumn1.ImageIndex = -1;
			this.imageColumn1.ImageList = null;
			this.imageColumn1.MappingName = "projectInfoIconIndex";
			this.imageColumn1.NullText = "";
			this.imageColumn1.RespectReadOnly = true;
			this.imageColumn1.ShowCellMargins = true;
			this.imageColumn1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
			this.imageColumn1.SmoothScrolling = true;
			this.imageColumn1.UsingDataForImageIndex = true;
			this.imageColumn1.UsingTableStyleColors = false;
			this.imageColumn1.VisibleInParentRow = true;
			this.imageColumn1.Width = 75;
			// 
			// labelColumn4
			// 
			this.labelColumn4.ActiveBackColor = System.Drawing.SystemColors.Window;
			this.labelColumn4.ActiveForeColor = System.Drawing.SystemColors.WindowText;
			this.labelColumn4.BackColor = System.Drawing.SystemColors.Window;
			this.labelColumn4.ContextMenu = null;
			this.labelColumn4.DisabledWhenReadOnly = true;
			this.labelColumn4.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelColumn4.Format = "F2";
			this.labelColumn4.HeaderText = "Template";
			this.labelColumn4.MappingName = "mTemplateName";
			this.labelColumn4.RespectReadOnly = true;
			this.labelColumn4.SmoothScrolling = true;
			this.labelColumn4.StringTrimming = System.Drawing.StringTrimming.None;
			this.labelColumn4.Text = "";
			this.labelColumn4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.labelColumn4.UsingDataForText = true;
			this.labelColumn4.UsingTableStyleColors = true;
			this.labelColumn4.Width = 75;
			this.labelColumn4.WordWrap = true;
			// 
			// panelSearchCriteria
			// 
			this.panelSearchCriteria.Controls.Add(this.chbActiveTemplates);
			this.panelSearchCriteria.Controls.Add(this.templateSelector1);
			this.panelSearchCriteria.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelSearchCriteria.Location = new System.Drawing.Point(0, 32);
			this.panelSearchCriteria.Name = "panelSearchCriteria";
			this.panelSearchCriteria.Size = new System.Drawing.Size(584, 112);
			this.panelSearchCriteria.TabIndex = 1;
			// 
			// lblHits
			// 
			this.lblHits.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.lblHits.Location = new System.Drawing.Point(512, 3);
			this.lblHits.Name = "lblHits";
			this.lblHits.Size = new System.Drawing.Size(100, 16);
			this.lblHits.TabIndex = 0;
			this.lblHits.Text = "Hits:";
			// 
			// funGuiStandard1
			// 
			this.funGuiStandard1.Control = this;


			// panel1
			this.panel1.Controls.Add(this.labelTemplateHeader);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(584, 32);
			this.panel1.TabIndex = 0;
			// panel2
			panel2.Controls.Add(lblHits);
			panel2.Dock = DockStyle.Top;
			panel2.Location = new Point(0, 144);
			panel2.Name = "panel2";
			panel2.Size = new Size(584, 16);
			panel2.TabIndex = 2;

			// SearchTemplateTool
			this.Controls.Add(this.funDataGrid1);
			this.Controls.Add(panel2);
			this.Controls.Add(this.panelSearchCriteria);
			this.Controls.Add(this.panel1);
			this.Name = "SearchTemplateTool";
			this.Size = new System.Drawing.Size(584, 352);
			this.Font = new Font("Verdana", 8.25F);
			this.ForeColor = Color.Black;
			((System.ComponentModel.ISupportInitialize)(this.funDataGrid1)).EndInit();
			this.panelSearchCriteria.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion </DESIGNER>

		#region <PROPERTIES>
		
		/// <summary>
		/// The getter creates a PMActivityListController on demand; the setter converts with "as",
		/// so a controller of another type stores null and the next get creates a fresh default.
		/// </summary>
		public override IController Controller
		{
			get
			{
				if(_ctrl == null)
					_ctrl = new PMActivityListController();
		
				return _ctrl;
			}
			set { _ctrl = value as PMActivityListController; }
		}

		public override void EnterTool()
		{
			base.EnterTool();

			string mode = Config.TemplateDisplayMode;
			// Both mapping names are cleared first so that only one style ends up mapped to
			// CProjectInfo, which is how the grid picks the style it uses. An active-column
			// request forces the detailed style; otherwise the mode "general" (case-insensitive)
			// picks the general style, and any other mode picks the detailed one.
			tableStyleDetailed.MappingName = string.Empty;
			tableStyleGeneral.MappingName = string.Empty;

			// The following 2 settings affect how the SearchTemplateTool can be
			// used in activity selection jobs outside of the ProcessManager, such as in reports.
			if (DisplayActiveTemplateColumn)
				this.tableStyleDetailed.MappingName = "CProjectInfo";
			else if (string.Compare(mode, "general", true) == 0)
				this.tableStyleGeneral.MappingName = "CProjectInfo";
			else
				this.tableStyleDetailed.MappingName = "CProjectInfo";

			// Remove active template column in the templates list if required
			if (!DisplayActiveTemplateColumn)
			{
				// Removal changes this style instance permanently, and the Contains checks make
				// repeated EnterTool calls harmless.
				if (tableStyleDetailed.GridColumnStyles.Contains(this.colTemplateActive))
					tableStyleDetailed.GridColumnStyles.Remove(this.colTemplateActive);
			}

			// Remove unwanted columns
			if (!BxContext.GetBoolValueFromContextOrAppSettings(ShowTemplatesCategoryKey, _ctrl.ToolContext, true))
				if (tableStyleDetailed.GridColumnStyles.Contains(this.colTemplateCategory))
					tableStyleDetailed.GridColumnStyles.Remove(this.colTemplateCategory);

			// Each setting comes from the tool context or the app settings, with the third
			// argument as the default when neither has it.
			if (!BxContext.GetBoolValueFromContextOrAppSettings(ShowTemplatesVersionKey, _ctrl.ToolContext, true))
				if (tableStyleDetailed.GridColumnStyles.Contains(this.colTemplateVersion))
					tableStyleDetailed.GridColumnStyles.Remove(this.colTemplateVersion);

			if (!BxContext.GetBoolValueFromContextOrAppSettings(ShowTemplatesDescriptionKey, _ctrl.ToolContext, false))
				if (tableStyleDetailed.GridColumnStyles.Contains(this.colTemplateDescription))
					tableStyleDetailed.GridColumnStyles.Remove(this.colTemplateDescription);

			if (!BxContext.GetBoolValueFromContextOrAppSettings(ShowTemplatesCreatedDateKey, _ctrl.ToolContext, false))
				if (tableStyleDetailed.GridColumnStyles.Contains(this.colTemplateCreatedDate))
					tableStyleDetailed.GridColumnStyles.Remove(this.colTemplateCreatedDate);

			// Without the description column, only the name column stays in the max-size list; the
			// designer lists both name and description.
			if (!tableStyleDetailed.GridColumnStyles.Contains(this.colTemplateDescription))
				this.tableStyleDetailed.MaxSizeColumns = new string[] { "mTemplateName" };

			// BindData must come first because UpdateUI reads the currency manager for the data
			// source that BindData binds.
			BindData();
            UpdateUI();



        }

		public override bool BeforeLeave()
		{
            // The selected template is the first activity of the selected project info row, or
            // null.
            DSWorkflow.CActivity template = SelectedTemplate;
			// With no selection, only OID is reset to Guid.Empty; the earlier name, category and
			// version are kept.
			if (SearchItem == null)
				SearchItem = new SearchItem();
			
			if (template != null)
			{
				SearchItem.OID = template.C_OID;
				SearchItem.Name = template.rCProjectInfo.mTemplateName;
				// ID carries the category and ID2 the version, matching the selector's labels.
				SearchItem.ID = template.rCProjectInfo.mTemplateCategory;
				SearchItem.ID2 = template.rCProjectInfo.mTemplateVersion;

				// Update tool context
				TemplateSecurityIntegration.UpdateToolContext(this.Controller.ToolContext, template);
			}
			else
				SearchItem.OID = Guid.Empty;

            return base.BeforeLeave();
		}

		public bool SearchActiveTemplates
		{
			set { this.chbActiveTemplates.Checked = value; }
		}

		public bool DisplayActiveTemplateCheckBox
		{
			set { this.chbActiveTemplates.Visible = value; }
		}

		/// <summary>
		/// Dropping SearchItem means the next BindData leaves the selector's text untouched.
		/// </summary>
		public void Clear()
		{
			templateSelector1.Clear();
			SearchItem = null;
		}

		/// <summary>
		/// The getter reports only the criteria panel, while the setter also hides or shows the
		/// header panel.
		/// </summary>
		public bool DisplaySearchOptions
		{
			get { return this.panelSearchCriteria.Visible; }
			set 
			{ 
				this.panel1.Visible = value;
				this.panelSearchCriteria.Visible = value; 
			}
		}

		public string SearchTemplateHeader
		{
			set 
			{ 
				this.labelTemplateHeader.Text = value; 
			}
		}

		/// <summary>
		/// Read by EnterTool; true forces the detailed style and keeps the Status column.
		/// </summary>
		public bool DisplayActiveTemplateColumn
		{
			get { return _displayActiveColumn; }
			set { _displayActiveColumn = value; }
		}

		/// <summary>
		/// Takes effect at the next BindData, which runs on EnterTool.
		/// </summary>
		public bool FilterTemplates
		{
			set { this._filterTemplates = value; }
		}

		/// <summary>
		/// Search settings
		/// </summary>
		public SearchItem SearchItem
		{
			get { return _searchItem; }
			set { _searchItem = value; }
		}

		[Browsable(true)]
		[DefaultValue(false)]
		[Description("Gets/sets whether to ignore double-click in the template list.")]
		public bool IgnoreDoubleClick
		{
			get {return this._ignoreDoubleClick;}
			set {this._ignoreDoubleClick = value;}
		}

		public Button ButtonOK
		{
			get { return this._buttonOK; }
			set { this._buttonOK = value; }
		}

		public Button ButtonCancel
		{
			get { return this._buttonCancel; }
			set { this._buttonCancel = value; }
		}

		/// <summary>
		/// Returns null when no row is current or when the row's activity set is empty; otherwise
		/// it returns element 0 of rCActivitySet.
		/// </summary>
		public DSWorkflow.CActivity SelectedTemplate
		{
			get
			{
				DSWorkflow.CProjectInfo projectInfo = SelectedProjectInfo;
				DSWorkflow.CActivity activity = null;
				if (projectInfo != null)
				{
					DSWorkflow.CActivity[] activities = projectInfo.rCActivitySet();
					if (activities.Length > 0)
						activity = activities[0];
				}
				return activity;
			}
		}

		#endregion </PROPERTIES>

		#region <METHODS>

		#region <PRIVATE>

		// Simple databind
		private void BindData()
		{   
            DSWorkflow ds = _ctrl.WorkflowDataSet;
            // Icon indexes are recomputed for every row before binding so that the image columns
            // read current values.
            this.UpdateIconIndexes(_ctrl.WorkflowDataSet);

			DataView dv = new DataView(ds.CProjectInfoTable);
			string filter = "";
            string generalFilter;

			// For apps overriding PMActivityListController:
			if (this._filterTemplates)
            {
                generalFilter = _ctrl.TemplateFilter();
                // An empty controller filter adds nothing; otherwise it is wrapped in parentheses
                // so that a later AND joins it safely.
                if (generalFilter.Length > 0)
                    filter = string.Format("( {0} )", generalFilter);
            }

			string removeFilter = "";

			string removeTemplateNameFilterConfig = BxContext.GetStringValueFromContextOrAppSettings(HideTemplateNameFilterKey, _ctrl.ToolContext, string.Empty);
			string removeTemplateCategoryFilterConfig = BxContext.GetStringValueFromContextOrAppSettings(HideTemplateCategoryFilterKey, _ctrl.ToolContext, string.Empty);

			if (removeTemplateNameFilterConfig.Length > 0 || removeTemplateCategoryFilterConfig.Length > 0)
			{
				generalFilter = "";
				if (removeTemplateNameFilterConfig.Length > 0)
                    generalFilter += string.Format("not mTemplateName like '{0}'", removeTemplateNameFilterConfig.Replace("'", "''"));

				if(removeTemplateCategoryFilterConfig.Length > 0)
				{
					if (generalFilter.Length > 0)
						generalFilter += " and ";

					generalFilter += string.Format("not mTemplateCategory like '{0}'", removeTemplateCategoryFilterConfig.Replace("'", "''"));
				}

				removeFilter = string.Format("( {0} )", generalFilter);
			}

			// Final filter
			string finalFilter = filter;
			if (removeFilter.Length > 0)
			{
				if (finalFilter.Length > 0)
					finalFilter += " AND ";

				finalFilter += removeFilter;
			}

            // An empty string filter shows every row; editing, adding and deleting are turned off
            // on the view.
            dv.RowFilter = finalFilter;
			dv.AllowDelete = false;
			dv.AllowNew = false;
			dv.AllowEdit = false;
			dv.Sort = "mTemplateName";

			// Restores the last criteria into the selector's name, category and version boxes.
			if (this._searchItem != null)
			{
				templateSelector1.SelectedName = _searchItem.Name ;
				templateSelector1.SelectedID = _searchItem.ID ;
				templateSelector1.SelectedID2 = _searchItem.ID2 ;
			}


			// UpdateSearchStringAndResult reads this DataView back from DataSource, so it has to
			// run after binding.
			funDataGrid1.SetDataBinding(dv, "");
            UpdateSearchStringAndResult();

		}

		/// <summary>
		/// When rows exist, it focuses the grid, selects row 0, enables OK, makes OK the form's
		/// AcceptButton and raises SingleClickTemplate. With no rows, it only disables OK.
		/// </summary>
		private void UpdateUI()
		{
			CurrencyManager manager = (CurrencyManager)BindingContext[funDataGrid1.DataSource, funDataGrid1.DataMember];
			if(manager != null && manager.Count > 0)
			{
				this.funDataGrid1.Focus();
				this.funDataGrid1.Select(0);

				// Standard ok - cancel behavior
				if (this.ButtonOK != null)
				{
                    this.ButtonOK.Enabled = true;
					if (this.ParentForm != null)
						this.ParentForm.AcceptButton = this.ButtonOK;
				}

				// Notify possible listeners
				this.OnSingleClickEvent();
			}
			else 
			{
				if (this.ButtonOK != null)
					this.ButtonOK.Enabled = false;
			}
		}
		/// <summary>
		/// Returns null when there is no data source, no currency manager or no position; the
		/// current item is a DataRowView because the grid is bound to a DataView.
		/// </summary>
		private DSWorkflow.CProjectInfo SelectedProjectInfo
		{
			get
			{
				DSWorkflow.CProjectInfo projectInfo = null;
				if (funDataGrid1.DataSource == null)
					return null;

				CurrencyManager manager = (CurrencyManager)BindingContext[funDataGrid1.DataSource, funDataGrid1.DataMember];
				if (manager == null)
					return null;

				if(manager.Position < 0)
					return null; 
				
				if (manager.Current != null)
				{
					System.Data.DataRowView rowView = manager.Current as System.Data.DataRowView;
					projectInfo = rowView.Row as DSWorkflow.CProjectInfo;
				}
				return projectInfo;
			}
		}

		/// <summary>
		/// Builds the criteria, asks the controller to search, and then refreshes the hit label,
		/// icon indexes and button state in that order.
		/// </summary>
		public void SearchTemplates(SearchItem searchItem)
		{
			ContextPropertyCollection criteria = this.SearchCriteria(searchItem);
			if(criteria.Count == 0)
				return;

			// We do not want to eager load all activitysets and their rows
			// for all templates. It is of no use and will slow up DB operations.
            // Eager loading of activitysets will still occur for the selected
            // template after project creation (through rCActivitySet).
			ContextProperty prop = new ContextProperty("DisplayTemplates",
				string.Empty);
			// Marker property with an empty value, added to every non-empty search.
			criteria.Add("DisplayTemplates", prop);

			this._ctrl.SearchActivities(criteria);
            this.UpdateSearchStringAndResult();
            this.UpdateIconIndexes(_ctrl.WorkflowDataSet);
			this.UpdateUI();
		}
		private void UpdateSearchStringAndResult()
		{
			DataView dv = funDataGrid1.DataSource as DataView;
			string hits = "Hits";
			// Shows the row count of the grid's view, for example "(3 Hits)".
			lblHits.Text = string.Format("({0} {1})", dv.Count, hits);
		}

		private void templateSelector1_SearchIsInitiated(object sender, SearchEventArgs e)
		{
			this.SearchTemplates(e.SearchItem);
			// The found item is reported as the same object that was searched for.
			e.FoundItem = e.SearchItem;
		}


		#endregion </PRIVATE>

		#region <PUBLIC>

		/// <summary>
		/// Searches with whatever the selector currently holds.
		/// </summary>
		public void SearchTemplates()
		{
			this.SearchTemplates(this.templateSelector1.SelectedItem);
		}
		#endregion </PUBLIC>


		private void funDataGrid1_DoubleClick(object sender, System.EventArgs e)
		{
			if(this.IgnoreDoubleClick)
				return;

			// SIgnal others that double-click has been done in template list
			if(this.DoubleClickTemplate != null)
				this.DoubleClickTemplate(this, new EventArgs());
			
			// To make sure we double-click an existing row/cell (not present if shortly after a search)
			FunDataGrid grid = funDataGrid1;
			// Reselects the current row so that the double-click lands on an existing row.
			CurrencyManager cm = (CurrencyManager)BindingContext[grid.DataSource, grid.DataMember];
			if(cm != null && cm.Position >= 0)
				grid.Select(cm.Position);

			// This block determines whether the dialog should close, i.e. emulate
			// the ButtonOK click (since it is not clickable now)
			if (this._buttonOK == null || !this._buttonOK.Enabled)
				return;
			// Hit-tests the current cursor position in grid coordinates, so that double-clicks on
			// row or column headers never press OK.
			System.Drawing.Point mouselocation = funDataGrid1.PointToClient(System.Windows.Forms.Cursor.Position);
			DataGrid.HitTestInfo hittest = funDataGrid1.HitTest(mouselocation);
			if (hittest.Type == DataGrid.HitTestType.RowHeader || hittest.Type == DataGrid.HitTestType.ColumnHeader)
				return;

			// Only EMULATE ok button if something to the actual project info is selected. 
			if (this.SelectedTemplate != null)
                this._buttonOK.PerformClick();
		}

		/// <summary>
		/// Raises SingleClickTemplate only when a handler is attached.
		/// </summary>
		private void OnSingleClickEvent()
		{
			if (this.SingleClickTemplate != null)
				this.SingleClickTemplate(this, new EventArgs());
		}

		private void funDataGrid1_Click(object sender, System.EventArgs e)
		{
			this.OnSingleClickEvent();
		}
		#region <PRIVATE>
		/// <summary>
		/// Each non-empty field becomes a prefix match by appending "%". Example: name "Inv",
		/// category "", version "2" and the checkbox checked give "Inv%" and "2%", plus the summary
		/// "Template Name LIKE Inv AND Version LIKE 2 AND Active templates only".
		/// </summary>
		private ContextPropertyCollection SearchCriteria(SearchItem searchItem)
		{
			ContextPropertyCollection criteria = new ContextPropertyCollection();

			StringBuilder tempSearchString = new StringBuilder();

			if(searchItem.Name != string.Empty)
			{
				criteria.Add("CProjectInfo.mTemplateName", 
					new ContextProperty("CProjectInfo.mTemplateName", searchItem.Name + "%"));

				tempSearchString.Append("Template Name LIKE ");
				tempSearchString.Append(searchItem.Name);
			}
			if(searchItem.ID != string.Empty)
			{
				criteria.Add("CProjectInfo.mTemplateCategory", 
					new ContextProperty("CProjectInfo.mTemplateCategory", searchItem.ID + "%"));				

				if (tempSearchString.Length > 0)
					tempSearchString.Append(" AND ");
				tempSearchString.Append("Template Category LIKE ");
				tempSearchString.Append(searchItem.ID);
			}
			if(searchItem.ID2 != string.Empty)
			{
				criteria.Add("CProjectInfo.mTemplateVersion", 
					new ContextProperty("CProjectInfo.mTemplateVersion", searchItem.ID2 + "%"));

				if(tempSearchString.Length > 0)
					tempSearchString.Append(" AND ");
				tempSearchString.Append("Version LIKE ");
				tempSearchString.Append(searchItem.ID2);
			}
			// ActiveTemplatesOnly is added on every call with the checkbox state, even when that
			// state is false.
			criteria.Add("ActiveTemplatesOnly", new ContextProperty("ActiveTemplatesOnly", 
				this.chbActiveTemplates.Checked, PropertyType.Boolean, ""));

			if(this.chbActiveTemplates.Checked)
			{
				if(tempSearchString.Length > 0)
					tempSearchString.Append(" AND ");
				tempSearchString.Append("Active templates only");
			}
			_searchString = tempSearchString.ToString();

			return criteria;
		}

		/// <summary>
		/// Maps each row's mIcon name through ResourceUtility.GetImage to an index in the
		/// controller's ImageList. An empty name or an index outside 0 to Images.Count-1 stores
		/// DBNull instead.
		/// </summary>
		private void UpdateIconIndexes(DSWorkflow ds)
        {  
            string iconIndexField = "projectInfoIconIndex";
            string mappedIconName ;
            int imageIndex;

            foreach (DSWorkflow.CProjectInfo row in ds.CProjectInfoTable)
            { 
                mappedIconName = row.mIcon;
                if (mappedIconName == string.Empty || mappedIconName.Length == 0)
                    row[iconIndexField] = DBNull.Value;
                else
                {
                    imageIndex = ResourceUtility.GetImage(mappedIconName, _ctrl.ImageList, _ctrl.ImageMap);
                    if (imageIndex >= 0 && imageIndex < _ctrl.ImageList.Images.Count)
                        row[iconIndexField] = imageIndex;
                    else
                        row[iconIndexField] = DBNull.Value;
                }
            }

            // Reset grid columns
            this.colTemplateImage.ImageList = _ctrl.ImageList;
			// Both image columns get the image list because either table style may be the active
			// one.
			this.imageColumn1.ImageList = _ctrl.ImageList;
        }
		#endregion </PRIVATE>
		#endregion </METHODS>
	}
}
