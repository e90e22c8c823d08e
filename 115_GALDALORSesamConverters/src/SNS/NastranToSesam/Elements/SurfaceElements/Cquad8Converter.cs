using System.Collections.Generic;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.SurfaceElements;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Elements;
using GALDALOR.Sesam.Converters.SNS.ProgressReporting;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Nodes;
namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam.Elements.SurfaceElements
{
    /// <summary>
    /// This class converts CQUAD8 elements from Nastran model to Sesam model. 
    /// CQUAD8 is defined by 8 independent variables, suppose to converted into same definition in Sesam study(CQUAD8 linear -> QUADRILATERAL8-LINEAR)
    /// </summary>
    public class Cquad8Converter : SurfaceElementsBase
    {
        public Cquad8Converter(NastranNodes nodesNumbering, ElementsNumbering elementsNumbering) {
            this.nodesNumbering = nodesNumbering;
            this.elementsNumbering = elementsNumbering;
        }

        /// <summary>
        /// This method does the convert Cquad8 to Sesam (QUADRILATERAL8LINEAR).
        /// </summary>
        /// <param name="cquad8List"> The input Cquad8 from Nastran model. </param>
        /// <param name="pshellList"> The input Pshell property from Nastran model.</param> 
        /// <param name="gelmnt1List">Store the externel elements number, internal elements number, the eltype and the external node number</param>
        /// <param name="gelref1List"> store the external element number and the composite patten and the reference proptype which the gelmnt belongs to .</param>
        public void ConvertQuad8Elements(List<Cquad8> cquad8List, List<Pshell> pshellList, List<GELMNT1> gelmnt1List,
            List<GELREF1> gelref1List, CardsLookupCache<int, GNODE> nodeLookup) {
            
            foreach (var cquad8 in cquad8List)
            {

                // GetNodes looks up the PSHELL again; ConvertElement repeats the same lookup for
                // the element type.
                var ids = GetNodes(pshellList, cquad8);

                ConvertElement(cquad8, ids, pshellList, gelref1List, gelmnt1List, nodeLookup);


            }

        }

        /// <summary>
        /// The the ids of the nodes from the Cquad8 and the Pshell.
        /// This handles the special case of plate bending only Cquad8.
        /// </summary>
        /// <param name="pshellList"> Array of Pshell element properties</param>
        /// <param name="cquad8"></param>
        /// <returns></returns>
        private int[] GetNodes(List<Pshell> pshellList, Cquad8 cquad8) 
        {
            int pid = cquad8.Pid;
            var pshell = GetShellByPropertyId(pid, pshellList);
            bool isMembrane = IsMembrane(pshell);
            // With a membrane PSHELL the corners come first and then the midside nodes, G1 to G8.
            // Otherwise corners and midsides alternate: G1,G5,G2,G6,G3,G7,G4,G8.
            int[] ids = isMembrane ? 
                // Membrane case where we keep the order
                new[] { cquad8.G1, cquad8.G2, cquad8.G3, cquad8.G4, cquad8.G5, cquad8.G6, cquad8.G7, cquad8.G8 }
                // Plate bending only case switches the ordering of the nodes  
                : new []{ cquad8.G1, cquad8.G5, cquad8.G2, cquad8.G6, cquad8.G3, cquad8.G7, cquad8.G4, cquad8.G8 };
            return ids;
        }

        protected override int GetEltyp(bool isMembrane) {
            // The membrane type goes with the unchanged node order, and the quadratic type with
            // the interleaved order from GetNodes.
            return isMembrane ? (int)ElementType.QUADRILATERAL8LINEAR : (int)ElementType.QUADRILATERAL8QUADRATIC;
        }
    }
}
