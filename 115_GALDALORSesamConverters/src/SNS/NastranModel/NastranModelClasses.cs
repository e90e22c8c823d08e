/*
 * Defines in-memory card objects for line elements and their section properties, plus the shared
 * Element base for node-connected elements. Each card exposes Name and Description, fills itself
 * from a positional object array in Initialize, and turns itself back into an ordered list of
 * typed fields in GetFields for formatting. Cbar, Cbeam and Crod keep their node ids in an int
 * array, and accessors such as GA/GB or G1/G2 read and write slots 0 and 1 of that same array.
 * Pbarl and Pbeaml get their storage and card logic from PropertyBase and only supply their own
 * name and description.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.SurfaceElements;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Formatting;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Geometry;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Loads;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Materials.Isotropic;

namespace GALDALOR.Sesam.Converters.SNS.NastranModel
{
    /// <summary>
    /// Base for elements that own their own copy of the node ids; Eid is virtual so subclasses can
    /// replace how it is stored.
    /// </summary>
    public abstract class Element : IElementCard
    {
        protected int[] nodes;

        protected Element(int[] nodes)
        {
            // Copying the caller's array means later edits to that array do not change the
            // element; a null array throws on nodes.Length.
            this.nodes = new int[nodes.Length];
            Array.Copy(nodes, this.nodes, nodes.Length);
        }

        public virtual int Eid { get; set; }

        public virtual int[] Nodes
        {
            // Returns the stored array itself, not a copy, so writing into it changes this
            // element's nodes.
            get { return nodes; }
        }
    }

    /// <summary>
    /// Adds a settable property id on top of Element; nothing here links Pid to any property card,
    /// it is only a stored integer.
    /// </summary>
    public abstract class ElementWithProperty : Element, IElementWithPropertyCard
    {
        protected ElementWithProperty(int[] nodes) : base(nodes)
        {
        }

        public virtual int Pid { get; set; }
    }
}

// end NastranModelClasses
namespace GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements
{
    using Commons.Geometry;
    using Formatting;
    using SNS.NastranToSesam;

    /// <summary>
    /// Two-node bar element: nodes[0] and nodes[1] back GA and GB, and the nine doubles hold the x
    /// vector and the two end vectors wa and wb, component by component.
    /// </summary>
    public class Cbar : ElementWithProperty, INastranCard
    {
        public double X1;
        public double X2;
        public double X3;
        public double W1A;
        public double W2A;
        public double W3A;
        public double W1B;
        public double W2B;
        public double W3B;

        /// <summary>
        /// ga and gb become the node array through the base constructor, which copies them; each
        /// Vector3D is split into its X, Y and Z parts, e.g. wa = (0, 0.1, 0) gives W1A = 0, W2A =
        /// 0.1, W3A = 0.
        /// </summary>
        public Cbar(int eid, int pid, int ga, int gb, Vector3D x, Vector3D wa, Vector3D wb)
            : base(new[] {ga, gb})
        {
            Eid = eid;
            Pid = pid;
            W1A = wa.X;
            W2A = wa.Y;
            W3A = wa.Z;
            W1B = wb.X;
            W2B = wb.Y;
            W3B = wb.Z;
            X1 = x.X;
            X2 = x.Y;
            X3 = x.Z;
        }

        public int GA
        {
            // Reads slot 0 of the shared node array, so a change made through Nodes shows here,
            // and the setter's change shows in Nodes.
            get { return nodes[0]; }
            set { nodes[0] = value; }
        }

        public int GB
        {
            get { return nodes[1]; }
            set { nodes[1] = value; }
        }

        #region INastranCard Members

        public string Description
        {
            get { return "Simple Beam Element Connection"; }
        }

        public string Name
        {
            get { return "CBAR"; }
        }

        /// <summary>
        /// Expects at least 13 boxed values in the order Eid, Pid, GA, GB, three x components,
        /// three end-A components and three end-B components. An entry whose boxed type is not
        /// exactly int or double makes its cast throw InvalidCastException, and a null entry throws
        /// NullReferenceException. The node array set by the constructor is replaced, not updated
        /// in place.
        /// </summary>
        public void Initialize(object[] data)
        {
            nodes = new[] {(int) data[2], (int) data[3]};
            Eid = (int) data[0];
            Pid = (int) data[1];
            X1 = (double) data[4];
            X2 = (double) data[5];
            X3 = (double) data[6];
            W1A = (double) data[7];
            W2A = (double) data[8];
            W3A = (double) data[9];
            W1B = (double) data[10];
            W2B = (double) data[11];
            W3B = (double) data[12];
        }

        public IList<ICardField> GetFields()
        {
            // Emits 16 fields, with three EmptyField entries between X3 and W1A, so W1A sits at
            // zero-based position 10 here while Initialize reads it from index 7; the two layouts
            // differ by those three slots.
            return new List<ICardField>
            {
                new IntField(Eid),
                new IntField(Pid),
                new IntField(GA),
                new IntField(GB),
                new DoubleField(X1),
                new DoubleField(X2),
                new DoubleField(X3),
                new EmptyField(),
                new EmptyField(),
                new EmptyField(),
                new DoubleField(W1A),
                new DoubleField(W2A),
                new DoubleField(W3A),
                new DoubleField(W1B),
                new DoubleField(W2B),
                new DoubleField(W3B)
            };
        }

        #endregion
    }
}

// end Cbar
namespace GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements
{
    using Commons.Geometry;
    using Formatting;
    using SNS.NastranModel.Geometry;
    using SNS.NastranToSesam;

    /// <summary>
    /// Two-node beam card that keeps its own node array instead of deriving from Element; Eid and
    /// Pid change only through a constructor or Initialize.
    /// </summary>
    public class Cbeam : INastranCard, IElementWithPropertyCard
    {
        private int[] nodes;
        public double X1;
        public double X2;
        public double X3;
        public double W1A;
        public double W2A;
        public double W3A;
        public double W1B;
        public double W2B;
        public double W3B;

        public int Eid { get; private set; }
        public int Pid { get; private set; }

        public int GA
        {
            get { return nodes[0]; }
            set { nodes[0] = value; }
        }

        public int GB
        {
            get { return nodes[1]; }
            set { nodes[1] = value; }
        }

        public int[] Nodes
        {
            get { return nodes; }
        }

        /// <summary>
        /// Leaves all six end-vector fields at 0.0; the seven-argument overload chains here first
        /// and then fills them.
        /// </summary>
        public Cbeam(int eid, int pid, int ga, int gb, Vector3D orientation)
        {
            nodes = new[] { ga, gb };
            Eid = eid;
            Pid = pid;
            X1 = orientation.X;
            X2 = orientation.Y;
            X3 = orientation.Z;
        }

        public Cbeam(int eid, int pid, int ga, int gb, Vector3D orientation, Vector3D wa, Vector3D wb)
            : this(eid, pid, ga, gb, orientation)
        {
            W1A = wa.X;
            W2A = wa.Y;
            W3A = wa.Z;
            W1B = wb.X;
            W2B = wb.Y;
            W3B = wb.Z;
        }

        /// <summary>
        /// Builds a new Vector3D from the current end-B fields on each call, so later changes to
        /// W1B, W2B or W3B show in the next result.
        /// </summary>
        public Vector3D GetEccentricityVectorB()
        {
            var result = new Vector3D(W1B, W2B, W3B);
            return result;
        }

        public Vector3D GetEccentricityVectorA()
        {
            var result = new Vector3D(W1A, W2A, W3A);
            return result;
        }

        public Vector3D GetBeamOrientation()
        {
            return new Vector3D(X1, X2, X3);
        }

        /// <summary>
        /// Only GA and GB, in that order, are handed to nodesNumbering.GetVectorBetweenPoints,
        /// which does the node lookup.
        /// </summary>
        internal Vector3D GetBeamVector(NastranNodes nodesNumbering, IList<GRID> grids)
        {
            /* This function calculates the beam vector between the nodes GA and GB
             * Input:  nodesNumbering (nastran nodes)
             * Output: Vector3D
             */

            return nodesNumbering.GetVectorBetweenPoints(GA, GB);
        }

        #region INastranCard Members

        public string Description
        {
            get { return "Beam Element Connection"; }
        }

        public string Name
        {
            get { return "CBEAM"; }
        }

        /// <summary>
        /// Same 13-value input layout as Cbar.Initialize, with the same cast failures for entries
        /// of the wrong boxed type.
        /// </summary>
        public void Initialize(object[] data)
        {
            nodes = new[] {(int) data[2], (int) data[3]};
            Eid = (int) data[0];
            Pid = (int) data[1];
            X1 = (double) data[4];
            X2 = (double) data[5];
            X3 = (double) data[6];
            W1A = (double) data[7];
            W2A = (double) data[8];
            W3A = (double) data[9];
            W1B = (double) data[10];
            W2B = (double) data[11];
            W3B = (double) data[12];
        }

        /// <summary>
        /// Same 16-field output as Cbar, including the three empty slots before the end-A
        /// components.
        /// </summary>
        public IList<ICardField> GetFields()
        {
            return new List<ICardField>
            {
                new IntField(Eid),
                new IntField(Pid),
                new IntField(GA),
                new IntField(GB),
                new DoubleField(X1),
                new DoubleField(X2),
                new DoubleField(X3),
                new EmptyField(),
                new EmptyField(),
                new EmptyField(),
                new DoubleField(W1A),
                new DoubleField(W2A),
                new DoubleField(W3A),
                new DoubleField(W1B),
                new DoubleField(W2B),
                new DoubleField(W3B)
            };
        }

        #endregion
    }
}

// end Cbeam
namespace GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements
{
    using Formatting;

    /// <summary>
    /// Value-type card marked Obsolete; unlike the other connection cards it stores GA and GB as
    /// plain fields rather than in a node array and carries an int GEOM as its eighth value.
    /// </summary>
    [Obsolete]
    internal struct Cbend : INastranCard
    {
        public int EID;
        public int PID;
        public int GA;
        public int GB;
        public double X1;
        public double X2;
        public double X3;
        public int GEOM;

        #region INastranCard Members

        public string Name
        {
            get { return "CBEND"; }
        }

        public string Description
        {
            get { return "Curved Beam or Pipe Conn."; }
        }

        /// <summary>
        /// Reads indexes 0 to 7 in the same order GetFields writes them back, so a round trip keeps
        /// every value at its position.
        /// </summary>
        public void Initialize(object[] data)
        {
            EID = (int) data[0];
            PID = (int) data[1];
            GA = (int) data[2];
            GB = (int) data[3];
            X1 = (double) data[4];
            X2 = (double) data[5];
            X3 = (double) data[6];
            GEOM = (int) data[7];
        }

        public IList<ICardField> GetFields()
        {
            return new List<ICardField>
            {
                new IntField(EID),
                new IntField(PID),
                new IntField(GA),
                new IntField(GB),
                new DoubleField(X1),
                new DoubleField(X2),
                new DoubleField(X3),
                new IntField(GEOM)
            };
        }

        #endregion
    }
}

// end Cbend
namespace GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements
{
    using Commons.Geometry;
    using Formatting;
    using SNS.NastranModel.Geometry;
    using SNS.NastranToSesam;

    /// <summary>
    /// Two-node rod card; G1 and G2 are slots 0 and 1 of the same array that Nodes returns.
    /// </summary>
    public class Crod : INastranCard, IElementWithPropertyCard
    {
        private int[] nodes;
        public int[] Nodes { get { return nodes; } }

        public int Eid { get; private set; }
        public int Pid { get; private set; }

        public int G1
        {
            get { return nodes[0]; }
            set { nodes[0] = value; }
        }
        public int G2
        {
            get { return nodes[1]; }
            set { nodes[1] = value; }
        }

        public Crod(int eid, int pid, int g1, int g2)
        {
            nodes = new[] { g1, g2 };
            Eid = eid;
            Pid = pid;
        }

        #region INastranCard Members

        public string Name
        {
            get { return "CROD"; }
        }

        public string Description
        {
            get { return "Rod Connection"; }
        }

        /// <summary>
        /// Reads Eid, Pid, G1 and G2 from indexes 0, 1, 2 and 3; GetFields writes them back in that
        /// same order.
        /// </summary>
        public void Initialize(object[] data)
        {
            nodes = new[] { (int)data[2], (int)data[3] };
            Eid = (int)data[0];
            Pid = (int)data[1];
        }

        public IList<ICardField> GetFields()
        {
            return new List<ICardField>
            {
                new IntField(Eid),
                new IntField(Pid),
                new IntField(G1),
                new IntField(G2),
            };
        }

        #endregion
    }
}

// end Crod
namespace GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements
{
    using Formatting;

    /// <summary>
    /// Bar property card holding ids plus the section constants read and written by Initialize and
    /// GetFields.
    /// </summary>
    public class Pbar : INastranCard, IPropertyCard
    {
        public double AREA;
        public double I1;
        public double I12;
        public double I2;
        public double J;

        #region INastranCard Members

        public string Name
        {
            get { return "PBAR"; }
        }

        public string Description
        {
            get { return "Simple Beam Property"; }
        }

        /// <summary>
        /// Takes six values, Pid, Mid, AREA, I1, I2 and J at indexes 0 to 5, matching the six
        /// fields GetFields emits in the same order.
        /// </summary>
        public void Initialize(object[] data)
        {
            Pid = (int) data[0];
            Mid = (int) data[1];
            AREA = (double) data[2];
            I1 = (double) data[3];
            I2 = (double) data[4];
            J = (double) data[5];
        }

        public IList<ICardField> GetFields()
        {
            return new List<ICardField>
            {
                new IntField(Pid),
                new IntField(Mid),
                new DoubleField(AREA),
                new DoubleField(I1),
                new DoubleField(I2),
                new DoubleField(J)
            };
        }

        #endregion

        #region IPropertyCard Members

        public int Pid { get; set; }
        public int Mid { get; set; }

        #endregion
    }
}

// end Pbar
namespace GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements
{

    /// <summary>
    /// Only the card name and description are set here; the constructor hands id, materialId,
    /// profileType and dim straight to PropertyBase.
    /// </summary>
    public class Pbarl : PropertyBase
    {
        public Pbarl()
        {
        }

        public Pbarl(int id, int materialId, string profileType, double[] dim)
            : base(id, materialId, profileType, dim)
        {
        }

        public override string Name
        {
            get { return "PBARL"; }
        }

        public override string Description
        {
            get { return "Simple Beam Cross-Section Property"; }
        }
    }
}

// end Pbarl
namespace GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements
{
    using Formatting;

    public class Pbeam : INastranCard, IPropertyCard
    {
        public double AREA;
        public double I1;
        public double I2;
        public double I12;
        public double J;

        /// <summary>
        /// Leaves Pid and Mid at 0 until Initialize or the setters fill them.
        /// </summary>
        public Pbeam() {}

        public Pbeam(int id, int materialId)
        {
            Pid = id;
            Mid = materialId;
        }

        /// <summary>
        /// Chains to the two-argument constructor for the ids; J is not among the arguments and
        /// stays 0.0 unless Initialize or a direct assignment sets it.
        /// </summary>
        public Pbeam(int id, int materialId, double area, double i1, double i2, double i12): this(id, materialId)
        {
            AREA = area;
            I1 = i1;
            I2 = i2;
            I12 = i12;
        }

        #region INastranCard Members

        public string Name
        {
            get { return "PBEAM"; }
        }

        public string Description
        {
            get { return "Simple Beam Cross-Section Property"; }
        }

        /// <summary>
        /// Seven values in the order Pid, Mid, AREA, I1, I2, I12, J; GetFields emits them back in
        /// the same order, so positions survive a round trip.
        /// </summary>
        public void Initialize(object[] data)
        {
            Pid = (int) data[0];
            Mid = (int) data[1];
            AREA = (double) data[2];
            I1 = (double) data[3];
            I2 = (double) data[4];
            I12 = (double) data[5];
            J = (double) data[6];
        }

        public IList<ICardField> GetFields()
        {
            return new List<ICardField>
            {
                new IntField(Pid),
                new IntField(Mid),
                new DoubleField(AREA),
                new DoubleField(I1),
                new DoubleField(I2),
                new DoubleField(I12),
                new DoubleField(J),
            };
        }

        #endregion

        #region IPropertyCard Members

        public int Pid { get; set; }
        public int Mid { get; set; }

        #endregion
    }
}

// end Pbeam
namespace GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements
{

    public class Pbeaml : PropertyBase
    {
        public Pbeaml()
        {
        }

        /// <summary>
        /// params lets callers pass the dimensions inline, e.g. new Pbeaml(5, 1, profileType, 0.2,
        /// 0.01) gives dim = {0.2, 0.01}.
        /// </summary>
        public Pbeaml(int id, int materialId, string profileType, params double[] dim)
            : base(id, materialId, profileType, dim)
        {
        }

        public override string Name
        {
            get { return "PBEAML"; }
        }

        public override string Description
        {
            get { return "Beam Cross-Section Property"; }
        }
    }
}
