using System.Collections.Generic;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.SurfaceElements;
using GALDALOR.Sesam.Converters.SNS.ProgressReporting;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Elements;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Materials;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Nodes;

namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam.Elements.SurfaceElements
{
    /// <summary>
    /// This class Convert this triangular surface elements from Nastran model to Sesam model. 
    /// </summary>
    public class Ctria3Converter : SurfaceElementsBase
    {
        public Ctria3Converter(NastranNodes nodesNumbering, ElementsNumbering elementsNumbering) {
            this.elementsNumbering = elementsNumbering;
            this.nodesNumbering = nodesNumbering;
        }

        /// <summary>
        ///  This method converts the Ctria3Elements.
        /// </summary>
        /// <param name="ctria3List"> The Input Ctria3 from Nastran model.</param>
        /// <param name="pshellList"> </param> 
        /// <param name="gelmnt1List"> Store the externel elements number, internal elements number, the eltype and the external node number</param>
        /// <param name="gelref1List"> store the external element number and the composite patten and the reference proptype which the gelmnt belongs to . </param> 
        public void ConvertCtria3Elements(List<Ctria3> ctria3List, List<Pshell> pshellList, List<GELMNT1> gelmnt1List,
            List<GELREF1> gelref1List, CardsLookupCache<int, GNODE> nodesLookup) {
            
            foreach (var ctria3 in ctria3List) {

                // Corner order G1 to G3 is kept as given.
                int[] nodesIds = { ctria3.G1, ctria3.G2, ctria3.G3 };
                ConvertElement(ctria3, nodesIds, pshellList, gelref1List, gelmnt1List, nodesLookup);
            }
        }

        protected override int GetEltyp(bool isMembrane) {
            // Membrane PSHELLs give TRIANGLE3; all others give TRIANGLE3D.
            return isMembrane ? (int)ElementType.TRIANGLE3 : (int)ElementType.TRIANGLE3D;
        }
    }
}
