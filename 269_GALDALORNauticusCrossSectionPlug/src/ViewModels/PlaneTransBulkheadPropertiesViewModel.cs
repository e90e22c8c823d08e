/*
 * Shows a plane transverse bulkhead's parameters in the property grid. Set stores the 3D bulkhead
 * and its parameter object, then raises change notices so the grid reads XPosition and Split
 * again. XPosition reads and writes the expression of the X position; Split reads the
 * split-at-inner-structure flag. RegenerateFromParameters rebuilds the 3D bulkhead from those
 * parameters, so Set must come first.
 */
using System.ComponentModel;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.CrossSection.Plugin.Helpers;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    /// <summary>
    /// Parameter properties editor for plane transverse bulkhead 3D
    /// </summary>
    public class PlaneTransBulkheadPropertiesViewModel : ParameterPanelViewModel, IParameterProperties
    {
        private PlaneTransverseBulkhead3D _bulkhead3D;
        private PlaneTransverseBulkhead _bulkhead;

        /// <summary>
        /// X position of the bulkhead
        /// </summary>
        [Category("Plane transverse bulkhead")]
        [Description("X position")]
        [DisplayName("X position")]
        [ReadOnly(true)]
        [Editor(typeof(ExpressionPropertyEditor), typeof(ActiproSoftware.Windows.Controls.Grids.PropertyEditors.PropertyEditor))]
        public string XPosition
        {
            // Before Set the grid shows null here.
            get { return _bulkhead?.XPos.Expression; }
            set
            {
                // Before Set an edit is dropped.
                if (_bulkhead != null)
                {
                    _bulkhead.XPos.Expression = value;
                }
            }
        }

        /// <summary>
        /// Split at inner structure
        /// </summary>
        [Category("Plane transverse bulkhead")]
        [Description("Split")]
        [ReadOnly(true)]
        public bool Split => _bulkhead != null && _bulkhead.SplitAtInnerStructure.Value;

        public bool CanRegenerate { get { return true; } }

        public void RegenerateFromParameters()
        {
            // Needs a prior Set with a bulkhead, as the field is null until then.
            _bulkhead3D.RegenerateFromParameters();
        }

        public void Set(PlaneTransverseBulkhead3D planeTrvBhd3D)
        {
            // A null argument keeps the bulkhead already shown.
            if (planeTrvBhd3D == null) return;

            _bulkhead3D = planeTrvBhd3D;
            _bulkhead = planeTrvBhd3D.BulkheadParameters;
            RaisePropertyChanged("XPosition");
            RaisePropertyChanged("Split");
        }
    }
}
