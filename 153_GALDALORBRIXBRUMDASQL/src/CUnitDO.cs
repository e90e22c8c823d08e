/*
 * Declares the parameters for unit records in one doAdd override: a UniqueIdentifier C_OID, text
 * name, code and description, an 8-byte Float mMultiple, a one-character type code and C_UID.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.BRUM.DA.SQL
{
	internal class CUnitDO : DOBase
	{
		internal override void doAdd()
		{
			AddUniqueIdentifierParameter("C_OID");

			AddParameter("mName",				SqlDbType.VarChar, 80);
			AddParameter("mCode",				SqlDbType.VarChar, 20);
			AddParameter("mDescription", 		SqlDbType.VarChar, 1000);
			AddParameter("mMultiple",			SqlDbType.Float,   8);
			AddParameter("mTypeCode", 			SqlDbType.Char,	   1);

			AddParameter("C_UID",				SqlDbType.VarChar, 100);
		}
	}
}
