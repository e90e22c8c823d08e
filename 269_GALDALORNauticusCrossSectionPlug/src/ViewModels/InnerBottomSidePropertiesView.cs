/*
 * Presents the parameters of an inner bottom with inner side as expression text in a property
 * grid: the height at the centre line and the Y and Z values of two knuckle points. Set stores the
 * 3D object and its first InnerBottomSideParameters entry, then raises change notifications for
 * all five properties. Each property reads or writes that entry, and until Set has run it yields
 * null and ignores writes. RegenerateFromParameters asks the stored 3D object to rebuild itself
 * from the edited parameters.
 */
using System.ComponentModel;
using ActiproSoftware.Windows.Controls.Grids.PropertyEditors;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Helpers;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    public class InnerBottomSidePropertiesView : ParameterPanelViewModel, IParameterProperties
    {
        #region Members

        /// <summary>
        /// The 3D object that RegenerateFromParameters rebuilds; the parameter entry below is taken
        /// from it in Set.
        /// </summary>
        private InnerBottomSide3D _innerBottomSide3D;
        /// <summary>
        /// The parameter entry that all five properties read and write; it is null until Set runs
        /// with a non-null object.
        /// </summary>
        private InnerBottomSide _innerBottomSide;

        #endregion Members

        #region Properties

        [Category("Inner bottom & inner side\\General")]
        [Description("Height of inner bottom at center")]
        [DisplayName("Height at CL")]
        [Editor(typeof(ExpressionPropertyEditor), typeof(PropertyEditor))]
        [ReadOnly(true)]
        public string HeightCentreline
        {
            get
            {
                // Null until Set has stored a parameter entry.
                return _innerBottomSide?.HeightCentreline.Expression;
            }
            set
            {
                // Writes are dropped while no entry is stored, and every setter here uses the same
                // guard.
                if (_innerBottomSide != null)
                    _innerBottomSide.HeightCentreline.Expression = value;
            }
        }

        [Category("Inner bottom & inner side\\Knuckle 1")]
        [Description("Distance from center line for knuckle point 1")]
        [DisplayName("Distance from CL")]
        [Editor(typeof(ExpressionPropertyEditor), typeof(PropertyEditor))]
        [ReadOnly(true)]
        public string Y1
        {
            get
            {
                return _innerBottomSide?.YKnuckle1.Expression;
            }
            set
            {
                if (_innerBottomSide != null)
                    _innerBottomSide.YKnuckle1.Expression = value;
            }
        }

        [Category("Inner bottom & inner side\\Knuckle 1")]
        [Description("Z value for knuckle point 1")]
        [DisplayName("Z position")]
        [Editor(typeof(ExpressionPropertyEditor), typeof(PropertyEditor))]
        [ReadOnly(true)]
        public string Z1
        {
            get
            {
                return _innerBottomSide?.ZKnuckle1.Expression;
            }
            set
            {
                if (_innerBottomSide != null)
                    _innerBottomSide.ZKnuckle1.Expression = value;
            }
        }

        /// <summary>
        /// The Y and Z values of each knuckle point share one category, so the grid shows them
        /// together as a pair.
        /// </summary>
        [Category("Inner bottom & inner side\\Knuckle 2")]
        [Description("Distance from center line for knuckle point 2")]
        [DisplayName("Distance from CL")]
        [Editor(typeof(ExpressionPropertyEditor), typeof(PropertyEditor))]
        [ReadOnly(true)]
        public string Y2
        {
            get
            {
                return _innerBottomSide?.YKnuckle2.Expression;
            }
            set
            {
                if (_innerBottomSide != null)
                    _innerBottomSide.YKnuckle2.Expression = value;
            }
        }

        [Category("Inner bottom & inner side\\Knuckle 2")]
        [Description("Z value for knuckle point 2")]
        [DisplayName("Z position")]
        [Editor(typeof(ExpressionPropertyEditor), typeof(PropertyEditor))]
        [ReadOnly(true)]
        public string Z2
        {
            get
            {
                return _innerBottomSide?.ZKnuckle2.Expression;
            }
            set
            {
                if (_innerBottomSide != null)
                    _innerBottomSide.ZKnuckle2.Expression = value;
            }
        }

        #endregion Properties

        #region Methods

        public bool CanRegenerate => true;
        public void RegenerateFromParameters()
        {
            // Uses the stored 3D object directly, so Set must first have received a non-null
            // object.
            _innerBottomSide3D.RegenerateFromParameters();
        }

        public void Set(InnerBottomSide3D innerBottom)
        {
            // A null argument is ignored, and the previously stored object and entry are kept.
            if (innerBottom == null)
                return;
            _innerBottomSide3D = innerBottom;
            // Only the first parameter entry is shown, so the list must hold at least one entry
            // for this indexing to succeed.
            _innerBottomSide = _innerBottomSide3D.InnerBottomSideParameters[0];
            // Raised for each of the five properties so that a bound grid refreshes all of them.
            RaisePropertyChanged(nameof(HeightCentreline));
            RaisePropertyChanged(nameof(Y1));
            RaisePropertyChanged(nameof(Z1));
            RaisePropertyChanged(nameof(Y2));
            RaisePropertyChanged(nameof(Z2));
        }

        #endregion Methods
    }
}
