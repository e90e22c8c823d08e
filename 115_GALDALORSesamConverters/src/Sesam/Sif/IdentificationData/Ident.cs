namespace GALDALOR.Sesam.Converters.Sesam.Sif.IdentificationData
{
    /// <summary>
    /// Class used to encapsole .SID contents
    /// </summary>
    public class Ident
    {
        /// <summary>
        /// Machine model - this is set to 0 for our purpouse.
        /// </summary>
        public double Selmod;  /* SELMOD */

        /// <summary>
        /// This is always set to 1 for our purpose
        /// </summary>
        public double Seltyp;  /* SELTYP */

        /// <summary>
        /// Check levels - allways set to 0.
        /// </summary>
        public double Slevel;  /* SLEVEL */
    }
}
