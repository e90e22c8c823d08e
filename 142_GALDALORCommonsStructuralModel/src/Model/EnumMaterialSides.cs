using System.ComponentModel;

namespace GALDALOR.Commons.StructuralModel.Model
{
    public enum EnumMaterialSides
    {
        /// <summary>
        /// The Description gives the British spelling "Centre" for display, while the member name
        /// stays Center.
        /// </summary>
        [Description("Centre")]
        Center,
        [Description("In")]
        In,
        [Description("Out")]
        Out,
        [Description("Forward")]
        Forward,
        [Description("Aft")]
        Aft,
        [Description("Starboard")]
        Starboard,
        [Description("Portside")]
        Portside,
        [Description("Top")]
        Top,
        [Description("Bottom")]
        Bottom,
        // names the cross-section plugin (269) uses
        BothSides,
        // the classic 3D model import (291's Model3DBuilder and HullModel3D) uses these
        NoSide,
        // the geometry sides of the 3D model that the scantlings plugin's legend (189) shows
        Side,
        Ports,
        TankSide,
        TankCenter,
        Curved,
        Hopper,
        Topside,
    }
}
