/*
 * Small helpers used as a stylesheet extension object and elsewhere: date, time and user text in
 * fixed forms, checks that sort a numeric profile code into a profile kind, a path helper and a
 * letter-shift routine.
 */
using System;
using System.Security.Principal;
using System.Globalization;

namespace ProfLibCore.Utils
{
	/// <summary>
	/// Some small utilities.
	/// </summary>
	public class CUtils
	{
		public CUtils()
		{
		}

		/// <summary>
		/// Adds a backslash only to a non-empty path that lacks one; null and empty come back
		/// unchanged. Example: C:\temp gives C:\temp\.
		/// </summary>
		public static string SlashEnd( string strPath )
		{
			if( strPath != null && strPath.Length > 0 )
			{
				if( !strPath.EndsWith( "\\" ) )
				{
					strPath += "\\";
				}
			}

			return strPath;
		}

		public string GetDate()
		{
			DateTime dateTime = System.DateTime.Now;
			DateTimeFormatInfo dtfi = new DateTimeFormatInfo();
			// Uses the Norwegian Bokmål culture whatever the machine culture is; D is its long
			// date pattern, and GetTime uses T, the long time pattern.
			CultureInfo ci = new CultureInfo( "nb-NO" );

			return dateTime.ToString( "D", ci );
		}

		public string GetTime()
		{
			DateTime dateTime = System.DateTime.Now;
			CultureInfo ci = new CultureInfo( "nb-NO" );

			return dateTime.ToString( "T", ci );
		}

		public string GetUser()
		{
			// Returns the account name of the Windows identity the process runs under.
			WindowsIdentity id = WindowsIdentity.GetCurrent();
			return id.Name;
		}

		public bool IsFlatBar( int code )
		{
			// The same ranges as Convert.GetProfileType, so both must be changed together.
			if( code >= 10 && code < 20 )
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public bool IsAngleBar( int code )
		{
			if( ( code >= 30 && code < 40 )    ||
                ( code >= 130 && code < 140 )  ||
                ( code >= 230 && code < 240 ) )
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public bool IsTBar( int code )
		{
			if( ( code >= 40 && code < 50 )    ||
				( code >= 140 && code < 150 )  ||
				( code >= 240 && code < 250 ) )
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public bool IsBulb( int code )
		{
			if( ( code >= 20 && code < 30 )    ||
                ( code >= 120 && code < 130 )  ||
                ( code >= 220 && code < 230 ) )
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Root13 decryption algorithm.
		/// </summary>
		public static string Root13Decryption( string strLine )
		{
			// Lower-cases the text first, so upper-case input comes back in lower case. Each
			// letter a–z moves 13 places, wrapping after z, and other characters pass through.
			// Example: a (97) becomes n (110); p (112) gives 125, which is over 122, so 97 + 125 −
			// 122 − 1 = 99, which is c.
			strLine = strLine.ToLower();
			char[] chLine = new char[strLine.Length];
			char[] ch = strLine.ToCharArray();
			
			for( int i = 0 ; i < strLine.Length ; i++ )
			{
				//a=97		
				//z=122
				//Root13 Decryption of a character
				int tmpInt1 = 'a';
				int tmpInt2 = 'z';
				int ch1 = ch[i];
				
				if( ch1 >= tmpInt1 && ch1 <= tmpInt2 )
				{
					int ch2 = ch1 + 13;
					ch1 = ( ch2 <= tmpInt2 ) ? ch2 : tmpInt1 + ch2 - tmpInt2 - 1;
				}

				chLine[i] = (char)ch1;
			}

			return new string( chLine );
		}
	}
}
