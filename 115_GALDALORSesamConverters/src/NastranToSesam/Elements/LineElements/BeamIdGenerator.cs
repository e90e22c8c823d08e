/*
 * Passes a beam type and Nastran property id straight to the inherited IdMultiplexer's generate
 * and lookup calls, adding no logic of its own.
 */
using GALDALOR.Sesam.Converters.Common.Services.Common;

namespace GALDALOR.Sesam.Converters.NastranToSesam.Elements.LineElements
{
    public class BeamIdGenerator : IdMultiplexer<BeamType>
    {
        public int GenerateSesamId(BeamType beamType, int pid)
        {
            return GenerateTargetId(beamType, pid);
        }

        public int GetSesamId(BeamType beamType, int pid)
        {
            return GetTargetId(beamType, pid);
        }
    }
}
