namespace GALDALOR.Obrezo.Hull.SpreadsheetLauncher
{
    /// <summary>
    /// The launcher's saved settings, kept in the user's hull config folder
    /// (SpreadsheetLauncher.xml) through the hull basis settings store. Values set here are written
    /// only by Save.
    /// </summary>
    public class UserSettings
    {
        private const string FileId = "SpreadsheetLauncher";

        public UserSettings()
        {
            ExcelPath = GALDALOR.Nauticus.Hull.Basis.UserSettings.GetSetting(FileId, "ExcelPath", string.Empty);
        }

        /// <summary>
        /// Full path of the spreadsheet program last started with success.
        /// </summary>
        public string ExcelPath { get; set; }

        public void Save()
        {
            GALDALOR.Nauticus.Hull.Basis.UserSettings.TrySaveSetting(FileId, "ExcelPath", ExcelPath);
        }
    }
}
