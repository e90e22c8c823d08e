/*
 * Wraps a lazily created SurfaceObject and hands most work to a replaceable definition
 * (owner-limits, reflect or plain), chosen through the Definition property. Before each build or
 * script action, SetProperties pushes the expected bounding box and intersect rule onto the
 * surface object, then onto the definition, then onto the base class. Definition.Evaluate then
 * produces the geometry. Queries about limits, owner, sources and copying are answered by
 * inspecting or delegating to the current definition.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Services;
using QSurface = GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts
{
	/// <summary>
	/// Lists the definition subtypes so XmlSerializer can read and write Definition
	/// polymorphically.
	/// </summary>
	[XmlInclude(typeof(SurfaceObjectDefinition))]
	[XmlInclude(typeof(OwnerLimitsSurfaceObjectDefinition))]
	[XmlInclude(typeof(ReflectSurfaceObjectDefinition))]
	public class SurfaceObjectConcept : SurfaceConceptBase
	{
		private RelationalProperty<SurfaceObjectDefinition> _definitionProperty;
		private SurfaceObject _surface;

		#region serialized properties

		/// <summary>
		/// Created on first access and bound to this concept under the Definition name, with a
		/// factory that yields an OwnerLimitsSurfaceObjectDefinition.
		/// </summary>
		[XmlIgnore]
		public RelationalProperty<SurfaceObjectDefinition> DefinitionProperty =>
			_definitionProperty ??= new RelationalProperty<SurfaceObjectDefinition>(this, nameof(Definition),
				() => new OwnerLimitsSurfaceObjectDefinition());

		public SurfaceObjectDefinition Definition
		{
			get => DefinitionProperty.Value;
			// The old definition must leave the data flow before assignment, because once the new
			// value is set DefinitionProperty.Value no longer returns it.
			set
			{
				#region Workaround as long as instance definitions are not supported in surface creation by scripting.
				// Remove the old definition from dataflow.
				WorkspaceObject.DeleteFromDataFlow(DefinitionProperty.Value);
				#endregion Workaround

				DefinitionProperty.Value = value;
			}
		}

		#endregion serialized properties

		#region properties with Owner
		[XmlIgnore]
		public SurfaceObject SurfaceObject => Surface as SurfaceObject;
		
		public override QSurface.Surface Surface
		{
			// The name comes from ScriptableName only when the object is first created here.
			get => _surface ??= new SurfaceObject { Name = ScriptableName };
		}

		#endregion properties with Owner

		#region properties without Owner

		public BoundingBox ExpectedBoundingBox { get; set; }

		public IntersectLimitOwnerRules IntersectLimitOwnerRule { get; set; }

		#endregion properties without Owner

		#region constructors

		public SurfaceObjectConcept()
		{
		}

		public SurfaceObjectConcept(CompositeConcept parent, string name) : base(parent, name)
		{
		}

		#endregion constructors

		#region methods overriding the base class

		protected override void UpdateDataFlowRelationsTypeSpecific()
		{
			Definition.UpdateDataFlowRelations();
		}

		public override void SetProperties()
		{
			// The order is: this concept's own values, then the definition, then the base class.
			SurfaceObject.ExpectedBoundingBox = ExpectedBoundingBox;
			SurfaceObject.IntersectLimitOwnerRule = IntersectLimitOwnerRule;
			Definition.SetProperties();
			base.SetProperties();
		}

		protected override void BuildGeometryTypeSpecific()
		{
			SetProperties();
			Definition.Evaluate();
		}

		/// <summary>
		/// Same steps as a geometry build, followed by clearing the script-supplied bounding box.
		/// </summary>
		protected override void PerformActionTypeSpecific(IDataFlowSource[] sourceArray)
		{
			SetProperties();
			Definition.Evaluate();
			// Clear expected bounding box from script.
			ExpectedBoundingBox = null;
			SurfaceObject.ExpectedBoundingBox = null;
		}

		protected override void OnDeserializedTypeSpecific()
		{
			// References are resolved first so the data flow relations rebuilt next see the loaded
			// objects.
			DefinitionProperty.Value.UpdateReferences();
			UpdateDataFlowRelations();
		}

		public override IEnumerable<ISortableObject> GetSources()
		{
			return ((SurfaceObjectDefinition)Definition).GetSources();
		}

		internal override void OnDeletingReferencedSurface(SurfaceConceptBase surfaceToDelete, List<SurfaceConceptBase> combinedTargetsOfSurfaceToDelete,
			bool keepShape, out bool deleteThis, out bool updateTargets)
		{
			Definition.OnDeletingReferencedSurface(surfaceToDelete, combinedTargetsOfSurfaceToDelete, keepShape, out deleteThis, out updateTargets);
		}
		public override bool IsTransformed()
		{
			// True only for reflect definitions.
			return Definition is ReflectSurfaceObjectDefinition;
		}

		/// <summary>
		/// Check if another surface is directly limiting this surface by having a surface limits matching the other surfaces.
		/// This function does not consider indirect limitations.
		/// </summary>
		/// <param name="otherSurface">The other surface.</param>
		public override bool IsDirectlyLimitedBy(SurfaceConceptBase otherSurface)
		{
			if (Definition is OwnerLimitsSurfaceObjectDefinition ownerLimitsDefinition)
			{
				return ownerLimitsDefinition.SurfaceLimits.Any(s => s.Surface.Value == otherSurface);
			}
			else
			{
				return base.IsDirectlyLimitedBy(otherSurface);
			}
		}

		/// <summary>
		/// Check if another surface is indirectly limiting this surface by having a surface limits matching the other surfaces, or indirectly by having
		/// a direct match in some other owner-limits or sweep-rotate.
		/// </summary>
		/// <param name="otherSurface">The other surface.</param>
		public bool IsIndirectlyLimitedBy(SurfaceObjectConcept otherSurface)
		{
			// Recurses through each limiting SurfaceObjectConcept: if A is limited by B and B by
			// C, then A.IsIndirectlyLimitedBy(C) returns true.
			if (IsDirectlyLimitedBy(otherSurface))
				return true;

			if (Definition is OwnerLimitsSurfaceObjectDefinition ownerLimitsDefinition)
			{
				foreach (SurfaceLimitConcept surfaceLimit in ownerLimitsDefinition.SurfaceLimits)
				{
					if (surfaceLimit.Surface.HasValue && surfaceLimit.Surface.Value is SurfaceObjectConcept rd)
					{
						if (rd.IsIndirectlyLimitedBy(otherSurface))
							return true;
					}
				}
			}

			return false;
		}

		public SurfaceConceptBase GetOwner()
		{
			if (Definition is OwnerLimitsSurfaceObjectDefinition ownerLimitsDefinition)
			{
				// Definitions other than owner-limits have no owner and give null.
				return ownerLimitsDefinition.Owner.Value;
			}

			return null;
		}

		protected override SurfaceConceptBase CreateConceptCopy(
			GeometryPartConceptModel part,
			string suggestedNewScriptableName = null,
			ICopyMappings mapping = null,
			TransformationInfo transInfo = null)
		{
			// With no usable suggestion, the copy reuses this concept's scriptable name.
			if (string.IsNullOrWhiteSpace(suggestedNewScriptableName))
			{
				suggestedNewScriptableName = ScriptableName;
			}

			var newObj = part.CreateSurfaceObjectConcept(suggestedNewScriptableName);
			// If the part returns no concept, nothing is copied and the caller gets null.
			if (newObj == null)
				return null;
			// The definition copy runs inside an InitializationScope.
			using (new InitializationScope())
			{
				// Copy eventual surface limits
				Definition?.CreateCopy(newObj, transInfo, mapping);
			}

			return newObj;
		}

		public void CreateOuterContourConcepts()
		{
			if (Definition is OwnerLimitsSurfaceObjectDefinition ownerLimitsDefinition)
			{
				// Contour limits are created only when the fallback list has entries.
				if (ownerLimitsDefinition.newContourLimitsFromFallbackMethod.Count > 0)
					ownerLimitsDefinition.CreateNewContourLimits();
			}
		}
		#endregion methods overriding the base class
	}
}
