using System;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Component definition of nodal results: NFIELD, IREF, LENREC, then LENREC component codes
    /// (1-3 translations, 4-6 rotations).
    /// </summary>
    [Serializable]
    public abstract class RdNodBase : Card
    {
        protected RdNodBase(string name) : base(name)
        {
        }

        public int Iref { get; set; }

        public int Lenrec { get; protected set; }

        public int[] Icomp { get; protected set; } = new int[0];

        /// <summary>
        /// True when the components are 1, 2, .. LENREC in order.
        /// </summary>
        public bool IsStandardComponents()
        {
            for (int i = 0; i < Lenrec; i++)
                if (Icomp[i] != i + 1)
                    return false;
            return true;
        }

        public override double[] GetLfData()
        {
            var data = new double[3 + Lenrec];
            data[0] = 3 + Lenrec;
            data[1] = Iref;
            data[2] = Lenrec;
            for (int i = 0; i < Lenrec; i++)
                data[3 + i] = Icomp[i];
            return data;
        }

        public override double[] GetSifDataArray()
        {
            var data = new double[2 + Lenrec];
            data[0] = Iref;
            data[1] = Lenrec;
            for (int i = 0; i < Lenrec; i++)
                data[2 + i] = Icomp[i];
            return data;
        }

        public override void Initialize(double[] dataArray)
        {
            Nfield = (int)dataArray[0];
            Iref = (int)dataArray[1];
            Lenrec = (int)dataArray[2];
            Icomp = new int[Lenrec];
            for (int i = 0; i < Lenrec; i++)
                Icomp[i] = (int)dataArray[3 + i];
        }

        /// <summary>
        /// A length-first card: its SIF data starts with NFIELD too.
        /// </summary>
        public override void InitializeSif(double[] dataArray)
        {
            Initialize(dataArray);
        }
    }

    /// <summary>Component definition of nodal displacements (RDNODRES).</summary>
    [Serializable]
    public class Rdnodres : RdNodBase
    {
        public Rdnodres() : base("RDNODRES")
        {
        }
    }

    /// <summary>Component definition of nodal reactions (RDNODREA).</summary>
    [Serializable]
    public class Rdnodrea : RdNodBase
    {
        public Rdnodrea() : base("RDNODREA")
        {
        }

        public int Irrea
        {
            get => Iref;
            set => Iref = value;
        }
    }

    /// <summary>Component definition of summed nodal results (RDNODSUM).</summary>
    [Serializable]
    public class Rdnodsum : RdNodBase
    {
        public Rdnodsum() : base("RDNODSUM")
        {
        }
    }
}
