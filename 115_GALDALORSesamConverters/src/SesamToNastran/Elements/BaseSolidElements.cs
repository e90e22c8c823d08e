using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.SolidElements;
using GALDALOR.Sesam.Converters.Sesam.Sif.Elements;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Elements;

public class BaseSolidElements
{
    protected SesamNodesNumbering nodesNumbering;

    /// <summary>
    ///     Checks whether the gelref1 list contains the id of an element.
    /// </summary>
    protected Gelref1 GetElementPropertyReference(int elno, List<Gelref1> gelref1List)
    {
        // Returns the first GELREF1 that matches. With no match, it returns a default Gelref1, so
        // MATNO and ELNO take that object's defaults.
        foreach (Gelref1 gelref1 in from gelref1 in gelref1List where gelref1.ELNO == elno select gelref1) return gelref1;

        return new Gelref1();
    }

    /// <summary>
    ///     Get the pid for a given .psolid and .pbarl properties.
    /// </summary>
    protected static int? GetPsolidPropertyPid(IEnumerable<Psolid> psolidList, int propertyId, int materialId)
    {
        // A property is reused only when both the Pid and the Mid match. The same Pid with a
        // different Mid causes a further Psolid with a repeated Pid to be added.
        foreach (Psolid tmpPsolid in psolidList)
            if (tmpPsolid.Mid == materialId && tmpPsolid.Pid == propertyId)
                return tmpPsolid.Pid;
        return null;
    }

    /// <summary>
    ///     Generates a new internal property ID for a .psolid property.
    /// </summary>
    protected static int AddPsolidProperty(ICollection<Psolid> psolidList, double id, int materialId)
    {
        // Casting the double id to int truncates any fraction.
        var psolid = new Psolid
        {
            Pid = (int)id,
            Mid = materialId
        };

        psolidList.Add(psolid);
        return psolid.Pid;
    }

    /// <summary>
    ///     Adds a Psolid property after determining element property n "GELREF1". Meaning an element has to be created before a
    ///     property.
    /// </summary>
    protected int? GetPsolidProperty(List<Gelref1> gelref1List, Gelmnt1 gelmnt1, ICollection<Psolid> psolidList)
    {
        Gelref1 element = GetElementPropertyReference(Convert.ToInt32(gelmnt1.IdInternal), gelref1List);
        int currMatno = Convert.ToInt32(element.MATNO);
        // The element number from GELREF1 is used as the property id, so each element gets its own
        // PSOLID.
        var propertyItem = element.ELNO;

        int? propIntId = GetPsolidPropertyPid(psolidList, propertyItem, currMatno);

        if (!propIntId.HasValue) propIntId = AddPsolidProperty(psolidList, propertyItem, currMatno);

        return propIntId;
    }
}
