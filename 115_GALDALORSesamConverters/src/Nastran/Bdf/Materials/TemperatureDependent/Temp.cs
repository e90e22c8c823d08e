/*
 * Holds a grid point temperature card. Initialize reads SID from data[0], then pairs of grid id
 * and temperature into the parallel lists Gi and Ti. GetFields writes SID followed by those pairs
 * in the same order.
 */
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Materials.TemperatureDependent
{
    public class Temp : INastranCard
    {
        public Temp()
        {
            this.Gi = new List<int>();
            this.Ti = new List<double>();
        }

        #region Implementation of INastranCard

        public string Name
        {
            get { return "TEMP"; }
        }

        public string AdditionalName { get; set; }

        public string Description
        {
            get { return "Grid Point Temperature Field"; }
        }

        public void Initialize(object[] data)
        {
            int i = 1;

            this.Gi = new List<int>();
            this.Ti = new List<double>();
            this.SID = (int)data[0];

            // Steps two at a time from index 1, so data[1], data[3], … are grid ids and data[2],
            // data[4], … are temperatures; a data array of length 5 gives two pairs.
            for (; i < data.Length; i += 2)
            {
                this.Gi.Add((int)data[i]);
                this.Ti.Add((double)data[i + 1]);                   
            }

        }

        public IList<ICardField> GetFields()
        {
            IList<ICardField> retList = new List<ICardField>() { new IntField(this.SID) };

            for (int i = 0; i < this.Gi.Count; i++)
            {
                retList.Add(new IntField(this.Gi[i]));
                retList.Add(new DoubleField(this.Ti[i]));
            }

            return retList;
        }

        #endregion

        public List<int> Gi;
        public int SID;
        public List<double> Ti;
    }
}
