/*
 * Builds, navigates, copies and prints task trees for the rule engine, and turns them into
 * generated class source. Each Create method builds one task, attaches it to an optional parent,
 * wraps it in a TaskReference and, when given a dictionary, registers that reference under the
 * task's Oid. The Write methods walk a tree through WriteTask and print it as nested brace blocks,
 * three spaces deeper per level. The CreateClass methods walk it through CreateJavaScriptClassTask
 * and append source to DiagramClassSection objects. Both families get each task's original script,
 * type and parameters through the client's FindTaskReference. The static doAddDebugBreakCode flag,
 * RuleService.IsPrecompileMode and DiagramScriptClass.CompilerType decide what the generated
 * source contains.
 */
using Weldetec.Mathlib;
using Weldetec.TaskExecution;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using GALDALOR.BRIX.Rules;
using GALDALOR.BRIX.Rules.Tasks;
using System.IO;
using System.Reflection;
using GALDALOR.ShipRules.Common.Compiler;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// Holds only static members, so every caller shares doAddDebugBreakCode. Every Create method
    /// follows one pattern: build the task, set its fields, add it to the parent when one is given,
    /// then create its TaskReference and register it.
    /// </summary>
    public class TaskModelHelper
    {
        /// <summary>
        /// When true, CreateTaskStarted and CreateTaskCompleted wrap generated task code with
        /// blocks that can break into the debugger; when false they add nothing. Because it is
        /// static, setting it affects every class generated afterwards in the process.
        /// </summary>
        public static bool doAddDebugBreakCode = false;

        /// <summary>
        /// Create a Run task.
        /// </summary>
        /// <param name="TaskReferenceList"></param>
        /// <param name="parentTask"></param>
        /// <param name="taskName"></param>
        /// <param name="inSequence"></param>
        /// <param name="userObject"></param>
        /// <returns></returns>
        public static TaskReference CreateRun(Dictionary<Guid, TaskReference> TaskReferenceList, ICompositeTask parentTask, string taskName, bool inSequence, object userObject )
        {
            // The name goes to the constructor and is assigned again to Name. A null parent leaves
            // the Run detached, which CopyTaskRecursive uses for branch tasks, and a null
            // dictionary skips registration.
            Run? run  = null;

            run = new Run(taskName);
            run.InSequence = inSequence;
            run.Name = taskName;

            // Only a parent passed here gets the task in its child list. Conditional and loop
            // tasks hold their branches through properties instead, so branch tasks are created
            // with a null parent.
            if (parentTask != null)
            {
                parentTask.AddTask(run);
            }

            TaskReference taskReference = null;

            // The TaskReference is the side record that the Write and CreateClass methods read
            // later. TaskOid mirrors the task's Oid, so the reference and its dictionary key
            // agree.
            taskReference = new TaskReference();
            taskReference.Task = run;
            taskReference.TaskName = taskName;
            taskReference.TaskOid = run.Oid;
            taskReference.UserObject = userObject;

            if (TaskReferenceList != null)
            {
                // Keys are Oids, so registering the same task twice throws ArgumentException from
                // Dictionary.Add. Each new task must therefore have an Oid that is not yet in the
                // dictionary.
                TaskReferenceList.Add(run.Oid, taskReference);
            }


            return taskReference;
        }


        /// <summary>
        /// Create a Check Input task.
        /// </summary>
        /// <param name="TaskReferenceList"></param>
        /// <param name="parentTask"></param>
        /// <param name="taskName"></param>
        /// <param name="userObject"></param>
        /// <returns></returns>
        public static TaskReference CreateCheckInput(
            Dictionary<Guid, TaskReference> TaskReferenceList,
            ICompositeTask parentTask, 
            string taskName, 
            object userObject,
            string variableName,
            string variableType,
            bool doLogVariables,
            string optionalValue)
        {
            // Builds a CheckInput that carries a variable name, a type, a logging switch and an
            // optional value. WriteCheckInput prints these same fields and writes OptionalValue
            // only when it is not empty.
            CheckInput? checkInput = null;

            checkInput = new CheckInput();
            checkInput.Name = taskName;

            if (parentTask != null)
            {
                parentTask.AddTask(checkInput);
            }

            checkInput.VariableName = variableName;
            checkInput.VariableType = variableType;
            checkInput.DoLogVariables = doLogVariables;
            checkInput.OptionalValue = optionalValue;

            TaskReference taskReference = null;

            taskReference = new TaskReference();
            taskReference.Task = checkInput;
            taskReference.TaskName = taskName;
            taskReference.TaskOid = checkInput.Oid;
            taskReference.UserObject = userObject;

            if (TaskReferenceList != null)
            {
                TaskReferenceList.Add(checkInput.Oid, taskReference);
            }

            return taskReference;
        }

        /// <summary>
        /// Create an assign argument task used to set a variable with the value from a task parameter reference.
        /// </summary>
        /// <param name="TaskReferenceList"></param>
        /// <param name="parentTask"></param>
        /// <param name="taskName"></param>
        /// <param name="userObject"></param>
        /// <param name="variableName"></param>
        /// <param name="variableType"></param>
        /// <param name="variableValue"></param>
        /// <param name="optionalValue"></param>
        /// <returns></returns>
        public static TaskReference CreateAssignArgument(
            Dictionary<Guid, TaskReference> TaskReferenceList,
            ICompositeTask parentTask,
            string taskName,
            object userObject,
            string variableName,
            string variableType,
            string variableValue,
            string optionalValue)
        {
            // VariableValue names the source value and OptionalValue is the fallback.
            // WriteAssignArgument and CreateClassAssignArgument both use OptionalValue only when
            // VariableValue is null or empty.
            AssignArgument? assignArgument = null;

            assignArgument = new AssignArgument();
            assignArgument.Name = taskName;

            if (parentTask != null)
            {
                parentTask.AddTask(assignArgument);
            }

            assignArgument.VariableName = variableName;
            assignArgument.VariableType = variableType;
            assignArgument.VariableValue = variableValue;
            assignArgument.OptionalValue = optionalValue;

            TaskReference taskReference = null;

            taskReference = new TaskReference();
            taskReference.Task = assignArgument;
            taskReference.TaskName = taskName;
            taskReference.TaskOid = assignArgument.Oid;
            taskReference.UserObject = userObject;

            if (TaskReferenceList != null)
            {
                TaskReferenceList.Add(assignArgument.Oid, taskReference);
            }

            return taskReference;
        }


        /// <summary>
        // Utility to strip out C# syntax .
        /// </summary>
        /// <param name="expressionP"></param>
        /// <returns></returns>
        public static String StripOutCSharpSyntax( String expressionP )
        {
            // First blanks every C#{...} block, then blanks the out and ref modifiers and the
            // casts (int), (short) and (double). Every change replaces characters with spaces, so
            // the result has the input's length and each remaining character keeps its index.
            // Example: "f(out a, (double)b)" becomes "f(    a,         b)".
            char[] charArray = StripCsSyntax(expressionP).ToCharArray();
            // Starting at 5 keeps i-4 inside the array for the keyword checks. The last character
            // is never examined as i, so a pattern ending on it stays. A keyword whose following
            // space sits at index 4, as in "(out x", is also left as is.
            for( Int32 i=5; i<charArray.Length-1; i++ )
            {
                if( charArray[i]==' ' )
                {
                    // A keyword is blanked only as a whole word: it must be preceded by a space,
                    // an opening parenthesis or a comma and followed by the space at i. So "layout
                    // " keeps its letters, because the character before "out" is 'y'.
                    if( charArray[i-3]=='o' && 
                        charArray[i-2]=='u' && 
                            charArray[i-1]=='t' )
                    {
                        if( charArray[i-4] == ' ' || charArray[i-4] == '(' || charArray[i-4] == ',' )
                        {
                            charArray[i-3]=' ';
                            charArray[i-2]=' ';
                            charArray[i-1]=' ';
                        }
                    }
                    else if( charArray[i-3]=='r' && 
                        charArray[i-2]=='e' && 
                            charArray[i-1]=='f' )
                    {
                        if( charArray[i-4] == ' ' || charArray[i-4] == '(' || charArray[i-4] == ',' )
                        {
                            charArray[i-3]=' ';
                            charArray[i-2]=' ';
                            charArray[i-1]=' ';
                        }
                    }
                }
                // Casts are matched at their closing parenthesis. The whole "(int)", both
                // parentheses included, becomes five spaces and the operand stays where it was.
                if( charArray[i]==')' && 
                    charArray[i-3]=='i' && 
                        charArray[i-2]=='n' && 
                            charArray[i-1]=='t' && 
                                charArray[i-4]=='(' )
                {
                    charArray[i-4]=' ';
                    charArray[i-3]=' ';
                    charArray[i-2]=' ';
                    charArray[i-1]=' ';
                    charArray[i]  =' ';
                }
                // The i>7 and i>8 guards keep the longer lookbacks to i-6 and i-7 inside the
                // array.
                if( i>7 && charArray[i]==')' && 
                    charArray[i-5]=='s' && 
                        charArray[i-4]=='h' && 
                            charArray[i-3]=='o' && 
                                charArray[i-2]=='r' && 
                                    charArray[i-1]=='t' && 
                                        charArray[i-6]=='(' )
                {
                    charArray[i-6]=' ';
                    charArray[i-5]=' ';
                    charArray[i-4]=' ';
                    charArray[i-3]=' ';
                    charArray[i-2]=' ';
                    charArray[i-1]=' ';
                    charArray[i]  =' ';
                }
                if( i>8 && charArray[i]==')' && 
                    charArray[i-6]=='d' && 
                        charArray[i-5]=='o' && 
                            charArray[i-4]=='u' && 
                                charArray[i-3]=='b' && 
                                    charArray[i-2]=='l' && 
                                        charArray[i-1]=='e' && 
                                            charArray[i-7]=='(' )
                {
                    charArray[i-7]=' ';
                    charArray[i-6]=' ';
                    charArray[i-5]=' ';
                    charArray[i-4]=' ';
                    charArray[i-3]=' ';
                    charArray[i-2]=' ';
                    charArray[i-1]=' ';
                    charArray[i]  =' ';
                }
            }
            
            return new String(charArray);
        }

        /// <summary>
        /// Blanks each C#{ marker together with its contents and its closing brace, keeping the
        /// length: "a C#{x=1} b" becomes 'a' and 'b' separated by nine spaces. The inner loop stops
        /// at the first }, so a nested brace ends the block early. Each marker needs a later } in
        /// the string, because that loop does not check the array bound.
        /// </summary>
        private static String StripCsSyntax( String expressionP )
        {
            char[] charArray = expressionP.ToCharArray();
            for( Int32 i=2; i<charArray.Length-1; i++ )
            {
                if( charArray[i] == '{' && 
                    charArray[i-2]=='C' && charArray[i-1]=='#')
                {
                    charArray[i-2]=' ';
                    charArray[i-1]=' ';
                    charArray[i]  =' ';
                    // charArray[i] has just been set to a space, so the loop always advances at
                    // least once. When it ends, i sits on the } and the outer loop resumes just
                    // after it.
                    while(charArray[i] != '}')
                    {
                        charArray[i]=' ';
                        i++;
                    }
                    charArray[i]  =' ';
                }
            }
            
            return new String(charArray);
        }

        /// <summary>
        /// Unlike StripCsSyntax, removes only the C#{ marker and its closing } and keeps the text
        /// between them: "C#{x+1}" becomes three spaces, then x+1, then one space. Each marker here
        /// also needs a later }.
        /// </summary>
        public static String StripCsKeyword( String expressionP )
        {
            char[] charArray = expressionP.ToCharArray();
            for( Int32 i=2; i<charArray.Length-1; i++ )
            {
                if( charArray[i] == '{' && charArray[i-2]=='C' && charArray[i-1]=='#')
                {
                    charArray[i-2]=' ';
                    charArray[i-1]=' ';
                    charArray[i]  =' ';
                    while(charArray[i] != '}')
                    {
                        // Only advances; the enclosed characters are left untouched.
                        i++;
                    }
                    charArray[i]  =' ';
                }
            }
            
            return new String(charArray);
        }

        /// <summary>
        /// Create a script task.
        /// </summary>
        /// <param name="TaskReferenceList"></param>
        /// <param name="parentTask"></param>
        /// <param name="taskName"></param>
        /// <param name="script"></param>
        /// <returns></returns>
        public static TaskReference CreateExcuteScript(RuleService service, Dictionary<Guid, TaskReference> TaskReferenceList, ICompositeTask parentTask, string taskName, string expression, object userObject, bool doCompileChildLinks)
        {
            // Every script task is built with the service's namespaces. It also gets the service's
            // GlobalObject as its single reference type and reference object.
            List<string> namespaces = service.GetAllNamespaces();
            Type[] referenceTypes = new Type[1];
            object[] referenceObjects = new object[1];

            referenceTypes[0] = service.GlobalObject.GetType();
            referenceObjects[0] = service.GlobalObject;
            ExecuteScript? task = null;

            // When doCompileChildLinks is true and ForceGenerateExecuteScript is false, the task
            // gets an empty script. Otherwise it gets the expression with C# syntax stripped. In
            // both cases TaskReference.Script keeps the unstripped expression, which the Write and
            // CreateClass methods read later.
            if (!doCompileChildLinks || service.ForceGenerateExecuteScript)
            {
                task = new ExecuteScript(TaskModelHelper.StripOutCSharpSyntax( expression), namespaces, referenceTypes, referenceObjects);
            }
            else
            {
                task = new ExecuteScript("", namespaces, referenceTypes, referenceObjects);
            }
            // Set for every script task this method builds, whichever script text was chosen.
            task.RunScriptInParentContext = true;
            task.Name = taskName;

            if (parentTask != null)
            {
                parentTask.AddTask(task);
            }

            TaskReference taskReference = null;

            taskReference = new TaskReference();
            taskReference.Task = task;
            taskReference.TaskName = taskName;
            taskReference.TaskOid = task.Oid;
            taskReference.UserObject = userObject;
            // Of all the Create methods, only this one fills Script on the reference.
            // WriteExecuteScript and CreateClassExecuteScript read it for any ExecuteScript they
            // find registered.
            taskReference.Script = expression;

            if (TaskReferenceList != null)
            {
                TaskReferenceList.Add(task.Oid, taskReference);
            }

            return taskReference;
        }


        /// <summary>
        /// Create an IndexList task.
        /// </summary>
        /// <param name="TaskReferenceList"></param>
        /// <param name="parentTask"></param>
        /// <param name="taskName"></param>
        /// <param name="script"></param>
        /// <returns></returns>
        public static TaskReference CreateIndexList(RuleService service, Dictionary<Guid, TaskReference> TaskReferenceList, ICompositeTask parentTask, string taskName, string listName, string indexStart, string indexEnd, string indexStep)
        {
            // Start, end and step are kept as strings and are later pasted as expressions into
            // generated code by CreateClassCreateIndexList, so they may name variables. UserObject
            // is always null for this task type, because no user object is accepted.
            CreateIndexList? task = null;

            task = new CreateIndexList();
            task.Name = taskName;
            task.ListName = listName;
            task.IndexStart = indexStart;
            task.IndexEnd = indexEnd;
            task.IndexStep = indexStep;

            if (parentTask != null)
            {
                parentTask.AddTask(task);
            }

            TaskReference taskReference = null;

            taskReference = new TaskReference();
            taskReference.Task = task;
            taskReference.TaskName = taskName;
            taskReference.TaskOid = task.Oid;
            taskReference.UserObject = null;

            if (TaskReferenceList != null)
            {
                TaskReferenceList.Add(task.Oid, taskReference);
            }

            return taskReference;

        }


        /// <summary>
        /// Create a conditional task.
        /// </summary>
        /// <param name="parentTask"></param>
        /// <param name="taskName"></param>
        /// <param name="thenTask"></param>
        /// <param name="elseTask"></param>
        /// <returns></returns>
        public static TaskReference CreateConditional(RuleService service, Dictionary<Guid, TaskReference> TaskReferenceList, ICompositeTask parentTask, string taskName, string expression, ITask thenTask, ITask? elseTask, object userObject)
        {
            // The condition becomes an ExecuteScript built from the raw expression, without the C#
            // stripping that CreateExcuteScript applies. It is never added to a parent and lives
            // only in the If property. Then and Else are also held by property, and Else may be
            // null.
            List<string> namespaces = service.GetAllNamespaces();
            Type[] referenceTypes = new Type[1];
            object[] referenceObjects = new object[1];

            referenceTypes[0] = service.GlobalObject.GetType();
            referenceObjects[0] = service.GlobalObject;
            ExecuteScript task = null;

            task = new ExecuteScript(expression, namespaces, referenceTypes, referenceObjects);


            Conditional conditional = new Conditional();
            conditional.If = task;
            conditional.Then = thenTask;
            conditional.Else = elseTask;
            conditional.Name = taskName;

            if (parentTask != null)
            {
                parentTask.AddTask(conditional);
            }

            TaskReference taskReference = null;

            taskReference = new TaskReference();
            taskReference.Task = conditional;
            taskReference.TaskName = taskName;
            taskReference.TaskOid = conditional.Oid;
            taskReference.UserObject = userObject;

            if (TaskReferenceList != null)
            {
                TaskReferenceList.Add(conditional.Oid, taskReference);
            }

            return taskReference;
        }

        /// <summary>
        /// Create a RunActivity task running a new instance of the activity type found by name.
        /// An unknown type name returns null and adds nothing to the parent.
        /// </summary>
        public static TaskReference CreateRunActivity(Dictionary<Guid, TaskReference> TaskReferenceList, RuleService ruleService, ICompositeTask parentTask, string taskName, string typeName, object userObject)
        {
            // The type is resolved by name through the rule service. If that gives null, the
            // method returns null before anything is created, added or registered.
            Type activityType = ruleService.GetActivityType(typeName);
            if (activityType == null)
                return null;

            // The resolved type must derive from TaskActivity and have a public parameterless
            // constructor; otherwise CreateInstance or the cast throws.
            TaskActivity activity = (TaskActivity)System.Activator.CreateInstance(activityType);
#pragma warning disable 0618
            if (activity is WriteRuleObjectsToHDF5 write)
                write.ReplaceRemoveRows = true;
#pragma warning restore 0618

            RunActivity task = new RunActivity(activity);
            task.Name = taskName;

            if (parentTask != null)
            {
                parentTask.AddTask(task);
            }

            TaskReference taskReference = new TaskReference();
            taskReference.Task = task;
            taskReference.TaskName = taskName;
            // Only this method and CreateUserTask fill TaskType on the reference. WriteUserTask
            // prints the short name of that type as a block header.
            taskReference.TaskType = activityType;
            taskReference.TaskOid = task.Oid;
            taskReference.UserObject = userObject;

            if (TaskReferenceList != null)
            {
                TaskReferenceList.Add(task.Oid, taskReference);
            }

            return taskReference;
        }

        /// <summary>
        /// Create a ForEach task.
        /// </summary>
        /// <param name="TaskReferenceList"></param>
        /// <param name="parentTask"></param>
        /// <param name="taskName"></param>
        /// <param name="inSequence"></param>
        /// <param name="dotask"></param>
        /// <param name="var"></param>
        /// <param name="varin"></param>
        /// <param name="userObject"></param>
        /// <returns></returns>
        public static TaskReference CreateForEach(
            Dictionary<Guid, TaskReference> TaskReferenceList,
            ICompositeTask parentTask, string taskName, 
            bool inSequence, ITask dotask, string var, object varin, object userObject )
        {
            // Var is the loop variable name and In is the source. In is typed as object: the
            // writers and CreateClassForEach read it as an ExecuteScript, and CopyTaskRecursive
            // casts it to ITask.
            ForEach task = new ForEach();
            task.Name = taskName;
            task.Var = var;
            task.In = varin;
            task.InSequence = inSequence;
            task.Do = dotask;

            if (parentTask != null)
            {
                // AddTask is called here with a second argument of 2, as it is for While and user
                // tasks; the other Create methods use the one-argument form.
                parentTask.AddTask(task, 2);
            }

            TaskReference taskReference = null;

            taskReference = new TaskReference();
            taskReference.Task = task;
            taskReference.TaskName = taskName;
            taskReference.TaskOid = task.Oid;
            taskReference.UserObject = userObject;

            if (TaskReferenceList != null)
            {
                TaskReferenceList.Add(task.Oid, taskReference);
            }

            return taskReference;
        }

        /// <summary>
        /// Creata a WhileCondition task.
        /// </summary>
        /// <param name="TaskReferenceList"></param>
        /// <param name="parentTask"></param>
        /// <param name="taskName"></param>
        /// <param name="dotask"></param>
        /// <param name="condition"></param>
        /// <param name="userObject"></param>
        /// <returns></returns>
        public static TaskReference CreateWhileCondition(RuleService service, Dictionary<Guid, TaskReference> TaskReferenceList, ICompositeTask parentTask, string taskName, ITask dotask, string condition, object userObject)
        {
            // The condition string becomes an ExecuteScript in If, built like CreateConditional's
            // from the service namespaces and global object and with no stripping. Do holds the
            // body.
            List<string> namespaces = service.GetAllNamespaces();
            Type[] referenceTypes = new Type[1];
            object[] referenceObjects = new object[1];

            referenceTypes[0] = service.GlobalObject.GetType();
            referenceObjects[0] = service.GlobalObject;

            While task = new While();
            task.Name = taskName;
            task.If = new ExecuteScript(condition, namespaces, referenceTypes, referenceObjects);
            task.Do = dotask;


            if (parentTask != null)
            {
                parentTask.AddTask(task, 2);
            }

            TaskReference taskReference = null;

            taskReference = new TaskReference();
            taskReference.Task = task;
            taskReference.TaskName = taskName;
            taskReference.TaskOid = task.Oid;
            taskReference.UserObject = userObject;

            if (TaskReferenceList != null)
            {
                TaskReferenceList.Add(task.Oid, taskReference);
            }

            return taskReference;
        }

        /// <summary>
        /// Create a user task.
        /// </summary>
        /// <param name="TaskReferenceList"></param>
        /// <param name="parentTask"></param>
        /// <param name="taskName"></param>
        /// <param name="typeName"></param>
        /// <param name="userObject"></param>
        /// <returns></returns>
        public static TaskReference CreateUserTask(
            Dictionary<Guid, TaskReference> TaskReferenceList, RuleService? ruleService, ICompositeTask parentTask, 
            string taskName, string typeName, object userObject)
        {
            // ruleService is dereferenced at once, so despite its nullable type it must be
            // supplied. A type name the service does not know returns null with no side effect.
            Type ruleType = ruleService.GetActivityType(typeName);
            if (ruleType == null)
                return null;

            // Activity types go to CreateRunActivity, which resolves the same name again and wraps
            // a new activity in a RunActivity. All other types are instantiated directly as tasks.
            if (ruleType.IsSubclassOf(typeof(TaskActivity)))
            {
                return TaskModelHelper.CreateRunActivity(TaskReferenceList, ruleService, parentTask, taskName, typeName, userObject);
            }


            // The resolved type must be a Task subclass with a public parameterless constructor,
            // so that the instance can be named and added.
            Task? task = System.Activator.CreateInstance(ruleType) as Task;
            task.Name = taskName;

            if (parentTask != null)
            {
                parentTask.AddTask(task, 2);
            }

            TaskReference taskReference = null;

            taskReference = new TaskReference();
            taskReference.Task = task;
            taskReference.TaskName = taskName;
            taskReference.TaskType = ruleType;
            taskReference.TaskOid = task.Oid;
            taskReference.UserObject = userObject;

            if (TaskReferenceList != null)
            {
                TaskReferenceList.Add(task.Oid, taskReference);
            }

            return taskReference;
        }


        /// <summary>
        /// Creata a Results Plot task. This plots the hull results.
        /// </summary>
        /// <param name="taskReferenceList"></param>
        /// <param name="ruleService"></param>
        /// <param name="parentTask"></param>
        /// <param name="taskName"></param>
        /// <param name="userObject"></param>
        /// <returns></returns>
        public static TaskReference CreateResultPlot(Dictionary<Guid, TaskReference> taskReferenceList, RuleService? ruleService,
            ICompositeTask parentTask, string taskName, string resultSet, object userObject)
        {
            // Builds a CreateResultPlot bound to a result set by name, with the same attach and
            // register steps as the other Create methods.
            CreateResultPlot? task = null;

            task = new CreateResultPlot();
            task.Name = taskName;
            task.ResultSetName = resultSet;

            if (parentTask != null)
            {
                parentTask.AddTask(task);
            }

            TaskReference taskReference = null;

            taskReference = new TaskReference();
            taskReference.Task = task;
            taskReference.TaskName = taskName;
            taskReference.TaskOid = task.Oid;
            taskReference.UserObject = userObject;

            if (taskReferenceList != null)
            {
                taskReferenceList.Add(task.Oid, taskReference);
            }

            return taskReference;
        }

        /// <summary>
        /// Creata a Run Function task. This creates an instance of a brix class and makes a C# function called.
        /// </summary>
        /// <param name="taskReferenceList"></param>
        /// <param name="ruleService"></param>
        /// <param name="parentTask"></param>
        /// <param name="taskName"></param>
        /// <param name="userObject"></param>
        /// <returns></returns>
        public static TaskReference CreateRunFunction(Dictionary<Guid, TaskReference> taskReferenceList, 
            ICompositeTask parentTask, string taskName,
            List<FunctionParameter> parameters, string returnVariableName, List<FunctionParameter> outputParameters,
            EnumOptimizeType optimizeType, EnumOptimizeMethod optimizeMethod, int numberOfIterations,
            int monteCarloMaxIterations,
            string resultSet,
            object userObject)
        {
            // Copies the parameter lists, return variable name, optimisation type and method, both
            // iteration limits and the result set name onto a new RunFunction before it is
            // attached and registered.
            RunFunction? task = null;

            task = new RunFunction();
            task.Name = taskName;
            task.Parameters = parameters;
            task.ReturnVariableName = returnVariableName;
            task.OutputParameters = outputParameters;
            task.OptimizeType = optimizeType;
            task.OptimizeMethod = optimizeMethod;
            task.NumberOfIterations = numberOfIterations;
            task.MonteCarloMaxIterations = monteCarloMaxIterations;
            task.ResultSet = resultSet;

            if (parentTask != null)
            {
                parentTask.AddTask(task);
            }

            TaskReference taskReference = null;

            taskReference = new TaskReference();
            taskReference.Task = task;
            taskReference.TaskName = taskName;
            taskReference.TaskOid = task.Oid;
            taskReference.UserObject = userObject;

            if (taskReferenceList != null)
            {
                taskReferenceList.Add(task.Oid, taskReference);
            }

            return taskReference;
        }

        /// <summary>
        /// Find a sub task or task using a Task path name to select the desired task.
        /// </summary>
        /// <param name="parentTask"></param>
        /// <param name="taskPathAndName"></param>
        /// <returns></returns>
        public static ITask? FindTask(ITask parentTask, string taskPathAndName)
        {
            // Walks a dot-separated path one name at a time through direct children: for
            // "Main.Loop.Body" it finds Main under parentTask, Loop under Main, and returns Body.
            // A missing name returns null, and a parentTask that is not composite returns null at
            // once. When names repeat, the first child with that name is used.
            string[] taskNames = taskPathAndName.Split(".".ToCharArray());
            ICompositeTask? parentComposite = parentTask as ICompositeTask;

            if (parentComposite == null)
                return null;

            for (int i = 0; i < taskNames.Length; i++)
            {
                string name = taskNames[i];
                ITask? rootTask = null;

                rootTask = TaskModelHelper.GetCompositeTaskChild(parentComposite, name);
                if (rootTask != null)
                {
                    if (i == taskNames.Length - 1)
                    {
                        return rootTask;
                    }
                    // Each intermediate match becomes the container searched for the next name.
                    parentComposite = rootTask as ICompositeTask;
                }
                else
                {
                    return null;
                }
            }

            return null;
        }


        /// <summary>
        /// Copy a task and any children to parent.
        /// </summary>
        /// <param name="parentComposite"></param>
        /// <param name="task"></param>
        /// <returns></returns>
        public static ITask? CopyTaskRecursive(RuleService ruleService, ICompositeTask parentComposite, ITask task)
        {

            // Builds a structurally equal tree under parentComposite and returns the new root
            // task. Types are matched exactly with GetType(), so a subclass of one of these types
            // takes the generic CopyObject path. No TaskReference is registered for any copy,
            // since every Create call here gets a null dictionary and a null user object.
            TaskReference? taskOutput = null;
            if ( task.GetType() == typeof( Run ) )
            {
                Run? orgTask = task as Run;

                taskOutput = TaskModelHelper.CreateRun(null, parentComposite, orgTask.Name, orgTask.InSequence, null );

            }
            else if (task.GetType() == typeof(RunOnServer))
            {
                RunOnServer? orgTask = task as RunOnServer;

                // A RunOnServer source is copied as a plain Run with the same name and InSequence.
                taskOutput = TaskModelHelper.CreateRun(null, parentComposite, orgTask.Name, orgTask.InSequence, null);

            }
            else if (task.GetType() == typeof(ExecuteScript))
            {
                ExecuteScript? orgTask = task as ExecuteScript;

                // The stored script is trimmed of leading and trailing quote and brace characters
                // first. Because doCompileChildLinks is false, CreateExcuteScript then strips C#
                // syntax from it and uses it as the script.
                taskOutput = TaskModelHelper.CreateExcuteScript(ruleService, null, parentComposite, orgTask.Name, orgTask.Script.Trim("\"}{".ToCharArray()), null, false);
            }
            else if (task.GetType() == typeof(Conditional))
            {
                Conditional? orgTask = task as Conditional;
                ExecuteScript? expression = orgTask.If as ExecuteScript;
                // Branches are copied detached, with a null parent, because the new Conditional
                // holds them through its Then and Else properties rather than its child list.
                ITask? thenTask = TaskModelHelper.CopyTaskRecursive(ruleService, null, orgTask.Then);
                ITask? elseTask = orgTask.Else != null ? TaskModelHelper.CopyTaskRecursive( ruleService, null, orgTask.Else) : null;

                taskOutput = TaskModelHelper.CreateConditional(ruleService, null, parentComposite, orgTask.Name, expression.Script.Trim("\"}{".ToCharArray()), thenTask, elseTask, null);
            }
            else if (task.GetType() == typeof(ForEach))
            {
                ForEach? orgTask = task as ForEach;
                ITask? doTask = TaskModelHelper.CopyTaskRecursive( ruleService, null, orgTask.Do);
                // The In source is cast to ITask, so it must be a task such as an ExecuteScript.
                // It is copied detached, like Do.
                ITask? inTask = TaskModelHelper.CopyTaskRecursive( ruleService, null, (ITask)orgTask.In);

                taskOutput = TaskModelHelper.CreateForEach( null, parentComposite, orgTask.Name, orgTask.InSequence, doTask, orgTask.Var, inTask, null);
            }
            else if (task.GetType() == typeof(RunActivity))
            {
                RunActivity? orgTask = task as RunActivity;

                // A fresh activity of the same type is created from the full type name. The source
                // activity's settings are not carried over beyond what CreateRunActivity sets.
                taskOutput = TaskModelHelper.CreateRunActivity(null, ruleService, parentComposite, orgTask.Name, orgTask.Activity.GetType().FullName, null);
            }
            else
            {
               // Any other type is duplicated by DynamicTypeHelper.CopyObject and attached with
               // Add rather than AddTask.
               taskOutput = new TaskReference(); 
                taskOutput.Task = DynamicTypeHelper.CopyObject( task) as ITask;

                if (parentComposite != null)
                    parentComposite.Add(taskOutput.Task);
            }

            // When both the source and the copy are composite, each child in the source's Tasks
            // list is copied into the new task. This step also fills the child lists of Run,
            // ForEach and While copies.
            ICompositeTask? parent = task as ICompositeTask;
            ICompositeTask? parentOutput = taskOutput.Task as ICompositeTask;

            if (parent != null && parentOutput != null)
            {
                foreach (var childTask in parent.Tasks)
                {
                    TaskModelHelper.CopyTaskRecursive(ruleService, parentOutput, childTask);
                }
            }

            return taskOutput.Task;
        }

        /// <summary>
        /// Get a child task in a parent task.
        /// </summary>
        /// <param name="task"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static ITask? GetCompositeTaskChild(ICompositeTask task, string name)
        {
            // String == is an ordinal, case-sensitive comparison. The first child in Items with
            // the name is returned, or null if there is none.
            foreach (ITask child in task.Items)
            {
                if (child.Name == name)
                {
                    return child;
                }
            }
            return null;
        }


        /// <summary>
        /// Dispatches on the runtime type in a fixed order, so a type that matches several tests is
        /// written by the first matching branch. A Task subclass matching none of the named types
        /// goes to WriteUserTask, and anything else writes nothing. indent is put before each line,
        /// and prefix goes before the type name on the opening line, such as "Tasks += " or "Do =
        /// ".
        /// </summary>
        public static void WriteTask( StreamWriter writer, RuleServiceClient client, Task task, string indent, string prefix )
        {
            if (task is ExecuteScript script)
            {
                WriteExecuteScript(writer, client, script, indent, prefix );
            }
            else if (task is RunActivity activity)
            {
                WriteRunActivity(writer, activity, indent, prefix);
            }
            else if (task is ForEach forEach)
            {
                WriteForEach(writer, client, forEach, indent, prefix);
            }
            else if (task is While whileLoop)
            {
                WriteWhileCondition(writer, client, whileLoop, indent, prefix);
            }
            else if (task is Conditional condition)
            {
                WriteConditional(writer, client, condition, indent, prefix);
            }
            else if (task is Run run)
            {
                WriteRun(writer, client, run, indent, prefix);
            }
            else if (task is CreateIndexList indexList)
            {
                WriteCreateIndexList(writer, indexList, indent, prefix); ;
            }
            else if (task is CheckInput checkInput)
            {
                WriteCheckInput(writer, client, checkInput, indent, prefix);
            }
            else if (task is AssignArgument assignArgument)
            {
                WriteAssignArgument(writer, client, assignArgument, indent, prefix);
            }
            else if (task.GetType().IsSubclassOf(typeof(Task)))
            {
                WriteUserTask(writer, client, task, indent, prefix);
            }
        }

        public static void WriteRun(StreamWriter writer, RuleServiceClient client, Run task, string indent, string prefix )
        {
            writer.WriteLine(indent + prefix + "Run");
            // Every block opens with a brace at indent, puts its fields three spaces deeper and
            // closes with "};" at indent.
            writer.WriteLine(indent + "{");
            writer.WriteLine(indent + "   Name = \"" + task.Name + "\";");
            // The bool is written as the literal true or false. ToString would give True or False.
            string sequence = "true";
            if (!task.InSequence)
                sequence = "false";
            writer.WriteLine(indent + "   InSequence = " + sequence + ";");

            ICompositeTask? parent = task;
            if( parent != null )
            {
                foreach( Task childTask in parent.Tasks )
                {
                    // Each child is written three spaces deeper under the prefix "Tasks += ", so
                    // the output lists children in their stored order.
                    WriteTask( writer, client, childTask, indent + "   ", "Tasks += " );
                }
            }
            writer.WriteLine(indent + "};");
        }

        /// <summary>
        /// Prefers the original expression held in the task's TaskReference, stripped of C# syntax,
        /// over the script stored on the task. A task not registered with the client falls back to
        /// task.Script.
        /// </summary>
        public static void WriteExecuteScript(StreamWriter writer, RuleServiceClient client, ExecuteScript task, string indent, string prefix)
        {
            TaskReference taskReference = client.FindTaskReference( task );
            string taskName = String.Empty;

            if (task.Name != null)
            {
                // Removes each underscore followed by six digits, so "Sum_004211_x" becomes
                // "Sum_x". A null name is written as an empty string between the quotes.
                taskName = System.Text.RegularExpressions.Regex.Replace(task.Name, @"_\d{6}", "");
            }
            else
            {
                taskName = task.Name;
            }


            writer.WriteLine(indent + prefix + "ExecuteScript(true)");
            writer.WriteLine(indent + "{");
            writer.WriteLine(indent + "   Name = \"" + taskName + "\";");
            String taskScript = "";
            if( taskReference != null )
            {
                taskScript = StripOutCSharpSyntax(taskReference.Script);
            }
            else
            {
                taskScript = task.Script;
            }

            // Splitting on both \n and \r turns a CRLF pair into an empty piece, so in the output
            // each line of a CRLF script is followed by a blank line. Every piece is indented
            // three spaces past the block.
            string[] tokens = taskScript.Split("\n\r".ToCharArray());
            foreach (string token in tokens)
            {
                writer.WriteLine(indent + "   " + token);
            }
            writer.WriteLine(indent + "};");
        }

        /// <summary>
        /// Write the script section that creates a task array to be passed to the create task array function.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="sourceDictionary"></param>
        internal static void WriteSourceArrayForTaskScript(StreamWriter writer, Dictionary<Int32, List<String>> sourceDictionary)
        {
            // Emits script that fills taskArray with the entries of the highest revision key that
            // rev reaches, then calls Service.BuildCSharpTasks. Example: keys 3 with two entries
            // and 7 with four entries give an array of size 4, an "if( rev >= 7)" block with four
            // assignments and an "else if( rev >= 3)" block with two. An empty dictionary writes
            // nothing.
            if (sourceDictionary.Count > 0)
            {
                // Find count of largest array.
                Int32 maxArrayCount = 0;
                foreach (KeyValuePair<Int32, List<String>> pair in sourceDictionary)
                {
                    if (pair.Value.Count > maxArrayCount)
                    {
                        maxArrayCount = pair.Value.Count;
                    }
                }

                writer.WriteLine("var taskArray:string[];");
                writer.WriteLine("taskArray=new string[" + maxArrayCount.ToString() + "];");
                writer.WriteLine("");

                // Descending key order makes the first rev test that passes belong to the newest
                // revision.
                var sourceList = sourceDictionary.OrderByDescending(i => i.Key);

                // With a single key the assignments are written unconditionally, with no rev test.
                bool useIfStatement = sourceDictionary.Count > 1;

                Boolean firstSource = true;

                foreach (KeyValuePair<int, List<String>> pair in sourceList)
                {
                    if (useIfStatement)
                    {
                        if (firstSource)
                            writer.WriteLine("if( rev >= " + pair.Key.ToString() + ")");
                        else
                            writer.WriteLine("else if( rev >= " + pair.Key.ToString() + ")");
                        writer.WriteLine("{");
                    }
                    Int32 indexCount = 0;
                    foreach (var o in pair.Value)
                    {
                        // Entries are written verbatim as right-hand expressions, so any quoting
                        // must already be in the strings. Slots beyond a shorter list's length are
                        // not assigned in that branch.
                        writer.WriteLine("  taskArray[" + indexCount.ToString() + "] = " + o + ";");
                        indexCount++;
                    }
                    if (useIfStatement)
                    {
                        writer.WriteLine("}");
                    }
                    firstSource = false;
                }
                writer.WriteLine("Service.BuildCSharpTasks(taskArray);");
                writer.WriteLine("");
            }
        }

        /// <summary>
        /// If must be an ExecuteScript and is written as its own block. Then and Else are written
        /// through WriteTask after a cast to Task, and Else is left out when null.
        /// </summary>
        public static void WriteConditional(StreamWriter writer, RuleServiceClient client, Conditional task, string indent, string prefix)
        {
            writer.WriteLine(indent + prefix + "Conditional");
            writer.WriteLine(indent + "{");
            writer.WriteLine(indent + "   Name = \"" + task.Name + "\";");

            ExecuteScript? ifTask = task.If as ExecuteScript;

            // Write if.
            WriteExecuteScript(writer, client, ifTask, indent + "   ", "If = " );
            WriteTask(writer, client, (Task)task.Then, indent + "   ", "Then = ");

            if( task.Else != null )
            {
                WriteTask(writer, client, (Task)task.Else, indent + "   ", "Else = ");
            }
            writer.WriteLine(indent + "};");
        }

        /// <summary>
        /// DoLogVariables is written quoted from bool.ToString, giving "True" or "False", unlike
        /// the bare lowercase InSequence in WriteRun.
        /// </summary>
        public static void WriteCheckInput(StreamWriter writer, RuleServiceClient client, CheckInput task, string indent, string prefix)
        {
            writer.WriteLine(indent + prefix + "CheckInput");
            writer.WriteLine(indent + "{");
            writer.WriteLine(indent + "   Name = \"" + task.Name + "\";");
            writer.WriteLine(indent + "   VariableName = \"" + task.VariableName + "\";");
            writer.WriteLine(indent + "   VariableType = \"" + task.VariableType + "\";");
            writer.WriteLine(indent + "   DoLogVariables = \"" + task.DoLogVariables.ToString() + "\";");
            if (!string.IsNullOrEmpty(task.OptionalValue))
            {
                writer.WriteLine(indent + "   OptionalValue = \"" + task.OptionalValue + "\";");
            }
            writer.WriteLine(indent + "};");
        }


        /// <summary>
        /// Only one VariableValue line is written. OptionalValue takes its place when VariableValue
        /// is null or empty, so the output does not show which of the two was used.
        /// </summary>
        public static void WriteAssignArgument(StreamWriter writer, RuleServiceClient client, AssignArgument task, string indent, string prefix)
        {
            writer.WriteLine(indent + prefix + "AssignArgument");
            writer.WriteLine(indent + "{");
            writer.WriteLine(indent + "   Name = \"" + task.Name + "\";");
            writer.WriteLine(indent + "   VariableName = \"" + task.VariableName + "\";");
            writer.WriteLine(indent + "   VariableType = \"" + task.VariableType + "\";");
            if (string.IsNullOrEmpty(task.VariableValue))
            {
                writer.WriteLine(indent + "   VariableValue = \"" + task.OptionalValue + "\";");
            }
            else
            {
                writer.WriteLine(indent + "   VariableValue = \"" + task.VariableValue + "\";");
            }
            writer.WriteLine(indent + "};");
        }

        /// <summary>
        /// Fields sit three spaces in, while the In script and Do are written six spaces past
        /// indent. Children in the ForEach's own task list are written at the three-space depth,
        /// using the same prefix this ForEach received.
        /// </summary>
        public static void WriteForEach(StreamWriter writer, RuleServiceClient client, ForEach task, string indent, string prefix)
        {
            writer.WriteLine(indent + prefix + "ForEach");
            writer.WriteLine(indent + "{");
            string lead = indent + "   ";

            string sequence = "true";
            if (!task.InSequence)
                sequence = "false";

            writer.WriteLine(lead + "InSequence = " + sequence + ";");
            writer.WriteLine(lead + "Name = \"" + task.Name + "\";");
            writer.WriteLine(lead + "Var = \"" + task.Var + "\";");


            ExecuteScript? inScript = task.In as ExecuteScript;
            // Write in.
            WriteExecuteScript(writer, client, inScript, lead + "   ", "In = ");

            WriteTask(writer, client, (Task)task.Do, lead + "   ", "Do = ");

            ICompositeTask? parent = task;
            if (parent != null)
            {
                foreach (Task childTask in parent.Tasks)
                {
                    WriteTask(writer, client, childTask, lead, prefix);
                }
            }
            writer.WriteLine(indent + "};");
        }

        /// <summary>
        /// Unlike WriteConditional, writes the condition inline on one line from If's Script. It
        /// does not look up the TaskReference, strip syntax or split lines, and the name is written
        /// as stored.
        /// </summary>
        public static void WriteWhileCondition(StreamWriter writer, RuleServiceClient client, While? task, string indent, string prefix)
        {
            writer.WriteLine(indent + prefix + "While");
            writer.WriteLine(indent + "{");
            string lead = indent + "   ";
            writer.WriteLine(lead + "Name = \"" + task.Name + "\";");

            ExecuteScript? inScript = task.If as ExecuteScript;
            writer.WriteLine(lead + "If = ExecuteScript");
            writer.WriteLine(lead + "     {");
            writer.WriteLine(lead + "        " + inScript.Script );
            writer.WriteLine(lead + "     };");

            WriteTask(writer, client, (Task)task.Do, lead + "   ", "Do = ");

            ICompositeTask? parent = task;
            if (parent != null)
            {
                foreach (Task childTask in parent.Tasks)
                {
                    WriteTask(writer, client, childTask, lead, prefix);
                }
            }
            writer.WriteLine(indent + "};");
        }

        /// <summary>
        /// Start, end and step are written as quoted strings, because they hold expression text.
        /// This block has no Name line.
        /// </summary>
        public static void WriteCreateIndexList(StreamWriter writer, CreateIndexList? task, string indent, string prefix)
        {
            writer.WriteLine(indent + prefix + "CreateIndexList");
            writer.WriteLine(indent + "{");
            writer.WriteLine(indent + "   ListName = \"" + task.ListName + "\";");
            writer.WriteLine(indent + "   IndexStart = \"" + task.IndexStart + "\";");
            writer.WriteLine(indent + "   IndexEnd = \"" + task.IndexEnd + "\";");
            writer.WriteLine(indent + "   IndexStep = \"" + task.IndexStep + "\";");
            writer.WriteLine(indent + "};");

        }

        /// <summary>
        /// Only the two HDF5 activity types produce a body; any other activity yields an empty
        /// RunActivity block.
        /// </summary>
        public static void WriteRunActivity(StreamWriter writer, RunActivity task, string indent, string prefix)
        {
            writer.WriteLine(indent + prefix + "RunActivity");
            writer.WriteLine(indent + "{");
            string lead = indent + "   ";


            if (task.Activity is WriteRuleObjectsToHDF5)
            {
                TaskModelHelper.WriteWriteRuleObjectsToHDF5(writer, task, lead, "Activity = ");
            }
            else if (task.Activity is ReadRuleObjectsFromHDF5)
            {
                TaskModelHelper.WriteReadRuleObjectsFromHDF5(writer, task, lead, "Activity = ");
            }
            writer.WriteLine(indent + "};");
        }

        /// <summary>
        /// The Name written comes from the RunActivity wrapper, not from the activity. The
        /// replace-key fields appear only when ReplaceKeyColumnIndex is 0 or more, so a negative
        /// index writes no replace key.
        /// </summary>
        public static void WriteWriteRuleObjectsToHDF5(StreamWriter writer, RunActivity task, string indent, string prefix)
        {
            WriteRuleObjectsToHDF5? rh5task = task.Activity as WriteRuleObjectsToHDF5;

            writer.WriteLine(indent + prefix + "WriteRuleObjectsToHDF5");
            writer.WriteLine(indent + "{");
            string lead = indent + "   ";
            writer.WriteLine(lead + "Name = \"" + task.Name + "\";");
            writer.WriteLine(lead + "HDF5Group = \"" + rh5task.HDF5Group + "\";");
            writer.WriteLine(lead + "HDF5Table = \"" + rh5task.HDF5Table + "\";");
            writer.WriteLine(lead + "ItemArrayName = \"" + rh5task.ItemArrayName + "\";");
            writer.WriteLine(lead + "ItemType = \"" + rh5task.ItemType + "\";");

            if (rh5task.ReplaceKeyColumnIndex >= 0)
            {
                writer.WriteLine(lead + "ReplaceKeyColumnIndex = " + rh5task.ReplaceKeyColumnIndex.ToString() + ";");
                writer.WriteLine(lead + "ReplaceKeyVariableName = \"" + rh5task.ReplaceKeyVariableName + "\";");
            }

            // A fixed row range is written when RowIndexFirst >= 0 and RowCount > 0, as with 0 and
            // 10. Otherwise, for example with a RowCount of 0, whichever row variable names are
            // set are written instead.
            if (rh5task.RowIndexFirst >= 0 && rh5task.RowCount > 0)
            {
                writer.WriteLine(lead + "RowIndexFirst = " + rh5task.RowIndexFirst.ToString() + ";");
                writer.WriteLine(lead + "RowCount = " + rh5task.RowCount.ToString() + ";");
            }
            else
            {
                if (!String.IsNullOrEmpty(rh5task.RowCountVarName))
                {
                    writer.WriteLine(lead + "RowCountVarName = \"" + rh5task.RowCountVarName + "\";");
                }
                if (!String.IsNullOrEmpty(rh5task.RowIndexFirstVarName))
                {
                    writer.WriteLine(lead + "RowIndexFirstVarName = \"" + rh5task.RowIndexFirstVarName + "\";");
                }
            }

            writer.WriteLine(indent + "};");
        }

        /// <summary>
        /// Same layout as the write block, plus an ItemArrayNamespace entry taken from the
        /// activity's ItemNameSpace when it is not empty.
        /// </summary>
        public static void WriteReadRuleObjectsFromHDF5(StreamWriter writer, RunActivity task, string indent, string prefix)
        {
            ReadRuleObjectsFromHDF5? rh5task = task.Activity as ReadRuleObjectsFromHDF5;

            writer.WriteLine(indent + prefix + "ReadRuleObjectsFromHDF5");
            writer.WriteLine(indent + "{");
            string lead = indent + "   ";
            writer.WriteLine(lead + "Name = \"" + task.Name + "\";");
            writer.WriteLine(lead + "HDF5Group = \"" + rh5task.HDF5Group + "\";");
            writer.WriteLine(lead + "HDF5Table = \"" + rh5task.HDF5Table + "\";");
            writer.WriteLine(lead + "ItemArrayName = \"" + rh5task.ItemArrayName + "\";");
            writer.WriteLine(lead + "ItemType = \"" + rh5task.ItemType + "\";");
            if( rh5task.ItemNameSpace != null && rh5task.ItemNameSpace.Length > 0 )
            {
                writer.WriteLine(lead + "ItemArrayNamespace = \"" + rh5task.ItemNameSpace + "\";");
            }

            if (rh5task.ReplaceKeyColumnIndex >= 0)
            {
                writer.WriteLine(lead + "ReplaceKeyColumnIndex = " + rh5task.ReplaceKeyColumnIndex.ToString() + ";");
                writer.WriteLine(lead + "ReplaceKeyVariableName = \"" + rh5task.ReplaceKeyVariableName + "\";");
            }

            if (rh5task.RowIndexFirst >= 0 && rh5task.RowCount > 0)
            {
                writer.WriteLine(lead + "RowIndexFirst = " + rh5task.RowIndexFirst.ToString() + ";");
                writer.WriteLine(lead + "RowCount = " + rh5task.RowCount.ToString() + ";");
            }
            else
            {
                if (!String.IsNullOrEmpty(rh5task.RowCountVarName))
                {
                    writer.WriteLine(lead + "RowCountVarName = \"" + rh5task.RowCountVarName + "\";");
                }
                if (!String.IsNullOrEmpty(rh5task.RowIndexFirstVarName))
                {
                    writer.WriteLine(lead + "RowIndexFirstVarName = \"" + rh5task.RowIndexFirstVarName + "\";");
                }
            }
            
            writer.WriteLine(indent + "};");
        }


        /// <summary>
        /// The task must be registered with the client, because its TaskReference supplies both the
        /// header, which is the short name of TaskType, and the parameters. Parameters whose names
        /// match a Task property are skipped, and every remaining value is written quoted.
        /// </summary>
        public static void WriteUserTask(StreamWriter writer, RuleServiceClient client, Task task, string indent, string prefix )
        {
            TaskReference taskReference = client.FindTaskReference(task);

            writer.WriteLine(indent + prefix + taskReference.TaskType.Name );
            writer.WriteLine(indent + "{");
            writer.WriteLine(indent + "   Name = \"" + task.Name + "\";");

            foreach (DataObjectReference parameter in taskReference.TaskParameters)
            {
                if (!IsTaskDerivedParameter(parameter.Name))
                {
                    writer.WriteLine(indent + "   " + parameter.Name + " = \"" + parameter.Value + "\";");
                }
            }
            writer.WriteLine(indent + "};");
        }

        /// <summary>
        /// Compares against the public properties that Type.GetProperties returns for Task,
        /// inherited ones included, using a case-sensitive match.
        /// </summary>
        public static bool IsTaskDerivedParameter(string parameterName)
        {
            Type typeTest = typeof(Task);

            foreach (PropertyInfo pi in typeTest.GetProperties())
            {
                if (parameterName == pi.Name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Create the class source for a task and its children.
        /// </summary>
        /// <param name="DiagramClass"></param>
        /// <param name="parentSection"></param>
        /// <param name="client"></param>
        /// <param name="task"></param>
        /// <param name="indent"></param>
        /// <param name="prefix"></param>
        public static void CreateJavaScriptClassTask(DiagramScriptClass? DiagramClass, DiagramClassSection parentSection, RuleServiceClient client, ITask task, int indent, string prefix)
        {
                // Uses the same dispatch order as WriteTask, but appends generated source to
                // parentSection instead of writing text to a stream. indent is an integer nesting
                // level that is handed to the section objects, one per level.
                if (task is ExecuteScript script)
                {
                    CreateClassExecuteScript(DiagramClass, parentSection, client, script, indent, prefix);
                }
                else if (task is RunActivity activity)
                {
                    CreateClassRunActivity(DiagramClass, parentSection, client, activity, indent, prefix);
                }
                else if (task is ForEach forEach)
                {
                    CreateClassForEach(DiagramClass, parentSection, client, forEach, indent, prefix);
                }
                else if (task is While whileTask)
                {
                    CreateClassWhileCondition(DiagramClass, parentSection, client, whileTask, indent, prefix);
                }
                else if (task is Conditional condition)
                {
                    CreateClassConditional(DiagramClass, parentSection, client, condition, indent, prefix);
                }
                else if (task is Run run)
                {
                    CreateClassRun(DiagramClass, parentSection, client, run, indent, prefix);
                }
                else if (task is CreateIndexList list)
                {
                    CreateClassCreateIndexList(DiagramClass, parentSection, list, indent, prefix);
                }
                else if (task is CheckInput checkInput)
                {
                    CreateClassCheckInput(DiagramClass, parentSection, client, checkInput, indent, prefix);
                }
                else if (task is AssignArgument assignArgument)
                {
                    CreateClassAssignArgument(DiagramClass, parentSection, client, assignArgument, indent, prefix);
                }
                else if (task.GetType().IsSubclassOf(typeof(Task)))
                {
                    CreateClassUserTask(DiagramClass, parentSection, client, task as Task, indent, prefix);
                }
        }

        /// <summary>
        /// Emits "//Name" and an opening brace, gives the children their own scope section one
        /// level deeper, then closes with "}" and "//EndName". The optional debug blocks are added
        /// to parentSection at indent+1, outside those braces.
        /// </summary>
        public static void CreateClassRun(DiagramScriptClass DiagramClass, DiagramClassSection parentSection, RuleServiceClient client, Run task, int indent, string prefix)
        {
            TaskReference taskReference = client.FindTaskReference(task);

            CreateTaskStarted(parentSection, indent + 1, taskReference);

            DiagramClassText? txt;

            txt = parentSection.AddText(indent);
            txt.Text.AppendLine("//" + task.Name);
            txt.Text.AppendLine("{");

            DiagramClassScope? innerScope = parentSection.AddScope(indent + 1);

            ICompositeTask? parent = task;
            if (parent != null)
            {
                foreach (var childTask in parent.Tasks)
                {
                    CreateJavaScriptClassTask( DiagramClass, innerScope, client, childTask, indent + 1, "");
                }
            }
            txt = parentSection.AddText(indent);
            txt.Text.AppendLine("}");
            txt.Text.AppendLine("//End" + task.Name);

            CreateTaskCompleted(parentSection, indent + 1, taskReference);
        }

        /// <summary>
        /// Turns a script task into a method on the enclosing scope, named uniquely from the task
        /// name, whose body comes from the TaskReference. parentSection must be a DiagramClassScope
        /// and the task must be registered with the client, since both are dereferenced.
        /// </summary>
        public static void CreateClassExecuteScript(DiagramScriptClass DiagramClass, DiagramClassSection parentSection, RuleServiceClient? client, ExecuteScript task, int indent, string prefix)
        {
            TaskReference taskReference = client.FindTaskReference(task);

            DiagramClassScope? diagram = parentSection as DiagramClassScope;
            string name = DiagramScriptClass.GetUnicVariableName(task.Name);
            DiagramClassMethod? method = diagram.AddMethod(name);
            method.Indent = indent;
            method.ObjectName = DiagramClass.ObjectName;
            method.AppendBody(taskReference);

            List<DiagramClassVariable> variables = new List<DiagramClassVariable>();

            // The variables the script declares are parsed from the stored script and added to the
            // scope.
            SyntaxHelper.ParseScriptVariables(taskReference.Script, variables);
            diagram.AddVariables(variables);

            // In precompile mode, for a class without task parameters, each name the script uses
            // that is not already recorded and not found through parentSection.FindVariable is
            // recorded once as a dynamic local. The Any check keeps the list free of duplicates.
            if (DiagramClass.TaskParameters.Count == 0)
            {
                if (RuleService.IsPrecompileMode)
                {
                    List<string> used = SyntaxHelper.FindUsedScriptVariables(taskReference.Script, variables);
                    foreach (string name1 in used)
                    {
                        if (DiagramClass.LocalVariablesUsed.Any(o => o.Name == name1) == false)
                        {
                            if (parentSection.FindVariable(name1) == null)
                            {
                                DiagramClass.LocalVariablesUsed.Add(new DiagramClassVariable() { Name = name1, Type = "dynamic" });
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Emits if(condition) from If's script with trailing semicolons trimmed, so "x &gt; 3;"
        /// becomes "if(x &gt; 3)". Then and Else each get their own scope at indent, with their
        /// task one level deeper. The else part is emitted only when Else is set.
        /// </summary>
        public static void CreateClassConditional(DiagramScriptClass DiagramClass, DiagramClassSection parentSection, RuleServiceClient client, Conditional task, int indent, string prefix)
        {
            ExecuteScript? ifTask = task.If as ExecuteScript;
            TaskReference taskReference = client.FindTaskReference(task);

            CreateTaskStarted(parentSection, indent + 1, taskReference);

            DiagramClassText txt;

            txt = parentSection.AddText(indent);
            txt.Text.AppendLine("if(" + ifTask.Script.TrimEnd(";".ToCharArray()) + ")");
            txt.Text.AppendLine("{");

            DiagramClassScope innerScope;

            innerScope = parentSection.AddScope(indent);
            CreateJavaScriptClassTask(DiagramClass, innerScope, client, task.Then, indent + 1, "");

            if (task.Else != null)
            {
                txt = parentSection.AddText(indent);
                txt.Text.AppendLine("}");
                txt.Text.AppendLine("else");
                txt.Text.AppendLine("{");

                innerScope = parentSection.AddScope(indent);
                CreateJavaScriptClassTask(DiagramClass, innerScope, client, task.Else, indent + 1, "");

            }
            txt = parentSection.AddText(indent);
            txt.Text.AppendLine("}");

            CreateTaskCompleted(parentSection, indent + 1, taskReference);
        }

        public static void CreateClassCheckInput(DiagramScriptClass? DiagramClass, DiagramClassSection parentSection, RuleServiceClient client, CheckInput? task, int indent, string prefix)
        {
            bool createOutputs = false;

            if (task.DoLogVariables)
                createOutputs = true;
        }

        /// <summary>
        /// Emits "name = value;" and declares the variable when parentSection is a scope. A set
        /// VariableValue wins unless it equals VariableName, in which case nothing is emitted and
        /// no "a = a;" appears. OptionalValue is used only when VariableValue is empty, so len with
        /// OptionalValue 10 gives "len = 10;". When both are empty, nothing is emitted.
        /// </summary>
        public static void CreateClassAssignArgument(DiagramScriptClass? DiagramClass, DiagramClassSection parentSection, RuleServiceClient client, AssignArgument? task, int indent, string prefix)
        {
            DiagramClassScope? diagram = parentSection as DiagramClassScope;
            TaskReference taskReference = client.FindTaskReference(task);

            if( !String.IsNullOrEmpty( task.VariableValue) )
            { 
                if (task.VariableName != task.VariableValue)
                {
                    DiagramClassText txt;
                    txt = parentSection.AddText(indent);
                    txt.Text.AppendLine(task.VariableName + " = " + task.VariableValue + ";");
                    if (diagram != null)
                    {
                        diagram.AddVariable(task.VariableName, task.VariableType);
                    }
                }
            }
            else if (!String.IsNullOrEmpty(task.OptionalValue))
            {
                DiagramClassText txt;
                txt = parentSection.AddText(indent);
                txt.Text.AppendLine(task.VariableName + " = " + task.OptionalValue + ";");
                if (diagram != null)
                {
                    diagram.AddVariable(task.VariableName, task.VariableType);
                }
            }
        }

        /// <summary>
        /// Unrolls a ForEach into a counted loop over the collection named by the In script. The
        /// loop is a for loop when InSequence is set, otherwise Parallel.For, which also sets
        /// UseParallel on the class. The loop is built in a new scope, and the loop variable is
        /// declared in its inner scope with the TaskReference's VariableType.
        /// </summary>
        public static void CreateClassForEach(DiagramScriptClass DiagramClass, DiagramClassSection parentSection, RuleServiceClient client, ForEach task, int indent, string prefix)
        {
            string whileCondition = "";

            ExecuteScript? inScript = task.In as ExecuteScript;
            TaskReference taskReference = client.FindTaskReference(task);

            DiagramClassScope scope = parentSection.AddScope(indent);

            // A string user object may carry a continue condition after the 11-character marker
            // "[continue]:". For "item [continue]: x > 0" the condition is "x > 0". A string
            // without the marker, or a user object that is not a string, gives no condition.
            if( taskReference.UserObject is string )
            {
                whileCondition = (string)taskReference.UserObject;
                int indexContinue = whileCondition.IndexOf( "[continue]:");
                if( indexContinue >= 0 )
                {
                    whileCondition = whileCondition.Substring( indexContinue + 11).Trim();
                }
                else
                {
                    whileCondition = "";
                }
            }

            CreateTaskStarted(parentSection, indent, taskReference); 

            DiagramClassText txt;
            txt = scope.AddText(indent);

            if( String.IsNullOrWhiteSpace(taskReference.VariableType) )
            {
                if (RuleService.IsPrecompileMode)
                {
                    Console.WriteLine("Warning: Variable Type not set in LoopStart:" + task.Name);
                    taskReference.VariableType = "dynamic /*TMH*/";
                }
                else
                {
                    throw new Exception("Error: Variable Type not set in LoopStart:" + task.Name);
                }
            }

            string indexName = DiagramScriptClass.GetUnicVariableName("i" + task.Name);
            string countName = DiagramScriptClass.GetUnicVariableName("nCount");

            // The index is declared only for the sequential loop; in the Parallel.For form the
            // lambda parameter supplies it.
            if (task.InSequence)
            {
                txt.Text.AppendLine(SyntaxHelper.DeclareVariable(DiagramScriptClass.CompilerType, indexName, "int"));
            }
            else
            {
                DiagramClass.UseParallel = true;
            }

            txt.Text.AppendLine(SyntaxHelper.DeclareVariable(DiagramScriptClass.CompilerType, countName, "int"));
            // The count comes from a collection-count section whose VariableName is the In script
            // text itself, so that text must be an expression naming the collection.
            DiagramClassCollectionCount countOperation = scope.AddCollectionCount(indent);
            countOperation.Prefix = countName + " = ";

            countOperation.VariableName = inScript.Script;

            if (task.InSequence)
            {
                txt = scope.AddText(indent);
                txt.Text.AppendLine("for(" + indexName + "=0; " + indexName + "<" + countName + "; " + indexName + "++)");
            }
            else
            {
                txt = scope.AddText(indent);
                txt.Text.AppendLine("System.Threading.Tasks.Parallel.For(0, " + countName + ", " + indexName + " =>");
            }

            // The "{" is appended to the loop header text after the inner scope is created. That
            // text was added first, so the brace still comes before the body in the output.
            var innerScope = scope.AddScope(indent);
            txt.Text.AppendLine("{");

            txt = innerScope.AddText(indent + 1);

            innerScope.AddVariable(task.Var, taskReference.VariableType);
            // Each iteration assigns the current element by indexing the In expression with the
            // loop index, as in "item = hulls[index];".
            txt.Text.AppendLine( task.Var + " = " +  inScript.Script + "[" + indexName +"];");

            // With a continue condition, the body is wrapped in if (!(condition)), so items for
            // which the condition holds run no body code. indent is raised for the wrapped body
            // and lowered again after its closing brace.
            if( whileCondition.Length > 0)
            {
                txt.Text.AppendLine("if (!(" + whileCondition + "))");
                txt.Text.AppendLine("{");
                indent++;
                txt = innerScope.AddText(indent + 1);
            }

            CreateJavaScriptClassTask( DiagramClass, innerScope, client, task.Do, indent + 1, "");

            ICompositeTask? parent = task;
            if (parent != null)
            {
                foreach (var childTask in parent.Tasks)
                {
                    CreateJavaScriptClassTask( DiagramClass, innerScope, client, childTask, indent + 1, "");
                }
            }

            if (whileCondition.Length > 0)
            {
                txt = innerScope.AddText(indent);
                txt.Text.AppendLine("}   // continue condition");
                indent--;
            }

            // The sequential loop closes with }. The parallel form closes with }); to end both the
            // lambda and the Parallel.For call.
            txt = scope.AddText(indent);
            if (task.InSequence)
            {
                txt.Text.AppendLine("}");
            }
            else
            {
                txt.Text.AppendLine("});" );
            }

            // The debug start block was added at indent, while the completion block goes one level
            // deeper.
            CreateTaskCompleted(parentSection, indent + 1, taskReference);
        }

        /// <summary>
        /// Emits while(condition) from If's raw script, puts the Do task and any child tasks in a
        /// new scope one level deeper, then closes with "};".
        /// </summary>
        public static void CreateClassWhileCondition(DiagramScriptClass DiagramClass, DiagramClassSection parentSection, RuleServiceClient client, While task, int indent, string prefix)
        {
            ExecuteScript? inScript = task.If as ExecuteScript;
            TaskReference taskReference = client.FindTaskReference(task);

            CreateTaskStarted(parentSection, indent + 1, taskReference);

            DiagramClassText txt;
            txt = parentSection.AddText(indent);

            txt.Text.AppendLine("while(" + inScript.Script + ")");
            txt.Text.AppendLine("{");

            var innerScope = parentSection.AddScope(indent);

            CreateJavaScriptClassTask(DiagramClass, innerScope, client, task.Do, indent + 1, "");

            ICompositeTask? parent = task;
            if (parent != null)
            {
                foreach (var childTask in parent.Tasks)
                {
                    CreateJavaScriptClassTask( DiagramClass, innerScope, client, childTask, indent + 1, "");
                }
            }
            DiagramClassText textEnd = parentSection.AddText(indent);
            textEnd.Text.AppendLine("};");

            CreateTaskCompleted(parentSection, indent, taskReference);
        }

        /// <summary>
        /// Emits code that fills a ListInt named ListName with start, start+step and so on up to
        /// end inclusive. Start 1, end 10 and step 3 give 1, 4, 7, 10, and a start above end gives
        /// an empty list. The TaskStarted and TaskCompleted calls are written whatever
        /// doAddDebugBreakCode says.
        /// </summary>
        public static void CreateClassCreateIndexList(DiagramScriptClass DiagramClass, DiagramClassSection parentSection, CreateIndexList? task, int indent, string prefix)
        {
            DiagramClassText txt = null;

            txt = parentSection.AddText(indent);
            txt.Text.AppendLine("TaskStarted(\"" + task.Oid.ToString() + "\");");

            string indexName = DiagramScriptClass.GetUnicVariableName("i" + task.Name);

            txt.Text.AppendLine(task.ListName + " = new ListInt();");
            // The list variable is declared on the scope from GetScope, outside the braces that
            // hold the loop.
            parentSection.GetScope().AddVariable(task.ListName, "ListInt");

            txt.Text.AppendLine("{");

            txt = parentSection.AddText(indent + 1);
            txt.Text.AppendLine(SyntaxHelper.DeclareVariable(DiagramScriptClass.CompilerType, indexName, "int"));
            // The emitted guard throws when the step is zero or negative while start does not
            // exceed end, the case in which the for loop would never end. The bounds are
            // parenthesized so compound expressions compare as a whole.
            txt.Text.AppendLine("if((" + task.IndexStep + ") <= 0 && (" + task.IndexStart + ") <= (" + task.IndexEnd + ")) throw new System.Exception(\"IndexStep must be positive\");");
            txt.Text.AppendLine("for(" + indexName + "=" + task.IndexStart + "; " + indexName + "<=" + task.IndexEnd + "; " + indexName + " = " + indexName + "+" + task.IndexStep + ")");
            txt.Text.AppendLine("{");

            txt = parentSection.AddText(indent + 2);
            txt.Text.AppendLine(task.ListName + ".Add(" + indexName + ");");


            txt = parentSection.AddText(indent + 1);
            txt.Text.AppendLine("}");

            txt = parentSection.AddText(indent);
            txt.Text.AppendLine("}");
            txt.Text.AppendLine("TaskCompleted(\"" + task.Oid.ToString() + "\");");
        }

        /// <summary>
        /// Only the two HDF5 activity types emit code; any other activity adds nothing.
        /// </summary>
        public static void CreateClassRunActivity(DiagramScriptClass DiagramClass, DiagramClassSection parentSection, RuleServiceClient client, RunActivity task, int indent, string prefix)
        {
            if (task.Activity is WriteRuleObjectsToHDF5)
            {
                TaskModelHelper.CreateClassWriteRuleObjectsToHDF5(DiagramClass, parentSection, client, task, indent, prefix);
            }
            else if (task.Activity is ReadRuleObjectsFromHDF5)
            {
                TaskModelHelper.CreateClassReadRuleObjectsFromHDF5(DiagramClass, parentSection, client, task, indent, prefix);
            }
        }

        /// <summary>
        /// Wraps the text in double quotes unless it already starts and ends with one, so Group
        /// becomes "Group" and "Group" is returned unchanged. Used wherever a name must appear as a
        /// string literal in generated code.
        /// </summary>
        private static string AddQuotes( string inputString )
        {
            string result = null;

            if (inputString.StartsWith("\"") && inputString.EndsWith("\""))
            {
                result = inputString;
            }
            else
            {
                result = "\"" + inputString + "\"";
            }

            return result;
        }
        /// <summary>
        /// Emits a braced block that fills a fresh DualRuleTaskExecutionContext, sets up a
        /// WriteRuleObjectsToHDF5 with literal settings, and runs it with that context. HDF5Path is
        /// always copied from a variable of that name in the generated code.
        /// </summary>
        public static void CreateClassWriteRuleObjectsToHDF5(DiagramScriptClass DiagramClass, DiagramClassSection parentSection, RuleServiceClient client, RunActivity task, int indent, string prefix)
        {
            WriteRuleObjectsToHDF5 write = task.Activity as WriteRuleObjectsToHDF5;
            if (write == null)
                return;

            DiagramClassText txt;
            txt = parentSection.AddText(indent);
            txt.Text.AppendLine("{");

            TaskReference taskReference = client.FindTaskReference(task);
            CreateTaskStarted(parentSection, indent + 1, taskReference);

            txt = parentSection.AddText(indent + 1);

            txt.Text.AppendLine( SyntaxHelper.DeclareVariable( DiagramScriptClass.CompilerType, "context", "DualRuleTaskExecutionContext"));
            txt.Text.AppendLine("context = new DualRuleTaskExecutionContext();");
            txt.Text.AppendLine("context[\"HDF5Path\"] = HDF5Path;");

            // Each set name is used twice: quoted as the context key and bare as the generated
            // variable whose value is stored, as in context["Hull"] = Hull;. Without a group, the
            // HDF5Group variable is copied under the key HDF5Group.
            if( !String.IsNullOrEmpty( write.HDF5Group))
                txt.Text.AppendLine("context[" + AddQuotes( write.HDF5Group ) + "] = " + write.HDF5Group + ";");
            else
                txt.Text.AppendLine("context[\"HDF5Group\"] = HDF5Group;");

            if( !String.IsNullOrEmpty(write.ItemArrayName ))
                txt.Text.AppendLine("context[" + AddQuotes( write.ItemArrayName ) + "] = " + write.ItemArrayName + ";");

            if (!String.IsNullOrEmpty(write.ReplaceKeyVariableName))
                txt.Text.AppendLine("context[\"" + write.ReplaceKeyVariableName + "\"] = " + write.ReplaceKeyVariableName + ";");

            if( !String.IsNullOrEmpty(write.RowIndexFirstVarName ))
                txt.Text.AppendLine("context[" + AddQuotes( write.RowIndexFirstVarName ) + "] = " + write.RowIndexFirstVarName + ";");

            if( !String.IsNullOrEmpty(write.RowCountVarName ))
                txt.Text.AppendLine("context[" + AddQuotes( write.RowCountVarName ) + "] = " + write.RowCountVarName + ";");

            txt.Text.AppendLine();
            txt.Text.AppendLine( SyntaxHelper.DeclareVariable( DiagramScriptClass.CompilerType, "writeActivity", "WriteRuleObjectsToHDF5"));
            txt.Text.AppendLine("writeActivity = new WriteRuleObjectsToHDF5();");
            // The activity's string properties are written as literals through AddQuotes. The
            // numeric fields and the bool are always written, and the optional names only when
            // they are set.
            txt.Text.AppendLine("writeActivity.HDF5Group = " + AddQuotes(write.HDF5Group) + ";");
            txt.Text.AppendLine("writeActivity.HDF5Table = " + AddQuotes(write.HDF5Table) + ";");
            txt.Text.AppendLine("writeActivity.ItemArrayName = " + AddQuotes(write.ItemArrayName) + ";");

            if( !String.IsNullOrEmpty( write.ItemNameSpace ))
                txt.Text.AppendLine("writeActivity.ItemNameSpace = " + AddQuotes( write.ItemNameSpace ) + ";");
            if( !String.IsNullOrEmpty( write.ItemType ))
                txt.Text.AppendLine("writeActivity.ItemType = " + AddQuotes( write.ItemType ) + ";");
            if( !String.IsNullOrEmpty( write.Name ))
                txt.Text.AppendLine("writeActivity.Name = " + AddQuotes( write.Name ) + ";");

            txt.Text.AppendLine("writeActivity.ReplaceKeyColumnIndex = " + write.ReplaceKeyColumnIndex.ToString() + ";");
            if( !String.IsNullOrEmpty( write.ReplaceKeyVariableName ))
                txt.Text.AppendLine("writeActivity.ReplaceKeyVariableName = " + AddQuotes( write.ReplaceKeyVariableName ) + ";");
            // SyntaxHelper formats the bool literal for the current CompilerType.
            txt.Text.AppendLine("writeActivity.ReplaceRemoveRows = " + SyntaxHelper.GetTextFromBool( DiagramScriptClass.CompilerType, write.ReplaceRemoveRows ) + ";");
            txt.Text.AppendLine("writeActivity.RowCount = " + write.RowCount.ToString() + ";");
            txt.Text.AppendLine("writeActivity.RowIndexFirst = " +  write.RowIndexFirst.ToString() + ";");

            if( !String.IsNullOrEmpty( write.RowCountVarName ))
                txt.Text.AppendLine("writeActivity.RowCountVarName = " + AddQuotes( write.RowCountVarName ) + ";");
            if( !String.IsNullOrEmpty( write.RowIndexFirstVarName ))
                txt.Text.AppendLine("writeActivity.RowIndexFirstVarName = " + AddQuotes( write.RowIndexFirstVarName ) + ";");

            // Mode is written as the enum's full type name followed by its member name, so the
            // reference does not depend on using directives in the generated code.
            txt.Text.AppendLine("writeActivity.Mode = " + typeof( HDF5Mode ).FullName + "." + write.Mode.ToString() + ";");

            txt.Text.AppendLine("writeActivity.Execute(null, context);");
            txt.Text.AppendLine();

            CreateTaskCompleted(parentSection, indent + 1, taskReference);

            txt = parentSection.AddText(indent);
            txt.Text.AppendLine("}");
        }

        /// <summary>
        /// Follows the write block, with three differences: it always copies ItemArrayName into the
        /// context, sets no Mode or ReplaceRemoveRows, and after Execute assigns the context entry
        /// back through an assignment section.
        /// </summary>
        public static void CreateClassReadRuleObjectsFromHDF5(DiagramScriptClass DiagramClass, DiagramClassSection parentSection, RuleServiceClient client, RunActivity task, int indent, string prefix)
        {
            ReadRuleObjectsFromHDF5 read = task.Activity as ReadRuleObjectsFromHDF5;
            if (read == null)
                return;

            DiagramClassText txt;
            txt = parentSection.AddText(indent);
            txt.Text.AppendLine("{");

            TaskReference taskReference = client.FindTaskReference(task);
            CreateTaskStarted(parentSection, indent + 1, taskReference);

            txt = parentSection.AddText(indent + 1);

            txt.Text.AppendLine( SyntaxHelper.DeclareVariable( DiagramScriptClass.CompilerType, "context", "DualRuleTaskExecutionContext"));
            txt.Text.AppendLine("context = new DualRuleTaskExecutionContext();");
             txt.Text.AppendLine("context[\"HDF5Path\"] = HDF5Path;");

            if( !String.IsNullOrEmpty( read.HDF5Group))
                txt.Text.AppendLine("context[" + AddQuotes( read.HDF5Group ) + "] = " + read.HDF5Group + ";");
            else
                txt.Text.AppendLine("context[\"HDF5Group\"] = HDF5Group;");

            txt.Text.AppendLine("context[" + AddQuotes( read.ItemArrayName ) + "] = " + read.ItemArrayName + ";");

            if (!String.IsNullOrEmpty(read.ReplaceKeyVariableName))
                txt.Text.AppendLine("context[" + AddQuotes(read.ReplaceKeyVariableName) + "] = " + read.ReplaceKeyVariableName + ";");

            if( !String.IsNullOrEmpty(read.RowIndexFirstVarName ))
                txt.Text.AppendLine("context[" + AddQuotes( read.RowIndexFirstVarName ) + "] = " + read.RowIndexFirstVarName + ";");

            if( !String.IsNullOrEmpty(read.RowCountVarName ))
                txt.Text.AppendLine("context[" + AddQuotes( read.RowCountVarName ) + "] = " + read.RowCountVarName + ";");

            txt.Text.AppendLine();
            txt.Text.AppendLine( SyntaxHelper.DeclareVariable( DiagramScriptClass.CompilerType, "readActivity", "ReadRuleObjectsFromHDF5"));
            txt.Text.AppendLine("readActivity = new ReadRuleObjectsFromHDF5();");
            txt.Text.AppendLine("readActivity.HDF5Group = " + AddQuotes(read.HDF5Group) + ";");
            txt.Text.AppendLine("readActivity.HDF5Table = " + AddQuotes(read.HDF5Table) + ";");
            txt.Text.AppendLine("readActivity.ItemArrayName = " + AddQuotes(read.ItemArrayName) + ";");

            if( !String.IsNullOrEmpty( read.ItemNameSpace ))
                txt.Text.AppendLine("readActivity.ItemNameSpace = " + AddQuotes( read.ItemNameSpace ) + ";");
            if( !String.IsNullOrEmpty( read.ItemType ))
                txt.Text.AppendLine("readActivity.ItemType = " + AddQuotes( read.ItemType ) + ";");
            if( !String.IsNullOrEmpty( read.Name ))
                txt.Text.AppendLine("readActivity.Name = " + AddQuotes( read.Name ) + ";");

            txt.Text.AppendLine("readActivity.ReplaceKeyColumnIndex = " + read.ReplaceKeyColumnIndex.ToString() + ";");
            if( !String.IsNullOrEmpty( read.ReplaceKeyVariableName ))
                txt.Text.AppendLine("readActivity.ReplaceKeyVariableName = " + AddQuotes( read.ReplaceKeyVariableName ) + ";");
            txt.Text.AppendLine("readActivity.RowCount = " + read.RowCount.ToString() + ";");
            txt.Text.AppendLine("readActivity.RowIndexFirst = " +  read.RowIndexFirst.ToString() + ";");

            if( !String.IsNullOrEmpty( read.RowCountVarName ))
                txt.Text.AppendLine("readActivity.RowCountVarName = " + AddQuotes( read.RowCountVarName ) + ";");
            if( !String.IsNullOrEmpty( read.RowIndexFirstVarName ))
                txt.Text.AppendLine("readActivity.RowIndexFirstVarName = " + AddQuotes( read.RowIndexFirstVarName ) + ";");

            txt.Text.AppendLine("readActivity.Execute(null, context);");
            txt.Text.AppendLine();

            DiagramClassAssignment? assignment = parentSection.AddAssignment(indent + 1);

            // The assignment reads context[ItemArrayName] into the variable of the same name, one
            // level inside the block.
            assignment.Prefix = read.ItemArrayName + " = ";
            assignment.Postfix = "context[" + AddQuotes(read.ItemArrayName) + "];";
            assignment.VariableName = read.ItemArrayName;

            CreateTaskCompleted(parentSection, indent + 1, taskReference);

            txt = parentSection.AddText(indent);
            txt.Text.AppendLine("}");
        }


        /// <summary>
        /// Adds nothing unless doAddDebugBreakCode is set. When it is set, emits a braced block
        /// that declares debugBreakStart, calls TaskStarted with the task's Oid and breaks into the
        /// debugger when that returns true. In that case taskRef and its Task must be non-null.
        /// </summary>
        public static void CreateTaskStarted(DiagramClassSection parentSection, int indent, TaskReference taskRef)
        {
            if (TaskModelHelper.doAddDebugBreakCode)
            {
                parentSection.AddText(indent).Text.AppendLine("{");

                DiagramClassText? txt;

                txt = parentSection.AddText(indent + 1);
                txt.Text.AppendLine( SyntaxHelper.DeclareVariable( DiagramScriptClass.CompilerType, "debugBreakStart", "bool"));
                txt.Text.AppendLine("debugBreakStart = TaskStarted(\"" + taskRef.Task.Oid.ToString() + "\");");
                txt.Text.AppendLine("if (debugBreakStart)");
                parentSection.AddText(indent + 2).Text.AppendLine("System.Diagnostics.Debugger.Break();");

                txt = parentSection.AddText(indent);
                txt.Text.AppendLine("}");
                txt.Text.AppendLine();
            }
        }

        /// <summary>
        /// Works like CreateTaskStarted for the end of a task. It calls TaskCompleted into its own
        /// flag, debugBreakComplete, and adds no trailing blank line.
        /// </summary>
        public static void CreateTaskCompleted(DiagramClassSection parentSection, int indent, TaskReference taskRef)
        {
            if (TaskModelHelper.doAddDebugBreakCode)
            {
                parentSection.AddText(indent).Text.AppendLine("{");

                DiagramClassText? txt;

                txt = parentSection.AddText(indent + 1);
                txt.Text.AppendLine(  SyntaxHelper.DeclareVariable( DiagramScriptClass.CompilerType, "debugBreakComplete", "bool"));
                txt.Text.AppendLine("debugBreakComplete = TaskCompleted(\"" + taskRef.Task.Oid.ToString() + "\");");
                txt.Text.AppendLine("if(debugBreakComplete)");
                parentSection.AddText(indent + 2).Text.AppendLine("System.Diagnostics.Debugger.Break();");

                parentSection.AddText(indent).Text.AppendLine("}");
            }
        }

        /// <summary>
        /// Adds the assignment one level deeper than indent, so callers pass the level of the
        /// enclosing block. prefix and postfix surround the value, as in prefix x = and postfix
        /// context["x"];.
        /// </summary>
        public static void CreateAsigment(DiagramClassSection parentSection, int indent, string prefix, string postfix, string variableName)
        {
            DiagramClassAssignment? assignment = parentSection.AddAssignment(indent + 1);
            assignment.Prefix = prefix;
            assignment.Postfix = postfix;
            assignment.VariableName = variableName;
        }

        /// <summary>
        /// Emits a braced block that creates the task's concrete type by full name, sets its
        /// inputs, runs Execute(context) and copies outputs back from the context. The local
        /// context is declared only when the class has task parameters; otherwise the emitted lines
        /// refer to a context declared elsewhere in the generated source.
        /// </summary>
        public static void CreateClassUserTask(DiagramScriptClass DiagramClass, DiagramClassSection parentSection, RuleServiceClient client, Task? task, int indent, string prefix)
        {
            TaskReference taskReference = client.FindTaskReference(task);
            DiagramClassText? txt;

            txt = parentSection.AddText(indent);
            txt.Text.AppendLine("{");

            CreateTaskStarted(parentSection, indent + 1, taskReference);

            txt = parentSection.AddText(indent + 1);
            if (DiagramClass.TaskParameters.Count > 0)
            {
                txt.Text.AppendLine(SyntaxHelper.DeclareVariable(DiagramScriptClass.CompilerType, "context", "DualRuleTaskExecutionContext"));
                txt.Text.AppendLine("context = new DualRuleTaskExecutionContext();");
                txt.Text.AppendLine();
            }

            string typeString = taskReference.Task.GetType().FullName;
            txt.Text.AppendLine(SyntaxHelper.DeclareVariable(DiagramScriptClass.CompilerType, "userTask", typeString));

            txt.Text.AppendLine("userTask = new " + typeString + "();");

            // Inputs without a name or a value are skipped. A context input such as Length with
            // value hullLen emits context["hullLen"] = hullLen; and userTask.Length = "hullLen";,
            // so the property holds the key. String inputs get a quoted literal, and any other
            // input gets the value as a raw expression.
            foreach (var propEntry in TaskHelper.GetInputData(taskReference))
            {
                if (!string.IsNullOrEmpty(propEntry.Ref.Name) && !string.IsNullOrEmpty( propEntry.Ref.Value ))
                {
                    if (propEntry.Attribute.TaskPropertyType == EnumTaskPropertyType.InputFromContext ||
                        propEntry.Attribute.TaskPropertyType == EnumTaskPropertyType.InputAndOutputContext)
                    {
                        txt.Text.AppendLine("context[" + AddQuotes(propEntry.Ref.Value) + "] = " + propEntry.Ref.Value + ";");
                        txt.Text.AppendLine("userTask." + propEntry.Ref.Name + " = " + AddQuotes(propEntry.Ref.Value) + ";");
                    }
                    else if (propEntry.Attribute.UiType == EnumUiType.String)
                    {
                        txt.Text.AppendLine("userTask." + propEntry.Ref.Name + " = " + AddQuotes(propEntry.Ref.Value) + ";");
                    }
                    else
                    {
                        txt.Text.AppendLine("userTask." + propEntry.Ref.Name + " = " + propEntry.Ref.Value + ";");
                    }
                    // As in CreateClassExecuteScript, precompile mode without task parameters
                    // records each unknown input value once as a dynamic local.
                    if (DiagramClass.TaskParameters.Count == 0)
                    {
                        if (RuleService.IsPrecompileMode)
                        {
                            if (DiagramClass.LocalVariablesUsed.Any(o => o.Name == propEntry.Ref.Value) == false)
                            {
                                if (parentSection.FindVariable(propEntry.Ref.Value) == null)
                                {
                                    DiagramClass.LocalVariablesUsed.Add(new DiagramClassVariable() { Name = propEntry.Ref.Value, Type = "dynamic" });
                                }
                            }
                        }
                    }

                }
            }

            // When TaskHelper reports a rule service entry for the task, the property it names is
            // set to the generated Service object before Execute.
            var ruleServiceActivity = TaskHelper.GetCurrentRuleServiceEntry(taskReference.Task);
            if (ruleServiceActivity != null)
            {
                txt.Text.AppendLine("userTask." + ruleServiceActivity.PropInfo.Name + " = Service;");
            }

            txt.Text.AppendLine("userTask.Execute(context);");

            var outputData = TaskHelper.GetOutputData(taskReference);

            // Each output with a value becomes value = context["value"]; through CreateAsigment,
            // so the results land in variables with the same names.
            foreach (var propEntry in outputData)
            {
                if (propEntry?.Ref?.Value != null)
                {
                    CreateAsigment(parentSection, indent, propEntry.Ref.Value + " = ", "context[" + AddQuotes(propEntry.Ref.Value) + "];", propEntry.Ref.Value);
                }
            }

            CreateTaskCompleted(parentSection, indent + 1, taskReference);

            txt = parentSection.AddText(indent);
            txt.Text.AppendLine("}");
        }


        /// <summary>
        /// Follows ParentTaskReference links up to the root and joins the names root first, each
        /// with a leading slash. Body under Loop under Main gives "/Main/Loop/Body", and a null
        /// reference gives an empty string.
        /// </summary>
        public static string GetParentPath(TaskReference parentTask)
        {
            List<string> taskNames = new List<string>();

            while (parentTask != null)
            {
                taskNames.Add(parentTask.TaskName);
                parentTask = parentTask.ParentTaskReference;
            }

            StringBuilder sb = new StringBuilder();
            for (int i = taskNames.Count - 1; i >= 0; i--)
            {
                string name = taskNames[i];
                sb.Append("/" + name);
            }
            return sb.ToString();
        }
    }
}
