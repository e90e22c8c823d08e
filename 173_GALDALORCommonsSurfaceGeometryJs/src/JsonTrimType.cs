/*
 * Trim kinds used by trim loops and trim curves.
 */
namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

public enum JsonTrimType
{
  NoTrim,
  Boundary,
  External
}
