/*
 * Wraps an XML node as an OCX equipment element on top of Form_T, adding no members of its own.
 */
namespace OCX_Schema.ocx ;

using System . Diagnostics ;
using System . Xml ;
using System . Collections ;
using System . Collections . Generic ;
using Altova . Types ;
using Altova . Xml ;

public class Equipment_T : Form_T
{
	/// <summary>
	/// Builds a new metadata wrapper on each access from this type's entry in the shared type
	/// table.
	/// </summary>
	public static new Altova . Xml . Meta . ComplexType StaticInfo { get {
		return new Altova.Xml.Meta.ComplexType ( OCX_Schema_TypeInfo . binder.Types [ OCX_Schema_TypeInfo . _altova_ti_ocx_altova_Equipment_T ] ) ;
	} }
	

	#region Constructors

	public Equipment_T ( XmlNode init ) : base ( ( XmlNode ) init )
	{
		instantiateMembers ( ) ;
	}

	#endregion // Constructors

	private new void instantiateMembers( )
	{
	}

	/// <summary>
	/// Wraps each node from an inner enumerator as an Equipment_T when Current is read, creating a
	/// new wrapper on every read.
	/// </summary>
	internal class Enumerator : EnumeratorBase
	{
		public Enumerator( System.Collections.IEnumerator inner ) : base ( inner )
		{
		}

		public override object Current { get {
			return new Equipment_T ( ( XmlNode ) InnerCurrent) ;
		} }
	}
	/// <summary>
	/// Sets the node's xsi:type attribute to the equipment type's qualified name in the schema
	/// namespace.
	/// </summary>
	public void SetXsiType ( )
	{
		Altova.Xml.XmlTreeOperations.SetAttribute (((XmlNode) Node), "xsi:type", "http://www.w3.org/2001/XMLSchema-instance", new XmlQualifiedName("Equipment_T","http://data.obbebex.com/Schemas/ocxXMLSchema"));
	}
}
