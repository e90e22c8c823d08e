/*
 * Holds a one-dimensional element temperature card in public fields. Initialize reads SID, a first
 * element id and fourteen temperatures from data[0] to data[15], then any further element ids.
 * GetFields emits the same sixteen values in the same order, followed by those ids. EIDi keeps the
 * first id at index 0 and the extras after it.
 */
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Materials.TemperatureDependent
{
    public class Temprb : INastranCard
    {
        #region Implementation of INastranCard

        public string Name
        {
            get { return "TEMPRB"; }
        }

        public string AdditionalName { get; set; }

        public string Description
        {
            get { return "One-Dimensional Element Temperature Field"; }
        }

        public void Initialize(object[] data)
        {
            // EIDi is created only here, so Initialize must run before GetFields.
            this.EIDi = new List<int>();

            this.SID = (int)data[0];
            this.EIDi.Add((int)data[1]);
            // data[2] to data[15] map one-to-one onto TA through TFB in the order of these
            // assignments, and GetFields lists them in the same order, so any reorder must change
            // both.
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

            // Every entry from index 16 on must be a boxed int; a data array of length 19 adds
            // three ids, giving EIDi four entries.
            for (int i = 16; i < data.Length; i++)
            {
                this.EIDi.Add((int)data[i]);
            }
        }

        public IList<ICardField> GetFields()
        {
            var list = new List<ICardField>()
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
                new DoubleField(this.TFB),
            };

            // The guard only skips an empty loop, and for a single id nothing is appended.
            if (EIDi.Count > 1)
            {
                for (int i = 1; i < EIDi.Count; i++)
                {
                    list.Add(new IntField(this.EIDi[i]));
                }
            }

            return list;
        }

        #endregion

        public List<int> EIDi;
        public int SID;
        public double TA;
        public double TB;
        public double TCA;
        public double TCB;
        public double TDA;
        public double TDB;
        public double TEA;
        public double TEB;
        public double TFA;
        public double TFB;
        public double TP1A;
        public double TP1B;
        public double TP2A;
        public double TP2B;
    }
}
