using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
	/// <summary>
	/// Command that deletes the selected graphics trackable curve segment
	/// </summary>
	public class DeleteSingleGraphicsTrackableCurveSegmentCommand : SingleGraphicsTrackableSegmentCommandBase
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
		/// Executes the command for the specified context.
		/// </summary>
		public override void Execute(ContextMenuContext context, RoutedEventArgs args)
		{
			// Only curves that allow deletion are deleted; a null selection is treated the same as
			// one that cannot be deleted.
			if (context.SelectedGraphicsTrackableCurve?.CanDelete == true)
			{
				context.SelectedGraphicsTrackableCurve.Delete();
				context.UpdateSelection();
			}
		}

		static readonly Image _delete = new Image()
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
			// The menu item is built here instead of in the base class, so the header can come
			// from the selected curve.
			MenuItem menu = new MenuItem();
			menu.Header = GetDisplayTitle(context);
			menu.IsCheckable = IsCheckable;
			menu.IsEnabled = IsEnabled(context);
			// The handler captures this context, so a click acts on the selection that was current
			// when the menu was built.
			menu.Click += (sender, args) => Execute(context, args);
			if (_delete != null)
			{
				menu.Icon = new Image { Height = _delete.Height, Width = _delete.Width, Source = _delete.Source };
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
			// The curve supplies its own delete text; the fixed title is used only when no curve
			// is selected.
			if (context.SelectedGraphicsTrackableCurve != null)
				return context.SelectedGraphicsTrackableCurve.DeleteTitle;

			return DisplayTitle;
		}
	}
}
