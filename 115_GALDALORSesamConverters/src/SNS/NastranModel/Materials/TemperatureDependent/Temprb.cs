/*
 * Holds a TEMPRB card: Initialize reads SID, a first element ID, fourteen temperature values and
 * any further element IDs from a flat object array, and GetFields writes them back in the same
 * order. EIDi is only created in Initialize, so calling GetFields before it throws on EIDi[0].
 */
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Formatting;

namespace GALDALOR.Sesam.Converters.SNS.NastranModel.Materials.TemperatureDependent
{
    public class Temprb : INastranCard
    {
        public int SID;
        /// <summary>
        /// Fourteen temperatures, read from indices 2 to 15 in the declaration order of these
        /// fields.
        /// </summary>
        public double TA, TB;
        public double TP1A, TP1B, TP2A, TP2B;
        public double TCA, TDA, TEA, TFA;
        public double TCB, TDB, TEB, TFB;
        /// <summary>
        /// First entry comes from data[1]; any more come after the temperatures.
        /// </summary>
        public List<int> EIDi;

        #region INastranCard Members
        
        public string Name { get { return "TEMPRB"; } }
        public string Description { get { return "One-Dimensional Element Temperature Field"; } }

        public void Initialize(object[] data)
        {
            this.EIDi = new List<int>();
            this.SID = (int)data[0];
            this.EIDi.Add((int)data[1]);
            this.TA = (double)data[2];
            this.TB = (double)data[3];
            this.TP1A = (double)data[4];
            this.TP1B = (double)data[5];
            this.TP2A = (double)data[6];
            this.TP2B = (double)data[7];
            this.TCA = (double)data[8];
            this.TDA = (double)data[9];
            this.TEA = (double)data[10];
            this.TFA = (double)data[11];
            this.TCB = (double)data[12];
            this.TDB = (double)data[13];
            this.TEB = (double)data[14];
            this.TFB = (double)data[15];
            // Data needs at least 16 entries; each one from index 16 on is an element ID, so 18
            // entries give three IDs.
            for (int i = 16; i < data.Length; i++)
            {
                this.EIDi.Add((int)data[i]);
            }
        }

        public IList<ICardField> GetFields()
        {
            // Sixteen fixed fields in the same order as the indices read by Initialize, with no
            // padding, so extra IDs directly follow; 18 input entries yield 18 fields.
            List<ICardField> fields = new List<ICardField>()
            {
                new IntField(this.SID),
                new IntField(this.EIDi[0]),
                new DoubleField(this.TA),
                new DoubleField(this.TB),
                new DoubleField(this.TP1A),
                new DoubleField(this.TP1B),
                new DoubleField(this.TP2A),
                new DoubleField(this.TP2B),
                new DoubleField(this.TCA),
                new DoubleField(this.TDA),
                new DoubleField(this.TEA),
                new DoubleField(this.TFA),
                new DoubleField(this.TCB),
                new DoubleField(this.TDB),
                new DoubleField(this.TEB),
                new DoubleField(this.TFB)
            };
            if (this.EIDi.Count > 1)
            {
                for (int i = 1; i < this.EIDi.Count; i++)
                {
                    fields.Add(new IntField(this.EIDi[i]));
                }
            }
            return fields;
        }
        #endregion
    }
}
