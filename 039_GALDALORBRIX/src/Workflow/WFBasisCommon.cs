/*
 * Static helpers that create the organisation integrator named in app settings and decide whether
 * a user may use a service.
 */
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow
{
	public class WFBasisCommon
	{
		
		private const string SecurityIntegratorServerCLRTypeKey = "WFSecurityIntegratorServerCLRType";

		public static IOrganisation SecurityIntegratorServer(IUserInfo user)
		{
			if (!BasisCommon.UseBrixSecurityUsers) return null;

			string clrType = BxContext.GetStringValueFromAppSettings(SecurityIntegratorServerCLRTypeKey, "GALDALOR.BRIX.Workflow.SecurityIntegratorServer,GALDALOR.BRIX.Components");
   
			// Passes the user as the sole constructor argument. The "as" cast yields null if the
			// created object is not an IOrganisation.
			return BasisCommon.CreateObjectFromType (clrType, false, new object[] { user }) as IOrganisation;
		}

		public static bool HasAccessToService(string service, string userName, GALDALOR.BRIX.Basis.ISecurityAuth auth)
		{
			// Access is granted without asking auth when auth is null, the service name is blank,
			// or BRIX security auth is off.
			if (null == auth || null == service || service.Trim().Length == 0) return true;
			if (!BasisCommon.UseBrixSecurityAuth) return true;
			return auth.HasAccessToService (userName, service);
		}

	}
}
