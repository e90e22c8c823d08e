using System.Collections.Generic;
using System.IO;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Sesam.Commons.IO.SifLib.Cards;
using GALDALOR.Sesam.Commons.IO.SifLib.Cards.Loads;
using GALDALOR.Sesam.Commons.IO.SifLib.Cards.Results;
using GALDALOR.Sesam.Commons.IO.SifLib.IO;

namespace GALDALOR.Nauticus.Hull.TSCF
{
    /// <summary>
    /// The FE model of one SIF file. ReadSIN reads a results file (nodes, elements, named sets, load
    /// case names, gravity fields and truss axial forces). ReadFEM reads an input file into a working
    /// SIN copy beside it, keeps it open for load cards to be read from and added to, and
    /// ConvertSinToFem writes that copy out as a FEM file.
    /// </summary>
    public class FemDataSource
    {
        private readonly string _fileName;
        private DirectAccessFile _file;
        private IReadStream _reader;

        public FemDataSource(string fileName)
        {
            _fileName = fileName;
            SetElements = new Dictionary<string, Dictionary<int, Element>>();
            LoadsByName = new Dictionary<string, int>();
            Bgravs = new Dictionary<int, Bgrav>();
        }

        /// <summary>Elements of each named element set, by internal element number.</summary>
        public Dictionary<string, Dictionary<int, Element>> SetElements { get; private set; }

        /// <summary>Load case numbers by load case name.</summary>
        public Dictionary<string, int> LoadsByName { get; private set; }

        /// <summary>Gravity fields by load case number.</summary>
        public Dictionary<int, Bgrav> Bgravs { get; private set; }

        public LoadCardSource LoadCardSource { get; private set; }

        public IWriteStream Writer { get; private set; }

        public void ReadSIN()
        {
            _file = SifStreamFactory.GetInstance().OpenDirectAccess(_fileName, true);
            _reader = SifStreamFactory.GetInstance().AquireReader(_file);
            Dictionary<int, Element> elements = ReadElements();
            ReadSets(elements);
            ReadLoadNames();
            foreach (Bgrav bgrav in _reader.ReadAll<Bgrav>())
            {
                Bgravs[bgrav.Llc] = bgrav;
            }
            foreach (Rvforces rvforces in _reader.ReadAll<Rvforces>())
            {
                Element element;
                // The first force value of a truss is its axial force.
                if (elements.TryGetValue(rvforces.Iielno, out element) && element is Truss)
                {
                    ((Truss)element).AddAxialForce(rvforces.Ires, rvforces.GetDataArray()[5]);
                }
            }
            _reader.Close();
            _file.Close();
        }

        public void ReadFEM()
        {
            string sinFile = SifConverter.ConvertToSin(_fileName);
            _file = SifStreamFactory.GetInstance().OpenDirectAccess(sinFile);
            _reader = SifStreamFactory.GetInstance().AquireReader(_file);
            ReadLoadNames();
            LoadCardSource = new LoadCardSource(_reader);
            Writer = SifStreamFactory.GetInstance().AquireWriter(_file);
        }

        /// <summary>
        /// Closes the working SIN copy and writes it as the FEM file femFileName.
        /// </summary>
        public void ConvertSinToFem(string femFileName)
        {
            _reader.Close();
            _file.Close();
            string written = SifConverter.ConvertToFem(_file.Path);
            if (File.Exists(femFileName))
            {
                File.Delete(femFileName);
            }
            File.Move(written, femFileName);
        }

        private void ReadLoadNames()
        {
            foreach (Tdload tdload in _reader.ReadAll<Tdload>())
            {
                LoadsByName[tdload.Text.Trim()] = tdload.Iref;
            }
        }

        private Dictionary<int, Element> ReadElements()
        {
            Dictionary<int, Node> nodes = new Dictionary<int, Node>();
            foreach (Gcoord gcoord in _reader.ReadAll<Gcoord>())
            {
                nodes[gcoord.Nodeno] = new Node(gcoord.Nodeno, new Vector(gcoord.Xcoord, gcoord.Ycoord, gcoord.Zcoord));
            }
            Dictionary<int, Element> elements = new Dictionary<int, Element>();
            foreach (Gelmnt1 gelmnt1 in _reader.ReadAll<Gelmnt1>())
            {
                List<Node> elementNodes = new List<Node>();
                foreach (int nodeNo in gelmnt1.Nodin)
                {
                    elementNodes.Add(nodes[nodeNo]);
                }
                switch ((ElementType)gelmnt1.Eltyp)
                {
                    case ElementType.TESS:
                        elements[gelmnt1.Elno] = new Truss(gelmnt1.Elno, elementNodes);
                        break;
                    case ElementType.FQUS:
                    case ElementType.FTRS:
                    case ElementType.SCTS:
                    case ElementType.SCQS:
                        elements[gelmnt1.Elno] = new Shell(gelmnt1.Elno, elementNodes);
                        break;
                    default:
                        elements[gelmnt1.Elno] = new Element(gelmnt1.Elno, elementNodes);
                        break;
                }
            }
            return elements;
        }

        /// <summary>
        /// Element sets (ISTYPE 2) by their TDSETNAM names; a set may stand in several GSETMEMB cards.
        /// </summary>
        private void ReadSets(Dictionary<int, Element> elements)
        {
            Dictionary<int, string> setNames = new Dictionary<int, string>();
            foreach (Tdsetnam tdsetnam in _reader.ReadAll<Tdsetnam>())
            {
                setNames[tdsetnam.Iref] = tdsetnam.Text.Trim();
            }
            foreach (Gsetmemb gsetmemb in _reader.ReadAll<Gsetmemb>())
            {
                string name;
                if (gsetmemb.Istype != 2 || !setNames.TryGetValue(gsetmemb.Isref, out name))
                {
                    continue;
                }
                Dictionary<int, Element> set;
                if (!SetElements.TryGetValue(name, out set))
                {
                    SetElements[name] = set = new Dictionary<int, Element>();
                }
                foreach (int elementNo in gsetmemb.Irmemb)
                {
                    Element element;
                    if (elements.TryGetValue(elementNo, out element))
                    {
                        set[elementNo] = element;
                    }
                }
            }
        }
    }
}
