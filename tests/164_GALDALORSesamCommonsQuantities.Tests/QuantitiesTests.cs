/*
 * These tests check the quantities library's text, unit and geometry conversions against fixed
 * numbers. Each method builds values in metres or in a chosen unit and converts them with Parse,
 * XmlValue or a TypeConverter. Then it checks the result against hand-traced values or an expected
 * exception. The tests share only the Millimetre unit and run in any order.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using GALDALOR.Sesam.Commons.Quantities;
using OBBEBEX.One.Geometry;
using QuantityTypes;
using Xunit;

namespace GALDALOR.Sesam.Commons.Quantities.Tests
{
    public class QuantitiesTests
    {
        /// <summary>
        /// A length of 0.001 in the base unit, passed wherever a method takes a unit, so values
        /// given in millimetres are scaled to and from metres.
        /// </summary>
        private static readonly Length Millimetre = new Length(0.001);

        [Fact]
        public void Position3D_RoundTripsThroughXmlValueAndParsesTwoComponents()
        {
            var position = new Position3D(1.5, -2, 3);
            // Assigning XmlValue parses the text back, so copy must equal position component by
            // component.
            var copy = new Position3D { XmlValue = position.XmlValue };
            Assert.Equal("1.5 m, -2 m, 3 m", position.XmlValue);
            Assert.Equal(position.ToPoint3D(), copy.ToPoint3D());

            // A missing third component is read as zero, so "4 5" gives (4, 5, 0). Blank text
            // gives an undefined position, and a single component is rejected.
            var flat = Position3D.Parse("4 5", CultureInfo.InvariantCulture);
            Assert.Equal(new Point3D(4, 5, 0), flat.ToPoint3D());
            Assert.True(Position3D.IsUndefined(Position3D.Parse(" ", CultureInfo.InvariantCulture)));
            Assert.Throws<FormatException>(() => Position3D.Parse("7", CultureInfo.InvariantCulture));
        }

        [Fact]
        public void Direction3D_UsesSemicolonWhereDecimalIsComma()
        {
            var german = CultureInfo.GetCultureInfo("de-DE");
            var converter = TypeDescriptor.GetConverter(typeof(Direction3D));
            // In de-DE the comma is the decimal sign, so components are split on semicolons, and
            // formatting writes them back the same way.
            var direction = (Direction3D)converter.ConvertFrom(null, german, "1,5 m; 2 m; 0 m");

            Assert.Equal(1.5, direction.X.Value);
            Assert.Equal("1,5 m; 2 m; 0 m", converter.ConvertTo(null, german, direction, typeof(string)));
        }

        [Fact]
        public void UnitConversions_PositionDifferenceAndTranslation()
        {
            // (3000, 4000, 5000) mm becomes (3, 4, 5) m. Subtracting (1, 1, 1) m gives (2, 3, 4)
            // m, read back as (2000, 3000, 4000) mm.
            var a = new Point3D(3000, 4000, 5000).ToPosition3D(Millimetre);
            var b = new Position3D(1, 1, 1);

            var difference = a - b;
            Assert.Equal(new Vector3D(2000, 3000, 4000), difference.ToVector3D(Millimetre));
            Direction3D? translation = difference;
            Assert.Equal(new Point3D(2, 3, 4), translation.ToTranslationMatrix3D(Length.Metre).Transform(new Point3D(0, 0, 0)));
            // A null direction yields the identity matrix, so the point (1, 1, 1) is not moved.
            Assert.Equal(Matrix3D.Identity.Transform(new Point3D(1, 1, 1)), ((Direction3D?)null).ToTranslationMatrix3D(Length.Metre).Transform(new Point3D(1, 1, 1)));

            var box = new Rectangle3D(new Rect3D(0, 0, 0, 2, 3, 4), Millimetre);
            // The Z size is 4 mm, which is 0.004 m.
            Assert.Equal(0.004, box.SizeZ.Value, 12);
        }

        [Fact]
        public void LengthAngle_ParsesUnitsAndFormatsInDefaultUnit()
        {
            var fromFeet = LengthAngle.Parse("2 ft*rad", CultureInfo.InvariantCulture);
            // 2 ft*rad is 2 × 0.3048 = 0.6096 m*rad. The value is stored in the default unit,
            // which is also how ToString prints it.
            Assert.Equal(0.6096, fromFeet.Value, 12);
            Assert.Equal(2, fromFeet.ConvertTo(LengthAngle.FootRadian), 12);
            Assert.Equal("0.6096 m*rad", fromFeet.ToString(null, CultureInfo.InvariantCulture));
            Assert.Throws<FormatException>(() => LengthAngle.Parse("2 furlong", CultureInfo.InvariantCulture));

            Assert.Equal(1.0, LengthAngle.Multiply(new Length(2), new Angle(0.5)).Value);
            Assert.Equal(6.0, TorqueAngle.Multiply(new Torque(3), new Angle(2)).Value);
            // Adding a plain Length to a LengthAngle mixes units, and the test requires an
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => fromFeet.Add(new Length(1)));
        }
    }
}
