using System.Globalization;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts.GeneralPanels
{
    /// <summary>
    /// Method to set UV "not snapped"
    /// </summary>
    public class UVNodeCoordinateInputData : UVNodeInputData
    {
        private readonly string _u;
        private readonly string _v;
        private readonly EnumCoordinateType _coordinateTypeU;
        private readonly EnumCoordinateType _coordinateTypeV;
        /// <summary>
        /// When true, the node may attach to an existing node at the given U and V instead of being
        /// moved.
        /// </summary>
        private readonly bool _tryFindMaster;

        /// <param name="u">U, in meter if no units (can be expressions)</param>
        /// <param name="v">V, in meter if no units (can be expressions)</param>
        /// <param name="tryFindMaster">True to find master node for master/slave relation. False is default</param>
        public UVNodeCoordinateInputData(string u, string v, bool tryFindMaster = false)
            : this(u, v, EnumCoordinateType.Global, EnumCoordinateType.Global, tryFindMaster)
        {
        }

        /// <param name="uInMeter">u in meter</param>
        /// <param name="vInMeter">v in meter</param>
        public UVNodeCoordinateInputData(double uInMeter, double vInMeter)
            : this(uInMeter.ToString(CultureInfo.InvariantCulture) + " m", vInMeter.ToString(CultureInfo.InvariantCulture) + " m", EnumCoordinateType.Global, EnumCoordinateType.Global)
        {
        }

        /// <param name="tryFindMaster">True to find master node for master/slave relation. False is default</param>
        public UVNodeCoordinateInputData(string u, string v, EnumCoordinateType coordTypeU, EnumCoordinateType coordTypeV, bool tryFindMaster = false)
        {
            _u = u;
            _v = v;
            _coordinateTypeU = coordTypeU;
            _coordinateTypeV = coordTypeV;
            _tryFindMaster = tryFindMaster;
        }

        public override bool IsValid()
        {
            return !string.IsNullOrWhiteSpace(_u) && !string.IsNullOrWhiteSpace(_v);
        }

        protected override void ApplyDefinitionToNode(UVNode node)
        {
            // A found master means the node was snapped, so the coordinates and snap panels are
            // not changed.
            var foundMasterNode = _tryFindMaster? node.TrySnapToNode(_u, _v) : null;
            if (foundMasterNode == null)
            {
                node?.SetUAndV(_u, _coordinateTypeU, _v, _coordinateTypeV, true);
                // Plain coordinates replace any snap panel. The default item clears it.
                if (node?.SnapPanelUDefined() == true)
                {
                    node.SnapPanelUGUIExpression = SnapPanelComboBoxItem.CreateDefaultItem();
                }
                if (node?.SnapPanelVDefined() == true)
                {
                    node.SnapPanelVGUIExpression = SnapPanelComboBoxItem.CreateDefaultItem();
                }
            }
        }

        protected override string GetUpdateCommandTypeSpecific(UVNode node)
        {
            if (node == null)
            {
                return "";
            }
            // The coordinates are inserted as raw text, so expressions pass into the script
            // unchanged. _tryFindMaster is not written here, unlike GetScriptParameters.
            return node.ScriptableName + ".SetPoint(" + _u + ", " + _v + ", null, null);";
        }

        public override string GetScriptParameters()
        {
            if (_tryFindMaster)
                return _u + ", " + _v + ", " + "true";
            return _u + ", " + _v + ", " + "null, null";
        }
    }
}
