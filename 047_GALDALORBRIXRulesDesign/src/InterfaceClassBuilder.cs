using System.Text;
using GALDALOR.BRIX.Rules;
using GALDALOR.BRIX.Rules.CodeGen;

namespace GALDALOR.BRIX.Rules.Design
{
	/// <summary>
	/// Start the deletion of the old types.
	/// 
	/// The first ones to delete are the TypeBuilder's
	/// TypeBuilder's must be redone completly.  I don't think 
	/// doing partial updates is worth doing when we compare
	/// to the work taken to generate a document correctly on
	/// master save.
	/// </summary>
	internal abstract class InterfaceClassBuilder : InterfaceTypeBuilder
	{
		/// <summary>
		/// protected Ctor for InterfaceClassBuilder
		/// </summary>
		protected InterfaceClassBuilder() { }
	}


	/// <summary>
	/// Collects the generated text of one type; the StringBuilder is shared, so callers append to
	/// Builder and read the result once through Build.
	/// </summary>
	internal class SourceTypeBuilder : InterfaceTypeBuilder
	{
		#region Public Properties

		public SourceTypeBuilder()
		{
			_builder = new StringBuilder();
		}

		public StringBuilder Builder
		{
			get { return _builder; }
		}
		#endregion

		#region Public Methods

		public string Build()
		{
			return _builder.ToString();
		}
		#endregion

		#region Member Data
		private StringBuilder _builder;
		#endregion
	}


	/// <summary>
	/// Base for per-member builders; it carries no state of its own.
	/// </summary>
	public abstract class InterfaceMemberBuilder
	{
        protected InterfaceMemberBuilder() { }
	}


	/// <summary>
	/// Same pattern as SourceTypeBuilder, for a single property's text.
	/// </summary>
	internal class SourcePropertyBuilder : InterfaceMemberBuilder
	{
		#region Public Properties

		public SourcePropertyBuilder()
		{
			_builder = new StringBuilder();
		}

		public StringBuilder Builder
		{
			get { return _builder; }
		}
		#endregion

		#region Public Methods

		public string Build()
		{
			return _builder.ToString();
		}
		#endregion

		#region Member Data
		private StringBuilder _builder;
		#endregion
	}
}
