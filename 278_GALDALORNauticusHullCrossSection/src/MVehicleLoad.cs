/*
 * Places a numbered vehicle's load on a stretch of a panel, together with its moving direction and
 * the panel side it acts on.
 */
using System.Runtime.InteropServices;

namespace GALDALOR.Nauticus.Hull.CrossSection {
    [Guid("8933BDA6-0DAB-436b-917C-BC05B3505173")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class MVehicleLoad : MPanelObject {
        public int VehicleNo;
        public MEnumMovingDirection MovDir;
        public MEnumSegmentSide PanelSide;

        public MVehicleLoad() { }

        /// <summary>
        /// InPanelP must not be null. The load adds itself to VehicleLoads, moves to startPointP,
        /// then sets Breadth to the curve length from there to endPointP.
        /// </summary>
        public MVehicleLoad(MPanel InPanelP, int vehNoP, MEnumMovingDirection movingDirP, MEnumSegmentSide panelSideP,
            MPoint startPointP, MPoint endPointP) {
            Panel = InPanelP;
            Panel.VehicleLoads.Add(this);
            move(startPointP);
            Breadth = Panel.curLen(Position, endPointP);
            VehicleNo = vehNoP;
            MovDir = movingDirP;
            PanelSide = panelSideP;

        }
    }
}
