using System.Collections.Generic;
using System.Linq;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Graphics;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.ShaftAlignment.Model;

namespace GALDALOR.NMCP.ShaftAlignment.Win
{
    /// <summary>
    /// What the graphic view shows about the model object under the mouse: its tool tip, the
    /// conditions with a jack or temporary support at it, and the position pointed at.
    /// </summary>
    public static class ShaftGraphicModelConnector
    {
        /// <summary>
        /// The tool tip of the element, bearing or propeller under the mouse; empty for anything else.
        /// </summary>
        public static string GetTooltipContent(DataModel model, ShaftModellerEventArgs e)
        {
            var shaft = model.FindShaft(e.Oid);
            if (shaft != null)
            {
                ShaftObjectType type;
                if (!System.Enum.TryParse(shaft.Type, true, out type))
                    type = ShaftObjectType.Shaft;
                return shaft.GetToolTipText(type);
            }
            var bearing = model.FindBearing(e.Oid);
            if (bearing != null)
                return bearing.GetToolTipText(ShaftObjectType.Bearing);
            var propeller = model.Propeller;
            if (propeller != null && propeller.Oid == e.Oid)
                return "Propeller\n\nPosition:\t" + UnitSettingMgr.GetDisplayString(propeller.Position, "Length (large)", true, false) + "\n";
            return string.Empty;
        }

        /// <summary>
        /// The numbers of the conditions in which the shaft under the mouse carries a jack or a
        /// temporary support.
        /// </summary>
        public static List<int> GetJackOrTempsupportConditionsList(DataModel model, ShaftModellerEventArgs e)
        {
            var shaft = model.FindShaft(e.Oid);
            if (shaft == null)
                return new List<int>();
            return shaft.conditionalInput.Where(c => c.Jack || c.TemporarySupport).Select(c => c.OperatingConditionIndex).Distinct().OrderBy(i => i).ToList();
        }

        /// <summary>
        /// The position under the mouse in the user's large length unit.
        /// </summary>
        public static string CompositeModelPosition(DataModel model, ShaftModellerEventArgs e)
        {
            return UnitSettingMgr.GetDisplayString(new Length(e.XPosition), "Length (large)", true, false);
        }
    }
}
