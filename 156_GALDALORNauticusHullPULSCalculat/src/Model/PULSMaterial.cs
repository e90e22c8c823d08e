/*
 * Plain holder for one material: a name, the numeric properties ReH, nu and E, two HAZ reduction
 * values and a HAZ pattern.
 */
using GALDALOR.ShipRules.Common.Puls;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model
{
	internal class PULSMaterial
	{
		public string Name { get; set; }

		public double ReH { get; set; }

		public double nu { get; set; }

		public double E { get; set; }

		public double HAZreductionMIG { get; set; }

		public double HAZreductionTIG { get; set; }

		public PEnumHazPattern HAZpattern { get; set; }

		public PULSMaterial()
		{
		}
	}
}
