using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Basis
{
	/// <summary>
	/// A few string constants being used later in configuration, so we don't risk any typos.
	/// </summary>
	public static class SecurityConfig 
	{
		/// <summary>
		/// Each value is a configuration key. Changing the string text breaks lookups of settings
		/// stored under the old text, but the field names can be renamed freely.
		/// </summary>
		public const string LogonUser					= "LogonUser";					// the service user, currently the BRIX Server
		public const string SecurityOrgModel			= "SecurityOrgModel";			// the org model used in AOE
		public const string SecurityAuth				= "SecurityAuth";				// .NET Remoting, local
		public const string SecurityWSAuthentication	= "SecurityWSAuthentication";	// SOAP
		public const string SkipBrixSecurityExplorerFacade = "SkipBrixSecurityExplorerFacade";
	}

	/// <summary>
	/// Unless you are not using BRIX Security, this BRIX Service Services should always be added
	/// to your service logging in.
	/// </summary>
	public struct SecurityServicesBasis 
	{
		/// <summary>
		/// These codes are matched as plain strings, so their text must stay stable.
		/// </summary>
		public const string ImpersonateUser			= "BX_IMP";
		public const string WorkflowAdministrator	= "BX_WF_ADM";
	}

	/// <summary>
	/// BRIX Workflow service security constants
	/// </summary>
	public struct SecurityServicesWorkflow 
	{
		public const string WorkflowBasic			= "BX_WF_BASIC";
	}
}
