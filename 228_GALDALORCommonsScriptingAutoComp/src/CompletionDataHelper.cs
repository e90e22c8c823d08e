/*
 * Maps a provider's completion item to a list entry with its type icon and zero priority.
 */
namespace GALDALOR.Commons.Scripting.AutoCompletion.Controls
{
	public static class CompletionDataHelper
	{
		public static CompletionData CreateCompletionData(CompletionItem completionItem)
		{
			return new CompletionData(completionItem.Text, completionItem.Description, 0.0)
			{
				Image = CompletionImageHelper.GetImage(completionItem.Type)
			};
		}
	}
}
