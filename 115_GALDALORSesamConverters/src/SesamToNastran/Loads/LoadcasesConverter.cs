namespace GALDALOR.Sesam.Converters.SesamToNastran.Loads;

using GALDALOR.Sesam.Converters.Nastran.Bdf.Loads;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Model;
using GALDALOR.Sesam.Converters.Sesam.Sif.Loads;
using GALDALOR.Sesam.Converters.Sesam.Sif.Model;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

/// <summary>
/// Converts Sesam <see cref="Tdload"/>s to Nastran <see cref="Subcase"/> instances.
/// All <see cref="Tdload"/>s are converted, not only the ones used in
/// execution cards. Specifying certain loadcases as active is thus left to
/// Nastran while in Sesam this is done in cases.
/// </summary>
public class LoadcasesConverter
{
    /// <summary>
    /// Converts the <see cref="Tdload"/> instances in <paramref name="sesam"/> to
    /// <see cref="Subcase"/> instances and returns them.
    /// </summary>
    public IEnumerable<Subcase> ConvertLoadcases(
        SesamModelWrapper sesam,
        NastranObjectModel nastran,
        bool manySpcCases)
    {
        // Every ID yields one subcase whose LOAD and SPC both start as the ID itself, with SPC 1
        // for all unless manySpcCases is set.
        return GetLoadcasesIds(sesam)
            .Select(loadcaseId => ConvertLoadcase(sesam, loadcaseId, manySpcCases));
    }

    /// <summary>Converts a Sesam <see cref="Tdload"/> to a Nastran <see cref="Subcase"/>.</summary>
    private Subcase ConvertLoadcase(SesamModelWrapper sesam, int loadcaseId, bool manySpcCases)
    {
        // With a single SPC set, every subcase shares SPC 1, so loadcaseId 7 gets SPC 7 only when
        // manySpcCases is true.
        int spcValue = manySpcCases ? loadcaseId : 1;
        string name = GetNameForLoadcase(sesam, loadcaseId);
        return new Subcase(loadcaseId, loadcaseId, spcValue, name);
    }

    /// <summary>
    /// Returns the name of a Sesam loadcase specified by its ID, or if the loadcase
    /// is unspecified, the name returned from <see cref="GetDefaultName"/>.
    /// </summary>
    private string GetNameForLoadcase(SesamModelWrapper sesam, int loadcaseId)
    {
        // A load case referenced only by a load card has no Tdload, so it is named from its ID,
        // for example "LC7".
        Tdload oTdload = sesam.GetTdloadOrNull(loadcaseId);
        if (oTdload == null)
            return GetDefaultName(loadcaseId);
        return oTdload.NAME;
    }

    /// <summary>Returns a new default loadcase name for <paramref name="loadcaseId"/>.</summary>
    private string GetDefaultName(int loadcaseId)
    {
        return "LC" + loadcaseId;
    }

    /// <summary>Returns all uniqe sorted Sesam Loadcases from TDLOAD and Load</summary>
    private IEnumerable<int> GetLoadcasesIds(SesamModelWrapper sesam)
    {
        // The sorted dictionary is used as an ordered set, so IDs come out ascending and each
        // appears once however many cards share it.
        SortedDictionary<int, object> uniqueLoadcasesIds = new SortedDictionary<int, object>();

        // Find all loadcaseid
        ReadOnlyCollection<Sesam.Sif.Loads.ILoad> oLoads = sesam.CardBasedObjectModel.GetCards<Sesam.Sif.Loads.ILoad>();
        // A null card list is treated as no loads, and the IDs then come only from the load case
        // descriptions.
        if (oLoads != null)
            foreach (Sesam.Sif.Loads.ILoad oLoad in oLoads)
                AddUnique(uniqueLoadcasesIds, oLoad.LLC);

        // Add all lid from TDLOAD, even if they are not used.
        foreach (Tdload oTdload in sesam.GetAllLoadCaseDescriptions())
            AddUnique(uniqueLoadcasesIds, oTdload.LID);

        // Keys is returned unmaterialised, and ConvertLoadcases is lazy too, so subcases are built
        // only when the caller enumerates them.
        return uniqueLoadcasesIds.Keys;
    }

    /// <summary>Adds <paramref name="id"/> if not already present in <paramref name="uniqueLoadcasesIds"/>.</summary>
    private static void AddUnique(SortedDictionary<int, object> uniqueLoadcasesIds, int id)
    {
        if (!uniqueLoadcasesIds.ContainsKey(id))
            uniqueLoadcasesIds.Add(id, null);
    }
}
