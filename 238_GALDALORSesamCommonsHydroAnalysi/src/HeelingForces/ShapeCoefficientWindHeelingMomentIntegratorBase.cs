using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Core;
using GALDALOR.Sesam.Commons.Core.GeneralModel.Loads;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
  /// <summary>
  /// The base calss for integration of wind heeling moment based on shape coefficients
  /// </summary>
  public abstract class ShapeCoefficientWindHeelingMomentIntegratorBase : IShapeCoefficientWindHeelingMomentIntegrator
  {
    /// <summary>
    /// Creates a new instance of wind heeling moment area integrator based on shape coefficients
    /// </summary>
    /// <param name="superElementModel">The super element model</param>
    /// <param name="translation">The model translation vector</param>
    /// <param name="windVelocity">The wind velocity, m/s</param>
    /// <param name="airDensity">The air density, kg/m3</param>
    /// <param name="shapeCoefficientsProvider">The wind shape coefficients provider</param>
    /// <param name="defaultBeamShapeCoefficient">The default wind shape coefficient for beams</param>
    /// <param name="defaultPlateShapeCoefficient">The default wind shape coefficient for plates</param>
    /// <param name="defaultSolidShapeCoefficient">The default wind shape coefficient for solids</param>
    /// <param name="setShapeCoefficients">The dictionary containing shape coefficients for sets/code numbers</param>
    /// <param name="heightCoefficients">The dictionary containing height coefficients to correct the shape coefficients. The height is the key, the coefficient is the value.</param>
    protected ShapeCoefficientWindHeelingMomentIntegratorBase(
      SuperElementModel superElementModel,
      Vector3D translation,
      double windVelocity,
      double airDensity,
      IShapeCoefficientsProvider shapeCoefficientsProvider,
      double defaultBeamShapeCoefficient,
      double defaultPlateShapeCoefficient,
      double defaultSolidShapeCoefficient,
      Dictionary<string, double> setShapeCoefficients = null,
      Dictionary<double, double> heightCoefficients = null)
    {
      this.SuperElementModel = superElementModel;
      this.Translation = translation;
      this.WindVelocity = windVelocity;
      this.AirDensity = airDensity;
      this.ShapeCoefficientsProvider = shapeCoefficientsProvider;
      this.DefaultBeamShapeCoefficient = defaultBeamShapeCoefficient;
      this.DefaultPlateShapeCoefficient = defaultPlateShapeCoefficient;
      this.DefaultSolidShapeCoefficient = defaultSolidShapeCoefficient;
      this.SetShapeCoefficients = setShapeCoefficients ?? new();
      this.HeightCoefficients = heightCoefficients ?? new();

      // The mesh is extracted once at construction with beams skipped and shells and solids kept,
      // and the model translation is applied.
      SuperElementModelMesh = MeshExtractor.Extract(superElementModel, new BeamMeshOptions() { SkipBeamElements = true, SkipShellElements = false, SkipSolidElements = false }, translation);
    }

    /// <summary>
    /// Calculates the wind heeling moment for the specified static azimuth, rotational angle and wind direction
    /// </summary>
    /// <param name="inputToGlobalTransformation">The transformation matrix from input coordinate system to global coordinate system</param>
    /// <param name="projectionAzimuth">The wind projection plane azimuth in degrees from 0 to 360</param>
    /// <param name="rotationalAngle">The GVCF structure rotational angle in degrees</param>
    /// <returns>The calculation result containing wind heeling moment and additional data</returns>
    public abstract ShapeCoefficientWindHeelingMomentResult Integrate(Matrix3D inputToGlobalTransformation, double projectionAzimuth, double rotationalAngle);

    /// <summary>
    /// Gets the superelement model triangulated mesh 
    /// </summary>
    protected TriangularMesh3D SuperElementModelMesh { get; set; }

    /// <summary>
    /// Gets the superelement model 
    /// </summary>
    protected SuperElementModel SuperElementModel { get; set; }

    /// <summary>
    /// Gets the superelement model translation vector
    /// </summary>
    protected Vector3D Translation { get; set; }

    /// <summary>
    /// Gets the wind velocity, m/s
    /// </summary>
    protected double WindVelocity { get; set; }

    /// <summary>
    /// Gets the air density, kg/m3
    /// </summary>
    protected double AirDensity { get; set; }

    /// <summary>
    /// Gets the wind shape coefficients provider
    /// </summary>
    protected IShapeCoefficientsProvider ShapeCoefficientsProvider { get; set; }

    /// <summary>
    /// Gets the default wind shape coefficient for beams
    /// </summary>
    protected double DefaultBeamShapeCoefficient { get; set; }

    /// <summary>
    /// Gets the default wind shape coefficient for plates
    /// </summary>
    protected double DefaultPlateShapeCoefficient { get; set; }

    /// <summary>
    /// Gets the default wind shape coefficient for solids
    /// </summary>
    protected double DefaultSolidShapeCoefficient { get; set; }

    /// <summary>
    /// Gets the dictionary containing shape coefficients for sets/code numbers
    /// </summary>
    protected Dictionary<string, double> SetShapeCoefficients { get; set; }

    /// <summary>
    /// Gets the dictionary containing height coefficients to correct the shape coefficients. The height is the key, the coefficient is the value.
    /// </summary>
    protected Dictionary<double, double> HeightCoefficients { get; set; }

    /// <summary>
    /// Gets the shape coefficient of element from sets if the corresponding element set has been defined
    /// </summary>
    /// <param name="se">The superelement</param>
    /// <param name="e">An element</param>
    /// <returns>The set coefficient or a default value for the element type if no element set is defined</returns>
    protected double GetShapeCoefficientFromSet(Element e, SuperElement se)
    {
      // The element's own sets and its superelement's sets are both searched for a code that has a
      // coefficient.
      var elementSets = e.GetAssociatedSets().Concat(se.GetAssociatedSets());

      var codes = elementSets.Select(kvp => kvp.Value.Code.IntValue.ToString()).Where(kvp => SetShapeCoefficients.ContainsKey(kvp));

      if (codes.Count() > 0)
      {
        // When several set codes match, the smallest coefficient wins.
        return codes.Min(c => SetShapeCoefficients[c]);
      }

      // Without a matching set, shells get the plate default, solids get the solid default and
      // every other element gets the beam default.
      return e is ShellElement ? DefaultPlateShapeCoefficient : e is SolidElement ? DefaultSolidShapeCoefficient : DefaultBeamShapeCoefficient;
    }

    /// <summary>
    /// Gets the height coefficient for given height
    /// </summary>
    /// <param name="height">The height</param>
    /// <returns>The height coefficient</returns>
    protected double GetHeightCoefficient(double height)
    {
      // A step lookup: the coefficient of the largest key at or below the height applies, and
      // heights below every key, or an empty dictionary, give 1.
      var heights = this.HeightCoefficients.Keys.Where(h => h.Le(height));

      if (heights.Any())
        return this.HeightCoefficients[heights.Max()];

      return 1;
    }

    /// <summary>
    /// Gets the triangle shapes for the given load case
    /// </summary>
    /// <param name="loadCase">The load case number</param>
    /// <returns>The triangle shapes list</returns>
    protected List<TriangleShape> GetTriangleShapes(int loadCase)
    {
      var triangleList = new List<TriangleShape>();
      var options = new BeamMeshOptions() { SkipBeamElements = true, SkipShellElements = false, SkipSolidElements = false, LoadCases = new IntSet(loadCase) };

      this.SuperElementModel.IterateSuperElementHierarchyNodes(delegate (SuperElementHierarchyNode shn, SuperElement superElement, Matrix3D t)
      {
        var trSet = superElement.GetSetOrEmpty(superElement.GetPermanentTrSet());

        var mesh = MeshExtractor.Extract(superElement, options);
        // A second mesh is restricted to the permanent set and includes its nodes; those nodes are
        // then flattened to z = 0.
        var trMesh = MeshExtractor.Extract(superElement, options, new MELVENIXSesamMesh.FilterOptions() { AddNodes = true, ExcludedNames = [], IncludedSets = trSet.GetAsSetDefinitionList() });

        foreach (TriNode3D node in trMesh.GetNodes())
        {
          node.Z = 0d;
        }

        var mesh2d = mesh.CreateProjection(Matrix3D.Identity, false);
        foreach (Point3D point in trMesh.GetNodes().Select(n => n.Position))
        {
          mesh2d.MarkIntersectionsOfRay(0, mesh2d.FindNearestTriangleToPoint(point), multiTriangleIntersection: InternalMeshIntersection.AllIntersections);
        }

        // The first 2D volume without marked intersections is taken as the under-water region; it
        // throws if every volume is marked.
        var underWaterMesh = mesh2d.GetVolumes2D(0).First(e => !e.IntersectionsMarked).Mesh;
        var globalToLocal = shn.TransfromToRootMatrix.ShallowClone();
        // Zeroing M33 flattens the z component in the transform used to place triangles against
        // the under-water mesh.
        globalToLocal[MatrixIndex.M33] = 0;

        foreach (var triangle in mesh.GetElements())
        {
          var poula = triangle.Nodes.Select(n => n.Position.Clone().Transform(globalToLocal)).ToArray();

          foreach (var solution in MeshCelavage.GetIntersectionPatches(poula, underWaterMesh))
          {
            // Empty patches and patches with two or fewer points cannot form a triangle.
            if (solution.Count == 0 || solution[0].Count <= 2)
              continue;

            var shapeCoefficient = SuperElementModel.SurfaceFlowCoefficientLoad.GetShapeCoefficientOrDefault(this.SuperElementModel, triangle);

            bool IsEqual(double[] l)
            {
              if (l.Length == 2)
                return l[0] == l[1];

              return false;
            };

            triangleList.Add(new TriangleShape(new Point3D(solution[0][0]), new Point3D(solution[0][1]), new Point3D(solution[0][2]), shapeCoefficient));
            // A patch with four points is split into a second triangle; the shared vertex depends
            // on whether point 1 has two equal coordinates.
            if (solution[0].Count <= 3)
              continue;

            if (IsEqual(solution[0][1]))
              triangleList.Add(new TriangleShape(new Point3D(solution[0][2]), new Point3D(solution[0][1]), new Point3D(solution[0][3]), shapeCoefficient));
            else
              triangleList.Add(new TriangleShape(new Point3D(solution[0][0]), new Point3D(solution[0][2]), new Point3D(solution[0][3]), shapeCoefficient));
          }
        }
      });

      return triangleList;
    }
  }
}
