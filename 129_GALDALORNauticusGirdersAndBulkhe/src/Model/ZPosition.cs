/*
 * Position on the vertical axis, named ZPosition unless another dynamic name is given. It carries
 * an elevation line flag whose setter goes through SetValue. ToString prints the dynamic name
 * followed by the value.
 */
#region

using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture.Interfaces;
using System.Linq.Expressions;

#endregion

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model {
    public class ZPosition : PositionBase {
        private bool _hasElevationLine;

        public ZPosition()
            : base("ZPosition") {
        }

        public ZPosition(string dynamicName) : base(dynamicName) {
        }

        public bool HasElevationLine {
            get {
                _hasElevationLine = true;
                return _hasElevationLine;
            }
            set {
                SetValue(ref _hasElevationLine, value, () => HasElevationLine);
            }
        }

        public override AxisType AxisType {
            get {
                return AxisType.Vertical;
            }
        }

        public override string ToString() {
            return "ZPosition: " + DynamicName + " " + Value;
        }
    }
}
