/*
 * Money is a Quantity whose constructors only forward to Quantity's constructors.
 */
namespace GALDALOR.BRIX.BRUM
{
	public class Money : Quantity
	{
		public Money(decimal anAmount, Currency aCurrency) : base(anAmount, aCurrency)
		{}

		public Money(decimal anAmount, Unit anUnit, IBusinessObject reference) : base(anAmount, anUnit, reference)
		{}
	}
}
