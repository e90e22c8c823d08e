/*
 * Holds the input of a stringer: a Z position and a watertight flag, plus the split flag and the
 * two function types from the base class. SetInput fills these from grid input. Equals tests a
 * coordinate in meters against the Z position within a snap tolerance. CopyFrom takes every value
 * from another Stringer and passes the Z expression through the transformation.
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
	public class Stringer : PlanePanelParameters
	{
		#region Properties
		
		private RelationalProperty<LengthParameter> zPosition;

		public LengthParameter ZPosition
		{
			// Created on the first read and reused after that, so ZPosition always yields the same
			// LengthParameter.
			get { return (zPosition ?? (zPosition = new RelationalProperty<LengthParameter>(this, nameof(ZPosition), CreateParameter<LengthParameter>))).Value; }			
		}

		private RelationalProperty<BoolParameter> _waterTight;

		public BoolParameter WaterTight
		{
			// Created lazily in the same way as ZPosition.
			get { return (_waterTight ?? (_waterTight = new RelationalProperty<BoolParameter>(this, nameof(WaterTight), CreateParameter<BoolParameter>))).Value; }			
		}
		
		/// <summary>
		/// Reads and writes the expression of ZPosition; the stringer keeps no separate Y position.
		/// </summary>
		public string YPositionExpression
		{
			get
			{
				return ZPosition.Expression;
			}

			set
			{
				ZPosition.Expression = value;
			}
		}
		#endregion
		
		public Stringer()
		{
		}
	
		public Stringer(CompositeConcept parent, string name) : base(parent, name)
		{
		}
		
		public override void SetInput(DatagridLengthParameter pos, BoolParameter split, EnumSurfaceFunctionType functionType1, EnumSurfaceFunctionTypeLevel2 functionType2 = EnumSurfaceFunctionTypeLevel2.UNDEFINED,
			BoolParameter waterTight = null)
		{
			ZPosition.Expression = pos.Expression;			
			SplitAtInnerStructure.Value = split.Value;
			// When waterTight is null, the current watertight value is kept.
			if (waterTight != null)
			{
				WaterTight.Value = waterTight.Value;
			}

			FunctionType = functionType1;
			FunctionType2 = functionType2;
		}
		
		public override bool Equals(double value)
		{
			// Example: with ZPosition at 8 m, a value of 8.0002 matches only if 0.0002 is below
			// Tolerance.Snap1D.
			return Math.Abs(ZPosition.ValueInMeter - value) < Tolerance.Snap1D;
		}
		
		public override void CopyFrom(CrossSectionParameterBase source, TransformationInfo transInfo = null, GALDALOR.Commons.Plugin.Interfaces.ICopyMappings mapping = null)
		{
			// The scope is disposed on every exit, including the early return.
			using (new InitializationScope(this.GetUndoRedoService(), this.GetDataFlowService(), GetJournalService(),
				GeometryAsyncService.Service))
			{
				var sourceStr = source as Stringer;

				// A source of another type leaves this stringer unchanged.
				if (sourceStr == null)
				{
					return;
				}

				// transInfo must be non-null. Position, watertight, the split flag and both function
				// types are copied.
				ZPosition.Expression = transInfo.TransformLengthParameterExpression(sourceStr.ZPosition, EnumCoordinate.Z);						

				// The watertight and split flags are copied by Value, not by Expression.
				WaterTight.Value = sourceStr.WaterTight.Value;
				FunctionType = sourceStr.FunctionType;				
				SplitAtInnerStructure.Value = sourceStr.SplitAtInnerStructure.Value;
				FunctionType2 = sourceStr.FunctionType2;
			}		
		}
	}
}
