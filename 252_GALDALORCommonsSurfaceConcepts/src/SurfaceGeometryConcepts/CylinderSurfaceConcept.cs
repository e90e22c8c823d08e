/*
 * Holds the settings of a cylinder surface and writes each one through to a lazily created
 * CylinderSurface geometry object. The base curve comes either from a referenced CurveConcept or
 * from an inline child curve. Setting one of these clears the other. BuildGeometryTypeSpecific
 * checks for a base curve, builds the inline curve, pushes the settings into the cylinder,
 * generates its curves and prepares the mesh. PerformActionTypeSpecific only regenerates curves
 * and mesh when data flow sources change. The curve and the min/max length parameters are
 * registered as data flow references, and CreateConceptCopy rebuilds the concept in another part
 * with transformed points and parameters.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using System.Collections.Generic;
using System.Xml.Serialization;
using GALDALOR.Commons.DataFlow;

namespace SurfaceGeometryConcepts
{
    public class CylinderSurfaceConcept : SurfaceConceptBase
    {
        #region Variables
        /// <summary>
        /// Created on first access to Surface. Every property setter goes through Cylinder, so the
        /// first assignment creates it.
        /// </summary>
        private CylinderSurface _surface;
        private Reference<CurveConcept> _baseCurve;
        private RelationalProperty<CurveConcept> _baseCurveInline;
        private bool _isClosed;
        private double _radius;
        private Point3DS _axisP1;
        private Point3DS _axisP2;
        private LengthParameter _minValue;
        private LengthParameter _maxValue;
        #endregion Variables

        #region Properties
        /// <summary>
        /// Get Create Surface
        /// </summary>
        [XmlIgnore]
        public CylinderSurface Cylinder => Surface as CylinderSurface;

        /// <summary>
        /// The surface and its geometry part take their names from ScriptableName at the moment of
        /// first access, e.g. "Cyl1" and "Cyl1GeoPart".
        /// </summary>
        public override Surface Surface => _surface ?? (_surface = new CylinderSurface
        {
            Name = ScriptableName,
            GeometryPart = new GeometryPart { Name = ScriptableName + "GeoPart" }
        });

        /// <summary>
        /// Reference to the base curve.
        /// </summary>
        public Reference<CurveConcept> BaseCurve
        {
            get { return _baseCurve; }
            set
            {
                SetReference(ref _baseCurve, value, () => BaseCurve);
                AddReference(_baseCurve.Value);

                // The inline curve's value is nulled before the field is dropped, so the
                // referenced curve becomes the only base curve source.
                if (_baseCurveInline != null)
                {
                    _baseCurveInline.Value = null;
                }
                _baseCurveInline = null;
            }
        }

        /// <summary>
        /// Base curve inline
        /// </summary>
        public CurveConcept BaseCurveInline
        {
            get { return _baseCurveInline?.Value; }
            set
            {
                // Creates the inline holder on demand. CreateInlineBaseCurve returns early if one
                // exists, so repeated sets reuse the same holder.
                if (_baseCurveInline == null)
                {
                    CreateInlineBaseCurve();
                }

                if (_baseCurveInline != null)
                {
                    _baseCurveInline.Value = value;
                    AddReference(_baseCurveInline.Value);
                }

                // The reference is dropped, so the inline curve becomes the only base curve
                // source.
                _baseCurve = null;
            }
        }

        /// <summary>
        /// Projection plane.
        /// </summary>
        [XmlIgnore]
        public EnumIntersectPlane Axis { get; private set; }
        /// <summary>
        /// Wether the generated geometry should be closed
        /// </summary>
        public bool IsClosed
        {
            get { return _isClosed; }
            set
            {
                SetValue(ref _isClosed, value, nameof(IsClosed));
                // Keeps the geometry object in step with the field that is serialized.
                Cylinder.IsClosed = value;
            }
        }

        /// <summary>
        /// The radius of the generated cylinder
        /// </summary>
        public double Radius
        {
            get { return _radius; }
            set
            {
                SetValue(ref _radius, value, nameof(Radius));
                Cylinder.Radius = value;
            }
        }

        /// <summary>
        /// The first point of the axis
        /// </summary>
        public Point3DS AxisP1
        {
            get { return _axisP1; }
            set
            {
                SetValue(ref _axisP1, value, nameof(AxisP1));
                Cylinder.AxisP1 = value;
            }
        }

        /// <summary>
        /// The second point of the axis
        /// </summary>
        public Point3DS AxisP2
        {
            get { return _axisP2; }
            set
            {
                SetValue(ref _axisP2, value, nameof(AxisP2));
                Cylinder.AxisP2 = value;
            }
        }

        /// <summary>
        /// The minimum allowed value for the value which is added to the lower point of the axis
        /// </summary>
        public LengthParameter MinValue
        {
            get { return _minValue; }
            set
            {
                SetParameter(ref _minValue, value, nameof(MinValue));
                // A null parameter clears the field but leaves the cylinder's last metre value
                // unchanged.
                if (value != null)
                {
                    Cylinder.MinValue = value.ValueInMeter;
                }
            }
        }

        /// <summary>
        /// The maximum allowed value for the value which is added to the upper point of the axis
        /// </summary>
        public LengthParameter MaxValue
        {
            get { return _maxValue; }
            set
            {
                SetParameter(ref _maxValue, value, nameof(MaxValue));
                if (value != null)
                {
                    Cylinder.MaxValue = value.ValueInMeter;
                }
            }
        }

        /// <summary>
        /// true if the generated geometry shall have one curve per point on the base curve
        /// otherwise false if it should have one curve per point on the axis
        /// </summary>
        public bool UseOneGeneratedCurvePerPointOnBaseCurve { get; set; } = true;
        #endregion Properties

        #region Constructors
        public CylinderSurfaceConcept()
        {
        }

        public CylinderSurfaceConcept(CompositeConcept parent, string name) : base(parent, name)
        {
        }
        #endregion Constructors

        #region Helper Methods
        /// <summary>
        /// Create Inline Base Curve
        /// </summary>
        public void CreateInlineBaseCurve()
        {
            if (_baseCurveInline != null)
            {
                return;
            }

            // The factory lambda creates a child CurveConcept named ScriptableName plus
            // "BaseShape" in the "Geometry" flow, e.g. "Cyl1BaseShape". AddReference then
            // registers that curve as a data flow source of this concept.
            _baseCurveInline = new RelationalProperty<CurveConcept>(this, nameof(BaseCurveInline), () => CreateChild<CurveConcept>(ScriptableName + "BaseShape", "Geometry", false));
            AddReference(_baseCurveInline.Value);
        }

        /// <summary>
        /// Re-declares this concept's dependencies: the inline curve, the referenced curve, and the
        /// min and max length parameters.
        /// </summary>
        protected override void UpdateDataFlowRelationsTypeSpecific()
        {
            AddReference(BaseCurveInline);
            AddReference(BaseCurve.Value);

            // add parameters as source
            if (_minValue != null)
            {
                AddReference(_minValue);
            }

            AddReference(_maxValue);
        }

        /// <summary>
        /// Paired with DeleteChildrenFromDataFlow, which removes the same two parameters again.
        /// </summary>
        protected override void RegisterChildrenInDataFlow()
        {
            base.RegisterChildrenInDataFlow();

            MinValue?.RegisterInDataFlow("Geometry");
            MaxValue?.RegisterInDataFlow("Geometry");
        }

        /// <summary>
        /// Children created under this concept are only registered as data flow references.
        /// </summary>
        protected override void AddChild(Concept concept)
        {
            AddReference(concept);
        }

        protected override void DeleteChildrenFromDataFlow()
        {
            base.DeleteChildrenFromDataFlow();

            DeleteFromDataFlow(MinValue);
            DeleteFromDataFlow(MaxValue);
        }

        /// <summary>
        /// Set the current options.
        /// </summary>
        public override void SetProperties()
        {
            // Without a base curve, base.SetProperties is skipped as well, so the cylinder keeps
            // whatever settings it had before.
            if (!IsBaseCurveValid(out Curve baseCurve))
            {
                return;
            }

            base.SetProperties();
            Cylinder.BaseCurve = baseCurve;
            // Axis is not serialized. It is recomputed here from the base curve's projection plane
            // each time properties are set.
            Axis = baseCurve.ProjectionPlane.ToEnumIntersection();
            Cylinder.Axis = Axis;
            Cylinder.UseOneGeneratedCurvePerPointOnBaseCurve = this.UseOneGeneratedCurvePerPointOnBaseCurve;
        }



        /// <summary>
        /// The referenced curve takes precedence over the inline one. On false the out value is
        /// null.
        /// </summary>
        private bool IsBaseCurveValid(out Curve baseCurve)
        {
            if (BaseCurve.HasValue)
            {
                baseCurve = BaseCurve.Value.Curve;
                return true;
            }

            if (BaseCurveInline != null)
            {
                baseCurve = BaseCurveInline.Curve;
                return true;
            }

            baseCurve = null;
            return false;
        }

        /// <summary>
        /// Build 3d representation of geometry type specific
        /// </summary>
        protected override void BuildGeometryTypeSpecific()
        {
            if (!IsBaseCurveValid(out Curve baseCurve))
            {
                LogService.Warning(Constants.LogServiceModellingCategory, "Error creating surface " + ScriptableName + " - No base curve given.");
                return;
            }

            // The inline curve is built first so its Curve is current before the cylinder
            // generates curves from it.
            BaseCurveInline?.BuildGeometry();

            SetProperties();
            // GenerateCurves must run before PrepareSurfaceMesh, which works on the generated
            // curves.
            Cylinder.GenerateCurves();

            Cylinder.PrepareSurfaceMesh();
        }

        /// <summary>
        /// Runs on data flow updates. It regenerates from the settings already pushed into the
        /// cylinder and does not call SetProperties again.
        /// </summary>
        protected override void PerformActionTypeSpecific(IDataFlowSource[] sourceArray)
        {
            Cylinder.ReGenerateCurves();

            Cylinder.PrepareSurfaceMesh();
        }

        /// <summary>
        /// Order matters: the reference is resolved and the inline curve is restored before
        /// UpdateDataFlowRelations reads both of them.
        /// </summary>
        protected override void OnDeserializedTypeSpecific()
        {
            // Resolve the reference to BaseCurve model.
            ResolveReference(ref _baseCurve);
            // Call OnDeserialized on the Properties that hold "inline created" models.
            ((IRelationalObject)BaseCurveInline)?.OnDeserialized();

            UpdateDataFlowRelations();
        }

        /// <summary>
        /// Here the inline curve takes precedence, and its own sources are returned instead of the
        /// inline curve itself. A referenced curve is returned as the single source.
        /// </summary>
        public override IEnumerable<ISortableObject> GetSources()
        {
            if (BaseCurveInline != null)
            {
                return BaseCurveInline.GetSources();
            }
            if (BaseCurve.HasValue)
            {
                return new List<ISortableObject> { BaseCurve.Value };
            }

            return new List<ISortableObject>();
        }

        protected override SurfaceConceptBase CreateConceptCopy(GeometryPartConceptModel part, string suggestedNewScriptableName = null, ICopyMappings mapping = null, TransformationInfo transInfo = null)
        {
            // An empty or whitespace name falls back to this concept's own ScriptableName.
            if (string.IsNullOrWhiteSpace(suggestedNewScriptableName))
            {
                suggestedNewScriptableName = ScriptableName;
            }

            var copyConcept = part.CreateCylinderSurfaceConcept(suggestedNewScriptableName);

            // If the part cannot create the concept, no copy is made and null is returned.
            if (copyConcept == null)
            {
                return null;
            }

            // The length parameters are copied along the coordinate derived from Axis. Axis holds
            // the value from the last SetProperties call.
            copyConcept.MinValue = MinValue?.CreateLengthParameterCopy(transInfo, Axis.ToEnumCoordinate(), mapping);
            copyConcept.MaxValue = MaxValue?.CreateLengthParameterCopy(transInfo, Axis.ToEnumCoordinate(), mapping);

            // Radius, the flags and the axis points are copied directly. Only the two points pass
            // through the transformation.
            copyConcept.Radius = Radius;
            copyConcept.Axis = Axis;
            copyConcept.AxisP1 = transInfo.TransformPoint(AxisP1);
            copyConcept.AxisP2 = transInfo.TransformPoint(AxisP2);
            copyConcept.IsClosed = IsClosed;
            copyConcept.UseOneGeneratedCurvePerPointOnBaseCurve = UseOneGeneratedCurvePerPointOnBaseCurve;

            if (BaseCurve.HasValue)
            {
                // When the mapping holds a copy of the referenced curve, the copy points to it.
                // Otherwise the copy shares the original curve.
                copyConcept.BaseCurve = mapping?.GetCopy(BaseCurve.Value) ?? BaseCurve.Value;
            }
            else if (BaseCurveInline != null)
            {
                // The inline holder is created first so BaseCurveInline is non-null when CopyFrom
                // fills it from this concept's inline curve.
                copyConcept.CreateInlineBaseCurve();
                copyConcept.BaseCurveInline.CopyFrom(BaseCurveInline, transInfo, mapping);
            }

            return copyConcept;
        }
        #endregion Helper Methods
    }
}
