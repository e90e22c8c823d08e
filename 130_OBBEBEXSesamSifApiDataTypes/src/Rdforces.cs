/*
 * Holds a force component definition card: the card number, the number of components and one
 * component code per component. These are read from and written back to the LF array.
 */
using System;
using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Force component definition: NFIELD, IRFORC, LENREC, then one component code per slot.
    /// </summary>
    [Serializable]
    public class Rdforces : RdElementResults
    {
        public Rdforces()
            : base("RDFORCES")
        {
        }

        public RdforcesCompRef[] Icomp { get; protected set; }

        public override double[] GetLfData()
        {
            // The array is sized by the Nfield read in Initialize, which counts itself and the two
            // header fields before the codes.
            var data = new double[this.Nfield];
            data[0] = this.Nfield;
            data[1] = this.CmpDefNum;
            data[2] = this.NumStrCmp;
            for (int i = 0; i < this.NumStrCmp; i++)
                data[3 + i] = (int)this.Icomp[i];
            return data;
        }

        public sealed override void Initialize(double[] dataArray)
        {
            this.Nfield = (int)dataArray[0];
            this.CmpDefNum = (int)dataArray[1];
            this.NumStrCmp = (int)dataArray[2];
            // Codes are cast straight to RdforcesCompRef, and C# does not check that a value
            // matches a defined member.
            this.Icomp = new RdforcesCompRef[this.NumStrCmp];
            for (int i = 0; i < this.NumStrCmp; i++)
                this.Icomp[i] = (RdforcesCompRef)(int)dataArray[3 + i];
        }
    }
}
