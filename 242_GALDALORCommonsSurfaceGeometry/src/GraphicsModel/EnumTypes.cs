namespace GALDALOR.Commons.SurfaceGeometry.GraphicsModel;

/// <summary>
/// Kind of object found by a 3D hit test; None means nothing was hit.
/// </summary>
public enum HitTestResultType
{
    None,
    LegendModel,
    CustomProviderObject,
    StandardModel
}

/// <summary>
/// Chooses what the hover tooltip shows: default text or one bounding box center coordinate.
/// </summary>
public enum MouseHoverTooltipTextModes
{
    Default,
    BoundingboxCenterX,
    BoundingboxCenterY,
    BoundingboxCenterZ,
    // the scantlings path dialogs (189): the frame position along the picked axis
    FrameXMode,
    FrameYMode,
    FrameZMode
}
