/*
 * Holds one element's reference numbers, such as Matno, Addno and Intno, together with four option
 * fields: GeonoOpt, FixnoOpt, EccnoOpt and TransnoOpt. Each option either holds one number for the
 * whole element or is -1, meaning a list with one number per node follows the 13 fixed fields. The
 * node count is not in the data; it comes from the element type passed to the constructor, through
 * Gelmnt1.GetNumberOfNodes. Initialize reads the fixed fields, then CompleteTheInitialization
 * reads the lists and sets the private flags. GetLfData and CompleteTheGetDataArray use those
 * flags to write the lists back in the same order.
 */
using System;
using System.Globalization;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("Nfield = {Nfield}   Elno = {Elno}   Matno = {Matno}   Addno = {Addno}   Intno = {Intno}   Mintno = {Mintno}   Strano = {Strano}   Streno = {Streno}   Strepono = {Strepono}   Geono = {GeonoOpt}   Fixno = {FixnoOpt}   Eccno = {EccnoOpt}   Transno = {TransnoOpt}   ElementType = {ElementType}   NumberOfNodes = {NumberOfNodes}")]

    public class Gelref1 : Card
    {
        /// <summary>
        /// Each constructor clears the four list flags and stores the element type, which fixes
        /// NumberOfNodes for all later reads.
        /// </summary>
        public Gelref1(int elementType) : base("GELREF1 ")
        {
            BGeono = false;
            BFixno = false;
            BEccno = false;
            BTransno = false;
            ElementType = elementType;
        }


        public Gelref1(Gelref1 gelref1) : base("GELREF1 ")
        {
            BGeono = false;
            BFixno = false;
            BEccno = false;
            BTransno = false;
            ElementType = gelref1.ElementType;
            // Reads the source's LF array, so the source must already be initialized.
            Initialize(gelref1.GetLfData());
        }


        public Gelref1(int elementType, double[] data, bool isSifData = true) : base("GELREF1 ")
        {
            BGeono = false;
            BFixno = false;
            BEccno = false;
            BTransno = false;
            ElementType = elementType;
            Initialize(isSifData ? CoreDefinitions.ResizeAndShiftRight(data) : data);
        }

        /// <summary>
        /// Each of these is true when the matching option held a single number rather than a
        /// per-node list.
        /// </summary>
        public bool OneEccentricity { get { return !BEccno; } }
        public bool OneFixedNode { get { return !BFixno; } }
        public bool OneThickness { get { return !BGeono; } }
        public bool OneUnitVector { get { return !BTransno; } }

        public int Elno { get; set; }
        public int Matno { get; set; }
        public int Addno { get; set; }
        public int Intno { get; set; }
        public int Mintno { get; set; }
        public int Strano { get; set; }
        public int Streno { get; set; }
        public int Strepono { get; set; }
        public int GeonoOpt { get; set; }
        public int FixnoOpt { get; set; }
        public int EccnoOpt { get; set; }
        public int TransnoOpt { get; set; }

        public int[] Geono { get; private set; }
        public int[] Fixno { get; private set; }
        public int[] Eccno { get; private set; }
        public int[] Transno { get; private set; }

        public sealed override void Initialize(double[] dataArray)
        {
            if (dataArray.Length == 0)
            {
                throw new ApplicationException(
                    "GELREF1.Initialize -- Incomplete data - cannot build element properties - Likely because data type is not in increasing sequence of internal index");
            }
            // Index 0, the field count, is not read; CompleteTheInitialization derives Nfield
            // again.
            Elno = (int) dataArray[1];
            Matno = (int) dataArray[2];
            Addno = (int) dataArray[3];
            Intno = (int) dataArray[4];
            Mintno = (int) dataArray[5];
            Strano = (int) dataArray[6];
            Streno = (int) dataArray[7];
            Strepono = (int) dataArray[8];
            GeonoOpt = (int) dataArray[9];
            FixnoOpt = (int) dataArray[10];
            EccnoOpt = (int) dataArray[11];
            TransnoOpt = (int) dataArray[12];
            // Throws for element types missing from Gelmnt1's table, before any list is read.
            NumberOfNodes = Gelmnt1.GetNumberOfNodes(ElementType);
            CompleteTheInitialization(dataArray, 13);
        }

        private void CompleteTheInitialization(double[] dataArray, int nextIndex = 12)
        {
            // All four options non-negative means no lists follow. Each option becomes a one-entry
            // array, the record is exactly 13 fields, and the flags are left unchanged.
            if (GeonoOpt >= 0
                && FixnoOpt >= 0
                && EccnoOpt >= 0
                && TransnoOpt >= 0)
            {
                Nfield = 13;
                Geono = new[] {GeonoOpt};
                Fixno = new[] {FixnoOpt};
                Eccno = new[] {EccnoOpt};
                Transno = new[] {TransnoOpt};
            }
            else
            {
                int numberOfOptions = 0;
                // Only exactly -1 asks for a list; any other negative value is kept as a single
                // number.
                if (GeonoOpt == -1)
                {
                    numberOfOptions += 1;
                    BGeono = true;
                }
                else
                {
                    Geono = new[] {GeonoOpt};
                    BGeono = false;
                }
                if (FixnoOpt == -1)
                {
                    numberOfOptions += 1;
                    BFixno = true;
                }
                else
                {
                    Fixno = new[] {FixnoOpt};
                    BFixno = false;
                }
                if (EccnoOpt == -1)
                {
                    numberOfOptions += 1;
                    BEccno = true;
                }
                else
                {
                    Eccno = new[] {EccnoOpt};
                    BEccno = false;
                }
                if (TransnoOpt == -1)
                {
                    numberOfOptions += 1;
                    BTransno = true;
                }
                else
                {
                    Transno = new[] {TransnoOpt};
                    BTransno = false;
                }
                // If some option is negative but none is -1, there is no list to read and the
                // record is rejected.
                if (numberOfOptions <= 0)
                {
                    throw new InvalidOperationException(
                        $"Gelref1::Cannot happen error -- no additional data given - first exit -- elno = {Elno.ToString(CultureInfo.InvariantCulture)}");
                }
                else
                {
                    // The lists are read back to back in the fixed order Geono, Fixno, Eccno,
                    // Transno. For a 4-node type with GeonoOpt and EccnoOpt both -1, Geono takes
                    // 13..16 and Eccno takes 17..20.
                    int k = nextIndex;
                    if (BGeono)
                    {
                        Geono = new int[NumberOfNodes];
                        for (int i = 0; (i < NumberOfNodes); i++)
                        {
                            Geono[i] = (int) dataArray[k++];
                        }
                    }
                    if (BFixno)
                    {
                        Fixno = new int[NumberOfNodes];
                        for (int i = 0; i < NumberOfNodes; i++)
                        {
                            Fixno[i] = (int) dataArray[k++];
                        }
                    }
                    if (BEccno)
                    {
                        Eccno = new int[NumberOfNodes];
                        for (int i = 0; (i < NumberOfNodes); i++)
                        {
                            Eccno[i] = (int) dataArray[k++];
                        }
                    }
                    if (BTransno)
                    {
                        Transno = new int[NumberOfNodes];
                        for (int i = 0; (i < NumberOfNodes); i++)
                        {
                            Transno[i] = (int) dataArray[k++];
                        }
                    }
                    // k is the index after the last list entry. Initialize passes 13, so in the
                    // example above Nfield is 21; with the default start of 12, one is added.
                    Nfield = (nextIndex == 12) ? (k+1) : k;
                }
            }
        }

        public sealed override void InitializeSif(double[] dataArray)
        {
            Initialize(CoreDefinitions.ResizeAndShiftRight(dataArray));
        }


        public override double[] GetLfData()
        {
            // Recomputes the size before writing: 13 fixed fields plus the length of each list
            // whose option is negative, e.g. 13 + 4 + 4 = 21 for the two-list example.
            if (GeonoOpt >= 0
                && FixnoOpt >= 0
                && EccnoOpt >= 0
                && TransnoOpt >= 0)
            {
                Nfield = 13;
            }
            else
            {
                Nfield = 13;
                if (GeonoOpt < 0)
                {
                    Nfield += Geono.Length;
                }
                if (FixnoOpt < 0)
                {
                    Nfield += Fixno.Length;
                }
                if (EccnoOpt < 0)
                {
                    Nfield += Eccno.Length;
                }
                if (TransnoOpt < 0)
                {
                    Nfield += Transno.Length;
                }
            }
            double[] d = new double[Nfield];

            d[0] = Nfield;
            d[1] = Elno;
            d[2] = Matno;
            d[3] = Addno;
            d[4] = Intno;
            d[5] = Mintno;
            d[6] = Strano;
            d[7] = Streno;
            d[8] = Strepono;
            d[9] = GeonoOpt;
            d[10] = FixnoOpt;
            d[11] = EccnoOpt;
            d[12] = TransnoOpt;
            // The lists are appended only when the size exceeds the fixed part.
            if (Nfield > 13)
            {
                CompleteTheGetDataArray(d, 13);
            }
            return d;
        }

        public override double[] GetSifDataArray() 
        {
            return CoreDefinitions.ResizeAndShiftLeft(GetLfData());
        }

        /// <summary>
        /// Writes the lists in the order CompleteTheInitialization read them, driven by the same
        /// flags, so Initialize can read the output back.
        /// </summary>
        private void CompleteTheGetDataArray(double[] data, int nextIndex = 12)
        {
            int k = nextIndex;
            if (BGeono)
            {
                for (int i = 0; (i < NumberOfNodes); i++)
                {
                    data[k++] = Geono[i];
                }
            }
            if (BFixno)
            {
                for (int i = 0; (i < NumberOfNodes); i++)
                {
                    data[k++] = Fixno[i];
                }
            }
            if (BEccno)
            {
                for (int i = 0; (i < NumberOfNodes); i++)
                {
                    data[k++] = Eccno[i];
                }
            }
            if (BTransno)
            {
                for (int i = 0; (i < NumberOfNodes); i++)
                {
                    data[k++] = Transno[i];
                }
            }
        }


        /// <summary>
        /// Set true for each option that was -1 and so carries a per-node list.
        /// </summary>
        private bool BGeono {get; set;}
        private bool BFixno {get; set;}
        private bool BEccno {get; set;}
        private bool BTransno { get; set; }
        private int ElementType { get; }
        private int NumberOfNodes { get; set; }
    }
}
