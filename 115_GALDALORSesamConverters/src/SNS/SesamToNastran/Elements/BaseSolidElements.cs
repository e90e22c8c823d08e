/*
 * Turns a solid element's reference record into a PSOLID property id, creating the PSOLID entry
 * when none matches. GetPsolidProperty finds the reference whose ELNO matches the element, reads
 * its material number and uses that reference's ELNO as the property id. It then searches the
 * caller's PSOLID collection for an entry with both ids, and appends a new one when the search
 * finds nothing. Subclasses set the nodesNumbering field.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.SolidElements;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Elements;
using System.Linq;

namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran.Elements
{
    public class BaseSolidElements
    {
        protected SesamNodesNumbering nodesNumbering;

        /// <summary>
        /// When no reference matches, a new GELREF1 is returned instead of null, so callers go on
        /// with its default field values.
        /// </summary>
        protected GELREF1 GetElementPropertyReference(int elno, List<GELREF1> gelref1List)
        {
            return gelref1List.Where(gelref1 => gelref1.ELNO == elno).Select(gelref1 => gelref1).FirstOrDefault() ??
                   new GELREF1();
        }

        protected static int? GetPsolidPropertyPid(IEnumerable<Psolid> psolidList, int propertyId, int materialId)
        {
            foreach (var psolid in psolidList)
            {
                if (psolid.MID == materialId && psolid.PID == propertyId)
                    return psolid.PID;
            }
            return null;
        }

        /// <summary>
        /// The double id is truncated by the cast, and the new entry is appended to the caller's
        /// collection.
        /// </summary>
        protected static int AddPsolidProperty(ICollection<Psolid> psolidList, double id, int materialId)
        {
            var newPsolid = new Psolid()
                            {
                                PID = (int)id,
                                MID = materialId
                            };
            psolidList.Add(newPsolid);

            return newPsolid.PID;
        }

        protected int? GetPsolidProperty(List<GELREF1> gelref1List, GELMNT1 gelmnt1,
                                       ICollection<Psolid> psolidList)
        {
            var gelref1 = GetElementPropertyReference(Convert.ToInt32(gelmnt1.ELNO), gelref1List);
            var materialId = Convert.ToInt32(gelref1.MATNO);
            // The property id is the reference's ELNO, so each reference and material pair gets
            // its own PSOLID.
            var propertyId = gelref1.ELNO;
            var psolidPid = GetPsolidPropertyPid(psolidList, propertyId, materialId);
            // A second call with the same pair finds the entry added by the first call and reuses
            // its PID.
            if (psolidPid == null)
                psolidPid = AddPsolidProperty(psolidList, propertyId, materialId);
            return psolidPid;
        }
    }
}
