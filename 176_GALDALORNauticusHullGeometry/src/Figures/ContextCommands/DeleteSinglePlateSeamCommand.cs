
namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
	/// <summary>
	/// Command that deletes a single plate seam
	/// </summary>
	public class DeleteSinglePlateSeamCommand : DeletePlateSeamCommandBase
	{
		/// <summary>
		/// Gets the menu item text.
		/// </summary>
		/// <value>The menu item text.</value>
		public override string DisplayTitle
		{
			get { return "Delete plate seam"; }
		}

		/// <summary>
		/// Determines whether the specified context is visible.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <returns></returns>
		public override bool IsVisible(ContextMenuContext context)
		{
			// Only a single seam selection shows this command; the base class Execute also handles
			// multiple seams.
			return context.IsSinglePlateSeamSelected;
		}

		/// <summary>
		/// Determines whether the specified context is enabled.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <returns></returns>
		public override bool IsEnabled(ContextMenuContext context)
		{
			return IsVisible(context);
		}

	}

}
