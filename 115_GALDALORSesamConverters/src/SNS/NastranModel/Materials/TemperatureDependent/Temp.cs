using System.Collections.Generic;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Formatting;

namespace GALDALOR.Sesam.Converters.SNS.NastranModel.Materials.TemperatureDependent
{
    public class Temp : INastranCard
    {
        public int SID;
        public List<int> Gi;
        public List<double> Ti;

        #region INastranCard Members
        
        public string Name { get { return "TEMP"; } }
        public string Description { get { return "Grid Point Temperature Field"; } }

        public Temp()
        {
            this.Gi = new List<int>();
            this.Ti = new List<double>();
        }
        
        /// <summary>
        /// Data is SID followed by grid and temperature pairs. An even-length array leaves a final
        /// grid with no temperature and throws IndexOutOfRangeException at i + 1.
        /// </summary>
        public void Initialize(object[] data)
        {
            this.Gi = new List<int>();
            this.Ti = new List<double>();
            // first item is SID
            this.SID = (int)data[0];
            // Instead of creating n temp cards for n defined temperatures in the bdf file we create on temp card 
            // which contains these n defined temperatures.
            for (int i = 1; i < data.Length; i += 2)
            {
                // Gi and Ti are filled in step, so entry k of each belongs to the same grid point.
                this.Gi.Add((int)data[i]);
                this.Ti.Add((double)data[i + 1]);
            }
        }
        
        public IList<ICardField> GetFields()
        {
            List<ICardField> fields = new List<ICardField>();
            fields.Add(new IntField(this.SID));
            // Instead of creating n temp cards for n defined temperatures in the bdf file we create on temp card 
            // which contains these n defined temperatures.
            for (int i = 0; i < this.Gi.Count; i++)
            {
                fields.Add(new IntField(this.Gi[i]));
                fields.Add(new DoubleField(this.Ti[i]));
            }
            return fields;
        }
        #endregion
    }
}
