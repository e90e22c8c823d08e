/*
 * Trace appends one line to the file named by LogFile, but only while DoLog is set, opening and
 * closing the file on each call. DeleteLogFile removes that file.
 */
using System.IO;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public class LogHelper
    {
        public static bool DoLog = false;
        public static string Separator = ";";
        public static string LogFile = @"C:\Documents\ExampleVendor\Surfaces\Debug.Log";
        public static void Trace(string message)
        {
            if (DoLog)
            {
                StreamWriter sw = File.AppendText(LogFile);
                sw.WriteLine(message);
                sw.Flush();
                sw.Dispose();
            }
        }
        public static void DeleteLogFile()
        {
            System.IO.File.Delete(LogFile);
        }
    }
}
