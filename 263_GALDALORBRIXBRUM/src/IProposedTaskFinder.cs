/*
 * Declares a lookup that returns the ProposedTask for a Guid; it does not extend IFinder.
 */
using System;

namespace GALDALOR.BRIX.BRUM
{
	public interface IProposedTaskFinder
	{
		ProposedTask Find(Guid oid);
	}
}
