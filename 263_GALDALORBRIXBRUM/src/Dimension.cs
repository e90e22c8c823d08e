/*
 * Names three axes, X, Y and Z, stored as integers 0 to 2.
 */
namespace GALDALOR.BRIX.BRUM {
	public enum Dimension : int {
		X = 0,
		Y = 1,
		Z = 2,
	}
}
