namespace GALDALOR.Sesam.Commons.IO
{
    /// <summary>
    /// One card of a structured input file: its identifier and its numeric fields.
    /// </summary>
    public class SifCard
    {
        public SifCard(string ident, double[] data)
        {
            Ident = ident;
            Data = data;
        }

        public string Ident { get; private set; }

        public double[] Data { get; set; }
    }
}
