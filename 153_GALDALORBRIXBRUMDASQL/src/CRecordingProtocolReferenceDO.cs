/*
 * Declares two parameter sets for recording protocol reference records. doAdd registers the parent
 * and referred protocol keys, type code, parent version number and identity columns; doDeleteAdd
 * registers only the three UniqueIdentifier keys.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.BRUM.DA.SQL
{
	internal class CRecordingProtocolReferenceDO : DOBase
	{
	
		internal override void doAdd()
		{
			AddUniqueIdentifierParameter("rParent");
			AddUniqueIdentifierParameter("rReferredProtocol");
			AddParameter("mTypeCode",	SqlDbType.Char,1);
			AddParameter("mParentVersionNo",	SqlDbType.Int,4);

			AddUniqueIdentifierParameter("C_OID");
			AddParameter("C_UID",		SqlDbType.VarChar,100);
		}
	

		internal override void doDeleteAdd()
		{
			AddUniqueIdentifierParameter("rParent");
			AddUniqueIdentifierParameter("rReferredProtocol");
			AddUniqueIdentifierParameter("C_OID");
		}
	
	}
}
