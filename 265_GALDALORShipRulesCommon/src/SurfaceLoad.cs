using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// A pressure (or traction) load on a polygon of the FE model, limited to the plates listed,
    /// built from a deck load of the load condition.
    /// </summary>
    public class SurfaceLoad
    {
        public SurfaceLoad(CompAndLoadsDS.CDistributedLoadRow deckLoad)
        {
            DeckLoad = deckLoad;
        }

        public CompAndLoadsDS.CDistributedLoadRow DeckLoad { get; }

        /// <summary>The corners of the loaded area, in order, each with its pressure.</summary>
        public List<PressurePoint> ApplicationAreaPolygon { get; } = new List<PressurePoint>();

        /// <summary>Ids of the plates the load acts on.</summary>
        public List<string> PlateIDs { get; } = new List<string>();

        public void AddPolygonPoint(Vector position, double pressure)
        {
            ApplicationAreaPolygon.Add(new PressurePoint(position, pressure));
        }

        public void AddPlateID(string plateId)
        {
            if (!PlateIDs.Contains(plateId))
                PlateIDs.Add(plateId);
        }
    }
}
