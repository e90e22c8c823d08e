/*
 * Lists the parameters for a recording protocol record. The single doAdd override passes each
 * column name, with its SQL type and size, to the base class's AddParameter. The columns cover
 * name, code, description and type code, references to protocol, concept and phenomenon type rows,
 * identity columns, expressions and rules, flags, and version bookkeeping.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.BRUM.DA.SQL
{
    internal class CRecordingProtocolDO : DOBase
    {
        /// <summary>
        /// Sizes follow the SQL types: 16 for each UniqueIdentifier, 8 for DateTime, 4 for Int, and
        /// 1 for Bit, TinyInt and Char; for VarChar the size is the length limit, such as 200 for
        /// mName.
        /// </summary>
        internal override void doAdd()
        {
            AddParameter("mName",						SqlDbType.VarChar	,200);
            AddParameter("mCode",						SqlDbType.VarChar	,8);
            AddParameter("mDescription",				SqlDbType.VarChar	,2000);
            AddParameter("mTypeCode",					SqlDbType.Char		,1);

            //Fields needed for Recordings
            AddParameter("rProtocol",					SqlDbType.UniqueIdentifier,16);
            AddParameter("rPossibleRecordingConcept",	SqlDbType.UniqueIdentifier,16);
            AddParameter("rPossiblePhenomenonType",     SqlDbType.UniqueIdentifier,16);
            

            AddParameter("C_OID",						SqlDbType.UniqueIdentifier,16);
            AddParameter("C_UID",						SqlDbType.VarChar	,100);
            AddParameter("mOccurence",					SqlDbType.VarChar	,100);
            AddParameter("mName2",						SqlDbType.VarChar	,80);
            AddParameter("mName3",						SqlDbType.VarChar	,40);
            AddParameter("mSetExpression",				SqlDbType.VarChar	,1000);
            AddParameter("mGetExpression",				SqlDbType.VarChar	,1000);
            AddParameter("mActivationRule",				SqlDbType.VarChar	,1000);
            AddParameter("mIsAttribute",				SqlDbType.Bit		,1);
            AddParameter("mIsNested",					SqlDbType.Bit		,1);
            AddParameter("mSimpleProperties",			SqlDbType.VarChar	,1000);
            AddParameter("rExtendsProtocol",			SqlDbType.UniqueIdentifier,16);
            // Version columns come as an Int number, three DateTime stamps, an editing flag, a
            // TinyInt maturity level (0 to 255) and a 20-character label.
            AddParameter("mVersionNo",					SqlDbType.Int		,4);
            AddParameter("mVersionCreated",				SqlDbType.DateTime	,8);
            AddParameter("mVersionModified",			SqlDbType.DateTime	,8);
            AddParameter("mVersionCheckedIn",			SqlDbType.DateTime	,8);
            AddParameter("mIsOpenForEditing",			SqlDbType.Bit		,1);
            AddParameter("mMaturityLevel",				SqlDbType.TinyInt	,1);
            AddParameter("mVersionLabel",				SqlDbType.VarChar	,20);
            AddParameter("mRecordingType",				SqlDbType.VarChar	,20);
        }
    }
}
