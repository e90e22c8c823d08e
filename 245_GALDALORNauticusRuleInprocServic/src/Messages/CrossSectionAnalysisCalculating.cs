/*
 * Message with no payload; publishing an instance is the whole signal.
 */
namespace GALDALOR.Nauticus.RuleInprocService.Messages
{
	public class CrossSectionAnalysisCalculating
	{
		public CrossSectionAnalysisCalculating()
		{

		}
	}
}
