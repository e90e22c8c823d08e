/*
 * A Windows Forms tool shows a template search control under a toolbar and acts on the template
 * selected in that control. It can flip the template's active flag, delete it after a
 * confirmation, export it to an XML file, import one or more files, or open a process editor
 * window. Each button handler calls one private method. That method reads the current selection,
 * passes the work to the PMActivityListController in _ctrl, and shows any exception in a message
 * box instead of rethrowing it. After a successful delete or an import, the search is run again so
 * the result list shows the change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.BRIX.Win.PLA;
using static GALDALOR.BRIX.Workflow.DSWorkflow;
using GALDALOR.BRIX.Basis;
namespace GALDALOR.BRIX.Workflow.Win.PM
{
    /// <summary>
    /// Administration tool for Templates.
    /// </summary>
    public class AdministrateTemplateTool : CtrlToolBase
    {
        /// <summary>
        /// Looked up in the tool context or the app settings when the tool is entered; if the key
        /// is absent, the editor button stays visible because the default is true.
        /// </summary>
        private const string ShowProcessEditorOperationKey = "ShowProcessEditorOperation";

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The private methods use this field directly rather than the Controller property, so a
        /// controller must have been created or assigned through Controller before they run.
        /// </summary>
        private PMActivityListController _ctrl;
        private GALDALOR.BRIX.Win.Toolbox.FunGuiStandard funGuiStandard1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButtonEditor;
        private System.Windows.Forms.ToolStripButton toolStripButtonImport;
        private System.Windows.Forms.ToolStripButton toolStripButtonExport;
        private System.Windows.Forms.ToolStripButton toolStripButtonActivate;
        private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
        private SearchTemplateTool searchTemplateTool1;

        /// <summary>
        /// Initializes a new instance of <see cref="AdministrateTemplateTool"/> 
        /// </summary>
        public AdministrateTemplateTool()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The search control fills the area below the 25-pixel toolbar, and the toolbar lays out
        /// its items right to left. Double-clicking a template in the search control runs the same
        /// handler as the Activate button.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdministrateTemplateTool));
            this.funGuiStandard1 = new GALDALOR.BRIX.Win.Toolbox.FunGuiStandard(this.components);
            this.searchTemplateTool1 = new SearchTemplateTool();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonEditor = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonImport = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonExport = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonActivate = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // funGuiStandard1
            // 
            this.funGuiStandard1.Control = this;
            // 
            // searchTemplateTool1
            // 
            this.searchTemplateTool1.BackColor = System.Drawing.Color.White;
            this.searchTemplateTool1.ButtonCancel = null;
            this.searchTemplateTool1.ButtonOK = null;
            this.searchTemplateTool1.DisplayActiveTemplateColumn = false;
            this.searchTemplateTool1.DisplaySearchOptions = true;
            this.searchTemplateTool1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.searchTemplateTool1.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.searchTemplateTool1.ForeColor = System.Drawing.Color.Black;
            this.searchTemplateTool1.Location = new System.Drawing.Point(0, 25);
            this.searchTemplateTool1.Name = "searchTemplateTool1";
            this.searchTemplateTool1.SearchItem = null;
            this.searchTemplateTool1.Size = new System.Drawing.Size(608, 343);
            this.searchTemplateTool1.TabIndex = 0;
            this.searchTemplateTool1.DoubleClickTemplate += new System.EventHandler(this.buttonUpdateStatus_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonEditor,
            this.toolStripButtonImport,
            this.toolStripButtonExport,
            this.toolStripButtonDelete,
            this.toolStripButtonActivate});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.toolStrip1.Size = new System.Drawing.Size(608, 25);
            this.toolStrip1.TabIndex = 1;
            // 
            // toolStripButtonEditor
            // 
            this.toolStripButtonEditor.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonEditor.Image")));
            this.toolStripButtonEditor.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonEditor.Name = "toolStripButtonEditor";
            this.toolStripButtonEditor.Size = new System.Drawing.Size(95, 22);
            this.toolStripButtonEditor.Text = "Process E&ditor";
            this.toolStripButtonEditor.Click += new System.EventHandler(this.toolStripButtonEditor_Click);
            // 
            // toolStripButtonImport
            // 
            this.toolStripButtonImport.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonImport.Image")));
            this.toolStripButtonImport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonImport.Name = "toolStripButtonImport";
            this.toolStripButtonImport.Size = new System.Drawing.Size(56, 22);
            this.toolStripButtonImport.Text = "I&mport";
            this.toolStripButtonImport.Click += new System.EventHandler(this.toolStripButtonImport_Click);
            // 
            // toolStripButtonExport
            // 
            this.toolStripButtonExport.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonExport.Image")));
            this.toolStripButtonExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonExport.Name = "toolStripButtonExport";
            this.toolStripButtonExport.Size = new System.Drawing.Size(57, 22);
            this.toolStripButtonExport.Text = "&Export";
            this.toolStripButtonExport.Click += new System.EventHandler(this.toolStripButtonExport_Click);
            // 
            // toolStripButtonActivate
            // 
            this.toolStripButtonActivate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonActivate.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonActivate.Image")));
            this.toolStripButtonActivate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonActivate.Name = "toolStripButtonActivate";
            this.toolStripButtonActivate.Size = new System.Drawing.Size(84, 22);
            this.toolStripButtonActivate.Text = "&Active/Inactive";
            this.toolStripButtonActivate.Click += new System.EventHandler(this.toolStripButtonActivate_Click);
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDelete.Image")));
            this.toolStripButtonDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Size = new System.Drawing.Size(58, 22);
            this.toolStripButtonDelete.Text = "&Delete";
            this.toolStripButtonDelete.ToolTipText = "Delete the selected template";
            this.toolStripButtonDelete.Click += new System.EventHandler(this.toolStripButtonDelete_Click);
            // 
            // AdministrateTemplateTool
            // 
            this.Controls.Add(this.searchTemplateTool1);
            this.Controls.Add(this.toolStrip1);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "AdministrateTemplateTool";
            this.Size = new System.Drawing.Size(608, 368);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        /// <summary>
        /// Gets or sets the controller.
        /// </summary>
        public override GALDALOR.BRIX.Win.PLA.IController Controller
        {
            get
            {
                // Creates a default controller on first read, so the getter never returns null.
                if (_ctrl == null) _ctrl = new PMActivityListController();
                return _ctrl;
            }
            set
            {
                // A controller of any other type becomes null here; the next get then replaces it
                // with a new PMActivityListController.
                _ctrl = value as PMActivityListController;
            }
        }
        /// <summary>
        /// this method overrides the one in the base class.
        /// </summary>
        public override void EnterTool()
        {
            // Admin mode turns on the active-template checkbox and column, which the designer
            // setup leaves off.
            searchTemplateTool1.DisplayActiveTemplateCheckBox = true;
            searchTemplateTool1.DisplayActiveTemplateColumn = true;
            base.EnterTool();
            // Reading Controller here also creates the controller if none was assigned, which the
            // private methods that use _ctrl rely on.
            bool showEditorButtion = BxContext.GetBoolValueFromContextOrAppSettings(
                AdministrateTemplateTool.ShowProcessEditorOperationKey, this.Controller.ToolContext, true);
            this.toolStripButtonEditor.Visible = showEditorButtion;
        }

        public override void AfterLeave()
        {
            // Resets the search control whenever the user leaves the tool.
            searchTemplateTool1.Clear();
            base.AfterLeave();
        }

        /// <summary>
        /// If shortcuts are enabled or not. The default value is Enabled.
        /// </summary>
        public override GALDALOR.BRIX.Win.PLA.ShortCutVisualisationEnum ShortcutsVisualisation
        {
            get
            {
                return GALDALOR.BRIX.Win.PLA.ShortCutVisualisationEnum.FlatHorizontalToolBar;
            }
        }
        #region Private Functions
        private void UpdateTemplateInfo()
        {
            try
            {
                DSWorkflow.CActivity template = this.searchTemplateTool1.SelectedTemplate;
                // With no selection nothing happens and no message is shown.
                if (template == null) return;
                // Inverts the current flag, for example active true sends false. Category and
                // version are passed unchanged.
                bool active = !template.rCProjectInfo.mTemplateActive;
                _ctrl.UpdateTemplateAdminInfo(template.C_OID,
                    template.rCProjectInfo.mTemplateCategory,
                    template.rCProjectInfo.mTemplateVersion, active);
                // The local copy changes only after the controller call returns. If that call
                // throws, the catch shows the error and the flag keeps its old value.
                template.rCProjectInfo.mTemplateActive = active;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot update the template: " + ex.Message,
                    "Error updating template", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void DeleteTemplate()
        {
            try
            {
                DSWorkflow.CActivity template = this.searchTemplateTool1.SelectedTemplate;
                if (template == null) return;
                CProjectInfo projInfo = template.rCProjectInfo;
                // Button2 is the default, so pressing Enter picks Cancel and does not delete.
                DialogResult result = MessageBox.Show(String.Format(
                    "Do you want to delete the template?\n   Name: {0}\n   Category: {1}\n   Version: {2}",
                    projInfo.mTemplateName, projInfo.mTemplateCategory, projInfo.mTemplateVersion),
                    "Delete template",
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                if (result == DialogResult.OK)
                {
                    string errMsg;
                    // The controller takes an array, so the single template is wrapped in a
                    // one-element array. A failure is reported through the return value and
                    // errMsg, and errMsg is shown below.
                    bool success = _ctrl.DeleteProcesses(new DSWorkflow.CActivity[] { template }, out errMsg);
                    if (success)
                        //delete template from result list
                        searchTemplateTool1.SearchTemplates();
                    else
                        MessageBox.Show("Delete failed: " + errMsg, "Delete failed",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot delete the template: " + ex.Message,
                    "Error deleting template", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ExportTemplate()
        {
            try
            {
                DSWorkflow.CActivity template = this.searchTemplateTool1.SelectedTemplate;
                if (template == null) return;
                Guid oid = template.C_OID;
                // A template whose OID is Guid.Empty is skipped without any message.
                if(oid == Guid.Empty) return;
                SaveFileDialog dlgSave = new System.Windows.Forms.SaveFileDialog();
                dlgSave.Filter = "Workflow templates (*.xml)|*.xml|All Files (*.*)|*.*";
                dlgSave.DefaultExt = ".xml";
                DialogResult result = dlgSave.ShowDialog();
                if (result == DialogResult.OK)
                    _ctrl.ExportProcess(oid, dlgSave.FileName);
                // The dialog is disposed whether the user confirmed or cancelled.
                dlgSave.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot export the template: " + ex.Message,
                    "Error exporting template", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ImportTemplate()
        {
            try
            {
                OpenFileDialog dlgOpen = new OpenFileDialog();
                dlgOpen.CheckFileExists = true;
                dlgOpen.CheckPathExists = true;
                dlgOpen.DefaultExt = ".xml";
                dlgOpen.Filter = "Workflow templates (*.xml)|*.xml|All Files (*.*)|*.*";
                // With Multiselect on, FileNames can hold several paths, and all of them go to the
                // controller in one call.
                dlgOpen.Multiselect = true;
                dlgOpen.Title = "Choose the template(s) to import";
                DialogResult result = dlgOpen.ShowDialog();
                if (result == DialogResult.OK)
                {
                    _ctrl.ImportTemplate(dlgOpen.FileNames);
                    // Reruns the search so the imported templates appear in the list.
                    searchTemplateTool1.SearchTemplates();
                }
                dlgOpen.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot import the template(s): " + ex.Message,
                    "Error importing template(s)", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ShowTemplateEditor()
        {
            try
            {
                // The editor is named by an assembly-qualified type string and a fixed window Guid
                // and opened through the desktop controller. The selected template is not passed
                // to it.
                string toolClass = "GALDALOR.BRIX.Workflow.Win.ProcessEditorMain,GALDALOR.BRIX.Components.Win";
                Guid processEditorId = new Guid("44D8572B-1D09-467c-81B4-CA28C68A9328");
                this.Controller.DesktopController.CreateNewWindow(toolClass, processEditorId, null);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot start the template editor: " + ex.Message,
                    "Error starting template editor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region EventHandlers
        /// <summary>
        /// Wired to the search control's DoubleClickTemplate event, so a double-click toggles the
        /// active flag just as the Activate button does.
        /// </summary>
        private void buttonUpdateStatus_Click(object sender, EventArgs e)
        {
            UpdateTemplateInfo();
        }
        private void toolStripButtonActivate_Click(object sender, EventArgs e)
        {
            UpdateTemplateInfo();
        }
        private void toolStripButtonDelete_Click(object sender, EventArgs e)
        {
            DeleteTemplate();
        }
        private void toolStripButtonExport_Click(object sender, EventArgs e)
        {
            ExportTemplate();
        }
        private void toolStripButtonImport_Click(object sender, EventArgs e)
        {
            ImportTemplate();
        }
        private void toolStripButtonEditor_Click(object sender, EventArgs e)
        {
            ShowTemplateEditor();
        }
        #endregion
    }
}
