namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

/// <summary>
/// No explicit values, so members map to 0 through 3 in order.
/// </summary>
public enum ChunkLoadedTypeEnum
{
  ChunkOfGeometryCompleted,
  GeometryCompleted,
  ChunkOfPanelsCompleted,
  PanelsCompleted,
  // The stages the JSON importer reports: surfaces and panels seen from outside, then hidden ones.
  SurfacesLoaded,
  PanelsLoaded,
  HiddenSurfacesLoaded,
  HiddenPanelsLoaded
}
