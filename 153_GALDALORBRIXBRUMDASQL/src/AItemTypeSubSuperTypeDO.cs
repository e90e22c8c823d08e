/*
 * Supplies the same two 16-byte unique-identifier parameters, rSuper then rSub, from both doAdd
 * and doDeleteAdd, so both DOBase hooks register an identical parameter pair in the same order.
 */
namespace GALDALOR.BRIX.BRUM.DA.SQL
{
    using System.Data;
    using System.Data.SqlClient;

    internal class AItemTypeSubSuperTypeDO : DOBase
    {
     internal override void doAdd()
     {
        this.AddParameter("rSuper", System.Data.SqlDbType.UniqueIdentifier, 16);
        this.AddParameter("rSub", System.Data.SqlDbType.UniqueIdentifier, 16);
    }
    internal override void doDeleteAdd()
    {
        this.AddParameter("rSuper", System.Data.SqlDbType.UniqueIdentifier, 16);
        this.AddParameter("rSub", System.Data.SqlDbType.UniqueIdentifier, 16);
    }
   }
}
