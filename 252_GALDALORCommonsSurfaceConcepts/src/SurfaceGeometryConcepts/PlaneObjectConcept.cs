using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using OBBEBEX.One;
using OBBEBEX.One.Geometry;

namespace SurfaceGeometryConcepts
{
  using GALDALOR.Commons.SurfaceConcepts;

  /// <summary>
  /// Class PlaneObjectConcept
  /// </summary>
  public class PlaneObjectConcept : SurfaceConceptBase
  {
    /// <summary>
    /// The normal
    /// </summary>
    private Vector3D _normal = new Vector3D(0, 0, 0);

    /// <summary>
    /// The _surface
    /// </summary>
    private PlaneObject _surface;

    /// <summary>
    /// The _boundary curve
    /// </summary>
    private Reference<CurveConcept> _boundaryCurve;

    /// <summary>
    /// The _axis
    /// </summary>
    private EnumIntersectPlane _axis;

    /// <summary>
    /// The _plane value
    /// </summary>
    private LengthParameter _planeValue;

    /// <summary>
    /// The _plane type
    /// </summary>
    private EnumPlaneType _planeType;

    /// <summary>
    /// The point1
    /// </summary>
    private RelationalProperty<PointConcept> _point1;

    /// <summary>
    /// The point2
    /// </summary>
    private RelationalProperty<PointConcept> _point2;

    /// <summary>
    /// The point3
    /// </summary>
    private RelationalProperty<PointConcept> _point3;

    /// <summary>
    /// Gets the surafce geometry
    /// </summary>
    [XmlIgnore]
    public PlaneObject PlaneObject
    {
      get { return Surface as PlaneObject; }
    }

    /// <summary>
    /// Defines new SurfaceGeometry object for with defined parameters
    /// </summary>
    /// <value>The surface.</value>
    public override Surface Surface
    {
      get
      {
        // The plane is created on first access and named after ScriptableName at that moment. A
        // later rename does not reach it.
        return this._surface ?? (this._surface = new PlaneObject
        {
          Name = this.ScriptableName,
          GeometryPart = new GeometryPart {Name = ScriptableName + "GeoPart"}
        });
      }
    }

    /// <summary>
    /// Gets or sets the boundary curve.
    /// </summary>
    /// <value>The boundary curve.</value>
    public Reference<CurveConcept> BoundaryCurve
    {
      get { return _boundaryCurve; }
      set
      {
        // Clears the data-flow reference to the old curve before the new one is stored, so the
        // plane no longer depends on a curve it has dropped.
        if (_boundaryCurve.HasValue)
        {
          DataFlowEntry.ClearReference(_boundaryCurve.Value);
        }
        SetReference(ref this._boundaryCurve, value, "BoundaryCurve");
        AddReference(value.Value);
      }
    }

    /// <summary>
    /// Gets or sets the axis.
    /// </summary>
    /// <value>The axis.</value>
    public EnumIntersectPlane Axis
    {
      get { return _axis; }
      set
      {
        this._axis = value;
        this.PlaneObject.Axis = this._axis;
      }
    }

    /// <summary>
    /// Gets or sets the plane value.
    /// </summary>
    /// <value>The plane value.</value>
    public LengthParameter PlaneValue
    {
      get { return _planeValue; }
      set
      {
        // A null value is stored, but PlaneObject.Value keeps its previous number.
        SetParameter(ref _planeValue, value, "PlaneValue",true);
        if (value != null)
        {
          this.PlaneObject.Value = value.ValueInMeter;
        }
      }
    }

    /// <summary>
    /// Gets or sets the normal.
    /// </summary>
    /// <value>The normal.</value>
    public Vector3D Normal
    {
      get => _normal;
      set
      {
        SetValue(ref _normal, value, "Normal");
        PlaneObject.Normal = value;
        NotifyChanged();
      }
    }

    /// <summary>
    /// Gets or sets the plane type.
    /// </summary>
    /// <value>The type of the plane.</value>
    public EnumPlaneType PlaneType
    {
      get { return _planeType; }
      set
      {
        this._planeType = value;
        this.PlaneObject.PlaneType = value;
      }
    }

    /// <summary>
    /// Gets or sets the point1.
    /// </summary>
    /// <value>The point1.</value>
    public PointConcept Point1
    {
      get { return _point1?.Value; }
      set 
      {
        if (_point1 == null)
        {
          // The slot holder is created on first assignment, so a getter returns null until the
          // point has been set once.
          _point1 = new RelationalProperty<PointConcept>(this, "Point1", () => new PointConcept());
        }
        _point1.Value = value;
      }
    }

    /// <summary>
    /// Gets or sets the point2.
    /// </summary>
    /// <value>The point2.</value>
    public PointConcept Point2
    {
      get { return _point2?.Value; }
      set 
      {
        if (_point2 == null)
        {
          _point2 = new RelationalProperty<PointConcept>(this, "Point2", () => new PointConcept());
        }
        _point2.Value = value;
      }
    }

    /// <summary>
    /// Gets or sets the point3.
    /// </summary>
    /// <value>The point3.</value>
    public PointConcept Point3
    {
      get { return _point3?.Value; }
      set
      {
        if (_point3 == null)
        {
          _point3 = new RelationalProperty<PointConcept>(this, "Point3", () => new PointConcept());
        }
        _point3.Value = value;
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PlaneObjectConcept"/> class.
    /// </summary>
    public PlaneObjectConcept()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PlaneObjectConcept"/> class.
    /// </summary>
    /// <param name="parent">The parent.</param>
    /// <param name="name">The name.</param>
    public PlaneObjectConcept(CompositeConcept parent, string name) : base(parent,name)
    {
    }
    
    /// <summary>
    /// Updates the data flow relations.
    /// </summary>
    protected override void UpdateDataFlowRelationsTypeSpecific()
    {
      if (_boundaryCurve.Value != null)
      {
        AddReference(_boundaryCurve.Value);
      }
      if (_planeValue != null)
      {
        AddReference(_planeValue);
      }
      AddReference(Point1);
      Point1?.UpdateDataFlowRelations();
      AddReference(Point2);
      Point2?.UpdateDataFlowRelations();
      AddReference(Point3);
      Point3?.UpdateDataFlowRelations();
    }

    /// <summary>
    /// Gets the name of the point.
    /// </summary>
    /// <returns>System.String.</returns>
    private string GetPointName()
    {
      // This must use the same slot order as CreatePoint, otherwise a point's name would not match
      // the slot it lands in.
      if (Point1 == null)
      {
        return ScriptableName + "_P1";
      }

      return Point2 == null ? ScriptableName + "_P2" : ScriptableName + "_P3";
    }

    /// <summary>
    /// Creates the point.
    /// </summary>
    /// <returns>PointConcept.</returns>
    public PointConcept CreatePoint()
    {
      // Points fill the first empty slot in the order Point1, Point2, Point3. GetPointName uses
      // the same order, so the name suffix matches the slot. When all three slots are set, a
      // further call overwrites Point3.
      var point = CreateChild<PointConcept>(GetPointName(), "Geometry", false);

      // ReSharper disable once PossibleNullReferenceException
      if (Point1 == null)
      {
        Point1 = point;
      }
      else if (Point2 == null)
      {
        Point2 = point;
      }
      else
      {
        Point3 = point;
      }

      return point;
    }

    /// <summary>
    /// Adds the child.
    /// </summary>
    /// <param name="concept">The concept.</param>
    protected override void AddChild(Concept concept)
    {
    }

    /// <summary>
    /// Creates the surface.
    /// </summary>
    protected override void BuildGeometryTypeSpecific()
    {
      if (_boundaryCurve.HasValue)
      {
        // An open curve is never set as the boundary. In that case PlaneObject keeps any earlier
        // boundary.
        if (_boundaryCurve.Value.Curve.IsClosedCurve())
        {
          this.PlaneObject.BoundaryCurve = _boundaryCurve.Value.Curve;
        }
      }

      // Point geometry is built before SetProperties, because SetProperties reads each Point.Point
      // into P1 to P3.
      BuildPointsGeometry();

      SetProperties();

      // Prepare runs last, after every input has been pushed to PlaneObject.
      PlaneObject.Prepare();
    }

    /// <summary>
    /// Performs the action defined in deriving class.
    /// </summary>
    /// <param name="sourceArray">The source array.</param>
    protected override void PerformActionTypeSpecific(IDataFlowSource[] sourceArray)
    {
      BuildGeometryTypeSpecific();
    }

    /// <summary>
    /// Builds the points geometry.
    /// </summary>
    private void BuildPointsGeometry()
    {
      Point1?.BuildGeometry();
      Point2?.BuildGeometry();
      Point3?.BuildGeometry();
    }

    /// <summary>
    /// Sets the properties
    /// </summary>
    public override void SetProperties()
    {
      base.SetProperties();

      PlaneObject.PlaneType = PlaneType;
      PlaneObject.Axis = Axis;
      // A normal whose squared length is within the snap tolerance counts as unset. The default
      // (0, 0, 0) is never pushed, so PlaneObject keeps its own normal.
      if (Normal.LengthSquared > Tolerance.SnapSquared)
      {
        PlaneObject.Normal = Normal;
      }

      // A null plane value leaves PlaneObject.Value unchanged.
      if (PlaneValue != null)
      {
        PlaneObject.Value = PlaneValue.ValueInMeter;
      }

      if (Point1 != null)
      {
        PlaneObject.P1 = Point1.Point;
      }

      if (Point2 != null)
      {
        PlaneObject.P2 = Point2.Point;
      }

      if (Point3 != null)
      {
        PlaneObject.P3 = Point3.Point;
      }
    }

    /// <summary>
    /// Converts a list of coordinates to a point for the current plane type and axis.
    /// </summary>
    /// <param name="listOfPointsForAPlane">The coordinates.</param>
    /// <returns>The point, or null if the coordinates cannot be converted.</returns>
    public Point3D? ConvertToPoint(List<double> listOfPointsForAPlane)
    {
      if (listOfPointsForAPlane == null)
        return null;

      Point3DS point = new Point3DS();

      // The global plane needs three coordinates and ignores any beyond the third. A shorter list
      // falls through and returns null.
      if (PlaneType == EnumPlaneType.ThreePoint && listOfPointsForAPlane.Count >= 3)
      {
        point.X = listOfPointsForAPlane[0];
        point.Y = listOfPointsForAPlane[1];
        point.Z = listOfPointsForAPlane[2];

        return point;
      }

      // Axis planes accept two or three coordinates. The coordinate on the axis is forced to 0,
      // because the plane's offset is carried by PlaneValue. For example, with Axis Y, [4, 7] and
      // [4, 9, 7] both give (4, 0, 7).
      if (PlaneType == EnumPlaneType.IntersectAxis || PlaneType == EnumPlaneType.ParallelAxisPointAngle)
      {
        if (listOfPointsForAPlane.Count == 2)
        {
          switch (Axis)
          {
            case EnumIntersectPlane.X:
              point.X = 0;
              point.Y = listOfPointsForAPlane[0];
              point.Z = listOfPointsForAPlane[1];
              break;
            case EnumIntersectPlane.Y:
              point.X = listOfPointsForAPlane[0];
              point.Y = 0;
              point.Z = listOfPointsForAPlane[1];
              break;
            case EnumIntersectPlane.Z:
              point.X = listOfPointsForAPlane[0];
              point.Y = listOfPointsForAPlane[1];
              point.Z = 0;
              break;
            // An axis that is not X, Y or Z cannot be mapped, so the whole conversion fails.
            default:
              return null;
          }

          return point;
        }
        else if (listOfPointsForAPlane.Count == 3)
        {
          // With three coordinates, the entry at the axis position is dropped, so each component
          // keeps its own index.
          switch (Axis)
          {
            case EnumIntersectPlane.X:
              point.X = 0;
              point.Y = listOfPointsForAPlane[1];
              point.Z = listOfPointsForAPlane[2];
              break;
            case EnumIntersectPlane.Y:
              point.X = listOfPointsForAPlane[0];
              point.Y = 0;
              point.Z = listOfPointsForAPlane[2];
              break;
            case EnumIntersectPlane.Z:
              point.X = listOfPointsForAPlane[0];
              point.Y = listOfPointsForAPlane[1];
              point.Z = 0;
              break;
            default:
              return null;
          }

          return point;
        }
      }

      // Any other plane type or coordinate count yields null, and SetPoint3D then creates no
      // point.
      return null;
    }

    /// <summary>
    /// Sets the point3 d.
    /// </summary>
    /// <param name="doubleList">The double list.</param>
    public void SetPoint3D(List<double> doubleList)
    {
      Point3D? point = this.ConvertToPoint(doubleList);
      if (point != null)
      {
        var pointConcept = this.CreatePoint();
        pointConcept.X = new LengthParameter(point.Value.X);
        pointConcept.Y = new LengthParameter(point.Value.Y);
        pointConcept.Z = new LengthParameter(point.Value.Z);
      }
    }

    /// <summary>
    /// Sets the point3 d.
    /// </summary>
    /// <param name="point">The point.</param>
    public void SetPoint3D(PointConcept point)
    {
      CreatePoint().Definition = new PointReferencePointDefinition { Point = point };
    }

    /// <summary>
    /// Called when [deserialized plugin].
    /// </summary>
    protected override void OnDeserializedTypeSpecific()
    {
      // Point definitions rebind their references after loading, before the expressions and data
      // flow that rely on them are rebuilt.
      Point1?.DefinitionProperty.Value.UpdateReferences();
      Point2?.DefinitionProperty.Value.UpdateReferences();
      Point3?.DefinitionProperty.Value.UpdateReferences();

      // Only a plane value with a non-simple expression needs to be evaluated again after
      // deserialization.
      if (_planeValue != null && !_planeValue.HasSimpleExpression())
      {
        PlaneValue.ReEvaluateExpression();
      }

      UpdateDataFlowRelations();
    }

    /// <summary>
    /// Registers the children in data flow.
    /// </summary>
    protected override void RegisterChildrenInDataFlow()
    {
      base.RegisterChildrenInDataFlow();
      // Without a data-flow service there is nothing to register with, but the base registration
      // still runs first.
      if (DataFlowService.Service == null)
      {
        return;
      }

      // The plane value and the points are registered in the "Geometry" category, the same
      // category CreatePoint uses for the points.
      this.PlaneValue?.RegisterInDataFlow("Geometry");
                                        
      if (Point1 != null)
      {
        DataFlowService.Service.Register("Geometry", Point1.ScriptableName, Point1);
      }

      if (Point2 != null)
      {
        DataFlowService.Service.Register("Geometry", Point2.ScriptableName, Point2);
      }

      if (Point3 != null)
      {
        DataFlowService.Service.Register("Geometry", Point3.ScriptableName, Point3);
      }
    }

    /// <summary>
    /// Deletes the children from data flow.
    /// </summary>
    protected override void DeleteChildrenFromDataFlow()
    {
      base.DeleteChildrenFromDataFlow();
      if (DataFlowService.Service == null)
      {
        return;
      }

      if (PlaneValue != null)
      {
        WorkspaceObject.DeleteFromDataFlow(PlaneValue);
      }

      WorkspaceObject.DeleteFromDataFlow(Point1);
      WorkspaceObject.DeleteFromDataFlow(Point2);
      WorkspaceObject.DeleteFromDataFlow(Point3);
    }

    /// <summary>
    /// Gets the sources.
    /// </summary>
    /// <returns>IEnumerable&lt;ISortableObject&gt;.</returns>
    public override IEnumerable<ISortableObject> GetSources()
    {
      // Dependency sources are chosen by priority. A boundary curve overrides the plane value, and
      // both override the points. Only the first input found is reported.
      if (BoundaryCurve.HasValue)
      {
        return new List<ISortableObject>
        {
          BoundaryCurve.Value
        };
      }

      if (PlaneValue != null)
      {
        // Guards against PlaneValue returning null, so the caller always gets a list.
        return PlaneValue.GetSources() ?? new List<ISortableObject>();
      }

      var result = new List<ISortableObject>();
      if (Point1 != null)
      {
        result.AddRange(_point1.Value.GetSources());
      }

      if (Point2 != null)
      {
        result.AddRange(_point2.Value.GetSources());
      }

      if (Point3 != null)
      {
        result.AddRange(_point3.Value.GetSources());
      }

      return result;
    }

    /// <summary>
    /// Creates a copy of this concept to be placed within the target geometry part
    /// </summary>
    /// <param name="part"></param>
    /// <param name="suggestedNewScriptableName"></param>
    /// <param name="mapping"></param>
    /// <param name="transInfo"></param>
    protected override SurfaceConceptBase CreateConceptCopy
    (
      GeometryPartConceptModel part, 
      string suggestedNewScriptableName = null,
      ICopyMappings mapping = null,
      TransformationInfo transInfo = null
    )
    {
      // An empty or whitespace name falls back to this concept's own name.
      if (string.IsNullOrWhiteSpace(suggestedNewScriptableName))
      {
        suggestedNewScriptableName = this.ScriptableName;
      }

      PlaneObjectConcept newConcept = part.CreatePlaneObjectConcept(suggestedNewScriptableName);
      if (newConcept == null)
      {
        return null;
      }
      newConcept.Axis = Axis;

      if (_planeValue != null)
      {
        // The plane value is copied along the coordinate given by Axis, so the transformation
        // moves the offset along that axis. Axis is assigned before this line.
        newConcept.PlaneValue = PlaneValue.CreateLengthParameterCopy(transInfo, Axis.ToEnumCoordinate(), mapping);
      }

      // Uses the mapped copy of the boundary curve when the mapping has one. Otherwise the copy
      // refers to the same curve as the source.
      newConcept.BoundaryCurve = mapping?.GetCopy(BoundaryCurve.Value) ?? BoundaryCurve.Value;
      // The normal is transformed as a direction, so any translation in transInfo does not affect
      // it.
      newConcept.Normal = transInfo.TransformRelativeVector(Normal);
      newConcept.PlaneType = PlaneType;

      if (Point1 != null)
      {
        // CreatePoint is called before CopyFrom so that the matching slot exists. This only holds
        // because the copy's slots are filled in the same order as the source's.
        newConcept.CreatePoint();
        newConcept.Point1.CopyFrom(Point1, transInfo, mapping);
      }

      if (Point2 != null)
      {
        newConcept.CreatePoint();
        newConcept.Point2.CopyFrom(Point2, transInfo, mapping);
      }

      if (Point3 != null)
      {
        newConcept.CreatePoint();
        newConcept.Point3.CopyFrom(Point3, transInfo, mapping);
      }

      return newConcept;
    }

    /// <summary>
    ///  Gets a value indicating if this concept can be displayed in graphics
    /// </summary>
    [XmlIgnore]
    public override bool IncludeInGraphics
    {
      // A plane with no boundary is unbounded, so it is left out of graphics. So is a concept that
      // is an owner.
      get { return !this.IsOwner && !this.Surface.IsUnboundedPlane(); }
    }
  }
}
