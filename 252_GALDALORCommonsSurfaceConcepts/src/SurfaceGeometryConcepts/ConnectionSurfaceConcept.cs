/*
 * Builds a ConnectionSurface from two base curves, each given either as a link to another curve
 * concept or as an inline child curve owned by this concept. The property setters register each
 * curve as a data-flow reference. A full build first builds any inline curves, then checks both
 * resolved curves, pushes settings onto the surface, generates curves and prepares the mesh. A
 * data-flow action repeats the check and regenerates. After loading from XML, linked references
 * are resolved and registered again, and a copy recreates whichever form each curve used.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using OBBEBEX.One.Geometry;

namespace SurfaceGeometryConcepts
{
    public class ConnectionSurfaceConcept : SurfaceConceptBase
    {
        private ConnectionSurface _surface;
        [XmlIgnore]
        public ConnectionSurface ConnectionSurface => Surface as ConnectionSurface;

        /// <summary>
        /// The surface is created on first access and named from ScriptableName at that moment;
        /// ConnectionSurface casts this same instance, so every later read returns it.
        /// </summary>
        public override Surface Surface => _surface ?? (_surface = new ConnectionSurface {Name = ScriptableName});

        /// <summary>
        /// Defaults to true; pushed onto the surface in SetProperties and carried into copies.
        /// </summary>
        public bool UseOneGeneratedCurvePerPointOnBaseCurve { get; set; } = true;

        private Reference<CurveConcept> _baseCurve1;

        public Reference<CurveConcept> BaseCurve1
        {
            get { return _baseCurve1; }
            set
            {
                // SetReference stores the new link and AddReference registers its target as a
                // data-flow dependency; reading value.Value requires the assigned Reference itself
                // to be non-null.
                SetReference(ref _baseCurve1, value);
                AddReference(value.Value);
            }
        }

        private Reference<CurveConcept> _baseCurve2;

        public Reference<CurveConcept> BaseCurve2
        {
            get { return _baseCurve2; }
            set
            {
                SetReference(ref _baseCurve2, value);
                AddReference(value.Value);
            }
        }

        private RelationalProperty<CurveConcept> _baseCurveInline1;

        public CurveConcept BaseCurveInline1
        {
            get { return _baseCurveInline1?.Value; }
            set
            {
                // The inline holder is created on the first assignment, so callers need not call
                // CreateInlineBaseCurve1 first.
                if (_baseCurveInline1 == null)
                    CreateInlineBaseCurve1();
                if (_baseCurveInline1 != null)
                {
                    _baseCurveInline1.Value = value;
                    AddReference(_baseCurveInline1.Value);
                }
                // This converts a null CurveConcept into an empty Reference and writes the field
                // directly, bypassing SetReference. With the link empty, GetBaseCurve1 falls back
                // to the inline curve and GetSources no longer lists a linked curve.
                _baseCurve1 = (CurveConcept)null;
            }
        }

        private RelationalProperty<CurveConcept> _baseCurveInline2;

        public CurveConcept BaseCurveInline2
        {
            get { return _baseCurveInline2?.Value; }
            set
            {
                if (_baseCurveInline2 == null)
                    CreateInlineBaseCurve2();
                if (_baseCurveInline2 != null)
                {
                    _baseCurveInline2.Value = value;                    
                    AddReference(_baseCurveInline2.Value);
                }
                _baseCurve2 = (CurveConcept)null;
            }
        }

        public void CreateInlineBaseCurve1()
        {
            if (_baseCurveInline1 != null)
                return;
            // The RelationalProperty gets a factory that makes a child curve named ScriptableName
            // + "BaseCurve1" in the "Geometry" group. Its value is then registered as a reference.
            _baseCurveInline1 =
                new RelationalProperty<CurveConcept>(this, "BaseCurveInline1", () => CreateChild<CurveConcept>(ScriptableName + "BaseCurve1", "Geometry"));
            AddReference(_baseCurveInline1.Value);
        }

        public void CreateInlineBaseCurve2()
        {
            if (_baseCurveInline2 != null)
                return;
            _baseCurveInline2 =
                new RelationalProperty<CurveConcept>(this, "BaseCurveInline2", () => CreateChild<CurveConcept>(ScriptableName + "BaseCurve2", "Geometry"));
            AddReference(_baseCurveInline2.Value);
        }

        /// <summary>
        /// Logs to the console and returns false when either curve is missing or has fewer than two
        /// points, for example a one-point curve. Only on success are both curves assigned to the
        /// surface, so callers must stop on false.
        /// </summary>
        private bool ValidateBaseCurves()
        {
            Curve baseCurve1 = GetBaseCurve1();
            Curve baseCurve2 = GetBaseCurve2();
            if (baseCurve1 == null || baseCurve2 == null)
            {
                System.Console.WriteLine("ConnectionSurface '" + ScriptableName + "' not created - Invalid reference to BaseCurves.");
                return false;
            }
            if (baseCurve1.CurvePoints.Count < 2 || baseCurve2.CurvePoints.Count < 2)
            {
                System.Console.WriteLine("ConnectionSurface '" + ScriptableName + "' not created - Base curve with less than two curve points.");
                return false;
            }
            ConnectionSurface.BaseCurve1 = baseCurve1;
            ConnectionSurface.BaseCurve2 = baseCurve2;
            return true;
        }
        
        private Curve GetBaseCurve1()
        {
            // A linked curve wins over an inline one when both are set.
            return BaseCurve1.Value?.Curve ?? BaseCurveInline1?.Curve;
        }

        private Curve GetBaseCurve2()
        {
            // Same rule as for the first curve: the linked curve wins over the inline one.
            return BaseCurve2.Value?.Curve ?? BaseCurveInline2?.Curve;
        }

        public ConnectionSurfaceConcept(){}
        
        public ConnectionSurfaceConcept(CompositeConcept parent, string name) : 
            base(parent, name){}

        /// <summary>
        /// Runs after the base properties are set; BuildGeometryTypeSpecific calls it before
        /// GenerateCurves so the flag is in place during generation.
        /// </summary>
        public override void SetProperties()
        {
            base.SetProperties();
            ConnectionSurface.UseOneGeneratedCurvePerPointOnBaseCurve = UseOneGeneratedCurvePerPointOnBaseCurve;
        }

        protected override void UpdateDataFlowRelationsTypeSpecific()
        {
            //Ensure that after load deserialize the Reference<> objects with Id's
            //are added as a reference
            AddReference(_baseCurve1.Value);
            AddReference(_baseCurve2.Value);

            // Inline curves are registered through their getters, which yield null when no inline
            // holder exists.
            AddReference(BaseCurveInline1);
            AddReference(BaseCurveInline2);
        }
        protected override void BuildGeometryTypeSpecific()
        {
            // Inline curves are built first so their Curve objects exist when ValidateBaseCurves
            // reads them.
            BaseCurveInline1?.BuildGeometry();
            BaseCurveInline2?.BuildGeometry();

            if (!ValidateBaseCurves())
                return;

            SetProperties();
            ConnectionSurface.GenerateCurves();

            // Outside is applied only when its squared length exceeds the squared snap tolerance,
            // so a near-zero vector leaves the surface's own Outside unchanged.
            if (Outside.LengthSquared > Tolerance.SnapSquared)
                ConnectionSurface.Outside = Outside;
            ConnectionSurface.PrepareSurfaceMesh();
        }

        /// <summary>
        /// Unlike a full build, this neither rebuilds inline curves nor calls SetProperties, and it
        /// uses ReGenerateCurves.
        /// </summary>
        protected override void PerformActionTypeSpecific(IDataFlowSource[] sourceArray)
        {
            if (!ValidateBaseCurves())
                return;
            ConnectionSurface.ReGenerateCurves();
            ConnectionSurface.PrepareSurfaceMesh();
        }

        public override IEnumerable<ISortableObject> GetSources()
        {
            // Only linked curves count as sources; inline curves are children of this concept and
            // are not listed.
            var sources = new List<ISortableObject>();

            if(BaseCurve1.HasValue)
                sources.Add(BaseCurve1.Value);

            if(BaseCurve2.HasValue)
                sources.Add(BaseCurve2.Value);

            return sources;
        }

        protected override void OnDeserializedTypeSpecific()
        {
            // Turns the id-based references read from XML into concept instances.
            ResolveReference(ref _baseCurve1);
            ResolveReference(ref _baseCurve2);
        }

        protected override SurfaceConceptBase CreateConceptCopy(GeometryPartConceptModel part, string suggestedNewScriptableName = null,
            ICopyMappings mapping = null, TransformationInfo transInfo = null)
        {
            // A blank or whitespace name falls back to the current ScriptableName.
            if(string.IsNullOrWhiteSpace(suggestedNewScriptableName))
                suggestedNewScriptableName = ScriptableName;
            var surface = part.CreateConnectionSurfaceConcept(suggestedNewScriptableName);
            if (surface == null)
                return null;

            surface.UseOneGeneratedCurvePerPointOnBaseCurve = UseOneGeneratedCurvePerPointOnBaseCurve;

            // A linked curve is replaced by its mapped copy when the mapping has one; otherwise
            // the copy shares the same curve. An inline curve is recreated on the new concept and
            // copied with transInfo applied. Checking the link first matches the precedence in
            // GetBaseCurve1.
            if (BaseCurve1.HasValue)
                surface.BaseCurve1 = mapping?.GetCopy(BaseCurve1.Value) ?? BaseCurve1.Value;
            else if (BaseCurveInline1 != null)
            {
                surface.CreateInlineBaseCurve1();
                surface.BaseCurveInline1.CopyFrom(BaseCurveInline1, transInfo, mapping);
            }
            
            if (BaseCurve2.HasValue)
                surface.BaseCurve2 = mapping?.GetCopy(BaseCurve2.Value) ?? BaseCurve2.Value;
            else if (BaseCurveInline2 != null)
            {
                surface.CreateInlineBaseCurve2();
                surface.BaseCurveInline2.CopyFrom(BaseCurveInline2, transInfo, mapping);
            }

            return surface;
        }
    }
}
