/*
 * Holds one DSWorkflow dataset of worklists for the worklist search tool and fills it through the
 * workflow facade. The two Get methods clear the held dataset and merge fresh query results, so it
 * holds one responsible's worklists at a time. IsSecurityUser and HasGroupWorklist are standalone
 * checks that leave the held dataset untouched.
 */
namespace GALDALOR.BRIX.Workflow.Win
{
    #region Using directives
    using System.Data;
    using GALDALOR.BRIX.Win.PLA;
    using GALDALOR.BRIX.Win;
    using System.Windows.Forms;


    #endregion

    public class WorklistSearchController : ControllerBase
    {
        private IWorkflow _facade;

        /// <summary>
        /// Creates an empty DSWorkflow on first access; WorkflowDataSet below returns the field as
        /// is and may be null before this or MergeDataSet runs.
        /// </summary>
        public override DataSet DataSet
        {
            get
            {
                if (_ds == null)
                {
                    _ds = new DSWorkflow();
                }
                return (_ds);
            }
        }

        public DSWorkflow WorkflowDataSet
        {
            get
            {
                return _ds; 
            }
        }

		// since queries need to be done only for a single responsible, we do not merge the dataset
        public void GetWorklists(string responsibleName, string responsibleId)
        {
           DSWorkflow ds = QueryFacade.GetWorklists(responsibleName, responsibleId);
           // Clear empties the existing instance rather than replacing it, so the merge lands in
           // the same object that DataSet returns.
           ClearDataSet();
           MergeDataSet(ds);
        }

        public void GetAllWorklistsAccessibleForResponsible(string responsibleName, string responsibleId)
        {
            DSWorkflow ds = Facade.GetAllWorklistsAccessibleForResponsible(responsibleName, responsibleId, false /*getWorklistsofOthers*/);
            ClearDataSet();
            MergeDataSet(ds);
        }

        public bool IsSecurityUser(string signature) 
        {
            // False when no security integrator client is available.
            IOrganisation orgClient = WFBasisCommonClient.SecurityIntegratorClient(DesktopController);

            bool isSecurityUser = false;
            if (orgClient != null)
                isSecurityUser = orgClient.IsUser(signature);
            return isSecurityUser;
        }

        public bool HasGroupWorklist(string groupName, string groupAlias)
        {
            // Queries with the group name and alias in the responsible name and ID positions; true
            // when at least one worklist row comes back.
            DSWorkflow ds = QueryFacade.GetWorklists(groupName, groupAlias);
            return (ds.CWorkListTable.Rows.Count > 0);
        }

       public void MergeDataSet(DSWorkflow ds)
       {
          // The first call adopts the passed instance itself, even a null one; once a dataset is
          // held, later non-null datasets are merged into it and null is ignored.
          if (_ds == null)
          {
             _ds = ds;
          }
          else if (ds != null)
          {
             _ds.Merge(ds);
          }
       }

       public void ClearDataSet()
       {
          if (_ds != null)
          {
             _ds.Clear();
          }
       }

        #region Private variables
        private DSWorkflow _ds;
        #endregion

        #region Private properties
        
        private IWorkflowQueries QueryFacade
        {
            get
            {
                return Facade as IWorkflowQueries;
            }
        }

        private IWorkflow Facade
        {
            get
            {
                return ClientCommon.ResolveClientFacade(ref _facade, base.DesktopController);
            }
        }
        #endregion
    }
}
