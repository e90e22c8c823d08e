/*
 * Holds the length inputs that define an outer shell cross section: radii, camber, rise of floor
 * and their knuckles, and overstand, plus a flag for a separate deck panel. Each length is a
 * LengthParameter created on first access and is also exposed as its expression string. SetInput
 * and CopyFrom fill these values. RegenerateFromParameters hands the owning panel to
 * CreateOuterShellCommand, which rebuilds its geometry from the current values.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.CrossSection.Plugin.Commands;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Parameters
{
    public class OuterShell : CrossSectionParameterBase
    {
        #region Properties
        /// <summary>
        /// This is a plain value, not a RelationalProperty; SetInput defaults it to true and
        /// CopyFrom carries it over from the source.
        /// </summary>
        public bool CreateSeparateDeckPanel { get; set; }

        /// <summary>
        /// Stays null until BilgeRadius is first read. The ??= then builds a RelationalProperty
        /// bound to this object and the property name, with CreateParameter&lt;LengthParameter&gt;
        /// as its factory, and later reads reuse it. Every length field below follows the same
        /// pattern.
        /// </summary>
        RelationalProperty<LengthParameter> bilgeRadius;
        public LengthParameter BilgeRadius => (bilgeRadius ??= new RelationalProperty<LengthParameter>(this, nameof(BilgeRadius), CreateParameter<LengthParameter>)).Value;

        RelationalProperty<LengthParameter> deckCamber;
        public LengthParameter DeckCamber => (deckCamber ??= new RelationalProperty<LengthParameter>(this, nameof(DeckCamber), CreateParameter<LengthParameter>)).Value;

        RelationalProperty<LengthParameter> deckCamberKnuckle;
        public LengthParameter DeckCamberKnuckle => (deckCamberKnuckle ??= new RelationalProperty<LengthParameter>(this, nameof(DeckCamberKnuckle), CreateParameter<LengthParameter>)).Value;

        RelationalProperty<LengthParameter> deckCornerRadius;
        public LengthParameter DeckCornerRadius => (deckCornerRadius ??= new RelationalProperty<LengthParameter>(this, nameof(DeckCornerRadius), CreateParameter<LengthParameter>)).Value;

        RelationalProperty<LengthParameter> riseOfFloor;
        public LengthParameter RiseOfFloor => (riseOfFloor ??= new RelationalProperty<LengthParameter>(this, nameof(RiseOfFloor), CreateParameter<LengthParameter>)).Value;

        RelationalProperty<LengthParameter> riseOfFloorKnuckle;
        public LengthParameter RiseOfFloorKnuckle => (riseOfFloorKnuckle ??= new RelationalProperty<LengthParameter>(this, nameof(RiseOfFloorKnuckle), CreateParameter<LengthParameter>)).Value;

        RelationalProperty<LengthParameter> deckOverstand;
        public LengthParameter DeckOverstand => (deckOverstand ??= new RelationalProperty<LengthParameter>(this, nameof(deckOverstand), CreateParameter<LengthParameter>)).Value;

        /// <summary>
        /// Reading or writing goes through BilgeRadius, so this creates the parameter if it does
        /// not exist yet; the other expression properties below behave the same way.
        /// </summary>
        public string BilgeRadiusExpression
        {
            get => BilgeRadius.Expression;
            set => BilgeRadius.Expression = value;
        }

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

        public string DeckCornerRadiusExpression
        {
            get => DeckCornerRadius.Expression;
            set => DeckCornerRadius.Expression = value;
        }

        public string RiseOfFloorExpression
        {
            get => RiseOfFloor.Expression;
            set => RiseOfFloor.Expression = value;
        }

        public string RiseOfFloorKnuckleExpression
        {
            get => RiseOfFloorKnuckle.Expression;
            set => RiseOfFloorKnuckle.Expression = value;
        }

        public string DeckOverstandExpression
        {
            get => DeckOverstand.Expression;
            set => DeckOverstand.Expression = value;
        }
        #endregion

        #region Constructors
        public OuterShell()
        {

        }

        public OuterShell(CompositeConcept parent, string name) : base(parent, name)
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Only the Expression text of each argument is copied, so this object keeps its own
        /// parameter instances and later edits to the arguments do not reach it. Every argument
        /// must be non-null, because its Expression is read.
        /// </summary>
        public void SetInput(
            LengthParameter bilgeradius,
            LengthParameter deckcamber,
            LengthParameter deckcamberknuckle,
            LengthParameter deckcornerradius,
            LengthParameter riseoffloor,
            LengthParameter riseoffloorknuckle,
            LengthParameter deckoverstand, 
            bool createSeparateDeckPanel = true)
        {
            BilgeRadius.Expression = bilgeradius.Expression;
            DeckCamber.Expression = deckcamber.Expression;
            DeckCamberKnuckle.Expression = deckcamberknuckle.Expression;
            DeckCornerRadius.Expression = deckcornerradius.Expression;
            RiseOfFloor.Expression = riseoffloor.Expression;
            RiseOfFloorKnuckle.Expression = riseoffloorknuckle.Expression;
            DeckOverstand.Expression = deckoverstand.Expression;
            CreateSeparateDeckPanel = createSeparateDeckPanel;
        }

        /// <summary>
        /// Runs inside an InitializationScope built from the undo/redo, data flow, journal and
        /// geometry services, which ends when the using block disposes it. A source that is not an
        /// OuterShell leaves this object unchanged. The mapping argument is not used here;
        /// OuterShell3D.CreateParametersCopiesTo records the old-to-new mapping itself after
        /// calling this.
        /// </summary>
        public override void CopyFrom(CrossSectionParameterBase source, TransformationInfo transInfo = null, GALDALOR.Commons.Plugin.Interfaces.ICopyMappings mapping = null)
        {
            using (new InitializationScope(GetUndoRedoService(), GetDataFlowService(), GetJournalService(), GALDALOR.Commons.SurfaceGeometry.Services.GeometryAsyncService.Service, null))
            {
                if (source is OuterShell outerShell)
                {
                    BilgeRadius.Expression = outerShell.BilgeRadius.Expression;
                    DeckCamber.Expression = outerShell.DeckCamber.Expression;
                    // Both knuckle values pass through transInfo along the Z coordinate, while the
                    // radii, camber, overstand and rise of floor are copied as plain expression
                    // text.
                    DeckCamberKnuckle.Expression = transInfo.TransformLengthParameterExpression(outerShell.DeckCamberKnuckle, EnumCoordinate.Z);
                    DeckCornerRadius.Expression = outerShell.DeckCornerRadius.Expression;
                    DeckOverstand.Expression = outerShell.DeckOverstand.Expression;
                    RiseOfFloor.Expression = outerShell.RiseOfFloor.Expression;
                    RiseOfFloorKnuckle.Expression = transInfo.TransformLengthParameterExpression(outerShell.RiseOfFloorKnuckle, EnumCoordinate.Z);
                    CreateSeparateDeckPanel = outerShell.CreateSeparateDeckPanel;
                }
            }
        }

        /// <summary>
        /// The panel this parameter set belongs to is rebuilt by CreateOuterShellCommand from the
        /// current parameter values.
        /// </summary>
        public override void RegenerateFromParameters(GeneralPanel3DBase panel3D)
        {
            CreateOuterShellCommand.RegenerateOuterShellFromParameters(panel3D);
        }
        #endregion
    }
}
