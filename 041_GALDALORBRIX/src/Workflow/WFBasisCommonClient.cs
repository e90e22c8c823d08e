using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Workflow
{
	/// <summary>
	/// Client side of WFBasisCommon: the organisation (security integrator) of the desktop's user.
	/// </summary>
	public class WFBasisCommonClient
	{
		private const string SecurityIntegratorClientCLRTypeKey = "WFSecurityIntegratorClientCLRType";

		/// <summary>
		/// The configured integrator, built with the desktop controller; null when security users
		/// are off or the type cannot be created.
		/// </summary>
		public static IOrganisation SecurityIntegratorClient(IDesktopController desktopController)
		{
			if (!BasisCommon.UseBrixSecurityUsers) return null;

			string clrType = BxContext.GetStringValueFromAppSettings(SecurityIntegratorClientCLRTypeKey, "GALDALOR.BRIX.Workflow.SecurityIntegratorClient,GALDALOR.BRIX.Components");
			return BasisCommon.CreateObjectFromType(clrType, false, new object[] { desktopController }) as IOrganisation;
		}
	}
}
