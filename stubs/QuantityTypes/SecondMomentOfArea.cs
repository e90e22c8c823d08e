// Stand-in for the QuantityTypes library (namespace QuantityTypes): a second moment of area, held in metres to the fourth.
using System;

namespace QuantityTypes
{
    public struct SecondMomentOfArea : IQuantity<SecondMomentOfArea>, IFormattable, IComparable
    {
        private double value;

        public SecondMomentOfArea(double value)
        {
            this.value = value;
        }

        [Unit("m^4", true)]
        public static SecondMomentOfArea MetreToTheFourth { get { return new SecondMomentOfArea(1); } }

        public double Value
        {
            get { return value; }
        }

        public static SecondMomentOfArea Parse(string input, IFormatProvider provider)
        {
            var unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            SecondMomentOfArea result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                throw new FormatException("Invalid format.");
            }

            return result;
        }

        public static SecondMomentOfArea operator *(double x, SecondMomentOfArea y)
        {
            return new SecondMomentOfArea(x * y.value);
        }

        public static SecondMomentOfArea operator *(SecondMomentOfArea x, double y)
        {
            return new SecondMomentOfArea(x.value * y);
        }

        public static SecondMomentOfArea operator /(SecondMomentOfArea x, double y)
        {
            return new SecondMomentOfArea(x.value / y);
        }

        public static double operator /(SecondMomentOfArea x, SecondMomentOfArea y)
        {
            return x.value / y.value;
        }

        public static SecondMomentOfArea operator +(SecondMomentOfArea x, SecondMomentOfArea y)
        {
            return new SecondMomentOfArea(x.value + y.value);
        }

        public static SecondMomentOfArea operator -(SecondMomentOfArea x, SecondMomentOfArea y)
        {
            return new SecondMomentOfArea(x.value - y.value);
        }


        public static bool operator ==(SecondMomentOfArea x, SecondMomentOfArea y)
        {
            return x.value == y.value;
        }

        public static bool operator !=(SecondMomentOfArea x, SecondMomentOfArea y)
        {
            return x.value != y.value;
        }

        public static bool operator <(SecondMomentOfArea x, SecondMomentOfArea y)
        {
            return x.value < y.value;
        }

        public static bool operator >(SecondMomentOfArea x, SecondMomentOfArea y)
        {
            return x.value > y.value;
        }

        public static bool operator <=(SecondMomentOfArea x, SecondMomentOfArea y)
        {
            return x.value <= y.value;
        }

        public static bool operator >=(SecondMomentOfArea x, SecondMomentOfArea y)
        {
            return x.value >= y.value;
        }

        public static SecondMomentOfArea operator -(SecondMomentOfArea x)
        {
            return new SecondMomentOfArea(-x.value);
        }

        public int CompareTo(object obj)
        {
            return value.CompareTo(((SecondMomentOfArea)obj).value);
        }

        public double ConvertTo(SecondMomentOfArea unit)
        {
            return value / unit.value;
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            return ConvertTo((SecondMomentOfArea)unit);
        }

        public IQuantity MultiplyBy(double x)
        {
            return new SecondMomentOfArea(value * x);
        }

        public IQuantity Add(IQuantity x)
        {
            return new SecondMomentOfArea(value + ((SecondMomentOfArea)x).value);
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
            return obj is SecondMomentOfArea other && value == other.value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
