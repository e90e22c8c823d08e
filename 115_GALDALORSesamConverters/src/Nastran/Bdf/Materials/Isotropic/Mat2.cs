/*
 * Holds a shell anisotropic material card as public fields. Initialize reads Mid, six Gij values
 * and the remaining scalars from a parsed field array, and GetFields emits them back in the same
 * order for writing. The constructor creates an empty Gij so GetFields works before Initialize
 * runs. TransformMaterialId is implemented explicitly, so it is reached only through the
 * IMaterialReference interface.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Converters.Common.CardModel;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Materials.Isotropic
{
    public class Mat2 : IMaterialReference, INastranCard
    {
        public Mat2()
        {
            this.Gij = new List<double>();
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
            get { return "MAT2"; }
        }

        public string AdditionalName { get; set; }

        public string Description
        {
            get { return "Shell Element Anisotropic Material Property Definition"; }
        }

        public void Initialize(object[] data)
        {
            // A new list replaces the old one rather than clearing it, so any caller still holding
            // the previous Gij keeps its values.
            Gij = new List<double>();

            Mid = (int)data[0];

            // Indices 1 to 6 fill Gij, and the scalars then take data[7] to data[16], for
            // seventeen entries in all.
            for (int i = 1; i < 7; i++)
            {
                this.Gij.Add((double)data[i]);
            }

            this.RHO = (double)data[7];
            this.A1 = (double)data[8];
            this.A2 = (double)data[9];
            this.A3 = (double)data[10];
            this.TREF = (double)data[11];
            this.GE = (double)data[12];
            this.ST = (double)data[13];
            this.SC = (double)data[14];
            this.SS = (double)data[15];
            this.MCSID = (int)data[16];

        }

        public IList<ICardField> GetFields()
        {
            var list = new List<ICardField>() { new IntField(this.Mid) };
            // Emits as many Gij fields as the list holds, so RHO and every later value land in
            // their expected positions only when Gij has six entries.
            list.AddRange(Gij.Select(element => new DoubleField(element)));
            list.Add(new DoubleField(this.RHO));
            list.Add(new DoubleField(this.A1));
            list.Add(new DoubleField(this.A2));
            list.Add(new DoubleField(this.A3));
            list.Add(new DoubleField(this.TREF));
            list.Add(new DoubleField(this.GE));
            list.Add(new DoubleField(this.ST));
            list.Add(new DoubleField(this.SC));
            list.Add(new DoubleField(this.SS));
            list.Add(new IntField(this.MCSID));

            return list;
        }

        #endregion

        public double A1;
        public double A2;
        public double A3;
        public double GE;
        public List<double> Gij;
        public int MCSID;
        public double RHO;
        public double SC;
        public double SS;
        public double ST;
        public double TREF;
    }
}
