namespace GALDALOR.Sesam.Commons.IO.SifLib.Cards.Results
{
    /// <summary>
    /// Component selection for result output: Lenrec flags starting at field 3, keyed by Iref.
    /// </summary>
    public abstract class RdNodBase : Card, IByValueComparable<RdNodBase>
    {
        /// <summary>
        /// Components to be included in the result.
        /// Length corresponds to value of Lenrec.
        /// <p>
        /// For each degree-of-freedom in the node set ICOMP=0 is given as default.
        /// </p>
        /// <p>
        /// ICOMP = 0:
        /// not to be included
        /// ICOMP = 1:
        /// to be included
        /// </p>
        /// </summary>
        public int[] Icomp { get; protected set; }

        public int Iref { get; set; }

#region Implementation of IByValueComparable<RdNodBase>

        /// <summary>
        /// Compares only Icomp element by element; Iref and Nfield are ignored.
        /// </summary>
        public bool CompareToByValue(RdNodBase compareTo)
        {
            int[] icomp1 = Icomp;
            int[] icomp2 = compareTo.Icomp;

            if (icomp1.Length == icomp2.Length)
            {
                for (int i = 0; i < Icomp.Length; i++)
                {
                    if (icomp1[i] != icomp2[i])
                        return false;
                }
                return true;
            }

            return false;
        }

#endregion

        public override int[] Identificators
        {
            get
            {
                base.Identificators[0] = Iref;
                return base.Identificators;
            }
        }

        /// <summary>
        /// ICOMP #(number of nodal displacements)# Length of           
        /// [IRRECA]#(component specified as integer)# defined record
        /// </summary>
        public int Lenrec { get; protected set; }

        /// <summary>
        /// 3+LENREC Number of data fields in the present data record.
        /// </summary>
        public int Nfield { get; protected set; }

        public override int RefNum
        {
            get { return 1; }
        }
        
        public override double[] GetDataArray()
        {
            // The length comes from Lenrec while field 0 writes the stored Nfield; the two should
            // satisfy Nfield = 3 + Lenrec.
            var dataArray = new double[3 + Lenrec];
            
            dataArray[0] = Nfield;
            dataArray[1] = Iref;
            dataArray[2] = Lenrec;

            for (int i = 0; i < Lenrec; i++)
                dataArray[3 + i] = Icomp[i];
            return dataArray;
        }

        public override void Initialize(double[] dataArray)
        {
            Nfield = (int) dataArray[0];
            Iref = (int) dataArray[1];
            Lenrec = (int) dataArray[2];
            // A negative Lenrec throws here.
            Icomp = new int[Lenrec];
            for (int i = 0; i < Lenrec; i++)
                Icomp[i] = (int) dataArray[3 + i];
        }
    }
}
