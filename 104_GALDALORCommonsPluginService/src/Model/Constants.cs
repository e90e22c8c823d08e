/*
 * Holds fixed log category names plus two mutable categories that switch with the current
 * operation; the setters change them globally for every reader.
 */
namespace GALDALOR.Commons.Plugin.Service.Model
{
	public static class Constants
	{
		public static string LogServiceImportClassicCategory { get { return "Import from old Nauticus Hull"; } }
		public static string LogServiceBoundaryCondition { get { return "BoundaryCondition"; } }
		public static string LogServiceFEManagerCategory { get { return "FEManager"; } }
		public static string LogServiceImportDiagnosticsCategory { get { return "Import Diagnostics colour plot"; } }
		public static string LogServiceOpenWorkspaceCategory { get { return "Open workspace"; } }
		public static string LogServiceCalculateCategory { get { return "Rule Calculations"; } }
		public static string LogServiceCompartmentCategory { get { return "Compartments"; } }

		// being changed by setImportCategory and SetEPPCategory
		public static string LogServiceImportCategory { get; private set; } = "Import";
		public static string LogServiceModellingCategory { get; private set; } = "Modelling";

		const string _logServiceModellingDefaultCategory = "Modelling";

		public static void SetImportCategory(string importCategory)
		{
			// Import and modelling messages both use the given category until
			// SetDefaultModellingCategory restores the modelling one; nothing here resets the
			// import category.
			LogServiceModellingCategory = importCategory;
			LogServiceImportCategory = importCategory;
		}

		public static void SetEPPCategory()
		{
			LogServiceModellingCategory = "Epp topology";
		}

		public static void SetDefaultModellingCategory()
		{
			LogServiceModellingCategory = _logServiceModellingDefaultCategory;
		}

		public static bool IsModelling(string category)
		{
			// The comparison is against the fixed default, so after SetEPPCategory, or
			// SetImportCategory with any other text, the current modelling category returns false.
			return category == _logServiceModellingDefaultCategory;
		}
	}
}
