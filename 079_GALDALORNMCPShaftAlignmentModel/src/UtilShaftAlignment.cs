/*
 * Gathers the category names and description texts that element properties reference in their
 * attributes, so all elements share one set of groups and wording.
 */
namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// Property-grid categories and descriptions shared by the shaft alignment elements. The leading
    /// carriage returns order the categories as the other elements' category strings do.
    /// </summary>
    public static class UtilShaftAlignment
    {
        /// <summary>
        /// The property grid sorts categories by text, and a carriage return sorts before any
        /// letter, so more of them place a group higher: Basis, General, Condition dependent, Axial
        /// and whirling data, then Visual data with none.
        /// </summary>
        public const string CatBasic = "\r\r\r\r\r\rBasis";
        /// <summary>
        /// ShrinkFit repeats this string literally in its attributes, so its properties fall into
        /// the same group.
        /// </summary>
        public const string CatGeneral = "\r\r\r\r\rGeneral";
        public const string CatConditionDependent = "\r\r\r\rCondition dependent";
        public const string CatWhirling = "\r\r\rAxial and whirling data";
        public const string CatVisualData = "Visual data";

        public const string PropName = "The name of the element";
        public const string PropPositionDescr = "Position of the propeller";
        public const string PropNumberOfBladesDescr = "Number of propeller blades";
        public const string PropMassInAir = "Mass of the propeller in air";
        public const string PropDiameterHub = "Diameter of the propeller hub";
        public const string PropDiameterBladeDescr = "Diameter of the propeller";
        public const string PropBladeAreaRatioDescr = "Expanded blade area ratio";
        public const string PropPitchRatioDescr = "Pitch ratio of the propeller";
        public const string PropSkewDescr = "Skew type of the propeller";
        public const string PropPolarMassMomentOfInertiaDescr = "Polar mass moment of inertia of the propeller in air";
        public const string PropDiametralMassMomentOfInertiaDescr = "Diametral mass moment of inertia of the propeller in air";
        public const string PropertyMassesDescr = "Propeller masses and thrust moments for each operating condition";
    }
}
