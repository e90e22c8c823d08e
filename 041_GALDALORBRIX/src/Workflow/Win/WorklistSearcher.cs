/*
 * Looks up worklists by responsible name or ID and returns the chosen one as a SearchItem. Search
 * returns null when both name and ID are empty. It reads, then always removes, a SearchUnique flag
 * from the tool context and queries either the worklist for that exact responsible or all matching
 * worklists. A single hit is returned directly; otherwise a modal dialog, fed the result through
 * WorklistSearchController, lets the user pick. GetContext turns a chosen item into the
 * WorklistOID, WorklistID and WorklistName context entries.
 */
namespace GALDALOR.BRIX.Workflow.Win
{
    #region Using directives

    using System.Windows.Forms;
    using GALDALOR.BRIX.Basis;
    using GALDALOR.BRIX.Win;
    using GALDALOR.BRIX.Win.PLA;
    using GALDALOR.BRIX.Win.Toolbox;

    #endregion

    public class WorklistSearcher : SearcherBase
    {
        /// <summary>
        /// Shared by ClientFacade and Search, both of which pass it by reference to
        /// ClientCommon.ResolveClientFacade.
        /// </summary>
        private IWorkflow _facade = null;

        public WorklistSearcher()
        {

        }

        public IWorkflowQueries ClientFacade
        {
            get
            {
                // The as cast yields null when the facade does not implement IWorkflowQueries.
                return ClientCommon.ResolveClientFacade(ref _facade, base.DesktopController) as IWorkflowQueries;
            }
        }
		
		public override SearchItem Search(
            SearchItem currentItem,
            SearchItem searchItem)
        {

            // Nothing to search for, so no query is made.
            if (searchItem.Name.Length == 0 && searchItem.ID.Length == 0)
                return null;

            Cursor crs = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
            
            DSWorkflow ds = null;
            bool searchUnique = false;

            if (ToolContext.ContainsKey("SearchUnique"))
            {
                try
                {
                    // A non-bool value leaves searchUnique false.
                    searchUnique = (bool)ToolContext["SearchUnique"].Value;
                }
                catch (System.Exception)
                {
                    // failure here is not important.
                }
                finally
                {
                    // This needs to be removed since this tool and its context is
                    // used for value maps.
                    ToolContext.Remove("SearchUnique");
                }
            }

            // Get worklists from database
            IWorkflow facade = ClientCommon.ResolveClientFacade(ref _facade, base.DesktopController);
            // A null facade ends the search with no result.
            if (facade == null)
                return null;

            

            // Unique mode asks the facade for the worklist of exactly this responsible; otherwise
            // the query facade's GetWorklists is used, as in WorklistSearchController.
            if (searchUnique)
                ds  = facade.GetWorklistForResponsible(searchItem.Name, searchItem.ID, false, false);
            else
                ds = ClientFacade.GetWorklists(searchItem.Name, searchItem.ID);

			Cursor.Current = crs;

            // Show search dialog listing the worklists returned. If only one worklist
            // was returned, just return it
            if (ds.CWorkListTable.Rows.Count == 1)
            {
                DSWorkflow.CWorkList worklist = (ds.CWorkListTable[0] as DSWorkflow.CWorkList);
                // Maps the responsible name to Name and the responsible ID to ID, leaving ID2
                // empty.
                return new SearchItem(worklist.C_OID, worklist.mResponsibleName, worklist.mResponsibleId, string.Empty);
            }
            else
            {
                return ShowSearchDialog(ds, currentItem, searchItem);
            }
        }

		public override SearchItem Search(SearchItem currentItem
			, string searchCriteria
			, ShowDialogEnum showDialog)
		{
			// One criteria string fills both ID and Name, so either field can match; the work
			// passes on to the Search overload that takes showDialog.
			SearchItem searchItem = new SearchItem();
			searchItem.ID = searchCriteria;
			searchItem.Name = searchCriteria;
			return Search( currentItem, searchItem, showDialog );
		}

        /// <summary>
        /// Called to retrieve the context string of a SearchItem.
        /// Context string is assumed to have the following attributes:
        /// WorklistOID - Oid of the worklist. Property type is oid
        /// WorklistID - Property type is string
        /// WorklistName - Property type is string 
        /// </summary>
        /// <param name="item">The SearchItem whose context string is to be returned.</param>
        /// <returns>A context string describing the SearchItem.</returns>
        public override ContextPropertyCollection GetContext(SearchItem item)
        {
            // Capacity three for the three keys below; each property also carries item.Name as its
            // last argument.
            ContextPropertyCollection ctx = new ContextPropertyCollection(3);

            ctx.Add(WorklistOIDKey, new ContextProperty(WorklistOIDKey, item.OID, PropertyType.Guid, item.Name));
            ctx.Add(WorklistIDKey, new ContextProperty(WorklistIDKey, item.ID, PropertyType.String, item.Name));
            ctx.Add(WorklistNameKey, new ContextProperty(WorklistNameKey, item.Name, PropertyType.String, item.Name));

            return ctx;
        }
				
		private SearchItem ShowSearchDialog(DSWorkflow ds, SearchItem currentItem, SearchItem searchItem)
		{
			WorklistSearchTool tool = new WorklistSearchTool();
            WorklistSearchController controller = tool.Controller as WorklistSearchController;
            // Checked before the form is built, so a wrong controller type fails before anything
            // is shown.
            if (controller == null)
            {
                throw new System.InvalidOperationException("Expected WorklistSearchTool's controller to be of type WorklistSearchController.");
            }

            tool.SearchItem = searchItem;
            controller.MergeDataSet(ds);


			ToolForm form = new ToolForm(base.DesktopController);
            form.ShowButtons = true;
            form.ShowInTaskbar = false;
			form.StartPosition = FormStartPosition.CenterParent;
			form.Text = "Select Responsible";
            // The dialog gets the result of ToolContext.Copy() rather than the searcher's own
            // collection, which TemplateSearcher passes instead.
            form.SetToolChild(tool, ToolContext.Copy(), null);

 			tool.ButtonOK = form.ButtonOK;
            tool.ButtonCancel = form.ButtonCancel;

            SearchItem requestedItem = null;
			// Null is returned on cancel, or when the tool's selection has an empty OID.
			if (form.ShowDialog() == DialogResult.OK)
			{
				if (tool.SearchItem.OID != System.Guid.Empty)
					requestedItem = tool.SearchItem;
			}

            form.Dispose();

            return requestedItem;
		}

        #region Constants
        /// <summary>
        /// Keys written by GetContext for the chosen worklist.
        /// </summary>
        private const string WorklistOIDKey = "WorklistOID";
        private const string WorklistIDKey = "WorklistID";
        private const string WorklistNameKey = "WorklistName";
        #endregion
    }
}
