/*
 * Holds one material-select record: an element number, a rotation angle in degrees and one angle
 * per layer. Initialize reads an LF array whose first slot is the field count, and InitializeSif
 * reads the same values one slot earlier. Both set Nfield to 4 plus the layer count. GetLfData and
 * GetSifDataArray size their output from Nfield and copy the angles through GetOang, so an
 * instance must be initialized before either is called.
 */
using System;
using System.Diagnostics;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    ///     MTRSEL(Material select) is a data structure that defines the rotation of the material principal
    ///     directions in selected elements for post processing of element results.
    /// </summary>
    [DebuggerDisplay("Id = {Elno}   Qrot = {Qrot}   Nlay = {Nlay}")]
    [Serializable]
    public class Mtrsel : SifMaterial
    {
        public Mtrsel()
            : base("MTRSEL  ")
        {
        }

        public int Elno { get; private set; }

        public double Qrot { get; private set; }

        public int Nlay { get; private set; }

        public double[] Oang { get; private set; }

        public double AngleInRadians => Qrot * Math.Atan(1) / 45;

        public override void Initialize(double[] dataArray)
        {
            Matno = (int)dataArray[1];
            Elno = Matno;
            Qrot = dataArray[2];
            Nlay = (int)dataArray[3];

            // With Nlay 2 this gives 6: count, Elno, Qrot, Nlay and two angles.
            Nfield = 4 + Nlay;
            Oang = new double[Nlay];

            var j = 0;
            for (var i = 4; i < 4 + Nlay; i++)
                Oang[j++] = dataArray[i];
        }

        public override void InitializeSif(double[] dataArray)
        {
            Matno = (int)dataArray[0];
            Elno = Matno;
            Qrot = dataArray[1];
            Nlay = (int)dataArray[2];

            Nfield = 4 + Nlay;
            Oang = new double[Nlay];

            var j = 0;
            for (var i = 3; i < 3 + Nlay; i++)
                Oang[j++] = dataArray[i];
        }

        public override double[] GetLfData()
        {
            var dataArray = new double[Nfield];
            dataArray[0] = Nfield;
            dataArray[1] = Elno;
            dataArray[2] = Qrot;

            dataArray[3] = Nlay;

            // The LF array has four header values, so the angles start at 4.
            var iStart = 4;
            GetOang(iStart, dataArray);

            return dataArray;
        }

        public override double[] GetSifDataArray()
        {
            // One slot shorter than the LF array because the count is omitted; with Nlay 2 the
            // length is 5 and the angles sit at indices 3 and 4.
            var dataArray = new double[Nfield - 1];
            dataArray[0] = Elno;
            dataArray[1] = Qrot;
            dataArray[2] = Nlay;

            var iStart = 3;
            GetOang(iStart, dataArray);

            return dataArray;
        }

        /// <summary>
        /// Fills every slot from iStart to the array's end from Oang in order, so it relies on the
        /// array length being exactly iStart plus Nlay.
        /// </summary>
        private void GetOang(int iStart, double[] dataArray)
        {
            var j = 0;
            for (var i = iStart; i < dataArray.Length; i++)
                dataArray[i] = Oang[j++];
        }
    }
}
