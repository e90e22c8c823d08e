using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.SifWrapper;
using MELVENIX.Sesam.SifApi.Core;
using OBBEBEX.Sesam.SifApi.DataTypes;

namespace GALDALOR.Nauticus.Hull.LMLA
{
    /// <summary>
    /// The FE model of one SIF file: nodes, elements (shells as FlatShell, beams, trusses, others
    /// plain), load cases and element sets. ReadFEM reads an input model; ReadSIN reads a results
    /// model and also its gravity loads, the wave loads when asked for, and the truss and beam
    /// axial forces when support loads are to be distributed. The reader stays with the source
    /// for load cards read later.
    /// </summary>
    public class FemDataSource
    {
        private const int ElementSetType = 2;

        public FemDataSource(SifApiReader reader)
        {
            SifReader = reader;
            Nodes = new List<Node>();
            Elements = new List<Element>();
            IdElements = new Dictionary<int, Element>();
            Loads = new Dictionary<int, Load>();
            SetElements = new Dictionary<string, List<int>>();
            Bgravs = new Dictionary<int, Bgrav>();
            Brigacs = new Dictionary<int, Brigac>();
            Bnacclo = new Dictionary<int, Bnacclo>();
            Wdresrefs = new Dictionary<int, Wdresref>();
        }

        public SifApiReader SifReader { get; private set; }

        public List<Node> Nodes { get; private set; }

        public List<Element> Elements { get; private set; }

        /// <summary>Elements by internal element number.</summary>
        public Dictionary<int, Element> IdElements { get; private set; }

        /// <summary>Load cases by load case number.</summary>
        public Dictionary<int, Load> Loads { get; private set; }

        /// <summary>Internal element numbers of each named element set.</summary>
        public Dictionary<string, List<int>> SetElements { get; private set; }

        /// <summary>Gravity loads by load case number.</summary>
        public Dictionary<int, Bgrav> Bgravs { get; private set; }

        /// <summary>Rigid body accelerations by load case number.</summary>
        public Dictionary<int, Brigac> Brigacs { get; private set; }

        /// <summary>Nodal acceleration loads in file order.</summary>
        public Dictionary<int, Bnacclo> Bnacclo { get; private set; }

        /// <summary>Wave result references in file order.</summary>
        public Dictionary<int, Wdresref> Wdresrefs { get; private set; }

        public void ReadFEM()
        {
            ReadModel();
        }

        public void ReadSIN(bool waveLoadAnalysis, bool distributeSupport)
        {
            ReadModel();
            foreach (Bgrav bgrav in SifReader.ReadAllCard<Bgrav>())
            {
                Bgravs[bgrav.Llc] = bgrav;
            }
            if (waveLoadAnalysis)
            {
                foreach (Brigac brigac in SifReader.ReadAllCard<Brigac>())
                {
                    Brigacs[brigac.Llc] = brigac;
                }
                foreach (Bnacclo bnacclo in SifReader.ReadAllCard<Bnacclo>())
                {
                    Bnacclo[Bnacclo.Count] = bnacclo;
                }
                foreach (Wdresref wdresref in SifReader.ReadAllCard<Wdresref>())
                {
                    Wdresrefs[Wdresrefs.Count] = wdresref;
                }
            }
            if (distributeSupport)
            {
                ReadAxialForces();
            }
        }

        public void GetBoundingBox(out Vector min, out Vector max)
        {
            min = new Vector(double.MaxValue, double.MaxValue, double.MaxValue);
            max = new Vector(double.MinValue, double.MinValue, double.MinValue);
            foreach (Node node in Nodes)
            {
                Vector p = node.Gcoord;
                min.init(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
                max.init(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
            }
        }

        /// <summary>
        /// The elements holding every one of the given nodes.
        /// </summary>
        public List<Element> GetElements(List<Node> nodes)
        {
            return Elements.Where(e => nodes.All(n => e.Nodes.Contains(n))).ToList();
        }

        /// <summary>
        /// Adds each element to every group whose box it overlaps.
        /// </summary>
        public void AddElementsToElementGroups(List<ElementGroup> elementGroups)
        {
            foreach (Element element in Elements)
            {
                foreach (ElementGroup group in elementGroups)
                {
                    if (group.ElementInsideBoundingBox(element))
                    {
                        group.Elements.Add(element);
                    }
                }
            }
        }

        private void ReadModel()
        {
            Dictionary<int, Node> nodes = new Dictionary<int, Node>();
            foreach (Gcoord gcoord in SifReader.ReadAllCard<Gcoord>())
            {
                Node node = new Node(SifReader, gcoord.Nodeno);
                node.Initialize();
                nodes[node.Id] = node;
                Nodes.Add(node);
            }
            foreach (Gelmnt1 gelmnt1 in SifReader.ReadAllCard<Gelmnt1>())
            {
                Element element = CreateElement(gelmnt1);
                foreach (int nodeNo in gelmnt1.Nodin)
                {
                    element.Nodes.Add(nodes[nodeNo]);
                }
                Elements.Add(element);
                IdElements[element.Id] = element;
            }
            foreach (Tdload tdload in SifReader.ReadAllText<Tdload>())
            {
                Loads[tdload.Id] = new Load(tdload);
            }
            ReadSets();
        }

        private Element CreateElement(Gelmnt1 gelmnt1)
        {
            switch ((ElementType)gelmnt1.Eltyp)
            {
                case ElementType.FTRS:
                case ElementType.FQUS:
                case ElementType.SCTS:
                case ElementType.MCTS:
                case ElementType.SCQS:
                case ElementType.MCQS:
                    return new FlatShell(SifReader, gelmnt1);
                case ElementType.BEAS:
                case ElementType.BTSS:
                    return new Beam(SifReader, gelmnt1);
                case ElementType.TESS:
                    return new Truss(SifReader, gelmnt1);
                default:
                    return new Element(SifReader, gelmnt1);
            }
        }

        /// <summary>
        /// Element sets by their TDSETNAM names. GSETMEMB: ISREF, INDEX, ISTYPE, ISORIG and then
        /// the members; a set may stand in several records.
        /// </summary>
        private void ReadSets()
        {
            Dictionary<int, string> setNames = new Dictionary<int, string>();
            foreach (Tdsetnam tdsetnam in SifReader.ReadAllText<Tdsetnam>())
            {
                setNames[tdsetnam.Id] = tdsetnam.Gsname;
            }
            foreach (ISifData gsetmemb in SifReader.ReadSifDataByCardName("GSETMEMB"))
            {
                double[] data = gsetmemb.Data;
                string name;
                if ((int)data[3] != ElementSetType || !setNames.TryGetValue((int)data[1], out name))
                {
                    continue;
                }
                List<int> members;
                if (!SetElements.TryGetValue(name, out members))
                {
                    SetElements[name] = members = new List<int>();
                }
                members.AddRange(data.Skip(5).Select(d => (int)d));
            }
        }

        /// <summary>
        /// RVFORCES: IRES, IELNO, IRPOINT, IRFORC and then the forces; the first is the axial force
        /// of a truss or beam.
        /// </summary>
        private void ReadAxialForces()
        {
            foreach (ISifData rvforces in SifReader.ReadSifDataByCardName("RVFORCES"))
            {
                double[] data = rvforces.Data;
                Element element;
                if (IdElements.TryGetValue((int)data[2], out element) && element is Truss && data.Length > 5)
                {
                    ((Truss)element).AddAxialForce((int)data[1], data[5]);
                }
            }
        }
    }
}
