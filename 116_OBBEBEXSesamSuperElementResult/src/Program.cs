/*
 * Runs the super element result driver as a console program, logging to a file named by the parsed
 * arguments, and returns 0, or -1 if anything in the try block throws.
 */
using OBBEBEX.Sesam.SuperElementResultLib;
using System;
using System.IO;
namespace OBBEBEX.Sesam.SuperElementResult
{
    internal class Program
    {
        private static Int32 Main(string[] args)
        {
            ICommandLineArgumentInterpreter CAi = new CommandLineArgumentInterpreter(args);
                 
            // The log is opened outside the try, so a bad log path throws out of Main unlogged.
            StreamWriter logWriter = new StreamWriter(new FileInfo(CAi.LogFileName).FullName);

            Int32 returnStatus = 0;
            try
            {
                logWriter.WriteLine("BEG - SuperElementResult");
                SuperElementResultDriver.SuperElementResult(args, logWriter, CAi);
            }
            catch (Exception ex)
            { 
                logWriter.WriteLine(ex.Message);
                returnStatus = -1;
            }
            finally
            {
                // Runs on success and failure, so the log still ends with this line and gets
                // flushed.
                logWriter.WriteLine("END - SuperElementResult");
                logWriter.Flush();
                logWriter.Close();
            }

            return returnStatus;
        }
    }
}
