/*
 * Turns a template search into one chosen template. Search reads the ActiveTemplatesOnly and
 * FilterTemplates flags from the tool context and queries templates through the workflow query
 * facade, using name, category and version prefixes. It can then narrow the project-info rows with
 * a service-access row filter. When exactly one row remains, the first activity linked to it is
 * returned directly and its execute-service ID is written into the tool context. Otherwise a modal
 * selection dialog is shown with the queried dataset and the same flags. The facade and security
 * integrator are both held in fields and resolved on access.
 */
namespace GALDALOR.BRIX.Workflow.Win
{
    #region Using directives

    using System.Data;
    using System.Text;
    using GALDALOR.BRIX.Win.PLA;
    using System;
    using GALDALOR.BRIX.Basis;
    using GALDALOR.BRIX.Win;
    using System.Windows.Forms;
    using GALDALOR.BRIX.Win.Toolbox;






    #endregion

    public class TemplateSearcher : SearcherBase
    {
        public TemplateSearcher()
        {

        }

        #region IFacadeClient Members
        /// <summary>
        /// Passed by reference, together with the desktop controller, to
        /// ClientCommon.ResolveClientFacade on every access to ClientFacade.
        /// </summary>
        protected IWorkflow _facade = null;
        protected IWorkflow ClientFacade
        {
            get
            {
                return ClientCommon.ResolveClientFacade(ref _facade, base.DesktopController);
            }
        }

        protected IWorkflowQueries ClientQueryFacade
        {
            get
            {
                // The as cast yields null when the resolved facade does not implement
                // IWorkflowQueries.
                return (ClientFacade as IWorkflowQueries);
            }
        }
        #endregion

        #region SearcherBase overrides

        #region Member Variables
        private IOrganisation _securityIntegrator = null;
        private IOrganisation SecurityIntegrator
        {
            get
            {
                // Caches the integrator after the first non-null result; a null result is
                // requested again on the next access.
                if (null == _securityIntegrator)
                {
                    _securityIntegrator = WFBasisCommonClient.SecurityIntegratorClient(base.DesktopController);
                }
                return _securityIntegrator;
            }
        }
        #endregion

		
        public override SearchItem Search(
            SearchItem currentItem,
            SearchItem searchItem)
        {
            // Defaults are active templates only and no service filtering, unless the tool context
            // overrides them.
            bool activeTemplates = true;
            bool filterTemplates = false;
            if (base.ToolContext.ContainsKey("ActiveTemplatesOnly"))
            {
                // A direct cast, so a non-bool value here throws, unlike FilterTemplates below.
                activeTemplates = (bool)base.ToolContext["ActiveTemplatesOnly"].Value;
            }
            if (base.ToolContext.ContainsKey("FilterTemplates"))
            {
                try
                {
                    // A missing or non-bool value is swallowed and leaves filterTemplates false.
                    filterTemplates = (bool)base.ToolContext["FilterTemplates"].Value;
                }
                catch
                {
                }
            }

            Cursor crs = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            DSWorkflow ds = this.SearchTemplates(searchItem, activeTemplates);
            DataView dv = new DataView(ds.CProjectInfoTable);

            // Add Service Access filter
            if (filterTemplates == true)
            {
                // TemplateFilter returns an empty string when BRIX security auth is off, and an
                // empty RowFilter leaves every row visible.
                dv.RowFilter = TemplateFilter();
            }

            Cursor.Current = crs;

            // Counts rows visible through the filter, so a single matching template skips the
            // dialog, while zero or several open it.
            if (dv.Count == 1)
            { 
                DataRowView drv = dv[0];
                DSWorkflow.CProjectInfo cProjectInfo = (drv.Row as DSWorkflow.CProjectInfo);
                
                DSWorkflow.CActivity cTemplate = null;
                
                // Linear scan for the first activity whose rProjectInfo equals the row's C_OID; if
                // none matches, cTemplate stays null.
                foreach (DSWorkflow.CActivity template in ds.CActivityTable.Rows)
                {
                    if (template.rProjectInfo == cProjectInfo.C_OID)
                    {
                        cTemplate = template;
                        break;
                    }
                }

                TemplateSecurityIntegration.UpdateToolContext(ToolContext, cTemplate);

                // Name, category and version come from the linked project info, the same fields
                // SearchTemplates matched against.
                return new SearchItem(cTemplate.C_OID, cTemplate.rCProjectInfo.mTemplateName, cTemplate.rCProjectInfo.mTemplateCategory, cTemplate.rCProjectInfo.mTemplateVersion);
            }
            else
            {
                // The dialog gets the whole queried dataset, not the DataView's row filter;
                // FilterTemplates is handed over as a flag instead.
                return ShowSearchDialog(ds, currentItem, searchItem, activeTemplates, filterTemplates);
            }

        }
		/// <summary>
        /// This methode activeTemplates and filterTemplates parameters are required to be passed to ShowSearchDialog methode
        /// as these properties are set on the parent form and the have to be copied over to the newly opened search template dialog.
        /// </summary>
        private SearchItem ShowSearchDialog(
            DSWorkflow ds,
            SearchItem currentItem,
            SearchItem searchItem, 
            bool	activeTemplates,
            bool	filterTemplates)
        {
            SearchTemplateTool tool = new SearchTemplateTool();
            tool.SearchActiveTemplates = activeTemplates;
            tool.SearchItem = searchItem;

            // Shows the active-templates check box unless the context sets
            // DisplayCHBActiveTemplates to false.
            bool displayHCB = true;
            if( base.ToolContext.ContainsKey( "DisplayCHBActiveTemplates" ) )
            {
                displayHCB = (bool)base.ToolContext[ "DisplayCHBActiveTemplates" ].Value;
            }
            
            tool.DisplayActiveTemplateCheckBox = displayHCB;
            tool.FilterTemplates = filterTemplates;

            
            // The query result can only be merged into a PMActivityListController, so any other
            // controller type fails here before a form is created.
            PMActivityListController controller = tool.Controller as PMActivityListController;
            if (controller == null)
            {
                throw new InvalidOperationException("Expected TemplateSearchTool's controller to be of type PMActivityListController.");
            }
            controller.MergeDataSet(ds);


            ToolForm form = new ToolForm(base.DesktopController);
            // The searcher's own ToolContext instance is passed, not a copy.
            form.SetToolChild(tool, ToolContext, null);
            form.StartPosition = FormStartPosition.CenterParent;
            form.Text = "Select Template";
            form.ShowButtons = true;

		    // The form's OK and Cancel buttons exist only after SetToolChild and are handed to the
		    // tool so it can work with them.
		    tool.ButtonOK = form.ButtonOK;
            tool.ButtonCancel = form.ButtonCancel;
        
            form.ShowDialog();

            // Stays null when the dialog is cancelled or the tool's selection has an empty OID.
            SearchItem requestedItem = null;
            if (form.DialogResult == DialogResult.OK)
            {

                if (tool.SearchItem.OID != Guid.Empty)
                {
                    requestedItem = tool.SearchItem;
                }
            }
            form.Dispose();

            return requestedItem;
        }

        /// <summary>
        /// Each non-empty search field becomes a prefix pattern with "%" appended: Name "Inv" gives
        /// "Inv%" on the template name, ID on the category, ID2 on the version. Empty fields are
        /// left out. ActiveTemplatesOnly is always added as a boolean, and the whole context is
        /// serialized into one comma-separated string for GetActivities.
        /// </summary>
        private DSWorkflow SearchTemplates(SearchItem searchItem, bool activeTemplates)
        {
            ContextPropertyCollection ctx = new ContextPropertyCollection();
            if (searchItem.Name != String.Empty)
            {
                ctx.Add("CProjectInfo.mTemplateName", new ContextProperty("CProjectInfo.mTemplateName", searchItem.Name + "%"));
            }
            if (searchItem.ID != String.Empty)
            {
                ctx.Add("CProjectInfo.mTemplateCategory", new ContextProperty("CProjectInfo.mTemplateCategory", searchItem.ID + "%"));
            }
            if (searchItem.ID2 != String.Empty)
            {
                ctx.Add("CProjectInfo.mTemplateVersion", new ContextProperty("CProjectInfo.mTemplateVersion", searchItem.ID2 + "%"));
            }

            ctx.Add("ActiveTemplatesOnly", new ContextProperty("ActiveTemplatesOnly", activeTemplates, PropertyType.Boolean));


            // GetActivities call returns us only those templates which are not
            // tagged as being WFDataCorrection.
            string filter = ctx.GetCommaSeparatedContext();
            return ClientQueryFacade.GetActivities(filter, true, true);
        }
        #endregion

        /// <summary>
        /// Builds a DataView filter expression that keeps templates with an empty service ID plus
        /// those whose service ID is one of the user's services. For services "A" and "B'C" it
        /// returns "mTemplateServiceId = '' OR mTemplateServiceId = 'A' OR mTemplateServiceId =
        /// 'B''C'"; an empty array leaves only the first clause.
        /// </summary>
        public string TemplateFilter() 
        {
            StringBuilder sb = new StringBuilder();

            // With BRIX security auth off, the empty string disables filtering.
            if (false == BasisCommon.UseBrixSecurityAuth)
            {
                return sb.ToString();
            }

            // Get the service associated with the user
            string[] groupArray = SecurityIntegrator.GetServicesForUser(base.DesktopController.UserInfo.UserName);

            // Construct the filter string
            sb.Append("mTemplateServiceId = ''");
            for (int count = 0; count < groupArray.Length; count++) 
            {
                sb.Append(" OR ");
                sb.Append("mTemplateServiceId = '");
                // Single quotes are doubled to stay valid inside the filter literal; a null entry
                // appends nothing, giving another empty-ID clause.
                sb.Append(groupArray[count] == null ? null : groupArray[count].Replace("'", "''"));
                sb.Append("'");
            }
            
            return sb.ToString();
        }
    }
}
