/*
 * Holds described facts: a boolean one that starts false and a generic one that starts at its
 * type's default, each settable by method or property and readable through an implicit conversion.
 */
namespace GALDALOR.BRIX.Rules.Production
{
	public class Fact
	{
		public string Description { get; set; }

		public bool Value { get; set; }

		public Fact()
		{
			Value = false;
		}

		public Fact(string description)
		{
			Value = false;
			Description = description;
		}

        public void AssertTrue()
        {
            this.Value = true;
        }

        public bool IsTrue()
        {
            return this.Value;
        }

		/// <summary>
		/// Converting a null Fact throws a NullReferenceException, since f.Value is read without a
		/// check.
		/// </summary>
		public static implicit operator bool(Fact f)
		{
			return f.Value;
		}
	}

	public class Fact<T>
	{
		public string Description { get; set; }

		public T Value { get; set; }

		public Fact()
		{
			Value = default(T);
		}

		public Fact(string description)
		{
			Value = default(T);
			Description = description;
		}

		public void Assert(T val)
		{
			Value = val;
		}

        public static implicit operator T(Fact<T> f)
        {
            return f.Value;
        }
	}
}
