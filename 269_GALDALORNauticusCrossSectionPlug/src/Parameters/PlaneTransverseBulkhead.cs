/*
 * Holds the input of a plane transverse bulkhead: an X position and the split flag from the base
 * class. SetInput writes a plain number as a meter expression. CopyFrom takes the values from
 * another transverse bulkhead and transforms the X expression along X.
 */
using System.Globalization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Parameters
{
	public class PlaneTransverseBulkhead : CrossSectionParameterBase
	{
		#region Properties
		
		private RelationalProperty<LengthParameter> xPos;

		public LengthParameter XPos
		{
			// Created on the first read and reused after that, so XPos always yields the same
			// LengthParameter.
			get { return (xPos ?? (xPos = new RelationalProperty<LengthParameter>(this, nameof(XPos), CreateParameter<LengthParameter>))).Value; }
		}

		public string XPosExpression
		{
			get
			{
				return XPos.Expression;
			}

			set
			{
				XPos.Expression = value;
			}
		}
				
		#endregion
		
		public PlaneTransverseBulkhead()
		{
		}
	
		public PlaneTransverseBulkhead(CompositeConcept parent, string name) : base(parent, name)
		{
		}
		
		public void SetInput(double zPos, bool split)
		{
			// The value of zPos goes into XPos. InvariantCulture keeps a decimal point whatever
			// the locale, so 12.5 becomes "12.5m".
			XPos.Expression = zPos.ToString(CultureInfo.InvariantCulture) + "m";			
			SplitAtInnerStructure.Value = split;
		}

		public override void CopyFrom(CrossSectionParameterBase source, TransformationInfo transInfo = null, GALDALOR.Commons.Plugin.Interfaces.ICopyMappings mapping = null)
		{
			// The scope is disposed on every exit, including the early return for a source of
			// another type.
			using (new InitializationScope(this.GetUndoRedoService(), this.GetDataFlowService(), GetJournalService(),
				GeometryAsyncService.Service))
			{
				var sourceBhd = source as PlaneTransverseBulkhead;

				if (sourceBhd == null)
				{
					return;
				}

				// transInfo must be non-null. Only the X position is transformed; the split
				// expression is copied as it is.
				XPos.Expression = transInfo.TransformLengthParameterExpression((LengthParameter)sourceBhd.XPos, EnumCoordinate.X);

				SplitAtInnerStructure.Expression = sourceBhd.SplitAtInnerStructure.Expression;
			}		
		}
	}
}
