/*
 * A free point whose dot colour shows the status of a rule check. Setting Status swaps the style
 * for a green, red or gray dot, taken from the drawing's style manager, which finds an existing
 * style or adds a new one. The Style entry in the property grid is hidden and inert, so the colour
 * changes only through Status or direct assignment of Style.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using DynamicGeometry;
using GALDALOR.Nauticus.HullGeometry.Styles;

namespace GALDALOR.Nauticus.HullGeometry.Figures.Points
{
    /// <summary>
    /// A point that shows the status of a rule check.
    /// </summary>
    public class CheckPoint : FreePoint
    {
        /// <summary>
        /// The default value, NotCalulated, is the first member.
        /// </summary>
        public enum RuleCheckStatus
        {
            NotCalulated,
            OK,
            NotOK
        }

        /// <summary>
        /// The field starts at NotCalulated without setting a style. Setting Status to NotCalulated
        /// on a new point hits the equality guard and leaves the current style in place.
        /// </summary>
        private RuleCheckStatus _status = RuleCheckStatus.NotCalulated;

        public override void ApplyStyle()
        {
            base.ApplyStyle();
        }


        /// <summary>
        /// Gets or sets the rule check status.
        /// </summary>
        [PropertyGridVisible]
        [PropertyGridName("Status")]
        [PropertyGridCustomValueProvider(typeof(StylePropertyValueProvider))]
        public RuleCheckStatus Status
        {
            get => _status;
            set
            {
                // An unchanged value returns early and skips the style lookup.
                if (_status == value)
                {
                    return;
                }

                _status = value;
                // Drawing must already be set, because every branch reads Drawing.StyleManager.
                switch (_status)
                {
                    case RuleCheckStatus.OK:
                    {
                        Style = Drawing.StyleManager.FindExistingOrAddNew(PointStyles.GreenDotPointStyle);
                        break;
                    }
                    case RuleCheckStatus.NotOK:
                    {
                        Style = Drawing.StyleManager.FindExistingOrAddNew(PointStyles.RedDotPointStyle);
                        break;
                    }
                    // Covers NotCalulated and any other value.
                    default:
                    {
                        Style = Drawing.StyleManager.FindExistingOrAddNew(PointStyles.GrayDotPointStyle);
                        break;
                    }
                }
            }
        }

        
        /// <summary>
        /// Style of the label
        /// </summary>
        [PropertyGridVisible(false)]
        [PropertyGridName("Style")]
        [PropertyGridCustomValueProvider(typeof(StylePropertyValueProvider))]
        public override IFigureStyle StyleDisplay
        {
            get
            {
                // Always reads null and ignores writes.
                return null;
            }
            set
            {
            }
        }
    }
}
