/*
 * Holds the input of a plane longitudinal bulkhead: a Y position, plus the split flag and the two
 * function types that come from the base class. SetInput fills these from grid input. Equals tests
 * a coordinate in meters against the Y position within a snap tolerance. CopyFrom takes its values
 * from another bulkhead of the same type and passes the Y expression through the given
 * transformation.
 */
using System;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Commons.StructuralModel;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Parameters
{
	public class PlaneLongitudinalBulkhead : PlanePanelParameters
	{
		#region Properties
		
		private RelationalProperty<LengthParameter> yPos;

		public LengthParameter YPos
		{
			// The relational property is created on the first read and reused after that, so YPos
			// always yields the same LengthParameter.
			get { return (yPos ?? (yPos = new RelationalProperty<LengthParameter>(this, nameof(YPos), CreateParameter<LengthParameter>))).Value; }
		}

		public string YPosExpression
		{
			get
			{
				return YPos.Expression;
			}

			set
			{
				YPos.Expression = value;
			}
		}
		#endregion
		
		public PlaneLongitudinalBulkhead()
		{
		}
	
		public PlaneLongitudinalBulkhead(CompositeConcept parent, string name) : base(parent, name)
		{
		}
		
		public override void SetInput(DatagridLengthParameter pos, BoolParameter split, EnumSurfaceFunctionType functionType1, EnumSurfaceFunctionTypeLevel2 functionType2 = EnumSurfaceFunctionTypeLevel2.UNDEFINED,
			BoolParameter waterTight = null)
		{
			YPos.Expression = pos.Expression;
			SplitAtInnerStructure.Value = split.Value;
			FunctionType = functionType1;
			FunctionType2 = functionType2;
		}
		
		public override bool Equals(double value)
		{
			// Example: with YPos at 12.5 m, a value of 12.5004 matches only if 0.0004 is below
			// Tolerance.Snap1D.
			return Math.Abs(YPos.ValueInMeter - value) < Tolerance.Snap1D;
		}
		
		public override void CopyFrom(CrossSectionParameterBase source, TransformationInfo transInfo = null, GALDALOR.Commons.Plugin.Interfaces.ICopyMappings mapping = null)
		{
			// The InitializationScope is built from the undo/redo, data-flow, journal and geometry
			// services. The using block disposes it on every exit, including the early return
			// below.
			using (new InitializationScope(this.GetUndoRedoService(), this.GetDataFlowService(), GetJournalService(),
				GeometryAsyncService.Service))
			{
				var sourceBhd = source as PlaneLongitudinalBulkhead;

				// A source of another type leaves this bulkhead unchanged.
				if (sourceBhd == null)
				{
					return;
				}

				// transInfo is used without a null check, so callers must pass one. The Y
				// expression is transformed along Y, while the split expression below is copied as
				// it is.
				YPos.Expression = transInfo.TransformLengthParameterExpression((LengthParameter)sourceBhd.YPos, EnumCoordinate.Y);

				SplitAtInnerStructure.Expression = sourceBhd.SplitAtInnerStructure.Expression;
			}		
		}
	}
}
