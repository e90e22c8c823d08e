/*
 * Names the integer element type codes of the ELTYP field as enum members, and gives each one a
 * short human-readable description. Description falls back to the raw number for any member it has
 * no text for.
 */
namespace GALDALOR.Nauticus.Hull.LMLA
{
    /// <summary>
    /// Element type numbers as written in field ELTYP of the GELMNT1 card.
    /// </summary>
    public enum ElementType
    {
        /// <summary>
        /// The numbers are explicit and not contiguous (there is no 1, 4, 5, 7 or 14), so casting a
        /// number read from a field can produce a value with no named member. Description still
        /// handles such a value.
        /// </summary>
        BEPS = 2,
        CSTA = 3,
        ILST = 6,
        IQQE = 8,
        LQUA = 9,
        TESS = 10,
        GMAS = 11,
        GLMA = 12,
        GLDA = 13,
        BEAS = 15,
        AXIS = 16,
        AXDA = 17,
        GSPR = 18,
        GDAM = 19,
        IHEX = 20,
        LHEX = 21,
        SECB = 22,
        BTSS = 23,
        FQUS = 24,
        FTRS = 25,
        SCTS = 26,
        MCTS = 27,
        SCQS = 28,
        MCQS = 29,
        IPRI = 30,
        ITET = 31,
        TPRI = 32,
        TETR = 33
    }

    public static class ElementTypeExtensions
    {
        /// <summary>
        /// Several types share one text; for example, IHEX and LHEX both give "hexahedron solid". A
        /// description therefore does not identify the type uniquely.
        /// </summary>
        public static string Description(this ElementType type)
        {
            switch (type)
            {
                case ElementType.TESS: return "truss";
                case ElementType.GMAS: return "mass";
                case ElementType.GSPR: return "spring to ground";
                case ElementType.GDAM: return "damper to ground";
                case ElementType.BEAS: return "2-node beam";
                case ElementType.BTSS: return "3-node curved beam";
                case ElementType.FQUS: return "flat quadrilateral shell";
                case ElementType.FTRS: return "flat triangular shell";
                case ElementType.SCTS: return "6-node curved triangular shell";
                case ElementType.MCTS: return "6-node membrane triangle";
                case ElementType.SCQS: return "8-node curved quadrilateral shell";
                case ElementType.MCQS: return "8-node membrane quadrilateral";
                case ElementType.CSTA: return "plane constant strain triangle";
                case ElementType.LQUA: return "plane quadrilateral membrane";
                case ElementType.IHEX:
                case ElementType.LHEX: return "hexahedron solid";
                case ElementType.IPRI:
                case ElementType.TPRI: return "prism solid";
                case ElementType.ITET:
                case ElementType.TETR: return "tetrahedron solid";
                // This case is reached by BEPS, ILST, IQQE, GLMA, GLDA, AXIS, AXDA and SECB, and
                // by unnamed numbers. A cast of 7 gives "element type 7", and AXIS gives "element
                // type 16".
                default: return "element type " + (int)type;
            }
        }
    }
}
