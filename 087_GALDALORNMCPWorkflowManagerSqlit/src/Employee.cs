using System;
using GALDALOR.NMCP.WorkflowManager.Models;
using System.Data;
using System.Data.SQLite;

namespace GALDALOR.NMCP.WorkflowManager.Sqlite
{
    /// <summary>
    /// Loads from the Employee table when constructed. If the signature is not found, the object
    /// stays unsaved, and SaveEmployee will insert it.
    /// </summary>
    public class Employee : IEmployee
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Employee"/> class.
        /// </summary>
        /// <param name="signature">The employee signature.</param>
        public Employee(string signature)
        {
            string cmdText = "SELECT * FROM Employee WHERE upper(Signature) = upper(@Signature);";
            SQLiteParameter[] parameters = { new SQLiteParameter("@Signature", signature) };
            // A case-insensitive match that finds more than one row is treated the same as no
            // match.
            using (DataTable table = SqliteDataAccess.ExecuteTable(cmdText, parameters: parameters))
            {
                if ((table != null) && (table.Rows.Count == 1))
                {
                    // A null DEPARTMENT column gives an empty string here. The Department getter
                    // only takes over when Find returns null.
                    _department = GALDALOR.NMCP.WorkflowManager.Sqlite.Department.Find(table.Rows[0]["DEPARTMENT"].ToString());
                    this.FirstName = table.Rows[0]["FirstName"].ToString();
                    this.LastName = table.Rows[0]["LastName"].ToString();
                    this.Signature = table.Rows[0]["Signature"].ToString();
                    // The flag columns must hold integers. Null or other text makes int.Parse
                    // throw, and the constructor fails.
                    this.IsHistorical = (int.Parse(table.Rows[0]["IsHistorical"].ToString()) == 1);
                    this.IsOrgAdmin = (int.Parse(table.Rows[0]["IsOrgAdmin"].ToString()) == 1);
                    this.IsToolAdmin = (int.Parse(table.Rows[0]["IsToolAdmin"].ToString()) == 1);
                    this.IsExisted = true;
                }
                else
                {
                    // In this branch Department is left null, so it is resolved lazily on first
                    // access.
                    this.Signature = signature;
                    this.IsExisted = false;
                    this.IsHistorical = false;
                    this.IsOrgAdmin = false;
                    this.IsToolAdmin = false;
                }
            }
        }
        #endregion

        #region Properties

		/// <summary>
		/// Gets the department.
		/// </summary>
		/// <value>The department.</value>
		private IDepartment _department;
		public IDepartment Department
		{
			get
			{
				// The department is resolved once and then cached. If it cannot be resolved, an
				// empty Department is used, so callers never get null.
				if (_department is null)
				{
					if (PrivanixFunctions.IsCaldeLioUser)
					{
						DNVemployee emp = PrivanixFunctions.GetEmployeeBySignature(this.Signature);
						if (emp is not null)
						{
							_department = new Department(emp.DepartmentLongName, emp.DepartmentShortName);
						}
						else
						{
							_department = new Department();
						}
					}
					else
					{
						_department = new Department();
					}
				}
				return _department;
			}
		}

		/// <summary>
		/// Gets or sets the first name.
		/// </summary>
		/// <value>The first name.</value>
		public string FirstName { get; set; }

		/// <summary>
		/// Gets or sets the last name.
		/// </summary>
		/// <value>The last name.</value>
		public string LastName { get; set; }

		/// <summary>
		/// Gets the full name.
		/// </summary>
		/// <value>The full name.</value>
		public string FullName
		{
			get
			{
				// Trim handles a missing first or last name. With both missing, the result is
				// empty and ToString falls back to Signature.
				return (this.FirstName + " " + this.LastName).Trim();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is historical.
		/// </summary>
		/// <value><see langword="true"/> if this instance is historical; otherwise, <see langword="false"/>.</value>
		public bool IsHistorical { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is org admin.
		/// </summary>
		/// <value><see langword="true"/> if this instance is org admin; otherwise, <see langword="false"/>.</value>
		public bool IsOrgAdmin { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is tool admin.
		/// </summary>
		/// <value><see langword="true"/> if this instance is tool admin; otherwise, <see langword="false"/>.</value>
		public bool IsToolAdmin { get; set; }

		/// <summary>
		/// Gets or sets the signature.
		/// </summary>
		/// <value>The signature.</value>
		public string Signature { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is existed.
		/// </summary>
		/// <value><see langword="true"/> if this instance is existed; otherwise, <see langword="false"/>.</value>
		internal bool IsExisted { get; set; }

		#endregion

		#region Public Methods

		/// <summary>
		/// Gets the total number of employees.
		/// </summary>
		/// <value>The count employees.</value>
		public static int CountEmployees()
        {
            const string CmdText = "SELECT COUNT(*) FROM Employee;";

            // ExecuteScalar is expected to return 0 for an empty table, since COUNT(*) always
            // returns one row.
            int count = SqliteDataAccess.ExecuteScalar<int>(CmdText);

            return count;
        }

		/// <summary>
		/// Returns a <see cref="string"/> that represents the current <see cref="object"/>.
		/// </summary>
		/// <returns>A <see cref="string"/> that represents the current <see cref="object"/>.</returns>
		public override string ToString()
        {
            return string.IsNullOrWhiteSpace(this.FullName) ? this.Signature : this.FullName;
        }

        /// <summary>
        /// Saves or updates the employee.
        /// </summary>
        public void SaveEmployee()
        {
            const string ADD_SQL = @"INSERT OR ROLLBACK INTO Employee (FirstName, LastName, Signature, IsHistorical, IsOrgAdmin, IsToolAdmin, DEPARTMENT)
                                                               VALUES (@FirstName, @LastName, @Signature, @IsHistorical, @IsOrgAdmin, @IsToolAdmin, @Department);";
            const string UPD_SQL = @"UPDATE OR ROLLBACK Employee SET FirstName = @FirstName,
                                                                     LastName = @LastName,
                                                                     IsHistorical = @IsHistorical,
                                                                     IsOrgAdmin = @IsOrgAdmin,
                                                                     IsToolAdmin = @IsToolAdmin,
                                                                     DEPARTMENT = @Department
                                                                     WHERE Signature = @Signature;";

            SQLiteParameter[] parameters = {
                                               new SQLiteParameter("@FirstName", this.FirstName),
                                               new SQLiteParameter("@LastName", this.LastName),
                                               new SQLiteParameter("@Signature", this.Signature),
                                               new SQLiteParameter("@IsHistorical", (this.IsHistorical ? 1 : 0)),
                                               new SQLiteParameter("@IsOrgAdmin", (this.IsOrgAdmin ? 1 : 0)),
                                               new SQLiteParameter("@IsToolAdmin", (this.IsToolAdmin ? 1 : 0)),
                                               new SQLiteParameter("@Department")
                                           };

            // Reading Department may trigger the lazy lookup. A blank short name is stored as
            // NULL, not as an empty string.
            if (string.IsNullOrWhiteSpace(this.Department.ShortName))
            {
                parameters[6].Value = DBNull.Value;
            }
            else
            {
                parameters[6].Value = this.Department.ShortName;
            }

            // IsExisted picks INSERT or UPDATE. After a successful save it is set, so the next
            // save updates instead of inserting a duplicate.
            string cmdText = this.IsExisted ? UPD_SQL : ADD_SQL;

            SqliteDataAccess.ExecuteNoQuery(cmdText, parameters: parameters);

            this.IsExisted = true;
        }
	#endregion
	}
}
