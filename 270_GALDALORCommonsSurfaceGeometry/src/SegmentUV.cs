/*
 * Holds a 2D segment as an ordered list of UV points plus optional start and end directions. The
 * end points are read from the list and come back as the default value when the list is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Intersection2D = GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

namespace GALDALOR.Commons.SurfaceGeometry
{
  [Serializable]
  public class SegmentUV
  {
    public SegmentUV()
    {
      this.Points = new List<PointUV>();
      StartDirection = new Intersection2D.Vector2D();
      EndDirection = new Intersection2D.Vector2D();
    }

    public List<PointUV> Points { get; set; }
    public PointUV StartPoint { get { return this.Points.FirstOrDefault(); } }
    public PointUV EndPoint { get { return this.Points.LastOrDefault(); } }
    public Intersection2D.Vector2D StartDirection { get; set; }
    public Intersection2D.Vector2D EndDirection { get; set; }
    public bool IsStartDirectionDefined
    {
      get
      {
        // A direction counts as defined when either component passes the tolerance. An
        // axis-aligned direction such as (1, 0) therefore reads as defined.
        return Math.Abs(StartDirection.X) > Tolerance.Snap1D || Math.Abs(StartDirection.Y) > Tolerance.Snap1D;
      }
    }

    public bool IsEndDirectionDefined
    {
      get
      {
        // Uses the same per-component tolerance test as the start direction, so a direction near
        // zero in both components reads as undefined.
        return Math.Abs(EndDirection.X) > Tolerance.Snap1D || Math.Abs(EndDirection.Y) > Tolerance.Snap1D;
      }
    }
  }
}
