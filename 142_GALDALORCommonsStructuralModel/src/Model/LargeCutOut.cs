/*
 * Models a cut-out with four radii and four boundary distances, each distance paired with an
 * EnumDistRef reference kind. The string and enum properties forward to the Expression or Value of
 * those parameters. UpdateDataFlowRelations registers all twelve parameters with AddReference and
 * then registers the cut-out with a Panel parent. CopyFrom fills this cut-out by running the
 * source's own CopyTo inside an InitializationScope that holds the undo/redo, data flow, journal
 * and geometry services. CopyTo sets reference kinds, then distances, then radii.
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
    public sealed partial class LargeCutOut : CutOut
    {
        #region Constructors
        public LargeCutOut() { }
        public LargeCutOut(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }
        #endregion
        
        #region Properties
        /// <summary>
        /// Each of the four radius expression properties reads and writes the Expression text of
        /// the matching Radius parameter.
        /// </summary>
        public string Radius1Expression { get { return Radius1.Expression; } set { Radius1.Expression = value; } }
        public string Radius2Expression { get { return Radius2.Expression; } set { Radius2.Expression = value; } }
        public string Radius3Expression { get { return Radius3.Expression; } set { Radius3.Expression = value; } }
        public string Radius4Expression { get { return Radius4.Expression; } set { Radius4.Expression = value; } }
        /// <summary>
        /// The four boundary expression properties forward to the matching distance parameter, and
        /// the four enum properties below forward to its reference kind.
        /// </summary>
        public string BoundaryOneDistValueExpression { get { return BoundaryOneDistValue.Expression; } set { BoundaryOneDistValue.Expression = value; } }
        public string BoundaryTwoDistValueExpression { get { return BoundaryTwoDistValue.Expression; } set { BoundaryTwoDistValue.Expression = value; } }
        public string BoundaryThreeDistValueExpression { get { return BoundaryThreeDistValue.Expression; } set { BoundaryThreeDistValue.Expression = value; } }
        public string BoundaryFourDistValueExpression { get { return BoundaryFourDistValue.Expression; } set { BoundaryFourDistValue.Expression = value; } }
        public EnumDistRef BoundaryOneDistRefValue { get { return BoundaryOneDistRef.Value; } set { BoundaryOneDistRef.Value = value; } }
        public EnumDistRef BoundaryTwoDistRefValue { get { return BoundaryTwoDistRef.Value; } set { BoundaryTwoDistRef.Value = value; } }
        public EnumDistRef BoundaryThreeDistRefValue { get { return BoundaryThreeDistRef.Value; } set { BoundaryThreeDistRef.Value = value; } }
        public EnumDistRef BoundaryFourDistRefValue { get { return BoundaryFourDistRef.Value; } set { BoundaryFourDistRef.Value = value; } }
        #endregion

        #region  Private fields
        private RelationalProperty<LengthParameter> _radius1;
        private RelationalProperty<LengthParameter> _radius2;
        private RelationalProperty<LengthParameter> _radius3;
        private RelationalProperty<LengthParameter> _radius4;
        private RelationalProperty<LengthParameter> _boundaryOneDistValue;
        private RelationalProperty<LengthParameter> _boundaryTwoDistValue;
        private RelationalProperty<LengthParameter> _boundaryThreeDistValue;
        private RelationalProperty<LengthParameter> _boundaryFourDistValue;
        private RelationalProperty<EnumParameter<EnumDistRef>> _boundaryOneDistRef;
        private RelationalProperty<EnumParameter<EnumDistRef>> _boundaryTwoDistRef;
        private RelationalProperty<EnumParameter<EnumDistRef>> _boundaryThreeDistRef;
        private RelationalProperty<EnumParameter<EnumDistRef>> _boundaryFourDistRef;
        #endregion

        #region Virtual methods
        /// <summary>
        /// The last step runs only when the parent is a Panel; with no parent or another parent
        /// type the as cast yields null and ?. skips the call.
        /// </summary>
        public override void UpdateDataFlowRelations()
        {
            AddReference(Radius1);
            AddReference(Radius2);
            AddReference(Radius3);
            AddReference(Radius4);
            AddReference(BoundaryOneDistValue);
            AddReference(BoundaryTwoDistValue);
            AddReference(BoundaryThreeDistValue);
            AddReference(BoundaryFourDistValue);
            AddReference(BoundaryOneDistRef);
            AddReference(BoundaryTwoDistRef);
            AddReference(BoundaryThreeDistRef);
            AddReference(BoundaryFourDistRef);
            (this.GetParent() as Panel)?.AddReference(this);
        }

        /// <summary>
        /// The call is dispatched on the source's type. If the source is, for example, a
        /// CircularCutOut, its CopyTo casts this LargeCutOut to CircularCutOut, gets null and
        /// returns, so nothing is copied. The scope is disposed when the block ends, also if the
        /// copy throws. A null cutout throws NullReferenceException.
        /// </summary>
        public override void CopyFrom(CutOut cutout, TransformationInfo transInfo, ICopyMappings mapping = null)
        {
            using (new InitializationScope(GetUndoRedoService(), GetDataFlowService(), GetJournalService(), GeometryAsyncService.Service, null))
            {
                cutout.CopyTo(this, transInfo);
            }
        }

        /// <summary>
        /// Returns without changes unless copyTo is a LargeCutOut, so a null or other-typed target
        /// is ignored.
        /// </summary>
        public override void CopyTo(CutOut copyTo, TransformationInfo info)
        {
            var c = copyTo as LargeCutOut;
            if (c == null) return;
            // All four reference kinds are copied first; the distance calls that follow each
            // receive the source's reference kind, not the target's.
            c.BoundaryOneDistRef.Value = BoundaryOneDistRef.Value;
            c.BoundaryTwoDistRef.Value = BoundaryTwoDistRef.Value;
            c.BoundaryThreeDistRef.Value = BoundaryThreeDistRef.Value;
            c.BoundaryFourDistRef.Value = BoundaryFourDistRef.Value;
            //sets the distance or distance related to structure
            SetDistanceValue(BoundaryOneDistValue, c.BoundaryOneDistValue, BoundaryOneDistRef, info);
            // Boundaries two to four follow the same pattern as boundary one, each matched with
            // its own distance and reference kind.
            SetDistanceValue(BoundaryTwoDistValue, c.BoundaryTwoDistValue, BoundaryTwoDistRef, info);
            SetDistanceValue(BoundaryThreeDistValue, c.BoundaryThreeDistValue, BoundaryThreeDistRef, info);
            SetDistanceValue(BoundaryFourDistValue, c.BoundaryFourDistValue, BoundaryFourDistRef, info);

            // Radii are copied as millimetre values, not as Expression text.
            c.Radius1.ValueInMillimeter = Radius1.ValueInMillimeter;
            c.Radius2.ValueInMillimeter = Radius2.ValueInMillimeter;
            c.Radius3.ValueInMillimeter = Radius3.ValueInMillimeter;
            c.Radius4.ValueInMillimeter = Radius4.ValueInMillimeter;
        }

        #endregion
    }
}
