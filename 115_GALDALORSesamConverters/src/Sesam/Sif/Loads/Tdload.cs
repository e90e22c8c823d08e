namespace GALDALOR.Sesam.Converters.Sesam.Sif.Loads
{
    /// <summary>
    /// Tdload
    /// </summary>
    public class Tdload
    {
        /// <summary>
        /// LID : JOBID
        /// </summary>
        public int LID;

        /// <summary>
        /// NAME: MACHINE ID
        /// </summary>
        public string NAME;
    }
}
