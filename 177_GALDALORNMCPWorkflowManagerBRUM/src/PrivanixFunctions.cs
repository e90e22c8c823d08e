/*
 * Looks up departments and employees in the personnel database through ADO.NET and returns them as
 * out strings, a dictionary or DNVemployee objects. Each query method opens its own connection
 * from the application-settings connection string and runs one SELECT over OrganisationUnit, Job
 * and AllEmployee. The methods share no state beyond that connection string and the logging
 * constants. Exceptions raised while querying are caught, logged through BxLog, and whatever had
 * been built so far is returned, so callers see a failure only as an empty, null or false result.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;

using GALDALOR.BRIX.Basis;

namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    /// <summary>
    /// Declared abstract and has only static members, so it is used through the type name and never
    /// instantiated.
    /// </summary>
    public abstract class PrivanixFunctions
    {
        /// <summary>
        /// Trace switch.
        /// </summary>
        protected static readonly TraceSwitch _traceSwitch = new TraceSwitch("GALDALOR.NMCP.WorkflowManager.BL", "PrivanixFunctions");
        // The personnel database connection string, with its account, comes from the application settings.
        private static string _source => BxContext.GetStringValueFromAppSettings("PrivanixConnectionString", "");
        /// <summary>
        /// Category passed to BxLog with every exception logged in this class.
        /// </summary>
        private const string _tracePrefix = "GALDALOR.NMCP.WorkflowManager.BL.PrivanixFunctions";

        /// <summary>
        /// Finds the department of the employee whose name_Sign equals sign and returns its short
        /// and long names through the out parameters. Both start empty, so they are defined even
        /// when the query fails or finds nothing. If the employee has several Job rows, each row
        /// overwrites the previous one and the last row read wins. The result is true only when a
        /// non-empty short name was read. A NULL name_Short_Org becomes an empty string through
        /// Convert.ToString, so it also gives false.
        /// </summary>
        public static bool GetDepartmentBySignature(string sign, out string shortName, out string longName)
        {
            shortName = string.Empty;
            longName = string.Empty;
            try
            {
                using (SqlConnection sqlConnection = new SqlConnection(_source))
                {
                    sqlConnection.Open();

                    SqlCommand myCommand = new SqlCommand("SELECT O.name_Org, O.name_Short_Org, E.name_Sign FROM OrganisationUnit O INNER JOIN Job J ON J.id_Org_Unit = O.id_Org_Unit LEFT OUTER JOIN dbo.AllEmployee E ON E.id_Pers = J.id_Pers where E.name_Sign=@sign", sqlConnection);
                    // A null sign is sent as an empty string instead of a NULL parameter.
                    myCommand.Parameters.AddWithValue("@sign", sign ?? string.Empty);

                    SqlDataReader myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        shortName = System.Convert.ToString(myReader["name_Short_Org"]);
                        longName = System.Convert.ToString(myReader["name_Org"]);
                    }
                }
            }
            catch (System.Exception e)
            {
                BxLog.LogException(_tracePrefix, "Error in method", e, System.Environment.UserName, _traceSwitch);
            }

            return (shortName != string.Empty);
        }

        /// <summary>
        /// Looks up the organisation unit whose name_Short_Org equals shortName and returns its
        /// name_Org. shortNameReal receives name_Short_Org as it is stored in the matched row. Both
        /// stay empty when no row matches or the query fails. A column is copied only when it holds
        /// a string, so a database NULL (DBNull) leaves the previous value in place. With several
        /// matches, the last row read wins.
        /// </summary>
        public static string GetDepartmentLongName(string shortName, out string shortNameReal)
        {
            string longName = "";
            shortNameReal = "";

            try
            {

                using (SqlConnection sqlConnection = new SqlConnection(_source))
                {
                    sqlConnection.Open();
                    SqlCommand myCommand = new SqlCommand("select name_Org, name_Short_Org from OrganisationUnit where name_Short_Org = @shortName", sqlConnection);
                    myCommand.Parameters.AddWithValue("@shortName", shortName ?? string.Empty);
                    SqlDataReader myReader = myCommand.ExecuteReader();

                    if (myReader != null)
                    {
                        while (myReader.Read())
                        {
                            var Long = myReader["name_Org"];
                            var Short = myReader["name_Short_Org"];

                            if (Long is string)
                            {
                                longName = (string)Long;
                            }
                            if (Short is string)
                            {
                                shortNameReal = (string)Short;
                            }
                        }
                    }
                    sqlConnection.Close();
                }
            }
            catch (System.Exception e)
            {
                BxLog.LogException(_tracePrefix, "Error in method", e, System.Environment.UserName, _traceSwitch);
            }

            return longName;
        }

        /// <summary>
        /// Maps employee signatures to their departments for the whole list in one query. The
        /// signatures are written into an IN list instead of being sent as parameters. Each is
        /// wrapped in single quotes with embedded quotes doubled, so AB'C becomes 'AB''C', and a
        /// null entry becomes ''. A null list throws before the try block. An empty list yields "in
        /// ()", which SQL Server rejects; that error is logged and an empty dictionary is returned.
        /// </summary>
        public static Dictionary<string, DepartmentInfo> GetDepartmentInfo(List<string> employeeSigns)
        {
            Dictionary<string, DepartmentInfo> result = new Dictionary<string, DepartmentInfo>();
            string employeeSignsString = string.Join(",", employeeSigns.Select(i => "'" + (i ?? string.Empty).Replace("'", "''") + "'").ToArray());
            try
            {
                using (SqlConnection sqlConnection = new SqlConnection(_source))
                {
                    sqlConnection.Open();

                    SqlCommand myCommand = new SqlCommand("SELECT O.name_Org, O.name_Short_Org, E.name_Sign FROM OrganisationUnit O INNER JOIN Job J ON J.id_Org_Unit = O.id_Org_Unit LEFT OUTER JOIN dbo.AllEmployee E ON E.id_Pers = J.id_Pers where E.name_Sign in (" + employeeSignsString + ")", sqlConnection);

                    SqlDataReader myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        // Keys come from the name_Sign column, not from the input list, so their
                        // spelling follows the database. Signatures with no match are absent from
                        // the result.
                        string sign = myReader["name_Sign"].ToString();

                        string longName = myReader["name_Org"].ToString();
                        string shortName = myReader["name_Short_Org"].ToString();
                        // An employee with several Job rows is read several times; only the first
                        // row is kept.
                        if (!result.ContainsKey(sign))
                        {
                            result.Add(sign, new DepartmentInfo(shortName, longName));
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                BxLog.LogException(_tracePrefix, "Error in method", e, System.Environment.UserName, _traceSwitch);
            }

            return result;
        }

        /// <summary>
        /// Returns one DNVemployee per Job row of the organisation unit with the given short name,
        /// ordered by last name. The filter is on the organisation unit and employees are
        /// left-joined, so a job with no matching employee still produces an entry. That entry has
        /// empty name, signature and e-mail, because ToString on DBNull gives an empty string. Each
        /// entry stores the argument as its department short name, not the column value.
        /// </summary>
        public static List<DNVemployee> GetEmployeesInDepartment(string departmentShortName)
        {
            List<DNVemployee> returnList = new List<DNVemployee>();
            try
            {
                using (SqlConnection sqlConnection = new SqlConnection(_source))
                {
                    sqlConnection.Open();
                    SqlCommand myCommand = new SqlCommand("SELECT O.name_Org, O.name_Short_Org,E.name_Sign, E.name, E.name_Last,E.name_First, E.el_Email FROM OrganisationUnit O INNER JOIN Job J ON J.id_Org_Unit = O.id_Org_Unit LEFT OUTER JOIN dbo.AllEmployee E ON E.id_Pers = J.id_Pers WHERE O.name_Short_Org = @departmentShortName Order By E.name_Last", sqlConnection);
                    myCommand.Parameters.AddWithValue("@departmentShortName", departmentShortName ?? string.Empty);
                    SqlDataReader myReader = myCommand.ExecuteReader();

                    if (myReader != null)
                    {
                        while (myReader.Read())
                        {
                            string first = myReader["name_First"].ToString();
                            string last = myReader["name_Last"].ToString();
                            string sign = myReader["name_Sign"].ToString();
                            string email = myReader["el_Email"].ToString();
                            string longName = myReader["name_Org"].ToString();
                            DNVemployee tmp = new DNVemployee(first, last, sign, email, departmentShortName, longName);
                            returnList.Add(tmp);
                        }
                    }
                    sqlConnection.Close();
                }
            }
            catch (System.Exception e)
            {
                BxLog.LogException(_tracePrefix, "Error in method", e, System.Environment.UserName, _traceSwitch);
            }
            return returnList;
        }

        /// <summary>
        /// Returns the employee whose name_Sign equals signature, with department names from the
        /// joined organisation unit, or null when there is no match or the query fails. The WHERE
        /// filter on an employee column drops rows without an employee, so the outer join acts like
        /// an inner join here. If the employee holds several jobs, each row replaces the result and
        /// the last row read wins. The stored signature is the argument, not the column value.
        /// </summary>
        public static DNVemployee GetEmployeeBySignature(string signature)
        {
            DNVemployee returnVal = null;
            try
            {
                using (SqlConnection sqlConnection = new SqlConnection(_source))
                {
                    sqlConnection.Open();
                    SqlCommand myCommand = new SqlCommand("SELECT O.name_Org, O.name_Short_Org,E.name_Sign, E.name, E.name_Last,E.name_First, E.el_Email FROM OrganisationUnit O INNER JOIN Job J ON J.id_Org_Unit = O.id_Org_Unit LEFT OUTER JOIN dbo.AllEmployee E ON E.id_Pers = J.id_Pers WHERE E.name_Sign = @signature", sqlConnection);
                    myCommand.Parameters.AddWithValue("@signature", signature ?? string.Empty);
                    SqlDataReader myReader = myCommand.ExecuteReader();

                    if (myReader != null)
                    {
                        while (myReader.Read())
                        {
                            string first = myReader["name_First"].ToString();
                            string last = myReader["name_Last"].ToString();
                            string email = myReader["el_Email"].ToString();
                            string shortName = myReader["name_Short_Org"].ToString();
                            string longName = myReader["name_Org"].ToString();
                            returnVal = new DNVemployee(first, last, signature, email, shortName, longName);
                        }
                    }
                    sqlConnection.Close();
                }
            }
            catch (System.Exception e)
            {
                BxLog.LogException(_tracePrefix, "Error in method", e, System.Environment.UserName, _traceSwitch);
            }
            return returnVal;
        }

        public static List<DNVemployee> GetEmployeesByLastName(string lastName)
        {
            List<DNVemployee> returnList = new List<DNVemployee>();
            try
            {
                using (SqlConnection sqlConnection = new SqlConnection(_source))
                {
                    sqlConnection.Open();
                    SqlCommand myCommand = new SqlCommand("SELECT O.name_Org, O.name_Short_Org,E.name_Sign, E.name, E.name_Last,E.name_First, E.el_Email FROM OrganisationUnit O INNER JOIN Job J ON J.id_Org_Unit = O.id_Org_Unit LEFT OUTER JOIN dbo.AllEmployee E ON E.id_Pers = J.id_Pers WHERE E.name_Last LIKE @lastName", sqlConnection);
                    // The pattern is the argument followed by %, so Ha matches every last name
                    // starting with Ha. A null lastName gives just %, which matches every non-null
                    // last name. Any % or _ inside the argument also acts as a LIKE wildcard.
                    myCommand.Parameters.AddWithValue("@lastName", lastName + "%");
                    SqlDataReader myReader = myCommand.ExecuteReader();

                    if (myReader != null)
                    {
                        while (myReader.Read())
                        {
                            string first = myReader["name_First"].ToString();
                            string last = myReader["name_Last"].ToString();
                            string sign = myReader["name_Sign"].ToString();
                            string email = myReader["el_Email"].ToString();
                            string shortName = myReader["name_Short_Org"].ToString();
                            string longName = myReader["name_Org"].ToString();
                            // Returns one entry per Job row of each matching employee, so an
                            // employee with two jobs appears twice with different departments.
                            DNVemployee tmp = new DNVemployee(first, last, sign, email, shortName, longName);
                            returnList.Add(tmp);
                        }
                    }
                    sqlConnection.Close();
                }
            }
            catch (System.Exception e)
            {
                BxLog.LogException(_tracePrefix, "Error in method", e, System.Environment.UserName, _traceSwitch);
            }
            return returnList;
        }
    }

    /// <summary>
    /// Mutable holder for one employee row: first and last name, signature, e-mail, and the
    /// department's short and long names. The constructor body runs after the empty-string field
    /// initializers, so a null argument leaves that property null rather than empty.
    /// </summary>
    public class DNVemployee
    {
        public DNVemployee(string firstName, string lastName, string signature, string email, string departmentShortName, string departmentLongName)
        {
            _firstName = firstName;
            _lastName = lastName;
            _signature = signature;
            _email = email;
            _departmentShortName = departmentShortName;
            _departmentLongName = departmentLongName;
        }

        private string _firstName = "";
        public string FirstName
        {
            get { return _firstName; }
            set { _firstName = value; }
        }

        private string _lastName = "";
        public string LastName
        {
            get { return _lastName; }
            set { _lastName = value; }
        }

        private string _signature = "";
        public string Signature
        {
            get { return _signature; }
            set { _signature = value; }
        }

        private string _email = "";
        public string Email
        {
            get { return _email; }
            set { _email = value; }
        }

        private string _departmentShortName = "";
        public string DepartmentShortName
        {
            get { return _departmentShortName; }
            set { _departmentShortName = value; }
        }

        private string _departmentLongName = "";
        public string DepartmentLongName
        {
            get { return _departmentLongName; }
            set { _departmentLongName = value; }
        }
    }
}
