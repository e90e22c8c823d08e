/*
 * Defines the parameter set for an inner-bottom hopper panel in a cross section, and the 3D panel
 * that owns such sets. InnerBottomHopper holds four length parameters: a centreline height, one Y
 * knuckle and two Z knuckles. Each can be reached as a parameter object or as its expression
 * string. InnerBottomHopper3D reads its sets from the inherited Parameters collection and hands
 * regeneration to a command. It also records an undo/redo action whose script line is built from
 * the first set's expressions, and copies its sets into another panel through CopyFrom with a
 * coordinate transformation.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using opModelCore = GALDALOR.Commons.ModelCore;
using opPluginService = GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Parameters
{
    /// <summary>
    /// Values are set, copied and scripted through their Expression strings, not through evaluated
    /// numbers.
    /// </summary>
    public class InnerBottomHopper : CrossSectionParameterBase
    {
        #region Data Members(Relational)

        /// <summary>
        /// Backing relations for the four lengths; each stays null until its property getter first
        /// runs.
        /// </summary>
        private opModelCore::RelationalProperty<opPluginService::LengthParameter> _heightCentreline;
        private opModelCore::RelationalProperty<opPluginService::LengthParameter> _yKnuckle1;
        private opModelCore::RelationalProperty<opPluginService::LengthParameter> _zKnuckle1;
        private opModelCore::RelationalProperty<opPluginService::LengthParameter> _zKnuckle2;

        public opPluginService::LengthParameter HeightCentreline
        {
            get {
                // Creates the relation on first read, bound to this object under the name
                // "HeightCentreline" with WorkspaceObject.CreateParameter as its factory; later
                // reads reuse it. The other three lengths follow the same pattern.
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
            // Goes through the property getter, so reading or writing an expression also creates
            // the relation if it does not exist yet.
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
        public InnerBottomHopper() { }
        public InnerBottomHopper(opPluginService::CompositeConcept parent, string name) : base(parent, name) { }

        /// <summary>
        /// Copies only each argument's Expression, not the parameter objects, so later edits to the
        /// arguments do not reach this set. A null argument throws NullReferenceException when its
        /// Expression is read.
        /// </summary>
        public void SetInput(string namePrefix, opPluginService::LengthParameter heightCentreline, opPluginService::LengthParameter yKnuckle1, opPluginService::LengthParameter zKnuckle1, opPluginService::LengthParameter zKnuckle2, bool split)
        {
            this.HeightCentreline.Expression = heightCentreline.Expression;
            this.YKnuckle1.Expression = yKnuckle1.Expression;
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
            // The assignments run inside an InitializationScope built from this object's
            // undo/redo, data flow and journal services plus the geometry async service. The using
            // block disposes the scope on every exit, including the early return below.
            using (new opPluginService::InitializationScope(this.GetUndoRedoService(), this.GetDataFlowService(), this.GetJournalService(), GALDALOR.Commons.SurfaceGeometry.Services.GeometryAsyncService.Service, null))
            {
                var parameter = source as InnerBottomHopper;
                // A source of any other parameter type leaves this set unchanged.
                if (parameter == null)
                    return;

                // Each expression is transformed along the axis it measures: the height and both Z
                // knuckles as Z, and YKnuckle1 as Y.
                this.HeightCentreline.Expression = transInfo.TransformLengthParameterExpression(parameter.HeightCentreline, EnumCoordinate.Z);
                this.YKnuckle1.Expression        = transInfo.TransformLengthParameterExpression(parameter.YKnuckle1, EnumCoordinate.Y);
                this.ZKnuckle1.Expression        = transInfo.TransformLengthParameterExpression(parameter.ZKnuckle1, EnumCoordinate.Z);
                this.ZKnuckle2.Expression        = transInfo.TransformLengthParameterExpression(parameter.ZKnuckle2, EnumCoordinate.Z);
            }
        }
        
        #endregion
    }

    /// <summary>
    /// 3D panel whose geometry comes from InnerBottomHopper parameter sets held in the inherited
    /// Parameters collection.
    /// </summary>
    public class InnerBottomHopper3D : GeneralParameterPanel3D
    {
        public InnerBottomHopper3D()
        { }

        public InnerBottomHopper3D(opPluginService::CompositeConcept parent, string name)
            : base(parent, name)
        { }

        #region Public Properties

        /// <summary>
        /// Rebuilt from Parameters on every read, keeping only InnerBottomHopper items, and left
        /// out of XML serialization because it is derived from Parameters.
        /// </summary>
        [XmlIgnore]
        public List<InnerBottomHopper> InnerBottomHopperParameters
        {
            get { return this.Parameters.OfType<InnerBottomHopper>().ToList(); }
        }

        #endregion

        #region Overrides

        protected override void RegenerateFromParametersTypeSpecific()
        {
            // Hands regeneration to the static RegenerateFromParameters of
            // CreateInnerBottomSideCommand, passing this panel.
            Commands.CreateInnerBottomSideCommand.RegenerateFromParameters(this);
        }

        public override void CreateNewInstanceUndoRedoAction()
        {
            // Needs at least one InnerBottomHopper set; with none, index [0] throws
            // ArgumentOutOfRangeException. Passes Surfaces.Count - 1 as the surface index (4
            // surfaces give 3). The script line reads like P = CreateInnerBottomHopper(Part, "P",
            // h, y1, z1, z2); with arguments in the order height, YKnuckle1, ZKnuckle1, ZKnuckle2.
            this.GetUndoRedoService().AddUndoRedoAction(new NewGeneralScantlingsPanel3DUndoRedoAction(this.CrossSectionPart, this.CrossSectionPart.LongitudinalStructure, this, this.CrossSectionPart.Surfaces.Count - 1, this.ScriptableName, this.ScriptableName + " = CreateInnerBottomHopper(" + this.CrossSectionPart.ScriptableName + ", \"" + this.Name + "\", " + this.InnerBottomHopperParameters[0].HeightCentreline.GetExpressionScript() + ", " + this.InnerBottomHopperParameters[0].YKnuckle1.GetExpressionScript() + ", " + this.InnerBottomHopperParameters[0].ZKnuckle1.GetExpressionScript() + ", " + this.InnerBottomHopperParameters[0].ZKnuckle2.GetExpressionScript() + ");", null));
        }

        protected override void CreateParametersCopiesTo(GeneralPanel3DBase panelToCopyTo, TransformationInfo transInfo = null, ICopyMappings mapping = null)
        {
            // Creates one new InnerBottomHopper set in the target panel per source parameter, and
            // CopyFrom fills it using transInfo. A source that is not an InnerBottomHopper still
            // gets a new set, whose expressions stay as created.
            foreach (var parameter in this.Parameters)
            {
                var paramCopy = panelToCopyTo.CreateParameterSet<InnerBottomHopper>();
                paramCopy.CopyFrom(parameter, transInfo);
                // When a mapping is given, it records each source-to-copy pair, keyed as
                // CrossSectionParameterBase.
                if (mapping != null)
                    mapping.AddNewMapping<CrossSectionParameterBase>(parameter, paramCopy);
            }
        }

        #endregion
    }
}
