/*
 * Adds two UniqueIdentifier parameters straight to the command, each mapped by source column name
 * to the data row column of the same name.
 */
using System.Data;
using System.Data.SqlClient;


namespace GALDALOR.BRIX.BRUM.DA.SQL
{
	internal class RRecording_accountabilityDO : DOBase
	{
		internal override void doAdd()
		{
			command.Parameters.Add(new SqlParameter("@rRecording", SqlDbType.UniqueIdentifier, 16,"rRecording"));
			command.Parameters.Add(new SqlParameter("@rAccountability", SqlDbType.UniqueIdentifier, 16,"rAccountability"));
		}
	}
}
