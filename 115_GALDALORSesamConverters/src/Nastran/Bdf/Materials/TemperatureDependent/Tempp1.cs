/*
 * Holds a plate element temperature card. Initialize reads SID, one element id, TBAR, TPRIME, T1
 * and T2 from data[0] to data[5], plus any further element ids from data[6] on. GetFields writes
 * the fixed values and then the extra ids.
 */
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Materials.TemperatureDependent
{
    public class Tempp1 : INastranCard
    {
        #region Implementation of INastranCard

        public string Name
        {
            get { return "TEMPP1"; }
        }

        public string AdditionalName { get; set; }

        public string Description
        {
            get { return "Plate Element Temperature Field, Form 1"; }
        }

        public void Initialize(object[] data)
        {
            // EIDi is created only here, so Initialize must run before GetFields, which reads
            // EIDi[0].
            this.EIDi = new List<int>();

            this.SID = (int)data[0];
            this.EIDi.Add((int)data[1]);
            this.TBAR = (double)data[2];
            this.TPRIME = (double)data[3];
            this.T1 = (double)data[4];
            this.T2 = (double)data[5];

            for (int i = 6; i < data.Length; i++)
            {
                this.EIDi.Add((int)data[i]);
            }

        }

        public IList<ICardField> GetFields()
        {
            // A null T1 or T2 becomes a blank field, and two more blank fields follow, so the
            // fixed part is eight fields and the extra element ids start at the ninth.
            var list = new List<ICardField>()
            {
                new IntField(this.SID),
                new IntField(this.EIDi[0]),
                new DoubleField(this.TBAR),
                new DoubleField(this.TPRIME),

                this.T1 == null ? new EmptyField() : new DoubleField((double)this.T1),
                this.T2 == null ? new EmptyField() : new DoubleField((double)this.T2),
                new EmptyField(), new EmptyField()
            };

            // EIDi[0] is already written as the second field, so only ids from index 1 on are
            // appended here.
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
        public double? T1;
        public double? T2;
        public double TBAR;
        public double TPRIME;
    }
}
