/*
 * Represents a 3D top wing tank panel whose parameter sets are TopWingTank objects. Regeneration
 * is handed to CreateTopWingTankCommand. Creation is recorded as an undo/redo action carrying a
 * CreateTopWingTank script line built from the first parameter set. Copying creates a fresh
 * TopWingTank set on the target panel for each source set.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Parameters
{
    public class TopWingTank3D : GeneralParameterPanel3D
    {
        public TopWingTank3D()
        {
        }

        public TopWingTank3D(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        /// <summary>
        /// Filters Parameters down to TopWingTank items and returns a new list on every read, so
        /// adding to or removing from the result does not change the panel.
        /// </summary>
        [XmlIgnore]
        public List<TopWingTank> TopWingTankParameters
        {
            get
            {
                return Parameters.OfType<TopWingTank>().ToList();
            }
        }

        protected override void RegenerateFromParametersTypeSpecific()
        {
            CreateTopWingTankCommand.RegenerateFromParameters(this);
        }
        public override void CreateNewInstanceUndoRedoAction()
        {
            // Indexes TopWingTankParameters[0], so at least one TopWingTank set must exist or the
            // list index throws. For example, with ScriptableName t1, part ScriptableName cs and
            // Name Tank, the script reads t1 = CreateTopWingTank(cs, "Tank", followed by the five
            // expression scripts and );.
            GetUndoRedoService().AddUndoRedoAction(new NewGeneralScantlingsPanel3DUndoRedoAction(
                    CrossSectionPart,
                    CrossSectionPart.LongitudinalStructure,
                    this,
                    CrossSectionPart.Surfaces.Count - 1,
                    ScriptableName,
                    ScriptableName + " = CreateTopWingTank("
                    + CrossSectionPart.ScriptableName + ", \"" + Name + "\", "
                    + TopWingTankParameters[0].IsSquare.GetExpressionScript() + ", "
                    + TopWingTankParameters[0].DistToCentreLine.GetExpressionScript() + ", "
                    + TopWingTankParameters[0].HeightVerticalPart.GetExpressionScript() + ", "
                    + TopWingTankParameters[0].HeightAboveBaseLine.GetExpressionScript() + ", "
                    + TopWingTankParameters[0].BreadthTankBottom.GetExpressionScript() + ");", null));

        }

        protected override void CreateParametersCopiesTo(GeneralPanel3DBase panelToCopyTo, TransformationInfo transInfo = null, ICopyMappings mapping = null)
        {
            // Every item in Parameters gets a new TopWingTank on the target. When mapping is
            // given, it pairs each source set with its copy.
            foreach (var var in Parameters)
            {
                var newTab = panelToCopyTo.CreateParameterSet<TopWingTank>();
                newTab.CopyFrom(var, transInfo);
                mapping?.AddNewMapping(var, newTab);
            }
        }
    }
}
