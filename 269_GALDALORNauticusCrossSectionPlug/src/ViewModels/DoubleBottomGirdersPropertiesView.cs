/*
 * Property view for a double-bottom girder. Set binds a LongGirder3D and its first girder
 * parameter, YPosition shows that parameter's expression in the grid, and RegenerateFromParameters
 * asks the bound 3D object to rebuild.
 */
using System.ComponentModel;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using ActiproSoftware.Windows.Controls.Grids.PropertyEditors;
using GALDALOR.Nauticus.CrossSection.Plugin.Helpers;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    public class DoubleBottomGirdersPropertiesView : ParameterPanelViewModel, IParameterProperties
    {
        private LongGirder3D _longGirder3D;
        private LongGirder _longGirder;

        [Category("Double bottom girder")]
        [Description("Y position")]
        [DisplayName("Distance from CL")]
        [Editor(typeof (ExpressionPropertyEditor), typeof (PropertyEditor))]
        [ReadOnly(true)]
        public string YPosition
        {
            // Until Set has bound a girder, the getter returns null and the setter does nothing.
            get { return _longGirder?.YPosition.Expression; }
            set { if (_longGirder != null) _longGirder.YPosition.Expression = value; }
        }

        public bool CanRegenerate => true;

        public void RegenerateFromParameters()
        {
            // Set must have bound a girder first, because _longGirder3D is otherwise null.
            _longGirder3D.RegenerateFromParameters();
        }

        public void Set(LongGirder3D lngGirder3D)
        {
            // A null argument leaves any earlier binding in place.
            if (lngGirder3D == null) return;

            _longGirder3D = lngGirder3D;
            // Only element zero of GirderParameters is shown, so the list needs at least one
            // entry.
            _longGirder = _longGirder3D.GirderParameters[0];

            // Makes the grid reread YPosition for the newly bound girder.
            RaisePropertyChanged(nameof(YPosition));
        }
    }
}
