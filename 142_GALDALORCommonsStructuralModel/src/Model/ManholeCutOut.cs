/*
 * Models a manhole cut-out with a radius, a width, a height and two boundary distances, each
 * distance paired with an EnumDistRef reference kind, plus a horizontal-position flag.
 * UpdateDataFlowRelations registers the length and reference parameters with AddReference and then
 * the cut-out with a Panel parent. CopyFrom fills this cut-out by running the source's own CopyTo
 * inside an InitializationScope. CopyTo copies reference kinds and the flag, then distances, then
 * the three sizes.
 */
using System.Runtime.CompilerServices;
using GALDALOR.Commons.DataFlow;

using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Services;

namespace GALDALOR.Commons.StructuralModel.Model
{
    public sealed partial class ManholeCutOut : CutOut
    {
        #region Constructors
        public ManholeCutOut() { }
        public ManholeCutOut(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }
        #endregion
        
        #region Properties
        /// <summary>
        /// Width and Height below forward to their Expression text in the same way as Radius.
        /// </summary>
        public string RadiusExpression { get { return Radius.Expression; } set { Radius.Expression = value; } }
        public string WidthExpression { get { return Width.Expression; } set { Width.Expression = value; } }
        public string HeightExpression { get { return Height.Expression; } set { Height.Expression = value; } }
        public string BoundaryOneDistValueExpression { get { return BoundaryOneDistValue.Expression; } set { BoundaryOneDistValue.Expression = value; } }
        public string BoundaryTwoDistValueExpression { get { return BoundaryTwoDistValue.Expression; } set { BoundaryTwoDistValue.Expression = value; } }
        /// <summary>
        /// Forwards to the Value of a reference-kind parameter that CopyTo copies and passes on to
        /// SetDistanceValue.
        /// </summary>
        public EnumDistRef BoundaryOneDistRefValue { get { return BoundaryOneDistRef.Value; } set { BoundaryOneDistRef.Value = value; } }
        public EnumDistRef BoundaryTwoDistRefValue { get { return BoundaryTwoDistRef.Value; } set { BoundaryTwoDistRef.Value = value; } }
        /// <summary>
        /// Forwards to the Value of IsInHorizontalPosition, which CopyTo copies to the target.
        /// </summary>
        public bool IsInHorizontalPositionValue { get { return IsInHorizontalPosition.Value; } set { IsInHorizontalPosition.Value = value; } }
        #endregion

        #region  Private fields

        private RelationalProperty<LengthParameter> _radius;
        private RelationalProperty<LengthParameter> _width;
        private RelationalProperty<LengthParameter> _height;
        private RelationalProperty<LengthParameter> _boundaryOneDistValue;
        private RelationalProperty<LengthParameter> _boundaryTwoDistValue;
        private RelationalProperty<EnumParameter<EnumDistRef>> _boundaryOneDistRef;
        private RelationalProperty<EnumParameter<EnumDistRef>> _boundaryTwoDistRef;
        private RelationalProperty<BoolParameter> _isHorizontal;
        #endregion

        #region Virtual methods
        /// <summary>
        /// Registers radius, width, height, both distances and both reference kinds;
        /// IsInHorizontalPosition is not among them. The Panel step is skipped when the parent is
        /// not a Panel.
        /// </summary>
        public override void UpdateDataFlowRelations()
        {
            AddReference(Radius);
            AddReference(Width);
            AddReference(Height);
            AddReference(BoundaryOneDistValue);
            AddReference(BoundaryTwoDistValue);
            AddReference(BoundaryOneDistRef);
            AddReference(BoundaryTwoDistRef);
            (this.GetParent() as Panel)?.AddReference(this);
        }

        /// <summary>
        /// The source's CopyTo runs with this as target, so a source of another cut-out type casts
        /// this to its own type, gets null and copies nothing. The scope is disposed at block end
        /// even if the copy throws, and a null cutout throws NullReferenceException.
        /// </summary>
        public override void CopyFrom(CutOut cutout, TransformationInfo transInfo, ICopyMappings mapping = null)
        {
            using (new InitializationScope(GetUndoRedoService(), GetDataFlowService(), GetJournalService(), GeometryAsyncService.Service, null))
            {
                cutout.CopyTo(this, transInfo);
            }
        }

        /// <summary>
        /// Returns without changes unless copyTo is a ManholeCutOut.
        /// </summary>
        public override void CopyTo(CutOut copyTo, TransformationInfo info)
        {
            var c = copyTo as ManholeCutOut;
            if (c == null) return;
            // Reference kinds and the horizontal flag are set before the distances; each distance
            // call still receives the source's reference kind.
            c.BoundaryOneDistRef.Value = BoundaryOneDistRef.Value;
            c.BoundaryTwoDistRef.Value = BoundaryTwoDistRef.Value;
            c.IsInHorizontalPosition.Value = IsInHorizontalPosition.Value;
            //sets the distance or distance related to structure
            SetDistanceValue(BoundaryOneDistValue, c.BoundaryOneDistValue, BoundaryOneDistRef, info);
            // Same call as for boundary one, applied to the second distance and its reference
            // kind.
            SetDistanceValue(BoundaryTwoDistValue, c.BoundaryTwoDistValue, BoundaryTwoDistRef, info);

            // Height, radius and width are copied as millimetre values, not as Expression text.
            c.Height.ValueInMillimeter = Height.ValueInMillimeter;
            c.Radius.ValueInMillimeter = Radius.ValueInMillimeter;
            c.Width.ValueInMillimeter = Width.ValueInMillimeter;
        }

        #endregion
    }
}
