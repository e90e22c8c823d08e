/*
 * Supplies the facades that SecurityIntegratorBase asks for. Each one is built lazily from the
 * user given to the constructor and then reused for the life of the instance. SecurityFacade and
 * SecurityAuthFacade each wrap their own SecurityBF, built on a principal named by the user's
 * UserName.
 */
using System.Security.Principal;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Security;
using GALDALOR.BRIX.Security.Internal;
using GALDALOR.BRIX.Workflow;

namespace GALDALOR.BRIX.Workflow
{
	public class SecurityIntegratorServer : SecurityIntegratorBase
	{
		private IUserInfo _user;

		private ISecurity _securityFacade;
		private IWorkflow _workflowFacade;
		private ISecurityAuth _securityAuthFacade;

		public SecurityIntegratorServer(IUserInfo user)
		{
			_user = user;
		}

		protected override IWorkflow WorkflowFacade
		{
			get
			{
				// Built on first access only; later calls return the same instance.
				if (_workflowFacade == null)
				{
					_workflowFacade = new WorkflowBF(UserInfo);
				}
				return _workflowFacade;
			}
		}

		protected override ISecurity SecurityFacade
		{
			get
			{
				if (_securityFacade == null)
				{
					BRIXPrincipal principal = new BRIXPrincipal(UserInfo.UserName);
					_securityFacade = new SecurityBF(principal);
				}
				return _securityFacade;
			}
		}

		protected override ISecurityAuth SecurityAuthFacade
		{
			get
			{
				// When UseBrixSecurityUsers is false this returns null and creates nothing, so
				// SecurityAuthorisation in the base class is null as well.
				if (!BasisCommon.UseBrixSecurityUsers) return null;

				if (_securityAuthFacade == null)
				{
					BRIXPrincipal principal = new BRIXPrincipal(UserInfo.UserName);
					_securityAuthFacade = new SecurityBF(principal);
				}
				return _securityAuthFacade;
			}
		}

		protected IUserInfo UserInfo
		{
			get
			{
				return _user;
			}
		}
	}
}
