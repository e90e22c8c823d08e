/*
 * Holds static helpers that save an in-memory byte buffer to disk and write a text report when
 * building an assembly fails.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using Microsoft.CSharp;
using Microsoft.Win32;
using System.Linq;

namespace GALDALOR.ShipRules.Common.Compiler
{
    public class CodeDomeCompilerRoslyn
    {
        public static void CompileAssembly(string[] sourceFiles, string assemblyName, EnumCodeDomCompiler compilerType, string[] references)
        {
        }

        private static void WriteMemoryStreamToFile(MemoryStream ms, string filepath)
        {
            // FileMode.Create truncates any existing file at this path, so leftover bytes from an
            // older, longer file never remain.
            using (FileStream file = new FileStream(filepath, FileMode.Create, System.IO.FileAccess.Write))
            {
                // ToArray copies the whole buffer whatever the stream's current Position, so the
                // caller need not rewind it first.
                byte[] bytes = ms.ToArray();
                file.Write(bytes, 0, bytes.Length);
            }
        }

        private static void WriteERRORFile(string assemblyName, string content)
        {
            // The path is relative to the working directory, so "Rules.dll" gives
            // "Rules.dll.ERROR.txt".
            var error = new FileInfo(assemblyName + ".ERROR.txt");
            if (error.Exists)
            {
                error.Delete();
            }
            using (StreamWriter sw = error.CreateText())
            {
                sw.WriteLine("RuleService CodeDomeCompilerRoslyn fail to make " + assemblyName);
                // Local time stamps when this failure was written.
                sw.WriteLine(DateTime.Now);
                sw.WriteLine("");
                sw.WriteLine(content);
            }
        }
    }

}
