/*
 * Extends IProtocol with get and set expressions and flags for whether each is allowed, a
 * collection of simple properties and a protocol occurrence. It also checks whether the protocol
 * applies to a recordable and whether it is relevant to a list of response group names.
 */
using System.Data;

namespace GALDALOR.BRIX.BRUM
{	
	public interface ISoftwareProtocol : IProtocol
	{	
	#region	members

		/// <summary>
		/// Inner property
		/// </summary>
		bool IsNested {get; set;}
		bool IsAttribute {get; set;}
		bool AppliesTo(IRecordable item);
		bool AllowsSet { get; }
		bool AllowsGet { get; }
		string GetExpression
		{ get; set; }
		string SetExpression
		{ get; set; }
		PropertyCollection SimpleProperties { get; }
		Property AddSimpleProperty(Property property);
		Protocol.Occurrence ProtocolOccurrence { get; }
		bool IsRelevant(System.Collections.Generic.List<string> responseGroups);


	#endregion	// Members
	} // ISoftwareProtocol
}
