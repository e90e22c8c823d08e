/*
 * Wraps a stress component definition record, exposing its number, the count of stress components
 * and the component references from the Rdstress base. StressResults passes
 * NumberOfStressComponents on to its own base when it reads a result record.
 */
namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    using System.Diagnostics;

    using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;

    public static class StressComponentDefinitionFactory
    {
        public static IStressComponentDefinition Create(double[] data)
        {
            return new StressComponentDefinition(data);
        }
    }

    [DebuggerDisplay("StressComponentDefinitionNumber = {StressComponentDefinitionNumber}   NumberOfStressComponents = {NumberOfStressComponents}   S_1 = {Icomp[0]}   S_2 = {Icomp[1]}   S_3 = {Icomp[2]}")]
    public class StressComponentDefinition : Rdstress, IStressComponentDefinition
    {
        public StressComponentDefinition(double[] data) : base(data)
        {
        }

        public int StressComponentDefinitionNumber => CmpDefNum;

        public int NumberOfStressComponents => NumStrCmp;

        public RdstressCompRef[] StressComponents => Icomp;
    }
}
