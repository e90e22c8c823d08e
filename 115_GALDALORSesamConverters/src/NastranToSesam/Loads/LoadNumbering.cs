using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Loads;

namespace GALDALOR.Sesam.Converters.NastranToSesam.Loads
{
    /// <summary>
    /// Gives generated target ids for source load set ids, cached after the first lookup.
    /// </summary>
    public class LoadNumbering
    {
        private readonly List<LoadCaseConnector> loadConnectors;

        private readonly Dictionary<int, List<int>> storage = new Dictionary<int, List<int>>();

        public LoadNumbering(List<LoadCaseConnector> loadConnectors)
        {
            this.loadConnectors = loadConnectors;
        }

        /// <summary>
        /// When foiling point loads in Nastran the loadcase id is used as a unique id.
        /// However, when foiling Sesam this approach is not possible and each loadcase need to have a unique id.
        /// This method will get the next unique Id to use from the load foiling.
        /// </summary>
        public List<int> GetSesamLoadCaseId(int nastranLoadCaseId)
        {
            if (!storage.TryGetValue(nastranLoadCaseId, out List<int> sesamLoadIds))
            {
                List<int> loadIds = GetLoadIds(nastranLoadCaseId);
                storage[nastranLoadCaseId] = loadIds;
            }
            // The cache is not refreshed, so connectors added after the first lookup of an id are
            // not seen.
            return storage[nastranLoadCaseId];
        }

        /// <summary>
        /// Given a temperature load caseId this method will return the subcase id.
        /// If it cannot be found, the temperatureLoadId will be returned
        /// </summary>
        public IEnumerable<int> GetSubcaseIdContainingTemperatureLoadId(int temperatureLoadId)
        {
            IEnumerable<int> subCaseId =
                from temp in loadConnectors where temp.LoadCaseId == temperatureLoadId select temp.SubcaseId;
            if (!subCaseId.Any())
            {
                // With no match the given id is returned unchanged, as the sole element.
                return new[] {temperatureLoadId};
            }
            return subCaseId;
        }

        public int ConvertSubcaseIdToSesamLoadcaseId(int subcaseId)
        {
            foreach (var loadConnector in this.loadConnectors)
            {
                if (loadConnector.SubcaseId == subcaseId)
                {   
                    // The first matching connector wins; all of one subcase share the same id
                    // anyway.
                    return loadConnector.OutputLoadCaseId;
                }
            }
            throw new DataException("Not possible to get sesam equivalent id to subcase id.");
        }
        
        List<int> GetLoadIds(int nastranLoadCaseId)
        {
            var las = new List<int>();
            for (int i = 0; i < loadConnectors.Count; i++)
            {
                if (loadConnectors[i].LoadCaseId == nastranLoadCaseId)
                {
                    las.Add(loadConnectors[i].OutputLoadCaseId);
                }
            }

            if (las.Count == 0)
            {
                // An unreferenced set maps to itself, so the result is never empty.
                las.Add(nastranLoadCaseId);
            }

            return las;
        }
    }
}
