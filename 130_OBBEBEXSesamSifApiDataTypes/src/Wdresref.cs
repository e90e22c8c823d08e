using System;
using System.Linq;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Wave data result reference. The record is kept as read (NFIELD and the fields) and written
    /// back unchanged.
    /// </summary>
    [Serializable]
    public class Wdresref : Card
    {
        public Wdresref() : base("WDRESREF")
        {
        }

        public override double[] GetSifDataArray() => GetLfData().Skip(1).ToArray();

        public override void Initialize(double[] dataArray)
        {
            SetLfData(dataArray);
            Nfield = dataArray.Length;
        }

        public override void InitializeSif(double[] dataArray) =>
            Initialize(new double[] { dataArray.Length + 1 }.Concat(dataArray).ToArray());
    }
}
