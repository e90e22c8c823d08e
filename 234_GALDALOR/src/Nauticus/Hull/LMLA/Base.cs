namespace GALDALOR.Nauticus.Hull.LMLA
{
    /// <summary>
    /// An entity of the FE model identified by one number (node, element or load case number).
    /// </summary>
    public class Base
    {
        public Base(int ident)
        {
            Ident = ident;
        }

        public int Ident { get; private set; }
    }
}
