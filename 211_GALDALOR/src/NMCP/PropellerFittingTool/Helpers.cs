/*
 * Registers the display units used by the tool with the unit service: millimetres for length,
 * newton per square millimetre labelled "N/mm^2" for stress, and kW for power. The context
 * overload resolves the service and delegates.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.PropellerFittingTool
{
    public static class Helpers
    {
        public static void RegisterUnit(CalculationContext context)
        {
            RegisterUnit(context.GetService<IUnitService>());
        }
        
        public static void RegisterUnit(IUnitService service)
        {
            service.RegisterUnit<Length>(Length.Millimeter);
            service.RegisterUnit<ForcePerUnitArea>(Force.Newton / Area.MillimeterSquared, "N/mm^2");
            service.RegisterUnit<RateOfEnergy>(RateOfEnergy.kW);
        }
    }
}
