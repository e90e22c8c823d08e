/*
 * Command-line entry: takes a C header path and an output path, reads the header, strips its
 * comments, parses it into interface XML and saves that XML to the output path.
 */
using System;
using System.IO;
using System.Xml;

namespace GALDALOR.BRIX.Rules.CodeParser
{
	class Program
	{   
	    static void Main(string[] args)
		{
			if(args.GetLength(0) != 2) {
				Console.WriteLine("How to execute CodeParser.exe:");
				Console.WriteLine("CodeParser <.h file> <interface .xml file>");
				Console.WriteLine("<.h file> ::= path to input C struct .h file");
				Console.WriteLine("<interface .xml file> ::= path to output interface XML file");
				return;
			}
			
		    string input = args[0];
		    string output = args[1];
			// Only the file name part is passed; Parse uses it to name the class when the header
			// has no struct.
			string filename = Path.GetFileName(input);
			try
			{
				TextReader tr = new StreamReader(input);
	
				if(tr != null)
				{
					string fileBuffer = tr.ReadToEnd();
	
					Parser_CStruct p = new Parser_CStruct();

					// parse fileBuffer                    
					fileBuffer = p.RemoveComments(fileBuffer);
					XmlDocument xmldoc = p.Parse(fileBuffer, filename);
					xmldoc.Save(output);
				}
				else
				{
					throw new ApplicationException(string.Format("File not found: {0}", input));
				}
				
				tr.Close();
			}
			catch(Exception ex)
			{
				// Any failure, such as an unreadable input or a parse error, prints its message
				// and no output is saved.
				string strerr = ex.Message;
		
				Console.WriteLine("***ERROR: {0}", strerr );
			}
		}
	}
}
