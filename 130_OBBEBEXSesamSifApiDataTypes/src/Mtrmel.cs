/*
 * Holds one material descriptor record: an element number and an orientation angle in degrees. It
 * can be filled from an LF array, which starts with a field count, or from a SIF array, which does
 * not, and it is written back in either layout. Elno always mirrors Matno after either initializer
 * runs.
 */
using System;
using System.Diagnostics;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    ///     Mtrmel: Descriptor for material data.
    /// </summary>
    [DebuggerDisplay("Id = {Elno}   Oang = {Oang}")]
    [Serializable]
    public class Mtrmel : SifMaterial
    {
        public Mtrmel()
            : base("MTRMEL  ")
        {
        }

        public int Elno { get; private set; }

        public double Oang { get; private set; }

        /// <summary>
        /// Atan(1) is pi/4, so the factor is pi/180; an Oang of 90 gives about 1.5708.
        /// </summary>
        public double AngleInRadians => Oang * Math.Atan(1) / 45;

        public override void Initialize(double[] dataArray)
        {
            Nfield = 3;

            Matno = (int)dataArray[1];
            Elno = Matno;
            Oang = dataArray[2];
        }

        public override void InitializeSif(double[] dataArray)
        {
            Nfield = 3;

            Matno = (int)dataArray[0];
            Elno = Matno;
            Oang = dataArray[1];
        }

        public override double[] GetLfData()
        {
            var dataArray = new double[Nfield];
            dataArray[0] = Nfield;
            dataArray[1] = Elno;
            dataArray[2] = Oang;
            return dataArray;
        }

        public override double[] GetSifDataArray()
        {
            // The SIF layout drops the leading count, so with Nfield 3 the array holds just Elno
            // and Oang.
            var dataArray = new double[Nfield - 1];
            dataArray[0] = Elno;
            dataArray[1] = Oang;
            return dataArray;
        }
    }
}
