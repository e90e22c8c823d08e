// Stand-in for the QuantityTypes library (namespace QuantityTypes): a mass times a length, held in kilogram metres.
using System;

namespace QuantityTypes
{
    public struct MassLength : IQuantity<MassLength>, IFormattable, IComparable
    {
        private double value;

        public MassLength(double value)
        {
            this.value = value;
        }

        [Unit("kg*m", true)]
        public static MassLength KilogramMetre { get { return new MassLength(1); } }

        public double Value
        {
            get { return value; }
        }

        public static MassLength Parse(string input, IFormatProvider provider)
        {
            var unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            MassLength result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                throw new FormatException("Invalid format.");
            }

            return result;
        }

        public static MassLength operator *(double x, MassLength y)
        {
            return new MassLength(x * y.value);
        }

        public static MassLength operator *(MassLength x, double y)
        {
            return new MassLength(x.value * y);
        }

        public static MassLength operator /(MassLength x, double y)
        {
            return new MassLength(x.value / y);
        }

        public static double operator /(MassLength x, MassLength y)
        {
            return x.value / y.value;
        }

        public static MassLength operator +(MassLength x, MassLength y)
        {
            return new MassLength(x.value + y.value);
        }

        public static MassLength operator -(MassLength x, MassLength y)
        {
            return new MassLength(x.value - y.value);
        }


        public static bool operator ==(MassLength x, MassLength y)
        {
            return x.value == y.value;
        }

        public static bool operator !=(MassLength x, MassLength y)
        {
            return x.value != y.value;
        }

        public static bool operator <(MassLength x, MassLength y)
        {
            return x.value < y.value;
        }

        public static bool operator >(MassLength x, MassLength y)
        {
            return x.value > y.value;
        }

        public static bool operator <=(MassLength x, MassLength y)
        {
            return x.value <= y.value;
        }

        public static bool operator >=(MassLength x, MassLength y)
        {
            return x.value >= y.value;
        }

        public static MassLength operator -(MassLength x)
        {
            return new MassLength(-x.value);
        }

        public int CompareTo(object obj)
        {
            return value.CompareTo(((MassLength)obj).value);
        }

        public double ConvertTo(MassLength unit)
        {
            return value / unit.value;
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            return ConvertTo((MassLength)unit);
        }

        public IQuantity MultiplyBy(double x)
        {
            return new MassLength(value * x);
        }

        public IQuantity Add(IQuantity x)
        {
            return new MassLength(value + ((MassLength)x).value);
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
            return obj is MassLength other && value == other.value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
