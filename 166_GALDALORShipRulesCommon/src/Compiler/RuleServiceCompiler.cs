/*
 * Generates and builds rule assemblies for a ship-rules project from interface, table and rulebase
 * files, and caches every output under a Rulebase\Bin folder next to the running assembly. Compile
 * is the entry point. It runs the three Do...NeedRecompile timestamp checks, serializes work
 * across processes with named global mutexes, and then compiles interfaces, exports tables to XML
 * and generates rulebase C# source, in that order, because each step reads the output of the one
 * before it. In precompile mode, interface sources are built through a generated SDK project file
 * with DotnetCompiler. Otherwise CodeDomCompiler compiles sources straight into the cached dll
 * paths, and static helpers compute those paths and load the produced assemblies.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.CodeDom.Compiler;

using Weldetec.Mathlib;

using GALDALOR.BRIX.Rules;
using GALDALOR.BRIX.Rules.Design;
using GALDALOR.BRIX.Rules.Runtime;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.ShipRules.Common.Model.Revisions;

namespace GALDALOR.ShipRules.Common.Compiler
{
    /// <summary>
    /// Derives from MarshalByRefObject so an instance can be used through a remoting proxy.
    /// RevisionManager, ProjectDirectory and RevNumberFromShipData must be set before Compile runs,
    /// because the recompile checks and the compile steps read them.
    /// </summary>
    public class RuleServiceCompiler : MarshalByRefObject
    {
        public string RuleClassName
        {
            get { return _ruleClassName; }
            set { _ruleClassName = value; }
        }

        /// <summary>
        /// Static, so one setting applies to every instance and to the static loaders. It selects
        /// Assembly.LoadFrom when true and Assembly.LoadFile when false.
        /// </summary>
        public static bool LoadFromContext { get; set; }

        /// <summary>
        /// Passed to NewRuleEngine when rulebases are compiled. The constructor sets it to false.
        /// </summary>
        public bool BindRulesForProduction { get; set; }

        public RevisionManager RevisionManager { get; set; }
        public string ProjectDirectory { get; set; }
        /// <summary>
        /// Revision number that CompileInterfaces and CompileRulebasesCSharp hand to a fresh
        /// RevisionManager to pick the current revision. Compile changes it temporarily while
        /// exporting all revisions.
        /// </summary>
        public int RevNumberFromShipData { get; set; }

        public CompilerClientCallbacks CompilerCallbacks { get; set; }

        /// <summary>
        /// Creates a compiler and its callbacks object, each holding a reference to the other, and
        /// returns the callbacks through the out parameter.
        /// </summary>
        public static RuleServiceCompiler NewClient(out CompilerClientCallbacks clientCallbacks)
        {
            var compiler = new RuleServiceCompiler();
            clientCallbacks = new CompilerClientCallbacks() { Compiler = compiler };
            compiler.CompilerCallbacks = clientCallbacks;
            return compiler;
        }

        private static RuleServiceCompiler NewClientInAppDomain(string appDomain, out AppDomain domain, out CompilerClientCallbacks clientCallbacks)
        {
            // Always throws, so no compiler is ever created in a separate AppDomain.
            throw new Exception("AppDomain is not supported for .NET Core");
        }

        private string _ruleClassName = "AllRuleBases";
        private readonly ClientTextBuffer _buffer = new ClientTextBuffer();
        private readonly ServerStringWriter _consoleOutBuffer = new ServerStringWriter();
        /// <summary>
        /// Instance-level status, separate from the local status built in Compile. CompileTables
        /// updates it once for each table it exports.
        /// </summary>
        private readonly CompilerStatus _compilerStatus = new CompilerStatus();

        /// <summary>
        /// Redirects Console output into the server string writer, which forwards to the given
        /// client buffer. After this call, every Console.WriteLine in this class goes to the
        /// client.
        /// </summary>
        public void SetConsoleOut(ClientTextBuffer buffer)
        {
            // Shiprule export process need console to run, Shiprule server doesn't.
            if (!Environment.CommandLine.Contains("/Export"))
            {
                _consoleOutBuffer.ClientBuffer = buffer;
                Console.SetOut(_consoleOutBuffer);
            }
        }

        public RuleServiceCompiler()
        {
            BindRulesForProduction = false; // default: read-write interface
        }

        /// <summary>
        /// Recompiles only when at least one of the three checks reports stale output. The checks
        /// run first, before any mutex is taken.
        /// </summary>
        public void Compile(string projectName, string newProjectName, List<string> ruleInterfaces, List<string> ruleTables, List<string> ruleBases, List<string> usingNamespaces, List<string> references)
        {
            var status = new CompilerStatus();
            status.InterfacesModified = DoInterfacesNeedRecompile(projectName, ruleInterfaces);
            status.TablesModified = DoTablesNeedRecompile(projectName, ruleTables);
            status.RulesModified = DoRulebasesNeedRecompile(projectName, ruleBases);
            _buffer.DoWriteConsole = true;
            if (status.InterfacesModified || status.TablesModified || status.RulesModified)
            {
                // In precompile mode, work continues only while exporting. Otherwise the method
                // returns without building anything, even if the files are stale.
                if (RuleService.IsPrecompileMode && RuleService.IsExporting == false)
                    return;

                Mutex compileRulesMutex = null;
                bool isNewProjectMutex;
                // A mutex under the Global\ prefix is visible machine-wide on Windows. The
                // constructor only grants initial ownership when it creates the mutex, so
                // isNewProjectMutex tells whether another process is already compiling this
                // project.
                var projectMutex = new Mutex(true, "Global\\" + projectName, out isNewProjectMutex);
                try
                {
                    // Another process owns the project mutex. This process waits for it, pauses
                    // briefly, and returns without compiling, on the assumption that the other
                    // process produced the output. The finally block still releases the mutex that
                    // WaitOne acquired.
                    if (!isNewProjectMutex)
                    {
                        Console.WriteLine("Waiting for other process to compile " + projectName);
                        projectMutex.WaitOne();
                        System.Threading.Thread.Sleep(1000);
                        Console.WriteLine("Done waiting for other process to compile " + projectName);
                        return;
                    }

                    bool newMutex;
                    // A second, project-independent mutex serializes rule compilation across all
                    // projects. It is taken only after the project mutex, so both are held during
                    // the build.
                    compileRulesMutex = new Mutex(true, "Global\\CompileRules", out newMutex);
                    if (!newMutex)
                    {
                        Console.WriteLine("Waiting for other process to compile Rules.");
                        compileRulesMutex.WaitOne();
                        System.Threading.Thread.Sleep(50);
                        Console.WriteLine("Done waiting for other process to compile Rules.");
                    }

                    // Create rulebaseclass for all ruletables
                    Console.WriteLine($"Make cs for AllRulebases - {projectName} {RevisionManager.CurrentRevisionDescription} ");
                    Console.WriteLine($">{nameof(Environment)}.{nameof(Environment.CurrentDirectory)}          : " + Environment.CurrentDirectory + " ");

                    // Together with the early return above, this branch is reached in precompile
                    // mode only while exporting. Outside precompile mode the else branch throws.
                    if (RuleService.IsPrecompileMode)
                    {
                        if (status.InterfacesModified)
                        {
                            // Interfaces are rebuilt only when they changed. Referenced assemblies
                            // are loaded first so the interface code generator can resolve their
                            // types.
                            LoadReferencesInAppDomain(references);
                            ProjectDirectory = ProjectDirectory;
                            RevNumberFromShipData = RevNumberFromShipData;
                            CompileInterfaces(projectName, newProjectName, ruleInterfaces, usingNamespaces, references);
                            status.InterfacesCompiled = true;
                        }

                        RuleClassName = RuleClassName;
                        // Tables and rulebases need the interface dll loaded, whether it was just
                        // rebuilt or taken from the cache.
                        LoadReferencesAndInterfaceAssembly(projectName, references);
                        ProjectDirectory = ProjectDirectory;
                        RevNumberFromShipData = RevNumberFromShipData;
                        // Table XML depends on both the tables and the interfaces, so a change to
                        // either one re-exports the tables.
                        if (status.InterfacesModified || status.TablesModified)
                        {
                            CompileTables(projectName, ruleTables, usingNamespaces);
                        }

                        // When exporting, rulebase source is generated once for each global
                        // revision. Example: revisions starting at 201401 and 201407 give two
                        // calls, with RevNumberFromShipData set to 201401 and then 201407.
                        if (RuleService.IsExporting)
                        {
                            var savedRev = RevNumberFromShipData;
                            foreach (var rev in RevisionManager.GlobalRevisions)
                            {
                                // CompileRulebasesCSharp builds its own RevisionManager from
                                // RevNumberFromShipData, so that property must change together
                                // with the shared manager for each revision.
                                RevNumberFromShipData = rev.From;
                                RevisionManager.SetCurrentRevisionFromShipData(rev.From);
                                CompileRulebasesCSharp(projectName, newProjectName, ruleBases, ruleTables, usingNamespaces, references);
                            }
                            // Only the revision number is restored here. The shared
                            // RevisionManager keeps the last revision set in the loop.
                            RevNumberFromShipData = savedRev;
                        }
                        else if (status.InterfacesModified || status.TablesModified || status.RulesModified)
                        {
                            CompileRulebasesCSharp(projectName, newProjectName, ruleBases, ruleTables, usingNamespaces, references);
                        }
                    }
                    else
                    {
                        throw new Exception("AppDomains is not supported by NetCore");
                    }
                    Console.WriteLine("  Done making rules for " + (string.IsNullOrWhiteSpace(newProjectName) ? projectName : newProjectName));
                }
                finally
                {
                    // compileRulesMutex stays null if an exception occurred before it was created,
                    // or if the early return for a busy project was taken, so it is released only
                    // when it exists.
                    if (compileRulesMutex != null)
                    {
                        compileRulesMutex.ReleaseMutex();
                        compileRulesMutex.Dispose();
                    }

                    projectMutex.ReleaseMutex();
                    projectMutex.Dispose();
                }
            }
        }

        /// <summary>
        /// Reports whether the interface dll is older than any existing interface source file.
        /// Missing source files are ignored. Any exception is logged and treated as false.
        /// </summary>
        public bool DoInterfacesNeedRecompile(string projectName, List<string> ruleInterfaces)
        {
            try
            {
                // A multi-revision export always forces the interfaces to be rebuilt.
                if (Environment.CommandLine.Contains("/Export") && Environment.CommandLine.Contains("/Rev"))
                {
                    return true; // Always recompile interfaces when compiling multi-revisions (because it contains things like DataInterfaceClass for _SS ->3_ -->4_ (_5_)
                }

                var interfaceFilename = GetInterfaceAssemblyName(projectName);

                // If no dll exists, the fixed 2000-01-01 date makes any existing interface file
                // count as newer, which forces a build. If no interface files exist at all, the
                // result is false.
                DateTime interfaceModified = new DateTime(2000, 1, 1);
                if (File.Exists(interfaceFilename))
                {
                    interfaceModified = File.GetLastWriteTime(interfaceFilename);
                }

                foreach (var iFilename in ruleInterfaces)
                {
                    if (File.Exists(iFilename))
                    {
                        if (File.GetLastWriteTime(iFilename) > interfaceModified)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
            catch (Exception e)
            {
                Console.WriteLine("Error in: RuleServiceCompiler.DoInterfacesNeedRecompile()");
                Console.WriteLine(e.Message);

                if (e.InnerException != null)
                {
                    Console.WriteLine(" (" + e.InnerException.Message + ")");
                }
            }
            return false;
        }

        /// <summary>
        /// Example: project SS2_1 gives
        /// &lt;bin&gt;\Rulebase\Bin\GALDALOR.ShipRules.RuleInterfaces_SS2_1.dll. The name has no
        /// revision part, so all revisions share one interface dll.
        /// </summary>
        public static string GetInterfaceAssemblyName(string projectName)
        {
            var projectNameWithRevision = "GALDALOR.ShipRules.RuleInterfaces_" + projectName;
            var fullPath = Path.Combine(GetTempPath(), projectNameWithRevision + ".dll");
            return fullPath;
        }

        /// <summary>
        /// Example: project SS2_1 with revision description R1 gives
        /// GALDALOR.ShipRules.AllRulebases_SS2_1_R1.dll in the cache folder.
        /// </summary>
        public static string GetRulebaseAssemblyName(string projectName, string revisionName)
        {
            var projectNameWithRevision = "GALDALOR.ShipRules.AllRulebases_" + projectName + "_" + revisionName;
            var fullPath = Path.Combine(GetTempPath(), projectNameWithRevision + ".dll");
            return fullPath;
        }

        /// <summary>
        /// RuleService.NewProjectName, when set, replaces projectName in the file name. The month
        /// is formatted with the invariant culture so no culture-specific digits appear.
        /// </summary>
        public static string GetAllTasksAssemblyName(string projectName, int revYYYYMM)
        {
            var newProjectName = string.IsNullOrEmpty(RuleService.NewProjectName) ? projectName : RuleService.NewProjectName;
            var fileName = "CTasks_" + newProjectName + "_" + revYYYYMM.ToString(System.Globalization.CultureInfo.InvariantCulture); // CTasks_<<SS2_1>>_201401
            var fullPath = Path.Combine(GetTempPath(), fileName + ".dll");
            return fullPath;
        }

        /// <summary>
        /// Unlike GetAllTasksAssemblyName, this uses projectName as given. When the exact month
        /// file is missing, it falls back to the latest existing CTasks file for the project whose
        /// month is not after revYYYYMM.
        /// </summary>
        public static string GetPrecompiledTasksAssemblyName(string projectName, int revYYYYMM)
        {
            var fileName = "CTasks_" + projectName + "_" + revYYYYMM.ToString(System.Globalization.CultureInfo.InvariantCulture); // CTasks_<<SS2_1>>_201401
            var dir = GetTempPath();
            var fullPath = Path.Combine(dir, fileName + ".dll");
            if (!File.Exists(fullPath))
            {
                var candidates = Directory.GetFiles(dir, "CTasks_" + projectName + "_*.dll").ToList(); //  CTasks_<<SS2_1>>_201412.dll, CTasks_<<SS2_1>>_201401.dll, CTasks_<<SS2_1>>_201407.dll
                // With exactly one candidate, that file is returned whatever its month is.
                if (candidates.Count == 1)
                {
                    return candidates[0];
                }
                if (candidates.Count >= 1) // E.g. CTasks_<<SS2_1>>_201407.dll
                {
                    candidates.Sort(); // CTasks_<<SS2_1>>_201401.dll, CTasks_<<SS2_1>>_201407.dll, CTasks_<<SS2_1>>_201412.dll
                    // offset points just past "<projectName>_" in the sorted path, where the six
                    // month digits start. All candidates share the same directory prefix, so one
                    // offset serves every entry.
                    var offset = candidates[0].IndexOf(projectName) + projectName.Length + 1;
                    // Scans from the latest month down. Example: for revYYYYMM 201409 with
                    // candidates 201401, 201407 and 201412, the scan skips 201412 and returns the
                    // 201407 file. If no candidate qualifies, the non-existent exact path is
                    // returned.
                    for (var i = candidates.Count - 1; i >= 0; --i)
                    {
                        var end = candidates[i].LastIndexOf(".dll");
                        int yyyymm;
                        if (end > offset && int.TryParse(candidates[i].Substring(offset, end - offset), out yyyymm) && yyyymm <= revYYYYMM)
                        {
                            return candidates[i];
                        }
                    }
                }
            }
            return fullPath;
        }

        /// <summary>
        /// Generates one C# source file for each interface definition, then builds them all into
        /// the shared interface dll. Any failure is logged with its full chain of inner exceptions
        /// and rethrown wrapped.
        /// </summary>
        public void CompileInterfaces(string projectName, string newProjectName, List<string> ruleInterfaces, List<string> usingNamespaces, List<string> references)
        {
            try
            {
                var revisionManager = new RevisionManager();
                revisionManager.SetCurrentProject(ProjectDirectory, projectName);
                revisionManager.SetCurrentRevisionFromShipData(RevNumberFromShipData);

                var interfaceFilename = GetInterfaceAssemblyName(projectName);

                RuleDataInterfaceExecutionEngine dataInterfaceEngine = new RuleDataInterfaceExecutionEngine
                {
                    RulebaseAssemblyDirectory = Path.GetDirectoryName(interfaceFilename)
                };

                foreach (var usingNamespace in usingNamespaces)
                {
                    dataInterfaceEngine.AddUsingNamespace(usingNamespace);
                }

                var sourceFiles = new List<string>();

                foreach (var iFilename in ruleInterfaces)
                {
                    var interf = dataInterfaceEngine.DataInterfaceManager.LoadInterfaceFromFile(iFilename);
                    var generatedInterface = InterfaceCodeGenerator.GenerateCode(interf, EnumCodeDomCompiler.CSharp, usingNamespaces, false);

                    // Sources go to <bin>\Source\<name>\Interfaces\GeneratedSource\. The new
                    // project name takes precedence when it is given.
                    var sourcePath = "";
                    if (!String.IsNullOrEmpty(newProjectName))
                    {
                        sourcePath = GetSourcePath(newProjectName, "Interfaces");
                    }
                    else
                    {
                        sourcePath = GetSourcePath(projectName, "Interfaces");
                    }

                    // Leaves the static SourceFilesPath set to the interface source directory for
                    // the current project.
                    SourceFilesPath = sourcePath;
                    if (!Directory.Exists(sourcePath))
                    {
                        Directory.CreateDirectory(sourcePath);
                    }

                    // GetSourcePath ends with a separator, so plain concatenation yields a valid
                    // file path such as ...\GeneratedSource\Hull_InterfacesClass.cs.
                    var sourceFilename = sourcePath + interf.Name + "_InterfacesClass.cs";
                    SaveSourceFile(sourceFilename, generatedInterface);

                    sourceFiles.Add(sourceFilename);
                }

                // FileInUse deletes the existing dll when it can open it. The build then writes a
                // fresh file. If the dll is locked, the build is skipped and the old dll stays in
                // place.
                if (FileInUse(interfaceFilename) == false)
                {
                    if (RuleService.IsPrecompileMode)
                    {
                        // The project file is placed in the parent of GeneratedSource, for example
                        // ...\Source\SS2_1\Interfaces. There, the ..\..\.. OutputPath from
                        // CreateProjectFile resolves to Rulebase\Bin, where the interface dll is
                        // expected. If ruleInterfaces is empty, First throws and the catch below
                        // wraps the exception.
                        var projDir = Path.GetDirectoryName(sourceFiles.First());
                        projDir = Directory.GetParent(projDir).FullName;
                        // The project is named after the dll, so the SDK's default assembly name
                        // matches GetInterfaceAssemblyName.
                        var projFile = CreateProjectFile(interfaceFilename, references, projDir);

                        DotnetCompiler.Build(projFile);
                    }
                    else
                    {
                        CodeDomCompiler.CompileAssembly(sourceFiles.ToArray(), interfaceFilename, EnumCodeDomCompiler.CSharp, references.ToArray());
                    }

                    Console.WriteLine("  Interfaces compiled. " + Path.GetFileName(interfaceFilename));
                }
                else
                {
                    Console.WriteLine("  " + Path.GetFileName(interfaceFilename) + " in use by another process. Skip compile interfaces");
                }
            }
            catch (Exception e)
            {

                Console.WriteLine("Error in: RuleService.CompileInterfaces()");
                Console.WriteLine(e.Message);
                for (var innerEx = e.InnerException; innerEx != null; innerEx = innerEx.InnerException)
                {
                    Console.WriteLine(" " + innerEx.Message);
                }

                throw new Exception("Error in compiling rule interfaces", e);
            }
        }

        /// <summary>
        /// Reports stale tables. A table is stale if it is newer than the interface dll or the
        /// rulebase dll, or if its exported XML is missing. Any exception, including a null
        /// RevisionManager, is logged and treated as false.
        /// </summary>
        public bool DoTablesNeedRecompile(string projectName, List<string> ruleTables)
        {
            try
            {
                var interfaceFilename = GetInterfaceAssemblyName(projectName);
                var rulebaseFilename = GetRulebaseAssemblyName(projectName, RevisionManager.GetCurrentRevisionItem().RevisionDescription);

                // A missing interface dll defaults to the current time, so the interface
                // comparison alone does not force a table rebuild in that case.
                DateTime interfaceModified = DateTime.Now;
                if (File.Exists(interfaceFilename))
                {
                    interfaceModified = File.GetLastWriteTime(interfaceFilename);
                }

                DateTime rulebaseModified = new DateTime(2000, 1, 1);
                if (File.Exists(rulebaseFilename))
                {
                    rulebaseModified = File.GetLastWriteTime(rulebaseFilename);
                }
                else if (RuleService.IsPrecompileMode)
                {
                    var allTasksFilename = GetAllTasksAssemblyName(projectName, RevisionManager.GetCurrentRevisionItem().From);
                    if (File.Exists(allTasksFilename))
                    {
                        rulebaseModified = File.GetLastWriteTime(allTasksFilename);
                    }

                }

                foreach (var tableName in ruleTables)
                {
                    if (File.Exists(tableName))
                    {
                        DateTime ruleTableModified = File.GetLastWriteTime(tableName);

                        if (ruleTableModified > interfaceModified || ruleTableModified > rulebaseModified)
                        {
                            return true;
                        }

                        // Every existing table needs its XML under Xml\<project>, because
                        // CompileRulebasesCSharp loads those files.
                        var xmlFilename = GetRulbaseFromTableName(projectName, tableName);
                        if (!File.Exists(xmlFilename))
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
            catch (Exception e)
            {
                Console.WriteLine("Error in: RuleServiceCompiler.DoTablesNeedRecompile()");
                Console.WriteLine(e.Message);

                if (e.InnerException != null)
                {
                    Console.WriteLine(" (" + e.InnerException.Message + ")");
                }
            }
            return false;
        }

        /// <summary>
        /// Exports each table to rulebase XML under Xml\&lt;project&gt;. Unlike the interface and
        /// rulebase steps, errors here are logged and swallowed, so Compile continues with whatever
        /// XML exists.
        /// </summary>
        public void CompileTables(string projectName, List<string> ruleTables, List<string> usingNamespaces)
        {
            try
            {
                foreach (var tableName in ruleTables)
                {
                    var xmlFilename = GetRulbaseFromTableName(projectName, tableName);

                    // Create table manager
                    RuleTableManager tableManager = new RuleTableManager();
                    // The first table registers a shared RuleEngine service, configured with the
                    // using namespaces, unless one already exists. Later tables, and later calls,
                    // reuse that service.
                    RuleEngine ruleEngine = RuleServiceManager.Services.GetService("RuleEngine") as RuleEngine;
                    if (ruleEngine == null)
                    {
                        ruleEngine = new RuleEngine();
                        foreach (var namespce in usingNamespaces)
                        {
                            ruleEngine.UsingNamespaces.Add(namespce);
                        }
                        RuleServiceManager.Services.AddService("RuleEngine", ruleEngine);
                    }

                    string errorReport;
                    // GenerateRulebase turns the loaded table into a rulebase, and Save writes it
                    // to the XML path. A false result only prints the error report, and the loop
                    // goes on with the next table.
                    if (!RuleBaseGenerator.GenerateRulebase(tableManager.LoadTableFromFile(tableName), true)
                            .Save(xmlFilename, out errorReport))
                    {
                        Console.WriteLine(errorReport);
                    }

                    _compilerStatus.UpdateTablesModified(true, DateTime.Now);
                }

                Console.WriteLine("  Tables exported.");
            }
            catch (Exception e)
            {
                Console.WriteLine("Error in: RuleServiceCompiler.CompileTables(...)");
                Console.WriteLine(e.Message);

                if (e.InnerException != null)
                {
                    Console.WriteLine(" (" + e.InnerException.Message + ")");
                }
            }
        }

        /// <summary>
        /// Example: table C:\Tables\Hull.xml in project SS2_1 maps to
        /// &lt;bin&gt;\Rulebase\Bin\Xml\SS2_1\Hull.xml. Only the file name is kept, so two tables
        /// with the same name in different folders map to the same XML. The project directory is
        /// created when missing.
        /// </summary>
        private static string GetRulbaseFromTableName(string projectName, string tableName)
        {
            string filename = Path.GetFileNameWithoutExtension(tableName);
            var rulebaseDirectory = GetTempPath() + "\\Xml\\" + projectName;
            filename = Path.Combine(rulebaseDirectory, filename + ".xml");
            if (!Directory.Exists(rulebaseDirectory))
            {
                Directory.CreateDirectory(rulebaseDirectory);
            }

            return filename;
        }

        /// <summary>
        /// Loads the referenced assemblies before the interface dll so the dll's dependencies are
        /// already present. A missing interface dll is skipped silently.
        /// </summary>
        public void LoadReferencesAndInterfaceAssembly(string projectName, List<string> references)
        {
            LoadReferences(references);

            var interfaceFilename = GetInterfaceAssemblyName(projectName);
            if (File.Exists(interfaceFilename))
            {
                if (LoadFromContext)
                {
                    Assembly.LoadFrom(interfaceFilename);
                }
                else
                {
                    Assembly.LoadFile(interfaceFilename);

                }
            }
        }

        /// <summary>
        /// Loads the interface dll and the rulebase dll for one revision, each only if its file
        /// exists.
        /// </summary>
        public static void LoadInterfaceAndRulebaseAssemblies(string projectName, string revisionName)
        {
            var interfaceFilename = GetInterfaceAssemblyName(projectName);
            var rulebaseFilename = GetRulebaseAssemblyName(projectName, revisionName);

            if (File.Exists(interfaceFilename))
            {
                if (LoadFromContext)
                {
                    Assembly.LoadFrom(interfaceFilename);
                }
                else
                {
                    Assembly.LoadFile(interfaceFilename);
                }
            }

            if (File.Exists(rulebaseFilename))
            {
                if (LoadFromContext)
                {
                    Assembly.LoadFrom(rulebaseFilename);
                }
                else
                {
                    Assembly.LoadFile(rulebaseFilename);
                }
            }
        }

        /// <summary>
        /// Returns null when the interface dll does not exist.
        /// </summary>
        public static Assembly LoadInterfaceAssembly(string projectName, string revisionName)
        {
            var interfaceFilename = GetInterfaceAssemblyName(projectName);
            if (File.Exists(interfaceFilename))
            {
                if (LoadFromContext)
                {
                    return Assembly.LoadFrom(interfaceFilename);
                }

                return Assembly.LoadFile(interfaceFilename);
            }

            return null;
        }

        /// <summary>
        /// Returns null when no rulebase dll exists for the given project and revision description.
        /// </summary>
        public static Assembly LoadRulebaseAssembly(string projectName, string revisionName)
        {
            var dllfilename = GetRulebaseAssemblyName(projectName, revisionName);
            if (File.Exists(dllfilename))
            {
                if (LoadFromContext)
                {
                    return Assembly.LoadFrom(dllfilename);
                }

                return Assembly.LoadFile(dllfilename);
            }

            return null;
        }

        /// <summary>
        /// Reports stale rulebases. A rulebase is stale if the rulebase dll is older than the
        /// interface dll or older than an existing rule file. In an export, it is also stale if any
        /// global revision lacks generated AllRuleBases source. With no existing rule files, the
        /// timestamp comparison yields false.
        /// </summary>
        public bool DoRulebasesNeedRecompile(string projectName, List<string> ruleBases)
        {
            try
            {
                var interfaceFilename = GetInterfaceAssemblyName(projectName);
                var rulebaseFilename = GetRulebaseAssemblyName(projectName, RevisionManager.GetCurrentRevisionItem().RevisionDescription);

                DateTime interfaceModified = new DateTime(2000, 1, 1);
                if (File.Exists(interfaceFilename))
                {
                    interfaceModified = File.GetLastWriteTime(interfaceFilename);
                }

                DateTime rulebaseModified = new DateTime(2000, 1, 1);
                if (File.Exists(rulebaseFilename))
                {
                    rulebaseModified = File.GetLastWriteTime(rulebaseFilename);
                }
                else if (RuleService.IsPrecompileMode)
                {
                    if (RuleService.IsExporting)
                    {
                        var newProjectName = string.IsNullOrEmpty(RuleService.NewProjectName) ? projectName : RuleService.NewProjectName;
                        foreach (var rev in RevisionManager.GlobalRevisions)
                        {
                            var sourcePath = GetSourcePath(newProjectName, rev.From.ToString());
                            // GetSourcePath creates the directory, so GetFiles never fails on a
                            // missing folder. The AllRuleBases_ pattern matches files only while
                            // RuleClassName keeps its default value, because the generated file
                            // name starts with the class name.
                            if (!Directory.GetFiles(sourcePath, "AllRuleBases_*").Any())
                            {
                                return true;
                            }
                        }

                        System.Console.WriteLine("All revisions of AllRuleBases for '" + newProjectName + "' already exist");
                    }

                    {
                        // Reached both in export and non-export precompile runs once the rulebase
                        // dll is missing. The CTasks dll time then stands in for the rulebase
                        // time.
                        var allTasksFilename = GetAllTasksAssemblyName(projectName, RevisionManager.GetCurrentRevisionItem().From);
                        if (File.Exists(allTasksFilename))
                        {
                            rulebaseModified = File.GetLastWriteTime(allTasksFilename);
                        }
                    }
                }

                foreach (var rulebaseName in ruleBases)
                {
                    if (File.Exists(rulebaseName))
                    {
                        var ruleFileModified = File.GetLastWriteTime(rulebaseName);

                        // Example: interface dll at 10:00, rulebase dll missing and no CTasks
                        // file. The rulebase time then defaults to 2000-01-01, which is older than
                        // the interface dll, so the first existing rule file returns true.
                        if (rulebaseModified < interfaceModified || ruleFileModified > rulebaseModified)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
            catch (Exception e)
            {
                Console.WriteLine("Error in: RuleServiceCompiler.DoTablesNeedRecompile()");
                Console.WriteLine(e.Message);

                if (e.InnerException != null)
                {
                    Console.WriteLine(" (" + e.InnerException.Message + ")");
                }
            }
            return false;
        }

        /// <summary>
        /// Loads table XML and rulebase files into a new engine and generates one C# source file
        /// for the revision selected by RevNumberFromShipData. Outside precompile mode it also
        /// compiles that file into the rulebase dll. Errors are logged with inner messages and
        /// rethrown wrapped.
        /// </summary>
        private void CompileRulebasesCSharp(string projectName, string newProjectName, List<string> rulebases, List<string> tables, List<string> usingNamespaces, List<string> references)
        {
            try
            {
                RuleEngine ruleEngine = NewRuleEngine(BindRulesForProduction);

                var revisionManager = new RevisionManager();
                revisionManager.SetCurrentProject(ProjectDirectory, projectName);
                revisionManager.SetCurrentRevisionFromShipData(RevNumberFromShipData);

                // The table XML files exported by CompileTables are loaded first. A table that was
                // never exported makes the load fail here.
                foreach (var filename in tables)
                {
                    string xmlFilename = GetRulbaseFromTableName(projectName, filename);
                    Rulebase rulebase = ruleEngine.LoadRulebaseFromFile(xmlFilename);
                    foreach (var usingNamespace in usingNamespaces)
                    {
                        rulebase.AddUsingNamespace(usingNamespace);
                    }
                }

                var dataFilename = string.Empty;
                DateTime youngestRulebaseModified = new DateTime(2000, 1, 1);
                foreach (var filename in rulebases)
                {
                    Rulebase rulebase;
                    // Names ending in jsx (case-sensitive) are loaded as script rulebases, and all
                    // other names as rulebase files.
                    if (filename.EndsWith("jsx"))
                    {
                        rulebase = ruleEngine.LoadRulebaseFromScriptFile(filename);
                    }
                    else
                    {
                        DateTime modified = File.GetLastWriteTime(filename);
                        if (modified > youngestRulebaseModified)
                        {
                            youngestRulebaseModified = modified;
                        }

                        rulebase = ruleEngine.LoadRulebaseFromFile(filename);
                    }

                    // Tags each loaded rulebase with the revision chosen by this method's
                    // RevisionManager.
                    revisionManager.SetCurrentRevision(rulebase);
                    foreach (var usingNamespace in usingNamespaces)
                    {
                        rulebase.AddUsingNamespace(usingNamespace);
                    }
                }

                // Adds the interface dll to the caller's references list, without duplicates. The
                // list stays changed after this call, for example across the revisions of an
                // export.
                dataFilename = GetInterfaceAssemblyName(projectName);
                if (!references.Contains(dataFilename) && File.Exists(dataFilename))
                {
                    references.Add(dataFilename);
                }

                // Also changes the caller's list. The Contains check keeps repeated calls from
                // adding System.ComponentModel twice.
                if (!usingNamespaces.Contains("System.ComponentModel"))
                {
                    usingNamespaces.Add("System.ComponentModel");
                }

                var sourcePath = "";
                if (!String.IsNullOrEmpty(newProjectName))
                {
                    sourcePath = GetSourcePath(newProjectName, revisionManager.GetCurrentRevisionItem().From.ToString());
                }
                else
                {
                    sourcePath = GetSourcePath(projectName, revisionManager.GetCurrentRevisionItem().From.ToString());
                }

                // Example: class AllRuleBases, project SS2_1, revision From 201401 with
                // description R1 gives
                // ...\Source\SS2_1\201401\GeneratedSource\AllRuleBases_SS2_1_R1.cs.
                var csPath = sourcePath + _ruleClassName + "_" + projectName + "_" + revisionManager.GetCurrentRevisionItem().RevisionDescription + ".cs";

                Console.WriteLine("Make " + csPath);
                BuildCSharp(
                    ruleEngine.RulebaseManager, csPath, _ruleClassName, "Scripting", string.Empty, usingNamespaces);

                // In precompile mode only the source file is produced. No rulebase dll is compiled
                // here.
                if (!RuleService.IsPrecompileMode)
                {
                    var rulebaseAssemblyFilename = GetRulebaseAssemblyName(projectName, revisionManager.GetCurrentRevisionItem().RevisionDescription);
                    // Same in-use check as for interfaces. When the dll is locked, the compile is
                    // skipped and the previous dll is kept.
                    if (FileInUse(rulebaseAssemblyFilename) == false)
                    {
                        CodeDomCompiler.CompileAssembly(
                            new[] { csPath }, rulebaseAssemblyFilename, EnumCodeDomCompiler.CSharp, references.ToArray());
                    }
                    else
                    {
                        Console.WriteLine("Skip compile " + Path.GetFileName(rulebaseAssemblyFilename) + " because it's in use by another process!");
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error in: RuleService.LoadRulebasesFromDictionary(...)");
                Console.WriteLine(e.Message);
                for (Exception innerEx = e.InnerException; innerEx != null; innerEx = innerEx.InnerException)
                {
                    Console.WriteLine(" (" + innerEx.Message + ")");
                }

                throw new Exception("Error in compiling Rules.", e);
            }
        }


        /// <summary>
        /// Writes C# for every rulebase in the manager into one class, in the given namespace. If
        /// the generator's context is not a CodeGenContextCSharp, nothing is written.
        /// </summary>
        private void BuildCSharp(RulebaseManager rm, string csPathWithName, string typeName, string nameSpace, string description, IList<string> namespaces)
        {
            CodeGeneratorCSharp codeGenerator = new CodeGeneratorCSharp("", null);
            CodeGenContextCSharp codeGenContext = codeGenerator.CodeGenContext as CodeGenContextCSharp;
            if (codeGenContext != null)
            {
                codeGenContext.ClassName = typeName;
                codeGenContext.Namespace = nameSpace;
                codeGenContext.RulebaseDescription = description;
                codeGenContext.GeneratorVersion = 2;
                foreach (var namespce in namespaces)
                {
                    codeGenContext.UsingNamespaces.Add(namespce);
                }

                // The type lookup caches are initialized from the final using list before
                // generation, so type names in rules resolve against those namespaces.
                Scope.InitializeTypeLookupCaches(codeGenContext.UsingNamespaces);
                // Opening the StreamWriter overwrites any existing file at this path, and Close
                // flushes the generated code to disk.
                codeGenContext.CodeWriter = new StreamWriter(csPathWithName);
                codeGenerator.Generate(rm);
                codeGenContext.CodeWriter.Close();
            }
        }

        /// <summary>
        /// Static, so it is shared by all instances. Only CompileInterfaces assigns it.
        /// </summary>
        public static string SourceFilesPath { get; set; }

        /// <summary>
        /// Returns &lt;assembly folder&gt;\Rulebase\Bin and creates its Source and Xml subfolders
        /// on every call, so callers can write into them without further checks.
        /// </summary>
        public static string GetTempPath()
        {
            var tempPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"Rulebase\Bin");
            var tempSource = tempPath + @"\Source";
            if (!Directory.Exists(tempSource))
            {
                Directory.CreateDirectory(tempSource);
            }

            var tempXml = tempPath + @"\Xml";
            if (!Directory.Exists(tempXml))
            {
                Directory.CreateDirectory(tempXml);
            }

            return tempPath;
        }

        /// <summary>
        /// Example: (SS2_1, 201401) gives &lt;bin&gt;\Source\SS2_1\201401\GeneratedSource\ and
        /// creates it when missing. The trailing separator lets callers append file names directly.
        /// </summary>
        public static string GetSourcePath(string projectName, string revisionFrom)
        {
            var tempPath = GetTempPath();
            var sourcePath = Path.Combine(tempPath, @"Source\" + projectName + @"\" + revisionFrom + @"\GeneratedSource\");
            if (!Directory.Exists(sourcePath))
            {
                Directory.CreateDirectory(sourcePath);
            }
            return sourcePath;
        }


        /// <summary>
        /// Same layout as GetSourcePath but one level up, without GeneratedSource. It is created
        /// when missing.
        /// </summary>
        public static string GetVSProjectPath(string projectName, string revisionFrom)
        {
            var tempPath = GetTempPath();
            var sourcePath = Path.Combine(tempPath, @"Source\" + projectName + @"\" + revisionFrom + @"\");
            if (!Directory.Exists(sourcePath))
            {
                Directory.CreateDirectory(sourcePath);
            }
            return sourcePath;
        }

        /// <summary>
        /// Writes an SDK-style project next to the given source folder and returns its path. Any
        /// existing project file of the same name is deleted first, so the file always matches the
        /// current references.
        /// </summary>
        public static string CreateProjectFile(string assemblyNameWithRevision, List<string> references, string sourcePath)
        {
            var vsProjectPath = Path.Combine(sourcePath, Path.GetFileNameWithoutExtension(assemblyNameWithRevision) + ".csproj");

            var csprojFile = new FileInfo(vsProjectPath);
            if (csprojFile.Exists)
            {
                csprojFile.Delete();
            }

            // Runtimes with major version above 5 target net10.0. Others, such as .NET Framework,
            // where Environment.Version.Major is 4, target net48.
            var targetFramework = Environment.Version.Major > 5 ? "net10.0" : "net48";

            var sb = new StringBuilder();
            sb.AppendLine("<Project Sdk=\"Microsoft.NET.Sdk\">");
            sb.AppendLine("    <PropertyGroup>");
            sb.AppendLine($"        <TargetFramework>{targetFramework}</TargetFramework>");
            sb.AppendLine("        <AppendTargetFrameworkToOutputPath>false</AppendTargetFrameworkToOutputPath>");
            // Three levels up from the project folder. For a project in Source\<name>\<folder>,
            // this is Rulebase\Bin.
            sb.AppendLine("        <OutputPath>..\\..\\..</OutputPath>");
            sb.AppendLine("        <UseCommonOutputDirectory>true</UseCommonOutputDirectory>");
            // Generated code is compiled with the STATIC_RULES symbol defined.
            sb.AppendLine("        <DefineConstants>$(DefineConstants);STATIC_RULES</DefineConstants>");
            sb.AppendLine("    </PropertyGroup>");
            sb.AppendLine("   <ItemGroup>");
            // Only older runtimes get an explicit Microsoft.CSharp reference.
            if (Environment.Version.Major < 5)
            {
                sb.AppendLine("       <Reference Include = \"Microsoft.CSharp\" />");
            }
            foreach (var reference in references)
            {
                sb.AppendLine($"       <Reference Include = \"{reference} \" />");
            }
            sb.AppendLine("   </ItemGroup>");

            sb.AppendLine("</Project>");
            var projectText = sb.ToString();

            SaveSourceFile(vsProjectPath, projectText);

            return vsProjectPath;
        }

        /// <summary>
        /// Returns true only when opening the path throws an IOException. Otherwise it creates the
        /// file if needed, then deletes it, so a false result leaves no file at that path. Other
        /// exception types are not caught.
        /// </summary>
        private static bool FileInUse(string path)
        {
            try
            {
                using (var stream = new FileStream(path, FileMode.OpenOrCreate))
                {
                    // This just creates the file and closes it, in case it didn't exist
                }
                File.Delete(path);
                return false;
            }
            catch (IOException e)
            {
                Console.WriteLine("File in Use: " + path);
                Console.WriteLine(e.Message);
                return true;
            }
        }

        /// <summary>
        /// Overwrites the file with the given text. An existing read-only file is left untouched
        /// and only a warning is printed.
        /// </summary>
        public static void SaveSourceFile(string fileNameAndPath, string source)
        {
            var indexFile = new FileInfo(fileNameAndPath);
            if (indexFile.Exists && indexFile.IsReadOnly)
            {
                System.Console.WriteLine("Warning: Can't save file '" + indexFile.Name + "'. It's read-only.");
                return;
            }
            using (StreamWriter sw = File.CreateText(fileNameAndPath))
            {
                sw.Write(source);
                sw.Flush();
                sw.Close();
            }
        }

        /// <summary>
        /// Reads the whole file as text. Failures are printed and rethrown unchanged.
        /// </summary>
        public static string OpenSourceFile(string fileNameAndPath)
        {
            string sourceCode;
            try
            {
                using (var fs = new FileStream(fileNameAndPath, FileMode.Open, FileAccess.Read))
                {
                    using (TextReader tr = new StreamReader(fs))
                    {
                        sourceCode = tr.ReadToEnd();
                    }

                    fs.Close();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw;
            }

            return sourceCode;
        }

        public void LoadReferencesInAppDomain(List<string> references)
        {
            LoadReferences(references);
        }

        /// <summary>
        /// Each reference is resolved relative to the folder of the executing assembly, and missing
        /// files are skipped. The first exception stops the loop, so the remaining references stay
        /// unloaded, and only one failure line is printed.
        /// </summary>
        public static void LoadReferences(List<string> references)
        {
            try
            {
                var currentPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                foreach (var reference in references)
                {
                    var filename = Path.Combine(currentPath, reference);
                    if (File.Exists(filename))
                    {
                        Assembly.LoadFrom(filename);
                    }
                }
            }
            catch (Exception)
            {
                Console.WriteLine("LoadAssemblies failed !");
            }
        }

        /// <summary>
        /// Builds an engine whose compile options always emit trace code and exception handling.
        /// Production binding is set as requested.
        /// </summary>
        public static RuleEngine NewRuleEngine(bool bindRulesForProduction)
        {
            return new RuleEngine()
                   {
                       CompileOptions =
                       {
                           // Always emit trace and exception handling codes. We may not use
                           // it but we want to prepare the capability.
                           EmitTraceCode = true,
                           EmitExceptionHandling = true,
                           BindRulesForProduction = bindRulesForProduction
                       }
                   };
        }
    }
}
