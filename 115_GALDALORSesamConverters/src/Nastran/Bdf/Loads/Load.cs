/*
 * Represents a LOAD combination card: a set id and an overall scale, then pairs of a scale factor
 * and a load set id. Initialize reads the pairs from index 2 onward, and GetFields writes them
 * back in the same interleaved order.
 */
using GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting;
using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Loads
{
    public class Load : IReferencingLoad, INastranCard
    {
        public List<int> Ln { get; set; }
        public double Scale { get; set; }
        public List<double> Sn { get; set; }

        public string Name => "LOAD";
        public string AdditionalName { get; set; }
        public string Description => "Static Load Combination (Superposition)";


        public void Initialize(object[] data)
        {
            // Both lists are rebuilt on every call, so initializing twice does not accumulate
            // pairs.
            Ln = new List<int>();
            Sn = new List<double>();

            var parserCounter = 2;

            Sid = (int)data[0];
            Scale = (double)data[1];
            // Pairs are read two at a time. With length 6, indexes 2/3 and 4/5 give two entries;
            // with an odd length such as 5, the last step reads index 5 and throws.
            for (; parserCounter < data.Length; parserCounter += 2)
            {
                Sn.Add((double)data[parserCounter]);
                Ln.Add((int)data[parserCounter + 1]);
            }
        }

        public IList<ICardField> GetFields()
        {
            var fields = new List<ICardField> { new IntField(Sid), new DoubleField(Scale) };
            // Pairs are rebuilt by position, so Ln needs at least as many entries as Sn.
            for (var counter = 0; counter < Sn.Count; counter++)
            {
                fields.Add(new DoubleField(Sn[counter]));
                fields.Add(new IntField(Ln[counter]));
            }
            return fields;
        }

        #region IReferencingLoad

        public int Sid { get; set; }
        #endregion
    }
}
