namespace GALDALOR.Sesam.Commons.IO.SifLib.Cards.Loads
{
    /// <summary>
    /// Contains information on point load in an element.
    /// </summary>
    public class Beiste : ElementWithLoadBase
    {
        public override int Elno
        {
            get { return (int) Data[5]; }
            set { Data[5] = value; }
        }

        public override string Name
        {
            get { return "BEISTE"; }
        }

    }
}
