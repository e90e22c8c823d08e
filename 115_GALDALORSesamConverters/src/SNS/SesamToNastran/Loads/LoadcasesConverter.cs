/*
 * Builds one subcase per load case id found in the Sesam model, in ascending id order. Ids are
 * gathered from the load cards and from the TDLOAD cards. Each subcase takes its name from its
 * TDLOAD card, or else 'LC' followed by the id.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Converters.SNS.NastranModel;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Loads;
using GALDALOR.Sesam.Converters.SNS.SesamModel;

namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran.Loads
{
    public class LoadcasesConverter
    {
        public IEnumerable<Subcase> ConvertLoadcases(SesamModelWrapper sesam, NastranObjectModel nastran)
        {
            IEnumerable<int> loadcasesIds = GetLoadcasesIds(sesam);

            // The Select is deferred, so names are looked up again each time the result is
            // enumerated. The id is passed as both of the first two arguments.
            IEnumerable<Subcase> loadcases = loadcasesIds.Select(loadcaseId => new Subcase(loadcaseId, loadcaseId, 1, GetNameForLoadcase(sesam, loadcaseId)));

            return loadcases;
        }

        private string GetNameForLoadcase(SesamModelWrapper sesam, int loadcaseId)
        {
            TDLOAD tdload = sesam.GetTdloadOrNull(loadcaseId);
            return tdload == null ? GetDefaultName(loadcaseId) : tdload.NAME;
        }
        private string GetDefaultName(int loadcaseId)
        {
            return "LC" + loadcaseId;
        }

        private IEnumerable<int> GetLoadcasesIds(SesamModelWrapper sesam)
        {
            // Used as a sorted set: the values are always null and only the keys matter.
            SortedDictionary<int, object> uniqueLoadcasesIds = new SortedDictionary<int, object>();
            
            IEnumerable<ILoad> innerLoads = sesam.OldModel.GetCards<ILoad>();
            if (innerLoads != null)
            {
                foreach (ILoad innerLoad in innerLoads)
                {
                    AddUnique(uniqueLoadcasesIds, innerLoad.LLC);
                }
            }
            
            // Ids that have a TDLOAD card but no loads still get a subcase.
            foreach (TDLOAD tdload in sesam.OldModel._arTDLOAD)
            {
                AddUnique(uniqueLoadcasesIds, tdload.LID);
            }

            return uniqueLoadcasesIds.Keys;
        }

        private static void AddUnique(SortedDictionary<int, object> uniqueLoadcasesIds, int id)
        {
            // The key is checked first because Add throws on a repeated key. Example: ids 3, 1, 3
            // yield keys 1 and 3.
            if (!uniqueLoadcasesIds.ContainsKey(id))
            {
                uniqueLoadcasesIds.Add(id, null);
            }
        }
    }
}
