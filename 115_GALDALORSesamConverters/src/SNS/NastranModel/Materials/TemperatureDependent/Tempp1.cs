/*
 * Holds a TEMPP1 card whose element IDs all share one SID and one set of temperatures: Initialize
 * reads SID, the first element ID, four temperatures and any further IDs, and GetFields writes
 * them out with padding before the extra IDs. Initialize must run before GetFields, since EIDi is
 * only created there and GetFields reads EIDi[0].
 */
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Formatting;

namespace GALDALOR.Sesam.Converters.SNS.NastranModel.Materials.TemperatureDependent
{
    public class Tempp1 : INastranCard
    {
        public int SID;
        public double TBAR;
        public double TPRIME;
        public double? T1;
        public double? T2;
        public List<int> EIDi;

        #region INastranCard Members
        
        public string Name { get { return "TEMPP1"; } }
        public string Description { get { return "Plate Element Temperature Field, Form 1"; } }

        public void Initialize(object[] data)
        {
            this.EIDi = new List<int>();
            this.SID = (int)data[0];
            this.EIDi.Add((int)data[1]);
            this.TBAR = (double)data[2];
            this.TPRIME = (double)data[3];
            this.T1 = (double)data[4];
            this.T2 = (double)data[5];
            // Every entry from index 6 on is taken as another element ID, so eight entries give
            // EIDi three IDs.
            for (int i = 6; i < data.Length; i++)
            {
                this.EIDi.Add((int)data[i]);
            }
        }
        
        public IList<ICardField> GetFields()
        {
            List<ICardField> fields = new List<ICardField>();
            fields.Add(new IntField(this.SID));
            fields.Add(new IntField(this.EIDi[0]));
            fields.Add(new DoubleField(this.TBAR));
            fields.Add(new DoubleField(this.TPRIME));
            fields.Add((this.T1 == null) ? new EmptyField() : new DoubleField((double)this.T1));
            fields.Add((this.T2 == null) ? new EmptyField() : new DoubleField((double)this.T2));
            // Two blank fields bring the count to eight before any extra element ID, though
            // Initialize reads no blank slots; three IDs thus give ten fields.
            fields.Add(new EmptyField());
            fields.Add(new EmptyField());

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
