/*
 * Adds the RD strain record number to the point-value record layout, stored in slot 4. Both
 * GetLfData and Initialize run the base layout first and then write or read that one slot.
 */
using System;
using System.Diagnostics;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Point strain values, RVSTRAIN result file record
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Nfield = {Nfield}   Ires = {Ires}   Iielno = {Iielno}   Irpalt = {Irpalt}   Irstrn = {" + nameof(Irstrn) +
                     "}   Icompl = {Icompl}   Nsp = {Nsp}   Lenrec = {Lenrec}")]
    public class Rvstrain : RvPointValuesBase
    {
        /// <inheritdoc />
        public Rvstrain() : base("RVSTRAIN")
        {
        }

        /// <summary>
        /// RD strain record number.
        /// </summary>
        [OutputRef(typeof(Rdstrain))]
        public int Irstrn { get; set; }

        /// <inheritdoc />
        public override double[] GetLfData()
        {
            double[] dataArray = base.GetLfData();
            // Written after the base call, so this value replaces whatever the base array held at
            // index 4; the base array needs at least five slots.
            dataArray[4] = Irstrn;
            return dataArray;
        }

        /// <inheritdoc />
        public override void Initialize(double[] dataArray)
        {
            // The base runs first to set the shared fields; the cast then truncates slot 4 to an
            // int.
            base.Initialize(dataArray);
            Irstrn = (int) dataArray[4];
        }
    } // Rvstrain
}
