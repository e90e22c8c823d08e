/*
 * Redefines a UV node from U and V expressions plus a snap target for U, for V or for both.
 * ApplyDefinitionToNode first sets the coordinates. For each axis it then either points the node's
 * snap selection at the given target or, when none is given but the node has one, resets it to the
 * default item. It finishes by setting the knuckle flag. The script form is a SetPoint call with
 * the two expressions and the targets' scriptable names as parameters.
 */
using System.Globalization;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts.GeneralPanels
{
    /// <summary>
    /// Method to set UV snapping.
    /// </summary>
    public class UVNodeSnapData : UVNodeInputData
    {
        private readonly string _u;
        private readonly string _v;
        private readonly EnumCoordinateType _coordinateTypeU;
        private readonly EnumCoordinateType _coordinateTypeV;
        private readonly IObjectSnappableTo _snapObjectU;
        private readonly IObjectSnappableTo _snapObjectV;

        /// <param name="u">U, in meter if no units (can be expressions)</param>
        /// <param name="v">V, in meter if no units (can be expressions)</param>
        public UVNodeSnapData(string u, string v, IObjectSnappableTo snapU, IObjectSnappableTo snapV)
            : this(u, v, EnumCoordinateType.Global, EnumCoordinateType.Global, snapU, snapV)
        {
        }

        /// <param name="uInMeter">u, in meter</param>
        /// <param name="vInMeter">v, in meter</param>
        public UVNodeSnapData(double uInMeter, double vInMeter, IObjectSnappableTo snapU, IObjectSnappableTo snapV)
            : this(uInMeter.ToString(CultureInfo.InvariantCulture) + " m", vInMeter.ToString(CultureInfo.InvariantCulture) + " m", EnumCoordinateType.Global, EnumCoordinateType.Global, snapU, snapV)
        {
        }

        /// <param name="u">U, in meter if no units (can be expressions)</param>
        /// <param name="v">V, in meter if no units (can be expressions)</param>
        public UVNodeSnapData(string u, string v, EnumCoordinateType coordTypeU, EnumCoordinateType coordTypeV, IObjectSnappableTo snapU, IObjectSnappableTo snapV)
        {
            _u = u;
            _v = v;
            _coordinateTypeU = coordTypeU;
            _coordinateTypeV = coordTypeV;
            _snapObjectU = snapU;
            _snapObjectV = snapV;
        }

        public override bool IsValid()
        {
            // Both expressions must be non-blank and at least one snap target must be given; data
            // with neither target is invalid.
            return !string.IsNullOrWhiteSpace(_u) && !string.IsNullOrWhiteSpace(_v) && (_snapObjectU != null || _snapObjectV != null);
        }

        protected override void ApplyDefinitionToNode(UVNode node)
        {
            node.SetUAndV(_u, _coordinateTypeU, _v, _coordinateTypeV, true);

            if (_snapObjectU != null)
            {
                // Targets are compared by scriptable name, so the selection is replaced only when
                // it names a different object, and an unchanged target keeps its current combo
                // item.
                if (node.SnapPanelU != _snapObjectU.ScriptableName)
                {
                    node.SnapPanelUGUIExpression = new SnapPanelComboBoxItem(_snapObjectU);
                }
            }
            else if (node.GetSnapObjectU() != null)
            {
                // No U target was given: an existing U snap is removed by assigning the default
                // null-target item, and a node without one is left untouched.
                node.SnapPanelUGUIExpression = SnapPanelComboBoxItem.CreateDefaultItem();
            }

            if (_snapObjectV != null)
            {
                if (node.SnapPanelV != _snapObjectV.ScriptableName)
                {
                    node.SnapPanelVGUIExpression = new SnapPanelComboBoxItem(_snapObjectV);
                }
            }
            else if (node.GetSnapObjectV() != null)
            {
                node.SnapPanelVGUIExpression = SnapPanelComboBoxItem.CreateDefaultItem();
            }
            // ApplyToNode sets the knuckle flag again after this method returns, with the same
            // value.
            node.SetIsKnuckle(IsKnuckle);
        }

        protected override string GetUpdateCommandTypeSpecific(UVNode node)
        {
            if (node == null)
            {
                return "";
            }
            string retVal = node.ScriptableName + ".SetPoint(";
            retVal += GetScriptParameters();
            retVal += ");";
            return retVal;
        }

        public override string GetScriptParameters()
        {
            // A missing target is written as null. Example: u "1 m", v "2 m", U target P1 and no V
            // target give "1 m, 2 m, P1, null".
            return _u + ", " + _v + ", " + (_snapObjectU?.ScriptableName ?? "null") + ", " + (_snapObjectV?.ScriptableName ?? "null");
        }
    }
}
