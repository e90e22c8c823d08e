/*
 * Message with no payload, published after relative displacements are deleted.
 */
namespace GALDALOR.Nauticus.RuleInprocService.Messages
{
	public class RelativeDisplacementsUpdated
	{
		public RelativeDisplacementsUpdated()
		{

		}
	}
}
