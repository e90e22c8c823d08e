/*
 * Keeps the camber and camber-knuckle inputs of a strength deck as LengthParameters created on
 * first access, together with the inherited SplitAtInnerStructure flag. SetInput and CopyFrom set
 * these values. RegenerateFromParameters passes the owning panel to CreateOuterShellCommand, the
 * same command class that regenerates the outer shell.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.CrossSection.Plugin.Commands;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Parameters
{
    public class StrengthDeck : CrossSectionParameterBase
    {
        /// <summary>
        /// Built by ??= on the first read of DeckCamber and bound to this object and the property
        /// name; later reads reuse the same instance.
        /// </summary>
        RelationalProperty<LengthParameter> deckCamber;
        public LengthParameter DeckCamber => (deckCamber ??= new RelationalProperty<LengthParameter>(this, nameof(DeckCamber), CreateParameter<LengthParameter>)).Value;

        RelationalProperty<LengthParameter> deckCamberKnuckle;
        public LengthParameter DeckCamberKnuckle => (deckCamberKnuckle ??= new RelationalProperty<LengthParameter>(this, nameof(DeckCamberKnuckle), CreateParameter<LengthParameter>)).Value;

        /// <summary>
        /// Reading or writing the string also creates the underlying parameter if it is missing.
        /// </summary>
        public string DeckCamberExpression
        {
            get => DeckCamber.Expression;
            set => DeckCamber.Expression = value;
        }

        public string DeckCamberKnuckleExpression
        {
            get => DeckCamberKnuckle.Expression;
            set => DeckCamberKnuckle.Expression = value;
        }

        #region Constructors
        public StrengthDeck()
        {

        }

        public StrengthDeck(CompositeConcept parent, string name) : base(parent, name)
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// split defaults to true and is written to the inherited SplitAtInnerStructure value. Only
        /// the Expression text of each argument is copied, so both arguments must be non-null.
        /// </summary>
        public void SetInput(LengthParameter deckcamber, LengthParameter deckcamberknuckle, bool split = true)
        {
            DeckCamber.Expression = deckcamber.Expression;
            DeckCamberKnuckle.Expression = deckcamberknuckle.Expression;
            SplitAtInnerStructure.Value = split;
        }

        /// <summary>
        /// Does nothing when the source is not a StrengthDeck. Otherwise the knuckle expression
        /// passes through transInfo along Z, while the camber is copied as is, all inside an
        /// initialization scope.
        /// </summary>
        public override void CopyFrom(CrossSectionParameterBase source, TransformationInfo transInfo = null, GALDALOR.Commons.Plugin.Interfaces.ICopyMappings mapping = null)
        {
            using (new InitializationScope(GetUndoRedoService(), GetDataFlowService(), GetJournalService(), GALDALOR.Commons.SurfaceGeometry.Services.GeometryAsyncService.Service, null))
            {
                if (source is StrengthDeck strengthDeck)
                {
                    DeckCamber.Expression = strengthDeck.DeckCamber.Expression;
                    DeckCamberKnuckle.Expression = transInfo.TransformLengthParameterExpression(strengthDeck.DeckCamberKnuckle, EnumCoordinate.Z);
                    SplitAtInnerStructure.Value = strengthDeck.SplitAtInnerStructure.Value;
                }
            }
        }

        /// <summary>
        /// The strength-deck routine of CreateOuterShellCommand is used here, not the outer-shell
        /// routine.
        /// </summary>
        public override void RegenerateFromParameters(GeneralPanel3DBase panel3D)
        {
            CreateOuterShellCommand.RegenerateStrengthDeckFromParameters(panel3D);
        }
        #endregion
    }
}
