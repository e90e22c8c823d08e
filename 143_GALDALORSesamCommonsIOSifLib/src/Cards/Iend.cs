namespace GALDALOR.Sesam.Commons.IO.SifLib.Cards
{
    /// <summary>
    /// Marks the end of the analysis model. This card
    /// is mandatory and must be the last card of the model.
    /// There are no input and no output records.
    /// </summary>
    public class Iend : Card
    {
        public int Cont { get; private set; }

        public override string Name
        {
            get { return "IEND"; }
        }

        public override int RefNum
        {
            get { return 0; }
        }

        public override double[] GetDataArray()
        {
            // Four fields, with only field 0 set to Cont.
            var res = new double[4];
            res[0] = Cont;
            return res;
        }

        public override void Initialize(double[] dataArray)
        {
            // Cont is read from field 0, the position other cards use for their field count.
            Cont = (int) dataArray[0];
        }
    }
}
