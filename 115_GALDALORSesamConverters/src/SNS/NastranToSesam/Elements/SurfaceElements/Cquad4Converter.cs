using System.Collections.Generic;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.SurfaceElements;
using GALDALOR.Sesam.Converters.SNS.ProgressReporting;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Elements;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Nodes;
namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam.Elements.SurfaceElements
{
    /// <summary>
    /// This class Converts Cquad4 surface elements from Nastran model to Sesam model. 
    /// </summary>
    public class Cquad4Converter : SurfaceElementsBase
    {
        public Cquad4Converter(NastranNodes nodesNumbering, ElementsNumbering elementsNumbering) {
            this.nodesNumbering = nodesNumbering;
            this.elementsNumbering = elementsNumbering;
            
        }

        /// <summary>
        /// This method convert the Cquad4Elements.
        /// </summary>
        /// <param name="cquad4List"></param>
        ///  <param name="pshellList"></param> 
        /// <param name="gelmnt1List">Store the externel elements number, internal elements number, the eltype and the external node number</param>
        /// <param name="gelref1List"> store the external element number and the composite patten and the reference proptype which the gelmnt belongs to .</param>
        public void ConvertQuad4Elements(List<Cquad4> cquad4List, List<Pshell> pshellList, List<GELMNT1> gelmnt1List, List<GELREF1> gelref1List, CardsLookupCache<int, GNODE> nodesLookup, IProgressListener progress)
        {
                // Elements are converted in list order, which sets their internal numbers. The
                // progress parameter is not used.
                foreach (var cquad4 in cquad4List)
                {
                    // The corner order G1 to G4 is passed through unchanged.
                    int[] nodesIds = { cquad4.G1, cquad4.G2, cquad4.G3, cquad4.G4 };
                    ConvertElement(cquad4, nodesIds, pshellList, gelref1List, gelmnt1List, nodesLookup);
                }
        }

        protected override int GetEltyp(bool isMembrane) {
            // Membrane PSHELLs give the membrane quadrilateral; all others give the
            // QUADRILATERAL4D type.
            return isMembrane ? (int)ElementType.QUADRILATERAL4 : (int)ElementType.QUADRILATERAL4D;
        }

    }
}
