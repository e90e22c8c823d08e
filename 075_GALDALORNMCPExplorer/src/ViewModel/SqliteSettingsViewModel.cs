using System.Data.SQLite;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.WorkflowManager.Sqlite;
using OpenFileDialog = Microsoft.Win32.OpenFileDialog;

namespace GALDALOR.NMCP.Explorer.ViewModel
{
    /// <summary>
    /// The SQLite workflow database: its file (Apply writes it to the machinery configuration) and
    /// its optimisation (VACUUM), which the vacuum handler asks for after many writes.
    /// </summary>
    public class SqliteSettingsViewModel : SimpleNotifyPropertyChangeBase
    {
        private string _databaseFile;
        private string _optimizeMessage;
        private string _optimizeStatus;

        public SqliteSettingsViewModel(string connectionString)
        {
            try
            {
                _databaseFile = new SQLiteConnectionStringBuilder(connectionString ?? string.Empty).DataSource;
            }
            catch (System.ArgumentException)
            {
                _databaseFile = string.Empty;
            }
            InitializeVacuumHandler();
        }

        public bool IsApplyEnabled { get; set; }

        public string DatabaseFile
        {
            get { return _databaseFile; }
            set { SetValue(ref _databaseFile, value); }
        }

        public string OptimizeMessage
        {
            get { return _optimizeMessage; }
            set { SetValue(ref _optimizeMessage, value); }
        }

        public string OptimizeStatus
        {
            get { return _optimizeStatus; }
            set { SetValue(ref _optimizeStatus, value); }
        }

        /// <summary>
        /// Listens to the vacuum handler: it tells when the database should be optimised and when
        /// an optimisation has finished.
        /// </summary>
        public void InitializeVacuumHandler()
        {
            var handler = VacuumHandler.Singleton;
            handler.WarningEvent -= OnVacuumWarning;
            handler.WarningEvent += OnVacuumWarning;
            handler.ResetEvent -= OnVacuumDone;
            handler.ResetEvent += OnVacuumDone;
            // Reading the limit makes the handler report whether optimisation is due.
            _ = handler.VacuumLimit;
        }

        private void OnVacuumWarning(bool warn)
        {
            OptimizeMessage = warn ? "The database has had many changes since it was last optimized; optimize it to keep it fast." : string.Empty;
        }

        private void OnVacuumDone()
        {
            VacuumHandler.Singleton.ResetMyself();
            OptimizeStatus = "The database is optimized.";
        }

        public void BrowseDatabaseFile()
        {
            var dialog = new OpenFileDialog { Filter = "SQLite database (*.db)|*.db|All Files|*.*", CheckFileExists = false };
            if (dialog.ShowDialog() == true)
                DatabaseFile = dialog.FileName;
        }

        public void ApplyDatabaseFile()
        {
            if (IsApplyEnabled && !string.IsNullOrEmpty(DatabaseFile))
                ConfigurationHelper.WriteSqliteConnectionString(DatabaseFile);
        }

        public void OptimizeSqliteDatabase()
        {
            OptimizeStatus = "Optimizing the database...";
            VacuumHandler.Singleton.PerformVacuum();
        }
    }
}
