namespace GALDALOR.Commons.StructuralModel.Model
{
    public enum FlangeOrientations
    {
        /// <summary>
        /// Undefined is the default, meaning no flange side is set.
        /// </summary>
        Undefined,
        Left,
        Right,
        Forward,
        Aft,
        // names the cross-section plugin (269) uses
        PORT,
        // the classic 3D model import (291's Model3DBuilder and HullModel3D) uses these
        Starboard,
        // a transverse stiffener's flange towards or away from the web side (the scantlings plugin's stiffener orientation, 189)
        BackInside,
        BackOutside,
    }
}
