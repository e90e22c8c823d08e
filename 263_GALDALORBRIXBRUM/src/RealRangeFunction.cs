/*
 * RealRangeFunction is an associative function that stores a real-valued lower and upper bound and
 * a phenomenon type. The bounds default to Double.MinValue and Double.MaxValue, so an unset range
 * spans every finite double. Each property calls Load before reading or writing its field and
 * calls markDirty after a write.
 */
using System;

namespace GALDALOR.BRIX.BRUM
{
    public class RealRangeFunction : AssociativeFunction
    {
        private PhenomenonType phenomenonType;
        /// <summary>
        /// Double.MinValue is the most negative finite double, not the smallest positive one.
        /// </summary>
        private double lowerbound = Double.MinValue;
        private double upperbound = Double.MaxValue;

        public RealRangeFunction(Guid anOid, IUnitOfWork unitOfWork) : base(anOid, unitOfWork) { }
        public RealRangeFunction(Guid anOid, string aName, string aDescription, IUnitOfWork unitOfWork) : base(anOid, aName, aDescription, unitOfWork) {}
        public RealRangeFunction(string aName, IUnitOfWork unitOfWork) : base(aName, unitOfWork) { }

        /// <summary>
        /// The lower bound of the range
        /// </summary>
        public double LowerBound
        {
            get
            {
                Load();
                return lowerbound;
            }
            set
            {
                Load();
                lowerbound = value;
                markDirty();
            }
        }

        /// <summary>
        /// The upper bound of the range
        /// </summary>
        public double UpperBound
        {
            get
            {
                Load();
                return upperbound;
            }
            set
            {
                Load();
                upperbound = value;
                markDirty();
            }
        }

        public PhenomenonType PhenomenonType
        {
            get
            {
                Load();
                return phenomenonType;
            }
            set
            {
                Load();
                phenomenonType = value;
                markDirty();
            }
        }
    }
}
