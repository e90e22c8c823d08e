/*
 * Checks that the SQL Server and SQLite settings view models split a stored connection string into
 * their fields, and that the SQL Server one builds a connection string back from them.
 */
using GALDALOR.NMCP.Explorer.ViewModel;
using Xunit;

namespace GALDALORNMCPExplorer.Tests
{
    public class DatabaseSettingsTests
    {
        [Fact]
        public void SqlServerSettings_ShowTheStoredConnectionAndBuildItAgain()
        {
            var settings = new SqlServerSettingsViewModel();
            // The connection string's keys map to fields: Data Source gives ServerName, Initial
            // Catalog gives DatabaseName, User ID gives UserName and Password gives
            // DatabasePassword.
            settings.SetConnectionString("Data Source=srv01;Initial Catalog=Machinery;User ID=nmcp;Password=secret");

            Assert.Equal("srv01", settings.ServerName);
            Assert.Equal("Machinery", settings.DatabaseName);
            Assert.Equal("nmcp", settings.UserName);
            Assert.Equal("secret", settings.DatabasePassword);

            // Without a user the connection uses Windows authentication.
            settings.UserName = "";
            Assert.Contains("Integrated Security=True", settings.ConnectionString);
            // With no user, the rebuilt string no longer carries the stored password.
            Assert.DoesNotContain("secret", settings.ConnectionString);
        }

        [Fact]
        public void SqliteSettings_ShowTheDatabaseFileOfTheStoredConnection()
        {
            // Only the Data Source value is shown; the Version, Pooling and FailIfMissing keys
            // have no field here.
            var settings = new SqliteSettingsViewModel("Data Source=/data/workflow.db;Version=3;Pooling=true;FailIfMissing=false");
            Assert.Equal("/data/workflow.db", settings.DatabaseFile);
        }
    }
}
