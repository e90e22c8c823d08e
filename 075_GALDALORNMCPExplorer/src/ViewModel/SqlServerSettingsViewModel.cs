using System.Data.SqlClient;
using System.Windows.Input;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.Explorer.ViewModel
{
    /// <summary>
    /// The SQL Server connection of the workflow database: server, database, user and password,
    /// read from a connection string and written to the machinery configuration by Apply. The
    /// password boxes of the view are filled and read through DatabasePassword and AdminPermission.
    /// </summary>
    public class SqlServerSettingsViewModel : SimpleNotifyPropertyChangeBase
    {
        private string _serverName;
        private string _databaseName;
        private string _userName;
        private string _databasePassword;
        private ICommand _applyCommand;

        internal event PasswordInitiatedEventHandler PasswordInitiated;

        internal event IsSetAdminCompletedEventHandler IsSetAdminCompleted;

        public string ServerName
        {
            get { return _serverName; }
            set { SetValue(ref _serverName, value); }
        }

        public string DatabaseName
        {
            get { return _databaseName; }
            set { SetValue(ref _databaseName, value); }
        }

        public string UserName
        {
            get { return _userName; }
            set { SetValue(ref _userName, value); }
        }

        public string DatabasePassword
        {
            get { return _databasePassword; }
            set { SetValue(ref _databasePassword, value); }
        }

        /// <summary>
        /// The password of the administrator account, given to set up the database.
        /// </summary>
        public string AdminPermission { get; set; }

        /// <summary>
        /// The connection string of the fields.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                var builder = new SqlConnectionStringBuilder { DataSource = ServerName ?? string.Empty, InitialCatalog = DatabaseName ?? string.Empty };
                if (string.IsNullOrEmpty(UserName))
                {
                    builder.IntegratedSecurity = true;
                }
                else
                {
                    builder.UserID = UserName;
                    builder.Password = DatabasePassword ?? string.Empty;
                }
                return builder.ConnectionString;
            }
        }

        /// <summary>
        /// Fills the fields from the connection string; the view then puts the password into its box.
        /// </summary>
        public void SetConnectionString(string connectionString)
        {
            var builder = new SqlConnectionStringBuilder();
            try
            {
                builder.ConnectionString = connectionString ?? string.Empty;
            }
            catch (System.ArgumentException)
            {
            }
            ServerName = builder.DataSource;
            DatabaseName = builder.InitialCatalog;
            UserName = builder.UserID;
            DatabasePassword = builder.Password;
            PasswordInitiated?.Invoke();
        }

        /// <summary>
        /// Writes the connection to the machinery configuration; with the administrator password
        /// given, the set-up is done and the password is forgotten.
        /// </summary>
        public ICommand ApplyCommand => _applyCommand ?? (_applyCommand = new DelegateCommand(Apply, () => !string.IsNullOrEmpty(ServerName)));

        private void Apply()
        {
            ConfigurationHelper.WriteEFConnectionString(ConnectionString);
            if (!string.IsNullOrEmpty(AdminPermission))
            {
                AdminPermission = null;
                IsSetAdminCompleted?.Invoke();
            }
        }
    }
}
