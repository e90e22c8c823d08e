using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

using GALDALOR.Sesam.Commons.IO;

namespace GALDALOR.Sesam.Commons.ElementModel.Tests
{
    /// <summary>
    /// Writes cards in the fixed format of a FEM file and serves the files to the model loader.
    /// </summary>
    internal class FemText : ISuperElementProvider
    {
        private readonly Dictionary<int, StringBuilder> files = new Dictionary<int, StringBuilder>();

        public FemText(int topLevelSuperElementNumber = 1)
        {
            TopLevelSuperElementNumber = topLevelSuperElementNumber;
        }

        public int TopLevelSuperElementNumber { get; private set; }

        public FemText Card(string ident, params double[] fields)
        {
            return Card(TopLevelSuperElementNumber, ident, fields);
        }

        public FemText Card(int superElement, string ident, params double[] fields)
        {
            if (!files.TryGetValue(superElement, out var text))
            {
                files[superElement] = text = new StringBuilder();
            }
            text.Append(ident.PadRight(8));
            for (int i = 0; i < fields.Length; i++)
            {
                if (i > 0 && i % 4 == 0)
                {
                    text.AppendLine().Append(new string(' ', 8));
                }
                text.Append(fields[i].ToString("E8", CultureInfo.InvariantCulture).PadLeft(16));
            }
            text.AppendLine();
            return this;
        }

        /// <summary>
        /// Adds a text line to the card written last (the name of a TDxxxx card).
        /// </summary>
        public FemText Text(string text)
        {
            files[TopLevelSuperElementNumber].Append(new string(' ', 8)).AppendLine(text);
            return this;
        }

        public Stream OpenElement(int superElementNumber)
        {
            return new MemoryStream(Encoding.ASCII.GetBytes(files[superElementNumber].ToString()));
        }

        public string GetLocation(int superElementNumber)
        {
            return "T" + superElementNumber + ".FEM";
        }

        /// <summary>
        /// Nodes 1 to 8 at the corners of the box [0,a]x[0,b]x[0,c], numbered as a linear hexahedron.
        /// </summary>
        public FemText BoxNodes(double a, double b, double c)
        {
            var corners = new[,] { { 0, 0, 0 }, { a, 0, 0 }, { a, b, 0 }, { 0, b, 0 }, { 0, 0, c }, { a, 0, c }, { a, b, c }, { 0, b, c } };
            for (int i = 0; i < 8; i++)
            {
                Card("GNODE", i + 1, i + 1, 6, 123456);
                Card("GCOORD", i + 1, corners[i, 0], corners[i, 1], corners[i, 2]);
            }
            return this;
        }
    }
}
