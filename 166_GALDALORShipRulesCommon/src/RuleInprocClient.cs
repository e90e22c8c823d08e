namespace GALDALOR.ShipRules.Common
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading.Tasks;

    using System.Xml;
    using System.Xml.Serialization;

    using GALDALOR.Common;
    using GALDALOR.ShipRules.Common.Assemblies;
    using GALDALOR.ShipRules.Common.Compiler;
    using GALDALOR.ShipRules.Common.Model;

    using Weldetec.TaskExecution;

    /// <summary>
    /// In-process client that loads a rule project, or a precompiled tasks assembly, and runs tasks
    /// and rules through one RuleService.
    /// </summary>
    public class RuleInprocClient
    {
        private object _classes;
        private Assembly _assemblyTasks;
        private Dictionary<string, Type> _taskCache;
        public RuleService RuleService
        {
            get;
            private set;
        }

        public dynamic Rules { get; private set; }

        public dynamic Classes
        {
            get { return _classes; }
            private set { _classes = value; }
        }
        public dynamic Enums { get; private set; }

        public int RuleEdition { get; set; }

        public RuleInprocClient()
        {
            RuleService = new RuleService();
            Rules = new AllRulebases(this);
            Enums = new RuleInterfaceEnums();
        }

        /// <summary>
        /// Loades the tables and the interface classes used in a rule base.
        /// </summary>
        /// <param name="pathAndName">Path and name of the project.</param>
        public void LoadRuleProject(string pathAndName)
        {
            try
            {
                // Interfaces, tables and rule bases are registered with RuleService from the
                // project's path lists before their contents are loaded.
                RuleClientProject project = new RuleClientProject();
                project.OpenProject(pathAndName);

                RuleService.ProjectName = project.Name;
                RuleService.ProjectDirectory = Path.GetDirectoryName(pathAndName);

                this.LoadInterfaces(project.GetInterfacePaths());
                this.LoadTables(project.GetTablePaths());
                this.LoadRuleBases(project.GetRulebasePaths());


                //Load tables, interfaces and rule contents of all rule bases
                project.LoadAllRulebasesTablesAndInterfaces();
                // Rules is dynamic, so FunctionNames is resolved at run time and a misspelt member
                // only fails here.
                Rules.FunctionNames = project.GetConsequentNames();

                // With external interfaces the classes come from the assembly named by
                // RuleService; otherwise they are built from the class names in the project.
                if (RuleService.AreInterfacesExternal)
                {
                    this.Classes = GetInterfaceClasses(RuleService.ExternalInterfasesAssembly);
                }
                else
                {
                    this.Classes = new RuleInterfaceClasses(RuleService, project.GetInterfaceClassNames());
                }

                Enums.EnumTypes = project.GetInterfaceEnumNames();

                string interfaceAssemblyName = RuleServiceCompiler.GetInterfaceAssemblyName(RuleService.ProjectName);
                // The interface assembly is handed to Enums only if its file already exists on
                // disk. Otherwise Enums keeps no assembly name.
                if (System.IO.File.Exists(interfaceAssemblyName))
                {
                    Enums.InterfaceAssemblyName = interfaceAssemblyName;
                }
            }
            catch (Exception ex)
            {
                // Every failure is wrapped with the project path, and the original exception is
                // kept as the inner exception.
                throw new Exception("Error RuleInprocClient.LoadRuleProject: " + pathAndName, ex);
            }
        }

        /// <summary>
        /// Loads the rule project and binds its rules for production.
        /// </summary>
        /// <param name="pathAndName">Path and name of the project.</param>
        public void LoadRuleProjectForProduction(string pathAndName)
        {
            // The project is loaded first and only then flagged for production binding, so a
            // failed load leaves the flag unchanged.
            this.LoadRuleProject(pathAndName);
            RuleService.BindRulesForProduction = true;
        }

        /// <summary>
        /// Clears the collected error messages.
        /// </summary>
        public void ClearMessages()
        {
            RuleService.ErrorList.Clear();
        }

        /// <summary>
        /// Gets the name of the loaded assembly.
        /// </summary>
        /// <value>
        /// The name of the loaded assembly.
        /// </value>
        public string LoadedAssemblyName
        {
            get
            {
                return _assemblyTasks?.GetName()?.Name;
            }
        }

        /// <summary>
        /// Loads a precompiled assembly into this instance. This instance will use the export directory as default
        /// directory for project files.
        /// </summary>
        /// <param name="taskPathdll">absolute file/path to the precompiled tasks assembly.</param>
        /// <param name="rulebasePath">absolute file/path to the rulebase xml.</param>
        public void LoadPrecompiledProject(string taskPathdll, string rulebasePath)
        {
            this.LoadPrecompiledProject(taskPathdll, Path.GetFileNameWithoutExtension(rulebasePath), Path.GetDirectoryName(rulebasePath));
        }

        /// <summary>
        /// Loads a precompiled assembly into this instance. This instance will use the export directory as default
        /// directory for project files.
        /// </summary>
        /// <param name="taskPathdll">absolute file/path to the precompiled tasks assembly.</param>
        /// <param name="exportedProjectName">the name of the project.</param>
        /// <param name="projectDirectory">directory where the precompiled package resides.</param>
        public void LoadPrecompiledProject(string taskPathdll, string exportedProjectName, string projectDirectory)
        {
            // Precompiled loading needs precompile mode, and one client can hold only one tasks
            // assembly. Both checks throw before any state changes.
            if (!RuleService.IsPrecompileMode)
            {
                throw new ApplicationException();
            }

            if (this._assemblyTasks != null)
            {
                throw new ApplicationException();
            }

            // A fresh cache is created because cached types belong to the assembly loaded next.
            this._taskCache = new Dictionary<string, Type>();
            _assemblyTasks = AssemblyHelper.LoadFromFile(taskPathdll);

            // GetRuleInstance needs _assemblyTasks, so it must run after the load above.
            RuleService.RulesInstance = GetRuleInstance();

            RuleService.ProjectDirectory = projectDirectory;
            // The edition set on this client is passed on. It stays 0 unless the caller set
            // RuleEdition before this call.
            RuleService.CurrentRuleEdition = RuleEdition;

            RuleService.ProjectName = exportedProjectName;

            // wiring tasks assembly to interface assembly

            var reffedInterfaceAssembly = _assemblyTasks.GetReferencedAssemblies().Where(a => a.Name.Contains("ShipRules.RuleInterfaces")).FirstOrDefault();
            // The interface assembly is loaded into the same load context as the tasks assembly,
            // so the tasks resolve against the same interface types. If no such reference exists,
            // _classes keeps its current value.
            if (reffedInterfaceAssembly != null)
            {
                var assemblyLoadContext = System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(_assemblyTasks);
                var interfaceAssembly = assemblyLoadContext.LoadFromAssemblyName(reffedInterfaceAssembly);
                _classes = GetInterfaceClasses(interfaceAssembly);
            }
        }

        /// <summary>
        /// A factory for creating an instance of this class, using the given parameters.
        /// </summary>
        /// <param name="exportedProjectName">Name of the exported project.</param>
        /// <param name="ruleEditionYYYYMM">The rule edition yyyymm.</param>
        /// <param name="projectDirectory">The project directory.</param>
        /// <returns></returns>
        public static RuleInprocClient LoadPrecompiledProject(string exportedProjectName, int ruleEditionYYYYMM, string projectDirectory)
        {
            if (!RuleService.IsPrecompileMode)
            {
                throw new ApplicationException();
            }

            // The assembly file name is derived from the project name and the edition, and the
            // edition must be set before loading.
            string assemblyName = RuleServiceCompiler.GetPrecompiledTasksAssemblyName(exportedProjectName, ruleEditionYYYYMM);

            RuleInprocClient client = new RuleInprocClient();
            client.RuleEdition = ruleEditionYYYYMM;
            client.LoadPrecompiledProject(assemblyName, exportedProjectName, projectDirectory);

            return client;
        }

        /// <summary>
        /// Gets the interface classes from an interface dll
        /// </summary>
        /// <param name="interfaceDll"></param>
        /// <returns></returns>
        private object GetInterfaceClasses(string interfaceDll)
        {
            // AssemblyHelper loads the DLL; the call below takes care of registering it and
            // collecting its type names.
            Assembly interfaceAssembly = AssemblyHelper.LoadFromFile(interfaceDll);

            return this.GetInterfaceClasses(interfaceAssembly);
        }

        /// <summary>
        /// Gets the RuleInterfaceClasses from assemlby.
        /// </summary>
        /// <param name="interfaceAssembly">The interface assembly.</param>
        /// <returns></returns>
        private object GetInterfaceClasses(Assembly interfaceAssembly)
        {
            List<string> names = new List<string>();

            if (interfaceAssembly != null)
            {
                // The wrapped assembly is registered with RuleService before its type names are
                // collected.
                RuleService.RuleInterfacesAssembly = new AssemblyWrapper(interfaceAssembly, RuleService.InterfaceNamespace);
                // The result of this query is thrown away; the names list is filled only by the
                // loop below.
                interfaceAssembly.GetTypes().Select(p => p.FullName).Distinct().ToList();

                foreach (var type in interfaceAssembly.GetTypes())
                {
                    // Only the first occurrence of each full type name is kept, in the order
                    // GetTypes returns them.
                    if (!names.Contains(type.FullName))
                    {
                        names.Add(type.FullName);
                    }
                }
            }

            // A null assembly still yields a RuleInterfaceClasses object, but with an empty name
            // list.
            return new RuleInterfaceClasses(RuleService, names);
        }

        /// <summary>
        /// Compiles and loads the task models described in the given scripting language file.
        /// </summary>
        /// <param name="taskModelSkriptFile">File describing task models in the scripting language.</param>
        public void LoadTaskModels(string taskModelSkriptFile)
        {
            // Once a tasks assembly is loaded, from a script or precompiled, further calls do
            // nothing.
            if (this._assemblyTasks != null)
            {
                return;
            }

            this._taskCache = new Dictionary<string, Type>();

            // The cache is reset before this check, so a throw in precompile mode still leaves an
            // empty cache behind.
            if (RuleService.IsPrecompileMode)
            {
                throw new ApplicationException("Use LoadPrecompiledProject instead");
            }

            // What edition do we build for?
            // - Determined by the 'if' directives of the model script file.

            FileInfo sourceFile = new FileInfo(Path.Combine(RuleService.ProjectDirectory, taskModelSkriptFile));
            // The script path is relative to the project directory.
            if (!sourceFile.Exists)
            {
                throw new FileNotFoundException("Task script not found.", sourceFile.FullName);
            }

            // The script is scanned line by line. "if"/"else" lines gate by edition, task source
            // lines are collected, and "Task = Run" ends the scan.
            List<string> taskSources = new List<string>();
            using (var sr = sourceFile.OpenText())
            {
                string line = sr.ReadLine();
                bool parseLines = false;
                bool useNextTaskSource = true;

                while (line != null)
                {
                    line = line.Trim();

                    if (line.StartsWith("if"))
                    {
                        int year;
                        // The edition is read from all digits on the line put together. With no
                        // digits the year becomes 0, so the branch always matches.
                        int.TryParse(new string(line.Where(Char.IsDigit).ToArray()), out year);

                        // Did client set specific edition ?
                        if (RuleEdition == 0)
                        {
                            throw new Exception("No rule revision set as input to RuleInprocClient.");
                        }

                        // Example: with RuleEdition 202301 and "if (edition >= 202107)", the
                        // branch is taken. With "202401" the following sources are skipped until
                        // an else.
                        if (RuleEdition >= year)
                        {
                            parseLines = true;
                        }
                        else
                        {
                            useNextTaskSource = false;
                        }
                    }
                    if (line.StartsWith("else"))
                    {
                        // An else is only checked if no earlier branch matched. Once a branch has
                        // matched, every later else disables the following sources.
                        if (!parseLines)
                        {
                            int year;
                            int.TryParse(new string(line.Where(Char.IsDigit).ToArray()), out year);
                            if (RuleEdition >= year)
                            {
                                parseLines = true;
                                useNextTaskSource = true;

                            }
                        }
                        else
                        {
                            useNextTaskSource = false;
                        }
                    }
                    if ((line.StartsWith("taskArray[") || line.StartsWith("Service.BuildCSharp(")) && useNextTaskSource)
                    {
                        // The file is the text between the first pair of double quotes. Leading
                        // slashes are removed so Path.Combine does not treat it as a rooted path.
                        string model = line.Split('"')[1].TrimStart('/', '\\');
                        string path = Path.Combine(RuleService.ProjectDirectory, model);
                        taskSources.Add(Path.GetFullPath(path));
                    }
                    // Lines after the run statement are never read.
                    if (line.StartsWith("Task = Run"))
                    {
                        break;
                    }

                    line = sr.ReadLine();
                }
            }

            // All collected sources are compiled into a single assembly.
            this._assemblyTasks = RuleService.BuildCSharpTasks(taskSources);
        }

        /// <summary>
        /// Runs the task model with the specified entry task name and hands over the given parameters.
        /// </summary>
        /// <param name="entryTaskName">Name of the entry task.</param>
        /// <param name="parameters">Parameters to the entry task.</param>
        /// <returns></returns>
        public bool RunTaskModel(string entryTaskName, object[] parameters)
        {
            if (this._assemblyTasks == null)
            {
                throw new Exception("Task models not loaded.");
            }

            Type startTask;

            // Task types live in the "Scripting" namespace, and the prefix is added when missing.
            string startTaskName = entryTaskName.StartsWith("Scripting.") ? entryTaskName : "Scripting." + entryTaskName;

            // The cache is shared between threads, so lookup and insert happen under one lock.
            lock (_taskCache)
            {
                if (_taskCache.ContainsKey(startTaskName))
                {
                    startTask = _taskCache[startTaskName];
                }
                else
                {
                    startTask = this._assemblyTasks.GetType(startTaskName);
                    if (startTask == null)
                    {
                        throw new Exception("Can't find task '" + startTaskName + "' in assembly " + this._assemblyTasks.FullName);
                    }

                    this._taskCache.Add(startTaskName, startTask);
                }
            }

            MethodInfo method = startTask.GetMethod("RunLinkCompiled");
            int paramLength = parameters.Length;
            object[] paramArray = parameters;

            // If the method takes exactly one more parameter than was passed, RuleService is
            // appended as the trailing execution context.
            if (method.GetParameters().Length == paramArray.Length + 1)
            {
                // last parameter should be IExecutionContext.
                paramArray = paramArray.Concat(new object[] { this.RuleService }).ToArray();
            }

            bool result;
            try
            {
                result = (bool)method.Invoke(null, paramArray);
            }
            catch (TargetInvocationException tex)
            {
                if (tex.InnerException != null)
                {
                    // The reflection wrapper is removed so callers see the task's own exception.
                    // Rethrowing it this way resets its stack trace.
                    throw tex.InnerException;
                }
                else
                {
                    throw;
                }
            }
            catch (TargetParameterCountException tpcex)
            {
                throw new TargetParameterCountException("Parameter count mismatch for task model " + entryTaskName, tpcex);
            }

            // Values are copied back so that ref/out results written into paramArray reach the
            // caller's array. The appended context is left out.
            for (int i = 0; i < paramLength; i++)
            {
                parameters[i] = paramArray[i];
            }

            return result;
        }

        /// <summary>
        /// Sets the namespaces that ar referenced and that shall be used for LoadTaskModel.
        /// </summary>
        /// <param name="namespaces">Namespaces to use.</param>
        public void AddNameSpaces(List<string> namespaces)
        {
            RuleService.AddNameSpaces(namespaces);
        }

        /// <summary>
        /// Sets the referenced assembliess to be used for LoadTaskModel.
        /// </summary>
        /// <param name="references">full path and name of the dependant dlls</param>
        public void AddReferences(List<string> references)
        {
            foreach (var reference in references)
            {
                // Duplicate reference paths are ignored, matched exactly including case.
                if (!RuleService.References.Contains(reference))
                {
                    RuleService.References.Add(reference);
                }
            }
        }

        /// <summary>
        /// Builds and loads all assemblies of this rule project.
        /// </summary>
        /// <returns></returns>
        public bool BuildAndLoadAssemblies()
        {
            // An edition of 0 means none was set, and the build then uses the RuleService default
            // overload.
            if (this.RuleEdition != 0)
            {
                return this.RuleService.BuildAndLoadAssemblies(this.RuleEdition, null);
            }
            else
            {
                return this.RuleService.BuildAndLoadAssemblies();
            }
        }

        /// <summary>
        /// Evaluates the given data against the rule base.
        /// </summary>
        /// <param name="data">Data to validate.</param>
        public void EvaluateProductionRules(object data)
        {
            try
            {
                RuleService.EvaluateProductionRules(data);
            }
            catch (Exception ex)
            {
                // The inner message is repeated in the wrapper text, and the original exception is
                // kept as the inner exception.
                throw new Exception("Error RuleInprocClient.EvaluateProductionRules: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Evaluates the given data against the specified rule and returns the results.
        /// </summary>
        /// <param name="functionName">Name(Path) of the rule to evaluate - this has to be of the form PackageName.RuleName .</param>
        /// <param name="args">Data to validate.</param>
        public bool EvaluateRule(string functionName, object[] args)
        {
            try
            {
                return RuleService.EvaluateRule(functionName, args);
            }
            catch (Exception ex)
            {
                throw new Exception("Error RuleInprocClient.EvaluateRule: " + ex.Message, ex);
            }
        }

        public bool IsClassInAssembly(string functionName)
        {
            if (this._assemblyTasks == null)
            {
                throw new Exception("Task models not loaded.");
            }

            string endTaskName = functionName.StartsWith("Scripting.") ? functionName : "Scripting." + functionName;

            // Only checks that the type exists; the type cache is neither read nor filled.
            return this._assemblyTasks.GetType(endTaskName) != null;
        }

        public ParameterInfo[] GetTaskParameters(string functionName)
        {
            if (this._assemblyTasks == null)
            {
                throw new Exception("Task models not loaded.");
            }

            Type startTask;

            string startTaskName = functionName.StartsWith("Scripting.") ? functionName : "Scripting." + functionName;

            lock (_taskCache)
            {
                if (_taskCache.ContainsKey(startTaskName))
                {
                    startTask = _taskCache[startTaskName];
                }
                else
                {
                    startTask = this._assemblyTasks.GetType(startTaskName);
                    if (startTask == null)
                    {
                        throw new Exception("Can't find task '" + startTaskName + "' in assembly " + this._assemblyTasks.FullName);
                    }

                    this._taskCache.Add(startTaskName, startTask);
                }
            }

            // Initialize the task package
            var taskProperty = startTask.GetRuntimeProperty("Rules").GetValue(null);

            return startTask.GetMethod("RunLinkCompiled").GetParameters();
        }

        public object GetRuleInstance()
        {
            if (this._assemblyTasks == null)
            {
                throw new Exception("Task models not loaded.");
            }

            // pick up instance for old projects without AllRulebasesClass, mainly for test projects
            var type = this._assemblyTasks.GetType("Scripting.AllRuleBases");

            // Returns null when the assembly has no Scripting.AllRuleBases type.
            if (type == default(Type))
            {
                return null;
            }

            // The type must expose a static Instance property; without one, GetProperty returns
            // null and the call chain throws.
            var propInstance = type
                .GetProperty("Instance")
                .GetValue(null);

            return propInstance;
        }

        private void LoadInterfaces(string[] interfaceNames)
        {
            foreach (
                string allowedInterface in interfaceNames)
            {
                RuleService.LoadInterface(allowedInterface);
            }
        }

        private void LoadTables(string[] tableNames)
        {
            foreach (string allowedTable in tableNames)
            {
                RuleService.LoadTable(allowedTable);
            }
        }

        private void LoadRuleBases(string[] rulebaseNames)
        {
            RuleService.LoadRuleBases(rulebaseNames);
        }

        /// <summary>
        /// Parameters are matched to context variables by the parameter name at the same position.
        /// paraInfo must be at least as long as parameters.
        /// </summary>
        public static void UpdateContextFromParameters(IExecutionContext context, object[] parameters, ParameterInfo[] paraInfo)
        {
            var variables = context.Variables;
            for (int i = 0; i < parameters.Length; i++)
            {
                var pi = paraInfo[i];
                var contextvar = variables.FirstOrDefault(p => p.Name == pi.Name);
                {
                    // Variables that are not ContextVariable, or are missing, are left unchanged.
                    if (contextvar is ContextVariable)
                    {
                        (contextvar as ContextVariable).Value = parameters[i];
                    }
                }
            }
        }

        /// <summary>
        /// Hilfsmethode zur tiefen Kopie
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        private static object CopyObjectByXml(object source, Type toType)
        {
            if (source == null)
                return null;

            // A trailing '&' is removed because by-ref parameter types carry it in their name and
            // cannot be instantiated.
            dynamic result = toType.Assembly.CreateInstance(toType.FullName.TrimEnd('&'));
            string xml = "";

            // The source is serialized with its own type and read back as the target type. This
            // needs both types to map to compatible XML.
            XmlSerializer serializer = new XmlSerializer(source.GetType());
            using (StringWriter sw = new StringWriter())
            {
                using (XmlWriter writer = XmlWriter.Create(sw))
                {
                    serializer.Serialize(writer, source);
                    // The text is read while the writer is still open; XmlWriter may not have
                    // flushed yet, so the string can be cut short.
                    xml = sw.ToString();
                }
            }

            XmlSerializer serializer2 = new XmlSerializer(result.GetType());
            using (TextReader sr = new StringReader(xml))
            {
                result = serializer2.Deserialize(sr);
            }

            return result;
        }
    }
}
