/*
 * Context-menu command that opens a spacing editor for several selected longitudinal stiffeners
 * lying on one panel. LongitudinalStiffenerOnSamePanel collects the model stiffeners that are
 * longitudinal and share the first selected stiffener's panel. Both visibility and execution
 * require that this list covers the whole selection. Execute passes the list to a modal editor
 * view model and applies the new spacings only if the dialog is accepted, and BuildMenu adds a
 * 16-pixel icon to the menu item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.HullGeometry.UI;
using GALDALOR.Nauticus.HullGeometry.ViewModel;
using Image = System.Windows.Controls.Image;
using Panel = GALDALOR.Commons.StructuralModel.Model.Panel;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
	public class EditSpacingMultipleStiffenersCommand : MultipleStiffenersCommandBase
	{
		public override string DisplayTitle { get { return "Modify spacings"; } }

		public override bool IsVisible(ContextMenuContext context)
		{
			return (context.AreMultipleStiffenersSelected || context.AreMultipleTrvPlateStiffenersSelected) &&
			       AreOnSamePanel(context);
		}

		public override bool IsEnabled(ContextMenuContext context)
		{
			// The enabled state ignores the same-panel rule, which only IsVisible applies.
			return context.AreMultipleStiffenersSelected || context.AreMultipleTrvPlateStiffenersSelected;
		}

		private bool AreOnSamePanel(ContextMenuContext context)
		{
			List<Stiffener> modelStiffeners = LongitudinalStiffenerOnSamePanel(context);
			// Equal counts mean no selected stiffener was filtered out; for example, three
			// selected with one transverse gives 2 against 3 and hides the entry.
			return modelStiffeners.Any() && modelStiffeners.Count == context.SelectedStiffeners.Count;
		}

		private static List<Stiffener> LongitudinalStiffenerOnSamePanel(ContextMenuContext context)
		{
			List<Stiffener> modelStiffeners = new List<Stiffener>();
			if (context.SelectedStiffeners != null && context.SelectedStiffeners.Count > 0)
			{
				// The first selected stiffener's panel is the reference that every other one is
				// compared with.
				Panel panel = context.SelectedStiffeners.First().Stiffener.Stiffener.Panel;
				modelStiffeners.AddRange(context.SelectedStiffeners
					.Where(s => s.Stiffener.Stiffener.Type == StiffenerType.Longitudinal && s.Stiffener.Stiffener.Panel == panel)
					.Select(s => s.Stiffener.Stiffener).ToList());
			}
			return modelStiffeners;
		}

		private static readonly Image _icon = new Image
		{
			Height = 16,
			Width = 16,
			Source = new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/NH_Epp32.png"))
		};

		public override void Execute(ContextMenuContext context, RoutedEventArgs args)
		{
			// Only the AreMultipleStiffenersSelected case is handled here, although IsVisible also
			// accepts multiple transverse plate stiffeners.
			if (!context.AreMultipleStiffenersSelected)
				return;

			List<Stiffener> modelStiffeners = LongitudinalStiffenerOnSamePanel(context);
			if (!modelStiffeners.Any() || modelStiffeners.Count != context.SelectedStiffeners.Count)
				return;

			OpenDialogueForModifySpacings(modelStiffeners);
		}

		private static void OpenDialogueForModifySpacings(List<Stiffener> modelStiffeners)
		{
			try
			{
				StiffenerSpacingEditorViewModel stiffenerSpacingEditorViewModel =
					new StiffenerSpacingEditorViewModel(modelStiffeners);
				StiffenerSpacingEditorView view = new StiffenerSpacingEditorView()
				{
					DataContext = stiffenerSpacingEditorViewModel
				};
				// ShowDialog returns a nullable bool; null counts as not accepted, so spacings
				// change only on a true result.
				if (view.ShowDialog().GetValueOrDefault())
				{
					stiffenerSpacingEditorViewModel.ModifySpacings();
				}
			}
			catch (Exception ex)
			{
				// Failures while building or applying the editor are logged and swallowed.
				LogService.Error(ex);
			}
		}

		public override object BuildMenu(ContextMenuContext context)
		{
			object menu = base.BuildMenu(context);
			// All menu instances share one static icon source; each menu gets its own image.
			if (_icon != null && menu is MenuItem)
			{
				(menu as MenuItem).Icon = new Image { Height = _icon.Height, Width = _icon.Width, Source = _icon.Source };
			}

			return menu;
		}
	}
}
