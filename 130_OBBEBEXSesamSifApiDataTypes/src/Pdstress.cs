/*
 * Stress component definition record: a definition number, a stress state type, a component count
 * and one component code per component. All three initialization paths funnel into
 * InitializePdstress, which reads a single array layout with the count first. FinishDataType goes
 * the other way, rebuilding the array from the properties and storing it with SetLfData.
 */
using System;
using System.Diagnostics;
using OBBEBEX.Sesam.SifApi.Core;
using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    [DebuggerDisplay(
        "Nfield = {Nfield}   CmpDefNum = {CmpDefNum}   StressStateType = {StressStateType}   NumStrCmp = {NumStrCmp}   S_1 = {Icomp[0]}   S_2 = {Icomp[1]}   S_3 = {Icomp[2]}")]
    [Serializable]
    public class Pdstress : Rdstress
    {
        public Pdstress(double[] dataArray)
            : base("PDSTRESS")
        {
            InitializePdstress(dataArray);
        }

        public Pdstress()
            : base("PDSTRESS")
        {
        }

        public override void Initialize(double[] dataArray)
        {
            InitializePdstress(dataArray);
        }

        public override void InitializeSif(double[] dataArray)
        {
            InitializePdstress(dataArray);
        }

        /// <summary>
        /// Re-reads the properties from the array returned by GetLfData, so the properties follow
        /// whatever array is currently stored.
        /// </summary>
        public override void FinishProperties()
        {
            InitializePdstress(GetLfData());
        }

        public int StressStateType { get; set; }

        public override void FinishDataType()
        {
            // Derived from NumStrCmp rather than kept from input; three components give 7.
            Nfield = GetNfield();

            var dataArray = new double[Nfield];
            dataArray[0] = Nfield;
            dataArray[1] = CmpDefNum;
            dataArray[2] = StressStateType;
            dataArray[3] = NumStrCmp;
            for (var i = 0; i < NumStrCmp; i++)
                dataArray[4 + i] = (int)Icomp[i];

            SetLfData(dataArray);
        }

        private void InitializePdstress(double[] dataArray)
        {
            Nfield = (int)dataArray[0];
            CmpDefNum = (int)dataArray[1];
            StressStateType = (int)dataArray[2];
            NumStrCmp = (int)dataArray[3];

            // Icomp is replaced and sized by the component count read from index 3.
            Icomp = new RdstressCompRef[NumStrCmp];

            for (var i = 0; i < NumStrCmp; i++)
                Icomp[i] = (RdstressCompRef)(int)dataArray[4 + i];
        }

        private int GetNfield()
        {
            return 4 + NumStrCmp;
        }
    }
}
