using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using OBBEBEX.One.Geometry;

using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.RefGeometry
{
  /// <summary>
  /// All edges are contained in a closed shell
  /// </summary>
  [Serializable]
  public class RefCellTopology : RefTopology, ITopology
  {
    public RefCellTopology()
      : base() { }

    /// <summary>
    /// Some models inside a file may not have watertight surfaces on all models in the file.
    /// The normal behaviour is to not add these to cell topology, since they may not be watertight when added together / or cell topology does not close.
    /// However in some functions you may need to remove this specific restriction.
    /// </summary>
    /// <param name="allowLooseEdgesInCellTopology"></param>
    public RefCellTopology(bool allowLooseEdgesInCellTopology)
      : base(true, false, allowLooseEdgesInCellTopology) { }

    private const double ToleranceCentreline = 0.3;

    [NonSerialized]
    private CellGenerator _cellGenerator = new CellGeneratorMOFA();

    private List<RefCell3D> _cells = new List<RefCell3D>();
    /// <summary>
    /// Volumes
    /// </summary>
    public List<RefCell3D> Cells { get { return _cells; } set { _cells = value;} }

    public override void Clear()
    {
      base.Clear();
      this.Cells.Clear();
      this.GeometryPart?.ClearAll();
    }
    /// <summary>
    /// Generate Cells
    /// </summary>
    public void Generate()
    {
      _cellGenerator ??= new CellGeneratorMOFA();
      _cellGenerator.CellTopology = this;
      _cellGenerator.Generate();
    }

    public void GenerateMOFACells()
    {
      _cellGenerator ??= new CellGeneratorMOFA();
      _cellGenerator.CellTopology = this;
      ((CellGeneratorMOFA)_cellGenerator).GenerateCells();
    }

    /// <summary>
    /// Use this method to build a global cell topology from local (child) cell topologies.
    /// This might be useful if you wish to create cell topology from many packages
    /// </summary>
    /// <param name="topology"></param>
    public void AddTopology(RefCellTopology topology)
    {
      foreach (Surface surface in topology.GeometryPart.Surfaces)
      {
        AddEdgesAndVertices(surface, true);
      }

      foreach (Surface surface in topology.GeometryPart.Surfaces)
      {
        PostProcessRefTVerticesAndRemoveInternalEdges(surface);
      }

      foreach (Surface surface in topology.GeometryPart.Surfaces)
      {
        AddFaces(surface, true);
      }
    }

    /// <summary>
    /// Add Cell
    /// </summary>
    /// <param name="cell"></param>
    public void AddCell(RefCell3D cell)
    {
      Cells.Add(cell);
    }

    /// <summary>
    /// Add parts from simplified result
    /// </summary>
    /// <param name="cells"></param>
    /// <param name="vertices"></param>
    /// <param name="refEdges"></param>
    public void AddSimplified(List<RefCell3D> cells, List<RefVertex> vertices, List<RefEdge> refEdges)
    {
      foreach (RefCell3D cell in cells)
      {
        foreach (RefCoFace cofase in cell.Faces)
        {
          AddRefFaceIfNotExist(cofase.Face);
        }
        AddCell(cell);
      }
      foreach (RefVertex vertex in vertices)
      {
        AddRefVertex(vertex);
      }
      foreach (RefEdge edge in refEdges)
      {
        AddRefEdge(edge);
      }
    }

    /// <summary>
    /// Add all geometric parts to this refCellTopology
    /// </summary>
    /// <param name="geometryPart"></param>
    /// <param name="ignoreNonWatertightPanels">If true do not add panels of type ShellPlating, normally used for plot</param>
    public void AddGeometryPart(GeometryPart geometryPart, bool ignoreNonWatertightPanels)
    {
      if (geometryPart == null) { return; }
      // Only watertight surfaces that pass IncludeInCellTopology are copied; each copy is mapped
      // from its source so later reference fixing can find it.
      List<Surface> surfaces = geometryPart.Surfaces.Where(s => IncludeInCellTopology(s, ignoreNonWatertightPanels)).ToList();
      var maps = new CopyMapping();
      List<CurveReference> curves = new List<CurveReference>();
      foreach (Surface surface in surfaces)
      {
        var newSrf = surface.CreateCopy(base.GeometryPart, surface.Name);
        maps.AddNewMapping(surface, newSrf);
        
        newSrf.PrepareOptions.MapNurbsSurfaces = false;
        newSrf.PrepareOptions.CleanupEdges = !_allowLooseEdgesInCellTopology;
        curves.AddRange(newSrf.CurveReferences);
      }
      // Curve references must be relinked after all surfaces are copied, because a curve point may
      // point to a curve on a surface copied later in the loop.
      UpdateCopiedCurveReferencesOnCurvePoints(curves, maps);
    }

    /// <summary>
    /// Some surfaces are not normally relevant to include, for example the tank tops of wing tanks, since this will simplify should not intersect
    /// any volumes, and may make a cell topology exception instead, should normally not be included anyways, since this is not a voulme
    /// </summary>
    /// <param name="surface"></param>
    /// <param name="ignoreNonWatertightPanels"> If true do not add panels of type ShellPlating, normally used for plot</param>
    /// <returns></returns>
    private static bool IncludeInCellTopology(Surface surface, bool ignoreNonWatertightPanels)
    {
      if (((surface.IsWaterTight && !surface.TreatAsNonWatertightInCellTopology) || !ignoreNonWatertightPanels) && surface.IncludeInGraphicsTypeSpecific())
      {
        return surface.FunctionTypeLevel2 != EnumSurfaceFunctionTypeLevel2.BRACKET;
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Relinks curve points, tolerant points and connection node surfaces of copied curves so they
    /// refer to the copies rather than the source curves and surfaces. Curves are matched by name,
    /// so two copied curves with the same name resolve to whichever is found first (or last, for
    /// tolerant points).
    /// </summary>
    private void UpdateCopiedCurveReferencesOnCurvePoints(List<CurveReference> curves, ICopyMappings copyMap)
    {
      List<Curve> curveReferences = new List<Curve>();
      foreach (CurveReference curveref in curves)
      {
        foreach (var curvePoint in curveref.Curve.CurvePoints)
        {
          curveReferences.Clear();
          // Iterates backwards because matched curves are removed from IntersectionCurves by index
          // inside the loop.
          for (int i = curvePoint.IntersectionCurves.Count - 1; i > -1; i--)
          {
            Curve curve = curvePoint.IntersectionCurves[i];
            // Curves already among the copies are left as they are; only references to source
            // curves are replaced.
            if (!curves.Exists(p => p.Curve == curve))
            {
              foreach (var refCurve in curves)
              {
                // A curve on the same surface as the current one is never taken as the replacement
                // for an intersection curve.
                if (refCurve.Surface != curveref.Surface && curve.Name == refCurve.Curve.Name)
                {
                  curveReferences.Add(refCurve.Curve);
                  curvePoint.IntersectionCurves.RemoveAt(i);
                  break;
                }
              }
            }
          }
          // Replacements are added after the backward scan so the list being indexed is not grown
          // while it is walked.
          curvePoint.AddRangeIntersectionCurves(curveReferences);
          foreach (CurvePoint cpTolerantPoint in curvePoint.TolerantPoints)
          {
            if (cpTolerantPoint.Curve != null && !curves.Exists(p => p.Curve == cpTolerantPoint.Curve))
            {
              foreach (CurveReference refCurve in curves)
              {
                // No break here, so with duplicate names the last matching copy wins.
                if (cpTolerantPoint.Curve.Name == refCurve.Curve.Name)
                {
                  cpTolerantPoint.Curve = refCurve.Curve;
                }
              }
            }
          }
          if (curvePoint.ConnectionNodeSurfaceInfo != null)
          {
            for (int i = 0; i < curvePoint.ConnectionNodeSurfaceInfo.IntersectingSurfaces.Count; i++)
            {
              // Surfaces without a copy stay as the source surface.
              if (copyMap.TryGetCopy(curvePoint.ConnectionNodeSurfaceInfo.IntersectingSurfaces[i], out Surface? surfaceCopy))
              {
                curvePoint.ConnectionNodeSurfaceInfo.IntersectingSurfaces[i] = surfaceCopy;
              }
            }
            if (curvePoint.ConnectionNodeSurfaceInfo.MasterNodeSurface != null && copyMap.TryGetCopy(curvePoint.ConnectionNodeSurfaceInfo.MasterNodeSurface, out ConnectionNodeSurface? masterNodeCopy))
            {
              curvePoint.ConnectionNodeSurfaceInfo.MasterNodeSurface = masterNodeCopy;
            }
          }
        }

        foreach (CurvePoint curveIntersectionReference in curveref.Curve.IntersectionReferences)
        {
          if (curveIntersectionReference.Curve != null)
          {
            // Already points at a copied curve; skip the name search.
            if (curves.Exists(p => p.Curve == curveIntersectionReference.Curve))
            {
              continue;
            }

            foreach (CurveReference refCurve in curves)
            {
              if (curveIntersectionReference.Curve.Name == refCurve.Curve.Name)
              {
                curveIntersectionReference.Curve = refCurve.Curve;
              }
            }
          }

          foreach (CurvePoint cpTolerantPoint in curveIntersectionReference.TolerantPoints)
          {
            if (cpTolerantPoint.Curve != null && !curves.Exists(p => p.Curve == cpTolerantPoint.Curve))
            {
              foreach (CurveReference refCurve in curves)
              {
                if (cpTolerantPoint.Curve.Name == refCurve.Curve.Name)
                {
                  cpTolerantPoint.Curve = refCurve.Curve;
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Use this method to generate a global cell topology
    /// </summary>
    /// <param name="cancelSource"></param>
    /// <param name="allowMirroring"></param>
    public void GenerateGlobalTopology(bool allowMirroring, CancellationTokenSource cancelSource = null)
    {
      BoundingBox bb = GeometryPart.BoundingBox;
      // Mirroring is only attempted when the model sits mostly on one side of y = 0: MinPoint.Y
      // must be above -0.3 times MaxPoint.Y. For MaxPoint.Y = 20, MinPoint.Y must be greater than
      // -6.
      if (allowMirroring && bb.MinPoint.Y > -(ToleranceCentreline * bb.MaxPoint.Y))   //only valid if mirror around y = 0
      {
        // A part valid for mirroring gets its topology built on the half model and then mirrored;
        // otherwise it is mirrored first and the topology built on the full model.
        if (GeometryPart.IsPartValidForMirroring())
        {
          GeometryPart.CreateGlobalTopology(cancelSource);
          GeometryPart.Mirror();
        }
        else
        {
          GeometryPart.Mirror();
          GeometryPart.CreateGlobalTopology(cancelSource);
        }
      }
      else
      {
        GeometryPart.CreateGlobalTopology(cancelSource);
      }
      // Three separate passes: all edges and vertices must exist before T-vertices are processed
      // and internal edges removed, and that must finish on every surface before faces are added.
      foreach (Surface surface in GeometryPart.Surfaces)
      {
        AddEdgesAndVertices(surface, true);
      }

      foreach (Surface surface in GeometryPart.Surfaces)
      {
        PostProcessRefTVerticesAndRemoveInternalEdges(surface);
      }

      foreach (Surface surface in GeometryPart.Surfaces)
      {
        AddFaces(surface, true);
      }
    }

    /// <summary>
    /// Generate Cells
    /// </summary>
    public void GenerateCells()
    {
      Generate();
    }

    /// <summary>
    /// Search for a common edge between two faces
    /// </summary>
    /// <param name="first"></param>
    /// <param name="next"></param>
    public RefEdge FindCommonEdge(RefFace first, RefFace next)
    {
      foreach (RefEdge edge in Edges)
      {
        bool commonEdge0 = false;
        bool commonEdge1 = false;
        foreach (RefFace face in edge.Faces)
        {
          if (face == first)
          {
            commonEdge0 = true;
          }
          if (face == next)
          {
            commonEdge1 = true;
          }
          if (commonEdge0 && commonEdge1)
          {
            return edge;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Search for common edges between two faces
    /// </summary>
    /// <param name="first"></param>
    /// <param name="next"></param>
    /// <param name="commonEdges"></param>
    public void FindCommonEdges(RefFace first, RefFace next, List<RefEdge> commonEdges)
    {
      List<RefEdge> firstEdges = new List<RefEdge>();

      foreach (RefEdge edge in Edges)
      {
        foreach (RefFace face in edge.Faces)
        {
          if (face == first)
          {
            firstEdges.Add(edge);
          }
        }
      }

      foreach (RefEdge edge in firstEdges)
      {
        foreach (RefFace face in edge.Faces)
        {
          if (face == next)
          {
            commonEdges.Add(edge);
          }
        }
      }
    }

    /// <summary>
    /// Collects vertices that end an edge of first and also end an edge of next, adding each vertex
    /// once. Existing entries in commonVertices are kept.
    /// </summary>
    public void FindCommonVertices(RefFace first, RefFace next, List<RefVertex> commonVertices)
    {
      List<RefEdge> firstEdges = new List<RefEdge>();
      List<RefEdge> nextEdges;
      foreach (RefEdge edge in Edges)
      {
        foreach (RefFace face in edge.Faces)
        {
          if (face == first)
          {
            firstEdges.Add(edge);
          }
        }
      }

      nextEdges = new List<RefEdge>();
      foreach (RefEdge edge in Edges)
      {
        foreach (RefFace face in edge.Faces)
        {
          if (face == next)
          {
            nextEdges.Add(edge);
          }
        }
      }

      foreach (RefEdge firstEdge in firstEdges)
      {
        foreach (RefEdge nextEdge in nextEdges)
        {
          if (nextEdge.Vertex1 == firstEdge.Vertex1 || nextEdge.Vertex2 == firstEdge.Vertex1)
          {
            if (!commonVertices.Contains(firstEdge.Vertex1))
            {
              commonVertices.Add(firstEdge.Vertex1);
            }
          }

          if (nextEdge.Vertex1 == firstEdge.Vertex2 || nextEdge.Vertex2 == firstEdge.Vertex2)
          {
            if (!commonVertices.Contains(firstEdge.Vertex2))
            {
              commonVertices.Add(firstEdge.Vertex2);
            }
          }
        }
      }
    }

    /// <summary>
    /// Tries to build complete face based on boundaries
    /// </summary>
    /// <param name="face"></param>
    public void CreateEqualFace(RefFace face)
    {
      List<RefVertex> vertices = new List<RefVertex>();
      vertices.AddRange(Vertices);
      List<RefVertex> v0 = new List<RefVertex>();

      foreach (RefCoEdge cEdge in face.Boundary.CoEdges)
      {
        Point3D p = cEdge.GetEndPoint().Point3D;
        foreach (RefVertex v in vertices)
        {
          // Snapping compares squared distances with Tolerance.SnapSquared, so no square root is
          // taken.
          if ((p - v.Vertex.Point.Point3D).LengthSquared < Tolerance.SnapSquared)
          {
            v0.Add(v);
          }
        }
        // The last snapped vertex is taken out of the candidates so it cannot match a later
        // co-edge end point. Nothing is removed while v0 is still empty.
        if (v0.Count > 0)
        {
          vertices.Remove(v0[v0.Count - 1]);
        }
      }
      List<RefEdge> vedges = new List<RefEdge>();
      foreach (RefEdge edge in Edges)
      {
        if (v0.Contains(edge.Vertex1) && v0.Contains(edge.Vertex2))
        {
          vedges.Add(edge);
        }
      }
      if (vedges.Count == face.RefEdges.Count)
      {
        face.RefEdges.Clear();
        face.Boundary.CoEdges.Clear();
        RefEdge eedge = vedges[0];
        vedges.Remove(eedge);
        face.RefEdges.Add(eedge);
        // Chains edges by shared vertices, starting from the first matched edge. If no remaining
        // edge touches the current one, the chain continues from the next remaining edge.
        while (vedges.Count > 0)
        {
          bool found = false;
          foreach (RefEdge edge in vedges)
          {
            if (edge.Vertex1 == eedge.Vertex1 || edge.Vertex1 == eedge.Vertex2 || edge.Vertex2 == eedge.Vertex1 || edge.Vertex2 == eedge.Vertex2)
            {
              eedge = edge;
              found = true;
              break;
            }
          }
          if (!found)
          {
            eedge = vedges[0];
          }
          vedges.Remove(eedge);
          face.RefEdges.Add(eedge);
        }
        foreach (RefEdge edge in face.RefEdges)
        {
          face.Boundary.CoEdges.Add(new RefCoEdge { Edge = edge });   //Fix start, end when complete edges for boundary has been found
        }
        // Co-edges are created without orientation; direction is set only after the whole chain is
        // in place.
        face.SetCoEdgesDirection();
        face.Id = 0;        //For testing
        AddRefFace(face);
      }
    }

    /// <summary>
    /// Get all vertex coordinates
    /// </summary>
    /// <param name="coord"></param>
    public SortedSet<double> GetAllVertexPositions(EnumCoordinate coord)
    {
      SortedSet<double> vertexPosition = new SortedSet<double>();

      foreach (RefEdge edge in Edges)
      {
        if (edge.Vertex1 != null && edge.Vertex2 != null)
        {
          switch (coord)
          {
            case EnumCoordinate.X:
              vertexPosition.Add(edge.Vertex1.Vertex.Point.Point3D.X);
              vertexPosition.Add(edge.Vertex2.Vertex.Point.Point3D.X);
              break;
            case EnumCoordinate.Y:
              vertexPosition.Add(edge.Vertex1.Vertex.Point.Point3D.Y);
              vertexPosition.Add(edge.Vertex2.Vertex.Point.Point3D.Y);
              break;
            case EnumCoordinate.Z:
              vertexPosition.Add(edge.Vertex1.Vertex.Point.Point3D.Z);
              vertexPosition.Add(edge.Vertex2.Vertex.Point.Point3D.Z);
              break;
            default:
              break;
          }
        }
      }

      foreach (RefFace face in Faces)
      {
        foreach (RefEdge edge in face.RefEdges)
        {
          switch (coord)
          {
            case EnumCoordinate.X:
              vertexPosition.Add(edge.Vertex1.Vertex.Point.Point3D.X);
              vertexPosition.Add(edge.Vertex2.Vertex.Point.Point3D.X);
              break;
            case EnumCoordinate.Y:
              vertexPosition.Add(edge.Vertex1.Vertex.Point.Point3D.Y);
              vertexPosition.Add(edge.Vertex2.Vertex.Point.Point3D.Y);
              break;
            case EnumCoordinate.Z:
              vertexPosition.Add(edge.Vertex1.Vertex.Point.Point3D.Z);
              vertexPosition.Add(edge.Vertex2.Vertex.Point.Point3D.Z);
              break;
          }
        }
      }
      return vertexPosition;
    }
  }
}
