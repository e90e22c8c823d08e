namespace GALDALOR.NMCP.Common.MVVM
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Helper class for rtf.
    /// </summary>
    public static class RtfHelper
    {
        /// <summary>
        /// Dictionary for Greek symbols.
        /// </summary>
        private static Dictionary<string, string> greekSymbolMap;

        /// <summary>
        /// Initializes static members of the <see cref="RtfHelper" /> class.
        /// </summary>
        static RtfHelper()
        {
            greekSymbolMap = new Dictionary<string, string>();
            // Each Greek letter maps to its HTML named entity; only these ten letters are
            // replaced, and any other character passes through unchanged.
            greekSymbolMap.Add("α", "&alpha;");
            greekSymbolMap.Add("σ", "&sigma;");
            greekSymbolMap.Add("μ", "&mu;");
            greekSymbolMap.Add("δ", "&delta;");
            greekSymbolMap.Add("Ψ", "&Psi;");
            greekSymbolMap.Add("Φ", "&Phi;");
            greekSymbolMap.Add("ψ", "&psi;");
            greekSymbolMap.Add("τ", "&tau;");
            greekSymbolMap.Add("β", "&beta;");
            greekSymbolMap.Add("γ", "&gamma;");
        }

        /// <summary>
        /// Gets Rtf display symbol.
        /// </summary>
        /// <param name="input">Text.</param>
        /// <returns>Text with symbol.</returns>
        public static string GetDisplaySymbol(string input)
        {
            if (input == null)
            {
                throw new ArgumentNullException(ReflectionHelper.GetName(() => input));
            }

            // The keys are single, distinct characters that do not occur in any replacement, so
            // one pass gives the same result whatever the dictionary order.
            foreach (var symbolMap in greekSymbolMap)
            {
                if (input.Contains(symbolMap.Key))
                {
                    input = input.Replace(symbolMap.Key, symbolMap.Value);
                }
            }

            return input;
        }
    }
}
