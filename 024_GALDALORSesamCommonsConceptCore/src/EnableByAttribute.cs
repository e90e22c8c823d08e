namespace GALDALOR.Sesam.Commons.ConceptCore
{
	using System;

	/// <summary>
	/// Name of another existing property which will determine if this property should be enabled.
	/// </summary>
	[AttributeUsage(System.AttributeTargets.Property)]
	public class EnableByAttribute : Attribute
	{
		/// <summary>
		/// Gets or sets the name of the property related to the enabling.
		/// </summary>
		public string PropertyName { get; set; }

		/// <summary>
		/// Gets or sets the value of the Property that will enable the related behavior.
		/// </summary>
		public object PropertyValue { get; set; }

		/// <summary>
		/// With this constructor PropertyValue stays null.
		/// </summary>
		public EnableByAttribute(string propertyName)
		{
			this.PropertyName = propertyName;
			this.PropertyValue = null;
		}

		public EnableByAttribute(string propertyName, object propertyValue)
		{
			this.PropertyName = propertyName;
			this.PropertyValue = propertyValue;
		}
	}
}
