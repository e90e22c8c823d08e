/*
 * Linearly interpolates values stored in an array of any rank on a regular grid, where each axis
 * spans its lower to its upper bound. The constructor derives one cell size per axis. Interpolate
 * locates the cell holding the point, starts from the value at that cell's lower corner, and adds
 * for each axis the slope towards the next node along that axis times the point's offset. The
 * caller's selector turns each stored element into a double.
 */
using System;

namespace GALDALOR.Commons.Mathematics
{
    public class PeriodicDataGrid<T> : IMultiDimensionalInterpolation<T>
    {
        private readonly int dimensions;
        private readonly Array data;
        private readonly double[] lowerBounds;
        private readonly double[] cellSizes;

        public PeriodicDataGrid(Array data, double[] lowerBounds, double[] upperBounds)
        {
            dimensions = data.Rank;
            this.data = data;
            this.lowerBounds = lowerBounds;
            cellSizes = new double[dimensions];

            if (lowerBounds.Length != dimensions) throw new ArgumentException("Wrong number of lower bound values given. Number of values must match the rank of the data array");
            if (upperBounds.Length != dimensions) throw new ArgumentException("Wrong number of upper bound values given. Number of values must match the rank of the data array");
            // Cell size is the bound span divided by the number of gaps: bounds 0 and 10 with 5
            // nodes give 2.5.
            for (int i = 0; i < dimensions; i++)
            {
                var length = this.data.GetLength(i);

                // A single node along an axis requires equal bounds and gets cell size 0.
                // Interpolate then keeps index 0 on that axis, and the axis adds nothing.
                if (length == 1)
                {
                    if (!this.lowerBounds[i].Equals(upperBounds[i])) throw new ArgumentException(
                        String.Format("Upper and lower bounds of dimension {0} of array must be equal because array has length 1 in this dimension", i));
                    cellSizes[i] = 0;

                }
                else cellSizes[i] = (upperBounds[i] - lowerBounds[i]) / (length - 1);
            }

        }



        public double Interpolate(Func<T, double> functionValueSelection, params double[] point)
        {
            int[] testIndex = new int[dimensions];
            for (int i = 0; i < dimensions; i++)
            {
                var cellSize = cellSizes[i];
                if (cellSize.Equals(0)) testIndex[i] = 0;
                else
                {
                    // Points outside the grid are clamped to the first or last cell, so that edge
                    // cell's slope extrapolates them. With lower bound 0 and cell size 2.5, the
                    // point 6 gives index floor(2.4) = 2.
                    testIndex[i] = (int)Math.Floor((point[i] - lowerBounds[i]) / cellSize);
                    if (testIndex[i] < 0) testIndex[i] = 0;
                    else if (testIndex[i] >= data.GetLength(i) - 1) testIndex[i] = data.GetLength(i) - 2;
                }
            }

            var value0 = (T)data.GetValue(testIndex);
            var func0 = functionValueSelection(value0);
            double valueSum = func0;

            // Only neighbours along one axis at a time are read, never diagonal ones. For the
            // point 6 above, dy = 6 - 5 = 1, which adds (f(node 3) - f(node 2)) / 2.5.
            for (int i = 0; i < dimensions; i++)
            {
                var cellSize = cellSizes[i];
                if (cellSize.Equals(0)) continue;

                testIndex[i]++;
                var value1 = (T)data.GetValue(testIndex);
                testIndex[i]--;
                var func1 = functionValueSelection(value1);
                var dy = point[i] - (lowerBounds[i] + cellSize * testIndex[i]);
                valueSum += (func1 - func0) / cellSize * dy;
            }

            return valueSum;
        }
    }
}
