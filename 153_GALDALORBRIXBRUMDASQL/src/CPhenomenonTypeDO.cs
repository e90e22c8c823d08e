/*
 * Supplies, by overriding doAdd, the five parameters for the stored procedures: three VarChar
 * columns capped at 80, 100 and 20 characters and two unique identifiers.
 */
using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.BRUM;
using GALDALOR.BRIX.BRUM.DA.SQL;

namespace GALDALOR.BRIX.BRUM.DA.SQL
{
    internal class CPhenomenonTypeDO : DOBase
    {
        #region Support methods

        ///<summary>
        /// Sets the parameters required by the stored procs
        ///</summary>
        internal override void doAdd()
        {
            AddParameter("mName", SqlDbType.VarChar, 80);
            AddUniqueIdentifierParameter("rUnit");
            AddUniqueIdentifierParameter("C_OID");
            AddParameter("C_UID", SqlDbType.VarChar, 100);
            AddParameter("mCode", SqlDbType.VarChar, 20);
		}

        #endregion
    }
}
