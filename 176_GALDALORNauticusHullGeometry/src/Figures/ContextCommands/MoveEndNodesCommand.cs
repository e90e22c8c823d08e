/*
 * Offers "Move end nodes" when the selection holds only transverse plate stiffeners, or only plate
 * seams, and all of them have a general UV path. Execute stores the context in a static field and
 * then runs the global MoveEndNodes command with a null parameter. That static field is the only
 * data this class hands over.
 */
using GALDALOR.Commons.Plugin.Service.Commands;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    using System.Windows;

    public class MoveEndNodesCommand : ContextCommandBase
    {
        public override string DisplayTitle => "Move end nodes";

        /// <summary>
        /// Written on every Execute and kept until the next one. It holds the last context that ran
        /// this command.
        /// </summary>
        public static ContextMenuContext ContextMenuContext;

        public override bool IsVisible(ContextMenuContext context)
        {
            return IsVisibleForStiffenerSelection(context) || IsVisibleForSeamSelection(context);
        }

        private static bool IsVisibleForStiffenerSelection(ContextMenuContext context)
        {
            // A single or multiple selection is required, and the "only" check rules out mixed
            // selections. Only then does the general-UV-path test decide.
            if ((context.IsSingleTrvPlateStiffenerSelected || context.AreMultipleTrvPlateStiffenersSelected) &&
                context.AreOnlyTrvPlateStiffenersSelected)
                return context.AreOnlyTrvPlateStiffenersWithGeneralUVPathSelected;

            return false;
        }

        private static bool IsVisibleForSeamSelection(ContextMenuContext context)
        {
            // The seam case has the same structure as the stiffener case: a seams-only selection,
            // and then every seam must have a general UV path.
            if ((context.IsSinglePlateSeamSelected || context.AreMultiplePlateSeamSelected) &&
                context.AreOnlyPlateSeamsSelected)
                return context.AreOnlySeamsWithGeneralUVPathSelected;

            return false;
        }

        public override bool IsEnabled(ContextMenuContext context)
        {
            // Enablement equals visibility, so a visible entry is never greyed out.
            return IsVisible(context);
        }

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
            ContextMenuContext = context;
            GlobalCommands.MoveEndNodes.Execute(null);

        }
    }
}
