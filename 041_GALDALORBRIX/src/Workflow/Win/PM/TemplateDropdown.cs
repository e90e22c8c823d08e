/*
 * Combo box listing the names of active templates, loaded on the first drop-down or when
 * SelectedTemplate is set. The names are fetched once into a static list shared by every instance.
 * Each instance copies the list into its own items, after a leading empty entry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Workflow.Win.PM
{
    public partial class TemplateDropdown : SimpleToolBase
    {
        /// <summary>
        /// Static, so one fetch serves all instances; it stays null until Bind runs with a
        /// DesktopController available.
        /// </summary>
        static List<string> _templateNames;

        public TemplateDropdown()
        {
            InitializeComponent();
        }

        public override void EnterTool()
        {
            base.EnterTool();
        }

        public void Clear()
        {
            // With no selection, SelectedTemplate returns an empty string.
            cbTemplates.SelectedIndex = -1;
        }

        [System.ComponentModel.Browsable(false)]
        public string SelectedTemplate
        {
            get
            {
                if (cbTemplates.SelectedIndex == -1) return "";
                else return (string)cbTemplates.SelectedItem;
            }
            set
            {
                // Binds before selecting so that the items exist when a value is set before the
                // list has ever been opened.
                Bind();
                cbTemplates.SelectedItem = value;
            }
        }

        private void Bind()
        {
            // Queries activities with the template-name pattern "%" and only active templates,
            // then reads the template names from the project info table, sorted by name.
            if (_templateNames == null && this.DesktopController != null)
            {
                WorkflowCF c = new WorkflowCF(this.DesktopController.ConnectionType, this.DesktopController.UserInfo);

                ContextPropertyCollection properties = new ContextPropertyCollection();
                properties.Add("CProjectInfo.mTemplateName", new ContextProperty("CProjectInfo.mTemplateName", "%"));
                properties.Add("ActiveTemplatesOnly", new ContextProperty("ActiveTemplatesOnly", true, PropertyType.Boolean, ""));
                DSWorkflow wds = c.GetActivities(properties.GetCommaSeparatedContext(), true, true);

                DataView dv = new DataView(wds.CProjectInfoTable);
                dv.Sort = "mTemplateName";

                _templateNames = new List<string>();

                foreach (DataRowView drv in dv)
                {
                    DSWorkflow.CProjectInfo row = (DSWorkflow.CProjectInfo)drv.Row;
                    _templateNames.Add(row.mTemplateName);                    
                }

            }

            // Fills the items only once per instance, so repeated Bind calls do not add
            // duplicates. The empty first entry lets the user go back to no template.
            if (cbTemplates.Items.Count == 0 && _templateNames != null)
            {
                cbTemplates.Items.Add("");
                cbTemplates.Items.AddRange(_templateNames.ToArray());
            }
        }

        private void cbTemplates_DropDown(object sender, EventArgs e)
        {
            if (cbTemplates.Items.Count == 0) Bind();
        }
    }
}
