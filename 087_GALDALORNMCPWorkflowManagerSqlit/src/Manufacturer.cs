using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.Sqlite
{
    public class Manufacturer : IManufacturer
    {
        #region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="Manufacturer"/> class with the specified manufacturer ID.
		/// </summary>
		/// <param name="manufacturer">The manufacturer ID.</param>
		public Manufacturer(Guid manufacturer)
        {
            this.OID = manufacturer;
            this.Name = Manufacturer.GetManufacturerName(manufacturer);
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="Manufacturer"/> class with the specified manufacturer name.
		/// </summary>
		/// <param name="name">The manufacturer name.</param>
		public Manufacturer(string name)
        {
            this.Name = name;
            this.OID = Manufacturer.GetManufacturerId(name);
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="Manufacturer"/> class with the specified OID and manufacturer name.
		/// </summary>
		/// <param name="oid">The OID.</param>
		/// <param name="name">The manufacturer name.</param>
		private Manufacturer(Guid oid, string name)
        {
            this.OID = oid;
            this.Name = name;
        }

		#endregion
		#region Properties

		/// <summary>
		/// Gets or sets the OID.
		/// </summary>
		/// <value>The OID.</value>
		public Guid OID { get; set; }

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name { get; set; }

		#endregion
		#region Public Methods

		/// <summary>
		/// Gets all manufacturers.
		/// </summary>
		/// <returns>An IDictionary of all manufacturer OIDs and names.</returns>
		public static IDictionary<Guid, string> GetAllManufacturers()
        {
            Dictionary<Guid, string> manufacturers = new();

            string cmdText = "SELECT OID, Name FROM Manufacturer;";
            using (DataTable table = SqliteDataAccess.ExecuteTable(cmdText))
            {
                // A duplicate OID makes Add throw, and an OID that is not a valid GUID makes Parse
                // throw. Neither is caught here.
                foreach (DataRow row in table.Rows)
                {
                    Guid key = Guid.Parse(row["OID"].ToString());
                    string value = row["Name"].ToString();
                    manufacturers.Add(key, value);
                }
            }
            return manufacturers;
        }

		/// <summary>
		/// Gets the manufacture by name.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns>The manufacturer.</returns>
		public static Manufacturer GetManufactureByName(string name)
        {
            // Because GetManufacturerId inserts missing names, this returns null only when the
            // name is ambiguous. Otherwise the lookup can create a row.
            Guid guid = Manufacturer.GetManufacturerId(name);
            return guid != Guid.Empty ? new Manufacturer(guid, name) : null;
        }

		/// <summary>
		/// Gets the name of the manufacturer.
		/// </summary>
		/// <param name="guid">The GUID.</param>
		/// <returns>The manufacturer name.</returns>
		public static string GetManufacturerName(Guid guid)
        {
            const string CmdText = "SELECT OID, Name FROM Manufacturer WHERE OID = @OID;";

            SQLiteParameter[] parameters = { new SQLiteParameter("@OID", guid.ToString()) };
            string manufacturerName;
            using (DataTable table = SqliteDataAccess.ExecuteTable(CmdText, parameters: parameters))
            {
                // Zero matches, or more than one, give an empty string.
                manufacturerName = table.Rows.Count == 1 ? table.Rows[0]["Name"].ToString() : string.Empty;
            }
            return manufacturerName;
        }

		#endregion
		#region Private Methods
		#region SQLLite Aquery Methods

		/// <summary>
		/// Gets the manufacturer ID.
		/// </summary>
		/// <param name="name">The manufacturer name.</param>
		/// <returns>The manufacturer ID.</returns>
		private static Guid GetManufacturerId(string name)
        {
            const string CmdText = "SELECT OID, Name FROM Manufacturer WHERE upper(Name) = upper(@Name);";

            SQLiteParameter[] parameters = { new SQLiteParameter("@Name", name) };

            Guid guid;
            using (DataTable table = SqliteDataAccess.ExecuteTable(CmdText, parameters: parameters))
            {
                // The name match is case-insensitive. 0 rows means create, 1 means reuse, and more
                // than one is treated as ambiguous and gives Guid.Empty.
                switch (table.Rows.Count)
                {
                    case 0:
                        guid = Manufacturer.AddManufacturer(name);
                        break;
                    case 1:
                        guid = Guid.Parse(table.Rows[0]["OID"].ToString());
                        break;
                    default:
                        guid = Guid.Empty;
                        break;
                }
            }
            return guid;
        }

        /// <summary>
        /// Adds the manufacturer.
        /// </summary>
        /// <param name="name">The manufacturer name.</param>
        /// <returns>The manufacturer ID.</returns>
        private static Guid AddManufacturer(string name)
        {
            Guid guid = Guid.NewGuid();

            // The insert runs without an explicit transaction. Two callers adding the same new
            // name at the same time can both insert it, and later lookups then return Guid.Empty.
            const string CmdText = "INSERT OR ROLLBACK INTO Manufacturer (OID, Name) VALUES (@OID, @Name);";

            SQLiteParameter[] parameters = { new SQLiteParameter("@OID", guid.ToString()),
                                             new SQLiteParameter("@Name", name) };

            SqliteDataAccess.ExecuteNoQuery(CmdText, parameters: parameters);

            return guid;
        }
        #endregion
		#endregion
	}
}
