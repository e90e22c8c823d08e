using System.Collections.Generic;
using GALDALOR.Commons.SurfaceConcepts;
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
	/// <summary>
	/// Class that deletes a single segment from plate
	/// </summary>
	public class DeleteSingleSegmentCommand : SingleSegmentCommandBase
	{
		/// <summary>
		/// Gets the menu item text.
		/// </summary>
		/// <value>The menu item text.</value>
		public override string DisplayTitle
		{
			get { return "Delete segment"; }
		}

		/// <summary>
		/// Determines whether this command can be applied to the specified context.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <returns></returns>
		public override bool IsVisible(ContextMenuContext context)
		{
			// The command is hidden for segments whose panel belongs to a calculation part.
			return context.IsSingleSegmentSelected && !ContextCommandBase.IsPartCalculationPart(context.SelectedSegment.ParentPanel.ParentPart);
		}

		/// <summary>
		/// Realizes the execution of the command.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="args">The event arguments.</param>
		public override void Execute(ContextMenuContext context, RoutedEventArgs args)
		{
			if (context.IsSingleSegmentSelected)
			{
				GeometryPartConceptModel part = context.SelectedSegment.AncestorPart;
        
				var segment = context.SelectedSegment;

				if (segment == null)
					return;

				// CanBeDeleted gives the user-facing reason, which is shown in a dialog titled
				// with the same text as the menu.
				string reason;
				if (!segment.CanBeDeleted(out reason))
				{
					MessageBox.Show(reason, GetDisplayTitle(context), MessageBoxButton.OK, MessageBoxImage.Information);
					return;
				}
        
				// The deletion is done by index in the parent panel's segment list, and this
				// command always passes one index.
				List<int> indicesToDelete = new List<int> { segment.ParentPanel.UVSegments.IndexOf(segment) };

				MouseCursor.SetBusyState();

				// This command publishes no change message and does not refresh the selection
				// itself.
				part.DeleteSegments(segment.ParentPanel, indicesToDelete);
			}
		}

		static readonly System.Windows.Controls.Image _delete = new System.Windows.Controls.Image()
		{
			Height = 16,
			Width = 16,
			Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/Delete32.png"))
		};

		/// <summary>
		/// Builds the menu.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <returns></returns>
		public override object BuildMenu(ContextMenuContext context)
		{
			MenuItem menu = new MenuItem();
			menu.Header = GetDisplayTitle(context);
			menu.IsCheckable = IsCheckable;
			menu.IsEnabled = IsEnabled(context);
			// The handler captures the context that was current when the menu was built.
			menu.Click += (sender, args) => Execute(context, args);
			if (_delete != null)
			{
				menu.Icon = new System.Windows.Controls.Image { Height = _delete.Height, Width = _delete.Width, Source = _delete.Source };
			}
			return menu;
		}

		/// <summary>
		/// Gets the display title.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <returns></returns>
		private string GetDisplayTitle(ContextMenuContext context)
		{
			// The panel supplies its own delete wording when a segment is selected.
			if (context.IsSingleSegmentSelected)
				return context.SelectedSegment.ParentPanel.GetDeleteSegmentText();

			return DisplayTitle;
		}
	}
}
