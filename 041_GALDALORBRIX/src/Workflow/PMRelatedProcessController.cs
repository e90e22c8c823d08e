using System;
using System.Data;

namespace GALDALOR.BRIX.Workflow
{
	/// <summary>
	/// Lists the related processes of one root activity; the data set is fetched lazily on first
	/// read and dropped again whenever CurrentActivityId changes.
	/// </summary>
	public class PMRelatedProcessController : PMActivityListController
	{                        
        /// <summary>
        /// Overrides the Dataset property of the PMActivityListController and invokes get related
        /// processes if it is the first time the dataset property is called. 
        /// Else returns the dataset. 
        /// </summary>
        public override DataSet DataSet 
		{
			get 
			{
                // With LoadData off, an empty DSWorkflow is merged so the list still gets a data
                // set and never fetches from the server.
                if (_ds == null && LoadData)
                    GetRelatedProcesses(CurrentActivityId);
                else if (_ds == null)
                    // Create a DS to the PMWorkItemList. So that this can be shown even 
                    // though the related processes are not resolved.
                    MergeDataSet(new DSWorkflow());
				
				return _ds;
			}
		}

        private Guid _currentActivityId = Guid.Empty;
        /// <summary>
        /// Property to access the current activity id. If current activity
        /// id is Guid.Empty, PLARootItemId will be used.
        /// </summary>
        public Guid CurrentActivityId
        {
            get
            {
                // The fallback is only tried while no id is set, so once PLARootItemId has been
                // read it is cached and later context changes are not seen.
                if (_currentActivityId == Guid.Empty)
                {
                    if (ToolContext.ContainsKey("PLARootItemId"))
                        _currentActivityId = (Guid)(ToolContext["PLARootItemId"].Value);
                }

                return _currentActivityId;
            }
            set
            {
                _currentActivityId = value;
                // Clearing the data set makes the next DataSet read fetch the related processes of
                // the new id.
                _ds = null;
            }
        }

        private bool _loadData = true;
        /// <summary>
        /// Set some boolean value to indicate not to load data from datasource.
        /// </summary>
        public bool LoadData
        {
            get { return _loadData; }
            set { _loadData = value; }
        }

		/// <summary>
		/// Retrieves the related processes of the given root activity
		/// and merges this information into the controller's data set.
		/// </summary>                                             
		/// <param name="rootId">A guid specifying the root activity of the related processes</param>
        public DSWorkflow GetRelatedProcesses(Guid rootId) 
		{
            // Without a facade there is nothing to ask, so an empty data set is merged and
            // returned instead of null.
            if (ClientFacade == null)
                return MergeDataSet(new DSWorkflow());

			// reset the related process parent value.
			_relatedParent = null;

            // The cached parent is cleared first so RelatedParent below looks it up again against
            // the newly merged rows.
            DSWorkflow ds = ClientFacade.GetRelatedProcesses(rootId);

            // A null result from the server is treated like an empty one, so callers always
            // receive a data set.
            if (ds == null)
                MergeDataSet(new DSWorkflow());
            else
                MergeDataSet(ds);

            // get the related parent. This is to know which activity is root of related processes.
            DSWorkflow.CActivity rowRelatedParent = RelatedParent;

            // Reading RelatedParent above caches the root of the related processes as a side
            // effect.
            return DataSet as DSWorkflow;
		}

        #region RelatedParentProcessIndicator

        private DSWorkflow.CActivity _relatedParent = null;
        /// <summary>
        /// Checks if RootItem has a related root. If so, this related root will be 
        /// returned. otherwise it will return null if the rootitem is not a MCOID or
        /// if the MCOID related root could not be found.
        /// </summary>
        public DSWorkflow.CActivity RelatedParent
        {
            get
            {
                // A cached row is returned without asking the server again; a null result is never
                // cached, so a parent that was not found is looked up on every read.
                if (ClientFacade == null)
                    return null;

                // check if return value has been cached
                if (_relatedParent != null)
                    return _relatedParent;

                // get it from server.
                if (LoadData)
                {
                    Guid relParentId = ClientFacade.GetRelatedParentProcessId(CurrentActivityId);
                    // The parent is only found if its row is already in the merged data set;
                    // otherwise this stays null.
                    _relatedParent = WorkflowDataSet.CActivityTable.FindByC_OID(relParentId);
                }

                return _relatedParent;
            }
        }

        #endregion
    }
}
