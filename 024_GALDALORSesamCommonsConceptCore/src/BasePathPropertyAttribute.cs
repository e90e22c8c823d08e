namespace GALDALOR.Sesam.Commons.ConceptCore
{
	using System;

	/// <summary>
	/// Name of another existing file/path property, pointing to the base file/path name for the related property.
	/// </summary>
	[AttributeUsage(System.AttributeTargets.Property)]
	public class BasePathPropertyAttribute : Attribute
	{
		/// <summary>
		/// Gets or sets the name of the base path.
		/// </summary>
		public string BasePathPropertyName { get; set; }

		/// <summary>
		/// Names another property on the same object whose value serves as the base path. It is
		/// stored unchecked.
		/// </summary>
		public BasePathPropertyAttribute(string basePathPropertyName)
		{
			this.BasePathPropertyName = basePathPropertyName;
		}
	}
}
