/*
 * Extensions on ValueRecord for reading a quantity and a unit. Both return null whatever the
 * record holds, including a null record.
 */
namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
	using System.Xml.Serialization;
	using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;

    public static class ValueRecordExtensions
    {
        public static object ToQuantity(this ValueRecord value)
        {
            return null;
        }

        public static string GetUnit(this ValueRecord value)
        {
            return null;
        }
    }
}
