namespace OBBEBEX.One.Licensing
{
	/// <summary>
	/// Wrapper for the DLL providing the license.
	/// </summary>
	public interface ILicensingService
	{
        /// <summary>
        /// Licensing context like client/gus/lms/serverless/network given by currently set
        /// license search path
        /// </summary>
        string Context { get; set; }

		/// <summary>
		/// The name of the application that should be registered to the license back-end
		/// </summary>
		string ApplicationName { get; set; }

		/// <summary>
		/// Application version
		/// </summary>
		string ApplicationVersion { get; set; }

		/// <summary>
		/// Version of licensing implementation
		/// </summary>
		string LicenseComponentVersion { get; }

        /// <summary>
        /// Version of the FlexLM package
        /// </summary>
        string FlexLMVersion { get; }

        /// <summary>
        /// Hostid of this node
        /// </summary>
		string FlexLMHostId { get; }

		/// <summary>
		/// Check out licence
		/// </summary>
		/// <param name="name">Licence name</param>
		/// <param name="version">Licence version</param>
		/// <returns>Handle for licence</returns>
		long CheckOut(string name, float version);

		/// <summary>
		/// Check in licence
		/// </summary>
		/// <param name="handle">Licence handle from prior <see cref="CheckOut"/> call</param>
		void CheckIn(long handle);

		/// <summary>
		/// How many days left on a time limited licence
		/// </summary>
		/// <param name="handle">Licence handle from prior <see cref="CheckOut"/> call</param>
		/// <returns>Number of days left until license expires</returns>
		long DaysLeft(long handle);

		/// <summary>
		/// When does the license expire
		/// </summary>
		/// <param name="handle">Licence handle from prior <see cref="CheckOut"/> call</param>
		/// <returns>Then license expires</returns>
		System.DateTime GetExpirationDate(long handle);

		/// <summary>
		/// Is this a demo version?
		/// </summary>
		/// <param name="handle">Licence handle from prior <see cref="CheckOut"/> call</param>
		/// <returns>True if it's a demo version</returns>
		bool IsDemoVersion(long handle);

		/// <summary>
		/// Vendor string of the licence
		/// </summary>
		/// <param name="handle">Licence handle from prior <see cref="CheckOut"/> call</param>
		/// <returns>Vendor string of the licence</returns>
		string VendorString(long handle);

		/// <summary>
		/// Optional notice given to the licensee and end-user
		/// </summary>
		/// <param name="handle">Licence handle from prior <see cref="CheckOut"/> call</param>
		/// <returns>String containing optional notice</returns>
		string NoticeString(long handle);

		/// <summary>
		/// Unconditionally release all licences checked out
		/// </summary>
		void FreeAll();

		/// <summary>
		/// Set licence text. This is the alternative to storing the license information in a file or through env vars
		/// </summary>
		/// <param name="licenceText">Probably the same as you normally would write in an ini file if not using a license server</param>
		void SetLicenceText(string licenceText);

		/// <summary>
		/// License search path overrides the defaults of the licence component.
		/// If you call SetLicenceText or ClearLicenceText then this won't have any meaning since
		/// it is only used as a starting point for the search
		/// </summary>
		/// <param name="licenseSearchPath"></param>
		void SetLicenseSearchPath(string licenseSearchPath);

		/// <summary>
		/// Clear an earlier call to SetLicenceText
		/// </summary>
		void ClearLicenceText();
	}
}
