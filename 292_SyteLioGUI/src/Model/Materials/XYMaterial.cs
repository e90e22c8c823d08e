using System.Collections.Generic;
using System.Linq;

namespace SyteLio.GUI.Model.Materials
{
    /// <summary>
    /// A material given by its polarisation curve as potential and current density points.
    /// </summary>
    public class XYMaterial : Material
    {
        public XYMaterial()
        {
        }

        public XYMaterial(int id, string name) : base(id, name)
        {
        }

        public List<PotentialCurrent> PotentialToCurrentDensityData { get; set; } = new List<PotentialCurrent>();

        public XYMaterial Clone()
        {
            return new XYMaterial(ID, Name)
            {
                PotentialToCurrentDensityData = PotentialToCurrentDensityData.Select(p => new PotentialCurrent(p.Potential, p.CurrentDensity)).ToList()
            };
        }
    }
}
