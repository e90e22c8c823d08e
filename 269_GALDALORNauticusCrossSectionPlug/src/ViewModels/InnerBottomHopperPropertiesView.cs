/*
 * Presents the parameters of an inner bottom with hopper as expression text in a property grid,
 * grouped under General, Knuckle 1 and Knuckle 2. Set stores the 3D object and its first
 * InnerBottomHopperParameters entry, then raises change notifications so the grid rereads the four
 * properties. Each property reads or writes that parameter entry, and until Set has run it yields
 * null and ignores writes. RegenerateFromParameters asks the stored 3D object to rebuild itself
 * from those parameters.
 */
using System.ComponentModel;
using ActiproSoftware.Windows.Controls.Grids.PropertyEditors;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Helpers;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    public class InnerBottomHopperPropertiesView : ParameterPanelViewModel, IParameterProperties
    {
        #region Members

        /// <summary>
        /// The 3D object that RegenerateFromParameters rebuilds; the parameter entry below is taken
        /// from it in Set.
        /// </summary>
        private InnerBottomHopper3D _innerBottomHopper3D;
        /// <summary>
        /// The parameter entry that all four properties read and write; it is null until Set runs
        /// with a non-null object.
        /// </summary>
        private InnerBottomHopper _innerBottomHopper;

        #endregion Members

        #region Properties

        [Category("Inner bottom & hopper\\General")]
        [Description("Height of inner bottom at center")]
        [DisplayName("Height at CL")]
        [Editor(typeof(ExpressionPropertyEditor), typeof(PropertyEditor))]
        [ReadOnly(true)]
        public string HeightCentreline
        {
            get
            {
                // Null until Set has stored a parameter entry.
                return _innerBottomHopper?.HeightCentreline.Expression;
            }
            set
            {
                // Writes are dropped while no entry is stored, and every setter here uses the same
                // guard.
                if (_innerBottomHopper != null)
                    _innerBottomHopper.HeightCentreline.Expression = value;
            }
        }

        [Category("Inner bottom & hopper\\Knuckle 1")]
        [Description("Y value for knuckle point 1")]
        [DisplayName("Distance from CL")]
        [Editor(typeof(ExpressionPropertyEditor), typeof(PropertyEditor))]
        [ReadOnly(true)]
        public string Y1
        {
            get
            {
                return _innerBottomHopper?.YKnuckle1.Expression;
            }
            set
            {
                if (_innerBottomHopper != null)
                    _innerBottomHopper.YKnuckle1.Expression = value;
            }
        }

        [Category("Inner bottom & hopper\\Knuckle 1")]
        [Description("Z value for knuckle point 1")]
        [DisplayName("Z position")]
        [Editor(typeof(ExpressionPropertyEditor), typeof(PropertyEditor))]
        [ReadOnly(true)]
        public string Z1
        {
            get
            {
                return _innerBottomHopper?.ZKnuckle1.Expression;
            }
            set
            {
                if (_innerBottomHopper != null)
                    _innerBottomHopper.ZKnuckle1.Expression = value;
            }
        }

        [Category("Inner bottom & hopper\\Knuckle 2")]
        [Description("Z value for knuckle point 2")]
        [DisplayName("Z position")]
        [Editor(typeof(ExpressionPropertyEditor), typeof(PropertyEditor))]
        [ReadOnly(true)]
        public string Z2
        {
            get
            {
                return _innerBottomHopper?.ZKnuckle2.Expression;
            }
            set
            {
                if (_innerBottomHopper != null)
                    _innerBottomHopper.ZKnuckle2.Expression = value;
            }
        }

        #endregion Properties

        #region Methods

        public bool CanRegenerate => true;
        public void RegenerateFromParameters()
        {
            // Uses the stored 3D object directly, so Set must first have received a non-null
            // object.
            _innerBottomHopper3D.RegenerateFromParameters();
        }

        public void Set(InnerBottomHopper3D innerBottomHopper)
        {
            // A null argument is ignored, and the previously stored object and entry are kept.
            if (innerBottomHopper == null)
                return;
            _innerBottomHopper3D = innerBottomHopper;
            // Only the first parameter entry is shown, so the list must hold at least one entry
            // for this indexing to succeed.
            _innerBottomHopper = _innerBottomHopper3D.InnerBottomHopperParameters[0];
            // Raised for every exposed property so that a bound grid refreshes all of them.
            RaisePropertyChanged(nameof(HeightCentreline));
            RaisePropertyChanged(nameof(Y1));
            RaisePropertyChanged(nameof(Z1));
            RaisePropertyChanged(nameof(Z2));
        }

        #endregion Methods
    }
}
