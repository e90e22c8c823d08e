/*
 * Declares a lookup that returns the ImplementedTask for a Guid; unlike most finders here, it does
 * not extend IFinder.
 */
using System;

namespace GALDALOR.BRIX.BRUM
{
	public interface IImplementedTaskFinder
	{
		ImplementedTask Find(Guid oid);
	}
}
