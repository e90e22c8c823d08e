using GALDALOR.Commons.Mathematics;
using System;
using System.Linq;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    public class AngularDataSet<TData>
    {
        readonly Interpolation interpolation;
        TData[] dataPoints;

        public AngularDataSet(TData[] dataPoints, Func<TData, double> angleSelector, Func<TData, double> valueSelector)
        {
            // The setter copies the array and resets the range to 0..360, so the angles are taken
            // to be in degrees.
            this.DataPoints = dataPoints;

            // The interpolation is built only once here. Assigning DataPoints later does not
            // rebuild it, so lookups keep using the original data.
            interpolation = new Interpolation(
                this.DataPoints.Select(r => angleSelector(r)).ToArray(),
                this.DataPoints.Select(valueSelector).ToArray());
        }

        /// <summary>
        /// Values come from a function of each point's angle rather than from the point itself.
        /// </summary>
        public AngularDataSet(TData[] dataPoints, Func<TData, double> angleSelector, Func<double, double> selectorFunction)
        {
            this.DataPoints = dataPoints;

            interpolation = new Interpolation(
                this.DataPoints.Select(r => angleSelector(r)).ToArray(),
                this.DataPoints.Select(r => selectorFunction(angleSelector(r))).ToArray());
        }

        public TData[] DataPoints
        {
            get
            {
                return dataPoints;
            }
            set
            {
                this.dataPoints = value.ToArray();
                MinimumAngle = 0;
                MaximumAngle = 360;
            }
        }

        public double MinimumAngle { get; private set; }
        public double MaximumAngle { get; private set; }

        public double GetValueAt(double angleDeg)
        {
            return interpolation.GetValue(angleDeg);
        }

        public double GetDerivative(double angleDeg)
        {
            return interpolation.GetDerivative(angleDeg);
        }

        public double GetArea(double fromAngleDeg, double toAngleDeg)
        {
            return interpolation.GetArea(fromAngleDeg, toAngleDeg);
        }

        public double[] GetZeroCrossingAngles(double fromAngleDeg, double toAngleDeg)
        {
            // The identity function finds the angles where the interpolated value is zero.
            return interpolation.GetZeroCrossings(x => x, fromAngleDeg, toAngleDeg);
        }

        public double[] GetCrossingAngles(double value, double fromAngleDeg, double toAngleDeg)
        {
            // Shifting the curve by value turns a level crossing into a zero crossing.
            return interpolation.GetZeroCrossings(x => x - value, fromAngleDeg, toAngleDeg);
        }

        public double[] GetIntercepts(Func<double, double> angularCurve, double fromAngleDeg, double toAngleDeg)
        {
            return interpolation.GetIntercepts(x => angularCurve(x), fromAngleDeg, toAngleDeg);
        }

        public double GetMaximum(double lowerAngle, double upperAngle)
        {
            return interpolation.MaximizeFunction(x => x, lowerAngle, upperAngle);
        }

        public double GetMinimum(double lowerAngle, double upperAngle)
        {
            return interpolation.MinimizeFunction(x => x, lowerAngle, upperAngle);
        }
    }
}
