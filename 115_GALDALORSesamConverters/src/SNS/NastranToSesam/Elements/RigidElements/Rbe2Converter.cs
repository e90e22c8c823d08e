using System.Collections.Generic;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.RigidElements;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Nodes;

namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam.Elements.RigidElements {
        /// <summary>
        /// Converter for rigid element converter (RBE2) to BLDEP.
        /// </summary>
    public class Rbe2Converter : RigidElementsBase {
        public Rbe2Converter(NastranNodes gridContainer, ICouplingCalculator calculator, LoggerBase logger) : base(logger,calculator,gridContainer) {
            
        }

        /// <summary>
        /// This method should do the conversion between RBE2 to BLDEP
        /// </summary>
        /// <param name="rbe2List">List of RBE2 to convert with one BLDEP for each DOF.</param>
        /// <param name="bldepList">The result to be stored.</param>
        public void ConvertAll(List<Rbe2> rbe2List, out List<Bldep> bldepList) {
            bldepList = new List<Bldep>();

            foreach (var rbe2 in rbe2List)
            {
                // ALPHA is only warned about; the coupling is built as if there were no thermal
                // expansion.
                if (rbe2.ALPHA > 0.0)
                {
                    WarnIfAlphaDetected();
                }
                // One BLDEP per dependent grid, all tied to the same independent node GN with the
                // same component set CM.
                foreach (var dependentID in rbe2.GMi)
                {
                    var independentId = rbe2.GN;
                    var dependentId = dependentID;
                    var boundaryConditions = rbe2.CM;

                    Bldep bldep = CalculateBldep(independentId, dependentId, boundaryConditions);
                    bldepList.Add(bldep);
                }
            }
        }


    }
}
