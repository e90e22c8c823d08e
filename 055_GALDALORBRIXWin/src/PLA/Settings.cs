/*
 * Shared enums and key names for tool access state, item status and decoration, shortcut toolbar
 * styles, search dialog policy and a searcher's tool context keys.
 */
namespace GALDALOR.BRIX.Win.PLA
{
	public enum ToolStateEnum
	{
		Disabled,
		ReadOnly,
		ReadWrite
	}

	public enum ItemStatus
	{
		Enabled,
		Disabled
	}

	public enum ItemDecoration
	{
		None,
		Edit,
		Completed,
		CheckedOut,
		Terminated
	}

	public enum ShortCutVisualisationEnum
	{
		FlatHorizontalToolBar,
		FlatHorizontalToolBarUsingIconsOnlyAndToolTip,
		HorizontalToolBarUsingDropDownMenu,
	}

	public static class SearcherToolContext
	{
		public const string UseServicesKey = "SecurityServiceRequirements";
		public const string SearchInGroups = "SearchInGroups";
		public const string SearchUnique = "SearchUnique";
	}

	public enum ShowDialogEnum
	{
		Never,
		IfNotExact,
		Always
	}
}
