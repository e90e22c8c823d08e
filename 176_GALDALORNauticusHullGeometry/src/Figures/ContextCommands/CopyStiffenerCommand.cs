/*
 * Adds "Copy/Translate" for selections made only of scantlings with a general UV path and no
 * simplified openings. Enabling uses the same test, and clicking runs the global copy-stiffener
 * command with no parameter.
 */
using System.Windows;
using GALDALOR.Commons.Plugin.Service.Commands;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public class CopyStiffenerCommand : ContextCommandBase
    {
		public override string DisplayTitle
		{
			get { return "Copy/Translate"; }
		}

		public override bool IsVisible(ContextMenuContext context)
		{
            return context.AreOnlyScantlingsWithGeneralUVPathSelected && !context.IsAnySimplifiedOpeningsSelected;
		}

		public override bool IsEnabled(ContextMenuContext context)
		{
			return IsVisible(context);
		}

		public override void Execute(ContextMenuContext context, RoutedEventArgs args)
		{
            GlobalCommands.CopyStiffener.Execute(null);
		}
	}
}
