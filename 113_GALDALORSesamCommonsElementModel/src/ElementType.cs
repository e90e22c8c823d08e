namespace GALDALOR.Sesam.Commons.ElementModel
{
    /// <summary>
    /// Element type numbers as written in field 3 of the GELMNT1 card.
    /// </summary>
    public enum ElementType
    {
        BEPS = 2,
        CSTA = 3,
        ILST = 6,
        IQQE = 8,
        LQUA = 9,
        GMAS = 11,
        GLMA = 12,
        BEAS = 15,
        IHEX = 20,
        LHEX = 21,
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
        TETR = 33,



        /// <summary>Linear curved quadrilateral shell with 4 nodes (LCQS).</summary>
        Sesam_Quadrilateral_4NC = 34,

        /// <summary>One-node element marking an off-body point of a hydro panel model.</summary>
        ELMTYPE_OFFBODYP = 99
    }
}
