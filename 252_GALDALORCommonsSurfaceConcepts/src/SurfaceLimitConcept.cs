using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;

namespace GALDALOR.Commons.SurfaceConcepts
{
    /// <summary>
    /// Surface limt (or border) concept
    /// </summary>
    public class SurfaceLimitConcept : WorkspaceObject, ISurfaceLimitConcept
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public SurfaceLimitConcept()
        { }

        public SurfaceLimitConcept(CompositeConcept parent, string name)
            : base(parent, name)
        {}
        
        private Reference<SurfaceConceptBase> _surface;

        public Reference<SurfaceConceptBase> Surface
        {
            get { return _surface; }
            set { this.SetReference(ref _surface, value, nameof(Surface)); }
        }

        private Reference<CurveConcept> _curve;

        public Reference<CurveConcept> Curve
        {
            get { return _curve; }
            set { this.SetReference(ref _curve, value, nameof(Curve)); }
        }

        /// <summary>
        /// Indicates which plane the restriction is pointing
        /// </summary>
        public EnumIntersectPlane RestrictionPlane = EnumIntersectPlane.Undefined;


        private RelationalList<LimitRestrictionConcept> additionalLimitRestrictions;

        /// <summary>
        /// Enables to add additional restrictions to an SurfaceLimit
        /// </summary>
        public RelationalList<LimitRestrictionConcept> AdditionalLimitRestrictions
        {
            get {

                // Created lazily, so the list is never null when accessed.
                return additionalLimitRestrictions
                    ?? (additionalLimitRestrictions = new RelationalList<LimitRestrictionConcept>(this, nameof(AdditionalLimitRestrictions), true));
            }
        }

        private BoundingBox _boundingBox;

        /// <summary>
        /// Bounding box to be applied on all child entities
        /// </summary>
        public BoundingBox BoundingBox
        {
            get { return _boundingBox; }
            set { this.SetValue(ref _boundingBox, value, nameof(BoundingBox)); }
        }

        private BoundingPoints _boundingPoints;
        /// <summary>
        /// Bounding points to be applied on all child entities
        /// </summary>
        public BoundingPoints BoundingPoints
        {
            get { return _boundingPoints; }
            set { SetValue(ref _boundingPoints, value, nameof(BoundingPoints)); }
        }

        private GeometryRestrictions _restriction;

        public GeometryRestrictions Restriction
        {
            get { return _restriction; }
            set { this.SetValue(ref _restriction, value, nameof(Restriction)); }
        }



        /// <summary>
        /// Distance parameter used if rectangular surface optimization of frame part is
        /// desired without any surface at the desired plane
        /// </summary>
        LengthParameter _value;
        public LengthParameter Value
        {
            get { return _value; }
            set { this.SetParameter(ref _value, value, nameof(Value), true); }
        }

        private int _limitGroupId;
        /// <summary>
        /// The id of a limit group. All limits in a group are combined (meaning AND is applied) here,
        /// while the group is combined with other groups by using OR.
        /// </summary>
        public int LimitGroupId
        {
            get { return _limitGroupId; }
            set { this.SetValue(ref _limitGroupId, value, nameof(LimitGroupId)); }
        }

        /// <summary> Offsets the surface limit from Surface str </summary>
        LengthParameter _offset;
        public LengthParameter Offset
        {
            get { return _offset; }
            set { SetParameter(ref _offset, value, nameof(Offset), true); }
        }

        /// <summary>
        /// Defines the direction of the offset
        /// Only works if offset parameter, base surface and direction vector is set
        /// </summary>
        private OBBEBEX.One.Geometry.Vector3D _offsetDirection = OBBEBEX.One.Geometry.Vector3D.Undefined;
        public OBBEBEX.One.Geometry.Vector3D OffsetDirection
        {
            get { return _offsetDirection; }
            set { this.SetValue(ref _offsetDirection, value, nameof(OffsetDirection)); }
        }


        /// <summary>
        /// Not stored in the model. Holds the actual surface limit during parent concept generation.
        /// </summary>
        [XmlIgnore]
        public SurfaceLimit SurfaceLimit { get; internal set; } = null;

        /// <summary>
        /// Not stored in the model. Holds the backed up error limit during parent concept generation.
        /// </summary>
        [XmlIgnore]
        public SurfaceLimit BackedUpErrorLimit { get; internal set; } = null;

        /// <summary>
        /// Get a limit that is suitable for showing during troubleshooting in presence of surface errors
        /// </summary>
        /// <returns></returns>
        public ISurfaceLimit GetErrorLimit()
        {
            // Falls back to the backed-up limit when no current limit was built.
            return SurfaceLimit ?? BackedUpErrorLimit;
        }

        /// <summary>
        /// A place holder of external reference information like A, B, E or F Measure or
        /// "Hull" datum reference. If this is set, there is an external cheking routine 
        /// that can help, but that this is no information that is directly used for 
        /// frame plate calculation
        /// </summary>
        public ExternalReference ExternalReference { get; set; }

        /// <summary>
        /// Returns the limit name of this limit.
        /// </summary>
        /// <returns>String containing the limit name.</returns>
        public string GetLimitName()
        {
            // The limit name is this object's Id, so it stays unique and stable across renames.
            return this.Id.ToString();
        }

        public List<string> GetAllLimitNames()
        {
            // If the limit has not been built, or has no intersection curves, an empty list is
            // returned. Otherwise names are collected from all curves, and duplicates are kept.
            if (SurfaceLimit?.IntersectionCurves == null)
            {
                return new List<string>();
            }

            return SurfaceLimit
                .IntersectionCurves
                .SelectMany(c => c.LimitNames)
                .ToList();
        }

        /// <summary>
        /// Builds surface limit from the variables set in the surface limit concept and stores it as Surface limit.
        /// </summary>
        public void BuildLimit()
        {
            SurfaceLimit surfaceLimit = null;
            // The source of the limit is chosen by priority: a fixed plane value wins over a
            // surface, and a surface wins over a curve. If none is set, SurfaceLimit keeps its
            // previous value.
            if (this.Value != null)
            {
                surfaceLimit = new SurfaceLimit(this.RestrictionPlane, this.Value.ValueInMeter, this.Restriction, GetLimitName());

            }
            else if (this.Surface.HasValue)
            {
                surfaceLimit = new SurfaceLimit(Surface.Value.Surface,
                    Restriction,
                    RestrictionPlane,
                    GetLimitName(),
                    null);
                // The offset is applied only when both the offset and its direction are defined;
                // an offset without a direction is ignored.
                if (Offset != null && OBBEBEX.One.Geometry.Vector3D.IsUndefined(OffsetDirection) == false)
                {
                    surfaceLimit.Offset = Offset.ValueInMeter;
                    surfaceLimit.OffsetDirection = OffsetDirection;
                }
            }
            else if (this.Curve.Value != null)
            {
                // The curve is copied so that the built limit does not share or change the curve
                // held by the referenced concept.
                surfaceLimit = new SurfaceLimit(this.Curve.Value.Curve.CreateCopy(), Restriction, RestrictionPlane, GetLimitName());
                
            }

            if (surfaceLimit != null)
            {
                // SurfaceLimit is assigned before the group id, restrictions and bounds are filled
                // in, so it holds this same instance once the method finishes.
                SurfaceLimit = surfaceLimit;
                surfaceLimit.LimitGroupId = LimitGroupId;

                // Each call builds a new SurfaceLimit, so the additional restrictions are added
                // once per build and do not pile up.
                foreach (var additionalRestriction in AdditionalLimitRestrictions)
                {
                    surfaceLimit.AddAdditionalRestriction(additionalRestriction.Restriction, additionalRestriction.RestrictionPlane);
                }

                surfaceLimit.BoundingBox = BoundingBox;
                surfaceLimit.BoundingPoints = BoundingPoints;
            }
        }

        /// <summary>
        /// Adds an additional restriction to the surface limit.
        /// </summary>
        /// <param name="restriction"></param>
        /// <param name="restrictionPlane"></param>
        public void AddAdditionalRestriction(GeometryRestrictions restriction, EnumIntersectPlane restrictionPlane)
        {
            var limitRestriction = new LimitRestrictionConcept
            {
                Restriction = restriction,
                RestrictionPlane = restrictionPlane
            };
            AdditionalLimitRestrictions.Add(limitRestriction);
        }

        /// <summary>
        /// Adds additional restrictions to the surface limit.
        /// </summary>
        /// <param name="restrictions"></param>
        public void AddAdditionalRestrictions(IEnumerable<LimitRestriction> restrictions)
        {
            foreach (var prev in restrictions)
            {
                var limitRestriction = new LimitRestrictionConcept
                {
                    Restriction = prev.Restriction,
                    RestrictionPlane = prev.RestrictionPlane
                };
                AdditionalLimitRestrictions.Add(limitRestriction);
            }
        }

        public void UpdateReferences()
        {
            ResolveReference(ref _surface, this.GetSurfacesInGeometryPart(), x=> Surface = x);
            ResolveReference(ref _curve, this.GetCurvesInGeometryPart(), x => Curve = x);

            if(Value != null) // Used to update references to measures
            {
                string expr = Value.Expression;
                // Setting the expression to a different value and then back forces it to be parsed
                // again, so references to measures resolve against the current model; assigning
                // the same string alone may not count as a change.
                Value.Expression = @"0m";
                Value.Expression = expr;          

            }
        }

        public override string ToString()
        {
            try
            {
                // Branches are tried in order. A surface with no restriction shows only its name,
                // and an unknown plane leaves the plane out of the text.
                if (Surface.HasValue && Restriction == GeometryRestrictions.Undefined)
                {
                    return Surface.Value.ScriptableName;
                }
                else if (Surface.HasValue && RestrictionPlane == EnumIntersectPlane.Undefined)
                {
                    return Restriction.ToString() + " " + Surface.Value.ScriptableName;
                }
                else if (Surface.HasValue)
                {
                    return RestrictionPlane.ToString() + " " + Restriction.ToString() + " " + Surface.Value.ScriptableName;
                }
                else if (this.Curve.HasValue)
                {
                    return "Limit curve: " + this.Curve.Value.ScriptableName;
                }
                else if (Restriction != GeometryRestrictions.Undefined && RestrictionPlane != EnumIntersectPlane.Undefined)
                {
                    // These branches read Value.Expression without a null check; the catch below
                    // falls back to the base text if that throws.
                    return RestrictionPlane.ToString() + " " + Restriction.ToString() + " " + Value.Expression;
                }
                else if (RestrictionPlane != EnumIntersectPlane.Undefined)
                {
                    return RestrictionPlane.ToString() + " " + this.Value.Expression;
                }
                else
                {
                    return base.ToString();
                }
            }
            catch
            {
                return base.ToString();
            }
        }

        public void CopyFrom(SurfaceLimitConcept originalLimit, TransformationInfo transInfo, ICopyMappings mapping)
        {
            if (originalLimit.Surface.HasValue)
                Surface = mapping?.GetCopy(originalLimit.Surface.Value) ?? originalLimit.Surface.Value;

            if (originalLimit.Curve.HasValue)
                Curve = mapping?.GetCopy(originalLimit.Curve.Value) ?? originalLimit.Curve.Value;

            if (originalLimit.Value != null)
                Value = SurfaceConceptHelper.CreateLengthParameterCopy(originalLimit.Value, transInfo,
                    originalLimit.RestrictionPlane.ToEnumCoordinate(), mapping);

            RestrictionPlane = originalLimit.RestrictionPlane;

            LimitGroupId = originalLimit.LimitGroupId;

            // Does the limit point at a different surface or curve than the original limit?
            bool isSurfaceLimit = Surface.HasValue && Surface.Value != originalLimit.Surface.Value ||
                Curve.HasValue && Curve.Value != originalLimit.Curve.Value;

            // When the copy still uses the same surface and that surface lies on the centre line,
            // it is mirrored across itself, so the side of the restriction is flipped.
            if (isSurfaceLimit == false && originalLimit.IsLimitSurfaceInCentreLine() == true)
            {
                Restriction = originalLimit.Restriction.GetFlipped();
            }
            else if (originalLimit.Restriction == GeometryRestrictions.GreaterThan ||
                     originalLimit.Restriction == GeometryRestrictions.LessThan ||
                     isSurfaceLimit == false)
            {
                Restriction = transInfo.TransformRelativeLimitRestriction(
                    originalLimit.Restriction, originalLimit.RestrictionPlane);
            }
            else
            {
                Restriction = originalLimit.Restriction;
            }

            // Additional restrictions are appended, so copying into a limit that already has
            // restrictions adds to them instead of replacing them.
            foreach (var additionalLimitRestriction in originalLimit.AdditionalLimitRestrictions)
            {
                var res = transInfo.TransformRelativeLimitRestriction(additionalLimitRestriction.Restriction, additionalLimitRestriction.RestrictionPlane);
                AddAdditionalRestriction(res, additionalLimitRestriction.RestrictionPlane);
            }

            // A bounding box or bounding points are transformed only when transInfo is given;
            // otherwise a plain copy is made.
            if (originalLimit.BoundingBox != null && transInfo != null)
                BoundingBox = originalLimit.BoundingBox.CreateCopy(transInfo);
            else if (originalLimit.BoundingBox != null)
                BoundingBox = originalLimit.BoundingBox.CreateCopy();

            if (originalLimit.BoundingPoints != null && transInfo != null)
                BoundingPoints = originalLimit.BoundingPoints.CreateCopy(transInfo);
            else if (originalLimit.BoundingPoints != null)
                BoundingPoints = originalLimit.BoundingPoints.CreateCopy();


            // Data flow relations are set up only after the references and the value have been
            // copied, because they depend on them.
            UpdateDataFlowRelations();

            // Records the mapping from the original limit name to the new one, that is, from the
            // original Id to this Id.
            mapping?.AddNewMapping(originalLimit.GetLimitName(), GetLimitName());
        }

        /// <summary>
        /// Checks if the surface limit surface is in centre line.
        /// </summary>
        bool IsLimitSurfaceInCentreLine()
        {
            if (this.Surface.HasValue)
            {
                return this.Surface.Value.Surface.IsPartlyOrCompletelyInCentreLine();
            }
            else
            {
                return false;
            }
        }

        protected override void RegisterChildrenInDataFlow()
        {
            base.RegisterChildrenInDataFlow();

            if (Value != null)
                Value.RegisterInDataFlow("Geometry");
        }

        public override void UpdateDataFlowRelations()
        {
            // Only the main source is referenced, using the same priority as BuildLimit but with
            // surface first and value last, which differs from the build order. The parent is
            // always made to depend on this limit.
            if (_surface.Value != null)
                AddReference(_surface.Value);
            else if (_curve.Value != null)
                AddReference(_curve.Value);
            else if (Value != null)
                AddReference(Value);

            (this.GetParent() as WorkspaceObject)?.AddReference(this);
        }


        protected override void DeleteChildrenFromDataFlow()
        {
            base.DeleteChildrenFromDataFlow();

            WorkspaceObject.DeleteFromDataFlow(Value);
        }

        public override void PerformAction(IDataFlowSource[] sourceArray)
        {
        }
        public bool HasSurface(out Surface surface)
        {
            surface = Surface.Value?.Surface;
            return surface != null;
        }

        public bool HasCurve(out Curve curve)
        {
            curve = Curve.Value?.Curve;
            return curve != null;
        }

        public bool HasPlane(out EnumCoordinate axis, out double valueInMeter)
        {
            // A plane limit needs both a known plane and a value.
            if (RestrictionPlane != EnumIntersectPlane.Undefined && Value != null)
            {
                axis = RestrictionPlane.ToEnumCoordinate();
                valueInMeter = Value.ValueInMeter;
                return true;
            }

            // When false is returned, the axis is the enum default and the value is -1, which is
            // only a sentinel and not a position.
            axis = default(EnumCoordinate);
            valueInMeter = -1;
            return false;
        }

        /// <summary>
        /// Holds the pointer to the graphic model
        /// </summary>
        [XmlIgnore]
        public Model GraphicModel { get; set; }
    }
}
