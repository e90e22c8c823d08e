/*
 * Names three secondary stiffener boundary kinds, declared from value 2 down to 0.
 */
namespace GALDALOR.ShipRules.Common.Puls
{

	public enum PEnumSecStiffenerBoundary
	{
		ssbTrippingBr = 2,
		ssbTrippingSt = 1,
		ssbSnipedSt = 0,
	}
}
