using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Enables validation of gelmnt1 data
    /// Must read all data in order to determine the maximum number of nodes in mesh data
    /// </summary>
    public class Gelmnt1_Validator
    {
        /// <summary>
        /// Iterate over all data and determine maximum number of nodes for GELMNT1 cards in the given list of data
        /// Returns a list of text components that represent a header for data in GELMNT1 cards
        /// </summary>
        /// <param name="dataList">List of cards</param>
        /// <param name="dataGelmnt1">The GELMNT1 cards represented as data for checking GELMNT1</param>
        /// <returns>An array of headers for GELMNT1 card data</returns>
        public static string[] ComputeGelmnt1Header(IReadOnlyCollection<ISifCard> dataList, out List<ISifCard> dataGelmnt1)
        {
            // Pre-sized to the input count, since exactly one checker card is produced per input
            // card.
            dataGelmnt1 = new List<ISifCard>(dataList.Count);
            int maxNumberOfNodes = 0;
            // First pass: the maximum node count must be known before any padded row can be built.
            foreach (ISifCard dataCard in dataList)
            {
                // Card data is taken as Lf layout, with the count at index 0.
                Gelmnt1 g = new Gelmnt1(dataCard.Data, false);
                maxNumberOfNodes = Math.Max(maxNumberOfNodes, g.NumberOfNodes);
            }
            // Second pass rebuilds each element and pads its row to the common width.
            foreach (ISifCard dataCard in dataList)
            {
                Gelmnt1 g = new Gelmnt1(dataCard.Data, false);
                dataGelmnt1.Add(Gelmnt1_Validator.SifCardForGelmnt1ValidatorFactory.Create(g.Name, g.GetSifCheckerData(maxNumberOfNodes)));
            }
            // The header width matches GetSifCheckerData(maxNumberOfNodes): 7 fixed columns plus
            // one per node slot.
            string[] t = new string[7 + maxNumberOfNodes];
            t[0] = "ELNOX";
            t[1] = "ELNO";
            t[2] = "ELTYP";
            t[3] = "ELTYAD";
            t[4] = "#Nodes";
            for (int i = 5; (i < 5 + maxNumberOfNodes); i++)
            {
                // Node columns are numbered from 1: index 5 becomes NODIN(1).
                t[i] = "NODIN(" + (i - 4).ToString(CultureInfo.InvariantCulture) + ")";
            }
            t[5 + maxNumberOfNodes] = "ModelNode";
            t[6 + maxNumberOfNodes] = "AddedMass";
            return t;
        }

        internal static class SifCardForGelmnt1ValidatorFactory
        {
            internal static ISifCard Create(string name, double[] data)
            {
                return new SifCardForGelmnt1Validator(name, data);
            }
        }

        /// <summary>
        /// A SifCard class that is used for a GELMNT1 header for checking
        /// </summary>
        internal class SifCardForGelmnt1Validator : ISifCard
        {

            public SifCardForGelmnt1Validator(string id, params double[] data)
            {
                // The identifier is upper-cased and padded to eight characters to match the card
                // name width.
                this.Ident = id.ToUpperInvariant().PadRight(8);
                this.Data = data;
            }

            public double[] Data { get; set; }
            public List<string> Text
            {
                get
                {
                    return TextList;
                }
            }

            public string Ident { get; }

            public void SetData(IEnumerable<double> data)
            {
                Data = data.ToArray();
            }

            public void SetData(IEnumerable<float> data)
            {
                Data = data.Select(i => (double)i).ToArray();
            }

            public void SetNewData(IEnumerable<double> data)
            {
                Data = data.ToArray();
            }

            public override string ToString()
            {
                return this.Ident.ToUpperInvariant();
            }

            public double this[int i]
            {
                // Reading past the end returns 0.0 instead of throwing. Writing past the end still
                // throws.
                get { return i < Data.Length ? Data[i] : 0.0; }
                set { Data[i] = value; }
            }

            public List<string> TextList { get; set; }
        }
    }
}
