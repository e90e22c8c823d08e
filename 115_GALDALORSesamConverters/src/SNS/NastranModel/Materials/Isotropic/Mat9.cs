/*
 * Holds a MAT9 card: Initialize unpacks a flat object array into an ID, 21 Gij coefficients, RHO,
 * six Ai values, TREF and GE, and GetFields writes them back out in that same order as card
 * fields.
 */
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Formatting;
using System.Linq;

namespace GALDALOR.Sesam.Converters.SNS.NastranModel.Materials.Isotropic
{
    public class MAT9 : INastranCard
    {
        public int MID;
        public List<double> Gij;
        public double RHO;
        public List<double> Ai;
        public double TREF;
        public double GE;

        #region INastranCard Members
        
        public string Name { get { return "MAT9"; } }
        public string Description { get { return "Solid Element Anisotropic Material Property Definition"; } }

        public MAT9()
        {
            this.Gij = new List<double>();
            this.Ai = new List<double>();
        }

        public void Initialize(object[] data)
        {
            // New lists make a repeated Initialize replace earlier values instead of appending to
            // them.
            this.Gij = new List<double>();
            this.Ai = new List<double>();
            this.MID = (int)data[0];
            // Indices 1 to 21 fill Gij, so data needs at least 31 entries; each slot must hold a
            // boxed value of exactly the cast type, or unboxing throws.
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
        
        /// <summary>
        /// Order mirrors Initialize, so a card filled from 31 values yields 31 fields.
        /// </summary>
        public IList<ICardField> GetFields()
        {
            List<ICardField> fields = new List<ICardField>();
            fields.Add(new IntField(this.MID));
            fields.AddRange(this.Gij.Select(element => new DoubleField(element)));
            fields.Add(new DoubleField(this.RHO));
            fields.AddRange(this.Ai.Select(element => new DoubleField(element)));
            fields.Add(new DoubleField(this.TREF));
            fields.Add(new DoubleField(this.GE));
            return fields;
        }
        #endregion
    }
}
