namespace GALDALOR.Commons.StructuralModel.Model
{
    /// <summary>
    /// Undefined must be handled the same as Remove; it is kept only so that older data still
    /// loads.
    /// </summary>
    public enum EnumStiffenerAtPanelIntersectionAction
    {
        /// <summary>
        /// Keeps the Enum only for backwards compatibility. It should be handled like "Remove"
        /// </summary>
        Undefined,
        KeepAlways,
        Remove,
        RemoveIfWebIntersectsOtherPanel,
        // the classic 3D model import (291's Model3DBuilder and HullModel3D) uses these
        OneStiffenerPerPanelPiece,
    }
}
