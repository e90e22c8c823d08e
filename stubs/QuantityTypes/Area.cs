// Stand-in for the QuantityTypes library (namespace QuantityTypes): an area, held in square metres.
using System;

namespace QuantityTypes
{
    public struct Area : IQuantity<Area>, IFormattable, IComparable
    {
        private double value;

        public Area(double value)
        {
            this.value = value;
        }

        [Unit("m^2", true)]
        public static Area SquareMetre { get { return new Area(1); } }

        [Unit("ft^2")]
        public static Area SquareFoot { get { return new Area(0.09290304); } }

        public double Value
        {
            get { return value; }
        }

        public static Area Parse(string input, IFormatProvider provider)
        {
            var unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            Area result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                throw new FormatException("Invalid format.");
            }

            return result;
        }

        public static Area operator *(double x, Area y)
        {
            return new Area(x * y.value);
        }

        public static Area operator *(Area x, double y)
        {
            return new Area(x.value * y);
        }

        public static Area operator /(Area x, double y)
        {
            return new Area(x.value / y);
        }

        public static double operator /(Area x, Area y)
        {
            return x.value / y.value;
        }

        public static Area operator +(Area x, Area y)
        {
            return new Area(x.value + y.value);
        }

        public static Area operator -(Area x, Area y)
        {
            return new Area(x.value - y.value);
        }


        public static bool operator ==(Area x, Area y)
        {
            return x.value == y.value;
        }

        public static bool operator !=(Area x, Area y)
        {
            return x.value != y.value;
        }

        public static bool operator <(Area x, Area y)
        {
            return x.value < y.value;
        }

        public static bool operator >(Area x, Area y)
        {
            return x.value > y.value;
        }

        public static bool operator <=(Area x, Area y)
        {
            return x.value <= y.value;
        }

        public static bool operator >=(Area x, Area y)
        {
            return x.value >= y.value;
        }

        public static Area operator -(Area x)
        {
            return new Area(-x.value);
        }

        public static Volume operator *(Area x, Length y)
        {
            return new Volume(x.Value * y.Value);
        }

        public static Length operator /(Area x, Length y)
        {
            return new Length(x.Value / y.Value);
        }

        public int CompareTo(object obj)
        {
            return value.CompareTo(((Area)obj).value);
        }

        public double ConvertTo(Area unit)
        {
            return value / unit.value;
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            return ConvertTo((Area)unit);
        }

        public IQuantity MultiplyBy(double x)
        {
            return new Area(value * x);
        }

        public IQuantity Add(IQuantity x)
        {
            return new Area(value + ((Area)x).value);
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
            return obj is Area other && value == other.value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
