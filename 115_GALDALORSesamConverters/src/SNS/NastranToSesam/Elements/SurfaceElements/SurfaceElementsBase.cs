using System.Linq;
using GALDALOR.Sesam.Converters.SNS.NastranModel;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.SurfaceElements;
using GALDALOR.Sesam.Converters.SNS.ProgressReporting;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Elements;
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Materials;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Nodes;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements;

namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam.Elements.SurfaceElements
{
    /// <summary>
    /// Common base for converters of Nastran shell elements to Sesam elements.
    /// </summary>
    public abstract class SurfaceElementsBase
    {
        /// <summary>
        /// The internal elements numbering. 
        /// </summary>
        protected ElementsNumbering elementsNumbering;
        /// <summary>
        /// Incremental node index counter.
        /// </summary>
        protected NastranNodes nodesNumbering;
        /// <summary>
        /// Common handling of shell converters (Ctria6/Ctria3/Cquad4/Cquad8) to the point
        /// where we add each element to the Sesam model.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="nodesId"></param>
        /// <param name="pshellList"></param>
        /// <param name="gelref1List"></param>
        /// <param name="gelmnt1List"></param>
        protected void ConvertElement(ElementWithProperty element, int[] nodesId, List<Pshell> pshellList, List<GELREF1> gelref1List, List<GELMNT1> gelmnt1List, CardsLookupCache<int, GNODE> nodesLookup) {
            int eid = element.Eid;
            int pid = element.Pid;
            // A PID with no PSHELL yields a default Pshell(pid), so its MID1 and MID2 decide the
            // element type and material.
            var pshell = GetShellByPropertyId(pid, pshellList);
            int matno = pshell.MID1;

            bool isMembrane = IsMembrane(pshell);
            // The internal element number is taken before the element is built, so elements are
            // numbered in the order the converters run.
            int internalElementNumber = elementsNumbering.AddInternalElementNumber(eid);
            var eltyp = GetEltyp(isMembrane);

            var gelmnt1 = CreateSesamElementGelmnt1(isMembrane, eid, internalElementNumber, eltyp, nodesId, nodesLookup);
            gelmnt1List.Add(gelmnt1);
            var gelref1 = CreateSesamReferenceToElement(internalElementNumber, matno, pid);
            gelref1List.Add(gelref1);
        }

        protected abstract int GetEltyp(bool isMembrane);

        protected Pshell GetShellByPropertyId(int pid, List<Pshell> pshellList)
        {
            // The first PSHELL with a matching PID wins; a linear scan runs for every element.
            return pshellList.Where(pshell => pshell.PID == pid).Cast<Pshell?>().FirstOrDefault()
                ?? new Pshell(pid);
        }
        protected static GELREF1 CreateSesamReferenceToElement(int internalElementNumber, int materialId, int propertyId) {
            var gelref1 = new GELREF1(internalElementNumber, materialId, propertyId);
            return gelref1;
        }

        protected GELMNT1 CreateSesamElementGelmnt1(bool isMembrane, int externalId, int internalElementNumber, int eltyp, int[] idOfNodes, CardsLookupCache<int, GNODE> nodesLookup)
        {
            var idOfNodesInternal = nodesNumbering.ConvertNodeIdsFromExternalToInternal(idOfNodes);
            var gelmnt1 = new GELMNT1(externalId, internalElementNumber, eltyp, 0.0, idOfNodesInternal);
            return gelmnt1;
        }

        /// <summary>
        /// Evaluate whether shells are of type membrane or plate.
        /// </summary>
        /// <param name="pshell"></param>
        /// <returns></returns>
        protected static bool IsMembrane(Pshell pshell)
        {
            // Membrane means membrane material only, with no bending material (MID2 of 0). If MID1
            // is not positive, the element is treated as a plate.
            return pshell.MID1 > 0 && pshell.MID2 == 0;
        }
    }
}
