using System;
using System.Data;
using System.IO;

using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Preferences {
	/// <summary>
	/// FilePreferences is a dataset-backed implementation of the IPreferences interface
	/// for accessing persistence to a file using the Preference*DSF data access classes.
	/// </summary>
	public class FilePreferences : PreferencesBase {
		private string _fileName;

		public FilePreferences(
			string preferenceSetName,
			string userName,
			string fileName)
			: base(preferenceSetName, userName) {
			_fileName = fileName;
			// The file is loaded during construction, so DataSet and User are set before any
			// preference call.
			LoadFromFile();
		}

		public string FileName {
			get { return _fileName; }
			set { _fileName = value; }
		}

		/// <summary>
		/// Loads preferences from a file.  Loads and makes sure there is a proper user
		/// object.  If there isn't makes one.
		/// </summary>
		public void
		LoadFromFile() {
			PreferencesDataSet ds = new PreferencesDataSet();

			if (File.Exists(FileName)) {
				try {
					// A file that cannot be read is logged and skipped, leaving an empty dataset,
					// so a corrupt file acts like a missing one.
					ds.ReadXml(FileName);
				}
				catch (Exception ex) {
					BxLog.LogException(
						"FilePreferences.LoadFromFile",
						"Cannot load user preferences",
						ex,
						UserName,
						null,
						false);
				}
			}

			DataSet = ds;
			// The file must hold at most one user. None means a new user is made; one is renamed
			// to the current UserName if it differs.
			if (ds.CUserTable.Count == 0)
				User = UserDSF.CreateUser(ds, UserName, UserName);
			else if (ds.CUserTable.Count == 1) {
				User = (PreferencesDataSet.CUser)ds.CUserTable.Rows[0];
				if (User.mUserId != UserName)
					User.mUserId = UserName;
			}
			else
				throw new ApplicationException(
					"Preference set file contains multiple users, cannot load file.");
		}

		/// <summary>
		/// Saves preferences to a file.
		/// </summary>
		public void
		SaveToFile() {
			if (DataSet == null)
				return;

			string path = Path.GetDirectoryName(FileName);
			// A bare file name has no directory part, so the current directory is used and
			// CreateDirectory gets a valid path.
			if (path.Length == 0)
				path = ".";
			path = Path.GetFullPath(path);
			Directory.CreateDirectory(path);

			try {
				// Write failures are logged, not thrown, so a caller cannot tell a failed save
				// from a successful one.
				DataSet.WriteXml(FileName);
			}
			catch (Exception ex) {
				BxLog.LogException(
					"FilePreferences.SaveToFile",
					"Cannot save user preferences",
					ex,
					UserName,
					null,
					false);
			}
		}
	}
}
