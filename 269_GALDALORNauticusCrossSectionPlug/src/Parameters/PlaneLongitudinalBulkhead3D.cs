/*
 * A 3D panel that owns PlaneLongitudinalBulkhead parameter sets. It hands regeneration to
 * CreatePlaneLongBulkheads. It records its creation as an undo/redo action whose script text is
 * built from the first parameter set. When the panel is copied, each source parameter gets its own
 * new set on the target panel.
 */
using System.Collections.Generic;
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
	public class PlaneLongitudinalBulkhead3D : GeneralParameterPanel3D
	{
		public PlaneLongitudinalBulkhead3D()
		{
		}		
		
		public PlaneLongitudinalBulkhead3D(CompositeConcept parent, string name) : base(parent, name)
		{
		}
		
		[XmlIgnore]
		public List<PlaneLongitudinalBulkhead> BulkheadParameters 
		{
			// The list is rebuilt from Parameters on each read, so changing it does not change the
			// panel's parameters.
			get { return Parameters.OfType<PlaneLongitudinalBulkhead>().ToList(); }
		}

		protected override void RegenerateFromParametersTypeSpecific()
		{			
			CreatePlaneLongBulkheads.RegenerateFromParameters(this);
		}
		
		public override void CreateNewInstanceUndoRedoAction()
		{						
			// This needs a CrossSectionPart and at least one bulkhead set, since index 0 is read.
			// The surface index passed is Surfaces.Count - 1, the last surface. In the script the
			// split expression is quoted and the Y expression is not.
			GetUndoRedoService().AddUndoRedoAction(new NewGeneralScantlingsPanel3DUndoRedoAction(CrossSectionPart, CrossSectionPart.LongitudinalStructure, this,
				CrossSectionPart.Surfaces.Count - 1, ScriptableName, 
				ScriptableName + " = CreatePlaneLongitudinalBulkhead(" + CrossSectionPart.ScriptableName + ", \"" + Name + "\", \"" + BulkheadParameters[0].SplitAtInnerStructure.GetExpressionScript() + "\", " +  BulkheadParameters[0].YPos.GetExpressionScript()  + ");",null));			
		}   		
		
		protected override void CreateParametersCopiesTo(GeneralPanel3DBase panelToCopyTo, TransformationInfo transInfo = null, GALDALOR.Commons.Plugin.Interfaces.ICopyMappings mapping = null)
		{
			foreach (var originalParam in Parameters)
			{
				// CopyFrom fills the new set only when the source is a PlaneLongitudinalBulkhead.
				// The mapping is not passed on; the source–copy pair is recorded here instead.
				var paramCopy = panelToCopyTo.CreateParameterSet<PlaneLongitudinalBulkhead>();
				paramCopy.CopyFrom(originalParam, transInfo);
				if (mapping != null)
				{
					mapping.AddNewMapping(originalParam, paramCopy);
				}
			}
		}
	}
}
