/*
 * Holds an isotropic material card and completes its elastic constants. Both the constructor and
 * Initialize pass their values to Init, which fills a missing E, G or Nu from the other two before
 * storing anything. GetFields then writes any value that is still missing as a blank field.
 * Outside code can't set the constants, and TransformMaterialId remaps only Mid.
 */
using GALDALOR.Sesam.Converters.Common.CardModel;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting;
using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Materials.Isotropic
{
    public class Mat1 : IMaterialReference, INastranCard
    {
        public Mat1(int mid, double? e, double? g, double? nu, double rho, double a, double ge)
        {
            Init(mid, e, g, nu, rho, a, ge);
        }

        public void TransformMaterialId(IIdTransformer transformer)
        {
            Mid = transformer.GetId(Mid);
        }

        public int Mid { get; set; }

        public double? E { get; private set; }

        public double? G { get; private set; }

        public double? Nu { get; private set; }

        public double Rho { get; private set; }

        public double A { get; private set; }

        public double Ge { get; private set; }

        #region Implementation of INastranCard

        public string Name
        {
            get { return "MAT1"; }
        }

        public string AdditionalName { get; set; }

        public string Description
        {
            get { return "Isotropic Material Property Definition"; }
        }

        /// <summary>
        /// E, G and NU are cast to nullable doubles, so a blank field reaches Init, which fills
        /// it in.
        /// </summary>
        public void Initialize(object[] data)
        {
            Init(
                (int)data[0],
                (double?)data[1],
                (double?)data[2],
                (double?)data[3],
                (double)data[4],
                (double)data[5],
                (double)data[6]);
        }

        public IList<ICardField> GetFields()
        {
            // A null E, G or Nu is written as an empty field, and the blank between A and Ge is a
            // slot that Initialize does not read.
            return new List<ICardField>
                       {
                           new IntField(this.Mid),
                           this.E == null ? new EmptyField() : new DoubleField(this.E.Value),
                           this.G == null ? new EmptyField() : new DoubleField(this.G.Value),
                           this.Nu == null ? new EmptyField() : new DoubleField(this.Nu.Value),
                           new DoubleField(this.Rho),
                           new DoubleField(this.A),
                           new EmptyField(),
                           new DoubleField(this.Ge)
                       };
        }

        #endregion

        private void Init(int mid, double? e, double? g, double? nu, double rho, double a, double ge)
        {
            // With both E and G missing, both become 0 and Nu stays as given. With Nu and G
            // missing and E present, both become 0, so G is not derived from E below.
            if (!e.HasValue && !g.HasValue)
            {
                e = 0;
                g = 0;
            }
            else if (!nu.HasValue && !g.HasValue)
            {
                nu = 0;
                g = 0;
            }

            // E = 2(1 + Nu)G, with a missing Nu read as 0; for G = 80000 and Nu = 0.3, E = 2 × 1.3
            // × 80000 = 208000.
            if (!e.HasValue && g.HasValue)
            {
                e = 2 * (1 + (nu.HasValue ? nu.Value : 0)) * (g.HasValue ? g.Value : 0);
            }

            // G = E / (2(1 + Nu)); for E = 210000 and Nu = 0.3, G = 210000 / 2.6 ≈ 80769.2.
            if (!g.HasValue && e.HasValue)
            {
                double? b = e;
                double c = 2 * (1 + (nu.HasValue ? nu.Value : 0));
                g = b == null ? null : b.GetValueOrDefault() / c;
            }

            // Nu = E / (2G) − 1, skipped when G is at or below 1e-6 so it never divides by a
            // near-zero G; for E = 200000 and G = 80000, Nu = 200000 / 160000 − 1 = 0.25. When
            // only G was given, E was set to 2G above, so Nu comes out 0.
            if (!nu.HasValue && g.HasValue && g.Value > 0.000001)
            {
                double? b = e;
                double div = 2 * g.Value;
                double minus = 1;
                nu = b == null ? null : b.GetValueOrDefault() / div - minus;
            }

            this.Mid = mid;
            this.E = e;
            this.G = g;
            this.Nu = nu;
            this.Rho = rho;
            this.A = a;
            this.Ge = ge;
        }
    }
}
