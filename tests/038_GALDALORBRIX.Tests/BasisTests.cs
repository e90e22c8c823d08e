/*
 * Exercises the basis helpers: DataSetTransaction's named nested levels over a DataSet, CSV
 * encoding and parsing, table comparison, ErrorLogger levels, ContextProperty conversion,
 * DataObjectUtility fallbacks and ConnectionString editing. NewDataSet builds the shared fixture:
 * one table T keyed by Id, holding one accepted row (1, "a").
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Basis.Logging;
using Xunit;

namespace GALDALORBRIX.Tests
{
    public class BasisTests
    {
        private static DataSet NewDataSet()
        {
            var ds = new DataSet();
            var t = ds.Tables.Add("T");
            // The primary key lets Rows.Find look rows up by Id and gives CompareTables a key to
            // match rows on.
            t.PrimaryKey = new[] { t.Columns.Add("Id", typeof(int)) };
            t.Columns.Add("Name", typeof(string));
            t.Rows.Add(1, "a");
            // Accepting makes (1, "a") the unchanged baseline, so any later change counts as
            // pending.
            ds.AcceptChanges();
            return ds;
        }

        [Fact]
        public void RollbackRestoresTheChangesPendingAtStart()
        {
            var ds = NewDataSet();
            var table = ds.Tables["T"];
            // Row 2 is pending before any transaction starts, so rolling back must keep it.
            table.Rows.Add(2, "before");
            var tx = new DataSetTransaction(ds);
            tx.StartTransaction("outer");
            tx.StartTransaction("inner");
            Assert.Equal(new object[] { "outer", "inner" }, tx.ListTransactions());
            table.Rows.Add(3, "during");
            table.Rows.Find(1)["Name"] = "changed";

            // Rolling back outer undoes row 3 and the edit to row 1 but keeps row 2, giving 2
            // rows; the nested inner level goes with it.
            tx.RollbackTransaction("outer");

            Assert.Equal(2, table.Rows.Count);
            Assert.Equal("a", table.Rows.Find(1)["Name"]);
            Assert.NotNull(table.Rows.Find(2));
            Assert.Null(tx.GetTransaction("inner"));
        }

        [Fact]
        public void CommitKeepsChangesAndDropsNestedLevels()
        {
            var ds = NewDataSet();
            var tx = new DataSetTransaction(ds);
            tx.StartTransaction("outer");
            tx.StartTransaction("inner");
            ds.Tables["T"].Rows.Add(2, "b");
            // Committing outer keeps row 2 and removes inner, so the rollback of inner that
            // follows changes nothing; one level with an empty name is left.
            tx.CommitTransaction("outer");
            tx.RollbackTransaction("inner");
            Assert.Equal(2, ds.Tables["T"].Rows.Count);
            Assert.Equal(new object[] { "" }, tx.ListTransactions());
        }

        [Fact]
        public void CsvValuesRoundTripThroughEncodeAndParse()
        {
            // The second and third values hold the separator and quotes, so they are encoded;
            // parsing must give back all four raw values, including the trailing empty one.
            string line = string.Join(";", new[] { "plain", CSVSerializer.EncodeValue("a;b", ';'), CSVSerializer.EncodeValue("say \"hi\"", ';'), "" });
            string[] parsed = CSVSerializer.ParseLine(new StringReader(line), ';');
            Assert.Equal(new[] { "plain", "a;b", "say \"hi\"", "" }, parsed);
            Assert.True(CSVSerializer.IsEmpty(new[] { "", null }));
        }

        [Fact]
        public void TablesCompareByPrimaryKeyAndValues()
        {
            var a = NewDataSet().Tables["T"];
            var b = NewDataSet().Tables["T"];
            b.Rows.Add(2, "b");
            // Without the flag the extra row 2 makes the tables differ; with true they match until
            // row 1's Name differs, unless Name is in the ignored-column list.
            Assert.False(DataSetCompare.CompareTables(a, b, false));
            Assert.True(DataSetCompare.CompareTables(a, b, true));
            b.Rows.Find(1)["Name"] = "x";
            Assert.False(DataSetCompare.CompareTables(a, b, true));
            Assert.True(DataSetCompare.CompareTables(a, b, true, new[] { "Name" }));
        }

        [Fact]
        public void ErrorLoggerCollectsMessagesByLevel()
        {
            var log = new ErrorLogger(false);
            log.LogInfo("start");
            log.LogWarningFormat("W1", "odd value {0}", 3);
            Assert.False(log.HasErrors);
            log.LogError("broken", new InvalidOperationException("x"));
            Assert.True(log.HasErrors);
            // Warning as a level counts both the warning and the error, 2 messages; the
            // levels-only query gives just the warning.
            Assert.Equal(2, log.GetMessages(LoggingLevel.Warning).Count);
            Assert.Single(log.GetMessagesLevelOnly(LoggingLevel.Warning));
            log.Reset();
            Assert.Empty(log.GetMessages());
        }

        [Fact]
        public void FormatCallWithOneStringArgumentIsFormattedNotKeyed()
        {
            IErrorLogger log = new ErrorLogger(false);
            // Unlike "W1" at 392, a single string after the format is a format argument and not a
            // key, so the messages come out formatted and carry a null Key.
            log.LogWarningFormat("missing {0}", "pump");
            log.LogErrorFormat("broken {0}", "valve");
            Assert.Equal(new[] { "missing pump", "broken valve" }, log.GetMessages().ConvertAll(m => m.Message));
            Assert.All(log.GetMessages(), m => Assert.Null(m.Key));
        }

        [Fact]
        public void StringPropertyConvertsItsValue()
        {
            // The int 3 is stored as a String property and reads back as "3".
            var prop = new ContextProperty("Zoom", 3, PropertyType.String);
            Assert.Equal("3", prop.Value);
            Assert.False(prop.IsValueEmpty());
        }

        [Fact]
        public void DataObjectUtilityFallsBackForMissingValues()
        {
            // DateTime.MinValue goes out as DBNull; an unknown service name gives back the default
            // passed in.
            SqlParameter p = DataObjectUtility.AddParameter(new SqlCommand(), "@d", SqlDbType.DateTime, 0, DateTime.MinValue);
            Assert.Equal(DBNull.Value, p.Value);
            Assert.Equal("http://localhost/BRIXWeb", DataObjectUtility.GetServiceString("NoSuchService", "http://localhost/BRIXWeb"));
        }

        [Fact]
        public void ConnectionStringSwapsTheDatabase()
        {
            // Output keys come out in lowercase; masterDbCS swaps the database for Master, and
            // setting DataBaseName rewrites the string.
            var cs = new ConnectionString("Server=db1;uid=u;pwd=p;Database=BRUM");
            Assert.Equal("BRUM", cs.DataBaseName);
            Assert.Equal("server=db1;uid=u;pwd=p;database=Master", cs.masterDbCS());
            cs.DataBaseName = "Offline_1";
            Assert.Equal("server=db1;uid=u;pwd=p;database=Offline_1", cs.ToString());
        }
    }
}
