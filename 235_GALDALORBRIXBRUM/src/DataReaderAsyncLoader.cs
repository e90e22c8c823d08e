/*
 * Wraps the data-access plugin chosen by the connection string to start a stored-procedure reader
 * asynchronously and collect it later; EndLoad must receive the IAsyncResult that BeginLoad on the
 * same instance returned.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM
{
    public sealed class DataReaderAsyncLoader<T> where T : IBusinessObject
    {
        private IDataAccess dataaccess;

        public DataReaderAsyncLoader(string connectionstring)
        {
            this.dataaccess = DataAccessPlugin.Plugin(connectionstring);           
        }

        internal IAsyncResult BeginLoad(string storedprocedure, Guid oid, AsyncCallback callback)
        {
            return this.dataaccess.BeginGetReader(storedprocedure, oid, callback);                                    
        }

        internal IDataReader EndLoad(IAsyncResult iar)
        {
            return this.dataaccess.EndGetReader(iar);
        }
    }
}
