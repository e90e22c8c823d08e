/*
 * Shows the first parameter set of a plane longitudinal bulkhead in a property grid. Set stores
 * the 3D bulkhead and its first parameter entry, then raises change notifications so the grid
 * rereads the Y position expression and the split flag. Edits to YPosition are written straight
 * into that parameter entry. RegenerateFromParameters forwards to the stored 3D bulkhead, so Set
 * must have been called with a bulkhead first.
 */
using System.ComponentModel;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.CrossSection.Plugin.Helpers;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    /// <summary>
    /// Parameter properties editor for plane longitudinal bulkhead 3D
    /// </summary>
    public class PlaneLongBulkheadPropertiesViewModel : ParameterPanelViewModel, IParameterProperties
    {
        private PlaneLongitudinalBulkhead3D _bulkhead3D = null;
        private PlaneLongitudinalBulkhead _bulkhead = null;

        #region Plane longitudinal bulkhead properties
        /// <summary>
        /// Y position of the bulkhead, given as distance from CL
        /// </summary>
        [Category("Plane longitudinal bulkhead")]
        [Description("Y position")]
        [DisplayName("Distance from CL")]
        [ReadOnly(true)]
        [Editor(typeof(ExpressionPropertyEditor), typeof(ActiproSoftware.Windows.Controls.Grids.PropertyEditors.PropertyEditor))]
        public string YPosition
        {
            get
            {
                // Returns null until Set has supplied a bulkhead, so the grid shows an empty
                // field.
                return _bulkhead?.YPos.Expression;
            }
            set
            {
                if (_bulkhead != null)
                {
                    _bulkhead.YPos.Expression = value;
                }
            }
        }

        /// <summary>
        /// Split at inner structure
        /// </summary>
        [Category("Plane longitudinal bulkhead")]
        [Description("Split")]
        [ReadOnly(true)]
        public bool Split
        {
            get
            {
                // False while no bulkhead is set; otherwise the current value of the parameter's
                // split flag.
                return _bulkhead != null && _bulkhead.SplitAtInnerStructure.Value;
            }
        }

        public bool CanRegenerate { get { return true; } }
        public void RegenerateFromParameters()
        {
            _bulkhead3D.RegenerateFromParameters();
        }

        public void Set(PlaneLongitudinalBulkhead3D planeLngBhd3D)
        {
            // A null argument leaves the previously set bulkhead and its parameters in place.
            if (planeLngBhd3D == null) return;

            _bulkhead3D = planeLngBhd3D;
            // Only the first entry of BulkheadParameters is shown and edited, and the list must
            // hold at least one entry.
            _bulkhead = _bulkhead3D.BulkheadParameters[0];
            RaisePropertyChanged("YPosition");
            RaisePropertyChanged("Split");
        }
        #endregion
    }
}
