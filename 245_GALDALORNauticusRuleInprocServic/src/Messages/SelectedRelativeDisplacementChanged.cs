/*
 * Message carrying the newly selected relative displacement entry. The commands shown publish it
 * with null to clear the selection before deleting or editing.
 */
using GALDALOR.Nauticus.RuleInprocService.Model.RelativeDisplacements;

namespace GALDALOR.Nauticus.RuleInprocService.Messages
{
    public class SelectedRelativeDisplacementChanged
	{
        private readonly IRelativeDisplacementEntry _currentDisplacement;

        public SelectedRelativeDisplacementChanged(IRelativeDisplacementEntry currentDisplacement)
		{
            _currentDisplacement = currentDisplacement;
		}

        public IRelativeDisplacementEntry RelativeDisplacement { get => _currentDisplacement; }
    }
}
