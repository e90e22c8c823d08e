/*
 * Holds the options read when stiffeners are added. Most members sit in the Deprecated region, and
 * one link exists between them: setting IncludeGirdersInNumbering also picks the
 * panel-intersection action (KeepAlways when true, RemoveIfWebIntersectsOtherPanel when false),
 * but only until StiffenerAtPanelIntersectionAction has been assigned directly. The order of
 * assignment therefore matters. Setting the action first and the girder flag second keeps the
 * explicit action. The reverse order lets the explicit action replace the derived one.
 */
using System.Collections.Generic;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public class AddStiffenerInput
    {
        #region Deprecated

        const EnumStiffenerAtPanelIntersectionAction _stiffenerAtPanelIntersectionDefault =
                EnumStiffenerAtPanelIntersectionAction.RemoveIfWebIntersectsOtherPanel;

        bool _includeGirdersInNumbering;
        /// <summary>
        /// Becomes true on the first direct assignment of StiffenerAtPanelIntersectionAction and is
        /// never reset, so from then on IncludeGirdersInNumbering no longer changes the action.
        /// </summary>
        bool _stiffenerAtPanelIntersectionIsSet;

        public Stiffener Previous { get; set; }

        public bool IncludeGirdersInNumbering
        {
            get => _includeGirdersInNumbering;
            set
            {
                _includeGirdersInNumbering = value;
                // Only derive the action while no caller has chosen one; otherwise an explicit
                // choice would be silently overwritten.
                if (!_stiffenerAtPanelIntersectionIsSet)
                {
                    _stiffenerAtPanelIntersectionAction =
                                value ?
                                        EnumStiffenerAtPanelIntersectionAction.KeepAlways :
                                        EnumStiffenerAtPanelIntersectionAction.RemoveIfWebIntersectsOtherPanel;
                }
            }
        }

        /// <summary>
        /// Starts as RemoveIfWebIntersectsOtherPanel, the same value that setting
        /// IncludeGirdersInNumbering to false derives.
        /// </summary>
        EnumStiffenerAtPanelIntersectionAction _stiffenerAtPanelIntersectionAction = EnumStiffenerAtPanelIntersectionAction.RemoveIfWebIntersectsOtherPanel;
		public EnumStiffenerAtPanelIntersectionAction StiffenerAtPanelIntersectionAction
		{
			get => _stiffenerAtPanelIntersectionAction;
			set
			{
                _stiffenerAtPanelIntersectionAction = value;
                _stiffenerAtPanelIntersectionIsSet = true;
            }
        }

        public bool CreateNumbering { get; set; } = true;
        public int StartId { get; set; } = 1;
        public bool IncreaseId { get; set; } = true;
        public bool CanAdjustId { get; set; } = true;
        public bool IgnoreWhenOverlappingWithExisting { get; set; } = true;

        #endregion

        /// <summary>
        /// Will attempt renumbering after panel intersection if an existing stiffener intersects another panel
        /// </summary>
        public bool UpdateNumbering { get; set; }

        public bool IsYZGrid { get; set; }

        /// <summary>
        /// Only code inside this assembly can set this list, so outside callers can read it but not
        /// replace it.
        /// </summary>
        public List<UVSegment> SelectedUVSegments { get; internal set; }

        public bool ConvertToUVPathIfPossible { get; set; }
    }
}
