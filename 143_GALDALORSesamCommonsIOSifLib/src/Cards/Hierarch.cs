namespace GALDALOR.Sesam.Commons.IO.SifLib.Cards
{
    /// <summary>
    /// Defines a hierarchical load model. The primary use of this information is for
    /// NIS_MOD and NIS_RES programs.
    /// </summary>
    public class Hierarch : Card
    {
        /// <summary>
        /// Name of connecting load/mode/plotgit (6.2.1).
        /// </summary>
        public int Ihpref { get; protected set; }

        /// <summary>
        /// Main hierarchical model name by using the first group identifier in this hierarchical model.
        /// </summary>
        public int Ihref { get; protected set; }

        /// <summary>
        /// Sub-hierarchical model name by using the group identifiers.
        /// The first one is the same as IHREF. Repeat NSUB times.
        /// </summary>
        public int[] Ihsref { get; protected set; }

        /// <summary>
        /// 0: Some element groups are included but not all
        /// 1: All element groups are included
        /// 2: These element groups are included
        /// 3: These element groups are not included
        /// </summary>
        public int Indsel { get; protected set; }

        /// <summary>
        /// Read from and written to field 2.
        /// </summary>
        public int Iselty { get; protected set; }

        /// <summary>
        ///  -1: no sublevel
        ///  0..NSUB: Keeps the levels 0..NSLEVL            
        /// </summary>
        public int Islevl
        {
            get;
             protected set;
        }

        /// <summary>
        ///  Reference to the analysis connected to the                
        /// hierarchical substructure
        /// </summary>
        /// <remarks>This can be an actual analysis in SESTRA if IHPREF is set to 0 (zero).
        /// In this case the option will typically be substructure.
        /// Otherwise, this can link to another card - either a dynamic load or a mode shape card.
        /// In this case it will be something like pre-stressed restart.</remarks>
        public int Itref { get; protected set; }

        public override int[] Identificators
        {
            get
            {
                base.Identificators[0] = Ihref;
                return base.Identificators;
            }
        }

        /// <summary>
        /// Number of subleveles.
        /// </summary>
        public int Nsub { get; protected set; }

        public override string Name
        {
            get { return "HIERARCH"; }
        }

        public int Nfield { get; private set; }

        public override int RefNum
        {
            get {return 1; }
        }

        /// <summary>
        /// Fields 1 to 7 are fixed; Nsub group identifiers follow from field 8.
        /// </summary>
        public override void Initialize(double[] dataArray)
        {
            Nfield = (int) dataArray[0];
            Ihref = (int) dataArray[1];
            Iselty = (int) dataArray[2];
            Indsel = (int) dataArray[3];
            Islevl = (int) dataArray[4];
            Itref = (int) dataArray[5];
            Ihpref = (int) dataArray[6];
            Nsub = (int) dataArray[7];

            Ihsref = new int[Nsub];
            for (int i = 0; i < Nsub; i++)
                Ihsref[i] = (int) dataArray[8 + i];
        }

        public override double[] GetDataArray()
        {
            // The size is the stored Nfield, which must be at least 8 + Nsub, or writing the
            // identifiers throws.
            var res = new double[Nfield];
            
            res[0] = Nfield;
            res[1] = Ihref;
            res[2] = Iselty;
            res[3] = Indsel;
            res[4] = Islevl;
            res[5] = Itref;
            res[6] = Ihpref;
            res[7] = Nsub;
            for (int i = 0; i < Nsub; i++)
                res[8 + i] = Ihsref[i];
            
            return res;
        }
    }
}
