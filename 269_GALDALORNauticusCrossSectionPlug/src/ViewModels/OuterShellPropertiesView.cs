/*
 * Presents the bilge, deck corner and rise of floor parameters of an outer shell as expression
 * text in a property grid. Set accepts any GeneralPanel3DBase, stores it, and picks the first
 * OuterShell among its Parameters. The five properties read and write that entry, and while it is
 * missing they yield null and drop writes. RegenerateFromParameters rebuilds the stored panel from
 * its parameters.
 */
using System.ComponentModel;
using System.Linq;
using ActiproSoftware.Windows.Controls.Grids.PropertyEditors;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.CrossSection.Plugin.Helpers;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    public class OuterShellPropertiesView : ParameterPanelViewModel, IParameterProperties
    {
        /// <summary>
        /// Held as the general panel base type, so the outer shell parameters are found by type in
        /// Set rather than through a dedicated property.
        /// </summary>
        private GeneralPanel3DBase outerShell3D;
        /// <summary>
        /// The first OuterShell found among the panel's parameters; it is null when none was found
        /// or Set has not run.
        /// </summary>
        private OuterShell outerShellStart;

        [Category("Outer shell\\Bilge")]
        [Description("Bilge radius")]
        [DisplayName("Radius")]
        [Editor(typeof(ExpressionPropertyEditor), typeof(PropertyEditor))]
        [ReadOnly(true)]
        public string BilgeRadiusAft
        {
            get
            {
                // Null until Set has found an OuterShell entry.
                return outerShellStart?.BilgeRadius.Expression;
            }
            set
            {
                // Writes are dropped while no OuterShell entry is stored, and every setter here
                // uses the same guard.
                if (outerShellStart != null)
                    outerShellStart.BilgeRadius.Expression = value;
            }
        }

        [Category("Outer shell\\Deck corner")]
        [Description("Deck corner radius")]
        [DisplayName("Radius")]
        [Editor(typeof(ExpressionPropertyEditor), typeof(PropertyEditor))]
        [ReadOnly(true)]
        public string DeckCornerRadiusAft
        {
            get
            {
                return outerShellStart?.DeckCornerRadius.Expression;
            }
            set
            {
                if (outerShellStart != null)
                    outerShellStart.DeckCornerRadius.Expression = value;
            }
        }

        [Category("Outer shell\\Deck corner")]
        [Description("Deck overstand")]
        [DisplayName("Overstand")]
        [Editor(typeof(ExpressionPropertyEditor), typeof(PropertyEditor))]
        [ReadOnly(true)]
        public string DeckOverstand
        {
            get
            {
                return outerShellStart?.DeckOverstand.Expression;
            }
            set
            {
                if (outerShellStart != null)
                    outerShellStart.DeckOverstand.Expression = value;
            }
        }

        [Category("Outer shell\\Rise of floor")]
        [Description("Rise of floor height")]
        [DisplayName("Height")]
        [Editor(typeof(ExpressionPropertyEditor), typeof(PropertyEditor))]
        [ReadOnly(true)]
        public string RiseOfFloorAft
        {
            get
            {
                return outerShellStart?.RiseOfFloor.Expression;
            }
            set
            {
                if (outerShellStart != null)
                    outerShellStart.RiseOfFloor.Expression = value;
            }
        }

        [Category("Outer shell\\Rise of floor")]
        [Description("Distance from center line at start of rise of floor")]
        [DisplayName("Distance from CL at start")]
        [Editor(typeof(ExpressionPropertyEditor), typeof(PropertyEditor))]
        [ReadOnly(true)]
        public string RiseOfFloorKnuckleAft
        {
            get
            {
                return outerShellStart?.RiseOfFloorKnuckle.Expression;
            }
            set
            {
                if (outerShellStart != null)
                    outerShellStart.RiseOfFloorKnuckle.Expression = value;
            }
        }

        public bool CanRegenerate => true;
        public void RegenerateFromParameters()
        {
            // Uses the stored panel directly, so Set must first have received a non-null panel.
            outerShell3D.RegenerateFromParameters();
        }

        public void Set(GeneralPanel3DBase shell)
        {
            // A null argument is ignored, and the previous panel and entry are kept.
            if (shell == null)
                return;

            outerShell3D = shell;
            // OfType skips parameters of any other type. For example, with two non-shell
            // parameters followed by two OuterShell entries, the third parameter is used.
            outerShellStart = outerShell3D.Parameters.OfType<OuterShell>().FirstOrDefault();

            // When no OuterShell is found, the panel stays stored and RegenerateFromParameters
            // still targets it, but no notifications are raised and the properties read null.
            if (outerShellStart == null)
                return;

            // Raised for each of the five properties so that a bound grid refreshes all of them.
            RaisePropertyChanged(nameof(BilgeRadiusAft));
            RaisePropertyChanged(nameof(DeckCornerRadiusAft));
            RaisePropertyChanged(nameof(RiseOfFloorAft));
            RaisePropertyChanged(nameof(RiseOfFloorKnuckleAft));
            RaisePropertyChanged(nameof(DeckOverstand));
        }
    }
}
