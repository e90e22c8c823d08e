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

        public double this[int index]
        {
            get { return Data[index]; }
        }

        public int Length
        {
            get { return Data.Length; }
        }
    }

    /// <summary>
    /// A card that carries a text besides its numeric fields (the TDxxxx name cards).
    /// </summary>
    public class SifTextCard : SifCard
    {
        public SifTextCard(string ident, double[] data, string text)
            : base(ident, data)
        {
            Text = text;
        }

        public string Text { get; private set; }
    }
}
