/*
 * Presents an Edge in either orientation. When Reversed is set, the start and end vertices and
 * points swap, sampled points come out in reverse order, and the parameter t is mirrored.
 */
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using System;

namespace GALDALOR.Commons.SurfaceGeometry
{
  [Serializable]
  public class SCoEdge
  {
    public Edge Edge { get; set; }
    public bool Reversed { get; set; }
    public Vertex Start
    {
      get
      {
        return Reversed ? Edge.End : Edge.Start;
      }
    }
    public Vertex End
    {
      get
      {
        return Reversed ? Edge.Start : Edge.End;
      }
    }

    public CurvePoint GetStartPoint()
    {
      return Reversed ? Edge.GetEndPoint() : Edge.GetStartPoint();
    }
    public CurvePoint GetEndPoint()
    {
      return Reversed ? Edge.GetStartPoint() : Edge.GetEndPoint();
    }

    public SCoEdge()
    {
      Reversed = false;
    }

    /// <summary>
    /// Samples between the edge's vertex points using a count given by the caller. For a reversed
    /// edge, the samples are taken forward into a temporary list and appended to curvePoints back
    /// to front, so entries already in curvePoints stay ahead of them.
    /// </summary>
    public void GetGeometry(List<CurvePoint> curvePoints, int count, bool skipEndPoints)
    {
      if (!Reversed)
      {
        Edge.GetGeometry(curvePoints, Edge.Start.Point, Edge.End.Point, count, skipEndPoints, true, false);
      }
      else
      {
        List<CurvePoint> forward = new List<CurvePoint>();
        Edge.GetGeometry(forward, Edge.Start.Point, Edge.End.Point, count, skipEndPoints, true, false);
        for (int i = forward.Count - 1; i >= 0; i--)
        {
          curvePoints.Add(forward[i]);
        }
        forward.Clear();
      }
    }

    public void GetGeometry(List<CurvePoint> curvePoints, bool skipEndPoints, bool useCurvePointsIfMany = false)
    {
      int numberOfMeshPoints = Edge.GetNumberOfMeshPoints();

      // If the edge reports fewer than 2 mesh points, 10 is used. Skipping end points takes two
      // off the count, so 5 mesh points give 3 and the fallback gives 8.
      if (numberOfMeshPoints < 2)
        numberOfMeshPoints = 10;

      int count = skipEndPoints ? numberOfMeshPoints - 2 : numberOfMeshPoints;


      if (!Reversed)
      {
        Edge.GetGeometry(curvePoints, Edge.GetStartPoint(), Edge.GetEndPoint(), count, skipEndPoints, true, useCurvePointsIfMany);
      }
      else
      {
        List<CurvePoint> forward = new List<CurvePoint>();
        Edge.GetGeometry(forward, Edge.GetStartPoint(), Edge.GetEndPoint(), count, skipEndPoints, true, useCurvePointsIfMany);
        for (int i = forward.Count - 1; i >= 0; i--)
        {
          curvePoints.Add(forward[i]);
        }
        forward.Clear();
      }
    }

    public Point3D GetPointAtT(double t)
    {
      if (Reversed)
      {
        // Mirrors t about 0.5, so 0.25 reads the edge at 0.75; the ends map onto each other only
        // when t runs from 0 to 1.
        return Edge.GetPointAtT(1 - t);
      }

      return Edge.GetPointAtT(t);
    }
  }
}
