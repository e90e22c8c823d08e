namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// INamedObject
	/// </summary>
	public interface INamedObject : IBusinessObject
	{
		#region properties

		/// <summary>
		/// A name which identifies this object
		/// </summary>
		[Info("Name")]
		string Name {get; set;} 

	
		#endregion
	}
}
