/*
 * CSUPEXT card as a struct. data[0] is SEID and every later entry is a grid id, each cast directly
 * to int. Gi is created only by Initialize, so calling GetFields on a default instance that was
 * never initialized throws on the null list.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Geometry
{
    public struct Csupext : INastranCard
    {
        public List<int> Gi;

        public int SEID;

        public string Name
        {
            get { return "CSUPEXT"; }
        }

        public string AdditionalName { get; set; }

        public string Description
        {
            get { return "Superelement Exterior Point Definition"; }
        }

        public void Initialize(object[] data)
        {
            Gi = new List<int>();
            SEID = (int) data[0];
            for (var i = 1; i < data.Length; i++)
                Gi.Add((int) data[i]);
        }

        public IList<ICardField> GetFields()
        {
            var result = new List<ICardField>() {new IntField(SEID)};
            result.AddRange(Gi.Select(element => new IntField(element)));
            // Exactly two ids in ascending order are written as a range: SEID 1 with Gi [10, 20]
            // writes 1, 10, THRU, 20. [20, 10], or three ids, are written as listed.
            if (Gi.Count == 2 && Gi[0] < Gi[1])
            {
                result.Insert(2, new StringField("THRU"));
            }
            return result;
        }
    }
}
