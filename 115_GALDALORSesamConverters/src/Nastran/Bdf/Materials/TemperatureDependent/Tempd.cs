/*
 * Holds a default temperature card with no leading id. Initialize reads pairs of an integer and a
 * temperature into Si and Ti, and GetFields writes them back as alternating int and double fields.
 */
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Materials.TemperatureDependent
{
    public class Tempd : INastranCard
    {
        public Tempd()
        {
            this.Ti = new List<double>();
            this.Si = new List<int>();
        }

        #region Implementation of INastranCard

        public string Name
        {
            get { return "TEMPD"; }
        }

        public string AdditionalName { get; set; }

        public string Description
        {
            get { return "Grid Point Temperature Field Default"; }
        }

        public void Initialize(object[] data)
        {
            this.Ti = new List<double>();
            this.Si = new List<int>();

            // Pairs start at index 0, unlike in Temp, so data of length 4 gives Si = [data[0],
            // data[2]] and Ti = [data[1], data[3]].
            for (int i = 0; i < data.Length; i += 2)
            {
                this.Si.Add((int)data[i]);
                this.Ti.Add((double)data[i + 1]);
            }

        }

        public IList<ICardField> GetFields()
        {
            IList<ICardField> retList = new List<ICardField>();

            // The count of Si drives the loop, so Ti must hold at least as many values.
            for (int i = 0; i < this.Si.Count; i++)
            {
                retList.Add(new IntField(this.Si[i]));
                retList.Add(new DoubleField(this.Ti[i]));
            }

            return retList;
        }

        #endregion

        public List<double> Ti;
        public List<int> Si;
    }
}
