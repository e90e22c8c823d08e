using System;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Security;
using GALDALOR.BRIX.Security.Internal;
using GALDALOR.BRIX.Workflow;

namespace GALDALOR.BRIX.Workflow
{
	/// <summary>
	/// SecurityIntegratorBase - base class for legacy BF SecurityIntegratorServer.
	/// </summary>
	public abstract class SecurityIntegratorBase : IOrganisation
	{
		/// <summary>
		/// Worklist für Responsible (receiver) holen.
		/// </summary>
		public DSWorkflow GetGroupWorklistsForResponsible(String responsibleName, String responsibleId, Boolean create, Boolean includeWorkItems)
		{
			// Worklists from every group of the user are merged into one dataset.
			DSSecurity sec = SecurityFacade.GetUserBySignature(responsibleId, true);
			DSWorkflow ds = new DSWorkflow();

			foreach (DSSecurity.CGroup gr in sec.CGroupTable.Rows)
			{
				ds.Merge(WorkflowFacade.GetWorklistForResponsible(gr.mName, SecurityBFInternal.GetGroupAlias(gr), create, includeWorkItems));
			}

			return ds;
		}
		/// <summary>
		/// Ist Responsible user?
		/// </summary>
		public Boolean IsUser(String responsibleId)
		{
			DSSecurity sec = SecurityFacade.GetUserBySignature(responsibleId, false);

			return (sec.CUserTable.Rows.Count > 0);
		}
		///<summary>
		///return all the services related with resposibleId
		///</summary>
		///<param name="responsibleId">responsible id</param>
		///<returns>service name array</returns>
		public virtual String[] GetServicesForUser(String responsibleId)
		{
			// Returns null, not an empty array, when security auth is off.
			if (!BasisCommon.UseBrixSecurityAuth ) return null;

			// "MELVENIX" is the current sytem alias
			DSSecurity ds = SecurityFacade.GetServicesForUserBySignature(responsibleId, "MELVENIX", false);
			String[] Services = new String[ds.CServiceTable.Rows.Count];
			int i = 0;
			foreach (DSSecurity.CService service in ds.CServiceTable.Rows)
			{
				Services[i] = service.mAlias;
				i++;
			}

			return Services;
		}
		///<summary>
		///validate whether the services exist in the system
		///</summary>
		///<param name="serviceAlias">service alias</param>
		///<returns>exist or not</returns>
		public bool ValidateService(string serviceAlias)
		{
			if (!BasisCommon.UseBrixSecurityAuth ) return false;

			DSSecurity ds = SecurityFacade.GetServiceByAlias(serviceAlias);
			return (ds.CServiceTable.Rows.Count > 0);
		}
		///<summary>
		///Retrieves the ouName and ouAlias for the user "responsibleId".
		///</summary>
		public virtual void GetOrgUnitInfoForUser(String signature, out String ouName, out String ouAlias)
		{
			ouAlias = "";
			ouName = "";

			DSSecurity ds = SecurityFacade.GetUserBySignature(signature, false);
			// Leaves both outputs empty unless exactly one user matches.
			if (1 != ds.CUserTable.Rows.Count) return;

			DSSecurity.CUser user = (DSSecurity.CUser)ds.CUserTable.Rows[0];
			ouAlias = SecurityBFInternal.GetOUAlias(user.rCInOU);
			ouName = user.rCInOU.mName;
		}
		public ISecurityAuth SecurityAuthorisation
		{
			get
			{
				// Null in this class; derived classes supply the facade.
				return this.SecurityAuthFacade;
			}
		}

		// override in derived classes
		protected virtual IWorkflow WorkflowFacade
		{
			get
			{
				return null;
			}
		}

		protected virtual ISecurityAuth SecurityAuthFacade
		{
			get
			{
				return null;
			}
		}

		protected virtual ISecurity SecurityFacade
		{
			get
			{
				return null;
			}
		}

		// override in inherited classes
		protected virtual BRIXSecurityManagerBase Manager
		{
			get
			{
				return null;
			}
		}
	}
}
