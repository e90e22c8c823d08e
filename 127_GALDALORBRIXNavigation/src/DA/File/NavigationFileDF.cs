/*
 * Stores navigation menu groups as XML files, one file per group named after its alias, in a
 * folder that the constructor creates if it is missing. Writes go through WriteDataSet, which
 * stamps the current user on changed rows, requires exactly one menu group row and hands that row
 * to MenuGroup to write. Reads go through ReadDataSet, which rebuilds a DSNavigation from the
 * file, or returns an empty one when the file does not exist. Lookups are by alias only, so object
 * identifiers are rejected.
 */
using System;
using System.IO;
using System.Data;
using GALDALOR.BRIX.Navigation;
using GALDALOR.BRIX.Navigation.DS;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Navigation.DA.File
{
    internal class NavigationFileDF : GALDALOR.BRIX.Basis.DataFacadeBase, INavigationDF
    {
		#region Private Attributes
		private String _folder;
        private System.Diagnostics.TraceSwitch traceSwitch = new System.Diagnostics.TraceSwitch("GALDALOR.BRIX.Navigation", "GALDALOR.BRIX.Navigation assembly");
		#endregion

		#region Public Constructors, Destructors And Overridden Methods
		// Constructor
		public NavigationFileDF(String folder) :
			base(String.Empty)
		{
			// The folder is kept as given, and a missing directory is created here so that later
			// reads, writes and deletes can assume it exists.
			_folder = folder;
			if (!Directory.Exists(folder))
				Directory.CreateDirectory(folder);
		}
		#endregion

		#region Public Properties
		public String Folder
		{
			get
			{
				return _folder;
			}
		}
		#endregion

		#region Public Methods
		public override System.Data.IDbConnection CreateConnection()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void CommitChanges(DSNavigation ds)
		{
			WriteDataSet(ds);
		}

		public void CommitImport(DSNavigation ds)
		{
			WriteDataSet(ds);
		}

		public DSNavigation GetMenuGroups(String menuGroupAlias)
		{
			// Return a list of menu groups matching wildcard given
			DSNavigation result = new DSNavigation();
			// The alias acts as a prefix: "Main" matches Main.xml and also MainAdmin.xml, and an
			// empty alias matches every XML file in the folder.
			String[] files = Directory.GetFiles(_folder, menuGroupAlias + "*.xml");
			foreach (String file in files)
			{
				// The file name without its extension is the alias, so ReadDataSet maps it back to
				// the same file.
				DSNavigation temp = ReadDataSet(Path.GetFileNameWithoutExtension(file));
				// Only the first menu group row of each file is copied, and LoadDataRow with
				// acceptChanges true leaves it Unchanged in the result; the file's other tables
				// are not carried over.
				result.CMenuGroupTable.LoadDataRow(temp.CMenuGroupTable[0].ItemArray, true);
			}
			return result;
		}

		public DSNavigation GetMenuGroup(System.Guid menuGroupOID, String menuGroupAlias)
		{
			// Any non-empty identifier throws, since files are found by alias alone.
			if (menuGroupOID != System.Guid.Empty)
				throw new ApplicationException("Cannot specify a menuGroupOID when using the file data facade.");

			// Returns an empty data set when no file exists for the alias.
			return ReadDataSet(menuGroupAlias);
		}

		public void DeleteMenuGroup(String menuGroupAlias)
		{
			String fileName = GetFileName(menuGroupAlias);
			// Deleting an alias that has no file does nothing.
			if (System.IO.File.Exists(fileName))
				System.IO.File.Delete(fileName);
		}
		#endregion

		#region Private Methods
		// Get filename from menu group alias
        private String GetFileName(string menuGroupAlias)
        {
            return Path.Combine(_folder, menuGroupAlias + ".xml");
        }

        // Save data set to file
        private void WriteDataSet(DSNavigation ds)
        {
            // There is nothing to do for an empty data set
            if (ds == null)
                return;

            // Set C_UID on all changed rows
            String C_UID = UserInfo.UserName;
            // The user is stamped before the count check, so a data set that then fails validation
            // has already had its C_UID values changed.
            DataObjectUtility.SetC_UIDOnChangedRows(ds, C_UID);

            // Validate the data set
            if (ds.CMenuGroupTable.Count != 1)
                throw new ApplicationException(String.Format("The data set must contain exactly one menu group, it contains {0}.", ds.CMenuGroupTable.Count));

            // Write the file
            String fileName = GetFileName(ds.CMenuGroupTable[0].mAlias);
            // The file name comes from the single group row's current alias, so after an alias
            // change this writes the file for the new alias, and this method leaves the old
            // alias's file as it is.
            MenuGroup menuGroup = MenuGroup.CreateClass(ds.CMenuGroupTable[0]);
            menuGroup.WriteToFile(fileName);
        }

        // Read data set from file
        private DSNavigation ReadDataSet(String menuGroupAlias)
        {
            String fileName = GetFileName(menuGroupAlias);
            MenuGroup menuGroup = null;
            if (System.IO.File.Exists(fileName))
                menuGroup = MenuGroup.ReadFromFile(fileName);

            // Return the loaded data set
            DSNavigation result = new DSNavigation();
            // menuGroup stays null when the file is missing, so the caller gets a data set with no
            // rows.
            if (menuGroup != null)
                menuGroup.UpdateMenuGroupRow(result, true);
            return result;
        }
		#endregion
    }
}
