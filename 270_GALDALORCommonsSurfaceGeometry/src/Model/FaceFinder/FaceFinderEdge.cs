/*
 * Wraps an Edge for face finding, with unit end tangents oriented relative to a vertex and the
 * walk flags.
 */
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry.Model.FaceFinder;

public class FaceFinderEdge
{
  private readonly Vector3D startDirection;
  private readonly Vector3D endDirection;

  public Edge Edge { get; }
  public double AngleToNext { get; set; }
  public double AngleToPrevious { get; set; }
  public bool SwapEnds { get; set; }
  public bool IsLoose { get; set; }

  /// <summary>
  /// Tangents are normalised once here and reused by every direction query.
  /// </summary>
  public FaceFinderEdge(Edge edge)
  {
    Vector3D v = edge.GetStartDirection(false);
    v = v.Normalized();
    startDirection = v;
    v = edge.GetEndDirection(false);
    v = v.Normalized();
    endDirection = v;
    Edge = edge;
    SwapEnds = false;
    IsLoose = false;
  }

  /// <summary>
  /// Any v other than Start counts as End, whose tangent is reversed to point away.
  /// </summary>
  public Vector3D GetEdgeDirectionFromVertex(Vertex v)
  {
    if (Edge.Start == v)
    {
      return startDirection;
    }
    return -endDirection;
  }

  public Vector3D GetEdgeDirectionIntoVertex(Vertex v)
  {
    if (Edge.End == v)
    {
      return endDirection;
    }
    return -startDirection;
  }

  /// <summary>
  /// Samples at 0.3 from Start, or at 0.7 reversed from End.
  /// </summary>
  public Vector3D GetEdgeDirectionSlightlyAwayFromVertex(Vertex v)
  {
    const double length = 0.3;

    if (Edge.Start == v)
    {
      return Edge.GetDirection(length).Normalized();
    }

    Vector3D dir = Edge.GetDirection(1 - length);
    dir *= -1.0;
    return dir.Normalized();
  }

  public override string ToString()
  {
    return Edge == null ? base.ToString() : Edge.ToString();
  }
}
