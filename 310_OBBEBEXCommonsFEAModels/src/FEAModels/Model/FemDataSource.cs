using System.IO;
using OBBEBEX.Commons.FEA.Model;
using OBBEBEX.One.Geometry;
using OBBEBEX.Sesam.Sif.Decoder;
using OBBEBEX.Sesam.SifApi.Core;
using SifCard = GALDALOR.Sesam.Commons.IO.SifCard;
using SifReader = GALDALOR.Sesam.Commons.IO.SifReader;

namespace OBBEBEX.Commons.FEAModels.Model
{
    /// <summary>
    /// The plate elements of a Sesam model file: the nodes of its GCOORD cards and the shell elements of its
    /// GELMNT1 cards, each element with its corner nodes. ReadFEM reads an input file (formatted SIF),
    /// ReadSIN a results file (direct-access SIN).
    /// </summary>
    public class FemDataSource
    {
        private readonly string _fileName;

        public FemDataSource(string fileName)
        {
            _fileName = fileName;
        }

        /// <summary>Nodes by internal node number.</summary>
        public Dictionary<int, Node> Nodes { get; } = new Dictionary<int, Node>();

        /// <summary>The shell elements, in file order.</summary>
        public List<Element> Elements { get; } = new List<Element>();

        public void ReadFEM()
        {
            var coordinates = new List<double[]>();
            var elements = new List<double[]>();
            using (var reader = new SifReader(File.OpenRead(_fileName)))
            {
                SifCard card;
                while ((card = reader.ReadCard()) != null)
                {
                    if (card.Ident == "GCOORD")
                        coordinates.Add(card.Data);
                    else if (card.Ident == "GELMNT1")
                        elements.Add(card.Data);
                }
            }
            Read(coordinates, elements);
        }

        public void ReadSIN()
        {
            var file = new FileInfo(_fileName);
            using (var model = SifModelFileAdapterFactory.GetIndexedModelBase(file, file.DirectoryName, 1, false))
            {
                Read(model.ReadAll("GCOORD").Select(SinData), model.ReadAll("GELMNT1").Select(SinData));
            }
        }

        /// <summary>
        /// On a SIN file a card that is not of a length-first type carries its length as its first value.
        /// </summary>
        private static double[] SinData(ISifCard card)
        {
            return CoreDefinitions.IsLengthFirstDataType(card.Ident) ? card.Data : card.Data.Skip(1).ToArray();
        }

        /// <summary>
        /// GCOORD: NODENO, XCOORD, YCOORD, ZCOORD. GELMNT1: ELNOX, ELNO, ELTYP, ELTYAD, NODIN...
        /// </summary>
        private void Read(IEnumerable<double[]> coordinates, IEnumerable<double[]> elements)
        {
            foreach (var data in coordinates)
            {
                Nodes[(int)data[0]] = new Node((int)data[0], new TopNode(new Point3D(data[1], data[2], data[3])));
            }
            foreach (var data in elements)
            {
                var corners = CornerPositions((int)data[2]);
                if (corners != null)
                {
                    Elements.Add(new Element((int)data[1], corners.Select(i => Nodes[(int)data[4 + i]]).ToList()));
                }
            }
        }

        /// <summary>
        /// Positions of the corner nodes among an element's nodes for the shell element types (FQUS, FTRS,
        /// SCTS, SCQS; the second-order ones list a mid-side node after each corner); null for other types.
        /// </summary>
        private static int[] CornerPositions(int elementType)
        {
            switch (elementType)
            {
                case 24: return new[] { 0, 1, 2, 3 };
                case 25: return new[] { 0, 1, 2 };
                case 26: return new[] { 0, 2, 4 };
                case 28: return new[] { 0, 2, 4, 6 };
                default: return null;
            }
        }
    }
}
