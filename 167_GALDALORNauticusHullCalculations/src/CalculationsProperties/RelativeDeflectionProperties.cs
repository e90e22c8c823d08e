
/*
 * Declares the relative-deflection settings as nine CalcProperty entries. These cover the
 * displacement mode, stringer design and double-hull switches, stringer and frame section values,
 * a cross-tie count, and two z distances. The base class enumerates them and resolves them by key.
 */
namespace GALDALOR.Nauticus.Hull.Calculations.CalculationsProperties
{
    public class RelativeDeflectionProperties: CalculationPropertiesBase
    {
        /// <summary>
        /// This key is the same as the one in the CSRH RelativeDeflectionProperties, but here its
        /// value is the string "Skip".
        /// </summary>
        public const string RelativeDisplacements = /* Localizable */"RelDispl";

        /// <summary>
        /// The bool defaults are true for stringer design and false for including double-hull
        /// stress.
        /// </summary>
        public const string IsDesignWithStringers = "IsDesignWithStringers";

        public const string IsDoubleHullStressToBeIncluded = "IsDoubleHullStressToBeIncluded";

        public const string PlateFlangeWidthOfHorizontalStringer = "PlateFlangeWidthOfHorizontalStringer";

        public const string MomentOfInertiaOfLongitudinalStringer = "MomentOfInertiaOfLongitudinalStringer";

        public const string MomentOfInertiaOfTransverseFrame = "MomentOfInertiaOfTransverseFrame";

        /// <summary>
        /// This entry holds an int 0, while the section values hold the double 0.0. Unboxing the
        /// looked-up object as double would throw InvalidCastException for the int.
        /// </summary>
        public const string NumberOfCrossTies = "NumberOfCrossTies";

        /// <summary>
        /// Both distances hold the double -1.0.
        /// </summary>
        public const string Distance_z_b1 = "Distance_z_b1";
        public const string Distance_z_b2 = "Distance_z_b2";

        /// <summary>
        /// Enumeration follows the array order, not the order of the constants:
        /// IsDoubleHullStressToBeIncluded comes after NumberOfCrossTies here even though its
        /// constant is declared earlier.
        /// </summary>
        protected override CalcProperty[] DefaultProperties
        {
            get
            {
                // A new array is built on each read, so changes to returned CalcProperty objects
                // do not carry over to the next enumeration.
                return

                    new[]
                    {
                        new CalcProperty(RelativeDisplacements
                            , false,
                            "Relative displacements"
                            ,/*Localizable*/"Skip"
                            ), 
                            new CalcProperty(IsDesignWithStringers
                            ,false
                            ,""//description
                            ,true),
                        new CalcProperty(PlateFlangeWidthOfHorizontalStringer
                            ,false
                            ,""//description
                            ,0.0),
                        new CalcProperty(MomentOfInertiaOfLongitudinalStringer
                            ,false
                            ,""//description
                            ,0.0),
                        new CalcProperty(MomentOfInertiaOfTransverseFrame
                            ,false
                            ,""//description
                            ,0.0),
                        new CalcProperty(NumberOfCrossTies
                            ,false
                            ,""//description
                            ,0),
                        new CalcProperty(IsDoubleHullStressToBeIncluded
                            ,false
                            ,""//description
                            ,false),
                        new CalcProperty(Distance_z_b1
                            ,false
                            ,""//description
                            ,-1.0),
                        new CalcProperty(Distance_z_b2
                            ,false
                            ,""//description
                            ,-1.0)

                    };
            }
        }
    }
}
