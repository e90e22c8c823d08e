/*
 * Numbers six stiffener types with consecutive values 0 through 5.
 */
namespace GALDALOR.ShipRules.Common.Puls
{

	//The different stiffener types
	public enum PEnumStiffenerTypeConst
	{
		stAngle = 0,
		stT = 1,
		stFlatbar = 2,
		stUser = 3,
        stBulb = 4,
        stDoubleBulb = 5
	}
}
