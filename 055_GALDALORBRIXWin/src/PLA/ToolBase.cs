using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Win.PLA
{
	/// <summary>
	/// Configuration of tools that have no IConfigure of their own.
	/// </summary>
	public static class ToolBase
	{
		/// <summary>
		/// Edits the context in the generic context editor; a missing context is created first.
		/// </summary>
		public static bool ConfigureToolContext(ref ContextPropertyCollection toolContext)
		{
			if (toolContext == null)
				toolContext = new ContextPropertyCollection();
			return ContextEditorForm.ShowConfigureForm(toolContext);
		}
	}
}
