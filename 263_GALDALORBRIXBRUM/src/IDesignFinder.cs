/*
 * Finder contract that adds lookup of a Design by number and FunctionType.
 */
using System;
using System.Data.Common;

namespace GALDALOR.BRIX.BRUM {
	public interface IDesignFinder : IFinder {
		Design Find(String number, FunctionType type);
	}
}
