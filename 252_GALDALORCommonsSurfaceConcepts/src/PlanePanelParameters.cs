/*
 * Abstract parameter set for plane panels that adds two surface function type values. Subclasses
 * decide how inputs are applied and how a set compares to a number.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.SurfaceConcepts
{
	public abstract class PlanePanelParameters : CrossSectionParameterBase
	{
		public Commons.SurfaceGeometry.EnumSurfaceFunctionType FunctionType { get; set; }
		public Commons.SurfaceGeometry.EnumSurfaceFunctionTypeLevel2 FunctionType2 { get; set; }

		protected PlanePanelParameters() { }
		protected PlanePanelParameters(CompositeConcept parent, string name)
			: base(parent, name)
		{
		}

		/// <summary>
		/// Because functionType2 defaults to UNDEFINED and waterTight to null, callers may pass
		/// only the position, the split flag and the first function type.
		/// </summary>
		public abstract void SetInput(DatagridLengthParameter pos, BoolParameter split,
									  Commons.SurfaceGeometry.EnumSurfaceFunctionType functionType1,
									  Commons.SurfaceGeometry.EnumSurfaceFunctionTypeLevel2 functionType2 = Commons.SurfaceGeometry.EnumSurfaceFunctionTypeLevel2.UNDEFINED,
									  BoolParameter waterTight = null);

		public abstract bool Equals(double value);
	}
}
