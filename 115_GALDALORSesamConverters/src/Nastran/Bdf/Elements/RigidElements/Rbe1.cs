/*
 * Holds the rigid body element form 1 card: an element id, independent grid/component pairs,
 * dependent grid/component pairs and a final ALPHA value. Initialize reads these from a flat
 * object array, and GetFields writes them back out as card fields. The independent pairs are kept
 * in parallel lists GNi/CNi, and the dependent pairs in GMj/CMj. GetFields inserts empty fields
 * and a literal "UM" marker between groups of pairs.
 */
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.RigidElements
{
    public struct Rbe1 : INastranCard
    {
        public double ALPHA;

        public List<int> CMj;

        public List<int> CNi;

        public int EID;

        public List<int> GMj;

        public List<int> GNi;

        #region INastranCard Members

        public string Name => "RBE1";

        public string AdditionalName { get; set; }

        public string Description => "Rigid Body Element, Form 1";

        public void Initialize(object[] data)
        {
            GNi = new List<int>();
            CNi = new List<int>();
            GMj = new List<int>();
            CMj = new List<int>();
            EID = (int)data[0];
            var i = 1;

            // Reads exactly six independent pairs from indices 1 to 12 (i = 1, 3, …, 11), so the
            // input must hold at least 13 entries before any dependent pair.
            for (; i <= 12; i += 2)
            {
                GNi.Add((int)data[i]);
                CNi.Add((int)data[i + 1]);
            }

            // Dependent pairs start at index 13 and run up to the last element, which is read as
            // ALPHA; e.g. 18 entries give pairs (13,14) and (15,16), then ALPHA = data[17].
            for (; i < data.Length - 1; i += 2)
            {
                GMj.Add((int)data[i]);
                CMj.Add((int)data[i + 1]);
            }

            ALPHA = (double)data[i];
        }

        public IList<ICardField> GetFields()
        {
            var fields = new List<ICardField>() { new IntField(EID) };
            var gniCount = GNi.Count;
            var gmjCount = GMj.Count;
            for (var count = 0; count < gniCount; count++)
            {
                fields.Add(new IntField(GNi[count]));
                fields.Add(new IntField(CNi[count]));
                // After the third independent pair, two empty fields pad out the row before the
                // next pair.
                if (count == 2)
                {
                    fields.Add(new EmptyField());
                    fields.Add(new EmptyField());
                }

                // The "UM" marker is preceded by one empty field and only appears when there are
                // at least six independent pairs.
                if (count == 5)
                {
                    fields.Add(new EmptyField());
                    fields.Add(new StringField("UM"));
                }
            }

            var j = 1;
            for (var count = 0; count < gmjCount; count++)
            {
                fields.Add(new IntField(GMj[count]));
                fields.Add(new IntField(CMj[count]));
                // j counts dependent pairs from 1, so two empty fields follow every third pair;
                // with four pairs, padding appears after the third only.
                if (j % 3 == 0)
                {
                    fields.Add(new EmptyField());
                    fields.Add(new EmptyField());
                }
                j += 1;
            }

            fields.Add(new DoubleField(ALPHA));

            return fields;
        }

        #endregion
    }
}
