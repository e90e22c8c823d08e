/*
 * Represents one element record: external and internal numbers, an element type, a type-dependent
 * list of node numbers and two trailing integers, ModelNode and AddedMass. Every constructor that
 * takes data ends in Initialize, which reads the LF layout with the field count at index 0.
 * Initialize looks up the node count from the element type and rebuilds Nfield. SIF input first
 * goes through CoreDefinitions.ResizeAndShiftRight. The getters rebuild arrays from the
 * properties. The checker forms add an explicit node count and optional zero padding so that
 * records of different types line up in one table. Gelref1 also uses the static node-count table
 * to size its per-node lists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using OBBEBEX.Sesam.SifApi.Core;
using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;


namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("Nfield = {Nfield}   Elnox = {Elnox}   Elno = {Elno}   Eltyp = {Eltyp}   SesamFiniteElementType = {SesamFiniteElementType}   Eltyad = {Eltyad}   ModelNode = {ModelNode}   AddedMass = {AddedMass}")]
    public class Gelmnt1 : Card
    {
        public Gelmnt1() : base("GELMNT1 ")
        {
            SesamFiniteElementType = SesamFiniteElementType.NoElementType;
        }

        /// <summary>
        /// Sets only the type. Nodin stays null until Initialize runs, so the getters, which read
        /// Nodin.Length, need Initialize first.
        /// </summary>
        public Gelmnt1(int eltype) : base("GELMNT1 ")
        {
            Eltyp = eltype;
            SesamFiniteElementType = (SesamFiniteElementType) Eltyp;
        }


        public Gelmnt1(Gelmnt1 gelmnt1) : base("GELMNT1 ")
        {
            // Copies by round-tripping the source through its LF array, so the source must already
            // hold a Nodin array.
            Initialize(gelmnt1.GetLfData());
        }


        public Gelmnt1(double[] data, bool isSifData = true) : base("GELMNT1 ")
        {
            Initialize(isSifData ? CoreDefinitions.ResizeAndShiftRight(data) : data);
        }


        public Gelmnt1(IEnumerable<float> dataArray) : base("GELMNT1 ")
        {
            // Float input is widened to double and read as LF layout, without the SIF shift.
            Initialize(dataArray.Select(i => (double) i).ToArray());
        }


        public int Elno { get; set; }

        public int Elnox { get; set; }

        public int Eltyad { get; set; }
        public int Eltyp { get; set; }

        public SesamFiniteElementType SesamFiniteElementType { get; set; }

        public int[] Nodin { get; set; }

        public int NumberOfNodes { get; set; }
        public bool IsFrameworkElement { get; private set; }

        public int ModelNode { get; set; }

        public int AddedMass { get; set; }

        private bool TwoNodedBeam { get; set; }

        public override double[] GetSifCheckerData()
        {
            // The checker form holds the LF fields without the leading count, with the node count
            // placed at index 4. A 2-node element gives 9 entries: nodes at 5..6, ModelNode at 7
            // and AddedMass at 8.
            double[] d = new double[7 + Nodin.Length];

            d[0] = Elnox;
            d[1] = Elno;
            d[2] = Eltyp;
            d[3] = Eltyad;
            d[4] = Nodin.Length;
            int k = 0;
            for (int i = 5; (i < 5 + Nodin.Length); i++)
            {
                d[i] = Nodin[k++];
            }
            d[5 + Nodin.Length] = ModelNode;
            d[6 + Nodin.Length] = AddedMass;
            return d;
        }

        /// <summary>
        /// maxNumberOfNodes must be at least Nodin.Length. The validator's ComputeGelmnt1Header
        /// ensures this by taking the maximum over all cards before calling this method.
        /// </summary>
        public double[] GetSifCheckerData(int maxNumberOfNodes)
        {
            double[] d = new double[7 + maxNumberOfNodes];

            d[0] = Elnox;
            d[1] = Elno;
            d[2] = Eltyp;
            d[3] = Eltyad;
            d[4] = Nodin.Length;
            int k = 0;
            for (int i = 5; (i < 5 + Nodin.Length); i++)
            {
                d[i] = Nodin[k++];
            }
            // Pads the unused node slots with zeros so every record has the same width. A 2-node
            // element with maxNumberOfNodes 4 gets zeros at 7..8, ModelNode at 9 and AddedMass at
            // 10.
            for (int i = 5 + Nodin.Length; (i < 5 + maxNumberOfNodes); i++)
            {
                d[i] = 0;
            }
            d[5 + maxNumberOfNodes] = ModelNode;
            d[6 + maxNumberOfNodes] = AddedMass;
            return d;
        }

        public override double[] GetLfData()
        {
            // Recomputes the count from NumberOfNodes, replacing any value a caller set. For type
            // 15 (two nodes) it is 9, with ModelNode and AddedMass in the last two slots.
            Nfield = 7 + NumberOfNodes;
            double[] d = new double[Nfield];

            d[0] = Nfield;
            d[1] = Elnox;
            d[2] = Elno;
            d[3] = Eltyp;
            d[4] = Eltyad;
            for (int i = 0; (i < Nodin.Length); i++)
            {
                d[5 + i] = Nodin[i];
            }
            d[Nfield - 2] = ModelNode;
            d[Nfield - 1] = AddedMass;
            return d;
        }

        public override double[] GetSifDataArray() {
	       return CoreDefinitions.ResizeAndShiftLeft(GetLfData());
        }

        public double[] GetSifDataArrayShortForm()
        {
            // Nfield - 3 values starting at index 1 drop the leading count and the trailing
            // ModelNode and AddedMass. With Nfield 9 this leaves Elnox, Elno, Eltyp, Eltyad and
            // the two nodes.
            double[] d = new double[Nfield - 3];
            Array.Copy(GetLfData(),1, d, 0, d.Length);
            return d;
        }

        public sealed override void Initialize(double[] dataArray)
        {
            if (dataArray.Length == 0)
            {
                throw new ApplicationException(
                    "GELMNT1.Initialize -- Incomplete data - cannot build element - Likely because data type is not in increasing sequence of internal index");
            }
            Nfield = (int) dataArray[0];
            Elnox = (int) dataArray[1];
            Elno = (int) dataArray[2];
            Eltyp = (int) dataArray[3];
            Eltyad = (int) dataArray[4];
            SesamFiniteElementType = (SesamFiniteElementType) Eltyp;
            // Only type 15 is flagged as a two-noded beam and as a framework element.
            TwoNodedBeam = (Eltyp == 15);
            IsFrameworkElement = TwoNodedBeam;
            // Type 70 is rejected here with its own message; the node-count table has no entry for
            // it either.
            if (Eltyp == 70)
            {
                throw new NotImplementedException(
                    "NotImplementedException -- Gelmnt1::Initialize - element type 70 is not implemented");
            }
            NumberOfNodes = this.GetNumberOfNodes();
            Nodin = new int[NumberOfNodes];
            int k = 0;
            for (int i = 5; (i < 5 + NumberOfNodes); i++)
            {
                // The check uses the incoming field count, not the computed one. A 4-node type
                // arriving with Nfield 8 would need index 8, so it fails at i = 8.
                if (i > (Nfield - 1))
                {
                    throw new InvalidOperationException(
                        $"Gelmnt1::Initialize -- Inconsistent node data - element no = {Elno.ToString(CultureInfo.InvariantCulture)}  element type = {Eltyp.ToString(CultureInfo.InvariantCulture)}");
                }
                Nodin[k++] = (int) dataArray[i];
            }
            // ModelNode and AddedMass are optional at the end; an array that stops after the node
            // slots leaves both at 0.
            if ((NumberOfNodes + 7) <= dataArray.Length)
            {
                ModelNode = (int) dataArray[NumberOfNodes + 5];
                AddedMass = (int) dataArray[NumberOfNodes + 6];
            }
            else
            {
                ModelNode = 0;
                AddedMass = 0;
            }
            // Normalizes Nfield to the full size so GetLfData always writes both trailing fields.
            Nfield = 7 + NumberOfNodes;
        }

        public sealed override void InitializeSif(double[] dataArray)
        {
            Initialize(CoreDefinitions.ResizeAndShiftRight(dataArray));
        }


        public int GetNumberOfNodes()
        {
            return GetNumberOfNodes(Eltyp);
        }


        /// <summary>
        /// Maps an element type code to its node count. Any code not listed throws
        /// NotImplementedException, which also aborts Initialize here and in Gelref1.
        /// </summary>
        public static int GetNumberOfNodes(int eltyp)
	{
	    switch (eltyp) {
	    case 2:
	    case 10:
	    case 12:
	    case 13:
	    case 15:
	    case 16:
	    case 17:
	    case 40:
	    case 51:
	        return 2;
	    case 19:
	    case 18:
	    case 11:
	        return 1;
	    case 3:
	    case 25:
	    case 23:
	    case 22:
	    case 41:
	    case 59:
	    case 63:
	        return 3;
	    case 9:
	    case 24:
	    case 60:
	    case 64:
	    case 33:
	    case 42:
	    case 52:
	    case 53:
	        return 4;
	    case 6:
	    case 26:
	    case 27:
	    case 32:
	    case 34:
	    case 54:
	    case 55:
	    case 43:
	        return 6;
	    case 8:
	    case 28:
	    case 29:
	    case 21:
	    case 35:
	    case 44:
	    case 56:
	        return 8;
	    case 61:
		    return 9;
	    case 31:
	        return 10;
	    case 38:
	        return 12;
	    case 30:
	    case 37:
	        return 15;
	    case 57:
	        return 16;
	    case 36:
	    case 58:
	        return 18;
	    case 20:
	        return 20;
	    default:
	        throw new NotImplementedException("NotImplementedException -- Gelmnt1::NumberOfNodes -- " +
	                                          eltyp.ToString(CultureInfo.InvariantCulture));
	    }
	}


	/// <summary>
	/// Returns positions into Nodin that give the node order of the reflected element. Two-node
	/// types swap their nodes, and type 23 reverses all three. Every other listed type keeps node 0
	/// first and reorders the rest, e.g. {0, 3, 2, 1} for the four-node types. Types without an
	/// entry throw.
	/// </summary>
	public int[] GetReflectedNodePermutation()
    {
        switch (Eltyp) {
        case 10:
        case 12:
        case 15:
        case 16:
        case 17:
        case 40:
                return new int[] {1, 0};
        case 23:
            return new int[] {2, 1, 0};
        case 9:
        case 24:
        case 60:
        case 64:
            return new int[] {0, 3, 2, 1};
        case 3:
        case 25:
        case 59:
        case 63:
            return new int[] {0, 2, 1};
            case 28:
        case 29:
            return new int[] {0, 7, 6, 5, 4, 3, 2, 1};
        case 6:
        case 26:
        case 27:
            return new int[] {0, 2, 1, 5, 4, 3};
        case 8:
            return new int[] {0, 3, 2, 1, 7, 6, 5, 4};
        case 20:
            return new int[] {0, 7, 6, 5, 4, 3, 2, 1, 8, 11, 10, 9, 12, 19, 18, 17, 16, 15, 14, 13};
        case 21:
            return new int[] {0, 3, 2, 1, 4, 7, 6, 5};
        case 30:
            return new int[] {0, 5, 4, 3, 2, 1, 6, 8, 7, 9, 14, 13, 12, 11, 10};
	    case 31:
            return new int[] {0, 5, 4, 3, 2, 1, 6, 8, 7, 9};
	    case 32:
            return new int[] {0, 2, 1, 3, 5, 4};
        case 33:
            return new int[] {0, 2, 1, 3};
        default:
            throw new NotImplementedException("NotImplementedException -- Gelmnt1::GetMirrorNodePermutation -- " + Eltyp.ToString(CultureInfo.InvariantCulture));
        }
    }
    }
}
