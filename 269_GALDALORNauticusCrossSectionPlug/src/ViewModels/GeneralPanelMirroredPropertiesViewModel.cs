/*
 * Property view for general panels whose parent is a transformed panel. It exposes one hidden
 * toggle that inverts the parent's UseReferenceSurface flag. On each selection change it
 * subscribes to that flag's changes and raises EnableNodeEdit, so the grid follows edits made
 * anywhere.
 */
using System.Collections.Generic;
using System.ComponentModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    public class GeneralPanelMirroredPropertiesViewModel : GeneralPanelPropertiesView
    {
        [Category("General Panel\\Edit nodes")]
        [Description("Use ref geometry")]
        [DisplayName("Enable node edit")]
        [Browsable(false)]

        public bool EnableNodeEdit
        {
            get
            {
                // Without a transformed parent, node edit reads as enabled. A parent that uses the
                // reference surface reads as disabled.
                if (GeneralPanel?.GetParent() is IGeneralPanel3DTransformed panel)
                {
                    return !panel.UseReferenceSurface.Value;
                }

                return true;
            }

            set
            {
                // With no transformed parent, assigning the value changes nothing.
                if (GeneralPanel?.GetParent() is IGeneralPanel3DTransformed panel)
                {
                    panel.UseReferenceSurface.Value = !value;
                }
            }
        }

        public override void SelectionChanged(SelectionChanged selMessage)
        {
            base.SelectionChanged(selMessage);
            
            if (GeneralPanel?.GetParent() is GeneralPanel3DTransformed mirrored)
            {
                // Removing the handler before adding it keeps repeated selections of the same
                // parent from attaching it twice.
                mirrored.UseReferenceSurface.PropertyChanged -= OnUseReferenceSurfaceChanged;
                mirrored.UseReferenceSurface.PropertyChanged += OnUseReferenceSurfaceChanged;
            }
            
            // Raised on every selection change, even when no transformed parent is found, so the
            // grid rereads the default.
            RaisePropertyChanged(nameof(EnableNodeEdit));
        }

        private void OnUseReferenceSurfaceChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            RaisePropertyChanged(nameof(EnableNodeEdit));
        }

        protected override bool IsMatchingSelection(ICollection<IRelationalObject> obj)
        {
            return AllObjectOrAncestorIsOfType<IGeneralPanel3DTransformed>(obj);
        }
    }
}
