/*
 * Represents one row of the SQLite Department table, keyed by ShortName. The public two-argument
 * constructor looks up the short name. When exactly one row exists, it takes IsHistorical from
 * that row, and LongName as well if none was given; otherwise it inserts a new row that is not
 * historical. Find uses the private one-argument constructor, which only reads, and returns null
 * when no single row matched. GetAllDepartments reads the whole table into a dictionary keyed by
 * ShortName.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.Sqlite
{
    /// <summary>
    /// Simple POCO class for a Department.
    /// </summary>
    public class Department : IDepartment
    {
        #region Public Constructor

        public Department(string longname, string shortname)
        {
            LongName = longname;
            ShortName = shortname;
            var parameter = new SQLiteParameter("@ShortName", shortname);
            // check if department exists:
            using (var data = SqliteDataAccess.ExecuteTable("SELECT * FROM Department WHERE ShortName = @ShortName;", null, parameter))
            {
                // Exactly one row counts as found. Zero rows, or more than one, fall through to
                // the insert branch.
                if (data != null && data.Rows.Count == 1)
                {
                    // A non-null longname argument wins over the stored value; pass null to take
                    // the stored LongName.
                    LongName = longname ?? data.Rows[0]["LongName"].ToString();
                    // IsHistorical is stored as an integer and parsed from its text; only 1 means
                    // historical, and a non-numeric value makes int.Parse throw.
                    IsHistorical = int.Parse(data.Rows[0]["IsHistorical"].ToString()) == 1;
                }
                else
                {
                    // This else should ONLY happen during unittests
                    IsHistorical = false;
                    // AddDepartment writes the ShortName, LongName and IsHistorical already
                    // assigned above, so those must be set before this call.
                    AddDepartment();
                }
            }
        }

        /// <summary>
        /// Leaves both names empty and writes nothing to the database; GetAllDepartments fills the
        /// properties through an initializer.
        /// </summary>
        public Department()
        {
            ShortName = string.Empty;
            LongName = string.Empty;
        }

        private Department(string shortname)
        {
            var parameter = new SQLiteParameter("@ShortName", shortname);
            // check if department exists:
            using (var data = SqliteDataAccess.ExecuteTable("SELECT * FROM Department WHERE ShortName = @ShortName;", null, parameter))
            {
                // When no single row matches, ShortName stays null, and Find treats that as not
                // found.
                if (data != null && data.Rows.Count == 1)
                {
                    LongName = data.Rows[0]["LongName"].ToString();
                    ShortName = shortname;
                    IsHistorical = int.Parse(data.Rows[0]["IsHistorical"].ToString()) == 1;
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Adds a Department to the Department table
        /// </summary>
        private void AddDepartment()
        {
            var par_shortname = new SQLiteParameter("@ShortName", ShortName);
            var par_longname = new SQLiteParameter("@LongName", LongName);
            var par_ishistorical = new SQLiteParameter("@IsHistorical", IsHistorical ? 1 : 0);
            // Values are passed as SQLite parameters rather than placed into the SQL text.
            SqliteDataAccess.ExecuteNoQuery("INSERT OR ROLLBACK INTO Department (LongName, ShortName, IsHistorical) VALUES (@LongName, @ShortName, @IsHistorical);", null, par_shortname, par_longname, par_ishistorical);
        }

        #endregion

        #region IDepartment Interface Implementation

        public bool IsHistorical
        {
            get;
            set;
        }

        public string LongName
        {
            get;
            set;
        }

        public string ShortName
        {
            get;
            set;
        }
        #endregion

        public static IDepartment Find(string shortname)
        {
            var dept = new Department(shortname);
            // A null or whitespace ShortName means the private constructor found no unique row.
            return string.IsNullOrWhiteSpace(dept.ShortName) ? null : dept;
        }

        /// <summary>
        /// Gets a complete list of all departments in the Department table
        /// </summary>
        /// <returns>A list of Department objects</returns>
        public static Dictionary<string, IDepartment> GetAllDepartments()
        {
            var departments = new Dictionary<string, IDepartment>();

            using (var department_table = SqliteDataAccess.ExecuteTable("SELECT * FROM Department;"))
            {
                foreach (DataRow row in department_table.Rows)
                {
                    var dep = new Department { ShortName = row["ShortName"].ToString(), LongName = row["LongName"].ToString(), IsHistorical = int.Parse(row["IsHistorical"].ToString()) == 1 };
                    // Dictionary.Add throws ArgumentException if two rows share a ShortName.
                    departments.Add(dep.ShortName, dep);
                }
            }
            return departments;
        }

        /// <summary>
        /// Override for string
        /// </summary>
        public override string ToString()
        {
            return ShortName;
        }
    }
}
