/*
 * An administrator picks a group with a responsible selector, sees whether that group has a
 * worklist, and can define one. When a selector search completes, the handler asks
 * PMAdminWorklistController whether the chosen group has a worklist. It then ticks the checkbox to
 * match and enables exactly one of the Create and Remove buttons. Both buttons are disabled again
 * on each entry, so neither can be used until a search has completed. Remove only shows a message
 * box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Win.Toolbox;
using GALDALOR.BRIX.Win;
using GALDALOR.BRIX.Security;

namespace GALDALOR.BRIX.Workflow.Win.PM
{
    /// <summary>
    /// AdministrateWorklists.
    /// </summary>
    public class AdministrateWorklists : CtrlToolBase
    {

        #region fields.

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Created lazily by the Controller getter; a value of any other type assigned through the
        /// setter becomes null and is replaced on the next get.
        /// </summary>
        private PMAdminWorklistController _ctrl;
        private GALDALOR.BRIX.Workflow.Win.PM.ResponsibleSelector responsibleSelector1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonCreate;
        private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.CheckBox checkBoxHasWorklist;
        private GALDALOR.BRIX.Win.Toolbox.FunGuiStandard funGuiStandard1;

        #endregion fields.

        #region constructors.

        /// <summary>
        /// Initializes a new instance of <see cref="AdministrateWorklists"/> 
        /// </summary>
        public AdministrateWorklists()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        #endregion constructors.

        #region methods.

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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.responsibleSelector1 = new GALDALOR.BRIX.Workflow.Win.PM.ResponsibleSelector();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonCreate = new System.Windows.Forms.Button();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.funGuiStandard1 = new GALDALOR.BRIX.Win.Toolbox.FunGuiStandard(this.components);
            this.checkBoxHasWorklist = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // responsibleSelector1
            // 
            this.responsibleSelector1.AutoSearch = true;
            this.responsibleSelector1.BackColor = System.Drawing.Color.White;
            this.responsibleSelector1.FindID2ButtonText = "Find";
            this.responsibleSelector1.FindIDButtonText = "F&ind";
            this.responsibleSelector1.FindNameButtonText = "Fi&nd";
            this.responsibleSelector1.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.responsibleSelector1.ForeColor = System.Drawing.Color.Black;
            this.responsibleSelector1.LabelID = "Alia&s:";
            this.responsibleSelector1.LabelName = "Na&me:";
            this.responsibleSelector1.Location = new System.Drawing.Point(8, 56);
            this.responsibleSelector1.Name = "responsibleSelector1";
            this.responsibleSelector1.SelectedOID = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.responsibleSelector1.Size = new System.Drawing.Size(480, 64);
            this.responsibleSelector1.TabIndex = 0;
            this.responsibleSelector1.TextID = "";
            this.responsibleSelector1.TextID2 = "";
            this.responsibleSelector1.TextName = "";
            this.responsibleSelector1.ToolContext = null;
            this.responsibleSelector1.SearchIsCompleted +=
                new GALDALOR.BRIX.Win.Toolbox.Selector.SearchEventHandler(this.responsibleSelector1_SearchIsCompleted);

            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Verdana", 12F);
            this.label1.Location = new System.Drawing.Point(0, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(504, 23);
            this.label1.TabIndex = 1;
            this.label1.Tag = "h2";
            this.label1.Text = "Define Worklist for Group:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonCreate
            // 
            this.buttonCreate.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(212)), ((System.Byte)(208)), ((System.Byte)(200)));
            this.buttonCreate.Location = new System.Drawing.Point(8, 176);
            this.buttonCreate.Name = "buttonCreate";
            this.buttonCreate.Size = new System.Drawing.Size(104, 20);
            this.buttonCreate.TabIndex = 2;
            this.buttonCreate.Text = "&Define Worklist";
            this.buttonCreate.Click += new System.EventHandler(this.buttonCreate_Click);
            // 
            // buttonRemove
            // 
            this.buttonRemove.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(212)), ((System.Byte)(208)), ((System.Byte)(200)));
            this.buttonRemove.Location = new System.Drawing.Point(120, 176);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(112, 20);
            this.buttonRemove.TabIndex = 3;
            this.buttonRemove.Text = "&Remove Worklist";
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // funGuiStandard1
            // 
            this.funGuiStandard1.Control = this;
            // 
            // checkBoxHasWorklist
            // 
            this.checkBoxHasWorklist.Location = new System.Drawing.Point(8, 128);
            this.checkBoxHasWorklist.Name = "checkBoxHasWorklist";
            this.checkBoxHasWorklist.Size = new System.Drawing.Size(192, 24);
            this.checkBoxHasWorklist.TabIndex = 4;
            this.checkBoxHasWorklist.Text = "Has Worklist";
            // 
            // AdministrateWorklists
            // 
            this.Controls.Add(this.checkBoxHasWorklist);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.buttonCreate);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.responsibleSelector1);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "AdministrateWorklists";
            this.Size = new System.Drawing.Size(504, 216);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Gets or sets the controller.
        /// </summary>
        public override GALDALOR.BRIX.Win.PLA.IController Controller
        {
            get
            {
                if (_ctrl == null) _ctrl = new PMAdminWorklistController();
                return _ctrl;
            }
            set
            {
                _ctrl = value as PMAdminWorklistController;
            }
        }

        /// <summary>
        /// this method overrides the one in the base class.
        /// </summary>
        public override void EnterTool()
        {
            base.EnterTool();
            // Both buttons stay off until the selector's SearchIsCompleted handler decides which
            // one applies.
            this.buttonCreate.Enabled = false;
            this.buttonRemove.Enabled = false;
            // When BRIX security users are not in use, the selector and checkbox are disabled, so
            // the user cannot pick a group here.
            if (!GALDALOR.BRIX.Basis.BasisCommon.UseBrixSecurityUsers)
            {
                this.checkBoxHasWorklist.Enabled = false;
                this.responsibleSelector1.Enabled = false;
            }
            // Uses _ctrl directly, so the controller must already exist through the Controller
            // property when this line runs.
            _ctrl.ToolContext.Add("SearchInGroups", new GALDALOR.BRIX.Basis.ContextProperty
                ("SearchInGroups", true, GALDALOR.BRIX.Basis.PropertyType.Boolean, "SearchInGroups"));
        }

        #region event handlers.

        private void buttonCreate_Click(object sender, System.EventArgs e)
        {
            // Passes the name and ID of the current selection; this button is enabled only after a
            // completed search found no group worklist.
            _ctrl.CreateWorklist(this.responsibleSelector1.SelectedName, this.responsibleSelector1.SelectedID);
        }

        private void responsibleSelector1_SearchIsCompleted(object sender, SearchEventArgs e)
        {
            bool hasGroupWL = false;
            // With no selection (empty OID) the controller is not asked, and the result counts as
            // no worklist, which enables Create.
            if (this.responsibleSelector1.SelectedOID != Guid.Empty)
            {
                hasGroupWL = _ctrl.HasGroupWorklist(this.responsibleSelector1.SelectedName, this.responsibleSelector1.SelectedID);
            }
            this.checkBoxHasWorklist.Checked = hasGroupWL;
            // Exactly one of the two buttons is enabled, depending on whether a worklist exists:
            // Remove when it does, Create when it does not.
            if (hasGroupWL)
            {
                this.buttonRemove.Enabled = true;
                this.buttonCreate.Enabled = false;
            }
            else
            {
                this.buttonCreate.Enabled = true;
                this.buttonRemove.Enabled = false;
            }
        }

        private void buttonRemove_Click(object sender, System.EventArgs e)
        {
            MessageBox.Show("Not implemented");
        }
        #endregion

        #endregion methods.
    }
}
