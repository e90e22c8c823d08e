// Stand-in for the QuantityTypes library (namespace QuantityTypes): an angular frequency, held in radians per second.
using System;

namespace QuantityTypes
{
    public struct AngularFrequency : IQuantity<AngularFrequency>, IFormattable, IComparable
    {
        private double value;

        public AngularFrequency(double value)
        {
            this.value = value;
        }

        [Unit("rad/s", true)]
        public static AngularFrequency RadianPerSecond { get { return new AngularFrequency(1); } }

        [Unit("deg/s")]
        public static AngularFrequency DegreesPerSecond { get { return new AngularFrequency(System.Math.PI / 180); } }

        public double Value
        {
            get { return value; }
        }

        public static AngularFrequency Parse(string input, IFormatProvider provider)
        {
            var unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            AngularFrequency result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                throw new FormatException("Invalid format.");
            }

            return result;
        }

        public static AngularFrequency operator *(double x, AngularFrequency y)
        {
            return new AngularFrequency(x * y.value);
        }

        public static AngularFrequency operator *(AngularFrequency x, double y)
        {
            return new AngularFrequency(x.value * y);
        }

        public static AngularFrequency operator /(AngularFrequency x, double y)
        {
            return new AngularFrequency(x.value / y);
        }

        public static double operator /(AngularFrequency x, AngularFrequency y)
        {
            return x.value / y.value;
        }

        public static AngularFrequency operator +(AngularFrequency x, AngularFrequency y)
        {
            return new AngularFrequency(x.value + y.value);
        }

        public static AngularFrequency operator -(AngularFrequency x, AngularFrequency y)
        {
            return new AngularFrequency(x.value - y.value);
        }


        public static bool operator ==(AngularFrequency x, AngularFrequency y)
        {
            return x.value == y.value;
        }

        public static bool operator !=(AngularFrequency x, AngularFrequency y)
        {
            return x.value != y.value;
        }

        public static bool operator <(AngularFrequency x, AngularFrequency y)
        {
            return x.value < y.value;
        }

        public static bool operator >(AngularFrequency x, AngularFrequency y)
        {
            return x.value > y.value;
        }

        public static bool operator <=(AngularFrequency x, AngularFrequency y)
        {
            return x.value <= y.value;
        }

        public static bool operator >=(AngularFrequency x, AngularFrequency y)
        {
            return x.value >= y.value;
        }

        public static AngularFrequency operator -(AngularFrequency x)
        {
            return new AngularFrequency(-x.value);
        }

        public int CompareTo(object obj)
        {
            return value.CompareTo(((AngularFrequency)obj).value);
        }

        public double ConvertTo(AngularFrequency unit)
        {
            return value / unit.value;
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            return ConvertTo((AngularFrequency)unit);
        }

        public IQuantity MultiplyBy(double x)
        {
            return new AngularFrequency(value * x);
        }

        public IQuantity Add(IQuantity x)
        {
            return new AngularFrequency(value + ((AngularFrequency)x).value);
        }

        public void SetFromString(string s, IUnitProvider provider)
        {
            value = Parse(s, provider).value;
        }

        public override string ToString()
        {
            return ToString(null, UnitProvider.Default);
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            var unitProvider = formatProvider as IUnitProvider ?? UnitProvider.Default;
            return unitProvider.Format(format, formatProvider, this);
        }

        public override bool Equals(object obj)
        {
            return obj is AngularFrequency other && value == other.value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
