namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;

    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    /// <summary>
    /// This data type defines a stress component specification.
    /// It is used by RDMBRES, RDRSPMB, RRRESUL, RRRSTAT and
    /// RSDESUL.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Nfield = {Nfield}   CmpDefNum = {CmpDefNum}   NumStrCmp = {NumStrCmp}   S_1 = {Icomp[0]}   S_2 = {Icomp[1]}   S_3 = {Icomp[2]}")]
    public class Rdstress : RdElementResults
    {
        /// <inheritdoc/>
        public Rdstress(double[] dataArray)
            : base("RDSTRESS")
        {
            // Parses at construction and also stores the raw array through SetLfData.
            this.InitializeRdstress(dataArray);
        }

        /// <inheritdoc/>
        public Rdstress()
            : base("RDSTRESS")
        {
        }

        /// <param name="name"> The name of the DataType. </param>
        public Rdstress(string name)
            : base(name)
        {
        }

        /// <returns> Index into the component definition file. Positive value indicates automatic generation of definition file return the given index as positive. Negative values indicates manual generation of definition file return index as positive index and index in the .grafil file must be given as negative integer. </returns>
        public RdstressCompRef[] Icomp { get; set; }

        /// <inheritdoc/>
        public override void Initialize(double[] dataArray)
        {
            this.InitializeRdstress(dataArray);
        }

        /// <inheritdoc/>
        public override void InitializeSif(double[] dataArray)
        {
            this.InitializeRdstress(dataArray);
        }

        /// <inheritdoc/>
        public override void FinishProperties()
        {
            // Rebuilds the properties from the Lf data, which keeps the stored array and the
            // properties in step.
            this.InitializeRdstress(this.GetLfData());
        }

        /// <inheritdoc/>
        public override void FinishDataType()
        {
            // Nfield is recomputed from NumStrCmp, not read from stored data, so it stays
            // consistent after Icomp is edited.
            this.Nfield = this.GetNfield();
            var data = new double[this.Nfield];
            data[0] = this.Nfield;
            data[1] = this.CmpDefNum;
            data[2] = this.NumStrCmp;
            for (int i = 0; i < this.NumStrCmp; i++)
            {
                data[3 + i] = (int)this.Icomp[i];
            }

            this.SetLfData(data);
        }

        /// <summary> Build RDSTRESS data array </summary>
        /// <param name="cmpDefNum"> Cmp definition number. </param>
        /// <param name="stressComponentSpecification"> The list of RdstressCompRef </param>
        /// <param name="rdstressArray"> The Sif data bulk for a RDSTRESS card. </param>
        public static void CreateRdstressArray(int cmpDefNum, RdstressCompRef[] stressComponentSpecification, out double[] rdstressArray)
        {
            // Nfield is 3 header slots plus one per component. For example, 4 components give 7.
            var nfield = 3 + stressComponentSpecification.Length;
            var lst = new List<double> { nfield, cmpDefNum, stressComponentSpecification.Length };
            foreach (var cmp in stressComponentSpecification)
            {
                lst.Add((int)cmp);
            }

            // Overwrites the count with the real list length, which here always equals the
            // precomputed nfield.
            lst[0] = lst.Count;
            rdstressArray = lst.ToArray();
        }

        private void InitializeRdstress(double[] dataArray)
        {
            // The raw array is stored before parsing, so the stored data is set even if parsing
            // later throws.
            this.SetLfData(dataArray);
            this.Nfield = (int)dataArray[0];
            this.CmpDefNum = (int)dataArray[1];
            this.NumStrCmp = (int)dataArray[2];
            this.Icomp = new RdstressCompRef[this.NumStrCmp];
            for (int i = 0; i < this.NumStrCmp; i++)
            {
                this.Icomp[i] = (RdstressCompRef)(int)dataArray[3 + i];
            }
        }

        /// <summary>
        /// Header of 3 slots, then one per component.
        /// </summary>
        private int GetNfield()
        {
            return 3 + this.NumStrCmp;
        }
    }
}
