using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// Card used in file decoding and encoding of sif data.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Ident = {Ident}")]
    public class SifCard : ISifCard
    {
        /// <summary>
        /// Constructor for reading
        /// </summary>
        /// <param name="id">The identifier of the data type</param>
        public SifCard(string id)
        {
            // The identifier is upper-cased and padded to at least eight characters, so "node"
            // becomes "NODE    "; longer names are not cut.
            Ident = id.ToUpperInvariant().PadRight(8);
        }
        /// <summary>
        /// Constructor for reading
        /// </summary>
        /// <param name="id">The identifier of the data type.</param>
        /// <param name="data">Actual array of data.</param>
        public SifCard(string id, params double[] data)
        {
            // The array passed in is stored as is, so later changes to it show in the card.
            Ident = id.ToUpperInvariant().PadRight(8);
            Data = data;
        }
        /// <summary>
        /// Constructor for reading
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="data">The float data array</param>
        public SifCard(string id, IEnumerable<float> data)
        {
            Ident = id.ToUpperInvariant().PadRight(8);
            // Floats are widened to double and copied into a new array.
            Data = data.Select(i=>(double)i).ToArray();
        }
        /// <summary>
        /// Constructor for reading
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="data">The double data array.</param>
        public SifCard(string id, IEnumerable<double> data)
        {
            Ident = id.ToUpperInvariant().PadRight(8);
            // Unlike the params constructor, this always copies the sequence.
            Data = data.Select(i=>i).ToArray();
        }
        /// <summary>
        /// Constructor for reading
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="data">The double data array.</param>
        /// <param name="text">String for text encoding.</param>
        public SifCard(string id, IEnumerable<double> data, string text)
        {
            Ident = id.ToUpperInvariant().PadRight(8);
            Data = data.Select(i=>i).ToArray();
            // The single text becomes a one-element list.
            TextList = new List<string>{text};
        }
        /// <summary>
        /// Constructor for reading
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="data">The double data array.</param>
        /// <param name="textList">List to text encoding.</param>
        public SifCard(string id, IEnumerable<double> data, List<string> textList)
        {
            Ident = id.ToUpperInvariant().PadRight(8);
            Data = data.Select(i=>i).ToArray();
            // The list is stored by reference, not copied.
            TextList = textList;
        }

        /// <summary>
        /// Identifier of the data type.
        /// </summary>
        public string Ident { get; }
        /// <summary>
        /// Actual data.
        /// </summary>
        public double[] Data { get; set; }

        /// <summary>
        /// Replaces the array with a copy of the sequence.
        /// </summary>
        public void SetData(IEnumerable<double> data)
        {
            Data = data.ToArray();
        }

        public void SetData(IEnumerable<float> data)
        {
            Data = data.Select(i=>(double)i).ToArray();
        }

        public void SetNewData(IEnumerable<double> data)
        {
            Data = data.ToArray();
        }

        /// <summary>
        /// Returns the identifier.
        /// </summary>
        public override string ToString()
        {
            // Returns the padded identifier, trailing spaces included.
            return Ident.ToUpperInvariant();
        }
        /// <summary>
        /// Array access.
        /// </summary>
        public double this[int i]
        {
            // Reading past the end gives 0.0 instead of throwing, but writing past the end still
            // throws; with no data set, Data is null and both throw.
            get => i < Data.Length ? Data[i] : 0.0;
            set { Data[i] = value; }
        }

        /// <summary>
        /// String data used for text encoding.
        /// </summary>
        public List<string> TextList { get; set; }


    }
}
