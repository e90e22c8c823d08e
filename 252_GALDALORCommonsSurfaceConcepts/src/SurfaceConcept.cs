/*
 * A surface whose shape comes from a replaceable SurfaceDefinition (through curves, reflection or
 * a combination of surfaces). Building geometry sets properties and then lets the definition
 * evaluate into the Surface object. Data-flow relations, sources, copying, healing and deletion
 * handling are all passed to that definition. SetFromSurface goes the other way: it turns an
 * existing Surface into a through-curves definition backed by new curve concepts.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceConcepts
{
	/// <summary>
	/// These attributes let the XML serializer read and write the derived definition types stored
	/// in Definition.
	/// </summary>
	[XmlInclude(typeof(SurfaceDefinition))]
	[XmlInclude(typeof(ReflectSurfaceDefinition))]
	[XmlInclude(typeof(ThroughCurvesSurfaceDefinition))]
    [XmlInclude(typeof(CombineSurfacesSurfaceDefinition))]
    public class SurfaceConcept : SurfaceConceptBase
    {
        #region <<< Fields >>>

        private RelationalProperty<SurfaceDefinition> definitionProperty;
        private Surface _surface;

        #endregion

        #region <<< Properties >>>

        [XmlIgnore]
        public RelationalProperty<SurfaceDefinition> DefinitionProperty
        {
            get
            {
                // The first read without a definition installs a property whose factory makes a
                // ThroughCurvesSurfaceDefinition, so through-curves is the default kind.
                if (definitionProperty == null)
                {
                    CreateDefinition<ThroughCurvesSurfaceDefinition>();
                }
                return definitionProperty;
            }
        }

        public SurfaceDefinition Definition
        {
            get => DefinitionProperty.Value;
            set => DefinitionProperty.Value = value;
        }

        public override Surface Surface
        {
            // Created on first read and named after ScriptableName, unless SetSurface has already
            // supplied one.
            get => _surface ??= new Surface() { Name = ScriptableName };
        }

        #endregion

        #region <<< Methods >>>

	    public void SetSurface(Surface surface)
	    {
		    _surface = surface;
	    }

	    protected void CreateDefinition<T>() where T : SurfaceDefinition, new()
        {
            // Replaces any existing property. "Definition" is the name of the public property it
            // backs.
            definitionProperty = new RelationalProperty<SurfaceDefinition>(this, "Definition",
                () => new T());
        }

        protected override void UpdateDataFlowRelationsTypeSpecific()
        {
            Definition.UpdateDataFlowRelations();
        }

        protected override void BuildGeometryTypeSpecific()
        {
            // SetProperties runs before evaluation, so the definition sees current settings when
            // it writes into Surface.
            SetProperties();
            Definition.Evaluate(Surface);
        }

        protected override void PerformActionTypeSpecific(IDataFlowSource[] sourceArray)
        {
            BuildGeometryTypeSpecific();
            return;
        }
        public override IEnumerable<ISortableObject> GetSources()
        {
            return Definition.GetSources();
        }

        internal override void OnDeletingReferencedSurface(SurfaceConceptBase surfaceToDelete, List<SurfaceConceptBase> combinedTargetsOfSurfaceToDelete, bool keepShape, out bool deleteThis, out bool updateTargets)
        {
            // The keepShape argument is not forwarded; the definition is always called with false.
            Definition.OnDeletingReferencedSurface(surfaceToDelete, combinedTargetsOfSurfaceToDelete, false, out deleteThis, out updateTargets);
        }

        protected override void OnDeserializedTypeSpecific()
        {
            // Definition references are restored before data-flow relations are rebuilt from them.
            DefinitionProperty.Value.UpdateReferences();
            UpdateDataFlowRelations();
        }

        #endregion
        public SurfaceConcept()
        {
        }

        public SurfaceConcept(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        public override bool IsTransformed()
        {
            // Only a reflection definition counts as transformed.
            return Definition is ReflectSurfaceDefinition;
        }

        public override bool IsCombined(out CombineSurfacesSurfaceDefinition surfaceDefinition)
        {
            CombineSurfacesSurfaceDefinition combinedSurfaceDefinition = Definition as CombineSurfacesSurfaceDefinition;
            if (combinedSurfaceDefinition != null)
            {
                surfaceDefinition = combinedSurfaceDefinition;
                return true;
            }
            surfaceDefinition = null;
            return false;
        }

        public void SetFromSurface(Surface surface)
        {
	        // Any previous definition is replaced by a new, empty through-curves definition, which
	        // is then filled with one curve concept per curve reference.
	        var surfaceDefinition = new ThroughCurvesSurfaceDefinition();
	        Definition = surfaceDefinition;
	        foreach (var curveReference in surface.CurveReferences)
	        {
		        foreach (VertexReference vertex in curveReference.VertexReferences)
		        {
			        if (vertex.Point.Curve != curveReference.Curve)//The curve point is not directly in the curve, therefore we need to split the curve to get the point in to.
			        {
				        // Inserting the vertex point at its T on segment IndexSegment makes the
				        // curve pass through the vertex before segments are rebuilt.
				        curveReference.Curve.InsertCurvePointExactlyOnCurve(vertex.Point, vertex.T, vertex.IndexSegment, false);
			        }
		        }

		        curveReference.Curve.CreateCurveSegments();
		        // The new curve concept takes the curve reference's name and is created on the
		        // parent part.
		        CurveConcept curveConcept = ParentPart.CreateCurveConcept(curveReference.CurveName);
				curveConcept.SetFromCurve(curveReference.Curve);
				surfaceDefinition.Curves.Add(curveConcept);
	        }
        }

	    protected override SurfaceConceptBase CreateConceptCopy(GeometryPartConceptModel part, string suggestedNewScriptableName = null, ICopyMappings mapping = null, TransformationInfo transInfo = null)
	    {
		    if (string.IsNullOrWhiteSpace(suggestedNewScriptableName))
		    {
			    suggestedNewScriptableName = this.ScriptableName;
		    }
		    SurfaceConcept newSurfaceConcept = part.CreateSurfaceConcept(suggestedNewScriptableName);
		    if (newSurfaceConcept == null)
		    {
			    return null;
		    }
		    using (var scope = new InitializationScope())
		    {
			    // The new concept's definition is built by this definition's CreateCopy inside an
			    // InitializationScope, with the transform and mappings applied.
			    Definition?.CreateCopy(newSurfaceConcept, transInfo, mapping);
			}
		    return newSurfaceConcept;
	    }

		[XmlIgnore]
		public override bool IncludeInGraphics
		{
			get
			{
				// Owners are hidden, as are combined surfaces that are unmodified or have infinite
				// planes.
				return !IsOwner && !Surface.IsCombinedAndIsUnModifiedOrHasInfinitePlanes();
			}
		}

		public override void Heal()
		{
			Definition.Heal();
		}
    }
}
