/*
 * Shows the Z position of a side stringer in a property grid. Set stores the 3D stringer and its
 * first two parameter entries. The getter reads the first entry, while the setter writes the same
 * expression to both entries so they stay equal. RegenerateFromParameters forwards to the stored
 * 3D stringer, so Set must have run first.
 */
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using System.ComponentModel;
using GALDALOR.Nauticus.CrossSection.Plugin.Helpers;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    /// <summary>
    /// Parameter properties editor for side stringers
    /// </summary>
    public class SideStringersPropertiesView : ParameterPanelViewModel, IParameterProperties
    {
        #region Private Fields
        private Stringer3D _sideStringer3D = null;
        private Stringer _sideStringer = null;
        private Stringer _sideStringerFwd = null;

        #endregion
        #region Side stringer properties
        [System.ComponentModel.Category("Side Stringer")]
        [Description("Side stringer")]
        [DisplayName("Z position")]
        [System.ComponentModel.ReadOnly(true)]
        [Editor(typeof(ExpressionPropertyEditor), typeof(ActiproSoftware.Windows.Controls.Grids.PropertyEditors.PropertyEditor))]
        public string ZPositionAft
        {
            get
            {
                // Shows only the first entry's expression and returns null before Set.
                return _sideStringer?.ZPosition.Expression;
            }
            set
            {
                if (_sideStringer != null)
                {
                    _sideStringer.ZPosition.Expression = value;
                }
                if (_sideStringerFwd != null)
                {
                    _sideStringerFwd.ZPosition.Expression = value;
                }
            }
        }

        public bool CanRegenerate { get { return true; } }
        public void RegenerateFromParameters()
        {
            _sideStringer3D.RegenerateFromParameters();
        }

        public void Set(Stringer3D stringer3D)
        {
            // A null argument keeps the stringer that was set before.
            if (stringer3D == null) return;
            _sideStringer3D = stringer3D;
            _sideStringer = _sideStringer3D.StringerParameters[0];
            // StringerParameters must hold at least two entries.
            _sideStringerFwd = _sideStringer3D.StringerParameters[1];
            RaisePropertyChanged("ZPositionAft");
        }
        #endregion
    }
}
