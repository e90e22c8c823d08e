/*
 * Holds a solid anisotropic material card. Initialize reads Mid, 21 Gij values, RHO, six Ai
 * values, TREF and GE from data[0] to data[30], and GetFields writes them back in that order. Both
 * lists are created in the constructor and recreated on each Initialize, so GetFields works before
 * and after parsing. Material id remapping goes through the explicit IMaterialReference
 * implementation.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Converters.Common.CardModel;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Materials.Isotropic
{
    public class Mat9 : IMaterialReference, INastranCard
    {
        public Mat9()
        {
            this.Gij = new List<double>();
            this.Ai = new List<double>();
        }

        #region Implementation of IMaterialReference

        public int Mid { get; set; }

        void IMaterialReference.TransformMaterialId(IIdTransformer transformer)
        {
            Mid = transformer.GetId(Mid);
        }

        #endregion

        #region Implementation of INastranCard

        public string Name
        {
            get { return "MAT9"; }
        }

        public string AdditionalName { get; set; }

        public string Description
        {
            get { return "Solid Element Anisotropic Material Property Definition"; }
        }

        public void Initialize(object[] data)
        {
            this.Gij = new List<double>();
            this.Ai = new List<double>();

            this.Mid = (int)data[0];

            // Indices 1 to 21 go to Gij and 23 to 28 go to Ai, with RHO read between them at 22;
            // shifting either bound misplaces every later value.
            for (int i = 1; i < 22; i++)
            {
                this.Gij.Add((double)data[i]);
            }

            this.RHO = (double)data[22];

            for (int i = 23; i < 29; i++)
            {
                this.Ai.Add((double)data[i]);
            }

            this.TREF = (double)data[29];
            this.GE = (double)data[30];

        }

        public IList<ICardField> GetFields()
        {
            var list = new List<ICardField> { new IntField(this.Mid) };
            // Field positions after Gij follow the list's current length, which is 21 only when
            // Initialize filled it.
            list.AddRange(Gij.Select(element => new DoubleField(element)));
            list.Add(new DoubleField(this.RHO));
            list.AddRange(Ai.Select( element => new DoubleField(element)));
            list.Add(new DoubleField(this.TREF));
            list.Add(new DoubleField(this.GE));

            return list;
        }

        #endregion

        public List<double> Ai;
        public double GE;
        public List<double> Gij;
        public double RHO;
        public double TREF;
    }
}
