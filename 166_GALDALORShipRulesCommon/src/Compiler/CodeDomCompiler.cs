/*
 * Builds an assembly from exactly one C# source file. It copies the file into a fresh temp_task
 * folder next to the assembly path, generates a project file there and runs a dotnet build, then
 * removes the temporary files. Being in precompile mode is an error, and export mode returns
 * without building.
 */
namespace GALDALOR.ShipRules.Common.Compiler
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;

    using GALDALOR.BRIX.Rules;
    using GALDALOR.ShipRules.Common.Model.RulebaseReport.SerializableRules;
    using GALDALOR.ShipRules.Common.Model.Revisions;

    /// <summary>
    /// Class where all translations from parsed rulebase to rulebase (target language) happens.
    /// </summary>
    public class CodeDomCompiler
    {
        /// <summary>
        /// Compiles project using proper compiler class.
        /// </summary>
        public static void CompileAssembly(string[] sourceFiles, string assemblyName, EnumCodeDomCompiler compilerType, string[] references)
        {
            if (RuleService.IsPrecompileMode)
            {
                throw new ApplicationException("CompileAssembly is called even if in precompile mode.");
            }

            if (RuleService.IsExporting) return;
            if (sourceFiles.Length == 1)
            {
                // Any existing temp_task folder is deleted first, so the folder holds only this
                // run's copy and the project file created for it.
                var dir = Path.Combine(Directory.GetParent(assemblyName).FullName, "temp_task");
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);
                Directory.CreateDirectory(dir);
                var newFileName = Path.Combine(dir, Path.GetFileName(sourceFiles[0]));
                try
                {
                    File.Copy(sourceFiles[0], newFileName);
                    var project = RuleServiceCompiler.CreateProjectFile(assemblyName, new List<string>(references), dir);
                    DotnetCompiler.Build(project, CancellationToken.None);
                    File.Delete(project);
                }
                finally
                {
                    File.Delete(newFileName);
                    Directory.Delete(dir, true);
                }
            }
            else
            {
                throw new NotSupportedException("Only a single source file can be compiled.");
            }
        }
    }
}
