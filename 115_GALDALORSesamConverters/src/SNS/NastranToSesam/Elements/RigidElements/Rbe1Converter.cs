using System.Collections.Generic;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.RigidElements;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Nodes;

namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam.Elements.RigidElements {
    /// <summary>
    /// Converter for rigid element converter (RBE1) to BLDEP.
    /// </summary>
    public class Rbe1Converter : RigidElementsBase {
        public Rbe1Converter(NastranNodes gridContainer, ICouplingCalculator calculator, LoggerBase logger) : base(logger,calculator,gridContainer) {
        }

        /// <summary>
        /// Creates an empty result list; RBE1 elements are not converted.
        /// </summary>
        /// <param name="rbe1List"></param>
        /// <param name="bldepList"></param>
        public void ConvertAll(List<Rbe1> rbe1List, out List<Bldep> bldepList)
        {
            // Every RBE1 is dropped without a warning; the caller always receives an empty list.
            bldepList = new List<Bldep>();
        }
    }
}
