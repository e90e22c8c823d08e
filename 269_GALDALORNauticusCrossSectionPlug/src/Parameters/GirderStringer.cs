/*
 * Holds the dimensions and orientation settings of a girder or stringer cross-section as named
 * parameters owned by this object. Each parameter is wrapped in a relational property that is
 * created on first access. The string and value properties below read and write through those same
 * parameters and keep no copies of their own. CopyFrom takes another instance's settings inside an
 * initialization scope built from the undo/redo, data-flow, journal and geometry services; it
 * copies expressions so that formulas stay formulas, and passes only the flange orientation
 * through the transformation.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Services;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Parameters
{
    public class GirderStringer : CrossSectionParameterBase
    {
        /// <summary>
        /// Each relational property stays null until its public getter first runs; the getter then
        /// builds it with this object as owner, a name, and CreateParameter as the factory for the
        /// parameter it exposes.
        /// </summary>
        private RelationalProperty<LengthParameter> _webHeight;
        private RelationalProperty<LengthParameter> _flangeBreadth;
        private RelationalProperty<LengthParameter> _webThickness;
        private RelationalProperty<LengthParameter> _flangeThickness;
        private RelationalProperty<BoolParameter> _isTBar;
        private RelationalProperty<EnumParameter<FlangeOrientations>> _flangeOrientation;
        private RelationalProperty<EnumParameter<WebOrientations>> _webOrientation;
        private RelationalProperty<EnumParameter<PanelSides>> _panelSide;
        /// <summary>
        /// A plain integer rather than a relational parameter, so it carries no expression and
        /// CopyFrom copies it by value.
        /// </summary>
        private int _materialID;

        public LengthParameter WebHeight => (_webHeight ??= new RelationalProperty<LengthParameter>(this, nameof(WebHeight), CreateParameter<LengthParameter>)).Value;
        public LengthParameter FlangeBreadth => (_flangeBreadth ??= new RelationalProperty<LengthParameter>(this, nameof(FlangeBreadth), CreateParameter<LengthParameter>)).Value;
        public LengthParameter WebThickness => (_webThickness ??= new RelationalProperty<LengthParameter>(this, nameof(WebThickness), CreateParameter<LengthParameter>)).Value;
        public LengthParameter FlangeThickness => (_flangeThickness ??= new RelationalProperty<LengthParameter>(this, nameof(FlangeThickness), CreateParameter<LengthParameter>)).Value;
        public BoolParameter IsTBar => (_isTBar ??= new RelationalProperty<BoolParameter>(this, nameof(IsTBar), CreateParameter<BoolParameter>)).Value;
        public EnumParameter<FlangeOrientations> FlangeOrientation => (_flangeOrientation ??= new RelationalProperty<EnumParameter<FlangeOrientations>>(this, nameof(_flangeOrientation), CreateParameter<EnumParameter<FlangeOrientations>>)).Value;
        public EnumParameter<WebOrientations> WebOrientation => (_webOrientation ??= new RelationalProperty<EnumParameter<WebOrientations>>(this, nameof(_webOrientation), CreateParameter<EnumParameter<WebOrientations>>)).Value;
        public EnumParameter<PanelSides> PanelSide => (_panelSide ??= new RelationalProperty<EnumParameter<PanelSides>>(this, nameof(_panelSide), CreateParameter<EnumParameter<PanelSides>>)).Value;


        /// <summary>
        /// These read and write the parameter's text expression, not an evaluated value; reading or
        /// writing one creates the underlying relational property if it does not yet exist.
        /// </summary>
        public string WebHeightExpression { get => WebHeight.Expression; set => WebHeight.Expression = value; }
        public string FlangeBreadthExpression { get => FlangeBreadth.Expression; set => FlangeBreadth.Expression = value; }
        public string WebThicknessExpression { get => WebThickness.Expression; set => WebThickness.Expression = value; }
        public string FlangeThicknessExpression { get => FlangeThickness.Expression; set => FlangeThickness.Expression = value; }
        public string IsTBarExpression { get => IsTBar.Expression; set => IsTBar.Expression = value; }

        /// <summary>
        /// The enum settings are exposed through the parameter's Value, which is also what CopyFrom
        /// copies for them.
        /// </summary>
        public FlangeOrientations FlangeOrientationValue { get => FlangeOrientation.Value; set => FlangeOrientation.Value = value; }
        public WebOrientations WebOrientationValue { get => WebOrientation.Value; set => WebOrientation.Value = value; }
        public PanelSides PanelSideValue { get => PanelSide.Value; set => PanelSide.Value = value; }

        public int MaterialID { get => _materialID; set => _materialID = value; }

        public GirderStringer()
            : base()
        { }

        public GirderStringer(GALDALOR.Commons.Plugin.Service.Model.CompositeConcept parent, string name)
            : base(parent, name)
        { }

        public override void CopyFrom(CrossSectionParameterBase source, TransformationInfo transInfo = null, ICopyMappings mapping = null)
        {
            // The scope is disposed after the last assignment, and also when the method returns
            // early because the source has the wrong type.
            using (new InitializationScope(
                GetUndoRedoService(),
                GetDataFlowService(),
                GetJournalService(),
                GeometryAsyncService.Service,
                null))
            {
                // A source of any other cross-section parameter type leaves this instance
                // unchanged.
                if (source is not GirderStringer parameters)
                    return;

                SplitAtInnerStructure.Value = parameters.SplitAtInnerStructure.Value;

                // Expressions are copied rather than evaluated values, so a dimension given as a
                // formula stays a formula in the copy.
                WebHeight.Expression = parameters.WebHeight.Expression;
                FlangeBreadth.Expression = parameters.FlangeBreadth.Expression;
                WebThickness.Expression = parameters.WebThickness.Expression;
                FlangeThickness.Expression = parameters.FlangeThickness.Expression;
                IsTBar.Expression = parameters.IsTBar.Expression;
                // Only the flange orientation is mapped through transInfo, so a transformed copy
                // can get a different flange direction; web orientation and panel side are copied
                // as they are.
                FlangeOrientation.Value = transInfo.TransformFlangeOrientation(parameters.FlangeOrientation.Value);
                WebOrientation.Value = parameters.WebOrientation.Value;
                PanelSide.Value = parameters.PanelSide.Value;
                MaterialID = parameters.MaterialID;
            }
        }
    }
}
