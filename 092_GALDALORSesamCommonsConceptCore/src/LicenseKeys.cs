using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.Licensing;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Enumeration class of all license keys used by Concept Core
	/// </summary>
	[NotDocumented]
	public static class LicenseKeys
	{
		/// <summary>
		/// Used in the solve all for opening the HydroD result file
		/// </summary>
		public const string HydroD = "HYDROD";

		/// <summary>
		/// License-key for Postresp.
		/// </summary>
		public const string Postresp = "POSTRESP";

		/// <summary>
		/// License-key for Sestra.
		/// </summary>
		public const string Sestra = "SESTRA";

		/// <summary>
		/// License-key for the stability functionality in Hydro D.
		/// </summary>
		public const string Stability = "HydroD__STAB";

		/// <summary>
		/// License-key for Wadam.
		/// </summary>
		public const string Wadam = "WADAM";

		/// <summary>
		/// License-key for Wasim.
		/// </summary>
		public const string Wasim = "WASIM";

		/// <summary>
		/// License-key for Waveship.
		/// </summary>
		public const string Waveship = "WAVESHIP";

		/// <summary>
		/// License-key for Xtract.
		/// </summary>
		public const string Xtract = "XTRACT";
	}
}
