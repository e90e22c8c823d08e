/*
 * Holds a LOAD card: a set id, an overall scale and a list of scale-factor/load-set pairs.
 * Initialize unpacks a flat object array, and GetFields writes the same values back in the same
 * order.
 */
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Formatting;

namespace GALDALOR.Sesam.Converters.SNS.NastranModel
{
    public class Load : IReferencingLoad, INastranCard
    {
        public List<int> Ln { get; set; }

        public double Scale { get; set; }

        public List<double> Sn { get; set; }

        public int Sid { get; set; }

        public string Name
        {
            get { return "LOAD"; }
        }

        public string Description
        {
            get { return "Static Load Combination (Superposition)"; }
        }

        public void Initialize(object[] data)
        {
            Ln = new List<int>();
            Sn = new List<double>();

            var dataStartIndex = 2;

            Sid = (int) data[0];
            Scale = (double) data[1];
            // Pairs start at index 2, scale factor first and then set id. For example, {5, 1.0,
            // 0.5, 10, 2.0, 20} gives Sid 5, Scale 1.0, Sn [0.5, 2.0] and Ln [10, 20]. An odd
            // trailing element makes data[i + 1] go out of range.
            for (; dataStartIndex < data.Length; dataStartIndex += 2)
            {
                Sn.Add((double) (data[dataStartIndex]));
                Ln.Add((int) (data[dataStartIndex + 1]));
            }
        }

        public IList<ICardField> GetFields()
        {
            List<ICardField> fields =  new List<ICardField>()
            {
                new IntField(Sid),
                new DoubleField(Scale)
            };

            // Sn drives the loop, and Ln is read at the same index; Initialize keeps the two lists
            // the same length.
            var iterationCount = Sn.Count;
            for (var i = 0; i < iterationCount; i++)
            {
                fields.Add(new DoubleField(Sn[i]));
                fields.Add(new IntField(Ln[i]));
            }

            return fields;
        }
    }
}
