using GALDALOR.Sesam.Commons.IO;

namespace GALDALOR.Sesam.Commons.ElementModel
{
    internal class ElementDataReference
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ElementDataReference"/> class.
        /// </summary>
        /// <param name="card">The card<see cref="SifCard"/>.</param>
        /// <param name="n">The n<see cref="int"/>.</param>
        public ElementDataReference(SifCard card, int n)
        {
            // Card fields 0 to 7 are always read; 8 to 11 default to 0 when the card is shorter.
            ElNo = (int) card[0];
            MatNo = (int) card[1];
            AddNo = (int) card[2];
            IntNo = (int) card[3];
            MintNo = (int) card[4];
            StraNo = (int) card[5];
            StreNo = (int) card[6];
            StrepoNo = (int) card[7];
            var length = card.Length;
            GeoNo = length > 8 ? (int) card[8] : 0;
            FixNo = length > 9 ? (int) card[9] : 0;
            EccNo = length > 10 ? (int) card[10] : 0;
            TransNo = length > 11 ? (int) card[11] : 0;

            // n is the node count. A -1 in GeoNo, FixNo, EccNo or TransNo means one value per node
            // follows from field 12 on, in that fixed order. Arrays for fields that are not -1
            // stay all zero.
            if (n > 0)
            {
                GeoNos = new int[n];
                FixNos = new int[n];
                EccNos = new int[n];
                TransNos = new int[n];
                var j = 12;
                if (GeoNo == -1)
                {
                    for (int i = 0; i < n; i++)
                    {
                        GeoNos[i] = (int) card[j++];
                    }
                }
                if (FixNo == -1)
                {
                    for (int i = 0; i < n; ++i)
                    {
                        FixNos[i] = (int) card[j++];
                    }
                }
                if (EccNo == -1)
                {
                    for (int i = 0; i < n; ++i)
                    {
                        EccNos[i] = (int) card[j++];
                    }
                }
                if (TransNo == -1)
                {
                    for (int i = 0; i < n; ++i)
                    {
                        TransNos[i] = (int) card[j++];
                    }
                }
            }
        }

        /// <summary>
        /// Gets the AddNo.
        /// </summary>
        public int AddNo { get; private set; }

        /// <summary>
        /// Gets the EccNo.
        /// </summary>
        public int EccNo { get; private set; }

        /// <summary>
        /// Gets the EccNos.
        /// </summary>
        public int[] EccNos { get; private set; }

        /// <summary>
        /// Gets the ElNo.
        /// </summary>
        public int ElNo { get; private set; }

        /// <summary>
        /// Gets the FixNo.
        /// </summary>
        public int FixNo { get; private set; }

        /// <summary>
        /// Gets the FixNos.
        /// </summary>
        public int[] FixNos { get; private set; }

        /// <summary>
        /// Gets the GeoNo.
        /// </summary>
        public int GeoNo { get; private set; }

        /// <summary>
        /// Gets the GeoNos.
        /// </summary>
        public int[] GeoNos { get; private set; }

        /// <summary>
        /// Gets the IntNo.
        /// </summary>
        public int IntNo { get; private set; }

        /// <summary>
        /// Gets the MatNo.
        /// </summary>
        public int MatNo { get; private set; }

        /// <summary>
        /// Gets the MintNo.
        /// </summary>
        public int MintNo { get; private set; }

        /// <summary>
        /// Gets the StraNo.
        /// </summary>
        public int StraNo { get; private set; }

        /// <summary>
        /// Gets the StreNo.
        /// </summary>
        public int StreNo { get; private set; }

        /// <summary>
        /// Gets the StrepoNo.
        /// </summary>
        public int StrepoNo { get; private set; }

        /// <summary>
        /// Gets the TransNo.
        /// </summary>
        public int TransNo { get; private set; }

        /// <summary>
        /// Gets the TransNos.
        /// </summary>
        public int[] TransNos { get; private set; }
    }
}
