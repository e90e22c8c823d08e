/*
 * Wraps a single RuleService behind a remotable client object, so a host can set up a rule
 * project, build a task model, run it and debug it. Each task the client creates is paired with a
 * TaskReference, stored in one dictionary keyed by the task's Oid. Later calls such as
 * breakpoints, conditionals, loops, compiled links and profiling find their task through that
 * dictionary. Service events come back through two private handlers, which update the references
 * and then fan out to either the ClientCallbacks object or the public events. The client also
 * copies context variables into DataObjectReference trees for display, and writes the startup and
 * task-model scripts used for export.
 */
using Weldetec.TaskExecution;
using GALDALOR.BRIX.TaskExecution;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using GALDALOR.ShipRules.Common.Compiler;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// Derives from MarshalByRefObject, so callers in another application domain work through a
    /// proxy to this one instance rather than receiving a serialized copy; together with the null
    /// lifetime lease this lets a host hold it for the whole domain lifetime.
    /// </summary>
    public class RuleServiceClient : MarshalByRefObject
    {
        /// <summary>
        /// Maps a task Oid to its TaskReference and is the single lookup used by every Create*,
        /// breakpoint, event and profiling method. A reference that was never registered here
        /// causes a KeyNotFoundException in indexer lookups, or a silent skip in the TryGetValue
        /// lookups.
        /// </summary>
        private readonly Dictionary<Guid, TaskReference> _taskReferenceList = new Dictionary<Guid, TaskReference>();
        /// <summary>
        /// CreateCompiledLinks fills this hierarchy with "Create&lt;Class&gt;" script tasks,
        /// DiagramClassAddToRoot copies them in front of the main root, and WriteTaskModelScript
        /// reads it to build the revision dictionary. ClearAllTasks does not empty it; only
        /// DiagramClassClear does.
        /// </summary>
        private readonly CompositeTask _diagramClassRootTask = new Run(); // Completely independent  task hierarchy for compiled links

        private RuleService _ruleService;
        /// <summary>
        /// Captured by RunRuleService and passed to the service before each run, so the value from
        /// the latest call is the one used.
        /// </summary>
        private bool _waitForJobToComplete;
        /// <summary>
        /// One long-lived writer; SetConsoleOut only swaps the client buffer it forwards to, so
        /// redirecting again does not create a new writer.
        /// </summary>
        private readonly ServerStringWriter _consoleOutBuffer = new ServerStringWriter();

        /// <summary>
        /// Variable names left out of every context copy made by CopyContext; the match is exact
        /// and case-sensitive.
        /// </summary>
        private string[] skipContextVariableList = new string[] { "ErrorList", "InterfaceExecutionEngine", "Rules", "_nCompletedTasks_" };

        /// <summary>
        /// Creates the service at once, so RuleService is non-null for any client built through
        /// this constructor, including those from NewClient.
        /// </summary>
        public RuleServiceClient()
        {
            CreateRuleService();
        }

        /// <summary>
        /// Links the client and its callbacks both ways before returning. Event handling checks
        /// ClientCallbacks first, so a client from here reports jobs and breaks through the
        /// callbacks rather than through the public events.
        /// </summary>
        public static RuleServiceClient NewClient(out RuleServiceClientCallbacks clientCallbacks)
        {
            var client = new RuleServiceClient();
            clientCallbacks = new RuleServiceClientCallbacks() { RuleServiceClient = client };
            client.ClientCallbacks = clientCallbacks;
            return client;
        }

        /// <summary>
        /// Builds the client exactly as NewClient does and hands back the same callbacks object.
        /// </summary>
        public static RuleServiceClient NewClientInAppDomain(string appDomain, ref AppDomain domain, out RuleServiceClientCallbacks clientCallbacks)
        {
            return NewClient(out clientCallbacks);
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.Infrastructure)]
        public override object InitializeLifetimeService()
        {
            // This causes the object to live until the AppDomain exits
            return null;
        }

        /// <summary>
        /// Returns the field as is and never creates a service, unlike RootTask and the Create*
        /// methods. Members that go through this property rely on the constructor having created
        /// one.
        /// </summary>
        public RuleService RuleService
        {
            get { return _ruleService; }
        }

        public RuleServiceClientCallbacks ClientCallbacks { get; set; }

        /// <summary>
        /// Registers the service's root Run in the reference dictionary on first use, then returns
        /// the stored entry with its Oid and the name "RootTask" set again. Every call therefore
        /// yields the same TaskReference instance, and after ClearAllTasks empties the dictionary
        /// the next access registers it again.
        /// </summary>
        public TaskReference RootTask
        {
            get
            {
                if (_ruleService == null) CreateRuleService();
                // TryGetValue is only the existence test; the entry is re-read from the dictionary
                // so the same path serves both the newly added and the existing case.
                if (!_taskReferenceList.TryGetValue(_ruleService.Task.Oid, out var taskRef))
                    _taskReferenceList.Add(_ruleService.Task.Oid, new TaskReference(_ruleService.Task, null));
                taskRef = _taskReferenceList[_ruleService.Task.Oid];
                taskRef.TaskOid = _ruleService.Task.Oid;
                taskRef.TaskName = "RootTask";
                return taskRef;
            }
        }

        /// <summary>
        /// Same lazy registration as RootTask, but for the separate diagram-class hierarchy, which
        /// is keyed by its own Oid and named "ClassRootTask".
        /// </summary>
        private TaskReference DiagramClassRootTask
        {
            get
            {
                if (_ruleService == null) CreateRuleService();
                if (!_taskReferenceList.TryGetValue(_diagramClassRootTask.Oid, out var taskRef))
                    _taskReferenceList.Add(_diagramClassRootTask.Oid, new TaskReference(_diagramClassRootTask, null));
                taskRef = _taskReferenceList[_diagramClassRootTask.Oid];
                taskRef.TaskOid = _ruleService.Task.Oid;
                taskRef.TaskName = "ClassRootTask";
                return taskRef;
            }
        }


        /// <summary>
        /// Removes only the tasks from the diagram hierarchy; their entries in the reference
        /// dictionary and the cached DiagramScriptClass objects stay.
        /// </summary>
        public void DiagramClassClear()
        {
            _diagramClassRootTask.Items.Clear();
        }

        /// <summary>
        /// Prepends every diagram-class task to the main root while keeping their order, so the
        /// generated "Create..." tasks run before the existing model tasks when the root runs in
        /// sequence.
        /// </summary>
        public void DiagramClassAddToRoot()
        {
            ICompositeTask rootClient = (RootTask.Task as ICompositeTask);
            ICompositeTask rootDiagram = (DiagramClassRootTask.Task as ICompositeTask);

            // Reversing first and then inserting each at index 0 restores the original order: with
            // diagram items [A, B] the reversed list is [B, A]; inserting B then A at the front
            // gives [A, B, existing...].
            List<Task> reverse = new List<Task>();
            foreach (Task item in rootDiagram.Items)
            {
                reverse.Insert(0, item);
            }
            foreach (var item in reverse)
            {
                rootClient.Items.Insert(0, item);
            }

        }

        /// <summary>
        /// Routes Console output into the client's text buffer through the shared
        /// ServerStringWriter, so every Console.WriteLine in this class, such as the error
        /// messages, reaches the client.
        /// </summary>
        public void SetConsoleOut(ClientTextBuffer buffer)
        {
            // When the process command line contains "/Export", the console is left untouched and
            // output keeps going to the original stream.
            if (!System.Environment.CommandLine.Contains("/Export"))
            {
                _consoleOutBuffer.ClientBuffer = buffer;
                System.Console.SetOut(_consoleOutBuffer);
            }
        }

        /// <summary>
        /// Creates the service on demand, so namespaces can be added before anything else touches
        /// the service.
        /// </summary>
        public void AddUsing(string nameSpace)
        {
            if (_ruleService == null) CreateRuleService();
            _ruleService.AddNameSpace(nameSpace);
        }

        /// <summary>
        /// Each element is cast to string by the foreach, so a non-string element throws
        /// InvalidCastException part-way, after the earlier names were already added.
        /// </summary>
        public void AddNamespaces(ICollection namespaces)
        {
            foreach(string nameSpace in namespaces)
            {
                AddUsing(nameSpace);
            }
        }

        public List<string> GetNamespaces()
        {
            return _ruleService.GetNamespaces();
        }
        public void FindNamespaces(string filePathAndName)
        {
            _ruleService.FindNamespaces(filePathAndName);
        }

        /// <summary>
        /// Adds the assembly name only when the reference list does not already hold an identical
        /// string; the comparison is ordinal, so names differing only in case or path form are both
        /// kept.
        /// </summary>
        public void AddReference(string assemblyName)
        {
            if (!this.RuleService.References.Contains(assemblyName))
                this.RuleService.References.Add(assemblyName);
        }

        /// <summary>
        /// Non-string elements throw InvalidCastException from the foreach cast; names before the
        /// failing one stay added.
        /// </summary>
        public void AddReferences(ICollection assemblyNames)
        {
            foreach(string assemblyName in assemblyNames)
            {
                AddReference(assemblyName);
            }
        }

        public List<string> GetReferences()
        {
            return this.RuleService.References;
        }

        public List<string> GetAllReferences()
        {
            return this.RuleService.GetAllReferences();
        }

        public List<string> GetAllNamespaces()
        {
            // Uses the null-conditional operator, so it returns null instead of throwing when
            // there is no service; GetAllReferences just above has no such guard.
            return this.RuleService?.GetAllNamespaces();
        }

        /// <summary>
        /// Returns the service's build result; compiler details are then available through
        /// CompilerStatus.
        /// </summary>
        public bool BuildAndLoadAssemblies()
        {
            return _ruleService.BuildAndLoadAssemblies();
        }

        public CompilerStatus CompilerStatus
        {
            get { return this.RuleService.CompilerStatus; }
        }

        public string ExternalInterfasesAssembly
        {
            get { return RuleService?.ExternalInterfasesAssembly; }
        }

        /// <summary>
        /// Unlike LoadInterfaces, this creates the service first if needed, and it loads one
        /// interface file.
        /// </summary>
        public void AddRuleInterface(string interfaceFile)
        {
            if (_ruleService == null) CreateRuleService();
            _ruleService.LoadInterface(interfaceFile);
        }

        public void ClearRuleBases()
        {
            this.RuleService.ClearRuleBases();
        }

        /// <summary>
        /// Loads the interfaces one by one in array order; an exception from one stops the loop and
        /// the earlier ones remain loaded.
        /// </summary>
        public void LoadInterfaces(string[] interfaceNames)
        {
            foreach (string interfaceName in interfaceNames)
            {
                this.RuleService.LoadInterface(interfaceName);
            }
        }

        /// <summary>
        /// Loads tables one by one in array order; a failure stops the loop with the earlier tables
        /// already loaded.
        /// </summary>
        public void LoadTables(string[] tableNames)
        {
            foreach (string table in tableNames)
            {
                this.RuleService.LoadTable(table);
            }
        }

        public void LoadRuleBases(string[] rulebaseNames)
        {
            this.RuleService.LoadRuleBases(rulebaseNames);
        }


        /// <summary>
        /// Creates a rule object, or an array of them when count is above 1, under varName, and
        /// then optionally overwrites the variable with a value parsed from text. The parsed value
        /// replaces the created object in the context. In the array case, the "ItemN" entries made
        /// by AddRuleVariableArrayToContext stay.
        /// </summary>
        public void AddRuleVariableToContext(string typeNameSpaceAndName, string varName, string value, int count)
        {
            object obj = null;
            // A count of 0 or 1, including negative values, produces a single object rather than
            // an array.
            if (count <= 1)
                obj = AddRuleVariableToContext(typeNameSpaceAndName, varName);
            else
                obj = AddRuleVariableArrayToContext(typeNameSpaceAndName, varName, count);

            // An empty value keeps the freshly created object (or array) as the variable's value.
            if (value.Length > 0)
            {
                // Only a created object that is exactly a double is parsed as a number. For an
                // array the object is object[], so the text is stored as a plain string.
                if (obj.GetType() == typeof(double))
                {
                    // TryParse's result is ignored: text that does not parse stores 0.0. Invariant
                    // culture means "1.5" gives 1.5 while "1,5" gives 0.0.
                    double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double doubleValue);
                    _ruleService.TaskExecutionContext[varName] = doubleValue;
                }
                else if (obj.GetType() == typeof(int) || obj.GetType() == typeof(int) || obj.GetType() == typeof(long) || obj.GetType() == typeof(short))
                {
                    // long and short targets are parsed and stored as int too. Text outside the
                    // int range or not an integer stores 0, so "3.7" stores 0.
                    int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int longValue);
                    _ruleService.TaskExecutionContext[varName] = longValue;
                }
                else
                {
                    // Any other created type is replaced by the raw string itself.
                    _ruleService.TaskExecutionContext[varName] = value;
                }
            }
            // Runs after the value is set, so the callbacks copy the context with the final value
            // in place.
            if (ClientCallbacks != null)
            {
                ClientCallbacks.CopyContext();
            }
            
        }

        /// <summary>
        /// Creates an object from a type name through DynamicTypeHelper and stores it under
        /// varName, replacing any earlier value of that name. Any exception is printed and turns
        /// into a null return, and then no variable is stored.
        /// </summary>
        public object AddRuleVariableToContext(string typeNameSpaceAndName, string varName)
        {
            try
            {
                if (ClientCallbacks != null)
                {
                    // Drops the callbacks' cached context copy before the context changes.
                    ClientCallbacks.ContextCopy = null;
                }

                if (_ruleService == null) CreateRuleService();
                object typeObj = DynamicTypeHelper.CreateRuleObject(typeNameSpaceAndName);
                _ruleService.TaskExecutionContext[varName] = typeObj;
                return typeObj;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error Adding variable: " + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Stores count separately created objects both as individual variables and as one object[]
        /// under varName. For example, varName "plate" with count 2 gives "plateItem0",
        /// "plateItem1" and "plate" holding both.
        /// </summary>
        public object AddRuleVariableArrayToContext(string typeNameSpaceAndName, string varName, int count)
        {
            try
            {
                if (ClientCallbacks != null)
                {
                    ClientCallbacks.ContextCopy = null;
                }

                if (_ruleService == null) CreateRuleService();
                // A count of 0 yields an empty array; a negative count throws OverflowException,
                // which the catch turns into a printed message and a null return.
                object[] obj = new object[count];
                for (int i = 0; i < count; i++)
                {
                    object typeObj = DynamicTypeHelper.CreateRuleObject(typeNameSpaceAndName);
                    _ruleService.TaskExecutionContext[varName + "Item" + i.ToString()] = typeObj;
                    obj[i] = typeObj;
                }
                _ruleService.TaskExecutionContext[varName] = obj;
                return obj;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error Adding variable: " + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Parses the script as a JavaScript expression with "Scripting" as the namespace path and
        /// evaluates it against a new, empty Context, so the script cannot see any variable of the
        /// rule service. On failure, message holds the exception text, the message and any inner
        /// message are printed, and null is returned.
        /// </summary>
        public static object GetClassFromScript(string script, out string message)
        {
            try
            {
                message = "";
                string[] fullNamespacePathArrayJS = { "Scripting" };

                GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript.JavaScriptExpression expression =
                    new GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript.JavaScriptExpression(
                         fullNamespacePathArrayJS);
                expression.Parse(script);

                GALDALOR.BRIX.Rules.Expressions.Context context = new GALDALOR.BRIX.Rules.Expressions.Context();

                return expression.Evaluate(context);
            }
            catch (Exception ep)
            {
                message = ep.Message;
                System.Console.WriteLine(ep.Message);
                if (ep.InnerException != null)
                {
                    System.Console.WriteLine(" (" + ep.InnerException.Message + ")");
                }
            }
            return null;
        }

        /// <summary>
        /// Stores a value in the service context, turning numeric text into a number first. For
        /// example, "42" and "1e3" become the doubles 42.0 and 1000.0, while "abc" stays a string.
        /// </summary>
        public void SetVariableValue(string variableName, object value)
        {
            if (_ruleService == null) CreateRuleService();

            if (ClientCallbacks != null)
            {
                ClientCallbacks.ContextCopy = null;
            }
 
            if (value is String)
            {
                try
                {
                    // Double is tried first with invariant culture, so an integer-looking string
                    // is also stored as a double, not as an int.
                    if (System.Double.TryParse(value as String, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double doubleValue))
                    {
                        value = doubleValue;
                    }
                    else if (int.TryParse(value as String, NumberStyles.Float, CultureInfo.InvariantCulture, out int longValue))
                    {
                        value = longValue;
                    }
                }
                catch (Exception)
                {
                    // Nothing to do
                }
            }
            // Writes the value whatever type it has. Non-string values and non-numeric strings are
            // stored unchanged.
            _ruleService.TaskExecutionContext[variableName] = value;
        }

        /// <summary>
        /// Returns null when no service exists instead of creating one. Otherwise the context
        /// indexer decides what an unknown name returns.
        /// </summary>
        public object GetVariableValue(string variableName)
        {
            if (_ruleService == null) return null;
            return _ruleService.TaskExecutionContext[variableName];
        }

        /// <summary>
        /// Searches loaded assemblies through DynamicTypeHelper, so types from rule assemblies are
        /// only found after they have been built and loaded.
        /// </summary>
        public Type GetTypeFromTypeName(string typeName)
        {
            return DynamicTypeHelper.GetTypeFromAssemblies(typeName);
        }

        /// <summary>
        /// Copies only the variables of the service's top-level context into a new tree, one child
        /// per variable. Contexts that do not support task-context derivation return null.
        /// </summary>
        public DataObjectReference GetContextCopy()
        {
            if (!(this.RuleService.TaskExecutionContext is ITaskContextDerivation taskContextFilter))
            {
                // ValidationService.TaskExecutionContext may be a BRIX .Context that does not have a FindVariablesFiltered method
                // and contains a dynamic list of variables, not a class
                return null;
            }
            DataObjectReference CtxCopy = new DataObjectReference();
            CopyContext(CtxCopy, this.RuleService.TaskExecutionContext);
            return CtxCopy;
        }
 
        /// <summary>
        /// Builds one flat tree from the context of the given task and each enclosing context out
        /// to the outermost. Inner variables come first, so a name defined at several levels
        /// appears several times, innermost first.
        /// </summary>
        public DataObjectReference GetContextCopy(TaskReference reference, TaskExecutionEvent e)
        {
            ITaskContextDerivation currentContextFilter = _ruleService.TaskExecutionContext as ITaskContextDerivation;

            if (currentContextFilter == null)
            {
                // ValidationService.TaskExecutionContext may be a BRIX .Context that does not have a FindVariablesFiltered method
                // and contains a dynamic list of variables, not a class
                return null;
            }
            DataObjectReference ctxCopy = new DataObjectReference();

            // FindTaskExecutionContext locates the context the task ran in; the loop stops when
            // OuterContext returns null.
            for (IExecutionContext currentContext = currentContextFilter.FindTaskExecutionContext(reference.Task);
                currentContext != null; currentContext = currentContext.OuterContext)
            {
                CopyContext(ctxCopy, currentContext);
            }

            return ctxCopy;
        }

        /// <summary>
        /// Linear, case-sensitive scan over the short skip list.
        /// </summary>
        bool SkipContextVariable(string var)
        {
            foreach (string s in skipContextVariableList)
            {
                if (var == s) return true;
            }
            return false;
        }
          
        /// <summary>
        /// Adds one child per non-skipped variable and expands its object graph through
        /// CopyChildPropertyRecursive. A variable with a null value is kept, marked "&lt;Object not
        /// valid&gt;" and not expanded.
        /// </summary>
        private void CopyContext(DataObjectReference parent, IExecutionContext currentContext)
        {
            if (currentContext.Variables == null) return;

            foreach (IContextVariable var in currentContext.Variables)
            {
                // Skipped names add no child at all, so they are invisible in every copy.
                if (SkipContextVariable(var.Name)) continue;

                var varRef = new DataObjectReference();
                varRef.Name = var.Name;
                parent.Children.Add(varRef);
                if (var.Value != null)
                {
                    varRef.Value = var.Value.ToString();
                    varRef.VarObject = var.Value;
                    varRef.Type = var.Value.GetType().ToString();
                    // When the variable's own type carries RuleInterfaceVisible, the expansion
                    // below shows only properties marked with that attribute; otherwise every
                    // public property is shown.
                    bool isRuleInterfaceVisible = IsRuleInterfaceVisible(varRef.VarObject.GetType());

                    // Each variable starts its own counter at 0, so the 100000 limit is counted
                    // per variable, not per copy.
                    var iVariableCount = 0;
                    CopyChildPropertyRecursive(isRuleInterfaceVisible, varRef, 0, ref iVariableCount);
                }
                else
                {
                    varRef.Value = "<Object not valid>";
                }

            }
        }

        /// <summary>
        /// Tests the type itself for the RuleInterfaceVisible attribute. Null counts as visible so
        /// callers may pass a type left null when a property value was unreadable; enums count as
        /// not visible.
        /// </summary>
        public static bool IsRuleInterfaceVisible(Type type)
        {
            if (type == null) return true;  // Done here to avoid null ref exception tweaks later
            if (type.IsEnum) return false;  // Enums are converted to string type later.
            // Only attributes applied directly to this type are read, so a subclass of a marked
            // type is not visible unless it is marked too.
            if (type.GetTypeInfo().CustomAttributes.Any(a => a.AttributeType == typeof(RuleInterfaceVisible)))
            {
                return true;
            }
            return false;

        }

        /// <summary>
        /// Looks up the public property by name on the parent type and checks only that property
        /// for RuleInterfaceVisible, without inherited attributes from overridden declarations.
        /// </summary>
        public static bool IsRuleInterfaceVisible(string attribName, System.Type parentType)
        {
            if (parentType.GetProperty(attribName).GetCustomAttributes(typeof(RuleInterfaceVisible), false).Length > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Deepest nesting level expanded below a context variable; the check runs before
        /// expansion, so levels 0 through 10 are expanded.
        /// </summary>
        private const int MAX_SCOPE_DEPTH = 10;
        /// <summary>
        /// Builds the display children of parent from its object: list elements under an "Items"
        /// node, or public properties otherwise, recursing one level deeper for each.
        /// isRuleInterfaceVisible switches filtering on: while false, everything is shown; once a
        /// type carrying the attribute is met, that and every deeper level shows only marked
        /// members.
        /// </summary>
        public static void CopyChildPropertyRecursive(bool isRuleInterfaceVisible, DataObjectReference parent, int depth, ref int iVariableCount)
        {
            // Depth and count limits come first, so a call past the limits adds nothing, not even
            // checks on parent.
            if (depth > MAX_SCOPE_DEPTH) return;
            if (iVariableCount > 100000) return;

            if (parent == null) return;
            if (parent.Value == null) return;
            if (parent.VarObject == null) return;
            // Stops at leaves: unreadable values, strings, MTable instances and System.Data types
            // get no children even though they have properties.
            if (parent.Value == "<not available>") return;
            if (parent.Type == typeof(string).FullName) return;
            if (parent.Type == "GALDALOR.Nauticus.Hull.Basis.ResultDB.MTable") return;
            if (parent.Type.StartsWith("System.Data")) return;


            // Names containing words such as Parent, Task or Service jump depth straight to the
            // limit. The node still lists its own direct children, but their recursive calls start
            // at 11 and return at once, so only one level is shown. For example, a "ParentHull"
            // node shows its properties but none of theirs.
            string var = parent.Name.ToUpper();
            if (var.Contains("Parent".ToUpper())) depth = MAX_SCOPE_DEPTH;
            else if (var.Contains("Task".ToUpper())) depth = MAX_SCOPE_DEPTH;
            else if (var.Contains("Document".ToUpper())) depth = MAX_SCOPE_DEPTH;
            else if (var.Contains("Child".ToUpper())) depth = MAX_SCOPE_DEPTH;
            else if (var.Contains("OpenXmlPackage".ToUpper())) depth = MAX_SCOPE_DEPTH;
            else if (var.Contains("Properties".ToUpper())) depth = MAX_SCOPE_DEPTH;
            else if (var.Contains("FontTablePart".ToUpper())) depth = MAX_SCOPE_DEPTH;
            else if (var.Contains("EmptyEnumerableSingleton".ToUpper())) depth = MAX_SCOPE_DEPTH;
            else if (var.Contains("AllRuleBases".ToUpper())) depth = MAX_SCOPE_DEPTH;
            else if (var.Contains("Service".ToUpper())) depth = MAX_SCOPE_DEPTH;

            // Number-format, DateTime and TimeSpan values are likewise shown one level deep and no
            // further.
            if (parent.Type == "System.Globalization.NumberFormatInfo") depth = MAX_SCOPE_DEPTH;
            else if (parent.Type.Contains("DateTime")) depth = MAX_SCOPE_DEPTH;
            else if (parent.Type.Contains("TimeSpan")) depth = MAX_SCOPE_DEPTH;

            Type varType = parent.VarObject.GetType();

            // Any IList, including arrays such as the object[] made by
            // AddRuleVariableArrayToContext, is shown by element instead of by property.
            IList list = parent.VarObject as IList;
            
            if ( list != null)
            {
                // Make children property Item[index]
                var parentDataRef = new DataObjectReference();
                // The "Items" node has no VarObject or Value, so it is never expanded by itself;
                // only its element children are.
                parentDataRef.Parent = parent;
                parentDataRef.Name = "Items";
                parentDataRef.Type = typeof(IList).Name;

                parent.Children.Add(parentDataRef);

                int iItem = 0;

                foreach (var item in list)
                {
                    // Items with index 0 to 30 are shown; the 32nd item ends the whole call, so a
                    // list of 50 shows 31 elements.
                    if (iItem > 30)
                    {
                        return;
                    }
                    var subVar = new DataObjectReference();

                    subVar.Parent = parentDataRef;
                    // A null element ends the whole list, and this detached error node is not
                    // added, so the elements after it are not shown either.
                    if (item == null)
                    {
                        subVar.Value = "Error: Item=null";
                        subVar.Type = "Error: Item=null";
                        return;
                    }
                    subVar.Name = "Item[" + iItem.ToString() + "]";
                    subVar.Type = item.GetType().ToString();
                    subVar.VarObject = item;

                    // Simple-typed elements are leaves: they get a display value but no recursion,
                    // and under filtering they appear only when their own type carries the
                    // attribute.
                    if (DataObjectReference.IsSimpleType(item.GetType()))
                    {
                        bool isItemRuleInterfaceVisible = true;
                        if (isRuleInterfaceVisible)
                        {
                            isItemRuleInterfaceVisible = IsRuleInterfaceVisible(item.GetType());
                        }
                        if (isItemRuleInterfaceVisible)
                        {
                            parentDataRef.Children.Add(subVar);
                            subVar.Value = DataObjectReference.ConvertToObjectType(item, item.GetType()).ToString();
                        }
                    }
                    else
                    {
                        parentDataRef.Children.Add(subVar);
                        // Once one element's type turns filtering on, the flag stays true for all
                        // later elements of the same list as well.
                        if (!isRuleInterfaceVisible)
                        {
                            isRuleInterfaceVisible = IsRuleInterfaceVisible(item.GetType());
                        }
                        CopyChildPropertyRecursive(isRuleInterfaceVisible, subVar, depth + 1, ref iVariableCount);
                    }
                    iItem++;
                }

            }
            else
            {
                // Make children properties, if available
                PropertyInfo[] propertyInfoArray = varType.GetProperties();

                // Terrible hack to avoid crasing when moving to .NET 5.
                // Different properties are evaluated when encountering DataRows
                if (parent.VarObject is System.Data.DataRow)
                {
                    // DataRow values stop here with no property children.
                    return;
                }

                for (var i = 0; i < propertyInfoArray.Count(); i++)
                {
                    PropertyInfo propertyInfo = propertyInfoArray[i];
                    var subVar = new DataObjectReference();
                    subVar.Name = propertyInfo.Name;
                    Type type = null;

                    var isPropertyRuleInterfaceVisible = true;
                    var doTraverse = true;
                    // Under filtering, each property is checked by name on the parent's runtime
                    // type; properties without the attribute are left out entirely.
                    if (isRuleInterfaceVisible)
                    {
                        isPropertyRuleInterfaceVisible = IsRuleInterfaceVisible(propertyInfo.Name, parent.VarObject.GetType());
                    }

                    // For a hidden property no getter is called; type stays null and subVar has no
                    // Value, so the recursive call below returns at its null-Value check without
                    // adding anything.
                    if (isPropertyRuleInterfaceVisible)
                    {
                        try
                        {
                            // Calling the getter can run arbitrary code and throw; the catches
                            // below turn failures into marker nodes instead of aborting the copy.
                            object value = propertyInfo.GetValue(parent.VarObject, null);        // The exception occures here
                            if (value != null)
                            {
                                subVar.Value = value.ToString();
                                type = value.GetType();

                                subVar.Type = type.ToString();
                                subVar.Parent = parent;
                                subVar.VarObject = value;
                                if (isPropertyRuleInterfaceVisible)
                                {
                                    parent.Children.Add(subVar);
                                }

                            }
                            else
                            {
                                // A null value is shown as "<not available>" and not expanded.
                                doTraverse = false;
                                subVar.Value = "<not available>";
                                subVar.Type = "<not available>";
                                if (isPropertyRuleInterfaceVisible)
                                {
                                    parent.Children.Add(subVar);
                                }
                            }
                        }
                        catch (System.Reflection.TargetInvocationException)
                        {
                            doTraverse = false;
                            subVar.Value = "<TargetInvocationException>";
                            subVar.Type = "<TargetInvocationException>";
                            // No need to go into depth here, since evaluations of this var always throws this exception
                            parent.Children.Add(subVar);
                            // A getter that throws TargetInvocationException ends the property
                            // loop for this object, so properties after it are not listed at all.
                            break;
                        }
                        catch (Exception)
                        {
                            // Any other exception marks just this property and the loop continues
                            // with the next.
                            doTraverse = false;
                            subVar.Value = "<not available>";
                            subVar.Type = "<not available>";
                            parent.Children.Add(subVar);
                        }
                    }
                    if (doTraverse)
                    {
                        // An unfiltered level turns filtering on for the subtree when the value's
                        // runtime type carries the attribute; a null type counts as visible.
                        if (!isRuleInterfaceVisible)
                        {
                            isRuleInterfaceVisible = IsRuleInterfaceVisible(type);
                        }
                        CopyChildPropertyRecursive(isRuleInterfaceVisible, subVar, depth + 1, ref iVariableCount);
                    }
                }
            }
        }
        /// <summary>
        /// Removes the first top-level context variable with exactly this name and reports whether
        /// one was found; variables of inner task contexts are not searched.
        /// </summary>
        public bool DeleteVariable(string name)
        {
            foreach (var var in RuleService.TaskExecutionContext.Variables)
            {
                if (var.Name == name)
                {
                    // Returning right after Remove keeps the foreach from moving on over the
                    // modified collection, which would throw.
                    RuleService.TaskExecutionContext.Variables.Remove(var);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns a new list, so later errors on the service do not change what the caller holds.
        /// </summary>
        public List<Message> GetMessages()
        {
            return RuleService.ErrorList.ToList();
        }

        /// <summary>
        /// Marks the reference as running and not completed, starts its profiler when profiling is
        /// on, then raises TaskStarted.
        /// </summary>
        public void NotifyTaskStarted(object sender, TaskReference taskReference, TaskExecutionEvent e)
        {
            taskReference.TaskStarted = true;
            taskReference.TaskCompleted = false;
            if (TaskReference.DoProfiling)
            {
                taskReference.ProfilerStart();
            }
            if (TaskStarted != null)
            {
                TaskStarted(sender, taskReference);
            }
        }
        /// <summary>
        /// Marks the reference completed, stops its profiler when profiling is on, then raises
        /// TaskCompleted. TaskStarted is left true.
        /// </summary>
        public void NotifyTaskCompleted(object sender, TaskReference taskReference, TaskExecutionEvent e)
        {
            taskReference.TaskCompleted = true;
            if (TaskReference.DoProfiling)
            {
                taskReference.ProfilerComplete();
            }
            if (TaskCompleted != null)
            {
                TaskCompleted(sender, taskReference);
            }
        }
        /// <summary>
        /// Callbacks take priority: with callbacks set, the job id is passed through them and the
        /// JobCompleted event is not raised.
        /// </summary>
        public void NotifyJobCompleted(object sender, TaskExecutionEvent e)
        {
            if (ClientCallbacks != null)
            {
                ClientCallbacks.JobId = e.JobId;
                ClientCallbacks.NotifyJobCompleted();
            }
            else
            {
                if (JobCompleted != null) JobCompleted(sender, e.JobId);
            }
        }

        public delegate void TaskStartedEventHandler(object sender, TaskReference e);
        /// <summary>
        /// Raised with the stored TaskReference from NotifyTaskStarted and NotifyTaskCompleted,
        /// whether or not callbacks are set.
        /// </summary>
        public event TaskStartedEventHandler TaskStarted;

        public delegate void TaskCompletedEventHandler(object sender, TaskReference e);
        public event TaskCompletedEventHandler TaskCompleted;

        public delegate void JobCompletedEventHandler(object sender, Guid jobId);
        public event JobCompletedEventHandler JobCompleted;

        /// <summary>
        /// Flags are written on the stored reference for the given Oid, which is the instance the
        /// event handler later looks up. An unknown Oid throws KeyNotFoundException.
        /// </summary>
        public void DebugBreakAtTaskStart(TaskReference referenceP, bool hasBreakConditionStart, string breakConditionStart)
        {
            if (_ruleService == null) CreateRuleService();
            var taskRef = _taskReferenceList[referenceP.TaskOid];
            taskRef.HasBreakConditionStart = hasBreakConditionStart;
            taskRef.BreakConditionStart = breakConditionStart;
            _ruleService.AddTaskBreakAtStart(taskRef);
        }
        /// <summary>
        /// Looks up the stored reference by Oid, so the caller's instance only has to carry the
        /// right TaskOid.
        /// </summary>
        public void RemoveDebugBreakAtTaskStart(TaskReference referenceP)
        {
            if (_ruleService == null) CreateRuleService();
            var taskRef = _taskReferenceList[referenceP.TaskOid];
            _ruleService.RemoveTaskBreakAtStart(taskRef);
        }
        /// <summary>
        /// Same as DebugBreakAtTaskStart but for the completion break list, with its own condition
        /// fields.
        /// </summary>
        public void DebugAtTaskCompleted(TaskReference referenceP, bool hasBreakConditionComplete, string breakConditionComplete)
        {
            if (_ruleService == null) CreateRuleService();
            var taskRef = _taskReferenceList[referenceP.TaskOid];
            taskRef.HasBreakConditionComplete = hasBreakConditionComplete;
            taskRef.BreakConditionComplete = breakConditionComplete;
            _ruleService.AddTaskBreakAtComplete(taskRef);
        }
        /// <summary>
        /// Unknown Oids throw KeyNotFoundException from the dictionary lookup.
        /// </summary>
        public void RemoveDebugAtTaskCompleted(TaskReference referenceP)
        {
            if (_ruleService == null) CreateRuleService();
            var taskRef = _taskReferenceList[referenceP.TaskOid];                   
            _ruleService.RemoveTaskBreakAtComplete(taskRef);
        }
        /// <summary>
        /// Records the rule breakpoint on the stored task reference and on the service. If the task
        /// is not registered, both steps are skipped without any error.
        /// </summary>
        public void AddRuleBreakPoint(string ruleBase, string ruleName, 
            string executionPoint, string description, object tag, TaskReference taskRef, List<RuleEventReference> path)
        {
            if (_ruleService == null) CreateRuleService();
            var tr = FindTaskReference(taskRef.TaskOid);
            if (null != tr)
            {
                tr.AddRuleBreakPoint(ruleBase, ruleName, path);
                _ruleService.AddRuleBreakPoint(ruleBase, ruleName, executionPoint, description, tag);
            }
        }
        /// <summary>
        /// Empties both task break lists on the service. Task references keep their break-condition
        /// fields.
        /// </summary>
        public void DebugClearAllBreakPoints()
        {
            if (_ruleService != null)
            {
                _ruleService.TaskListDebugBreak.Clear();
                _ruleService.TaskListDebugBreakCompleted.Clear();
            }
        }
        /// <summary>
        /// Resumes the kind of execution that last stopped: rule execution when the last break came
        /// from a rule event, otherwise the task job. stopOnNext is passed on to either.
        /// </summary>
        public void DebugResumeExecution(bool stopOnNext)
        {
            if (_ruleService != null)
            {
                if (_debuggingRules) _ruleService.ResumeRules(stopOnNext);
                else _ruleService.ResumeTaskJob(stopOnNext);
            }
        }
        /// <summary>
        /// Does nothing when no service exists.
        /// </summary>
        public void DebugAbortExecution()
        {
            if (_ruleService != null)
            {
                _ruleService.AbortTaskJob();
            }
        }

        public delegate void DebugBreakEventHandler(object sender, TaskReference taskReference, GALDALOR.BRIX.Rules.Runtime.RuleExecutionPoint breakPoint);
        /// <summary>
        /// Always raised with a null breakpoint argument, after any callback handling.
        /// </summary>
        public event DebugBreakEventHandler DebugBreak;

        /// <summary>
        /// Holds the root task script written by CacheRootTask in memory until WriteTaskModelScript
        /// appends it.
        /// </summary>
        private StreamWriter cachewriter;

        /// <summary>
        /// Set by NotifyDebugBreak: true when the last break carried a rule event, false for a task
        /// break. DebugResumeExecution reads it.
        /// </summary>
        private bool _debuggingRules;
        /// <summary>
        /// Last rule event seen at a break; GetRuleDataCopy builds its tree from it. It stays set
        /// until the next break replaces it.
        /// </summary>
        private GALDALOR.BRIX.Rules.Runtime.RuleExecutionEvent _ruleDebugEvent;

        /// <summary>
        /// Entry point for both task breaks (no rule event) and rule breaks. It records which kind
        /// occurred, and with callbacks set it applies the current task's break condition before
        /// telling the client.
        /// </summary>
        public void NotifyDebugBreak(object sender, TaskReference taskReference, 
            GALDALOR.BRIX.Rules.Runtime.RuleExecutionEvent ruleDebugEvent, RuleEventReference ruleEventRef, TaskExecutionEvent e)
        {
            _ruleDebugEvent = ruleDebugEvent;
            // A task break clears any earlier rule event in the field above, so GetRuleDataCopy
            // then returns null.
            if (ruleDebugEvent != null)
                _debuggingRules = true;
            else
                _debuggingRules = false;
            if (ClientCallbacks != null)
            {
                // Without a break condition the client is always notified.
                bool stopExecution = true;
                string debugCondition = null;
                // Only the current task's condition is consulted. It is evaluated against the
                // execution context carried by the task event.
                if (this.RuleService.CurrentTaskReference != null && this.RuleService.CurrentTaskReference.TryGetBreakCondition(out debugCondition))
                {
                    var context = e.TaskStatusEvent.Event.Context as GALDALOR.BRIX.Rules.Expressions.IContext;
                    stopExecution = this.RuleService.EvaluateCondition(debugCondition, true, context);
                }
                // A false condition resumes the task job at once without stopping on the next
                // task, so the client never sees this break.
                if (stopExecution == true)
                {
                    ClientCallbacks.NotifyDebugBreak(this, taskReference, ruleEventRef);
                }
                else
                {
                    _ruleService.ResumeTaskJob(false);
                }
               
            }
            // The event is raised even when the condition resumed execution.
            if (DebugBreak != null) DebugBreak(sender, taskReference, null);
        }

        /// <summary>
        /// Returns null until a rule break has occurred; otherwise builds a fresh tree from the
        /// stored rule event on every call.
        /// </summary>
        public DataObjectReference GetRuleDataCopy()
        {
            if (_ruleDebugEvent == null) return null;
            var varRef = new RuleEventReference(_ruleDebugEvent, EnumEventReferenceType.Undefined);
            varRef.UpdateDataReferences();
            return varRef.RuleDataRoot;
        }

        public void SetProjectName(string projectName)
        {
            this.RuleService.ProjectName = projectName;
        }
        public void SetForceGenerateExecuteScript(bool doGenerateExecuteScript)
        {
            this.RuleService.ForceGenerateExecuteScript = doGenerateExecuteScript;
        }
        
        public string GetProjectName()
        {
            return this.RuleService.ProjectName;
        }

        public void SetProjectDirectory(string directory)
        {
            this.RuleService.ProjectDirectory = directory;
        }
        public string GetProjectDirectory()
        {
            return this.RuleService.ProjectDirectory;
        }

        /// <summary>
        /// Creates a new service with an in-sequence Run named "RootTask" as its root, so child
        /// tasks run one after another. Both handlers are attached here. Callers only invoke this
        /// while the field is null, so the earlier service's handlers are never attached twice.
        /// </summary>
        private void CreateRuleService()
        {
            _ruleService = new RuleService();
            Run rootTask = new Run("RootTask");
            rootTask.InSequence = true;
            _ruleService.Task = rootTask;
            _ruleService.TaskExecutionEvent += _ruleService_TaskExecutionEvent;
            _ruleService.RuleEvent += _ruleService_ruleEvent;
        }

        /// <summary>
        /// Translates service events: job state changes become job-completed notifications, and
        /// task start, completion and break events are matched to stored references by task id.
        /// Events for ids not in the dictionary are ignored.
        /// </summary>
        void _ruleService_TaskExecutionEvent(object sender, TaskExecutionEvent e)
        {
            if (e.EventType == TaskExecutionEventType.StateChange)
            {
                // Suspended and Faulted count as job end as well as Completed and Aborted, so a
                // job paused at a break also reports completion.
                if (e.JobState == TaskExecutionJobState.Completed || e.JobState == TaskExecutionJobState.Aborted
                    || e.JobState == TaskExecutionJobState.Suspended || e.JobState == TaskExecutionJobState.Faulted)
                {
                    NotifyJobCompleted(sender, e);
                }
            }
            if (e.TaskStatusEvent != null)
            {
                TaskReference taskReference;
                if (e.TaskStatusEvent.EventType == TaskProgressEventType.TaskStarted)
                {
                    if (_taskReferenceList.TryGetValue(e.TaskStatusEvent.TaskId, out taskReference))
                    {
                        // Marks the running task, so NotifyDebugBreak can read its break condition
                        // and the completion branch knows whether to disable rule events.
                        this.RuleService.CurrentTaskReference = taskReference;
                        // Rule debug events are collected only while a task that asks for them is
                        // running; they are switched off again when a task completes.
                        if (taskReference.DoCollectRuleEvents)
                        {
                            this.RuleService.RunTimeService_EnableDebugEvents();
                        }
                        NotifyTaskStarted(sender, taskReference, e);
                    }
                }
                else if (e.TaskStatusEvent.EventType == TaskProgressEventType.TaskCompleted)
                {
                    if (_taskReferenceList.TryGetValue(e.TaskStatusEvent.TaskId, out taskReference))
                    {
                        // The completion clears the current task whichever task is completing, so
                        // nested tasks leave no current task after the inner one ends.
                        if (this.RuleService.CurrentTaskReference != null)
                        {
                            if (this.RuleService.CurrentTaskReference?.DoCollectRuleEvents == true)
                            {
                                this.RuleService.RunTimeService_DisableDebugEvents();
                            }
                            this.RuleService.CurrentTaskReference = null;
                        }
                        NotifyTaskCompleted(sender, taskReference, e);
                    }
                }
                else if (e.TaskStatusEvent.EventType == TaskProgressEventType.TaskBreaked)
                {
                    // Task breaks pass no rule event, which makes the next resume continue the
                    // task job rather than the rules.
                    if (_taskReferenceList.TryGetValue(e.TaskStatusEvent.TaskId, out taskReference))
                    {
                        NotifyDebugBreak(sender, taskReference, null, null, e);
                    }
                }
            }
        }

        /// <summary>
        /// Rule breakpoints carry the owning task's Oid in their Tag. The break reaches the client
        /// only when that task is registered and collects rule events; breakpoints with no tag are
        /// ignored.
        /// </summary>
        void _ruleService_ruleEvent(object sender,
            GALDALOR.BRIX.Rules.Runtime.RuleExecutionEvent ruleDebugEvent,
            RuleEventReference debugEventRef,
            GALDALOR.BRIX.Rules.Runtime.RuleExecutionPoint breakPoint)
        {
            if (breakPoint != null && breakPoint.Tag != null)
            {
                TaskReference taskReference;
                // The Tag is unboxed to Guid directly, so a tag of another type throws
                // InvalidCastException here.
                if (_taskReferenceList.TryGetValue((Guid)breakPoint.Tag, out taskReference))
                {
                    if (taskReference.DoCollectRuleEvents)
                    { 
                        NotifyDebugBreak(sender, taskReference, ruleDebugEvent, debugEventRef, null);
                    }
                }
            }
        }
    
        /// <summary>
        /// Resets the started, completed and start-context state of every registered task before
        /// running, so a second run starts from a clean state. Then it runs either in process or on
        /// the named server.
        /// </summary>
        public void RunRuleService(bool bRunInproc, bool bWaitForJobToComplete, string serverName)
        {
            _waitForJobToComplete = bWaitForJobToComplete;
            for (int i = 0; i < _taskReferenceList.Count; i++)
            {
                // ElementAt on a dictionary walks the entries from the start each time, so this
                // loop is quadratic in the number of tasks.
                var taskRef = _taskReferenceList.ElementAt(i).Value;
                taskRef.TaskCompleted = false;
                taskRef.TaskStarted = false;
                taskRef.ContextWhenStarted = null;
            }

            if (bRunInproc)
                RunRuleServiceInproc();
            else
                RunRuleServiceServer(serverName);
        }

        /// <summary>
        /// Does nothing when no service was ever created.
        /// </summary>
        public void TerminateRuleService()
        {
            if ( _ruleService != null )
            {
                _ruleService.Terminate();
            }
        }

        /// <summary>
        /// In-process runs turn on task event notification, which drives the started, completed and
        /// break handling above.
        /// </summary>
        private void RunRuleServiceInproc()
        {
            if (_ruleService == null) CreateRuleService();
            _ruleService.NotifyTaskEvents = true;
            _ruleService.WaitForJobToComplete = _waitForJobToComplete;
            _ruleService.RunInternal();
        }

        /// <summary>
        /// Server runs build and load the assemblies first and turn task event notification off.
        /// </summary>
        private void RunRuleServiceServer(string serverName)
        {
            if (_ruleService == null) CreateRuleService();
            _ruleService.BuildAndLoadAssemblies();
            _ruleService.NotifyTaskEvents = false;
            _ruleService.WaitForJobToComplete = _waitForJobToComplete;
            _ruleService.RunServer(serverName);
        }

        /// <summary>
        /// Virtual, so a derived client can change how script files are run.
        /// </summary>
        public virtual void RunScript(string scriptPath)
        {
            if (_ruleService == null) CreateRuleService();
            _ruleService.RunScriptFile(scriptPath);
        }

        /// <summary>
        /// RootTask is read before _ruleService is passed, and its getter creates the service when
        /// missing, so the helper never receives a null service.
        /// </summary>
        public void CopyTasksFromComposite(Weldetec.TaskExecution.CompositeTask composite)
        {
            ICompositeTask rootClient = (RootTask.Task as ICompositeTask);
            TaskModelHelper.CopyTaskRecursive(_ruleService, rootClient, composite);
        }

        /// <summary>
        /// Pattern shared by the Create* methods: make sure the service exists, resolve the
        /// parent's real task through the stored reference, add the new task through
        /// TaskModelHelper, then set the fields on the returned reference. Any exception is
        /// printed, added to the service's error list and turned into a null return.
        /// </summary>
        public TaskReference CreateRun(TaskReference parentEntry, string taskName, bool inSequence, object userObject, string debugCondition)
        {
            try
            {
                if (_ruleService == null) CreateRuleService();

                ITask childTask = null;
                if (parentEntry != null)
                {
                    // The parent is looked up by TaskOid, so a reference that was never registered
                    // throws KeyNotFoundException and ends in the catch.
                    childTask = _taskReferenceList[parentEntry.TaskOid].Task;
                }

                // A parent that is not a composite task gives null here, just like a missing
                // parent.
                ICompositeTask compositeChildTask = childTask as ICompositeTask;
                TaskReference taskReference = TaskModelHelper.CreateRun(_taskReferenceList, compositeChildTask, taskName, inSequence, userObject);
                if (taskReference != null)
                {
                    taskReference.Condition = debugCondition;
                    taskReference.ParentTaskReference = parentEntry;
                    taskReference.TaskType = taskReference.Task.GetType();
                }
                return taskReference;
            }
            catch (Exception ex)
            {
                // Both the outer and any inner exception message are kept, the outer one printed
                // and both recorded in the error list.
                System.Console.WriteLine("Error generating Task Group: " + taskName);
                System.Console.WriteLine(ex.Message);
                string exInner = "";
                if (ex.InnerException != null)
                {
                   exInner = ex.InnerException.Message;
                }
                this.RuleService.ErrorList.AddError(ex.Message, exInner);
                return null;
            }
        }


        /// <summary>
        /// Adds a task that checks an input variable, following the same pattern as CreateRun;
        /// unlike CreateRun it sets no debug condition.
        /// </summary>
        public TaskReference CreateCheckInput(TaskReference parentEntry, string taskName, object userObject,
           string variableName, string variableType, bool doLogVariables, string optionalValue)
        {
            try
            {
                if (_ruleService == null) CreateRuleService();

                ITask childTask = null;
                if (parentEntry != null)
                {
                    childTask = _taskReferenceList[parentEntry.TaskOid].Task;
                }

                ICompositeTask compositeChildTask = childTask as ICompositeTask;
                TaskReference refCheckInput = TaskModelHelper.CreateCheckInput(_taskReferenceList, compositeChildTask, taskName, userObject, variableName, variableType, doLogVariables, optionalValue);
                if (refCheckInput != null)
                {
                    refCheckInput.ParentTaskReference = parentEntry;
                    refCheckInput.TaskType = refCheckInput.Task.GetType();
                }
                return refCheckInput;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error generating CheckInput task: " + taskName);
                System.Console.WriteLine(ex.Message);
                string exInner = "";
                if (ex.InnerException != null)
                {
                    exInner = ex.InnerException.Message;
                }
                this.RuleService.ErrorList.AddError(ex.Message, exInner);

                return null;
            }
        }

        /// <summary>
        /// Adds a task that assigns a value to a variable, with the same parent lookup and error
        /// handling as CreateRun.
        /// </summary>
        public TaskReference CreateAssignArgument(TaskReference parentEntry, string taskName, object userObject,
           string variableName, string variableType, string variableValue, string optionalValue)
        {
            try
            {
                if (_ruleService == null) CreateRuleService();

                ITask childTask = null;
                if (parentEntry != null)
                {
                    childTask = _taskReferenceList[parentEntry.TaskOid].Task;
                }

                ICompositeTask compositeChildTask = childTask as ICompositeTask;
                TaskReference reference = TaskModelHelper.CreateAssignArgument(_taskReferenceList, compositeChildTask, taskName, userObject, variableName, variableType, variableValue, optionalValue);
                if (reference != null)
                {
                    reference.ParentTaskReference = parentEntry;
                    reference.TaskType = reference.Task.GetType();
                }
                return reference;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error generating Assign Argument task: " + taskName);
                System.Console.WriteLine(ex.Message);
                string exInner = "";
                if (ex.InnerException != null)
                {
                    exInner = ex.InnerException.Message;
                }
                this.RuleService.ErrorList.AddError(ex.Message, exInner);

                return null;
            }
        }

        /// <summary>
        /// Adds a script task and sets its rule-event collection, condition, parent and type. There
        /// is no null check on the helper's result, so a null return throws and ends in the catch
        /// as a null result.
        /// </summary>
        public TaskReference CreateExecuteScript(TaskReference parentEntry, string taskName, string expression, object userObject,bool doCollectRuleEvents, string condition, bool doCompileChildLinks)
        {
            try
            {
                if (_ruleService == null) CreateRuleService();
            
                ITask childTask = null;
                if (parentEntry != null)
                {
                    childTask = _taskReferenceList[parentEntry.TaskOid].Task;
                }

                ICompositeTask compositeChildTask = childTask as ICompositeTask;
                // doCompileChildLinks is passed to the helper unchanged, which also gets the
                // service and the reference dictionary.
                TaskReference refScript= TaskModelHelper.CreateExcuteScript(_ruleService, _taskReferenceList, compositeChildTask, taskName, expression, userObject, doCompileChildLinks);
                refScript.DoCollectRuleEvents = doCollectRuleEvents;
                refScript.Condition = condition;
                refScript.ParentTaskReference = parentEntry;
                refScript.TaskType = refScript.Task.GetType();
                return refScript;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error generating Script Task: " + taskName);
                System.Console.WriteLine(ex.Message);
                string exInner = "";
                if (ex.InnerException != null)
                {
                    exInner = ex.InnerException.Message;
                }
                this.RuleService.ErrorList.AddError(ex.Message, exInner);
                return null;            
            }
        }

        /// <summary>
        /// Adds an index-list task for listName. The start, end and step values are passed to the
        /// helper as text.
        /// </summary>
        public TaskReference CreateIndexList(TaskReference parentEntry, string taskName, string listName, 
            string indexStart, string indexEnd, string indexStep)
        {
            try
            {
                if (_ruleService == null) CreateRuleService();

                ITask childTask = null;
                if (parentEntry != null)
                {
                    childTask = _taskReferenceList[parentEntry.TaskOid].Task;
                }

                ICompositeTask compositeChildTask = childTask as ICompositeTask;
                TaskReference reference = TaskModelHelper.CreateIndexList(_ruleService, _taskReferenceList, compositeChildTask, taskName, listName, indexStart, indexEnd, indexStep);
                reference.ParentTaskReference = parentEntry;
                reference.TaskType = reference.Task.GetType();
                return reference;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error generating Index List: " + taskName);
                System.Console.WriteLine(ex.Message);
                string exInner = "";
                if (ex.InnerException != null)
                {
                    exInner = ex.InnerException.Message;
                }
                this.RuleService.ErrorList.AddError(ex.Message, exInner);
                return null;
            }
        }

        /// <summary>
        /// Adds a conditional task. The then and else references are swapped to the stored task
        /// instances first, and afterwards they are made children of the new conditional reference.
        /// </summary>
        public TaskReference CreateConditional(TaskReference parentEntry, string taskName, string ifExpression, TaskReference thenTask, 
            TaskReference elseTask, object userObject, string debugCondition)
        {
            try
            {
                if (_ruleService == null) CreateRuleService();

                ITask childTask = null;
                if (parentEntry != null)
                {
                    childTask = _taskReferenceList[parentEntry.TaskOid].Task;
                }
                if (thenTask != null)
                {
                    // Replaces the caller's Task with the one registered under the same Oid, so
                    // the conditional is built around the real model task.
                    thenTask.Task = _taskReferenceList[thenTask.TaskOid].Task;
                }
                if (elseTask != null)
                {
                    elseTask.Task = _taskReferenceList[elseTask.TaskOid].Task;
                }
                ICompositeTask compositeChildTask = childTask as ICompositeTask;
                TaskReference reference = TaskModelHelper.CreateConditional(_ruleService, _taskReferenceList, compositeChildTask, taskName, ifExpression,
                    thenTask == null ? null : thenTask.Task, elseTask == null ? null : elseTask.Task, userObject);
                reference.ParentTaskReference = parentEntry;
                reference.Condition = debugCondition;
                reference.TaskRefThen = thenTask;
                reference.TaskRefElse = elseTask;
                reference.TaskType = reference.Task.GetType();

                // Parent links are set only after the conditional exists, because it is their new
                // parent.
                if (thenTask != null)
                    thenTask.ParentTaskReference = reference;
                if (elseTask != null)
                    elseTask.ParentTaskReference = reference;

                return reference;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error generating Conditional Task: " + taskName);
                System.Console.WriteLine(ex.Message);
                string exInner = "";
                if (ex.InnerException != null)
                {
                    exInner = ex.InnerException.Message;
                }
                this.RuleService.ErrorList.AddError(ex.Message, exInner);
                return null;
            }
        }

        /// <summary>
        /// Adds a RunActivity task wrapping a ReadRuleObjectsFromHDF5 activity and configures which
        /// rows it reads. Row selection wins over key replacement when both flags are set.
        /// </summary>
        public TaskReference CreateReadHDF5(TaskReference parentEntry, string taskName,
            string arrayTypeName, string arrayName, string hDF5Group, string hDF5Table, bool replaceRows, 
            bool replaceKey, int indexKeyColumn, string keyValue, string firstRow, string countRows, 
            object userObject, string debugCondition)
        {
            try
            {
                if (_ruleService == null) CreateRuleService();

                ITask childTask = null;
                if (parentEntry != null)
                {
                    childTask = _taskReferenceList[parentEntry.TaskOid].Task;
                }

                ICompositeTask compositeChildTask = childTask as ICompositeTask;
                // The activity is chosen by its type name string, so a different activity type
                // would throw InvalidCastException at the cast below and end in the catch.
                TaskReference taskRef = TaskModelHelper.CreateRunActivity(_taskReferenceList, _ruleService, compositeChildTask, taskName, "ReadRuleObjectsFromHDF5", userObject);
                taskRef.ParentTaskReference = parentEntry;
                taskRef.Condition = debugCondition;
                taskRef.TaskType = taskRef.Task.GetType();

                ReadRuleObjectsFromHDF5 activity = (ReadRuleObjectsFromHDF5)((RunActivity)taskRef.Task).Activity;
                if (activity != null)
                {
                    activity.ItemArrayName = arrayName;
                    activity.ItemType = arrayTypeName;
                    activity.HDF5Group = hDF5Group;
                    activity.HDF5Table = hDF5Table;
                    // The texts are also kept on the task reference, so the original entries,
                    // numeric or variable name, stay available.
                    if (replaceRows)
                    {
                        taskRef.RowIndexStart = firstRow;
                        taskRef.RowCount = countRows;
                        // Numeric text becomes a fixed index; anything else is taken as the name
                        // of a context variable holding it. For example, "5" sets RowIndexFirst to
                        // 5, while "startRow" sets RowIndexFirstVarName.
                        if( Int32.TryParse(firstRow, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int nIndex ))
                        {
                            activity.RowIndexFirst = nIndex;
                        }
                        else
                        {
                            activity.RowIndexFirstVarName = firstRow;
                        }
                        if (Int32.TryParse(countRows, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int nCount))
                        {
                            activity.RowCount = nCount;
                        }
                        else
                        {
                            activity.RowCountVarName = countRows;
                        }
                    }
                    else if (replaceKey)
                    {
                        activity.ReplaceKeyColumnIndex = indexKeyColumn;
                        activity.ReplaceKeyVariableName = keyValue;
                    }
                }
                return taskRef;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error generating ReadHDF5 Task: " + taskName);
                System.Console.WriteLine(ex.Message);
                string exInner = "";
                if (ex.InnerException != null)
                {
                    exInner = ex.InnerException.Message;
                }
                this.RuleService.ErrorList.AddError(ex.Message, exInner);
                return null;
            }
        }

        /// <summary>
        /// Marked obsolete as an error, so any call to this overload fails to compile; the overload
        /// taking an HDF5Mode is the usable one.
        /// </summary>
        [Obsolete("", true)]
        public TaskReference CreateWriteHDF5(TaskReference parentEntry, string taskName,
            string arrayTypeName, string arrayName, string hDF5Group, string hDF5Table, bool replaceRows,
            bool replaceKey, int indexKeyColumn, string keyValue, string firstRow, string countRows,
            object userObject, string debugCondition)
        {
            try
            {
                if (_ruleService == null) CreateRuleService();

                ITask childTask = null;
                if (parentEntry != null)
                {
                    childTask = _taskReferenceList[parentEntry.TaskOid].Task;
                }

                ICompositeTask compositeChildTask = childTask as ICompositeTask;
                TaskReference taskRef = TaskModelHelper.CreateRunActivity(_taskReferenceList, _ruleService, compositeChildTask, taskName, "WriteRuleObjectsToHDF5", userObject);
                taskRef.ParentTaskReference = parentEntry;
                taskRef.Condition = debugCondition;
                taskRef.TaskType = taskRef.Task.GetType();

                WriteRuleObjectsToHDF5 activity = (WriteRuleObjectsToHDF5)((RunActivity)taskRef.Task).Activity;
                if (activity != null)
                {
                    activity.ItemArrayName = arrayName;
                    activity.ItemType = arrayTypeName;
                    activity.HDF5Group = hDF5Group;
                    activity.HDF5Table = hDF5Table;
                    if (replaceRows)
                    {
                        taskRef.RowIndexStart = firstRow;
                        taskRef.RowCount = countRows;
                        if (Int32.TryParse(firstRow, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int nIndex))
                        {
                            activity.RowIndexFirst = nIndex;
                        }
                        else
                        {
                            activity.RowIndexFirstVarName = firstRow;
                        }
                        if (Int32.TryParse(countRows, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int nCount))
                        {
                            activity.RowCount = nCount;
                        }
                        else
                        {
                            activity.RowCountVarName = countRows;
                        }
                    }
                    else if (replaceKey)
                    {
                        activity.ReplaceKeyColumnIndex = indexKeyColumn;
                        activity.ReplaceKeyVariableName = keyValue;
                    }
                }
                return taskRef;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error generating WriteHDF5 Task: " + taskName);
                System.Console.WriteLine(ex.Message);
                string exInner = "";
                if (ex.InnerException != null)
                {
                    exInner = ex.InnerException.Message;
                }
                this.RuleService.ErrorList.AddError(ex.Message, exInner);
                return null;
            }
        }

        /// <summary>
        /// Adds a RunActivity task wrapping WriteRuleObjectsToHDF5 and sets its mode. Row fields
        /// are used for ReplaceRows and DeleteRowsByIndex, key fields only for ReplaceByKey, and
        /// other modes use neither.
        /// </summary>
        public TaskReference CreateWriteHDF5(TaskReference parentEntry, string taskName,
            string arrayTypeName, string arrayName, string hDF5Group, string hDF5Table, HDF5Mode writeMode,
            int indexKeyColumn, string keyValue, string firstRow, string countRows,
            object userObject, string debugCondition)
        {
            try
            {
                if (_ruleService == null) CreateRuleService();

                ITask childTask = null;
                if (parentEntry != null)
                {
                    childTask = _taskReferenceList[parentEntry.TaskOid].Task;
                }

                ICompositeTask compositeChildTask = childTask as ICompositeTask;
                TaskReference taskRef = TaskModelHelper.CreateRunActivity(_taskReferenceList, _ruleService, compositeChildTask, taskName, "WriteRuleObjectsToHDF5", userObject);
                taskRef.ParentTaskReference = parentEntry;
                taskRef.Condition = debugCondition;
                taskRef.TaskType = taskRef.Task.GetType();

                WriteRuleObjectsToHDF5 activity = (WriteRuleObjectsToHDF5)((RunActivity)taskRef.Task).Activity;
                if (activity != null)
                {
                    activity.ItemArrayName = arrayName;
                    activity.ItemType = arrayTypeName;
                    activity.HDF5Group = hDF5Group;
                    activity.HDF5Table = hDF5Table;
                    activity.Mode = writeMode;
                    // The same numeric-or-variable-name rule as CreateReadHDF5 applies to firstRow
                    // and countRows.
                    if (writeMode == HDF5Mode.ReplaceRows || writeMode == HDF5Mode.DeleteRowsByIndex)
                    {
                        taskRef.RowIndexStart = firstRow;
                        taskRef.RowCount = countRows;
                        if (Int32.TryParse(firstRow, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int nIndex))
                        {
                            activity.RowIndexFirst = nIndex;
                        }
                        else
                        {
                            activity.RowIndexFirstVarName = firstRow;
                        }
                        if (Int32.TryParse(countRows, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int nCount))
                        {
                            activity.RowCount = nCount;
                        }
                        else
                        {
                            activity.RowCountVarName = countRows;
                        }
                    }
                    else if (writeMode == HDF5Mode.ReplaceByKey)
                    {
                        activity.ReplaceKeyColumnIndex = indexKeyColumn;
                        activity.ReplaceKeyVariableName = keyValue;
                    }
                }
                return taskRef;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error generating WriteHDF5 Task: " + taskName);
                System.Console.WriteLine(ex.Message);
                string exInner = "";
                if (ex.InnerException != null)
                {
                    exInner = ex.InnerException.Message;
                }
                this.RuleService.ErrorList.AddError(ex.Message, exInner);
                return null;
            }
        }

        /// <summary>
        /// Adds a function-run task with its parameters, output parameters and optimisation
        /// settings. The error text matches CreateRun's.
        /// </summary>
        public TaskReference CreateRunFunction(TaskReference parentEntry, string taskName, List<FunctionParameter> parameters, 
            string returnVariableName, List<FunctionParameter> outputParameters, EnumOptimizeType optimizeType, EnumOptimizeMethod optimizeMethod, int numberOfIterations,
            int monteCarloMaxIterations, string resultSet, object userObject, string debugCondition)
        {
            try
            {
                if (_ruleService == null) CreateRuleService();

                ITask childTask = null;
                if (parentEntry != null)
                {
                    childTask = _taskReferenceList[parentEntry.TaskOid].Task;
                }

                ICompositeTask compositeChildTask = childTask as ICompositeTask;
                TaskReference taskReference = TaskModelHelper.CreateRunFunction(_taskReferenceList, compositeChildTask, taskName, parameters,
                    returnVariableName, outputParameters, optimizeType, optimizeMethod, numberOfIterations, monteCarloMaxIterations, resultSet, userObject);
                if (taskReference != null)
                {
                    taskReference.Condition = debugCondition;
                    taskReference.ParentTaskReference = parentEntry;
                    taskReference.TaskType = taskReference.Task.GetType();
                }
                return taskReference;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error generating Task Group: " + taskName);
                System.Console.WriteLine(ex.Message);
                string exInner = "";
                if (ex.InnerException != null)
                {
                    exInner = ex.InnerException.Message;
                }
                this.RuleService.ErrorList.AddError(ex.Message, exInner);
                return null;
            }
        }

        /// <summary>
        /// A task link is an in-sequence Run marked IsTaskLink and carrying the class name and
        /// parameters. When DoCompileLink is set, CreateCompiledLinks can later turn its children
        /// into a generated class.
        /// </summary>
        public TaskReference CreateRunLink(TaskReference parentEntry, string taskName, string className, List<DataObjectReference> parameters, bool doCompileLink, object userObject, string debugCondition)
        {
            try
            {
                if (_ruleService == null) CreateRuleService();

                ITask childTask = null;
                if (parentEntry != null)
                {
                    childTask = _taskReferenceList[parentEntry.TaskOid].Task;
                }

                ICompositeTask compositeChildTask = childTask as ICompositeTask;
                TaskReference taskReference = TaskModelHelper.CreateRun(_taskReferenceList, compositeChildTask, taskName, true, userObject);
                if (taskReference != null)
                {
                    taskReference.IsTaskLink = true;
                    taskReference.ClassName = className;
                    taskReference.DoCompileLink = doCompileLink;
                    taskReference.Condition = debugCondition;
                    taskReference.ParentTaskReference = parentEntry;
                    taskReference.TaskType = taskReference.Task.GetType();
                    taskReference.TaskParameters = parameters;
                }
                return taskReference;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error generating Task Group: " + taskName);
                System.Console.WriteLine(ex.Message);
                string exInner = "";
                if (ex.InnerException != null)
                {
                    exInner = ex.InnerException.Message;
                }
                this.RuleService.ErrorList.AddError(ex.Message, exInner);
                return null;
            }
        }

        /// <summary>
        /// Staging list filled by AddTaskParameter and applied by CreateUserTask. CreateUserTask
        /// does not empty it, so ClearTaskParameters must be called between user tasks, or earlier
        /// parameters are applied again.
        /// </summary>
        List<DataObjectReference> _taskParameters = new List<DataObjectReference>();
        public void ClearTaskParameters()
        {

            _taskParameters.Clear();

        }
        /// <summary>
        /// Stores the value as text; conversion to a typed value happens only when CreateUserTask
        /// applies it.
        /// </summary>
        public void AddTaskParameter(string name, string value)
        {
            var dataRef = new DataObjectReference();
            dataRef.Name = name;
            dataRef.Value = value;
            _taskParameters.Add(dataRef);
        }
        /// <summary>
        /// Adds a user task built from a type name, then sets each staged parameter as a property
        /// of the same name on the new task. A null from the helper returns null before any
        /// parameter is applied.
        /// </summary>
        public TaskReference CreateUserTask(TaskReference parentEntry, string taskName, string typeName, object userObject, string debugCondition)
        {
            try
            {
                if (_ruleService == null) CreateRuleService();

                ITask childTask = null;
                if (parentEntry != null)
                {
                    childTask = _taskReferenceList[parentEntry.TaskOid].Task;
                }

                ICompositeTask compositeChildTask = childTask as ICompositeTask;

                TaskReference taskReference = TaskModelHelper.CreateUserTask(_taskReferenceList, _ruleService, compositeChildTask, taskName, typeName, userObject);
                if (taskReference == null) return null;

                taskReference.Condition = debugCondition;
                
                // The staged objects themselves are added, so tasks created without clearing in
                // between share the same DataObjectReference instances.
                foreach (DataObjectReference dataObj in _taskParameters) // Copy VarObjects from dataObj to taskReference.TaskParameters
                {
                    taskReference.TaskParameters.Add(dataObj);
                    // Each text is converted to a simple value and written to the task property by
                    // name; a failed property set throws and ends in the catch.
                    dataObj.VarObject = DynamicTypeHelper.ConvertStringToSimpleVaue(dataObj.Value);
                    DynamicTypeHelper.SetObjectProperty(taskReference.Task, dataObj.Name, dataObj.VarObject);
                }

                taskReference.ParentTaskReference = parentEntry;
                return taskReference;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error generating User Task: " + taskName);
                System.Console.WriteLine(ex.Message);
                string exInner = "";
                if (ex.InnerException != null)
                {
                    exInner = ex.InnerException.Message;
                }
                this.RuleService.ErrorList.AddError(ex.Message, exInner);
                return null;
            }

        }

        /// <summary>
        /// Adds a result-plot task for the named result set; GetResultSet later reads its ResultSet
        /// back.
        /// </summary>
        public TaskReference CreateResultPlot(TaskReference parentEntry, string taskName, 
            string resultSet, object userObject, string debugCondition)
        {
            try
            {
                if (_ruleService == null) CreateRuleService();

                ITask childTask = null;
                if (parentEntry != null)
                {
                    childTask = _taskReferenceList[parentEntry.TaskOid].Task;
                }

                ICompositeTask compositeChildTask = childTask as ICompositeTask;
                TaskReference taskReference = TaskModelHelper.CreateResultPlot(_taskReferenceList, _ruleService, compositeChildTask, taskName, resultSet, userObject);
                if (taskReference != null)
                {
                    taskReference.ParentTaskReference = parentEntry;
                    taskReference.TaskType = taskReference.Task.GetType();
                }
                return taskReference;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error generating User Task: " + taskName);
                System.Console.WriteLine(ex.Message);
                string exInner = "";
                if (ex.InnerException != null)
                {
                    exInner = ex.InnerException.Message;
                }
                this.RuleService.ErrorList.AddError(ex.Message, exInner);
                return null;
            }
        }

  
        /// <summary>
        /// Adds a ForEach task whose body is the stored instance of doTaskRef. The collection comes
        /// from the varin script, and the body's parent is set to the new loop.
        /// </summary>
        public TaskReference CreateForEach(TaskReference parentEntry, string taskName, bool inSequence, TaskReference doTaskRef, string varName, string varType, string varin, object userObject, string debugCondition)
        {
            try
            {
                if (_ruleService == null) CreateRuleService();

                ITask childTask = null;
                if (parentEntry != null)
                {
                    childTask = _taskReferenceList[parentEntry.TaskOid].Task;
                }

                if (doTaskRef != null)
                {
                    // Swaps in the registered task for doTaskRef's Oid, as CreateConditional does
                    // for its branches.
                    doTaskRef.Task = _taskReferenceList[doTaskRef.TaskOid].Task;
                }

                ICompositeTask compositeChildTask = childTask as ICompositeTask;
                // The collection expression is wrapped in its own ExecuteScript, which the loop
                // uses to get its collection.
                var varinScript = new BRIX.Rules.Tasks.ExecuteScript(varin);
                TaskReference reference = TaskModelHelper.CreateForEach(_taskReferenceList, compositeChildTask, taskName, inSequence, doTaskRef.Task, varName, varinScript, userObject);
                reference.ParentTaskReference = parentEntry;
                if (doTaskRef != null) doTaskRef.ParentTaskReference = reference;
                // The loop variable's type is kept only on the reference; FindDeclaredVariables
                // reads it when declaring the variable for a compiled class.
                reference.VariableType = varType;
                reference.TaskType = reference.Task.GetType();
                reference.Condition = debugCondition;
                return reference;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error generating ForEach Task: " + taskName);
                System.Console.WriteLine(ex.Message);
                string exInner = "";
                if (ex.InnerException != null)
                {
                    exInner = ex.InnerException.Message;
                }
                this.RuleService.ErrorList.AddError(ex.Message, exInner);
                return null;
            }
        }

        /// <summary>
        /// Adds a while loop around the stored doTaskRef task with the given loop condition.
        /// debugCondition is separate and only used for debug breaks.
        /// </summary>
        public TaskReference CreateWhileCondition(TaskReference parentEntry, string taskName, TaskReference doTaskRef, string condition, object userObject, string debugCondition)
        {
            try
            {
                if (_ruleService == null) CreateRuleService();

                ITask childTask = null;
                if (parentEntry != null)
                {
                    childTask = _taskReferenceList[parentEntry.TaskOid].Task;
                }
                if (doTaskRef != null)
                {
                    doTaskRef.Task = _taskReferenceList[doTaskRef.TaskOid].Task;
                }

                ICompositeTask compositeChildTask = childTask as ICompositeTask;
                TaskReference reference = TaskModelHelper.CreateWhileCondition(_ruleService, _taskReferenceList, compositeChildTask, taskName, doTaskRef.Task, condition, userObject);
                reference.ParentTaskReference = parentEntry;
                if (doTaskRef != null) doTaskRef.ParentTaskReference = reference;
                reference.TaskType = reference.Task.GetType();
                reference.Condition = debugCondition;
                return reference;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error generating ForEach Task: " + taskName);
                System.Console.WriteLine(ex.Message);
                string exInner = "";
                if (ex.InnerException != null)
                {
                    exInner = ex.InnerException.Message;
                }
                this.RuleService.ErrorList.AddError(ex.Message, exInner);
                return null;
            }
        }


        /// <summary>
        /// Empties the root task, the reference dictionary and both task break lists. The
        /// diagram-class hierarchy and the cached diagram classes are kept; the next RootTask
        /// access registers the root again.
        /// </summary>
        public void ClearAllTasks()
        {
            try
            {
                if (_ruleService == null) return;

                ICompositeTask taskClient = _ruleService.Task as ICompositeTask;
                if (taskClient != null)
                {
                    taskClient.Items.Clear();
                }

                // After this, references held by callers no longer resolve, and methods that index
                // the dictionary with them throw.
                _taskReferenceList.Clear();
                _ruleService.TaskListDebugBreak.Clear();
                _ruleService.TaskListDebugBreakCompleted.Clear();
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error in ClearAllTasks");
                System.Console.WriteLine(ex.Message);
                string exInner = "";
                if (ex.InnerException != null)
                {
                    exInner = ex.InnerException.Message;
                }
                this.RuleService.ErrorList.AddError(ex.Message, exInner);
          
            }
        }

        /// <summary>
        /// Finds the task by name and path under the parent's task and returns its stored
        /// reference; a task that is not registered throws KeyNotFoundException.
        /// </summary>
        public TaskReference FindChildTask(TaskReference parent, string taskNameAndPath)
        {
            var childTask = TaskModelHelper.FindTask(parent.Task, taskNameAndPath);
            return _taskReferenceList[childTask.Oid];
        }

        /// <summary>
        /// Searches from the root task, which is registered on the fly if needed.
        /// </summary>
        public TaskReference FindChildTask(string taskNameAndPath)
        {
            return FindChildTask(RootTask, taskNameAndPath);
        }

        public List<String>GetActivityTypeNames()
        {
            return _ruleService.GetActivityTypeNames();
        }


        /// <summary>
        /// One entry per generated class name, so later links to the same class reuse it instead of
        /// generating it again.
        /// </summary>
        private List<DiagramScriptClass> _DiagramClasses = new List<DiagramScriptClass>();

        /// <summary>
        /// Linear search with an exact, case-sensitive name match.
        /// </summary>
        private DiagramScriptClass GetExistingDiagramClass(string className)
        {
            foreach(DiagramScriptClass diagram in _DiagramClasses)
            {
                if (diagram.ClassName == className)
                    return diagram;
            }
            return null;
        }

            
        /// <summary>
        /// Also registers the new class in the cache, so a following GetExistingDiagramClass finds
        /// it.
        /// </summary>
        private DiagramScriptClass NewDiagramScriptClass(string className)
        {
            DiagramScriptClass diagram = new DiagramScriptClass(); 
            diagram.ClassName = className;
            _DiagramClasses.Add(diagram);
            return diagram;
        }

        /// <summary>
        /// CreateCompiledLinks reads this value back from the context to make class file paths
        /// relative, so it has to be set first.
        /// </summary>
        public void SetRulebasePath(string rulebasePath)
        {
            RuleService.TaskExecutionContext["RulebasePath"] = rulebasePath;
        }




        /// <summary>
        /// Turns the subtree of a task link into generated C# class source. The first link for a
        /// class name generates the class and adds a "Create&lt;Class&gt;" script to the diagram
        /// hierarchy; every link replaces its own children with a "Call_&lt;Class&gt;" script. It
        /// returns false after printing any error, along with the script when one was produced.
        /// </summary>
        public bool CreateCompiledLinks(TaskReference parentTaskParam, string className, string startupScript, string taskModelPath)
        {
            string script = "";
            try
            {
                // The stored reference is used, because it carries the parameters and parent chain
                // set by the Create* methods.
                TaskReference parentTask = _taskReferenceList[parentTaskParam.TaskOid];
                string rulebasepath = (string)this.RuleService.TaskExecutionContext["RulebasePath"];
                // The class file lies beside the task model file: a model at "Models/Ship.xml" and
                // class "HullCheck" give "Models/HullCheck.cs".
                var classFilePath = Path.Combine(Path.GetDirectoryName(taskModelPath), className + ".cs");
                string relativeClassFilePath = LocalFileManager.GetRelativePath(classFilePath, rulebasepath);
                DiagramScriptClass DiagramClass = GetExistingDiagramClass(className);
                if (DiagramClass == null)
                {
                    DiagramClass = NewDiagramScriptClass(className);
                    // Lower-cases the first letter for the instance name, so "HullCheck" gives
                    // "hullCheck", and then makes the name unique. An empty class name throws here
                    // and the method returns false.
                    var name = className.Substring(0,1).ToLower() + className.Substring(1);
                    DiagramClass.ObjectName = DiagramScriptClass.GetUnicVariableName(name);

                    DiagramClass.RulebaseType = this.RuleService.RulebaseType;
                    DiagramClass.ProjectName = this.RuleService.ProjectName;

                    DiagramClass.RelativePathCsFile = relativeClassFilePath;
                    DiagramClass.TaskParameters = parentTask.TaskParameters;
                    DiagramClass.RootScope.Indent = 2;

                    // Start below at the lowest level script item
                    TaskModelHelper.CreateJavaScriptClassTask(DiagramClass, DiagramClass.RootScope, this, parentTask.Task, 2, "");

                    // Variables declared earlier along the path to this link, and by enclosing
                    // ForEach loops, become method parameters of the generated class.
                    var declaredVariables = FindDeclaredVariables(parentTask);
                    DiagramClass.UpdateMethodParameters(startupScript, declaredVariables);
                    DiagramClass.CreateScript(startupScript);
                    // CreateScriptAndAddExecuteScript empties the link's Items, so the class body
                    // above has to be generated from those children first.
                    script = CreateScriptAndAddExecuteScript(parentTask, DiagramClass);
                    var root = _diagramClassRootTask;
                    if (this._ruleService.RevisionManager == null) Console.WriteLine("Error in CreateCompiledLinks: ruleService.RevisionManager == null");
                    List<string> namespaces = this.RuleService.GetAllNamespaces();
                    script = DiagramClass.CreateClass(classFilePath, namespaces, this._ruleService.RevisionManager?.GetCurrentRevisionItem()?.RevisionDescription);

                    // The create script goes into the separate diagram hierarchy with no user
                    // object and without compiling child links.
                    TaskModelHelper.CreateExcuteScript(this.RuleService, _taskReferenceList, root, "Create" + DiagramClass.ClassName, script, null, false);
                }
                else
                {
                    // For an already known class, only the call script is added; the class source
                    // is not generated again.
                    script = CreateScriptAndAddExecuteScript(parentTask, DiagramClass); 
                }
                return true;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error in CreateCompiledLinks" + ex.Message);
                // script is "" until a script is produced, so the dump happens only when a failure
                // came after script generation.
                if (script.Length>0)
                {
                    Console.WriteLine("Error in Script:");
                    Console.WriteLine(script);
                }
                System.Console.WriteLine(ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Replaces the link's children with one "Call_&lt;Class&gt;" script task that runs the
        /// generated class, and keeps the removed children on the new reference as
        /// OriginalChildren.
        /// </summary>
        private string CreateScriptAndAddExecuteScript(TaskReference parentTask, DiagramScriptClass DiagramClass)
        {
            ICompositeTask root = parentTask.Task as ICompositeTask;
            if (root == null) throw new NullReferenceException("Task does not implement ICompositeTask interface.");
            // The items are copied into a new Run before the clear, so the original tasks survive
            // the clear.
            var original = new Run(root.Items.ToArray());
            root.Items.Clear();
            string script = DiagramClass.Script.ToString(1);
            // Compiling child links is requested here, unlike for the "Create" scripts.
            TaskReference taskRef= TaskModelHelper.CreateExcuteScript(this.RuleService, _taskReferenceList, root, "Call_" + DiagramClass.ClassName, script, null, true);
            taskRef.OriginalChildren = original;
            return script;
        }

        /// <summary>
        /// Collects the variables visible at a task: those declared by ExecuteScript tasks that
        /// come before it on the path from the root, plus the loop variables of enclosing ForEach
        /// tasks. Tasks after the path and the input task's own contents are not examined.
        /// </summary>
        public List<DiagramClassVariable> FindDeclaredVariables(TaskReference taskInput)
        {
            List<DiagramClassVariable> result = new List<DiagramClassVariable>();
            List<TaskReference> taskList = new List<TaskReference>();
            // Every task on the chain must be registered; the parent links come from
            // ParentTaskReference as set by the Create* methods.
            taskList.Add(_taskReferenceList[taskInput.TaskOid]);
            for (TaskReference parent = taskInput.ParentTaskReference; parent != null; parent = parent.ParentTaskReference)
            {
                taskList.Add(_taskReferenceList[parent.TaskOid]);
            }

            // Reversed so the chain runs root first. For Root[S1, A[S2, T]], with T as input, the
            // chain is [Root, A, T], and S1 and S2 are parsed.
            taskList.Reverse();

            // Stops before the last entry, so the input task is only ever a child here; if it is a
            // ForEach itself, its own loop variable is not included.
            for (int i = 0; i < taskList.Count - 1; i++)
            {
                var current = taskList[i];
                var child = taskList[i + 1];
                ICompositeTask compositeCurrentTask = current.Task as ICompositeTask;
                if (compositeCurrentTask != null)
                {
                    foreach (var item in compositeCurrentTask.Items)
                    {
                        // Only siblings before the next chain member count; scripts after it in
                        // the same composite are never parsed.
                        if (item.Oid == child.Task.Oid) break; // Child reached
                        BRIX.Rules.Tasks.ExecuteScript executeScript = item as BRIX.Rules.Tasks.ExecuteScript;
                        if (executeScript != null)
                        {
                            // The script is read from the stored reference for the script task's
                            // Oid, so every script task here must be registered.
                            SyntaxHelper.ParseScriptVariables(_taskReferenceList[executeScript.Oid].Script, result);
                        }
                    }
                }
                // A ForEach on the chain adds its loop variable with the type kept by
                // CreateForEach.
                Weldetec.TaskExecution.ForEach forEachTask = current.Task as Weldetec.TaskExecution.ForEach;
                if (forEachTask != null)
                {
                    DiagramClassVariable var = new DiagramClassVariable();
                    TaskReference taskRef = _taskReferenceList[forEachTask.Oid];
                    var.Name = forEachTask.Var;
                    var.Type = taskRef.VariableType;
                    result.Add(var);
                }
            }

            return result;
        }

        /// <summary>
        /// Writes the startup script file in pathExport: header, rulebase path, assemblies, usings
        /// and project settings, then rule loading when not in precompile mode, the task script and
        /// the run call. An existing file of that name is overwritten.
        /// </summary>
        public void WriteStartupScript(string projectName, string projectDirectory, string pathExport,
            string scriptFile, string taskModelScript, string dataFile, string resultFile,
            string[] interfacePaths, string[] rulebasePaths, string[] tablePaths, string ruleClassName, bool bExportTestData, string ruleBasePathName)
        {
            using (StreamWriter sw = File.CreateText(Path.Combine(pathExport, scriptFile)))
            {
                ScriptWriter.WriteHeader(sw, scriptFile, "Startupscript for RuleService");

                ScriptWriter.WriteRulebasePath(sw, projectDirectory, bExportTestData);

                ScriptWriter.WriteLoadAssemblies(sw, this);
                // Adding every namespace as a using first makes WriteUsing emit the full namespace
                // list.
                List<string> namespaceList = RuleService.GetAllNamespaces();
                foreach (var name in namespaceList)
                {
                    this.AddUsing(name);
                }
                ScriptWriter.WriteUsing(sw, this);

                sw.WriteLine("Service.ProjectName = \"" + projectName + "\";");
                sw.WriteLine("Service.ProjectDirectory = \"" + GetPathRelativeToRulebase(projectDirectory) + "\";");
                sw.WriteLine();
                // In precompile mode, interfaces, rulebases and tables are not loaded or compiled
                // by the script.
                if (!RuleService.IsPrecompileMode)
                { // This is set in RuleServiceCompiler, during post compile build
                    foreach (var interfaceName in interfacePaths)
                    {
                        ScriptWriter.WriteLoadInterface(sw, interfaceName);
                    }
                    sw.WriteLine();

                    foreach (var rulebase in rulebasePaths)
                    {
                        ScriptWriter.WriteLoadRuleBase(sw, rulebase, ruleClassName);
                    }

                    foreach (var table in tablePaths)
                    {
                        ScriptWriter.WriteLoadTable(sw, table, ruleClassName);
                    }
                    sw.WriteLine("Service.CompileAndLoadsRuleAssemblies();");
                    sw.WriteLine();
                }
                ScriptWriter.WriteLoadTaskScript(sw, projectDirectory, pathExport, taskModelScript, ruleBasePathName);
                sw.WriteLine();

                // When test data is not exported, the result-file and data-file lines are written
                // behind "// ", so they are present but inactive.
                string resultExport = bExportTestData ? "" : "// ";  // Will be commented out when not export

                sw.WriteLine(resultExport + "ResultFile = RulebasePath + \"/" + ScriptWriter.TurnBackSlash(resultFile) + "\";");
                sw.WriteLine(resultExport + "Service.RunScriptFile(RulebasePath + \"/" + ScriptWriter.TurnBackSlash(dataFile) + "\");");
                sw.WriteLine();

                sw.WriteLine("Service.Run();");
                sw.WriteLine();
            }
        }

        /// <summary>
        /// Writes the task model script. In precompile mode it writes assembly-loading code chosen
        /// by revision; otherwise it writes the compiled task sources, merged with the saved
        /// dictionary. Finally it appends the cached root task script, so CacheRootTask must have
        /// run first.
        /// </summary>
        public void WriteTaskModelScript(string projectName, string path, string scriptFile)
        {
            string scriptFilePath = Path.Combine(path, scriptFile);

            using (StreamWriter sw = File.CreateText(scriptFilePath))
            {
                ScriptWriter.WriteHeader(sw, scriptFile, "Task Model script, loaded from Startupscript");
                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine();
                // The source dictionary comes from the diagram-class hierarchy filled by
                // CreateCompiledLinks.
                ICompositeTask root = _diagramClassRootTask;

                if (RuleService.IsPrecompileMode)
                {
                    // Rule Explorer application uses its own version of class Control from binary file, which 
                    // can be assumed to be indentical to what is generated here, but is guarenteed not to, in case
                    // the RE version is built with with a newer version of BRIX and therefore will cause mismatch of binaries.
                    // In this case, the rulebase Control.cs is located in RulebasePath, so the assembly in application path must not be used
                    string interfaceAssemblyPath;
                    if (RuleService.AreInterfacesExternal)
                    {
                        interfaceAssemblyPath = Path.GetFileName(RuleService.ExternalInterfasesAssembly);
                    }
                    else
                    { 
                        interfaceAssemblyPath = RuleServiceCompiler.GetInterfaceAssemblyName(this.RuleService.ProjectName);
                        interfaceAssemblyPath = GetRelativePath(AppContext.BaseDirectory, interfaceAssemblyPath);
                    }
                    sw.WriteLine("LoadAssembly(\"" + interfaceAssemblyPath + "\");");
                    bool firstItem = true;
                    // Revision starting points from the global revisions, sorted ascending so the
                    // loop can walk them from the highest down.
                    var revisionList = this.RuleService.RevisionManager.GlobalRevisions.Select(r => r.From).ToList();
                    revisionList.Sort();
                    // Builds an if / else-if chain from the highest revision down, so the first
                    // branch whose bound rev reaches wins. For revisions [1, 3, 5] it writes "if(
                    // rev >= 5)", "else if( rev >= 3)" and "else if( rev >= 1)". A rev of 4 loads
                    // the revision-3 assembly.
                    for (int i = revisionList.Count - 1; i >= 0; i--)
                    { // Start with highest revision and eliminate them one at a time 
                        int revision = revisionList[i];
                        var tasksFileName = RuleServiceCompiler.GetAllTasksAssemblyName(projectName, revision);
                        tasksFileName = GetRelativePath(Environment.CurrentDirectory, tasksFileName);

                        if (firstItem)
                        {
                            sw.WriteLine("if( rev >= " + revision + ")");
                        }
                        else
                        {
                            sw.WriteLine("else if( rev >= " + revision + ")");
                        }
                        sw.WriteLine("{");
                        sw.WriteLine($"  LoadAssembly(\"{tasksFileName}\");");
                        sw.WriteLine("}");
                        firstItem = false;
                    }
                    sw.WriteLine("");

                }
                else
                {
                    // The dictionary file is named after the script file with
                    // "CompiledTasksDictionary.xml" appended, so each script has its own.
                    string savedTaskSourceDictionay = scriptFilePath + "CompiledTasksDictionary.xml";
                    var newTaskSources = ExtractTaskSourceRevisionDictionary(root);
                    if (File.Exists(savedTaskSourceDictionay))
                    {
                        // When a saved dictionary exists, its entries are merged into the new ones
                        // before writing and saving.
                        RevisionTaskListSerializer.OpenAndAppend(savedTaskSourceDictionay, newTaskSources);
                    }
                    TaskModelHelper.WriteSourceArrayForTaskScript(sw, newTaskSources);
                    RevisionTaskListSerializer.SaveDictionaryToFile(savedTaskSourceDictionay, newTaskSources);
                }
                // Flushing first puts the buffered text into the file before the cached bytes are
                // copied directly to the underlying stream; without it the cached script would
                // land before text still in the buffer.
                sw.Flush();
                // CopyTo starts at the memory stream's current position, which CacheRootTask
                // rewinds to 0. After one copy it is at the end, so a second write without a new
                // CacheRootTask appends nothing.
                this.cachewriter.BaseStream.CopyTo(sw.BaseStream);
            }
        }

        /// <summary>
        /// Renders the root task script into memory so WriteTaskModelScript can append it later;
        /// each call replaces the previous cache.
        /// </summary>
        public void CacheRootTask()
        {
            cachewriter = new StreamWriter(new MemoryStream());
            RootTask.WriteScript(this, cachewriter);
            cachewriter.Flush();
            // Rewinding is needed because writing left the position at the end, and the later copy
            // reads from the current position.
            cachewriter.BaseStream.Position = 0; // Rewind
        }

        /// <summary>
        /// Groups the generated link-class source file names by revision. The revision is read from
        /// the part after the last underscore of each task name, so "CreateHull_3" gives 3. A name
        /// with no numeric suffix, such as "CreateHull", falls into revision 0. Every item must be
        /// an ExecuteScript whose script contains a BuildCSharp call; any other item throws.
        /// </summary>
        /// <summary>
        /// The path of path relative to the folder relativeTo (Path.GetRelativePath of .NET Core).
        /// </summary>
        static string GetRelativePath(string relativeTo, string path)
        {
            var folder = Path.GetFullPath(relativeTo);
            // The trailing separator makes Uri treat relativeTo as a folder: "C:\App" and
            // "C:\App\bin\X.dll" give "bin\X.dll", while without it "App" would be taken as a file
            // name and the result would start with "App".
            if (!folder.EndsWith(Path.DirectorySeparatorChar.ToString())) folder += Path.DirectorySeparatorChar;
            var relative = new Uri(folder).MakeRelativeUri(new Uri(Path.GetFullPath(path)));
            // Unescaping undoes the Uri encoding of characters such as spaces (%20), and the
            // slashes are turned back into the platform separator.
            return Uri.UnescapeDataString(relative.ToString()).Replace('/', Path.DirectorySeparatorChar);
        }

        static Dictionary<int, List<string>> ExtractTaskSourceRevisionDictionary(ICompositeTask diagramClassComposite)
        {
            Dictionary<int, List<string>> result = new Dictionary<int, List<string>>();
            foreach (var item in diagramClassComposite.Items)
            {
                string[] nameParts = item.Name.Split('_'); // Backwards compatible, no other info
                string revStr = nameParts.Last();

                if (!Int32.TryParse(revStr, out int revision))
                {
                    revision = 0; // First revision
                }

                string script = (item as BRIX.Rules.Tasks.ExecuteScript).Script;
                 
                // The search finds the first occurrence, and the text taken runs from just after
                // its opening parenthesis, which is 20 characters past its start.
                int start = script.IndexOf("Service.BuildCSharp(");
                if (start < 0)
                {
                    throw new Exception("Unexpected task script in " + item.Name);
                }
                start = start + 20;
                // The end marker is searched from the start of the script, not after start; an end
                // before start is rejected.
                int end = script.IndexOf(".cs\"));"); 
                if (end < start)
                {
                    throw new Exception("Unexpected task script in " + item.Name);
                }
                // Five characters keep '.cs"' and one closing parenthesis, so
                // Service.BuildCSharp(F("A.cs")); yields F("A.cs").
                end = end + 5;
                var scriptFileName = script.Substring(start, end - start);
                if (result.ContainsKey(revision))
                {
                    result[revision].Add(scriptFileName);
                }
                else
                {
                    result.Add(revision, new List<string> { scriptFileName });
                }
            }
            return result;
        }

        /// <summary>
        /// Cuts the path at the first "Rulebase", ignoring case: "C:\Work\Rulebases\Hull" gives
        /// "Rulebases\Hull". A path without it makes IndexOf return -1 and Substring throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        private string GetPathRelativeToRulebase(string fullPath)
        {
            int nRuleBases = fullPath.IndexOf("Rulebase", StringComparison.OrdinalIgnoreCase);
            return fullPath.Substring(nRuleBases);
        }
 
        /// <summary>
        /// Lookup by the task's own Oid; returns null for unregistered tasks instead of throwing.
        /// </summary>
        public TaskReference FindTaskReference(ITask task)
        {
            TaskReference taskReference = null;
            if (_taskReferenceList.TryGetValue(task.Oid, out taskReference))
            {
                return taskReference;
            }
            return null; 
        }
        /// <summary>
        /// Same null-on-miss rule as the overload above, with two dictionary lookups instead of
        /// one.
        /// </summary>
        public TaskReference FindTaskReference(Guid oid)
        {
            if (_taskReferenceList.Keys.Contains(oid))
            {
                return _taskReferenceList[oid];
            }
            return null;
        }
        
        /// <summary>
        /// Only a registered task that is a CreateResultPlot yields a result set; every other case
        /// returns null.
        /// </summary>
        public FunctionResultSet GetResultSet(TaskReference refParam)
        {
            TaskReference reference;
            _taskReferenceList.TryGetValue(refParam.TaskOid, out reference);
            if( reference != null )
            {
                CreateResultPlot CreatePlot = reference.Task as CreateResultPlot;
                if (CreatePlot != null)
                {
                    return CreatePlot.ResultSet;
                }
            }
            return null;
        }

        /// <summary>
        /// Registers the main script with the test manager after resetting it, and adds it to the
        /// service root as a "TestScript" task. No reference dictionary is passed, so this task has
        /// no TaskReference. It does nothing when there is no service.
        /// </summary>
        public void TestInit( string testScriptParam) // A very bad name. It IS the main script.
        {
            // Trailing spaces, CR and LF are trimmed for the task, while the test manager gets the
            // untrimmed text.
            string testScript = testScriptParam.TrimEnd(" \r\n".ToCharArray());
            if (RuleService == null)
            {
                return;
            }
            RuleService.TestManager.Reset();
            RuleService.TestManager.SetScript(testScriptParam);
            TaskModelHelper.CreateExcuteScript(this.RuleService, null, (ICompositeTask)RuleService.Task, "TestScript", testScript, null, false);
        }
 
        /// <summary>
        /// Updates the test state before reading, so the list reflects the latest run.
        /// </summary>
        public List<TestResult> TestGetResults()
        {
            RuleService.TestManager.UpdateTest();
            return RuleService.TestManager.Results;
        }

        public void StartProfiling()
        {
            RuleService.StartProfiling();
        }
        public void EndProfiling()
        {
            RuleService.EndProfiling();
        }
        /// <summary>
        /// Returns a profile tree of the root's timings, with the total and the task and waste
        /// times through the ref parameters. When profiling is off, the tree is empty and task and
        /// waste times are zero.
        /// </summary>
        public DataObjectReference ProfilerGetResult(ref TimeSpan totTime, ref TimeSpan taskTime, ref TimeSpan wasteTime)
        {
            TaskReference root = RootTask;
            DataObjectReference profile = new DataObjectReference();
            totTime = root.EllapsedTime;
            taskTime = TimeSpan.Zero;
            wasteTime = TimeSpan.Zero;
            // The per-type totals are static and reset before the root fills them, so each call
            // starts its sums from zero.
            if (TaskReference.DoProfiling)
            {
                TaskReference.EllapsedTimeForEach = TimeSpan.Zero;
                TaskReference.EllapsedTimeWhile = TimeSpan.Zero;
                TaskReference.EllapsedTimeRun = TimeSpan.Zero;
                TaskReference.EllapsedTimeConditional = TimeSpan.Zero;
                TaskReference.EllapsedTimeRunScript = TimeSpan.Zero;
                TaskReference.EllapsedTimeOther = TimeSpan.Zero;
                root.ProfilerGetResult(profile, root.EllapsedTime, root.EllapsedTime, ref taskTime, ref wasteTime, _taskReferenceList);
                DataObjectReference profilerTypeMap = new DataObjectReference();
                profile.Children.Add(profilerTypeMap);
                profilerTypeMap.Name = "Task Types";
                ProfilerAddTypeReference(profilerTypeMap, "ForEach", totTime, TaskReference.EllapsedTimeForEach);
                ProfilerAddTypeReference(profilerTypeMap, "Task group", totTime, TaskReference.EllapsedTimeRun);
                ProfilerAddTypeReference(profilerTypeMap, "While", totTime, TaskReference.EllapsedTimeWhile);
                ProfilerAddTypeReference(profilerTypeMap, "Conditional", totTime, TaskReference.EllapsedTimeConditional);
                ProfilerAddTypeReference(profilerTypeMap, "RunScript", totTime, TaskReference.EllapsedTimeRunScript);
                ProfilerAddTypeReference(profilerTypeMap, "Other", totTime, TaskReference.EllapsedTimeOther);

            }
            return profile;
        }
        /// <summary>
        /// Adds one child per task type with its share of the total time and its elapsed time as
        /// hours, minutes and seconds.
        /// </summary>
        private static void ProfilerAddTypeReference(DataObjectReference parentRef, string refName, TimeSpan totTime, TimeSpan ellapsedTime)
        {
            DataObjectReference typeMap = new DataObjectReference();
            parentRef.Children.Add(typeMap);
            typeMap.Name = refName;
            // Truncated percentage: 30 s out of 120 s gives 25, written right-aligned in six
            // places as "Tot:     25%  ".
            int perCent = (int)((100.0 * ellapsedTime.Ticks) / totTime.Ticks);
            typeMap.Value = String.Format("Tot: {0,6:D}%  ", perCent);
            // Only the Hours, Minutes and Seconds parts are used, so whole days are not shown.
            typeMap.Type = "Ellapsed time: " + ellapsedTime.Hours.ToString("D2") + ":" + ellapsedTime.Minutes.ToString("D2") + ":" + ellapsedTime.Seconds.ToString("D2");
        }

        /// <summary>
        /// Does nothing when there is no service.
        /// </summary>
        public void AddStartupCommand(string strCommand, string strArgument)
        {
            if (RuleService == null) return;
            RuleService.AddStartupCommand( strCommand, strArgument);
        }
    }
}
