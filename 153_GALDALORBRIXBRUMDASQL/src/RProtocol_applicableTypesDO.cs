/*
 * Supplies DOBase's two parameter hooks. doAdd adds rProtocol and rApplicableTypes through
 * AddUniqueIdentifierParameter, plus a one-character mTypeCode. doDeleteAdd adds only the two
 * identifiers, as 16-byte unique-identifier parameters.
 */
namespace GALDALOR.BRIX.BRUM.DA.SQL
{
    using System;
    using System.Data;
    using System.Data.SqlClient;

    public class RProtocol_applicableTypesDO : DOBase
    {
     internal override void doAdd()
     {
        this.AddUniqueIdentifierParameter("rProtocol");
        this.AddUniqueIdentifierParameter("rApplicableTypes");
        this.AddParameter("mTypeCode", System.Data.SqlDbType.Char, 1);
    }
    internal override void doDeleteAdd()
    {
        this.AddParameter("rProtocol", System.Data.SqlDbType.UniqueIdentifier, 16);
        this.AddParameter("rApplicableTypes", System.Data.SqlDbType.UniqueIdentifier, 16);
    }
   }
}
