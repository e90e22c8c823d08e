/*
 * Enumerates four execution modes as integers 0 to 3, with None last.
 */
namespace GALDALOR.BRIX.BRUM {
	public enum ExecuteMethod : int {
		ReflectThis = 0,
		ReflectTarget = 1,
		Rule = 2,
		None = 3,
	}
}
