/*
 * Holds the shared extent data for spaces and sorts them by position. Each space wraps a
 * BoundingBox and a DimensionSequence. MinPoint and MaxPoint read corner coordinates from the box,
 * and the PointF helpers project those corners onto two chosen dimensions. Subclasses answer type
 * queries and add matching compartments to a list the caller supplies. SpaceComparer orders spaces
 * by how far their nearest X edge and nearest Y edge lie from zero, comparing either X first or Y
 * first.
 */
using System;
using System.Drawing;

namespace GALDALOR.BRIX.BRUM
{
    public abstract class AbstractSpace
    {
        #region Attributes
        protected BoundingBox box;
        private DimensionSequence sequence;
        #endregion

        #region Constructors
        public AbstractSpace(BoundingBox boundingBox, DimensionSequence sequence)
		{
            box = boundingBox;
            this.sequence = sequence;
        }

        /// <summary>
        /// Leaves box null, so Box must be set before MaxPoint, MinPoint or the comparer are used,
        /// or they throw NullReferenceException.
        /// </summary>
        public AbstractSpace(DimensionSequence sequence)
		{
            this.sequence = sequence;
        }
        #endregion

        #region Properties
        public DimensionSequence Sequence
		{
            get { return sequence; }
        }

        public BoundingBox Box
		{
            get { return box; }
            set { box = value; }
        }

        public Point3D MaxPoint
		{
            // Builds a new Point3D from the box's first X pair on each read, so later changes to
            // the box show on the next read.
            get { return new Point3D(box.MaxX, box.MaxY, box.MaxZ); }
        }

        public Point3D MinPoint
		{
            get { return new Point3D(box.MinX, box.MinY, box.MinZ); }
        }
        #endregion

        #region Methods
        public PointF GetMaxPointF(Dimension x, Dimension y)
		{
            // Projects the max corner onto the two requested dimensions; for example, x=X and y=Z
            // gives (MaxX, MaxZ).
            return new PointF(MaxPoint.GetValue(x), MaxPoint.GetValue(y));
        }

        public PointF GetMinPointF(Dimension x, Dimension y)
		{
            return new PointF(MinPoint.GetValue(x), MinPoint.GetValue(y));
        }

        public abstract void FindCompartmentsOfType(System.Collections.ArrayList compartmentstonumber, string type);

        public abstract int NumberOfSubCompartments(ref int i);

        public abstract bool HasType(string type);
        #endregion

        #region IComparer Classes
        /// <summary>
        /// Comparer for sorting space objects, either longitudinally first or transversely first.
        /// </summary>
        public class SpaceComparer : System.Collections.IComparer
        {
            private int multiplier;
            private bool longitudinal;

            /// <summary>
            /// invert sets multiplier to -1, which flips every non-zero result; longitudinal picks
            /// which axis is compared first.
            /// </summary>
            public SpaceComparer(bool invert, bool longitudinal)
            {
                if (invert)
                    multiplier = -1;
                else
                    multiplier = 1;

                //Are we looking longitudinally or transversely
                this.longitudinal = longitudinal;
            }

            public int Compare(object x, object y)
            {
                // Without inversion, nulls sort after spaces; with inversion, they sort before
                // them.
                if (x == null && y == null)
                    return 0;
                else if (x == null)
                    return multiplier;
                else if (y == null)
                    return -1 * multiplier;

                AbstractSpace first = x as AbstractSpace;
                AbstractSpace second = y as AbstractSpace;

                if (first == null || second == null)
                    throw new Exception("One of the parameters to the sort function was neither null nor an AbstractSpace!");

                double firstX = LongitudinalPosition(first);
                double secondX = LongitudinalPosition(second);
                // Rounding to one decimal treats transverse positions less than 0.05 apart as
                // level. For example, 1.23 and 1.26 differ by -0.03, which rounds to 0, so the
                // other axis decides.
                double transverseDifference = Math.Round(TransversePosition(first) - TransversePosition(second), 1);

                // Without inversion, a smaller X position returns 1, so spaces run from the
                // largest X position to the smallest, e.g. 20 before 10. Ties then run from the
                // larger transverse position to the smaller.
                if (longitudinal)
                {
                    //first check longitudinal numbers (ignore starboard and port etc.)
                    if (firstX < secondX)
                        return multiplier;
                    if (firstX > secondX)
                        return -1 * multiplier;

                    //then check transverse numbers.
                    if (transverseDifference < 0)
                        return multiplier;
                    if (transverseDifference > 0)
                        return -1 * multiplier;

                    return 0;
                }

                //first check transverse numbers.
                if (transverseDifference < 0)
                    return -1 * multiplier;
                // Transverse-first mode reverses the Y order: without inversion, smaller
                // transverse positions come first, and then larger X positions come first.
                if (transverseDifference > 0)
                    return multiplier;

                //then check longitudinal numbers (ignore starboard and port etc.)
                if (firstX < secondX)
                    return multiplier;
                if (firstX > secondX)
                    return -1 * multiplier;

                return 0;
            }

            private static double LongitudinalPosition(AbstractSpace space)
            {
                // Uses the smaller absolute value of the two X edges. For example, MinX -4 and
                // MaxX 2 give 2, so boxes mirrored about zero get the same position.
                return Math.Min(Math.Abs(space.Box.MinX), Math.Abs(space.Box.MaxX));
            }

            private static double TransversePosition(AbstractSpace space)
            {
                // Same rule on the Y edges, so port and starboard mirrors compare as level.
                return Math.Min(Math.Abs(space.Box.MaxY), Math.Abs(space.Box.MinY));
            }
        }
        #endregion
    }
}
