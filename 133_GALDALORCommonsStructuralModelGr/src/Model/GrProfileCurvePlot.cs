/*
 * Renders a profile curve plot as a 3D graphics primitive: for each parameter name it builds a
 * child composite holding a semi-transparent gray filled mesh and dark gray outlines, both made
 * from each plot entry's points offset along their directions by the entry's result value.
 * UpdateLabels rebuilds the primitive for the current AnalysisResult.Value2Name and then adds
 * billboard value labels. View cases outside the Scantlings category are hidden, and the mesh,
 * line and label builders log and swallow exceptions rather than throwing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Graphics;
using GALDALOR.Commons.SurfaceGeometry.Graphics.Model;

namespace GALDALOR.Commons.StructuralModel.Graphics.Model
{
  public class GrProfileCurvePlot : Primitive3D
  {
    public delegate void GenerateDelegate();

    public int NumberBottom = 0;
    public int NumberTop = 0;

    private readonly ProfileCurvePlot _profileCurvePlot;

    private ICollection<IViewCase> _viewCases;

    private static readonly Color _defaultColor = Color.FromArgb(0x66, 0x99, 0x99, 0x99);

    public GrProfileCurvePlot(IDataFlowTarget target, IGraphicsFactory factory, ProfileCurvePlot profileCurvePlot) : base(target, "GrProfilePlot", factory)
    {
      _profileCurvePlot = profileCurvePlot;
      RegenOnViewcaseChanged = true;
    }

    /// <summary>
    /// Visibility is decided by the model's name alone; Generate names each child composite after
    /// its parameter, so that name is what AnalysisResult checks.
    /// </summary>
    public override bool IsResultVisible(OBBEBEX.One.Graphics.Model model)
    {
      bool returnvar = AnalysisResult.IsVisibleValue2(model.Name);
      return returnvar;
    }

    /// <summary>
    /// Clears earlier children first so repeated calls don't stack geometry, and stores viewCases
    /// because Generate(parent, parameter) reads them through CreateViewCaseValues.
    /// </summary>
    public override void Generate(ICollection<IViewCase> viewCases)
    {
      Clear();

      _viewCases = viewCases;

      foreach (string parameter in _profileCurvePlot.ParameterNames)
      {
        CompositeModel item = new CompositeModel(_factory);
        Add(item);
        item.Name = parameter;
        Generate(item, parameter);
      }
    }

    /// <summary>
    /// Adds nothing when there are no plot entries or the parameter is "--none--"; otherwise builds
    /// the filled mesh, refreshes view-case values, adds the mesh to parent and then adds the
    /// outline lines beside it.
    /// </summary>
    public void Generate(CompositeModel parent, string parameter)
    {
      if (_profileCurvePlot == null || _profileCurvePlot.PlotEntries.Count <= 0)
      {
        return;
      }

      if (parameter == "--none--")
      {
        return;
      }
      List<Point3D> vertexList = new List<Point3D>(16);
      List<Vector3D> normals = new List<Vector3D>(16);
      List<int> indices = new List<int>(16);
      List<Point3D> vertexListLines = new List<Point3D>(16);
      List<int> lineIndices = new List<int>(16);

      CreateProfilePlotMeshVertexAndIndices(_profileCurvePlot, vertexList, normals, indices, vertexListLines, lineIndices, parameter);

      VertexCollection vertexCollection = new VertexCollection(_factory)
      {
        Positions = vertexList.Select(point => point).ToList(),
        Normals = normals.Select(vector => vector).ToList(),
        TextureCoordinates = null
      };

      IndexCollection indexCollection = new IndexCollection(_factory)
      {
        Indices = indices
      };

      MeshGeometry meshPart = new MeshGeometry(_factory)
      {
        Vertices = vertexCollection,
        TriangleIndices = indexCollection
      };

      ColorMaterial material = new ColorMaterial(_factory)
      {
        Color = _defaultColor
      };

      // The same material on both faces keeps the strip visible from either side; Tag points back
      // to the source plot.
      MeshGeometryModel meshGeometryModel = new MeshGeometryModel(_factory)
      {
        Name = "ProfilePlot",
        Tag = _profileCurvePlot,
        Geometry = meshPart,
        Material = material,
        BackMaterial = material
      };

      CreateViewCaseValues(_viewCases, _factory);

      parent.Add(meshGeometryModel);

      DrawLines(_factory, parent, _profileCurvePlot, parameter);
    }

    /// <summary>
    /// Sizes the value table to the view-case count and walks it with a running index, so slots
    /// match the collection order. In the Scantlings category only EppOk and EppResults get the
    /// gray material and an empty label, other Scantlings cases stay as resized, and cases of any
    /// other category are hidden.
    /// </summary>
    protected override void CreateViewCaseValues(ICollection<IViewCase> viewCases, IGraphicsFactory factory)
    {
      ResizeViewCaseValues(viewCases.Count);
      int count = 0;
      foreach (IViewCase viewCase in viewCases)
      {
        if (viewCase.Category == "Scantlings")
        {
          if (viewCase.Name == "EppOk")
          {
            ColorMaterial material = new ColorMaterial(_factory)
            {
              Color = _defaultColor
            };
            SetViewCaseValue(count, material, material, Colors.DarkGray);
            SetViewCaseLabel(count, "", true);
          }
          else if (viewCase.Name == "EppResults")
          {
            ColorMaterial material = new ColorMaterial(_factory)
            {
              Color = _defaultColor
            };
            SetViewCaseValue(count, material, material, Colors.DarkGray);
            SetViewCaseLabel(count, "", true);
          }
        }
        else
        {
          SetViewCaseVisible(count, false);
        }
        count++;
      }
    }

    /// <summary>
    /// Fills the shared vertex, normal and triangle-index lists for all entries. Each plot point
    /// adds two vertices, its base point and its tip (base + Direction * value), both with the
    /// point's normal; count holds where the current entry's vertices start in the combined list.
    /// On an exception it logs and returns, and the caller still uses whatever was filled.
    /// </summary>
    private void CreateProfilePlotMeshVertexAndIndices(ProfileCurvePlot curvePlot, List<Point3D> vertexList,
      List<Vector3D> normals, List<int> indices, List<Point3D> vertexListLines, List<int> lineIndices, string parameter)
    {
      try
      {
        if (curvePlot.PlotEntries.Count <= 0) return;

        int count = 0;

        for (int i = 0; i < curvePlot.PlotEntries.Count; i++)
        {
          var plotEntry = curvePlot.PlotEntries[i];
          if (plotEntry.PlotPoints.Count > 0)
          {
            var planPoint = plotEntry.PlotPoints[0];

            Point3D p2 = planPoint.Point;
            // The offset comes from the entry's Result with the same arguments for every point,
            // not from the point itself; only Direction varies per point.
            double planVal = plotEntry.Result.GetValue2(parameter, true);
            Point3D p1 = p2 + planPoint.Direction * planVal;

            vertexList.Add(p2);
            vertexListLines.Add(p2);
            normals.Add(planPoint.Normal);
            vertexList.Add(p1);
            vertexListLines.Add(p1);
            normals.Add(planPoint.Normal);

            for (int j = 1; j < plotEntry.PlotPoints.Count; j++)
            {
              var nextPoint = plotEntry.PlotPoints[j];
              Point3D p4 = nextPoint.Point;

              double planV = plotEntry.Result.GetValue2(parameter, true);
              Point3D p3 = p4 + nextPoint.Direction * planV;


              vertexList.Add(p4);
              vertexListLines.Add(p4);
              normals.Add(nextPoint.Normal);
              vertexList.Add(p3);
              vertexListLines.Add(p3);
              normals.Add(nextPoint.Normal);

              // Index of point j-1's base vertex: base and tip of j-1 sit at index and index+1,
              // those of j at index+2 and index+3. E.g. count 0 and j 1 give index 0 and triangles
              // (0,1,3) and (0,3,2), which together fill the quad between the two points.
              int index = (count) + j * 2 - 2;

              indices.Add(index);
              indices.Add(index + 1);
              indices.Add(index + 3);

              indices.Add(index);
              indices.Add(index + 3);
              indices.Add(index + 2);

              // lines
              lineIndices.Add(index);
              lineIndices.Add(index + 1);
              lineIndices.Add(index + 1);
              lineIndices.Add(index + 3);

              p2 = p4;
            }
            // Each point added two vertices, so an entry with 3 points moves the next entry's
            // start by 6.
            count += plotEntry.PlotPoints.Count * 2;
          }
        }
      }
      catch (System.Exception ex)
      {
        LogService.Error("", MethodBase.GetCurrentMethod(), ex, doWriteConsole: false, suppressMessages: false);
      }
    }

    /// <summary>
    /// Rebuilds the primitive with one child for AnalysisResult.Value2Name, replacing the
    /// per-parameter children from Generate, then labels the tips. Labels are added directly to
    /// this primitive, so the next Clear removes them as well.
    /// </summary>
    public override void UpdateLabels(int iViewCase)
    {
      try
      {
        string value2name = AnalysisResult.Value2Name;

        if (_profileCurvePlot.PlotEntries.Count <= 0) return;

        Clear();
        CompositeModel item = new CompositeModel(_factory);
        Add(item);
        item.Name = value2name;
        Generate(item, value2name);

        // previousValue carries over between entries, so a later entry's first point is compared
        // with the last value labelled in an earlier one; skipped restarts for each entry.
        double previousValue = 0.0;
        for (int i = 0; i < _profileCurvePlot.PlotEntries.Count; i++)
        {
          var plotEntry = _profileCurvePlot.PlotEntries[i];
          if (plotEntry.PlotPoints.Count > 0)
          {
            int skipped = 0;
            for (int j = 1; j < plotEntry.PlotPoints.Count; j++)
            {
              var nextPoint = plotEntry.PlotPoints[j];
              // The label sits at the tip, placed with the same flag as the geometry, while the
              // displayed text uses the value read with the flag false.
              Point3D labelPosition = nextPoint.Point + nextPoint.Direction * plotEntry.Result.GetValue2(value2name, true);
              double value = plotEntry.Result.GetValue2(value2name, false);
              // Labels a point when its value differs from the last labelled value by more than
              // 15% of itself, or once four points in a row were skipped. E.g. from 0, value 10
              // gives 10/10 = 1 and is labelled; then 11 gives 1/11 ≈ 0.09 and is skipped.
              if (System.Math.Abs(value - previousValue) / value > 0.15 || skipped > 3)
              {
                AddLabel(value, labelPosition);
                previousValue = value;
                skipped = 0;
              }
              else
              {
                skipped++;
              }
            }
          }
        }
      }
      catch (System.Exception ex)
      {
        LogService.Error("", MethodBase.GetCurrentMethod(), ex, doWriteConsole: false, suppressMessages: false);
      }

    }

    /// <summary>
    /// Adds one composite under parentModel and, for each entry with points, one dark gray line
    /// model of thickness 1.0; indices restart at 0 for each entry because each entry gets its own
    /// vertex list.
    /// </summary>
    private void DrawLines(IGraphicsFactory factory, CompositeModel parentModel, ProfileCurvePlot curvePlot, string parameter)
    {
      try
      {
        if (curvePlot.PlotEntries.Count <= 0) return;
        CompositeModel compositeModel = new CompositeModel(factory);
        parentModel.Add(compositeModel);

        for (int i = 0; i < curvePlot.PlotEntries.Count; i++)
        {
          List<Point3D> lineVertices = new List<Point3D>(201);
          List<int> lineIndices = new List<int>(201);

          var plotEntry = curvePlot.PlotEntries[i];
          if (plotEntry.PlotPoints.Count > 0)
          {
            var planPoint = plotEntry.PlotPoints[0];

            Point3D p2 = planPoint.Point;
            double planVal = plotEntry.Result.GetValue2(parameter, true);
            Point3D p1 = p2 + planPoint.Direction * planVal;

            lineVertices.Add(p2);
            lineVertices.Add(p1);

            for (int j = 1; j < plotEntry.PlotPoints.Count; j++)
            {
              var nextPoint = plotEntry.PlotPoints[j];
              var p4 = nextPoint.Point;

              double planV = plotEntry.Result.GetValue2(parameter, true);
              var p3 = p4 + nextPoint.Direction * planV;

              lineVertices.Add(p4);
              lineVertices.Add(p3);

              // With point j-1 at index/index+1 and point j at index+2/index+3, the three segments
              // run base to tip of j-1, tip to tip along the curve, and tip back to base of j;
              // e.g. j 1 gives pairs (0,1), (1,3), (3,2).
              int index = j * 2 - 2;

              lineIndices.Add(index);
              lineIndices.Add(index + 1);
              lineIndices.Add(index + 1);
              lineIndices.Add(index + 3);
              lineIndices.Add(index + 3);
              lineIndices.Add(index + 2);
            }
            var lineGeometry = new LineGeometry(_factory);
            lineGeometry.Vertices = new VertexCollection(_factory);
            lineGeometry.LineIndices = new IndexCollection(_factory);
            lineGeometry.Vertices.Positions = lineVertices;
            IndexCollection iCol = new IndexCollection(_factory)
            {
              Indices = lineIndices
            };
            lineGeometry.LineIndices = iCol;
            compositeModel.Add(GeometryHelper.CreateLineModel(factory, lineGeometry, false, this, string.Empty, Colors.DarkGray, 1.0));
          }
        }
      }
      catch (System.Exception ex)
      {
        LogService.Error("", MethodBase.GetCurrentMethod(), ex, doWriteConsole: false, suppressMessages: false);
      }
    }

    /// <summary>
    /// Formats the value with one decimal under the current culture, e.g. 12.34 becomes "12.3", and
    /// adds it as a single black billboard text item at pos.
    /// </summary>
    private void AddLabel(double value, Point3D pos)
    {
      BillboardTextModel btm = null;
      var text = value.ToString("F1");
      Point3D position = new Point3D(pos.X, pos.Y, pos.Z);

      List<BillboardTextItem> items = new List<BillboardTextItem>();
      var bti = new BillboardTextItem(text, position, 0.0, 0.0);
      items.Add(bti);

      btm = new BillboardTextModel(_factory)
      {
        Background = Colors.Transparent,
        Foreground = Colors.Black,
        Items = items,
        Tag = "Label",
        Name = "EppLabel",
        PinColor = Colors.Black,
        IsFlipped = false
      };

      Add(btm);
    }
  }
}
