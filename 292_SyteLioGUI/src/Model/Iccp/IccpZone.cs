using System.Collections.Generic;
using SyteLio.GUI.Model.Sections;

namespace SyteLio.GUI.Model.Iccp
{
    /// <summary>
    /// An impressed current zone: its anode sections share one current, gain and offset, and its
    /// reference electrodes control it towards the aim potential.
    /// </summary>
    public class IccpZone
    {
        public string Name { get; set; } = "";

        public double AnodeCurrent { get; set; }

        public double AnodeGain { get; set; }

        public double AnodeOffset { get; set; }

        public List<Section> Anodes { get; set; } = new List<Section>();

        public List<Electrode> Electrodes { get; set; } = new List<Electrode>();

        public Potential Potential { get; set; } = new Potential();

        public int AnodesElementsCount()
        {
            return Section.NumberOfElements(Anodes);
        }
    }
}
