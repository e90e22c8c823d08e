/*
 * Appends a message to a text file one line per newline-separated piece, with a single static lock
 * serializing all writers.
 */
using System;
using System.IO;

namespace GALDALOR.ShipRules.Common.Puls
{
    public class LogToFile
    {
        /// <summary>
        /// Shared by every call, so concurrent appends never interleave, even across different
        /// files.
        /// </summary>
        static object _lock = new object();

        public static void LogMessageToFile(string fileName, string message)
        {
            lock (_lock)
            {
                string[] splitString = { "\n" };
                // A message ending in "\n" yields a trailing empty piece, written as a blank line.
                string[] lines = message.Split(splitString, StringSplitOptions.None);

                // The true argument appends, creating the file if absent.
                StreamWriter tw = new StreamWriter(fileName, true);
                if (tw != null)
                {
                    for (int i = 0; i < lines.Length; i++)
                    {                        
                        tw.WriteLine(lines[i]);
                    }
                    tw.Close();
                }
            }
        }        
    }
}
