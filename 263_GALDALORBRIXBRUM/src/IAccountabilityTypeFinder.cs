/*
 * Finder contract that adds lookup of an AccountabilityType by its name string.
 */
using System;
using System.Data.Common;

namespace GALDALOR.BRIX.BRUM {
	public interface IAccountabilityTypeFinder : IFinder {
		AccountabilityType Find(String name);
	}
}
