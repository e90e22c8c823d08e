using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads
{
    /// <summary>
    /// Wraps one hatch-cover reaction force row; getters return NaN once the row is detached or
    /// deleted, while setters always write straight through to the row.
    /// </summary>
    public class CsisHatchCoverReactionForce : IHatchCoverReactionForce
    {
        public CHatchCoverReactionForceRow CsisRow { get; private set; }

        /// <summary>
        /// The row is stored as given; a null row makes every getter and setter throw.
        /// </summary>
        public CsisHatchCoverReactionForce(CHatchCoverReactionForceRow csisRow) { CsisRow = csisRow; }

        /// <summary>
        /// Position getters fall back to NaN rather than reading a row that left the table.
        /// </summary>
        public double xPosition
        {
            // ReSharper disable once MemberCanBePrivate.Global
            get => IsDetachedOrDeleted() ? double.NaN : CsisRow.mXPos;
            set => CsisRow.mXPos = value;
        }

        public double yPosition
        {
            get => IsDetachedOrDeleted() ? double.NaN : CsisRow.mYPos;
            set => CsisRow.mYPos = value;
        }

        public double zPosition
        {
            get => IsDetachedOrDeleted() ? double.NaN : CsisRow.mZPos;
            set => CsisRow.mZPos = value;
        }

        /// <summary>
        /// Force components follow the same NaN rule as the positions.
        /// </summary>
        public double xForce
        {
            /// <summary>X-component of force [kN].</summary>
            get => IsDetachedOrDeleted() ? double.NaN : CsisRow.mXForce;
            set => CsisRow.mXForce = value;
        }

        public double yForce
        {
            /// <summary>Y-component of force [kN].</summary>
            get => IsDetachedOrDeleted() ? double.NaN : CsisRow.mYForce;
            set => CsisRow.mYForce = value;
        }

        public double zForce
        {
            /// <summary>Z-component of force [kN].</summary>
            get => IsDetachedOrDeleted() ? double.NaN : CsisRow.mZForce;
            set => CsisRow.mZForce = value;
        }

        /// <summary>
        /// Work around for CompAndLoadsDs rows being detached (and if used in a
        /// query and beyond; get deleted!) from the dataset with all data being
        /// <see cref="System.Data.PropertyCollection.IsReadOnly"/>.
        /// <br />
        /// NOTE:
        /// If removed, `CsisHullCommands` will throw exceptions.
        /// </summary>
        private bool IsDetachedOrDeleted()
        {
            return CsisRow.RowState == System.Data.DataRowState.Detached || CsisRow.RowState == System.Data.DataRowState.Deleted;
        }
    }
}
