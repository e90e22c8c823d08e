/*
 * A 3D panel that owns StrengthDeck parameter sets. It records its creation as an undo/redo action
 * with a CreateStrengthDeck script call built from the first set's camber values. Copying makes
 * one StrengthDeck set on the target for each source parameter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Nauticus.CrossSection.Plugin.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Parameters
{	
	public class TopDeck3D : GeneralParameterPanel3D
	{		
		public TopDeck3D()
		{
		}		
		
		public TopDeck3D(CompositeConcept parent, string name) : base(parent, name)
		{
		}
		
		[XmlIgnore]
		public List<StrengthDeck> StrengthDeckParameters 
		{
			// The list is rebuilt on each read, so changing it does not change Parameters.
			get { return Parameters.OfType<StrengthDeck>().ToList(); }
		}		
	
		public override void CreateNewInstanceUndoRedoAction()
		{
			// At least one StrengthDeck set must exist. The script passes its DeckCamber and
			// DeckCamberKnuckle expressions.
			GetUndoRedoService().AddUndoRedoAction(new NewGeneralScantlingsPanel3DUndoRedoAction(CrossSectionPart, CrossSectionPart.LongitudinalStructure, this,
				CrossSectionPart.Surfaces.Count - 1, ScriptableName, 
				ScriptableName + " = CreateStrengthDeck(" + CrossSectionPart.ScriptableName + ", \"" + Name + "\", " + StrengthDeckParameters[0].DeckCamber.GetExpressionScript() + ", " + StrengthDeckParameters[0].DeckCamberKnuckle.GetExpressionScript() + ");",null));			
		}
		
		protected override void CreateParametersCopiesTo(GeneralPanel3DBase panelToCopyTo, TransformationInfo transInfo = null, GALDALOR.Commons.Plugin.Interfaces.ICopyMappings mapping = null)
		{
			foreach (var originalParam in Parameters)
			{
				var strgDeckCopy = panelToCopyTo.CreateParameterSet<StrengthDeck>();
				// Here the mapping is passed on to CopyFrom, and the pair of parameter sets is
				// also recorded below.
				strgDeckCopy.CopyFrom(originalParam, transInfo, mapping);
				if (mapping != null)
				{
					mapping.AddNewMapping(originalParam, strgDeckCopy);
				}
			}
		}
	}
}
