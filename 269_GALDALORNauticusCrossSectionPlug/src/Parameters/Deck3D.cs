/*
 * Holds a grid of Deck parameter sets, one per deck height, and hands its rebuild work to
 * CreateDecksCommand. Creating the panel records an undo/redo action that carries a CreateDeck
 * script line built from the first deck's expressions. Copying the panel rebuilds each parameter
 * set on the target panel and can record the old-to-new pairs in a copy mapping.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Parameters
{
    /// <summary>
    /// A datagrid for making plane decks.
    /// </summary>
    /// <seealso cref="GeneralParameterPanel3D" />
    public class Deck3D : GeneralParameterPanel3D
    {
        #region constructor ----------------------------------

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Deck3D()
        { }

        /// <summary>
        /// Constructor with parent and name.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        public Deck3D(CompositeConcept parent, string name)
            : base(parent, name)
        { }

        #endregion

        #region Properties ----------------------------------
        /// <summary>
        /// Gets the <see cref="Deck"/>s.
        /// </summary>
        [XmlIgnore]
        public List<Deck> DeckParameters => Parameters.OfType<Deck>().ToList();
        #endregion

        #region methods -------------------------------------

        /// <summary>
        /// Update deck(s) if any parameters have changed.
        /// </summary>
        protected override void RegenerateFromParametersTypeSpecific()
        {
            // Every deck in this panel is rebuilt by the shared command, which reads the panel's
            // parameter sets.
            CreateDecksCommand.RegenerateFromParameters(this);
        }

        /// <summary>
        /// Creates the new instance undo redo action.
        /// </summary>
        public override void CreateNewInstanceUndoRedoAction()
        {
            // The script line uses only DeckParameters[0], so at least one Deck must exist here;
            // on an empty list the index throws. The last index of CrossSectionPart.Surfaces is
            // passed along with the panel.
            GetUndoRedoService().AddUndoRedoAction(
                new NewGeneralScantlingsPanel3DUndoRedoAction(
                    CrossSectionPart, CrossSectionPart.LongitudinalStructure, this, CrossSectionPart.Surfaces.Count - 1,
                    ScriptableName,
                    $"{ScriptableName} = CreateDeck({CrossSectionPart.ScriptableName}, \"{Name}\", {DeckParameters[0].SplitAtInnerStructure.GetExpressionScript()}, {DeckParameters[0].ZPos.GetExpressionScript()});"
                , null));
        }

        /// <summary>
        /// Gives the target panel one new Deck set for each set held here, in the same order.
        /// </summary>
        protected override void CreateParametersCopiesTo(GeneralPanel3DBase panelToCopyTo, TransformationInfo transInfo = null, ICopyMappings mapping = null)
        {
            // The loop walks every entry in Parameters, not just those returned by DeckParameters.
            foreach (var parametersBase in Parameters)
            {
                var newParameterSet = panelToCopyTo.CreateParameterSet<Deck>();
                // Deck.CopyFrom transforms ZPos along Z and copies the split flag. If the source
                // is not a Deck it returns early, and the new set keeps its defaults.
                newParameterSet.CopyFrom(parametersBase, transInfo);
                // Mapping is optional; without it, no link between the old and new sets is
                // recorded.
                if (mapping != null)
                {
                    mapping.AddNewMapping(parametersBase, newParameterSet);
                }
            }
        }

        #endregion
    }
}
