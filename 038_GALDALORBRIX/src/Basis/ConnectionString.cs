/*
 * Parses a database connection string into its server, database, credential, integrated security
 * and provider parts, and writes a normalised string back from them. ParseConnectionString fills
 * the fields and sets initDone, and MakeString builds output only after that. So a
 * default-constructed instance returns empty strings from ToString and masterDbCS until a string
 * has been parsed. ToString uses the held database name, which DataBaseName can replace, while
 * masterDbCS keeps the server and credentials but names the Master database.
 */
using System;

namespace GALDALOR.BRIX.Basis
{
	/// <summary>This class handles how db connection strings are parsed and formatted.
	/// </summary>
	/// <remarks>For security reasons, <b>do not</b> debug this code and print out the values of the variables.
	/// </remarks>
	public class ConnectionString
	{
		string dBName = string.Empty;
		string pwd = string.Empty;
		string server = string.Empty;
		string uid = string.Empty;
		string integratedSecurity = string.Empty;
		string provider = string.Empty;

		/// <summary>
		/// Set only at the end of ParseConnectionString; while it is false, MakeString returns an
		/// empty string.
		/// </summary>
		bool initDone = false;

		public ConnectionString ()
		{
		}

		public string DataBaseName
		{
			get
			{
				return (dBName);
			}
			set
			{
				dBName = value;
			}
		}

		public string Server
		{
			get
			{
				return (server);
			}
		}

		public ConnectionString (string connectionString)
		{
			this.ParseConnectionString (connectionString);
		}

		public void ParseConnectionString (string connectionString)
		{
			char [] sep1 = new char [1];
			sep1 [0] = ';';
			// The string splits into at most 20 segments, and anything past the nineteenth
			// separator stays in the last one. A trailing ';' yields an empty segment, which
			// matches no key and is skipped.
			string [] str = connectionString.Split (sep1, 20);
			char [] sep2 = new char [1];
			sep2 [0] = '=';
			for (int i = 0; i < str.Length; i++)
			{
				string [] names = str [i].Split (sep2, 2);
				// Keys compare case-insensitively but are not trimmed, so " database" with a
				// leading space matches nothing and is ignored.
				if (string.Compare (names [0], "database", true) == 0)
				{
					dBName = names [1];
				}
				else
				{
					if (string.Compare (names [0], "server", true) == 0 || string.Compare (names [0], "data source", true) == 0)
					{
						server = names [1].ToLower ();
						// A local alias becomes the machine name and keeps any instance suffix:
						// "(local)\sqlexpress" becomes the machine name followed by "\sqlexpress",
						// and ".\sqlexpress" becomes the same.
						if (string.Compare (server, "(local)", true) == 0 || string.Compare (server, ".", true) == 0)
						{			
							server = System.Environment.MachineName;
						}
						else
						{
							if (server.ToLower ().StartsWith ("(local)"))
								server = System.Environment.MachineName + server.Substring (7);
							else
								if (server.ToLower ().StartsWith ("."))
									server = System.Environment.MachineName + server.Substring (1);
						}
					}
					else
					{
						if (string.Compare (names [0], "uid", true) == 0)
						{
							uid = names [1];
						}
						else
						{
							if (string.Compare (names [0], "pwd", true) == 0)
							{
								pwd = names [1];
							}
							else
							{
								if (string.Compare (names [0], "integrated security", true) == 0)
								{
									integratedSecurity = names [1];
								}
								else
								{
									if (string.Compare (names [0], "provider", true) == 0)
									{
										provider = names [1];
									}
								}
							}
						}
					}
				}
			}
			initDone = true;
		}

		private string MakeString (string databaseName)
		{
			string result = string.Empty;
			if (initDone)
			{
				// When integrated security is given, it is written instead of uid and pwd.
				if (integratedSecurity.Length > 0)
				{
					result  = "server=" + server + ";Integrated Security="
							 + integratedSecurity + ";database=" + databaseName;
				}
				else
				{
					result = "server=" + server + ";uid=" + uid + ";pwd=" + pwd
								 + ";database=" + databaseName;
				}
			}

			return result;
		}
			
		public string masterDbCS ()
		{
			return (this.MakeString ("Master"));
		}

		public override string ToString ()
		{
			return (this.MakeString (dBName));
		}

	}
}
