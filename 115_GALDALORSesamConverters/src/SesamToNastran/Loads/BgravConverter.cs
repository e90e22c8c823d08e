/*
 * Turns each Sesam gravity card into a Nastran GRAV card plus a LOAD card, then points the
 * matching subcase at that LOAD. For each card, two fresh IDs are taken from a counter that starts
 * at the highest existing subcase LOAD value. The GRAV card carries the acceleration components.
 * The LOAD card combines the card's original load case ID with the GRAV ID. Subcases are changed
 * in place, so the subcase list must already be built before this runs.
 */
namespace GALDALOR.Sesam.Converters.SesamToNastran.Loads;

using GALDALOR.Sesam.Converters.Common.CardModel;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Loads;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Model;
using GALDALOR.Sesam.Converters.Sesam.Sif.Loads;
using GALDALOR.Sesam.Converters.Sesam.Sif.Model;
using System;
using System.Collections.Generic;
using System.Linq;

public sealed class BgravConverter
{
    ///<summary>Convert Gravity acceleration fields</summary>
    public void ConvertGravityLoad(CardContainer<Bgrav> bgravs, List<Subcase> subcases, List<Nastran.Bdf.Loads.Load> loads, ICollection<Grav> gravs)
    {
        // With no subcases nothing is converted, and Max is never called on an empty list, where
        // it would throw.
        if (subcases.Count > 0)
        {
            // Each card takes two consecutive IDs. If the highest LOAD is 10, the first card gets
            // LOAD 11 and GRAV 12, and the next card gets 13 and 14.
            var maxLoadCaseId = subcases.Max(subcase => subcase.LOAD);
            foreach (Bgrav oGrav in bgravs)
            {
                try
                {
                    //Setup unique IDs for this group of cards
                    var loadId = ++maxLoadCaseId;
                    var gravLoadId = ++maxLoadCaseId;

                    //Setup a new GRAV load per Sesam Bgrav-card
                    Grav oGrav2 = new Grav()
                    {
                        Sid = gravLoadId,
                        Cid = 0,
                        Scale = 1.0,
                        Mb = 0,
                        N1X = oGrav.GX,
                        N2Y = oGrav.GY,
                        N3Z = oGrav.GZ,
                    };
                    gravs.Add(oGrav2);

                    //Add a load, to reference the Grav
                    CreateNewLoadToStoreGrav(loads, oGrav.LLC, loadId, gravLoadId);

                    //Update loadcases to use the new load
                    UpdateLoadIdInSubcase(subcases, loadId, oGrav);
                }
                catch(Exception ex)
                {
                    // Any failure is rethrown wrapped with the failing card and its container.
                    throw new CardConversionException<Bgrav>(oGrav, bgravs, ex);
                }
            }
        }
    }

    /// <summary>
    /// The LOAD card sums the original load case and the GRAV set, both with factor 1 and overall
    /// scale 1.
    /// </summary>
    private static void CreateNewLoadToStoreGrav(List<Nastran.Bdf.Loads.Load> loads, int bgravLoadCaseId, int loadId, int gravLoadId)
    {
        Nastran.Bdf.Loads.Load oLoad = new Nastran.Bdf.Loads.Load();
        oLoad.Sid = loadId;
        oLoad.Scale = 1;
        oLoad.Ln = new List<int>();
        oLoad.Sn = new List<double>();
        oLoad.Ln.Add(bgravLoadCaseId);
        oLoad.Sn.Add(1);
        oLoad.Ln.Add(gravLoadId);
        oLoad.Sn.Add(1);
        loads.Add(oLoad);
    }
    /// <summary>
    /// Every subcase whose Index equals the card's LLC is redirected to the new LOAD. If none
    /// match, the LOAD and GRAV cards are left unreferenced.
    /// </summary>
    private static void UpdateLoadIdInSubcase(List<Subcase> subcases, int gravLoadId, Bgrav oGrav)
    {
        for (int i = 0; i < subcases.Count; i++)
        {
            if (subcases[i].Index == oGrav.LLC)
            {
                // The element is read, changed and stored back, so the list holds the change even
                // when Subcase is a value type.
                Subcase temp = subcases[i];
                temp.LOAD = gravLoadId;
                subcases[i] = temp;
            }
        }
    }
}
