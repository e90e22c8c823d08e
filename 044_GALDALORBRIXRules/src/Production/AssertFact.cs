/*
 * Static helpers that set a boolean Fact true or false, or store a value in a generic Fact.
 */
using GALDALOR.BRIX.Rules.Production;

namespace GALDALOR.BRIX.Rules.Production
{
	public static class AssertFact
	{
		public static void True(Fact f)
		{
			f.Value = true;
		}

		public static void False(Fact f)
		{
			f.Value = false;
		}

		public static void HasValue<T>(Fact<T> f, T v)
		{
			f.Assert(v);
		}
	}
}
