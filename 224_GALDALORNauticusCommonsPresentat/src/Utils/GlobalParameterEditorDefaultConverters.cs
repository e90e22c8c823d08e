using GALDALOR.Nauticus.Commons.PresentationCore.Utils.GlobalParameterEditorConverters;
using QuantityTypes;
using System;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils {
    /// <summary>
    /// Has commonly used converters ready to be used with <see cref="UserControls.GlobalParameterEditor"/>.
    /// In order to dimension the output to a different type, you need to create a new converter of different type and set the output type accordingly.
    /// </summary>
    public static class GlobalParameterEditorDefaultConverters {
        /// <summary>
        /// A general converter for integers without any extra units
        /// </summary>
        public static GlobalParameterConverter GenericInteger => _genericInteger ?? (_genericInteger = new GenericNumberParameterConverter { ValueKind = ValueKind.Integer, RealDecimalPlaces = 0, RoundingMode = RoundingMode.Truncate });
        /// <summary>
        /// Backing field for the lazily built instance. After the first get, every editor using
        /// this property shares one converter object, so changing its properties affects all of
        /// them.
        /// </summary>
        private static GlobalParameterConverter _genericInteger;

        /// <summary>
        /// A general converter for real/float/double without any extra units.
        /// </summary>
        public static GlobalParameterConverter GenericReal => _genericReal ?? (_genericReal = new GenericNumberParameterConverter { ValueKind = ValueKind.Real });
        /// <summary>
        /// Decimal places and rounding are left at the converter's own defaults, unlike
        /// GenericInteger.
        /// </summary>
        private static GlobalParameterConverter _genericReal;

        //Length Converters

        /// <summary>
        /// Input - Meters; Output - Millimeters
        /// Works only on ValueKind.Real
        /// </summary>
        public static GlobalParameterConverter LengthMetersToMillimeters => _lengthMetersToMillimeters ?? (_lengthMetersToMillimeters = new LengthParameterConverter()
        {
            ValueKind = ValueKind.Real,
            InternalUnit = Length.Metre,
            DisplayUnit = Length.Millimetre,
        });
        /// <summary>
        /// Values are stored in metres and shown in millimetres, e.g. a stored 1.5 is shown as
        /// 1500.
        /// </summary>
        private static GlobalParameterConverter _lengthMetersToMillimeters;

        /// <summary>
        /// Unlimited text / No "MaximumLength" inplemented
        /// </summary>
        public static GlobalParameterConverter TextUnlimited => _textUnlimited ?? (_textUnlimited = new TextParameterConverter { MaxTextLength = 0 });
        /// <summary>
        /// A MaxTextLength of 0 is used here to mean no limit, as the summary above states.
        /// </summary>
        private static GlobalParameterConverter _textUnlimited;

        /// <summary>
        /// Unlimited text with unit as suffix.
        /// </summary>
        public static GlobalParameterConverter TextUnlimitedWithUnit => _textUnlimitedWithUnit ?? (_textUnlimitedWithUnit = new TextWithUnitParameterConverter { MaxTextLength = 0, });
        /// <summary>
        /// The same zero length setting as TextUnlimited, with the unit text added as a suffix.
        /// </summary>
        private static GlobalParameterConverter _textUnlimitedWithUnit;

        //Mass Converters

        /// <summary>
        /// Output & Input - Tonnes
        /// Works only on ValueKind.Real
        /// Real Decimal Places - 2
        /// </summary>
        public static GlobalParameterConverter MassTonne => _massTonne ?? (_massTonne = new MassParameterConverter()
        {
            InternalUnit = Mass.Tonne,
            DisplayUnit = Mass.Tonne,
            ValueKind = ValueKind.Real,
            RealDecimalPlaces = 2,
        });
        /// <summary>
        /// Stored and shown in tonnes with no scaling; only the display is cut to 2 decimals.
        /// </summary>
        private static GlobalParameterConverter _massTonne;

        //Density Converters

        /// <summary>
        /// Output & Input - Tonnes per cubic meter
        /// Works only on ValueKind.Real
        /// Real Decimal Places - 2
        /// </summary>
        public static GlobalParameterConverter DensityTonne => _densityTonne ?? (_densityTonne = new DensityParameterConverter()
        {
            InternalUnit = Density.TonnePerCubicMetre,
            DisplayUnit = Density.TonnePerCubicMetre,
            ValueKind = ValueKind.Real,
            RealDecimalPlaces = 2,
        });
        /// <summary>
        /// Stored and shown in t/m^3 with no scaling, at 2 decimals.
        /// </summary>
        private static GlobalParameterConverter _densityTonne;

        /// <summary>
        /// Output & Input - Millimeters
        /// Works only on ValueKind.Real
        /// </summary>
        public static GlobalParameterConverter LengthMillimeters => _lengthMillimeters ?? (_lengthMillimeters = new LengthParameterConverter()
        {
            ValueKind = ValueKind.Real,
            InternalUnit = Length.Millimetre,
            DisplayUnit = Length.Millimetre,
        });
        /// <summary>
        /// Stored and shown in millimetres with no scaling.
        /// </summary>
        private static GlobalParameterConverter _lengthMillimeters;

        /// <summary>
        /// Output & Input - Millimeters
        /// Works only on ValueKind.Real
        /// Real Decimal Places - 1
        /// Rounding Mode - Round
        /// </summary>
        public static GlobalParameterConverter LengthMillimetersOneDecimal => _lengthMillimetersOneDecimal ?? (_lengthMillimetersOneDecimal = new LengthParameterConverter()
        {
            ValueKind = ValueKind.Real,
            InternalUnit = Length.Millimetre,
            DisplayUnit = Length.Millimetre,
            RealDecimalPlaces = 1,
            RoundingMode = RoundingMode.Round,
        });
        /// <summary>
        /// RoundingMode Round with 1 place shows 12.34 as 12.3 and 12.35 as 12.4, where
        /// GenericInteger truncates.
        /// </summary>
        private static GlobalParameterConverter _lengthMillimetersOneDecimal;

        /// <summary>
        /// Output & Input - Meters
        /// Works only on ValueKind.Real
        /// </summary>
        public static GlobalParameterConverter LengthMetres => _lengthMetres ?? (_lengthMetres = new LengthParameterConverter()
        {
            ValueKind = ValueKind.Real,
            InternalUnit = Length.Metre,
            DisplayUnit = Length.Metre,
        });
        /// <summary>
        /// Stored and shown in metres with no scaling.
        /// </summary>
        private static GlobalParameterConverter _lengthMetres;

        /// <summary>
        /// Output & Input - Square meters
        /// Works only on ValueKind.Real
        /// Real Decimal Places - 4
        /// </summary>
        public static GlobalParameterConverter AreaCentimeters => _areaCentimeters ?? (_areaCentimeters = new AreaParameterConverter()
        {
            ValueKind = ValueKind.Real,
            RealDecimalPlaces = 4,
            InternalUnit = Area.SquareMetre,
            DisplayUnit = Area.SquareMetre,
        });
        /// <summary>
        /// The units are square metres in spite of the name; only the 4 decimal places set it apart
        /// from AreaMeters.
        /// </summary>
        private static GlobalParameterConverter _areaCentimeters;

        /// <summary>
        /// Output & Input - Square meters
        /// Works only on ValueKind.Real
        /// Real Decimal Places - 2
        /// </summary>
        public static GlobalParameterConverter AreaMeters => _areaMeters ?? (_areaMeters = new AreaParameterConverter()
        {
            ValueKind = ValueKind.Real,
            RealDecimalPlaces = 2,
            InternalUnit = Area.SquareMetre,
            DisplayUnit = Area.SquareMetre,
        });
        /// <summary>
        /// The same units as AreaCentimeters, but at 2 decimal places.
        /// </summary>
        private static GlobalParameterConverter _areaMeters;

        /// <summary>
        /// Output & Input - Cubic meters
        /// Works only on ValueKind.Real
        /// Real Decimal Places - 4
        /// </summary>
        public static GlobalParameterConverter VolumeCentimeters => _volumeCentimeters ?? (_volumeCentimeters = new VolumeParameterConverter()
        {
            ValueKind = ValueKind.Real,
            RealDecimalPlaces = 4,
            InternalUnit = Volume.CubicMetre,
            DisplayUnit = Volume.CubicMetre,
        });
        /// <summary>
        /// The units are cubic metres in spite of the name, shown at 4 decimal places.
        /// </summary>
        private static GlobalParameterConverter _volumeCentimeters;

        /// <summary>
        /// Output & Input - Meter to the power of 4
        /// Works only on ValueKind.Real
        /// Real Decimal Places - 2
        /// </summary>
        public static GlobalParameterConverter SecondMomentOfAreaCentimeters => _secondMomentOfAreaCentimeters ?? (_secondMomentOfAreaCentimeters = new SecondMomentOfAreaConverter()
        {
            ValueKind = ValueKind.Real,
            RealDecimalPlaces = 2,
            InternalUnit = SecondMomentOfArea.MetreToTheFourth,
            DisplayUnit = SecondMomentOfArea.MetreToTheFourth,
        });
        /// <summary>
        /// The units are metres to the fourth in spite of the name, shown at 2 decimal places.
        /// </summary>
        private static GlobalParameterConverter _secondMomentOfAreaCentimeters;

        /// <summary>
        /// Output & Input - Knot
        /// Works only on ValueKind.Real
        /// Real Decimal Places - 2
        /// </summary>
        public static GlobalParameterConverter VelocityKnot => _velocityKnot ?? (_velocityKnot = new VelocityParameterConverter()
        {
            InternalUnit = Velocity.Knot,
            DisplayUnit = Velocity.Knot,
            ValueKind = ValueKind.Real,
            RealDecimalPlaces = 2,
        });
        /// <summary>
        /// Stored and shown in knots with no scaling, at 2 decimal places.
        /// </summary>
        private static GlobalParameterConverter _velocityKnot;
    }
}
