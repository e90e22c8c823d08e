using System.Globalization;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Culture extensions.
    /// </summary>
    public static class CultureExtensions
    {
        /// <summary>
        /// Converts the culture to a <see cref="CultureInfo"/>.
        /// </summary>
        /// <param name="c">The culture.</param>
        /// <returns>The <see cref="CultureInfo"/>.</returns>
        public static CultureInfo ToCultureInfo(this Culture c)
        {
            // Any value other than Current, including values added later, maps to the invariant
            // culture.
            if (c == Culture.Current)
            {
                return CultureInfo.CurrentCulture;
            }
            return CultureInfo.InvariantCulture;
        }
    }
}
