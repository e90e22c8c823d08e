/*
 * A 3D limit panel whose input is a PlaneTransverseBulkhead parameter set. Only the first set of
 * that type is exposed. Regeneration is handed to CreatePlaneTransversalBulkheads. Creation is
 * recorded as an undo/redo action with a CreatePlaneTransverseBulkhead script call. Copying makes
 * one transverse bulkhead set on the target for each source parameter.
 */
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Parameters
{	
	public class PlaneTransverseBulkhead3D : GeneralLimitPanel3D
	{
		public PlaneTransverseBulkhead3D()
		{
		}		
		
		public PlaneTransverseBulkhead3D(CompositeConcept parent, string name) : base(parent, name)
		{
		}
		
		[XmlIgnore]
		public PlaneTransverseBulkhead BulkheadParameters 
		{
			// Returns null when there is no set of this type. Any sets after the first are not
			// exposed here.
			get { return Parameters.OfType<PlaneTransverseBulkhead>().FirstOrDefault(); }
		}
		
		protected override void RegenerateFromParametersTypeSpecific()
		{			
			CreatePlaneTransversalBulkheads.RegenerateFromParameters(this);
		}

		public override void CreateNewInstanceUndoRedoAction()
		{
			// The part comes from ParentPart rather than CrossSectionPart. If it is not a
			// CrossSectionPart, no undo/redo action is recorded.
			var csPart = ParentPart as CrossSectionPart;

			if (csPart == null)
			{
				return;
			}
			
			// Uses GetExpressionScript for both the split flag and the X expression.
			// BulkheadParameters must be non-null here.
			GetUndoRedoService().AddUndoRedoAction(new NewGeneralScantlingsPanel3DUndoRedoAction(csPart, csPart.LongitudinalStructure, this,
				csPart.Surfaces.Count - 1, ScriptableName, 
				ScriptableName + " = CreatePlaneTransverseBulkhead(" + csPart.ScriptableName + ", \"" + Name + "\", " + BulkheadParameters.SplitAtInnerStructure.GetExpressionScript() + ", " + BulkheadParameters.XPos.GetExpressionScript() + ");",null));			
		} 		
		
		protected override void CreateParametersCopiesTo(GeneralPanel3DBase panelToCopyTo, TransformationInfo transInfo = null, GALDALOR.Commons.Plugin.Interfaces.ICopyMappings mapping = null)
		{
			foreach (var originalParam in Parameters)
			{
				// Each copy is filled by CopyFrom, which leaves it at defaults if the source is
				// not a PlaneTransverseBulkhead. Pairs are recorded only when a mapping is given.
				var paramCopy = panelToCopyTo.CreateParameterSet<PlaneTransverseBulkhead>();
				paramCopy.CopyFrom(originalParam, transInfo);
				if (mapping != null)
				{
					mapping.AddNewMapping(originalParam, paramCopy);
				}
			}
		}
	}
}
