/*
 * Grid line on the vertical axis, reported as a Z line by IsZ and not a Y line. The naming
 * constructor also stores the name as ScriptableName. ToString prints that name with the value in
 * millimeters, prefixed ZPosition.
 */
#region

using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture.Interfaces;

#endregion

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model {
    public sealed class GridLineZ : GridLine {
        public GridLineZ() {
        }

        public GridLineZ(CompositeConcept parent, string name)
            : base(parent, name) {
            base.ScriptableName = name;
        }

        public override AxisType AxisType {
            get {
                return AxisType.Vertical;
            }
        }

        public override bool IsY() {
            return false;
        }

        public override bool IsZ() {
            return true;
        }

        public override string ToString() {
            return "ZPosition: " + ScriptableName + " " + GetValueInMillimeter().ToString();
        }
    }
}
