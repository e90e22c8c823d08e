/*
 * Models a circular cut-out with a diameter and two boundary distances, each paired with an
 * EnumDistRef reference kind. UpdateDataFlowRelations registers these parameters and, for a Panel
 * parent, the cut-out itself. CopyFrom fills this cut-out by running the source's own CopyTo
 * inside an InitializationScope.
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
    public sealed partial class CircularCutOut : CutOut
    {
        #region Constructors
        public CircularCutOut() { }
        public CircularCutOut(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Forwards to the Expression text of Diameter; the two boundary expression properties
        /// below do the same for their distances.
        /// </summary>
        public string DiameterExpression { get { return Diameter.Expression; } set { Diameter.Expression = value; } }
        public string BoundaryOneDistValueExpression { get { return BoundaryOneDistValue.Expression; } set { BoundaryOneDistValue.Expression = value; } }
        public string BoundaryTwoDistValueExpression { get { return BoundaryTwoDistValue.Expression; } set { BoundaryTwoDistValue.Expression = value; } }
        /// <summary>
        /// Forwards to the Value of the reference-kind parameter that CopyTo copies and passes on
        /// to SetDistanceValue.
        /// </summary>
        public EnumDistRef BoundaryOneDistRefValue { get { return BoundaryOneDistRef.Value; } set { BoundaryOneDistRef.Value = value; } }
        public EnumDistRef BoundaryTwoDistRefValue { get { return BoundaryTwoDistRef.Value; } set { BoundaryTwoDistRef.Value = value; } }
        #endregion

        #region Private fields
        private RelationalProperty<LengthParameter> _diameter;
        private RelationalProperty<LengthParameter> _boundaryOneDistValue;
        private RelationalProperty<LengthParameter> _boundaryTwoDistValue;
        private RelationalProperty<EnumParameter<EnumDistRef>> _boundaryOneDistRef;
        private RelationalProperty<EnumParameter<EnumDistRef>> _boundaryTwoDistRef;
        #endregion

        #region Virtual methods
        /// <summary>
        /// The last step runs only when the parent is a Panel; with no parent or another parent
        /// type the as cast yields null and ?. skips the call.
        /// </summary>
        public override void UpdateDataFlowRelations()
        {
            AddReference(Diameter);

            AddReference(BoundaryOneDistValue);
            AddReference(BoundaryTwoDistValue);
            AddReference(BoundaryOneDistRef);
            AddReference(BoundaryTwoDistRef);
            (this.GetParent() as Panel)?.AddReference(this);
        }

        /// <summary>
        /// The source's CopyTo runs with this as target, so a source of another cut-out type casts
        /// this to its own type, gets null and copies nothing. A null cutout throws
        /// NullReferenceException.
        /// </summary>
        public override void CopyFrom(CutOut cutout, TransformationInfo transInfo, ICopyMappings mapping = null)
        {
            using (new InitializationScope(GetUndoRedoService(), GetDataFlowService(), GetJournalService(), GeometryAsyncService.Service, null))
            {
                cutout.CopyTo(this, transInfo);
            }
        }

        /// <summary>
        /// Returns without changes unless copyTo is a CircularCutOut. Diameter is copied as its
        /// millimetre value, not as Expression text.
        /// </summary>
        public override void CopyTo(CutOut copyTo, TransformationInfo info)
        {
            var c = copyTo as CircularCutOut;
            if (c == null) return;
            c.Diameter.ValueInMillimeter = Diameter.ValueInMillimeter;
            c.BoundaryOneDistRef.Value = BoundaryOneDistRef.Value;
            c.BoundaryTwoDistRef.Value = BoundaryTwoDistRef.Value;
            //sets the distance or distance related to structure
            SetDistanceValue(BoundaryOneDistValue, c.BoundaryOneDistValue, BoundaryOneDistRef, info);
            SetDistanceValue(BoundaryTwoDistValue, c.BoundaryTwoDistValue, BoundaryTwoDistRef, info);
        }

        #endregion
    }
}
