using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Globalization;

namespace GALDALOR.BRIX.Basis
{
    /// <summary>
    /// Serializes objects to CSV format and back.
    /// </summary>
    public class CSVSerializer
    {   
        /// <summary>
        /// Parses one line of serialized and separated items using CSV standard.
        /// </summary>
        /// <param name="reader">A text reader.</param>
        /// <param name="cultureInfo">The CultureInfo with the TextInfo that holds the List Separator field to be used for delimiter</param>
        /// <returns>An array of serialized items.</returns>
		public static string[] ParseLine(TextReader reader, CultureInfo cultureInfo)
		{
            return CSVParser(reader, GetDelimiter(cultureInfo)).ToArray();
        }

		public static string[] ParseLine(TextReader reader, char separator)
		{
            return CSVParser(reader,separator).ToArray();
        }
        public static bool IsEmpty(string[] v)
        {
            bool empty = true;
            foreach (string s in v)
                empty = empty && string.IsNullOrEmpty(s);
            return empty;
        }

        private static List<string> CSVParser(TextReader reader, char separator)
        {
            StringBuilder currentItem = new StringBuilder(5);
            List<string> parsedValues = new List<string>();
			// The check runs before any read; only the allocations above precede it.
			if(reader == null) 
			{
				throw new NullReferenceException("Reader cannot be null");
			}
			// Reads one character at a time so that Peek can look at the next character for quotes
			// and CRLF.
			char[] singleChar = new char[1];
			bool isQuoted = false;
			while (true) 
			{
				int startChar = reader.Read(singleChar,0, 1);
				if(startChar == 0) 
				{
					//end of stream
                    break;
                }
				char currentChar = singleChar[0];
				// A quote only opens a quoted field when it is the first character; later quotes
				// are kept as text.
				if(currentChar == '\"')
				{
					// We're a quote, this is an event unless the next character is a \r or \n
					if(isQuoted)
					{
						// trailing quote, scan forward till hitting delimiter or newline, if we see any non white text here, then that is bad
						// so we cant use Trim at the end
						int peekValue = reader.Peek();
						// A doubled quote is one quote of the value and the field stays quoted. A
						// separator or line end right after the quote ends the quoted part. Other
						// text leaves it open, so the closing quote stays unresolved.
						while (peekValue > -1)
						{
							char peekChar = Convert.ToChar(peekValue);
							if (peekChar == '"') 
							{
								currentItem.Append(peekChar);
								reader.Read();
								peekValue = -1;
							} 
							else if (peekChar == separator || peekChar == '\r' || peekChar == '\n') 
							{
								isQuoted = false;
								peekValue = -1;
                            } 
							else 
							{
								peekValue = -1;
							}
						}
					}
					else if(currentItem.Length == 0) 
					{
						// this is a leading quote ( when quote is first char) 
						isQuoted = true; 
					} 
					else 
					{
						// this is a " in the middle of some text, keep it 
						currentItem.Append(currentChar);
					}
				} 
				else 
				{
					// Line breaks inside quotes belong to the value; outside quotes they end the
					// record. CRLF is consumed as one break.
					if((currentChar == '\r' || currentChar == '\n') && !isQuoted) 
					{
						// We've reached the end of our record
						int peekValue = reader.Peek();
						if(peekValue > -1) 
						{
							char peekChar = Convert.ToChar(peekValue);
							if(peekChar == '\n') 
								//it is CR LF, retrieve LF and move on
								reader.Read(singleChar,0,1);
                        }
                        break;
					} 
					else if(currentChar == separator && !isQuoted) 
					{
						// Reached a separator, the item is complete, add to list.
                        parsedValues.Add(currentItem.ToString().Trim());
                        
                        currentItem = new StringBuilder(5);
					} 
					else 
					{
						currentItem.Append(currentChar);
					}
				}
            }
            // An empty line, or the end of the stream, yields an empty array, not one empty field.
            if (parsedValues.Count == 0 && currentItem.Length == 0)
                return parsedValues;
            string s = currentItem.ToString().Trim();
            parsedValues.Add(s);
            return parsedValues;
        }
        /// <summary>
        /// Quotes only when needed. Inner quotes are doubled, so a"b becomes "a""b".
        /// </summary>
        public static string EncodeValue(string value, char delimiter)
        {
            //Encode argument if it contains quotations or delimiter(separators)
            if (value.Contains(delimiter) || value.Contains("\"") || value.Contains("\n") || value.Contains("\r"))
            {
                if (value.Contains("\"")) //Escape quotes
                    value = value.Replace("\"", "\"\"");

                return string.Format("\"{0}\"", value);
            }
            return value;
        }

        public static char GetDelimiter(CultureInfo cultureInfo)
        {
            //currently CSV only supports one char delimiters.
            if (cultureInfo.TextInfo.ListSeparator.Length != 1) throw new NotImplementedException("Only single-character separators are supported.");
            return cultureInfo.TextInfo.ListSeparator[0];
        }
    }
}
