/*
 * Fixed key strings gathered in one struct, so that tool state, tool context, cookie, user and
 * item values are always looked up under the same names. The struct holds only constants.
 */
namespace GALDALOR.BRIX.Win.PLA
{
	public struct PLAConstants
	{
		public const string ToolState = "ToolState";

		public const string ToolContext = "ToolContext";

		public const string PLACookie = "PLACookie";
		
		public const string CurrentUser = "User";

		/// <summary>
		/// The root item, item and resource tool each have an Id, Name and Description key, all
		/// sharing the PLA prefix.
		/// </summary>
		public const string RootItemId = "PLARootItemId";

		public const string RootItemName = "PLARootItemName";

		public const string RootItemDescription = "PLARootItemDescription";

		public const string ItemId = "PLAItemId";

		public const string ItemName = "PLAItemName";

		public const string ItemDescription = "PLAItemDescription";

		public const string ResourceToolId = "PLAResourceToolId";

		public const string ResourceToolName = "PLAResourceToolName";

		public const string ResourceToolDescription = "PLAResourceToolDescription";

		public const string ToolFormShowButtons = "ToolFormShowButtons";
	}
}
