/*
 * Groups the colour-plot entries into one submenu. It keeps two fixed tables of
 * ChangeColorCodeCommand instances, one for general cross sections and a longer one for other
 * views, and null entries in them mark group boundaries. The container is visible when any entry
 * in the active table is visible. BuildMenu adds only visible entries and turns nulls into
 * separators only between two visible entries. Its own Execute does nothing, because clicks are
 * handled by the child items.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public class ColorCodeCommandContainer : ContextCommandBase
    {
        public override string DisplayTitle => "Colour plot properties";

        /// <summary>
        /// Entries appear in the submenu in this order; each null ends a group, and a group whose
        /// entries are all invisible leaves no separator behind.
        /// </summary>
        private readonly IContextCommand[] _knownCommands = {
            new ChangeColorCodeCommand(VerificationColorCase.BucklingAndYielding), //Colour plot
            new ChangeColorCodeCommand(VerificationColorCase.PlateBucklingPanelCollapse),
            new ChangeColorCodeCommand(VerificationColorCase.PlateBuckling),
            new ChangeColorCodeCommand(VerificationColorCase.SideloadBuckling),
            new ChangeColorCodeCommand(VerificationColorCase.WebBuckling),
            new ChangeColorCodeCommand(VerificationColorCase.Yielding),
            null,

            new ChangeColorCodeCommand(VerificationColorCase.CsrhLocalBuckling),
            new ChangeColorCodeCommand(VerificationColorCase.CsrhColumnBuckling),
            null,

            new ChangeColorCodeCommand(VerificationColorCase.DistanceToFillet2), // Distance between welds
            new ChangeColorCodeCommand(VerificationColorCase.Spacing), // Connection spacing
            new ChangeColorCodeCommand(VerificationColorCase.FilletWeldHeight), // Connection Fillet weld size
            new ChangeColorCodeCommand(VerificationColorCase.FilletWeldHeight2), // Connection Fillet 2 weld size
            new ChangeColorCodeCommand(VerificationColorCase.Distance), // Connection distance
            new ChangeColorCodeCommand(VerificationColorCase.GreaterFilletWeldHeight), // Connection Fillet weld size max
            new ChangeColorCodeCommand(VerificationColorCase.SmallerFilletWeldHeight), // Connection Fillet weld size min
            null,
            new ChangeColorCodeCommand(VerificationColorCase.BearingMargin), // Connection Bearing
            null,
            new ChangeColorCodeCommand(VerificationColorCase.StiffenerCrossSectionAndYieldingMargins),
            new ChangeColorCodeCommand(VerificationColorCase.WebStiffenerSpacingRatio), // Web stiffener spacing compared to optimum
            new ChangeColorCodeCommand(VerificationColorCase.LocalBucklingSenterlinesPressureSideTopFlangeStiffener), //Sub component stresses
            new ChangeColorCodeCommand(VerificationColorCase.LocalBucklingSenterlinesPressureSideWebPlate),
            new ChangeColorCodeCommand(VerificationColorCase.LocalBucklingSenterlinesPressureSideBottomFlangeStiffener),
            new ChangeColorCodeCommand(VerificationColorCase.GlobalCheckCentralPartTensileStress),
            new ChangeColorCodeCommand(VerificationColorCase.GlobalCheckCentralPartBucklingStress),
            new ChangeColorCodeCommand(VerificationColorCase.GlobalCheckEndPartTensileStress),
            new ChangeColorCodeCommand(VerificationColorCase.GlobalCheckEndPartBucklingStress),
            null,

            new ChangeColorCodeCommand(VerificationColorCase.Csr5StructuralPlatingCorrosionWastageMargins),
            new ChangeColorCodeCommand(VerificationColorCase.Csr5StructuralPlatingCorrosionTotalVerticalGirderForce),
            new ChangeColorCodeCommand(VerificationColorCase.Csr5StructuralPlatingCorrosionTotalHorizontalGirderForce),
            new ChangeColorCodeCommand(VerificationColorCase.Csr5StructuralPlatingCorrosionBendingMomentOnVerticalGirder),
            new ChangeColorCodeCommand(VerificationColorCase.Csr5StructuralPlatingCorrosionBendingMomentOnHorizontalGirder),
            new ChangeColorCodeCommand(VerificationColorCase.Csr5StructuralPlatingCorrosionShearForceOnVerticalGirder),
            new ChangeColorCodeCommand(VerificationColorCase.Csr5StructuralPlatingCorrosionShearForceOnHorizontalGirder),
            null,
            new ChangeColorCodeCommand(VerificationColorCase.SandPlateSigmaYield), // Sand/Plate von Mises
            new ChangeColorCodeCommand(VerificationColorCase.SandStiffenerMZ), // Sand/Stiffener MZ
            new ChangeColorCodeCommand(VerificationColorCase.SandStiffenerMY), // Sand/Stiffener MY
            new ChangeColorCodeCommand(VerificationColorCase.SandPlateEAA), // Sand/Plate EAA
            new ChangeColorCodeCommand(VerificationColorCase.SandStiffenerEA)  // Sand/Stiffener EA

        };

        /// <summary>
        /// Shorter table used for general cross sections, following the same null convention.
        /// </summary>
        private readonly IContextCommand[] _knownCommandsForGeneralCrossSection = {
            new ChangeColorCodeCommand(VerificationColorCase.Yielding), //Colour plot
            null,

            new ChangeColorCodeCommand(VerificationColorCase.DistanceToFillet2), // Distance between welds
            new ChangeColorCodeCommand(VerificationColorCase.Spacing), // Connection spacing
            new ChangeColorCodeCommand(VerificationColorCase.Distance), // Connection distance
            null,
            new ChangeColorCodeCommand(VerificationColorCase.StiffenerCrossSectionAndYieldingMargins),
        };


        /// <summary>
        /// IsVisible and BuildMenu both pick the table here, so they always consider the same
        /// entries.
        /// </summary>
        private IContextCommand[] GetKnownCommands(ContextMenuContext context)
        {
            return context.IsGeneralCrossSection ? _knownCommandsForGeneralCrossSection : _knownCommands;
        }

        /// <summary>
        /// Empty, because the submenu header carries no action of its own.
        /// </summary>
        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
        }
        public override bool IsEnabled(ContextMenuContext context)
        {
            return true;
        }

        public override bool IsVisible(ContextMenuContext context)
        {
            // Null entries are skipped, so a table with no visible command hides the whole
            // container.
            return GetKnownCommands(context).Any(command => command != null && command.IsVisible(context));
        }

        public override object BuildMenu(ContextMenuContext context)
        {
            var menu = base.BuildMenu(context) as MenuItem;
            // A pending-separator flag, set at a null and used up when the next visible entry is
            // added.
            var lastCommandIsSeparator = false;
            foreach (var command in GetKnownCommands(context))
            {             
                if (command == null)
                {
                    // A separator is only requested when the menu already has items and does not
                    // already end in a separator. This suppresses a leading separator and
                    // collapses runs of nulls into one.
                    var items = menu?.Items.ToArray();
                    if (items != null 
                        && items.Any() 
                        && !(items.Last() is Separator))
                        lastCommandIsSeparator = true;
                    continue;
                }

                if (!command.IsVisible(context))
                {
                    continue;
                }

                // Emitting the separator here rather than at the null keeps a trailing separator
                // off the menu. For example, visible A, then null, invisible B, null, visible C
                // gives A, separator, C; if C is invisible too, the menu is just A.
                if (lastCommandIsSeparator)
                {
                    menu?.Items.Add(new Separator());
                    lastCommandIsSeparator = false;
                }

                // Each child builds its own item from the same context, so clicking it runs that
                // child's Execute.
                menu?.Items.Add(command.BuildMenu(context));
            }

            return menu;
        }
    }
}
