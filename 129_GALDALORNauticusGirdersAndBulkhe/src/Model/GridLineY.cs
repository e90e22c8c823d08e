/*
 * Grid line on the horizontal axis, reported as a Y line by IsY and not a Z line. The naming
 * constructor also stores the name as ScriptableName. ToString prints that name with the value in
 * millimeters, prefixed YPosition.
 */
#region

using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture.Interfaces;

#endregion

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model {
    public sealed class GridLineY : GridLine {
        public GridLineY() {
        }

        public GridLineY(CompositeConcept parent, string name)
            : base(parent, name) {
            base.ScriptableName = name;
        }

        public override AxisType AxisType {
            get {
                return AxisType.Horizontal;
            }
        }

        public override bool IsY() {
            return true;
        }

        public override bool IsZ() {
            return false;
        }

        public override string ToString() {
            return "YPosition: " + ScriptableName + " " + GetValueInMillimeter().ToString();
        }
    }
}
