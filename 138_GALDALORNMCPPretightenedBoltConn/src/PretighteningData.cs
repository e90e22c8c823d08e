/*
 * Holds the pretightening inputs for the bolt calculation: tightening torque, two friction
 * coefficients, and a chord or an angle of displacement. The attributes mark each input as larger
 * than zero and give its label, symbol and help text. The Validate override adds one rule that
 * spans two fields: chord and angle may not both be set.
 */
using System.Linq.Expressions;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.PretightenedBoltConnection
{
    public class PretighteningData : NotifyPropertyChangedBase
    {
        [LargerThanZero]
        [ParameterDescription(DisplayName = "Tightening torque", Symbol = "M<sub>t</sub>",
            Description = "Optional. Only required if pretightening is specified by torque.")]
        public MomentOfForce TighteningTorque { get; set; }

        [LargerThanZero]
        [ParameterDescription(DisplayName = "Friction coefficient, threads", Symbol = "μ<sub>g</sub>",
            Description =
                "Only required if pretightening is specified by torque, and advanced calculation method is applied.")]
        public double? FrictionCoefficientOfThread { get; set; }

        [LargerThanZero]
        [ParameterDescription(DisplayName = "Friction coefficient, nut / base material", Symbol = "μ<sub>k</sub>")]
        public double? FrictionCoefficientOfBase { get; set; }

        [LargerThanZero]
        [ParameterDescription(DisplayName = "Chord displacement", Symbol = "S",
            Description =
                "Only required if pretightening is specified by torque, and advanced calculation method is applied.",
            ValidationScope = "ChordOrAngle")]
        public Length ChordDisplacement { get; set; }

        [LargerThanZero]
        [ParameterDescription(DisplayName = "Angle of displacement", Symbol = "α",
            Description =
                "In order to plot bolt diagrams, S or a must be given (use dummy a=1 if not known)",
            ValidationScope = "ChordOrAngle")]
        public Angle AngleOfDisplacement { get; set; }

        /// <summary>
        /// Runs once per property name. Only a check of ChordDisplacement or AngleOfDisplacement
        /// can report the conflict, so the same message appears on whichever of the two is being
        /// validated. Every other property, and every other combination of values, returns an empty
        /// string.
        /// </summary>
        protected override string Validate(string propertyName)
        {

            if (ReflectionHelper.GetName(() => ChordDisplacement) == propertyName
                || ReflectionHelper.GetName(() => AngleOfDisplacement) == propertyName)
            {
                // Null means not entered, so setting just one of the two, or neither, passes.
                if (ChordDisplacement != null && AngleOfDisplacement != null)
                {
                    return FormatError("{0} and {1} cannot be both specified", () => ChordDisplacement, () => AngleOfDisplacement);
                }
            }
            return string.Empty;
        }
    }
}
