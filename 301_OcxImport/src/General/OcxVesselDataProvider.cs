/*
 * Collects stiffeners, brackets, plates, end connections and penetrations from every level of a
 * vessel into flat lists, treating a null vessel or a null list as empty. Nothing is
 * de-duplicated, so an item listed at two levels appears twice. Every call walks the vessel again.
 */
using System.Collections.Generic;
using System.Linq;
using OcxReader.OcxConceptModel;
using OcxReader.OcxConceptModel.ConnectionConfigurations;

namespace OcxImport.General
{
    /// <summary>
    /// Gathers items of the vessel wherever they stand: at vessel level, in panels and in brackets.
    /// </summary>
    public static class OcxVesselDataProvider
    {
        public static List<Stiffener> GetStiffeners(Vessel vessel)
        {
            // Stiffeners come from the vessel, from every panel and from every bracket, since
            // brackets count as panel bases here.
            return (vessel?.Stiffeners ?? new List<Stiffener>())
                .Concat(GetPanelBases(vessel).SelectMany(x => x.StiffenedBy?.Stiffeners ?? new List<Stiffener>()))
                .ToList();
        }

        public static List<Bracket> GetBrackets(Vessel vessel)
        {
            return (vessel?.Brackets ?? new List<Bracket>())
                .Concat((vessel?.Panels ?? new List<Panel>()).SelectMany(x => x.Brackets ?? new List<Bracket>()))
                .ToList();
        }

        public static List<Plate> GetPlates(Vessel vessel)
        {
            return (vessel?.Plates ?? new List<Plate>())
                .Concat((vessel?.Panels ?? new List<Panel>()).SelectMany(x => x.Plates ?? new List<Plate>()))
                .ToList();
        }

        public static ConnectionConfiguration[] GetEndConnections(Vessel vessel)
        {
            return GetStiffeners(vessel).SelectMany(x => x.ConnectionConfiguration ?? new List<ConnectionConfiguration>()).ToArray();
        }

        public static IEnumerable<Penetration> GetPenetrations(Vessel vessel)
        {
            return GetStiffeners(vessel).SelectMany(x => x.Penetrations ?? new List<Penetration>()).ToList();
        }

        private static IEnumerable<PanelBase> GetPanelBases(Vessel vessel)
        {
            var panels = vessel?.Panels ?? new List<Panel>();
            // The brackets here are those from GetBrackets, at vessel level and inside panels.
            return panels.Cast<PanelBase>().Concat(GetBrackets(vessel));
        }
    }
}
