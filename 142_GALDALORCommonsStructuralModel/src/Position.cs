/*
 * Describes a location on a structure as a distance rule: which reference is measured from, in
 * which direction, how far, relative to what object and which structure element, plus an optional
 * explicit point. Each parameter lives in a relational property that is created on first access,
 * and Init writes defaults into them when the position is constructed. UpdateDataFlowRelations
 * makes the parent depend on this position and this position depend on its parameters.
 * PerformAction clears the millimetre distance and rebuilds the explicit point. CopyFrom clones
 * another position, optionally through a geometric transformation and copy mappings, and Equals
 * compares two positions within snap tolerances.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Services;
using static System.Math;

namespace GALDALOR.Commons.StructuralModel
{
    /// <summary>
    /// Position concept; its parent may be a PathPositions, and it may sit below a Stiffener, Panel
    /// or PlateStrake ancestor.
    /// </summary>
    public class Position : Concept
    {
        /// <summary>
        /// Backing relations stay null until their property is first read, and each getter creates
        /// its own; _point3D is the exception and is only created by the Point3D setter.
        /// </summary>
        private RelationalProperty<StructureReference> _structureReference;
        private RelationalProperty<EnumParameter<EnumDistRef>> _distRef;
        private RelationalProperty<LengthParameter> _distValue;
        private RelationalProperty<EnumParameter<EnumDistRefDirection>> _distRefDirection;
        private RelationalProperty<EnumParameter<DistanceReferenceObject>> _object;
        private RelationalProperty<PointConcept> _point3D;

        public string Name { get; set; }
        public Stiffener ParentStiffener { get { return this.GetAncestor<Stiffener>(false); } }
        /// <summary>
        /// Null when the direct parent is not a PathPositions.
        /// </summary>
        public PathPositions ParentPath { get { return GetParent() as PathPositions; } }

        public Position()
        {
            Init();
        }

        public Position(CompositeConcept parent, string name) : base(parent, name)
        {
            Init();
        }

        /// <summary>
        /// Both constructors call this, so every position starts as a forward distance of 0 m along
        /// the curve, measured from the stiffener.
        /// </summary>
        private void Init()
        {
            // The defaults are written while the scope built from the undo/redo, data-flow,
            // journal and geometry services is open, and the scope is disposed after the last
            // assignment.
            using (new InitializationScope(GetUndoRedoService(), GetDataFlowService(), GetJournalService(), GeometryAsyncService.Service))
            {
                DistanceReference.Value = EnumDistRef.DISTCURVE;
                DistanceReferenceDirection.Value = EnumDistRefDirection.Forward;
                DistanceValue.ValueInMeter = 0;
                ReferenceObject.Value = DistanceReferenceObject.Stiffener;
                // PerformAction writes the same -1 back on every data-flow run.
                DistanceFromPanelStartInMillimeter = -1;
            }
        }
       

        /// <summary>
        /// Creates the relation on first access with a new StructureReference as its factory value,
        /// then returns whatever the relation currently holds.
        /// </summary>
        public StructureReference StructureReference
        {
            get
            {
                if (_structureReference == null)
                {
                    _structureReference =
                        new RelationalProperty<StructureReference>(this, nameof(StructureReference),
                            () => new StructureReference());
                }

                return _structureReference.Value;
            }
        }

        /// <summary>
        /// Reading StructureReference in the guard also creates _structureReference, so the
        /// assignment below never hits a null field; a new value is only stored while the current
        /// one is not null.
        /// </summary>
        public StructureReference StructureReferenceExpression
        {
            get { return this.StructureReference; }
            set
            {
                if (this.StructureReference != null)
                {
                    _structureReference.Value = value;
                }
            }
        }

        /// <summary>
        /// The parameter getters share one pattern: create the relation once with CreateParameter
        /// as the factory, then return the same relation's value on later calls.
        /// </summary>
        public EnumParameter<EnumDistRef> DistanceReference
        {
            get { return _distRef ?? (_distRef = new RelationalProperty<EnumParameter<EnumDistRef>>(this, nameof(DistanceReference), CreateParameter<EnumParameter<EnumDistRef>>)); }
        }

        public LengthParameter DistanceValue
        {
            get { return _distValue ?? (_distValue = new RelationalProperty<LengthParameter>(this, nameof(DistanceValue), CreateParameter<LengthParameter>)); }
        }

        /// <summary>
        /// A plain property outside the relational and data-flow machinery, so Equals and
        /// UpdateDataFlowRelations ignore it.
        /// </summary>
        public double DistanceFromPanelStartInMillimeter { get; set; }

        public EnumParameter<EnumDistRefDirection> DistanceReferenceDirection
        {
            get
            {
                return _distRefDirection ??
                       (_distRefDirection =
                           new RelationalProperty<EnumParameter<EnumDistRefDirection>>(this,
                               nameof(DistanceReferenceDirection), CreateParameter<EnumParameter<EnumDistRefDirection>>));
            }
        }

        public EnumParameter<DistanceReferenceObject> ReferenceObject
        {
            get
            {
                return _object ??
                       (_object =
                           new RelationalProperty<EnumParameter<DistanceReferenceObject>>(this,
                               nameof(ReferenceObject), CreateParameter<EnumParameter<DistanceReferenceObject>>));
            }
        }

        protected override void OnAttached()
        {
            RegisterInDataFlow();
        }

        /// <summary>
        /// Not serialized to XML; within this class only CopyFrom assigns it.
        /// </summary>
        [XmlIgnore()]
        public LengthParameter StartCoordinateReference { get; set; }

        [XmlIgnore()]
        public string Text
        {
            get
            {
                return
                    DistanceReference.Value + "  " + DistanceValue.Expression + " (" +
                    ReferenceObject.Value + ")";
            }
        }
        /// <summary>
        /// Null when the structure reference carries no position point.
        /// </summary>
        [XmlIgnore()]
        public Point3D? Point
        {
            get { return StructureReference?.PositionPoint; }
        }

        /// <summary>
        /// Unlike the other relations, the getter does not create _point3D, so this returns null
        /// until something is assigned.
        /// </summary>
        public PointConcept Point3D
        {
            get { return _point3D?.Value; }
            // The factory lambda only matters when the relation needs a default; the assigned
            // value then replaces it.
            set
            {
                if (_point3D == null)
                {
                    _point3D = new RelationalProperty<PointConcept>(this, nameof(Point3D), () => new PointConcept());
                }
                _point3D.Value = value;
            }
        }

        /// <summary>
        /// Creates an empty PointConcept on first use, so coordinates can be set without assigning
        /// a point first.
        /// </summary>
        public void SetPoint(double x, double y, double z)
        {
            if (Point3D == null)
            {
                Point3D = new PointConcept();
            }
            Point3D.SetPoint(x, y, z);
        }

        /// <summary>
        /// Same as the coordinate overload, taking the components from the given point.
        /// </summary>
        public void SetPoint(Point3D point)
        {
            if (Point3D == null)
            {
                Point3D = new PointConcept();
            }
            Point3D.SetPoint(point.X, point.Y, point.Z);
        }

        public bool IsDefinedByReferencePoint
        {
            get { return StructureReference.IsDefinedByReferencePoint; }
        }

        /// <summary>
        /// A position counts as a curve point as soon as an explicit point is assigned, whatever
        /// the distance parameters say.
        /// </summary>
        public bool IsDefinedAsCurvePoint
        {
            get { return Point3D != null; }
        }

        public bool IsReferenceValid
        {
            get { return StructureReference.IsReferenceValid; }
        }

        /// <summary>
        /// The parent, if it is a data-flow target, gains this position as a source, and this
        /// position gains its four parameters and its structure reference; the explicit point is
        /// not registered.
        /// </summary>
        public override void UpdateDataFlowRelations()
        {
            base.UpdateDataFlowRelations();
            (GetParent() as IDataFlowTarget)?.AddReference(this);
            AddReference(DistanceReference);
            AddReference(DistanceReferenceDirection);
            AddReference(DistanceValue);
            AddReference(ReferenceObject);
            AddReference(StructureReference);
        }

       
        /// <summary>
        /// Copies the scalar fields first and then the structure reference; the order matters
        /// because the reflection check below reads DistanceReference, which must already hold the
        /// source's value.
        /// </summary>
        public void CopyFrom(Position otherPosition, TransformationInfo transInfo = null,
            ICopyMappings mapping = null)
        {
            Name = otherPosition.Name;
            DistanceReference.Value = otherPosition.DistanceReference.Value;
            DistanceReferenceDirection.Value = otherPosition.DistanceReferenceDirection.Value;
            DistanceFromPanelStartInMillimeter = otherPosition.DistanceFromPanelStartInMillimeter;
            ReferenceObject.Value = otherPosition.ReferenceObject.Value;
            StructureReference.PanelName = otherPosition.StructureReference.PanelName;
            StructureReference.ReferenceType = otherPosition.StructureReference.ReferenceType;
            StructureReference.StructureName = otherPosition.StructureReference.StructureName;
            StructureReference.PanelObjectName = otherPosition.StructureReference.PanelObjectName;

            // A mapped copy of the reference node is preferred; without one, the target points at
            // the source's own node.
            if (TryGetNodeCopy(otherPosition.StructureReference.ReferenceNode.Value, mapping, out UVNode node))
            {
                StructureReference.ReferenceNode = node;
            }
            else
            {
                StructureReference.ReferenceNode = otherPosition.StructureReference.ReferenceNode.Value;
            }

            // The surface likewise uses the mapped copy when the mapping returns one and falls
            // back to the source surface otherwise.
            StructureReference.ReferenceSurface =
                mapping?.GetCopy(otherPosition.StructureReference.ReferenceSurface.Value) ??
                otherPosition.StructureReference.ReferenceSurface.Value;
            StructureReference.PositionAxis = otherPosition.StructureReference.PositionAxis;

            // Without a transformation, the point is copied as is, including null; with one, only
            // a non-null point is transformed, and a null source point leaves the current point
            // unchanged.
            if (transInfo == null)
            {
                StructureReference.PositionPoint = otherPosition.StructureReference.PositionPoint;
            }
            else if (otherPosition.StructureReference.PositionPoint != null)
            {
                StructureReference.PositionPoint = transInfo.TransformPoint(otherPosition.StructureReference.PositionPoint.Value);
            }

            // Only a reflection along the axis the distance is measured on passes the
            // transformation into the distance copy; every other case copies the distance
            // untransformed.
            if (transInfo != null && transInfo.Modification == EnumTransformationType.Reflection &&
                IsReflectionMatchingPositionCoordinate(transInfo))
            {
                DistanceValue.CopyFrom(otherPosition.DistanceValue, transInfo.Axis.ToEnumCoordinate(), transInfo, null);
            }
            else
            {
                DistanceValue.CopyFrom(otherPosition.DistanceValue);
            }

            // Both coordinate parameters are rebuilt as fresh LengthParameters, so the copy never
            // shares them with the source, and both are transformed along the source's position
            // axis.
            if (otherPosition.StartCoordinateReference != null)
            {
                StartCoordinateReference = new LengthParameter();
                StartCoordinateReference.CopyFrom(otherPosition.StartCoordinateReference,
                    otherPosition.StructureReference.PositionAxis, transInfo, null);
            }

            if (otherPosition.StructureReference.PositionCoordinate != null)
            {
                StructureReference.PositionCoordinate = new LengthParameter();
                StructureReference.PositionCoordinate.CopyFrom(otherPosition.StructureReference.PositionCoordinate,
                    otherPosition.StructureReference.PositionAxis, transInfo, null);
            }

            // When the source has no explicit point, the target keeps whatever point it already
            // had.
            if (otherPosition.IsDefinedAsCurvePoint)
            {
                Point3D = new PointConcept();
                Point3D.CopyFrom(otherPosition.Point3D, transInfo, null);
            }
        }

        /// <summary>
        /// Returns false with a null copy when there is no mapping; otherwise it tries the single
        /// mapped copy first and then the first of several copies, returning false only when both
        /// give nothing.
        /// </summary>
        private static bool TryGetNodeCopy(UVNode original, ICopyMappings mapping, out UVNode copy)
        {
            copy = null;
            if (mapping == null)
            {
                return false;
            }
            copy = mapping.GetCopy(original);
            if (copy != null)
            {
                return true;
            }
            var copies = mapping.GetCopies(original);
            copy = copies?.FirstOrDefault();
            return copy != null;
        }

        /// <summary>
        /// True for a reflection whose plane axis matches the distance reference's axis, global or
        /// local; for example, axis Y with GLOBALY or LOCALY gives true, while axis Y with GLOBALX
        /// gives false.
        /// </summary>
        private bool IsReflectionMatchingPositionCoordinate(TransformationInfo transInfo)
        {
            if (transInfo.Modification == EnumTransformationType.Reflection)
                if (transInfo.Axis == EnumIntersectPlane.Y && DistanceReference.Value == EnumDistRef.GLOBALY ||
                    transInfo.Axis == EnumIntersectPlane.X && DistanceReference.Value == EnumDistRef.GLOBALX ||
                    transInfo.Axis == EnumIntersectPlane.Z && DistanceReference.Value == EnumDistRef.GLOBALZ ||
                    transInfo.Axis == EnumIntersectPlane.Y && DistanceReference.Value == EnumDistRef.LOCALY ||
                    transInfo.Axis == EnumIntersectPlane.X && DistanceReference.Value == EnumDistRef.LOCALX ||
                    transInfo.Axis == EnumIntersectPlane.Z && DistanceReference.Value == EnumDistRef.LOCALZ)
                {
                    return true;
                }

            return false;
        }

        /// <summary>
        /// Runs when a data-flow source changes: resets the millimetre distance and rebuilds the
        /// explicit point's geometry if one exists.
        /// </summary>
        public override void PerformAction(IDataFlowSource[] sourceArray)
        {
            DistanceFromPanelStartInMillimeter = -1;
            _point3D?.Value?.BuildGeometry();
        }

        /// <summary>
        /// Finds the position with the same index in the seam end of the strake just before this
        /// one in the panel. For example, if this is Positions[1] of strake 2's seam end and strake
        /// 1's seam end also holds three positions, the result is strake 1's Positions[1].
        /// </summary>
        internal Position GetCorrespondingPositionOnPreviousStrake()
        {
            Panel parent = this.GetAncestor<Panel>(false);
            if (parent == null)
            {
                return null;
            }

            PlateStrake ps = this.GetAncestor<PlateStrake>(false);
            // Null unless this position sits under a plate strake whose seam end is a
            // PathPositions.
            if (!(ps?.SeamEnd is PathPositions strakeEndPos))
            {
                return null;
            }

            var plateStrakes = parent.GetAllPlateStrakes();
            if (plateStrakes.Count <= 1)
            {
                return null;
            }

            for (int i = 0; i < plateStrakes.Count; i++)
            {
                if (plateStrakes[i] == ps)
                {
                    // The first strake has no predecessor.
                    if (i == 0)
                    {
                        return null;
                    }

                    var prevPathPositionEnd = plateStrakes[i - 1].SeamEnd as PathPositions;
                    // A previous seam end that is not a PathPositions gives a null count, so it
                    // fails this check just as a different count does.
                    if (prevPathPositionEnd?.Positions.Count != strakeEndPos.Positions.Count)
                    {
                        return null;
                    }

                    return prevPathPositionEnd.Positions[strakeEndPos.Positions.IndexOf(this)];
                }
            }

            return null;
        }

        /// <summary>
        /// Two curve-point positions are equal when their points lie within the snap tolerance; a
        /// curve point never equals a distance-defined position.
        /// </summary>
        public bool Equals(Position otherPosition)
        {
            if (IsDefinedAsCurvePoint != otherPosition.IsDefinedAsCurvePoint)
            {
                return false;
            }

            if (IsDefinedAsCurvePoint && otherPosition.IsDefinedAsCurvePoint)
            {
                return Point3D.DistanceToSquared(otherPosition.Point3D) < Tolerance.SnapSquared;
            }
            
            // Distances may differ by up to Tolerance.Snap1D metres; all remaining fields must
            // match exactly. Name, the millimetre distance, panel and structure names, axis and
            // position point are not compared.
            if (Abs(DistanceValue.ValueInMeter - otherPosition.DistanceValue.ValueInMeter) > Tolerance.Snap1D)
            {
                return false;
            }

            if (DistanceReference.Value != otherPosition.DistanceReference.Value)
            {
                return false;
            }

            if (DistanceReferenceDirection.Value != otherPosition.DistanceReferenceDirection.Value)
            {
                return false;
            }

            if (ReferenceObject.Value != otherPosition.ReferenceObject.Value)
            {
                return false;
            }

            if (StructureReference.ReferenceType != otherPosition.StructureReference.ReferenceType)
            {
                return false;
            }

            if (StructureReference.ReferenceNode.Value != otherPosition.StructureReference.ReferenceNode.Value)
            {
                return false;
            }

            if (StructureReference.ReferenceSurface.Value != otherPosition.StructureReference.ReferenceSurface.Value)
            {
                return false;
            }

            if (StructureReference.PanelObjectName != otherPosition.StructureReference.PanelObjectName)
            {
                return false;
            }


            return true;
        }

        /// <summary>
        /// The value properties below read and write straight through to the parameter objects, so
        /// setting one changes the same parameter that the data flow references.
        /// </summary>
        public EnumDistRef DistanceReferenceValue
        {
            get { return DistanceReference.Value; }
            set { DistanceReference.Value = value; }
        }

        public string DistanceValueExpression
        {
            get { return DistanceValue.Expression; }
            set { DistanceValue.Expression = value; }

        }

        public double DistanceValueFallbackValue
        {
            get { return DistanceValue.FallbackValueInMeter; }
            set { DistanceValue.FallbackValueInMeter = value; }
        }

        /// <summary>
        /// By the XmlSerializer ShouldSerialize convention, this decides whether
        /// DistanceValueFallbackValue is written, and it defers to the length parameter's own rule.
        /// </summary>
        public bool ShouldSerializeDistanceValueFallbackValue()
        {
            return DistanceValue.ShouldSerializeFallbackValueInMeter();
        }

        public EnumDistRefDirection DistanceReferenceDirectionValue
        {
            get { return DistanceReferenceDirection.Value; }
            set { DistanceReferenceDirection.Value = value; }
        }

        public DistanceReferenceObject ReferenceObjectValue
        {
            get { return ReferenceObject.Value; }
            set { ReferenceObject.Value = value; }
        }

        /// <summary>
        /// Builds a limit object for the reference kind: from the reference surface, by looking up
        /// the panel object name, or from the axis and coordinate expression. Any other reference
        /// type returns null, because T is constrained to a class.
        /// </summary>
        internal T GetLimitObjectFromPosition<T>() where T : ScantlingsLimitObject
        {
            if (StructureReference.ReferenceType == StructureReferenceType.Surface)
            {
                return ScantlingsLimitObject.Create<T>(StructureReference.ReferenceSurface.Value);
            }

            if (StructureReference.ReferenceType == StructureReferenceType.Stiffener)
            {
                return ScantlingsLimitObject.TryCreateLimitObject<T>(StructureReference.PanelObjectName);
            }

            if (StructureReference.ReferenceType == StructureReferenceType.Position)
            {
                return ScantlingsLimitObject.Create<T>(this.StructureReference.PositionAxis,
                    StructureReference.PositionCoordinate.Expression);
            }

            return default(T);
        }
    }
}
