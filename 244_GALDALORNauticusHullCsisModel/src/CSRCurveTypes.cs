/*
 * Defines fixed sets of named text values for describing load curves: rule or user source,
 * stillwater, wave or ice loading, operating condition, loading or moment variant, bending, shear
 * or bi-moment, ship type, and envelope versus plain curve. Each set derives from StringEnum and
 * has a private constructor, so code outside the class cannot create new values; the static
 * readonly fields are the whole set. Each field holds the text passed to its constructor, and the
 * implicit conversion to string and ToString both return that text, so a field can be used
 * wherever a string is expected. CurveTypeEntry stands apart as a plain mutable pair of a type
 * string and a text shown in the UI.
 */
using System;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
    /// <summary>Class CSRCurveRuleOrUserSpecified</summary>
    public class CSRCurveRuleOrUserSpecified : StringEnum
    {
        /// <summary>
        /// The stored text is what the string conversion yields, and it can differ from the field
        /// name: Rule holds "Rules", so a comparison against the string "Rule" does not match.
        /// </summary>
        private CSRCurveRuleOrUserSpecified(string value) : base(value) { }

        /// <summary>Rule</summary>
        public static readonly CSRCurveRuleOrUserSpecified Rule = new CSRCurveRuleOrUserSpecified("Rules");
        /// <summary>User specified</summary>
        public static readonly CSRCurveRuleOrUserSpecified UserSpecified = new CSRCurveRuleOrUserSpecified("User specified");
    }

    /// <summary>Class CSRCurveStillwaterOrWave</summary>
    public class CSRCurveStillwaterOrWave : StringEnum
    {
        /// <summary>
        /// StillwaterPlusWave holds "StillwaterPlusWave" with no spaces or plus sign, unlike its
        /// summary text; string comparisons must use the stored form.
        /// </summary>
        private CSRCurveStillwaterOrWave(string value) : base(value) { }

        /// <summary>Stillwater</summary>
        public static readonly CSRCurveStillwaterOrWave Stillwater = new CSRCurveStillwaterOrWave("Stillwater");
        /// <summary>Wave</summary>
        public static readonly CSRCurveStillwaterOrWave Wave = new CSRCurveStillwaterOrWave("Wave");
        /// <summary>Stillwater + Wave</summary>
        public static readonly CSRCurveStillwaterOrWave StillwaterPlusWave = new CSRCurveStillwaterOrWave("StillwaterPlusWave");
        /// <summary>Ice</summary>
        public static readonly CSRCurveStillwaterOrWave Ice = new CSRCurveStillwaterOrWave("Ice");
    }

    /// <summary>Class CSRCurveCondition</summary>
    public class CSRCurveCondition : StringEnum
    {
        /// <summary>
        /// SeagoingOperating and SeagoingSurvival hold only "Operating" and "Survival", without the
        /// "Seagoing" prefix. Transit holds "Transit", and CSRCurveHogOrSag.Transit holds the same
        /// text, so once both are converted to string they can no longer be told apart.
        /// </summary>
        private CSRCurveCondition(string value) : base(value) { }

        /// <summary>Transit</summary>
        public static readonly CSRCurveCondition Transit = new CSRCurveCondition("Transit");
        /// <summary>Seagoing</summary>
        public static readonly CSRCurveCondition Seagoing = new CSRCurveCondition("Seagoing");
        /// <summary>Seagoing, operating</summary>
        public static readonly CSRCurveCondition SeagoingOperating = new CSRCurveCondition("Operating");
        /// <summary>Seagoing, survival</summary>
        public static readonly CSRCurveCondition SeagoingSurvival = new CSRCurveCondition("Survival");
        /// <summary>Harbour</summary>
        public static readonly CSRCurveCondition Harbour = new CSRCurveCondition("Harbour");
        /// <summary>Fatigue</summary>
        public static readonly CSRCurveCondition Fatigue = new CSRCurveCondition("Fatigue");
        /// <summary>Flooding</summary>
        public static readonly CSRCurveCondition Flooding = new CSRCurveCondition("Flooding");
        /// <summary>HULS</summary>
        public static readonly CSRCurveCondition HULS = new CSRCurveCondition("HULS");
        /// <summary>FEM</summary>
        public static readonly CSRCurveCondition FEM = new CSRCurveCondition("FEM");
        /// <summary>Flooding at sea</summary>
        public static readonly CSRCurveCondition FloodingSea = new CSRCurveCondition("FloodingSea");
        /// <summary>Special operations</summary>
        public static readonly CSRCurveCondition SpecialOperations = new CSRCurveCondition("Special operations");
        /// <summary>High speed</summary>
        public static readonly CSRCurveCondition HighSpeed = new CSRCurveCondition("High speed");
        /// <summary>Twin hull</summary>
        public static readonly CSRCurveCondition TwinHull = new CSRCurveCondition("Twin hull");
    }

    /// <summary>Class CSRCurveHogOrSag</summary>
    public class CSRCurveHogOrSag : StringEnum
    {
        /// <summary>
        /// Besides hogging and sagging, this set holds loading conditions, signs, horizontal,
        /// torsion and bi-moment positions, and user defined. Several stored texts differ from the
        /// field names: TwinHullHogSag holds "Transverse", TorsionHSLC holds "Torsional" and
        /// TorsionRUNAV holds "Torsional (RU-NAV)". Texts such as "Sagging (ext)" contain spaces
        /// and parentheses, so any lookup by text must match them exactly.
        /// </summary>
        private CSRCurveHogOrSag(string value) : base(value) { }

        /// <summary>Alternate</summary>
        public static readonly CSRCurveHogOrSag Alternate = new CSRCurveHogOrSag("Alternate");
        /// <summary>Full load</summary>
        public static readonly CSRCurveHogOrSag FullLoad = new CSRCurveHogOrSag("Full load");
        /// <summary>Homogenous</summary>
        public static readonly CSRCurveHogOrSag Homogenous = new CSRCurveHogOrSag("Homogenous");
        /// <summary>Ballast</summary>
        public static readonly CSRCurveHogOrSag Ballast = new CSRCurveHogOrSag("Ballast");
        /// <summary>Heavy ballast</summary>
        public static readonly CSRCurveHogOrSag HeavyBallast = new CSRCurveHogOrSag("Heavy ballast");
        /// <summary>Sagging</summary>
        public static readonly CSRCurveHogOrSag Sagging = new CSRCurveHogOrSag("Sagging");
        /// <summary>Sagging ext</summary>
        public static readonly CSRCurveHogOrSag SaggingExtreme = new CSRCurveHogOrSag("Sagging (ext)");
        /// <summary>Sagging norm</summary>
        public static readonly CSRCurveHogOrSag SaggingNormal = new CSRCurveHogOrSag("Sagging (norm)");
        /// <summary>Hogging</summary>
        public static readonly CSRCurveHogOrSag Hogging = new CSRCurveHogOrSag("Hogging");
        /// <summary>Min Hog</summary>
        public static readonly CSRCurveHogOrSag MinHogging = new CSRCurveHogOrSag("Min Hog");
        /// <summary>Positive</summary>
        public static readonly CSRCurveHogOrSag Positive = new CSRCurveHogOrSag("Positive");
        /// <summary>Negative</summary>
        public static readonly CSRCurveHogOrSag Negative = new CSRCurveHogOrSag("Negative");
        /// <summary>Horizontal</summary>
        public static readonly CSRCurveHogOrSag Horizontal = new CSRCurveHogOrSag("Horizontal");
        /// <summary>Torsion</summary>
        public static readonly CSRCurveHogOrSag Torsion = new CSRCurveHogOrSag("Torsion");
        /// <summary>Bi-moment OST-1P</summary>
        public static readonly CSRCurveHogOrSag BiMoment_OST_1P = new CSRCurveHogOrSag("Bi-moment OST-1P");
        /// <summary>Bi-moment OST-2P</summary>
        public static readonly CSRCurveHogOrSag BiMoment_OST_2P = new CSRCurveHogOrSag("Bi-moment OST-2P");
        /// <summary>Bi-moment OST-1S</summary>
        public static readonly CSRCurveHogOrSag BiMoment_OST_1S = new CSRCurveHogOrSag("Bi-moment OST-1S");
        /// <summary>Bi-moment OST-2S</summary>
        public static readonly CSRCurveHogOrSag BiMoment_OST_2S = new CSRCurveHogOrSag("Bi-moment OST-2S");
        /// <summary>Bi-moment OSA-1P</summary>
        public static readonly CSRCurveHogOrSag BiMoment_OSA_1P = new CSRCurveHogOrSag("Bi-moment OSA-1P");
        /// <summary>Bi-moment OSA-2P</summary>
        public static readonly CSRCurveHogOrSag BiMoment_OSA_2P = new CSRCurveHogOrSag("Bi-moment OSA-2P");
        /// <summary>Bi-moment OSA-1S</summary>
        public static readonly CSRCurveHogOrSag BiMoment_OSA_1S = new CSRCurveHogOrSag("Bi-moment OSA-1S");
        /// <summary>Bi-moment OSA-2S</summary>
        public static readonly CSRCurveHogOrSag BiMoment_OSA_2S = new CSRCurveHogOrSag("Bi-moment OSA-2S");
        /// <summary>User defined</summary>
        public static readonly CSRCurveHogOrSag UserDefined = new CSRCurveHogOrSag("User defined");
        /// <summary>Operating</summary>
        public static readonly CSRCurveHogOrSag Operating = new CSRCurveHogOrSag("Operating");
        /// <summary>Transit</summary>
        public static readonly CSRCurveHogOrSag Transit = new CSRCurveHogOrSag("Transit");
        /// <summary>Transverse</summary>
        public static readonly CSRCurveHogOrSag TwinHullHogSag = new CSRCurveHogOrSag("Transverse");
        /// <summary>Pitch</summary>
        public static readonly CSRCurveHogOrSag Pitch = new CSRCurveHogOrSag("Pitch");
        /// <summary>Torsional</summary>
        public static readonly CSRCurveHogOrSag TorsionHSLC = new CSRCurveHogOrSag("Torsional");
        /// <summary>Torsional (RU-NAV)</summary>
        public static readonly CSRCurveHogOrSag TorsionRUNAV = new CSRCurveHogOrSag("Torsional (RU-NAV)");
    }

    /// <summary>Class CSRCurveBendingOrShear</summary>
    public class CSRCurveBendingOrShear : StringEnum
    {
        /// <summary>
        /// Three values; BiMoment holds the hyphenated text "Bi-moment".
        /// </summary>
        private CSRCurveBendingOrShear(string value) : base(value) { }

        /// <summary>Bending</summary>
        public static readonly CSRCurveBendingOrShear Bending = new CSRCurveBendingOrShear("Bending");
        /// <summary>Shear</summary>
        public static readonly CSRCurveBendingOrShear Shear = new CSRCurveBendingOrShear("Shear");
        /// <summary>Bi-moment</summary>
        public static readonly CSRCurveBendingOrShear BiMoment = new CSRCurveBendingOrShear("Bi-moment");
    }

    /// <summary>Class CSRCurveShipType</summary>
    public class CSRCurveShipType : StringEnum
    {
        /// <summary>
        /// Only the named fields exist as instances. MELVENIX1A1 stores "1A1"; any lookup by text
        /// uses that string, not the field name.
        /// </summary>
        private CSRCurveShipType(string value) : base(value) { }

        /// <summary>Bulk</summary>
        public static readonly CSRCurveShipType Bulk = new CSRCurveShipType("Bulk");
        /// <summary>Tank</summary>
        public static readonly CSRCurveShipType Tank = new CSRCurveShipType("Tank");
        /// <summary>1A1</summary>
        public static readonly CSRCurveShipType MELVENIX1A1 = new CSRCurveShipType("1A1");
        /// <summary>HSR</summary>
        public static readonly CSRCurveShipType HSR = new CSRCurveShipType("HSR");
        /// <summary>GALRETO</summary>
        public static readonly CSRCurveShipType GALRETO = new CSRCurveShipType("GALRETO");
        /// <summary>HSLC</summary>
        public static readonly CSRCurveShipType HSLC = new CSRCurveShipType("HSLC");
        /// <summary>RUNAV</summary>
        public static readonly CSRCurveShipType RUNAV = new CSRCurveShipType("RUNAV");
        /// <summary>RUYACHT</summary>
        public static readonly CSRCurveShipType RUYACHT = new CSRCurveShipType("RUYACHT");
        /// <summary>UserCurve</summary>
        public static readonly CSRCurveShipType UserCurve = new CSRCurveShipType("UserCurve");
    }

    /// <summary>Class CSRCurveType</summary>
    public class CSRCurveType : StringEnum
    {
        /// <summary>
        /// EnvelopeCurve holds "Envelope curve", with a space and a lowercase second word, not the
        /// field name.
        /// </summary>
        private CSRCurveType(string value) : base(value) { }

        /// <summary>EnvelopeCurve</summary>
        public static readonly CSRCurveType EnvelopeCurve = new CSRCurveType("Envelope curve");
        /// <summary>Curve</summary>
        public static readonly CSRCurveType Curve = new CSRCurveType("Curve");
    }

    /// <summary>String enumeration</summary>
    public class StringEnum
    {
        /// <summary>Value</summary>
        private readonly string _value;

        /// <summary>Initializes a new instance of the <see cref="StringEnum"/> class.</summary>
        /// <param name="value">Value of instance</param>
        protected StringEnum(string value = null)
        {
            // The value is kept exactly as passed, and every subclass in this file passes a
            // literal. If null were stored, ToString and the conversion would both return null.
            // The conversion reads the field directly, so converting a null StringEnum reference
            // throws NullReferenceException. Equals and GetHashCode are not overridden, so two
            // StringEnum references are equal only when they point to the same static field.
            _value = value;
        }

        /// <summary>Performs an implicit conversion from <see cref="StringEnum"/> to <see cref="System.String"/>.</summary>
        /// <param name="stringEnum">The string enum</param>
        /// <returns>The result of the conversion</returns>
        public static implicit operator string(StringEnum stringEnum) { return stringEnum._value; }

        /// <summary>The value, as string.Format and interpolation read it.</summary>
        public override string ToString() { return _value; }
    }

    /// <summary>Spesialisert class for håndtering av kurvetyper</summary>
    public class CurveTypeEntry
    {
        /// <summary>
        /// Backing field for Type; it is set by the constructor or the setter with no check, so it
        /// may be null or empty.
        /// </summary>
        private string _type;
        /// <summary>
        /// Backing field for DisplayString, the text shown in the UI; it has no check and may
        /// differ freely from the type.
        /// </summary>
        private string _displayString;

        /// <summary>Konstruktør.</summary>
        /// <param name="type">Type</param>
        /// <param name="displayString">Tekst som skal presenteres i UI.</param>
        public CurveTypeEntry(string type, string displayString)
        {
            // Both values are stored as given. Nothing ties the type to any StringEnum set, so a
            // caller can pass, for example, the string of CSRCurveType.EnvelopeCurve ("Envelope
            // curve") or any other text.
            _type = type;
            _displayString = displayString;
        }

        /// <summary>Type</summary>
        public string Type
        {
            // Returns whatever was last stored by the constructor or the setter.
            get { return _type; }
            // Replaces the type in place; any code holding this entry sees the new value.
            set { _type = value; }
        }

        /// <summary>Tekst som skal presenteres i UI.</summary>
        public string DisplayString
        {
            // Returns the UI text last stored by the constructor or the setter.
            get { return _displayString; }
            // Replaces the UI text in place, with no link to the type value.
            set { _displayString = value; }
        }
    }
}
