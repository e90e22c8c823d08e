/*
 * Rewrites unit spellings by ordered substring replacements; Nsm is replaced before Ns, so 2 Nsm
 * becomes 2 N*s*m.
 */
using System;

namespace GALDALOR.HydroD.HydroD4JsTranslate
{
    public class UnitTranslator
    {
        public static string Translate(string unit)
        {
            return unit.Replace("°", "deg").Replace("Nm", "N*m").Replace("Knot", "knot").Replace("Kg", "kg").Replace("kgm", "kg*m").Replace("Nsm", "N*s*m").Replace("Ns", "N*s").Replace("hr", "h");
        }
    }
}
