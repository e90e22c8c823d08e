/*
 * Handles default temperature cards by reporting them as unsupported: it logs one warning when any
 * Tempd card is present, and it leaves the BNTEMP and GNODE lists untouched.
 */
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Materials.TemperatureDependent;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Loads;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Nodes;

namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam.Materials.TemperatureDependent
{
    public class TempdConverter
    {
        public void ConvertDefaultTemperature(
            List<Tempd> tempdList,
            List<BNTEMP> bntempList,
            List<GNODE> gnodeList,
            LoggerBase logger)
        {
            // An empty list logs nothing, and a single warning covers any number of cards.
            if (tempdList.Count > 0)
            {
                logger.Warn(this, "Nodal and element default temperature load is not supported by conversion.");
            }
        }
    }
}
