/*
 * Defines the parameter set for an inner-bottom side panel in a cross section, and the 3D panel
 * that owns such sets. InnerBottomSide holds five length parameters: a centreline height, two Y
 * knuckles and two Z knuckles. Each can be reached as a parameter object or as its expression
 * string. InnerBottomSide3D reads its sets from the inherited Parameters collection and hands
 * regeneration to a command. It also records an undo/redo action whose script line comes from the
 * first set's expressions, and copies its sets into another panel through CopyFrom with a
 * coordinate transformation.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
using opModelCore = GALDALOR.Commons.ModelCore;
using opPluginService = GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Parameters
{
    /// <summary>
    /// Like the hopper set but with a second Y knuckle. All values travel as Expression strings,
    /// not evaluated numbers.
    /// </summary>
    public class InnerBottomSide : CrossSectionParameterBase
    {
        #region Data Members(Relational)

        /// <summary>
        /// Backing relations for the five lengths; each stays null until its property getter first
        /// runs.
        /// </summary>
        private opModelCore::RelationalProperty<opPluginService::LengthParameter> _heightCentreline;
        private opModelCore::RelationalProperty<opPluginService::LengthParameter> _yKnuckle1;
        private opModelCore::RelationalProperty<opPluginService::LengthParameter> _yKnuckle2;
        private opModelCore::RelationalProperty<opPluginService::LengthParameter> _zKnuckle1;
        private opModelCore::RelationalProperty<opPluginService::LengthParameter> _zKnuckle2;

        public opPluginService::LengthParameter HeightCentreline
        {
            get {
                // Creates the relation on first read, bound to this object under the name
                // "HeightCentreline" with WorkspaceObject.CreateParameter as its factory; later
                // reads reuse it. The other four lengths repeat this with their own names.
                if (this._heightCentreline == null) {
                    this._heightCentreline = new opModelCore::RelationalProperty<opPluginService::LengthParameter>(this, "HeightCentreline", opPluginService::WorkspaceObject.CreateParameter<opPluginService::LengthParameter>);
                }
                return this._heightCentreline.Value;
            }
        }

        public opPluginService::LengthParameter YKnuckle1
        {
            get {
                if (this._yKnuckle1 == null) {
                    this._yKnuckle1 = new opModelCore::RelationalProperty<opPluginService::LengthParameter>(this, "YKnuckle1", opPluginService::WorkspaceObject.CreateParameter<opPluginService::LengthParameter>);
                }
                return this._yKnuckle1.Value;
            }
        }

        public opPluginService::LengthParameter YKnuckle2
        {
            get {
                if (this._yKnuckle2 == null) {
                    this._yKnuckle2 = new opModelCore::RelationalProperty<opPluginService::LengthParameter>(this, "YKnuckle2", opPluginService::WorkspaceObject.CreateParameter<opPluginService::LengthParameter>);
                }
                return this._yKnuckle2.Value;
            }
        }

        public opPluginService::LengthParameter ZKnuckle1
        {
            get {
                if (this._zKnuckle1 == null) {
                    this._zKnuckle1 = new opModelCore::RelationalProperty<opPluginService::LengthParameter>(this, "ZKnuckle1", opPluginService::WorkspaceObject.CreateParameter<opPluginService::LengthParameter>);
                }
                return this._zKnuckle1.Value;
            }
        }

        public opPluginService::LengthParameter ZKnuckle2
        {
            get {
                if (this._zKnuckle2 == null) {
                    this._zKnuckle2 = new opModelCore::RelationalProperty<opPluginService::LengthParameter>(this, "ZKnuckle2", opPluginService::WorkspaceObject.CreateParameter<opPluginService::LengthParameter>);
                }
                return this._zKnuckle2.Value;
            }
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Gets or sets expression for the property
        /// </summary>
        public string HeightCentrelineExpression
        {
            // Reading or writing any of these expression properties goes through the parameter
            // getter, so the relation is created on first use.
            get { return this.HeightCentreline.Expression; }
            set { this.HeightCentreline.Expression = value; }
        }

        /// <summary>
        /// Gets or sets expression for the property
        /// </summary>
        public string YKnuckle1Expression
        {
            get { return this.YKnuckle1.Expression; }
            set { this.YKnuckle1.Expression = value; }
        }

        /// <summary>
        /// Gets or sets expression for the property
        /// </summary>
        public string YKnuckle2Expression
        {
            get { return this.YKnuckle2.Expression; }
            set { this.YKnuckle2.Expression = value; }
        }

        /// <summary>
        /// Gets or sets expression for the property
        /// </summary>
        public string ZKnuckle1Expression
        {
            get { return this.ZKnuckle1.Expression; }
            set { this.ZKnuckle1.Expression = value; }
        }

        /// <summary>
        /// Gets or sets expression for the property
        /// </summary>
        public string ZKnuckle2Expression
        {
            get { return this.ZKnuckle2.Expression; }
            set { this.ZKnuckle2.Expression = value; }
        }

        #endregion

        #region Constructor
        public InnerBottomSide() { }
        public InnerBottomSide(opPluginService::CompositeConcept parent, string name) : base(parent, name) { }

        /// <summary>
        /// The argument order is height, YKnuckle1, ZKnuckle1, YKnuckle2, ZKnuckle2, which matches
        /// the script line built in InnerBottomSide3D, not the order of the assignments below. Only
        /// Expressions are copied, and a null argument throws NullReferenceException when its
        /// Expression is read.
        /// </summary>
        public void SetInput(string namePrefix, opPluginService::LengthParameter heightCentreline, opPluginService::LengthParameter yKnuckle1, opPluginService::LengthParameter zKnuckle1, opPluginService::LengthParameter yKnuckle2, opPluginService::LengthParameter zKnuckle2, bool split)
        {
            this.HeightCentreline.Expression = heightCentreline.Expression;
            this.YKnuckle1.Expression = yKnuckle1.Expression;
            this.YKnuckle2.Expression = yKnuckle2.Expression;
            this.ZKnuckle1.Expression = zKnuckle1.Expression;
            this.ZKnuckle2.Expression = zKnuckle2.Expression;
            this.SplitAtInnerStructure.Value = split;
        }
        #endregion

        #region AE
        /// <summary>
        /// Create copy of the parameter
        /// </summary>
        public override void CopyFrom(CrossSectionParameterBase source, TransformationInfo transInfo = null, ICopyMappings mapping = null)
        {
            // The expression assignments run inside an InitializationScope built from this
            // object's undo/redo, data flow and journal services and the geometry async service.
            // The using block disposes the scope on every exit, including the early return.
            using (new opPluginService::InitializationScope(this.GetUndoRedoService(), this.GetDataFlowService(), this.GetJournalService(), GALDALOR.Commons.SurfaceGeometry.Services.GeometryAsyncService.Service, null))
            {
                var parameter = source as InnerBottomSide;
                // A source that is not an InnerBottomSide leaves every expression on this set
                // unchanged.
                if (parameter == null)
                    return;

                // Each expression is transformed along its own axis: the height and both Z
                // knuckles as Z, and both Y knuckles as Y. Passing the wrong axis here would move
                // a value along the other direction in a transformed copy.
                this.HeightCentreline.Expression = transInfo.TransformLengthParameterExpression(parameter.HeightCentreline, EnumCoordinate.Z);
                this.YKnuckle1.Expression        = transInfo.TransformLengthParameterExpression(parameter.YKnuckle1, EnumCoordinate.Y);
                this.YKnuckle2.Expression        = transInfo.TransformLengthParameterExpression(parameter.YKnuckle2, EnumCoordinate.Y);
                this.ZKnuckle1.Expression        = transInfo.TransformLengthParameterExpression(parameter.ZKnuckle1, EnumCoordinate.Z);
                this.ZKnuckle2.Expression        = transInfo.TransformLengthParameterExpression(parameter.ZKnuckle2, EnumCoordinate.Z);
            }
        }
        #endregion
    }

    /// <summary>
    /// 3D panel whose geometry comes from InnerBottomSide parameter sets held in the inherited
    /// Parameters collection.
    /// </summary>
    public class InnerBottomSide3D : GeneralParameterPanel3D
    {
        public InnerBottomSide3D()
        { }

        public InnerBottomSide3D(opPluginService::CompositeConcept parent, string name)
            : base(parent, name)
        { }

        #region Public Properties

        /// <summary>
        /// A new list filtered from Parameters on every read, so adding to it does not change the
        /// panel. It is excluded from XML serialization because it is derived from Parameters.
        /// </summary>
        [XmlIgnore]
        public List<InnerBottomSide> InnerBottomSideParameters
        {
            get { return this.Parameters.OfType<InnerBottomSide>().ToList(); }
        }

        #endregion

        #region Overrides

        protected override void RegenerateFromParametersTypeSpecific()
        {
            // Regeneration is handed to the static RegenerateFromParameters of
            // CreateInnerBottomSideCommand with this panel.
            Commands.CreateInnerBottomSideCommand.RegenerateFromParameters(this);
        }

        public override void CreateNewInstanceUndoRedoAction()
        {
            // Needs at least one InnerBottomSide set; with none, index [0] throws
            // ArgumentOutOfRangeException. The surface index is Surfaces.Count - 1 (5 surfaces
            // give 4). The script reads like P = CreateInnerBottomSide(Part, "P", h, y1, z1, y2,
            // z2); the order here must match SetInput's parameter order.
            this.GetUndoRedoService().AddUndoRedoAction(new NewGeneralScantlingsPanel3DUndoRedoAction(this.CrossSectionPart, this.CrossSectionPart.LongitudinalStructure, this, this.CrossSectionPart.Surfaces.Count - 1, this.ScriptableName, this.ScriptableName + " = CreateInnerBottomSide(" + this.CrossSectionPart.ScriptableName + ", \"" + this.Name + "\", " + this.InnerBottomSideParameters[0].HeightCentreline.GetExpressionScript() + ", " + this.InnerBottomSideParameters[0].YKnuckle1.GetExpressionScript() + ", " + this.InnerBottomSideParameters[0].ZKnuckle1.GetExpressionScript() + ", " + this.InnerBottomSideParameters[0].YKnuckle2.GetExpressionScript() + ", " + this.InnerBottomSideParameters[0].ZKnuckle2.GetExpressionScript() + ");", null));
        }

        protected override void CreateParametersCopiesTo(GeneralPanel3DBase panelToCopyTo, TransformationInfo transInfo = null, ICopyMappings mapping = null)
        {
            // One InnerBottomSide set is created in the target panel per source parameter and
            // filled by CopyFrom with transInfo. A source of another type still produces a new
            // set, left as created.
            foreach (var parameter in this.Parameters)
            {
                var paramCopy = panelToCopyTo.CreateParameterSet<InnerBottomSide>();
                paramCopy.CopyFrom(parameter, transInfo);
                // When a mapping is supplied, it records each source-to-copy pair as
                // CrossSectionParameterBase.
                if (mapping != null)
                    mapping.AddNewMapping<CrossSectionParameterBase>(parameter, paramCopy);
            }
        }

        #endregion
    }
}
