namespace GALDALOR.Nauticus.Hull.Basis
{
	/// <summary>
	/// Enumeration to be used to decide type of project running - used in Project.SetProjectDirectoryAndFileNames()
	/// </summary>
	public enum EnumMiscProjectRunningType
	{
		/// <summary>
		/// Running from a NAUTICUS HULL 32 bit Project
		/// </summary>
		NauticusHullProject32 = 0,
		/// <summary>
		/// Running from a NAUTICUS HULL 64 bit Project
		/// </summary>
		NauticusHullProject64,
		/// <summary>
		/// Running from a NAUTICUS NEO Project
		/// </summary>
		NEOProject = 3,
		/// <summary>
		/// Running inside a unit test
		/// </summary>
		InMelvenixUnitTest,
		// Running kind the cross-section commands test for, appended.
		NauticusHull,
		// Running rules from a rule service (set when a rule run loads the ship), appended.
		RULE_RUN
	};

	/// <summary>
	/// Key names for values exchanged between hull tools; the strings must stay as they are,
	/// misspellings included, since stored data and other tools look them up by text.
	/// </summary>
	public struct HullToolContext
	{
		public const string VesselOIDKey				= "VesselOID";
		public const string VesselIdKey					= "VesselID";
		public const string FleetKey					= "Fleet";
		public const string HullUserPreferencesKey		= "HullUserPreferences";

		// Analyses treeview
		public const string AnaylysesFilterKey			= "FilterAnalyses";
		public const string PIDirectory					= "Directory";
		public const string PIApplication				= "Application";
		public const string PICommandArguments			= "Args";
		public const string PIHullFileRelWFDepot		= "HullFile";
		public const string PIHullFileRelVessel			= "HullFileRelVessel";
		public const string PIDisableToolWhenRunning	= "DisableToolWhenRunning";
		public const string AssosiatedJobOID			= "AssosiatedJobOID";
		public const string Comments					= "Comments";  //property in Analysis	
		public const string Position					= "Position";
	}
}
