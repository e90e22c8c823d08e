/*
 * Abstract base for a named set of cross section parameters that lives inside a composite concept.
 * It holds a boolean SplitAtInnerStructure parameter whose expression can be read and written as
 * text. It finds its owning geometry part by walking up its ancestors. Relation updates, data
 * flow, copying and regeneration are left as empty virtual hooks for subclasses.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Commons.SurfaceConcepts
{
	/// <summary>
	/// CrossSectionParameter covers serveral variables that affect cross sections
	/// </summary>
	public abstract class CrossSectionParameterBase : CompositeConcept
	{
		public string Name { get; set; }

		public GeometryPartConceptModel ParentPart
		{
			// Resolved from the ancestor chain on every read rather than stored in a field.
			get { return this.GetAncestor<GeometryPartConceptModel>(); }
		}

		private ModelCore.RelationalProperty<BoolParameter> splitAtInnerStructure;

		protected CrossSectionParameterBase() { }

		protected CrossSectionParameterBase(CompositeConcept parent, string name)
			: base(parent, name)
		{
		}

		public BoolParameter SplitAtInnerStructure
		{
			// The relational property is built on first read, with CreateParameter as its factory,
			// so the field stays null until something touches this property.
			get { return (splitAtInnerStructure ?? (splitAtInnerStructure = new ModelCore.RelationalProperty<BoolParameter>(this, "SplitAtInnerStructure", CreateParameter<BoolParameter>))).Value; }
		}

		/// <summary>
		/// Reads and writes the Expression of the same BoolParameter instance that
		/// SplitAtInnerStructure returns.
		/// </summary>
		public string SplitAtInnerStructureExpression
		{
			get { return SplitAtInnerStructure.Expression; }
			set { SplitAtInnerStructure.Expression = value; }
		}

		public virtual void UpdateRelations()
		{
		}

		public override void PerformAction(Commons.DataFlow.IDataFlowSource[] sourceArray)
		{
		}

		public override void UpdateDataFlowRelations()
		{
		}

		public virtual void CopyFrom(CrossSectionParameterBase source, Commons.SurfaceGeometry.TransformationInfo transInfo = null, ICopyMappings mapping = null)
		{
		}

		public virtual void RegenerateFromParameters(GeneralPanel3DBase panel3D)
		{
		}
	}
}
