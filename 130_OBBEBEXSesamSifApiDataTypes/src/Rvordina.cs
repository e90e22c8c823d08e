/*
 * Holds an ordinate value series card. The SIF and LF layouts are the same: NFIELD and IDLSTO
 * followed by the values.
 */
using System;
using System.Linq;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Ordinate values of a data series: NFIELD, IDLSTO, then the values.
    /// </summary>
    [Serializable]
    public class Rvordina : Card
    {
        public Rvordina()
            : base("RVORDINA")
        {
        }

        public int Idlsto { get; set; }

        public double[] Value { get; protected set; }

        public override double[] GetLfData() => new double[] { this.Nfield, this.Idlsto }.Concat(this.Value).ToArray();

        public override double[] GetSifDataArray() => GetLfData();

        public override void Initialize(double[] dataArray)
        {
            this.Nfield = (int)dataArray[0];
            this.Idlsto = (int)dataArray[1];
            // Nfield counts itself and IDLSTO, so Nfield 5 yields three values. Take stops early
            // if the array is shorter.
            this.Value = dataArray.Skip(2).Take(this.Nfield - 2).ToArray();
        }

        public override void InitializeSif(double[] dataArray)
        {
            Initialize(dataArray);
        }
    }
}
