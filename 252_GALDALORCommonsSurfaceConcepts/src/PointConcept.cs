/*
 * Models a workspace point that is either placed by coordinates or derived from a PointDefinition,
 * and keeps a CurvePoint geometry in step with it. X, Y and Z are lazily created length
 * parameters; their setters update both the parameter and the geometry inside a suspended
 * data-flow scope. BuildGeometry evaluates the current Definition, replaces the CurvePoint, and
 * for non-coordinate definitions writes the evaluated expressions back into X, Y and Z.
 * GetSources, TryGetSources and UpdateDataFlowRelations report what the point depends on, read
 * from X, Y and Z for a CoordinatePointDefinition and from the definition otherwise. CopyFrom and
 * copyRotate produce transformed or rotated copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Scripting;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using static GALDALOR.Commons.SurfaceGeometry.TransformationInfoExtensions;

namespace GALDALOR.Commons.SurfaceConcepts
{
    /// <summary>
    /// These XmlInclude entries let the XML serializer write and read Definition when it holds any
    /// of the listed PointDefinition subclasses.
    /// </summary>
    [XmlInclude(typeof(PointDefinition))]
    [XmlInclude(typeof(CoordinatePointDefinition))]
    [XmlInclude(typeof(CurveAxisPointDefinition))]
    [XmlInclude(typeof(CurvePlanePointDefinition))]
    [XmlInclude(typeof(CurvePointDefinition))]
    [XmlInclude(typeof(CurvePointIndexPointDefinition))]
    [XmlInclude(typeof(PointReferencePointDefinition))]
    [XmlInclude(typeof(TwoCurvesPointDefinition))]
    [XmlInclude(typeof(SurfacePlanePlanePointDefinition))]
    [XmlInclude(typeof(Intersect3SurfacesPointDefinition))]
    [XmlInclude(typeof(Intersect2Surfaces1PlanePointDefinition))]
    [Serializable]
    public class PointConcept : PointConceptBase
    {
        /// <summary>
        /// Created on first use of DefinitionProperty; GetSources and TryGetSources read this field
        /// directly, so they never create it.
        /// </summary>
        private RelationalProperty<PointDefinition> definitionProperty = null;
        /// <summary>
        /// Each coordinate field stays null until its property getter first runs; CopyFrom and
        /// UpdateDataFlowRelations test the fields rather than the properties so that they do not
        /// create parameters.
        /// </summary>
        private RelationalProperty<LengthParameter> _x;
        private RelationalProperty<LengthParameter> _y;
        private RelationalProperty<LengthParameter> _z;
        /// <summary>
        /// BuildGeometry sets this to false when the definition evaluates to null, and back to true
        /// on the next successful evaluation.
        /// </summary>
        [XmlIgnore]
        public bool IsValid
        {
            get;
            internal set;
        } = true;

        // X, Y, Z properties
        #region XYZ
        public PointConcept()
        {

        }

        public PointConcept(CompositeConcept parent, string name)
            : base(parent, name)
        { }
        
        [ScriptingVisible]
        public LengthParameter X
        {
            get
            {
                if (_x == null)
                {
                    // Creates the parameter through the workspace factory and registers it with
                    // AddReference; UpdateDataFlowRelations registers it again later.
                    _x = new RelationalProperty<LengthParameter>(this, "X", WorkspaceObject.CreateParameter<LengthParameter>);
                    AddReference(_x.Value);
                }
                return _x.Value;
            }
            set
            {
                // The setter copies the incoming expression and metre value into the existing
                // parameter instead of replacing it, so the registered parameter object stays the
                // same; the geometry coordinate changes in the same suspended scope.
                using (new SuspendDataFlowServiceScope())
                {
                    X.Expression = value.Expression;
                    // Point.X takes the metre value directly, so the geometry matches the
                    // parameter before any rebuild.
                    Point.X = value.ValueInMeter;
                }
            }
        }

        [ScriptingVisible]
        public LengthParameter Y
        {
            get
            {
                if (_y == null)
                {
                    _y = new RelationalProperty<LengthParameter>(this, "Y", WorkspaceObject.CreateParameter<LengthParameter>);
                    AddReference(_y.Value);
                }
                return _y.Value;
            }
            set
            {
                using (new SuspendDataFlowServiceScope())
                {
                    // Y and Z follow the same pattern as X, each updating its own parameter and
                    // geometry coordinate.
                    Y.Expression = value.Expression;
                    Point.Y = value.ValueInMeter;
                }
            }
        }

        [ScriptingVisible]
        public LengthParameter Z
        {
            get
            {
                if (_z == null)
                {
                    _z = new RelationalProperty<LengthParameter>(this, "Z", WorkspaceObject.CreateParameter<LengthParameter>);
                    AddReference(_z.Value);
                }
                return _z.Value;
            }
            set
            {
                using (new SuspendDataFlowServiceScope())
                {
                    Z.Expression = value.Expression;
                    Point.Z = value.ValueInMeter;
                }
            }
        }
     
        /// <summary>
        /// Sets parameters and geometry together; SetPoint(1, 2, 3) leaves X.ValueInMeter at 1 and
        /// Point.X at 1, and likewise for Y and Z.
        /// </summary>
        public void SetPoint(double xInMeter, double yInMeter, double zInMeter)
        {
            using (new SuspendDataFlowServiceScope())
            {
                X.ValueInMeter = xInMeter;
                Y.ValueInMeter = yInMeter;
                Z.ValueInMeter = zInMeter;
                Point.X = xInMeter;
                Point.Y = yInMeter;
                Point.Z = zInMeter;
            }
        }
        #endregion



        [XmlIgnore]
        public RelationalProperty<PointDefinition> DefinitionProperty
        {
            get
            {
                if (definitionProperty == null)
                {
                    // The factory supplies a CoordinatePointDefinition, the definition kind whose
                    // dependencies come from X, Y and Z in GetSources and TryGetSources.
                    definitionProperty = new RelationalProperty<PointDefinition>(this, "DefinitionProperty", () => new CoordinatePointDefinition());
                }

                return definitionProperty;
            }
        }

        public PointDefinition Definition
        {
            get
            {
                return DefinitionProperty.Value;
            }
            set
            {
                // delete the old source
                WorkspaceObject.DeleteFromDataFlow(DefinitionProperty.Value);
                // The old definition is removed from the data flow before the new one is stored,
                // so the point no longer depends on what the old definition referenced.
                DefinitionProperty.Value = value;
            }
        }

        /// <summary>
        /// Rebuilds the geometry from Definition and keeps the intersection curves that were
        /// attached to the previous CurvePoint.
        /// </summary>
        public override void BuildGeometry()
        {
            // The curves are copied into a list first because the collection is cleared on the
            // next step.
            var intersectionCurves = Point.IntersectionCurves.ToList();

            // clear the associated curves
            Point.IntersectionCurves.Clear();

            // get the point
            var point = Definition.Evaluate();
            // On a failed evaluation, _point is not replaced, so the curves go back onto the old
            // CurvePoint and the point keeps its last good position.
            if (point == null)
            {
                IsValid = false;
                Point.AddRangeIntersectionCurves(intersectionCurves);
                return;
            }

            IsValid = true;

            // update the point
            _point = point;

            // A coordinate definition takes its position from X, Y and Z, so only other
            // definitions push their derived expressions into those parameters.
            if (Definition is not CoordinatePointDefinition)
            {
                // set the X,Y,Z input parameters (not to break the data flow link) 
                X.UseLocalInitializationScope();
                Y.UseLocalInitializationScope();
                Z.UseLocalInitializationScope();

                X.Expression = Definition.GetXExpression();
                Y.Expression = Definition.GetYExpression();
                Z.Expression = Definition.GetZExpression();
            }

            // The new CurvePoint has its in and out directions reset before SetProperties lets
            // subclasses fill in further properties.
            Point.ResetDirectionInOut();

            // set other point properties
            SetProperties();

            // add back the intersection curves
            // The CurvePoint object is replaced, thus we must add
            // intersection curves back.
            _point.AddRangeIntersectionCurves(intersectionCurves);
        }

        /// <summary>
        /// Fills this point from originalPoint, passing parameters, definition and position through
        /// transInfo and mapping.
        /// </summary>
        public void CopyFrom(PointConcept originalPoint, TransformationInfo transInfo, ICopyMappings mapping)
        {
            // Testing the fields keeps originalPoint from creating X, Y or Z parameters it never
            // had, and then only existing coordinates are copied.
            if (originalPoint._x != null)
            {
                this.X = SurfaceConceptHelper.CreateLengthParameterCopy(originalPoint.X, transInfo, EnumCoordinate.X, mapping);
            }
            if (originalPoint._y != null)
            {
                this.Y = SurfaceConceptHelper.CreateLengthParameterCopy(originalPoint.Y, transInfo, EnumCoordinate.Y, mapping);
            }
            if (originalPoint._z != null)
            {
                this.Z = SurfaceConceptHelper.CreateLengthParameterCopy(originalPoint.Z, transInfo, EnumCoordinate.Z, mapping);
            }

            // The definition copy is owned by this point, and assigning it goes through the
            // Definition setter, which removes the current definition from the data flow.
            var newDefinition = originalPoint.Definition.CreateCopy(this, transInfo, mapping);
            this.Definition = newDefinition;
            // The position is transformed directly, so the geometry is in place without a
            // BuildGeometry call.
            this.Point.Point3D = transInfo.TransformPoint(originalPoint.Point.Point3D);
            CopyDerivedPropertiesFrom(originalPoint, transInfo, mapping);
        }

        /// <summary>
        /// Hook for subclasses to copy their extra state; here it does nothing.
        /// </summary>
        protected virtual void CopyDerivedPropertiesFrom(PointConcept originalPoint, TransformationInfo transInfo, ICopyMappings copyMap)
        {

        }


        /// <summary>
        /// Re-registers this point's dependencies and its links to a parent curve, facet surface or
        /// plane object.
        /// </summary>
        public override void UpdateDataFlowRelations()
        {
            // The coordinate parameters are registered only when all three exist; if any one is
            // missing, none are added here.
            if (_x?.Value != null && _y?.Value != null && _z?.Value != null)
            {
                AddReference(_x.Value);
                AddReference(_y.Value);
                AddReference(_z.Value);
            }

            // Each matching parent type calls AddReference with this point, so a point under a
            // curve, facet surface or plane object is linked to that parent.
            if (GetParent() as CurveConcept != null)
            {
                ((CurveConcept)GetParent()).AddReference(this);
            }
            if (GetParent() as SurfaceGeometryConcepts.FacetSurfaceConcept != null)
            {
                // Just to ensure that this facet point is connected to the Facet's curves and surfaces.
                ((SurfaceGeometryConcepts.FacetSurfaceConcept)GetParent()).AddReference(this);
            }
            if (GetParent() as SurfaceGeometryConcepts.PlaneObjectConcept != null)
            {
                ((SurfaceGeometryConcepts.PlaneObjectConcept)GetParent()).AddReference(this);
            }

            // The definition registers its own relations last, whatever the definition kind.
            Definition.UpdateDataFlowRelations();

        }

        /// <summary>
        /// updateTargets is always false; keepShape decides whether the point survives the deletion
        /// of a geometry concept it references.
        /// </summary>
        public override void OnDeletingReferencedGeometryConcept(IGeometryConcept geometryConceptToDelete, List<SurfaceConceptBase> combinedTargetsOfSurfaceToDelete, bool keepShape, out bool deleteThis, out bool updateTargets)
        {
            updateTargets = false;
            if (keepShape)
            {
                deleteThis = false;
                // Convert from a more complex definition to a simple CoordinatePointDefinition
                CoordinatePointDefinition newDefinition = new CoordinatePointDefinition();
                // Replacing the definition through the setter removes the old definition from the
                // data flow, so the point stops depending on the concept being deleted.
                Definition = newDefinition;
            }
            else
            {
                deleteThis = true;
            }
        }

        /// <summary>
        /// After loading, the definition resolves its references; reading DefinitionProperty here
        /// creates the default definition if none was loaded.
        /// </summary>
        protected override void OnDeserialized()
        {
            DefinitionProperty.Value.UpdateReferences();
        }

        /// <summary>
        /// For a coordinate definition, returns the combined sources of X, Y and Z, or an empty
        /// array when none of them has any; for example, if only X has sources, the result is X's
        /// sources alone.
        /// </summary>
        public override IEnumerable<ISortableObject> GetSources()
        {
            var definitionProperty = this.definitionProperty?.Value;
            if (definitionProperty is CoordinatePointDefinition)
            {
                IEnumerable<ISortableObject> xSources = null, ySources = null, zSources = null;
                // The non-short-circuit & is needed so all three checks run; missing coordinate
                // parameters count as having no sources.
                if (!(_x?.Value != null && _x.Value.TryGetSources(out xSources)) & !(_y?.Value != null && _y.Value.TryGetSources(out ySources)) & !(_z?.Value != null && _z.Value.TryGetSources(out zSources)))
                    return new ISortableObject[0];

                var sources = new List<ISortableObject>();
                if (xSources != null)
                    sources.AddRange(xSources);
                if (ySources != null)
                    sources.AddRange(ySources);
                if (zSources != null)
                    sources.AddRange(zSources);
                return sources;
            }
            // With no definition created yet, the point reports no sources; any other definition
            // answers for itself.
            if (definitionProperty == null)
                return new ISortableObject[0];
            return definitionProperty.GetSources();
        }

        /// <summary>
        /// Same lookup as GetSources, but reports "no sources" as false with a null result instead
        /// of an empty array.
        /// </summary>
        public bool TryGetSources(out IEnumerable<ISortableObject> sources)
        {
            var definitionProperty = this.definitionProperty?.Value;
            if (definitionProperty is CoordinatePointDefinition)
            {
                IEnumerable<ISortableObject> xSources = null, ySources = null, zSources = null;

                bool hasXSources = _x?.Value != null && _x.Value.TryGetSources(out xSources);
                bool hasYSources = _y?.Value != null && _y.Value.TryGetSources(out ySources);
                bool hasZSources = _z?.Value != null && _z.Value.TryGetSources(out zSources);
                if (!hasXSources && !hasYSources && !hasZSources)
                {
                    sources = null;
                    return false;
                }

                var sourceList = new List<ISortableObject>();
                if (xSources != null)
                    sourceList.AddRange(xSources);
                if (ySources != null)
                    sourceList.AddRange(ySources);
                if (zSources != null)
                    sourceList.AddRange(zSources);
                sources = sourceList;
                return true;
            }
            // For a non-coordinate definition, this returns true whenever the definition returns a
            // non-null sequence, even an empty one, and false when no definition exists.
            sources = definitionProperty?.GetSources();
            return sources != null;
        }


        // GeometryScriptCommandsBase.GetCurrentGeometryPart() returns the GeometryPartConcept that is most
        // likely in process of being created or last created.
        // Changes in Sesam's way of setting parents of concepts causing the commandPart to end up null in certain
        // situations in this class. GetCurrentGeometryPart() solves this.
        //
        // Probably a design flaw. Would probably be better to keep adding GeometryPartConcept as a 
        // parameter in methods. Followed that solution in FaceConcept.copyRotate(...) for instance.
        private GeometryPartConceptModel GetCurrentGeometryPart()
        {
            return GeometryScriptCommandsBase.GetGlobalGeometryPart();
        }

        /// <summary>
        /// Returns a new point holding this point's position rotated by angle about axis v1 through
        /// p1, or null when there is no current geometry part.
        /// </summary>
        [ScriptingVisible]
        public PointConcept copyRotate(PointConcept p1, Vector3D v1, double angle)
        {
            GeometryPartConceptModel cpart = GetCurrentGeometryPart();
            if (cpart == null)
            {
                return null;
            }
            // get the point coordinates
            var mat = Matrix3DS.Rotation(v1, angle, p1.Point.Point3D);
            var pnt = mat.Transform(Point.Point3D);
            // The copy is created in the current geometry part under this point's Name.
            PointConcept pt = cpart.CreatePointConcept(Name);

            // don't set parents, DataFlow off
            using (new InitializationScope())
            {
                pt.X = new LengthParameter(pnt.X);
                pt.Y = new LengthParameter(pnt.Y);
                pt.Z = new LengthParameter(pnt.Z);
            }

            // The geometry is built explicitly because the coordinates were set inside the
            // initialization scope.
            pt.BuildGeometry();
            return pt;
        }
    }
}
