/*
 * Supplies DOBase's two parameter hooks. doAdd puts eight column-mapped SqlParameters on the
 * command field, with the three fraction values as decimals. doDeleteAdd registers only rTask and
 * rAccountability through AddUniqueIdentifierParameter.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.BRUM.DA.SQL;

namespace GALDALOR.BRIX.BRUM.DA.SQL {
    internal class RTask_accountabilityDO : DOBase {

     internal override void doAdd() {

        command.Parameters.Add(new SqlParameter("@rTask", System.Data.SqlDbType.UniqueIdentifier, 0, "rTask"));
        command.Parameters.Add(new SqlParameter("@rAccountability", System.Data.SqlDbType.UniqueIdentifier, 0, "rAccountability"));
        // The 18 fills the size argument. Precision and Scale keep their defaults on these three
        // decimal parameters because this constructor does not set them.
        command.Parameters.Add(new SqlParameter("@mPlannedFraction", System.Data.SqlDbType.Decimal, 18, "mPlannedFraction"));
        command.Parameters.Add(new SqlParameter("@mImplementedFraction", System.Data.SqlDbType.Decimal, 18, "mImplementedFraction"));
        command.Parameters.Add(new SqlParameter("@mEstimatedRemainingFraction", System.Data.SqlDbType.Decimal, 18, "mEstimatedRemainingFraction"));
        command.Parameters.Add(new SqlParameter("@C_OID", System.Data.SqlDbType.UniqueIdentifier, 16, "C_OID"));
        command.Parameters.Add(new SqlParameter("@C_UID", System.Data.SqlDbType.VarChar, 100, "C_UID"));
        command.Parameters.Add(new SqlParameter("@mStatus", System.Data.SqlDbType.VarChar, 80, "mStatus"));
    }

     internal override void doDeleteAdd() 
     {
        this.AddUniqueIdentifierParameter("rTask");
        this.AddUniqueIdentifierParameter("rAccountability");
    }
   }
}
