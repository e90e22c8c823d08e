/*
 * A 3D panel that owns Stringer parameter sets. It hands regeneration to
 * CreateSideStringersCommand. It records its creation as an undo/redo action whose CreateStringer
 * script call reads the first two parameter sets. Copying makes one Stringer set on the target for
 * each source parameter.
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
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Nauticus.CrossSection.Plugin.Helpers;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Parameters
{	
	public class Stringer3D : GeneralParameterPanel3D
	{
		public Stringer3D()
		{
		}		
		
		public Stringer3D(CompositeConcept parent, string name) : base(parent, name)
		{
		}
		
		[XmlIgnore]
		public List<Stringer> StringerParameters 
		{
			// The list is rebuilt on each read, so changing it does not change Parameters.
			get { return Parameters.OfType<Stringer>().ToList(); }
		}

		protected override void RegenerateFromParametersTypeSpecific()
		{
			
			CreateSideStringersCommand.RegenerateFromParameters(this);
		}
	
		public override void CreateNewInstanceUndoRedoAction()
		{			
			// At least two Stringer sets must exist, because indices 0 and 1 are read. Fewer makes
			// the list indexer throw ArgumentOutOfRangeException. Both Z expressions go into the
			// script. The watertight flag and the function type come from the first set only, and
			// the enum name of the function type is quoted.
			GetUndoRedoService().AddUndoRedoAction(new NewGeneralScantlingsPanel3DUndoRedoAction(CrossSectionPart, CrossSectionPart.LongitudinalStructure, this,
				CrossSectionPart.Surfaces.Count - 1, ScriptableName, 
				ScriptableName + " = CreateStringer(" + CrossSectionPart.ScriptableName + ", \"" + Name + "\", " + StringerParameters[0].ZPosition.GetExpressionScript() + 
				", " + StringerParameters[1].ZPosition.GetExpressionScript() +
				 ", " + StringerParameters[0].WaterTight.GetExpressionScript() +  ", \"" + StringerParameters[0].FunctionType.ToString() + "\");",null));			
		}
		protected override void CreateParametersCopiesTo(GeneralPanel3DBase panelToCopyTo, TransformationInfo transInfo = null, GALDALOR.Commons.Plugin.Interfaces.ICopyMappings mapping = null)
		{
			foreach (var originalParam in Parameters)
			{
				// The mapping is not passed to CopyFrom. The source–copy pair is recorded here
				// when a mapping is given.
				var paramCopy = panelToCopyTo.CreateParameterSet<Stringer>();
				paramCopy.CopyFrom(originalParam, transInfo);
				if (mapping != null)
				{
					mapping.AddNewMapping(originalParam, paramCopy);
				}
			}
		}
	}
}
