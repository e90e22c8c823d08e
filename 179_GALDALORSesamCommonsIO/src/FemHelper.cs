using System;
using System.Globalization;

namespace GALDALOR.Sesam.Commons.IO
{
    /// <summary>
    /// FEM file names follow the pattern prefix + "T" + number + extension, e.g. C:\jobs\ModelT5.FEM.
    /// </summary>
    public static class FemHelper
    {
        /// <summary>
        /// Splits a FEM file path into its folder, the name prefix before the T and the file number.
        /// Returns false, with the outputs null or 0, when the name does not follow the pattern.
        /// </summary>
        public static bool SplitFemPath(string path, out string directory, out string prefix, out int number)
        {
            directory = null;
            prefix = null;
            number = 0;

            var slash = path.LastIndexOfAny(new[] { '\\', '/' });
            var name = path.Substring(slash + 1);
            var dot = name.LastIndexOf('.');
            if (dot >= 0)
            {
                name = name.Substring(0, dot);
            }

            var t = name.Length - 1;
            while (t >= 0 && char.IsDigit(name[t]))
            {
                t--;
            }

            if (t < 0 || t == name.Length - 1 || char.ToUpperInvariant(name[t]) != 'T')
            {
                return false;
            }

            number = int.Parse(name.Substring(t + 1), CultureInfo.InvariantCulture);
            prefix = name.Substring(0, t);
            directory = slash >= 0 ? path.Substring(0, slash) : string.Empty;
            return true;
        }

        /// <summary>
        /// The path of the FEM file of a super element: folder, prefix, "T", number and ".FEM".
        /// </summary>
        public static string CreatePath(string directory, string prefix, int number)
        {
            return System.IO.Path.Combine(directory ?? string.Empty, prefix + "T" + number.ToString(CultureInfo.InvariantCulture) + ".FEM");
        }
    }
}
