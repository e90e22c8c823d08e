/*
 * Builds a cell grid around a triangulated structure, sized from the box spanning every triangle
 * vertex. Project marks as mass the cells a triangle touches, walking outward from its
 * lowest-index cell and stopping at the first cell it no longer touches. It then fills whole
 * columns from layer zero up to the triangle's top layer. MarkWindCells then turns the cells above
 * the highest mass cell of each column into wind, so it must run after every triangle is
 * projected. The touch test rejects cells lying above z = 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
  public partial class CalculationSpace
  {
    private readonly IShapeCoefficientsProvider shapeCoefficientsProvider;
    /// <summary>
    /// Triangles that do not intersect this box are skipped by the index search, and its lowest Z
    /// decides IsUnderWater.
    /// </summary>
    private readonly Rect3D structureModelBounds;
    private readonly SpaceCell[,,] cells;

    private Rect3D _bounds;
    private double _cellSize;
    private int _cellNumberX;
    private int _cellNumberY;
    private int _cellNumberZ;

    public CalculationSpace(IEnumerable<TriangleShape> triangleList, int resolution, IShapeCoefficientsProvider shapeCoefficientsProvider)
    {
      this.structureModelBounds = GetStructureBounds(triangleList);
      this.shapeCoefficientsProvider = shapeCoefficientsProvider;
    }

    public Rect3D Bounds { get => _bounds; private set => _bounds = value; }

    public double CellSize { get => _cellSize; private set => _cellSize = value; }

    public int CellNumberX { get => _cellNumberX; private set => _cellNumberX = value; }

    public int CellNumberY { get => _cellNumberY; private set => _cellNumberY = value; }

    public int CellNumberZ { get => _cellNumberZ; private set => _cellNumberZ = value; }

    /// <summary>
    /// SpaceCell is a struct, so this returns a copy. Setting CellType on the result leaves the
    /// grid unchanged; changes go through MarkMassCell or MarkWindCells.
    /// </summary>
    public SpaceCell this[int i, int j, int k] => cells[i, j, k];

    public bool IsUnderWater()
    {
      // True when the lowest vertex of the structure lies below z = 0.
      return structureModelBounds.MinPoint.Z < 0d;
    }

    public void Project(TriangleShape triangle)
    {
      // This call also marks the touched cells as a side effect; the bounds it returns drive the
      // column fill below.
      GetTriangleIndexBounds(triangle, out var minIndex, out var maxIndex);

      for (int x = minIndex.XIndex; x <= maxIndex.XIndex; x++)
      {
        for (int y = minIndex.YIndex; y <= maxIndex.YIndex; y++)
        {
          // z starts at 0 rather than at the minimum layer, so each column is filled down to the
          // bottom. Example: minimum Z index 3 and maximum 5 marks layers 0 through 5.
          for (int z = 0; z <= maxIndex.ZIndex; z++)
          {
            MarkMassCell(x, y, z, triangle.ShapeCoefficient);
          }
        }
      }
    }

    public void MarkWindCells()
    {
      for (int i = 0; i < CellNumberX; i++)
      {
        for (int j = 0; j < CellNumberY; j++)
        {
          // The scan runs top-down and breaks at the first mass cell, so that cell and everything
          // beneath it keep their types. Example: with 4 layers and mass only at k = 1, cells k =
          // 3 and 2 become Wind.
          for (int k = CellNumberZ - 1; k >= 0; k--)
          {
            if (cells[i, j, k].CellType.HasFlag(SpaceCellType.Mass))
              break;

            cells[i, j, k].CellType = SpaceCellType.Wind;
          }
        }
      }
    }

    private static Rect3D GetStructureBounds(IEnumerable<TriangleShape> triangleList)
    {
      // Each axis takes the minimum and maximum over all three vertices of every triangle; the
      // sequence is enumerated once per axis.
      var xBounds = triangleList.SelectMany(_ => new[] { _.P1.X, _.P2.X, _.P3.X }).GetMinMax();
      var yBounds = triangleList.SelectMany(_ => new[] { _.P1.Y, _.P2.Y, _.P3.Y }).GetMinMax();
      var zBounds = triangleList.SelectMany(_ => new[] { _.P1.Z, _.P2.Z, _.P3.Z }).GetMinMax();

      return new Rect3D(xBounds.Min, yBounds.Min, zBounds.Min, xBounds.Max, yBounds.Max, zBounds.Max);
    }

    private void GetTriangleIndexBounds(TriangleShape triangle, out SpaceCellIndex minIndex,
      out SpaceCellIndex maxIndex)
    {
      // A triangle that misses the structure box yields default, all-zero indices and marks no
      // cell here.
      if (!GeometricPredicateApproximations.IntersectionTriangleCuboid(triangle.P1, triangle.P2, triangle.P3, structureModelBounds))
      {
        minIndex = new();
        maxIndex = new();
        return; // triangle is out of the calculation space
      }

      var indexBounds = this.GetMinMaxIndexes(triangle.P1, triangle.P2, triangle.P3);

      var minX = indexBounds.Min(0);
      var minY = indexBounds.Min(1);
      var minZ = indexBounds.Min(2);
      var maxX = indexBounds.Max(0);
      var maxY = indexBounds.Max(1);
      var maxZ = indexBounds.Max(2);

      // check if any of the cells touches the triangle
      var trianglePlanes = new Plane[] { new Plane(triangle.P1, triangle.P2, triangle.P3), new Plane(triangle.P2, triangle.P1, triangle.P3), new Plane(triangle.P3, triangle.P1, triangle.P2) };
      // Takes the largest signed centroid distance to the three planes and flips its sign.
      // Multiplying a distance by innerSign then gives the convention the touch test reads as
      // inside.
      var innerSign = -1d * Math.Sign(trianglePlanes.Max(t => t.Distance(triangle.Centroid)));

      bool CheckX(SpaceCellIndex i, int direction)
      {
        // Walks along X, marking each cell that is in range, on the grid and touched. The first
        // cell that fails ends the walk.
        while (i.XIndex >= minX && i.XIndex <= maxX && IsCellIndexValid(i) && TriangleTouchesCell(i.XIndex, i.YIndex, i.ZIndex, trianglePlanes, innerSign))
        {
          MarkMassCell(i.XIndex, i.YIndex, i.ZIndex, triangle.ShapeCoefficient);
          i = GetNextCell(i, direction);
        }

        return false;
      }

      bool CheckY(SpaceCellIndex i)
      {
        // The | pair binds tighter than &&, and | does not short-circuit. So once the Y checks
        // pass, both X walks run: forward from i and backward from the cell before it.
        while (i.YIndex >= minY && i.YIndex <= maxY && IsCellIndexValid(i) && CheckX(i, 1) | CheckX(GetNextCell(i, -1), -1))
        {
          i = GetNextCell(i, i.YIndex > maxY ? -1 : 1, 1);
        }

        return false;
      }

      bool CheckZ(SpaceCellIndex i)
      {
        // Same pattern one level up: the Y scan runs at the current layer and at the layer below
        // it.
        while (i.ZIndex >= minZ && i.ZIndex <= maxZ && IsCellIndexValid(i) && CheckY(i) | CheckY(GetNextCell(i, -1, 1)))
        {
          i = GetNextCell(i, i.ZIndex > maxZ ? -1 : 1, 2);
        }

        return false;
      }

      minIndex = new SpaceCellIndex() { XIndex = minX, YIndex = minY, ZIndex = minZ };
      maxIndex = new SpaceCellIndex() { XIndex = maxX, YIndex = maxY, ZIndex = maxZ };

      CheckZ(new SpaceCellIndex() { XIndex = minX, YIndex = minY, ZIndex = minZ });
    }

    private bool TriangleTouchesCell(int x, int y, int z, IList<Plane> trianglePlanes, double innerSign)
    {
      // Negative layers come from the off-grid sentinel and are rejected before a box is built.
      if (z < 0)
        return false;

      var box = GetCellBoundingBox(x, y, z);

      // Rejects cells whose center and top both lie above z = 0.
      if (box.CenterPoint().Z > 0d && box.MaxPoint.Z > 0d)
        return false;

      var cutPlane = new Plane(box.MinPoint, new Vector3D(0d, 0d, 1d).Normalized());
      // When the sign-corrected distance from the horizontal plane through the min corner to the
      // max corner is positive, the box top is set to z = 0.
      if (cutPlane.Distance(box.MaxPoint) * innerSign > 0d)
      {
        box = new Rect3D(box.MinPoint, new Point3D(box.MaxPoint.X, box.MaxPoint.Y, 0d));
      }

      return
        trianglePlanes.All(p => p.Distance(box.CenterPoint()) * innerSign >= 0) // check if box center point belongs to the tetrahedron
        && (trianglePlanes.All(p => box.MinPoint.Distance(box.MaxPoint) < p.Distance(box.MinPoint) || box.MinPoint.Distance(box.MaxPoint) < p.Distance(box.MaxPoint))
          || box.CornerPoints().Select(p => trianglePlanes.All(t => t.Distance(p) * innerSign >= 0)).Any(p => p)); // check corners
    }

    private SpaceCellIndex GetNextCell(SpaceCellIndex index, int i)
    {
      return GetNextCell(index, i, 0);
    }

    private SpaceCellIndex GetNextCell(SpaceCellIndex index, int i, int axis)
    {
      SpaceCellIndex tmpCellIndex = new SpaceCellIndex() { XIndex = index.XIndex + (axis == 0 ? i : 0), YIndex = index.YIndex + (axis == 1 ? i : 0), ZIndex = index.ZIndex + (axis == 2 ? i : 0) };

      if (IsCellIndexValid(tmpCellIndex))
        return tmpCellIndex;

      // The sentinel has X and Y at int.MinValue and Z at -1, so it fails every range and validity
      // check and ends any walk.
      return new SpaceCellIndex() { XIndex = int.MinValue, YIndex = int.MinValue, ZIndex = -1 };
    }

    private bool IsCellIndexValid(SpaceCellIndex index)
    {
      return index.XIndex >= 0 && index.XIndex < cells.GetLength(0) &&
        index.YIndex >= 0 && index.YIndex < cells.GetLength(1) &&
        index.ZIndex >= 0 && index.ZIndex < cells.GetLength(2);
    }

    private void MarkMassCell(int i, int j, int k, double shapeCoefficient)
    {
      // Throws for the first out-of-range index, checked in X, Y, Z order.
      if (i < 0 || i >= cells.GetLength(0))
      {
        throw new ArgumentOutOfRangeException("i");
      }
      else if (j < 0 || j >= cells.GetLength(1))
      {
        throw new ArgumentOutOfRangeException("j");
      }
      else if (k < 0 || k >= cells.GetLength(2))
      {
        throw new ArgumentOutOfRangeException("k");
      }

      // Assignment replaces any other flags, and a later triangle covering the same cell
      // overwrites the coefficient.
      cells[i, j, k].CellType = SpaceCellType.Mass;
      cells[i, j, k].ShapeCoefficinet = shapeCoefficient;
    }

    /// <summary>
    /// Local functions receive copies, so reassigning an index inside CheckX does not move the
    /// caller's index.
    /// </summary>
    private struct SpaceCellIndex
    {
      public int XIndex { get; set; }
      public int YIndex { get; set; }
      public int ZIndex { get; set; }
    }
  }
}
