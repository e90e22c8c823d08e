namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

/// <summary>
/// No explicit values, so members map to 0 through 3 in order.
/// </summary>
public enum ChunkLoadedTypeEnum
{
  ChunkOfGeometryCompleted,
  GeometryCompleted,
  ChunkOfPanelsCompleted,
  PanelsCompleted
}
