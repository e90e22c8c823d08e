using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Sesam.Commons.IO.SifLib.Cards
{
    /// <summary>
    /// Element set member line: five header fields, then the element numbers.
    /// </summary>
    public class Gsetmemb : Card
    {
        public Gsetmemb()
        {}

        /// <summary>
        /// Create a GSETMEMB card.
        /// </summary>
        /// <param name="isref">Element set identifier, repeated for every line of the element set </param>
        /// <param name="index">Running element set member index, increased by 1 for each line.</param>
        /// <param name="istype">Element type: 1 = 1dim, 2 = 2dim, 3 = 3dim</param>
        /// <param name="isorig">Origin flag (always 0)</param>
        /// <param name="irembs">Element numbers</param>
        public Gsetmemb(int isref, int index, int istype, int isorig, int[] irembs)
        {
            Isref = isref;
            Index = index;
            Istype = istype;
            Isorig = isorig;
            // Cloned so later changes to the caller's array leave the card unchanged.
            Irmemb = (int[])irembs.Clone();
            // Five header fields plus members, so 3 elements give Nfield 8.
            Nfield = 5 + irembs.Length;
            Identificators[0] = isref;
        }

        /// <summary>
        /// Running element set member index, increased by 1 for each line.
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// Element type: 1 = 1dim, 2 = 2dim, 3 = 3dim
        /// </summary>
        public int Istype { get; private set; }

        /// <summary>
        /// Origin flag (always 0)
        /// </summary>
        public int Isorig { get; private set; }

        /// <summary>
        /// Element numbers
        /// </summary>
        public int[] Irmemb { get; private set; }

        public override int[] Identificators
        {
            get
            {
                base.Identificators[0] = Isref;
                return base.Identificators;
            }
        }

        /// <summary>
        /// Element set identifier, repeated for every line of the element set 
        /// </summary>
        public int Isref { get; private set; }

        /// <summary>
        /// Derived from Nfield, which must therefore be read before the Irmemb array is sized.
        /// </summary>
        public int Nmemb { get { return Nfield - 5; } }

        public override string Name
        {
            get { return "GSETMEMB"; }
        }

        public int Nfield { get; private set; }

        public override int RefNum
        {
            get { return 1; }
        }

        public override double[] GetDataArray()
        {
            var dataList = new List<double>
            {
                Nfield,
                Isref, // Element set identifier, repeated for every line of the element set
                Index,
                Istype, // Element type: 1 = 1dim, 2 = 2dim, 3 = 3dim
                Isorig, // Origin flag (always 0)
            };

            // The element numbers follow the five header fields in the same order they are read.
            dataList.AddRange(Irmemb.Select(item => (double)item));

            return dataList.ToArray();
        }

        public override void Initialize(double[] dataArray)
        {
            Nfield = (int) dataArray[0];
            Isref = (int) dataArray[1];
            Index = (int) dataArray[2];
            Istype = (int) dataArray[3];
            Isorig = (int) dataArray[4];

            // An Nfield below 5 gives a negative size and throws.
            Irmemb = new int[Nmemb];
            for (int i = 0; i < Nmemb; i++)
                Irmemb[i] = (int) dataArray[5 + i];
        }
    }
}
