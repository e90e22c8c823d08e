namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;

    using System;
    using System.Diagnostics;

    /// <summary>
    /// This data type defines a strain component specification.
    /// It is used by RDMBRES, RDRSPMB, RRRESUL, RRRSTAT and
    /// RSDESUL.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("CmpDefNum = {CmpDefNum}   NumStrCmp = {NumStrCmp}   S_1 = {Icomp[0]}   S_2 = {Icomp[1]}   S_3 = {Icomp[2]}")]
    public class Rdstrain : RdElementResults
    {
        /// <summary> Initializes a new instance of the <see cref="Rdstrain"/> class. </summary>
        public Rdstrain()
            : base("RDSTRAIN")
        {
        }

        /// <returns> The components. </returns>
        public RdstrainCompRef[] Icomp { get; protected set; }

        /// <inheritdoc/>
        public override double[] GetLfData()
        {
            // Layout is 3 header slots then one slot per component. For example, 2 components need
            // Nfield of at least 5.
            var data = new double[this.Nfield];
            data[0] = this.Nfield;
            data[1] = this.CmpDefNum;
            data[2] = this.NumStrCmp;
            for (int i = 0; i < this.NumStrCmp; i++)
            {
                // Loops on NumStrCmp, not on Icomp.Length, so Icomp must hold at least NumStrCmp
                // entries.
                data[3 + i] = (int)this.Icomp[i];
            }

            return data;
        }

        /// <inheritdoc/>
        public sealed override void Initialize(double[] dataArray)
        {
            // Sealed so derived types cannot change how the component list is parsed.
            this.Nfield = (int)dataArray[0];
            this.CmpDefNum = (int)dataArray[1];
            this.NumStrCmp = (int)dataArray[2];
            // A fresh array sized from slot 2 replaces any earlier list. A count of 0 gives an
            // empty list and reads no further slots.
            this.Icomp = new RdstrainCompRef[this.NumStrCmp];
            for (int i = 0; i < this.NumStrCmp; i++)
            {
                this.Icomp[i] = (RdstrainCompRef)(int)dataArray[3 + i];
            }
        }
    }
}
