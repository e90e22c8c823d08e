using System;
using System.Data;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.BRUM.DA.SQL
{
	/// <summary>
	/// CProtocolReferenceDO represents a reference to another protocol and handles all serialization
	/// related to protocols in the database.
	/// </summary>
	internal class CProtocolReferenceDO:DOBase
	{
		internal override void doAdd()
		{
			// The reference links a parent protocol to the protocol it refers to.
			AddUniqueIdentifierParameter("rParent"); 
			AddUniqueIdentifierParameter("rReferredProtocol");
			AddParameter("mTypeCode",System.Data.SqlDbType.Char,1) ;
			AddParameter("mParentVersionNo",System.Data.SqlDbType.Int,4); 
			AddUniqueIdentifierParameter("C_OID");
			AddParameter("C_UID",System.Data.SqlDbType.VarChar,100);
		}
		/// <summary>
		/// A delete sends only the two references and C_OID, not mTypeCode or C_UID.
		/// </summary>
		internal override void doDeleteAdd() 
		{
			AddUniqueIdentifierParameter("rParent");  
			AddUniqueIdentifierParameter("rReferredProtocol"); 
			AddUniqueIdentifierParameter("C_OID"); 
		}
	}
}
