using System.Collections.Generic;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Formatting;

namespace GALDALOR.Sesam.Converters.SNS.NastranModel.Materials.TemperatureDependent
{
    public class Tempd : INastranCard
    {
        public List<double> Ti;
        public List<int> Si;

        #region INastranCard Members
        
        public string Name { get { return "TEMPD"; } }
        public string Description { get { return "Grid Point Temperature Field Default"; } }

        public Tempd()
        {
            this.Ti = new List<double>();
            this.Si = new List<int>();
        }
        
        /// <summary>
        /// Data holds only pairs of set ID and default temperature, with no leading SID. An odd
        /// length throws at i + 1, and an empty array leaves both lists empty.
        /// </summary>
        public void Initialize(object[] data)
        {
            this.Ti = new List<double>();
            this.Si = new List<int>();
            // Instead of creating n temp cards for n defined temperatures in the bdf file we create 1 temp card 
            // which contains these n defined temperatures.
            for (int i = 0; i < data.Length; i += 2)
            {
                this.Si.Add((int)data[i]);
                this.Ti.Add((double)data[i + 1]);
            }
        }
        
        public IList<ICardField> GetFields()
        {
            List<ICardField> fields = new List<ICardField>();
            // Instead of creating n temp cards for n defined temperatures in the bdf file we create 1 temp card 
            // which contains these n defined temperatures.
            for (int i = 0; i < this.Si.Count; i++)
            {
                fields.Add(new IntField(this.Si[i]));
                fields.Add(new DoubleField(this.Ti[i]));
            }
            return fields;
        }
        #endregion
    }
}
