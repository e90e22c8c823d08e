/*
 * Resolves dotted names typed in a script to completion entries and member lists, and collects
 * variable and namespace entries from task diagrams and scripts. A lookup maps a leading local
 * variable name to its type name, then walks each further segment through
 * AutoCompletionDictionary, whose keys are type or qualified names. A name that does not resolve
 * as written is retried with each namespace prefix in list order. The variable list is the
 * caller's own list, often the shared one from AutoComplReposotory, and construction adds built-in
 * keywords to it and sorts it in place. The static extractors fill a variable list from a diagram,
 * recursing into child diagrams.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GALDALOR.BRIX.Rules;
using GALDALOR.ShipRules.RuleDiagram.Model;
using ICSharpCode.AvalonEdit.CodeCompletion;

namespace GALDALOR.ShipRules.RuleDiagram.Controls;

public class AutoCompletionUtil
{
    /// <summary>
    /// Namespace prefixes tried in list order when a name does not resolve as written; when null,
    /// no prefixes are tried.
    /// </summary>
    private List<string> _namespaces;
    private Rule rule;
    /// <summary>
    /// Never null after construction, and it is the caller's list itself, so the system entries,
    /// the sorting and any script variables all change the caller's list, which may be a shared
    /// cached one.
    /// </summary>
    private List<AutoCompletionData> _localVariables;

    public AutoCompletionUtil(List<string> namespaces, List<AutoCompletionData> localVariables,
        bool isRuleMode = false)
    {
        _namespaces = namespaces;
        _localVariables = localVariables ?? new List<AutoCompletionData>();
        rule = null;
        IsRuleMode = isRuleMode;

        // The system entries go in before sorting so that keywords are ordered together with the
        // variables.
        AddSystemVariables(_localVariables);

        // The sort happens in place, so a list cached in AutoComplReposotory is reordered for
        // every later user too.
        _localVariables.Sort();
    }

    /// <summary>
    /// Uses the lists cached under the model's FilePath, so every instance made for the same
    /// diagram shares and changes the same lists.
    /// </summary>
    public AutoCompletionUtil(TaskDiagramModel taskDiagramModel) : this(
        AutoComplReposotory.Namespaces(taskDiagramModel),
        AutoComplReposotory.Variables(taskDiagramModel))
    {
    }

    /// <summary>
    /// When true, AppendBaseVariables also offers the entries stored under the "Rules" key.
    /// </summary>
    public bool IsRuleMode { get; set; }

    /// <summary>
    /// Resolves a chain such as "Ship.Deck.Area". The first part is looked up with GetEntry and the
    /// members of its Type are loaded; if the first part is not a known entry, the part itself is
    /// used as a type or namespace key. Each later part must match an entry's Text exactly in the
    /// previous member list, otherwise the result is null. The entry for the last part is returned,
    /// and a single part simply returns GetEntry's result.
    /// </summary>
    public AutoCompletionData GetEntryNested(string str)
    {
        List<ICompletionData> list = new List<ICompletionData>();
        // Empty parts are dropped, so "a..b" is treated as "a.b". An empty or all-dot string
        // leaves no parts and gives null.
        string[] variStrs = str.Split(new char[1] { '.' }, StringSplitOptions.RemoveEmptyEntries);
        if (variStrs.Length == 0)
            return null;
        AutoCompletionData data = GetEntry(variStrs[0]);
        if (data != null)
            GetMemberList(data.Type, list);
        else
            GetMemberList(variStrs[0], list);

        for (int i = 1; i < variStrs.Length; i++)
        {
            // The cast holds because the member lists are filled from AutoCompletionDictionary
            // lists of AutoCompletionData.
            data = (AutoCompletionData)list.Find(variStrs[i]);
            if (data == null)
                return null;

            list.Clear();
            // If the member's Type is blank, GetMemberList returns false and leaves the list
            // empty, so the next part then gives null.
            GetMemberList(data.Type, list);
        }

        return data;
    }

    /// <summary>
    /// Tries the text as written first, then with each namespace prefix in order, and the first hit
    /// wins; with namespaces [A, B], "Hull" is tried as "Hull", then "A.Hull", then "B.Hull".
    /// </summary>
    public AutoCompletionData GetEntry(string str)
    {
        var data = _getEntry(str);
        if (data == null && _namespaces != null)
        {
            foreach (var ns in _namespaces)
            {
                data = _getEntry($"{ns}.{str}");
                if (data != null)
                    return data;
            }
        }

        return data;
    }

    /// <summary>
    /// Walks a dotted name through AutoCompletionDictionary. With a local variable Ship of type T,
    /// "Ship.Name" starts from key T, finds the member whose Text is "Name" in T's list and returns
    /// it; if that member's Type were blank, the walk would continue from key "T.Name" instead.
    /// </summary>
    private AutoCompletionData _getEntry(string str)
    {
        AutoCompletionData data = null;
        // Unlike GetEntryNested, this keeps empty segments, so "a..b" has an empty middle segment.
        string[] variStrs = str.Split('.');
        if (variStrs.Length == 0)
            return null;

        string strValue;

        if (rule != null)
            foreach (Vardec var in rule.Variables)
            {
                if (variStrs[0] == var.VarName)
                {
                    variStrs[0] = var.VarTypeName;
                    break;
                }
            }
        else if (_localVariables != null)
        {
            // The first local entry with this name and a non-blank Type wins, and that entry is
            // the result when the name has no further segments.
            foreach (var entry in _localVariables)
            {
                if (variStrs[0] == entry.Text && !string.IsNullOrWhiteSpace(entry.Type))
                {
                    variStrs[0] = entry.Type;
                    data = entry;
                    break;
                }
            }
        }

        strValue = variStrs[0];
        for (int i = 1; i < variStrs.Length; i++)
        {
            string variStr = variStrs[i];
            // Every intermediate key must exist in the dictionary; the first unknown key ends the
            // walk with null.
            if (AutoCompletionDictionary.Contains(strValue))
            {
                List<AutoCompletionData> list = AutoCompletionDictionary.GetList(strValue);
                var found = false;

                AutoCompletionData var = FindVariable(variStr, list);
                if (var != null)
                {
                    data = var;
                    if (string.IsNullOrWhiteSpace(var.Type))
                    {
                        strValue = $"{strValue}.{variStr}";
                    }
                    else
                    {
                        strValue = var.Type;
                    }

                    found = true;
                }

                // An unmatched segment is appended to the qualified name, so it can still serve as
                // a namespace or nested path for the next segment, but the result so far becomes
                // null.
                if (!found)
                {
                    strValue = $"{strValue}.{variStr}";
                    data = null;
                }
            }
            else
            {
                return null;
            }
        }

        return data;
    }

    /// <summary>
    /// Appends the members of the named type, variable or path without clearing the list. It tries
    /// the exact dictionary key, then resolution through local variables, then both again with each
    /// namespace prefix. It returns true at the first source that matched, and false for blank text
    /// or when nothing matched.
    /// </summary>
    public bool GetMemberList(string leadingText, IList<ICompletionData> list)
    {
        if (string.IsNullOrWhiteSpace(leadingText))
            return false;

        if (CheckCache(leadingText, list))
            return true;

        if (IsLocalVariable(rule, leadingText, list))
            return true;

        if (_namespaces != null)
            foreach (var ns in _namespaces)
            {
                if (CheckCache($"{ns}.{leadingText}", list))
                    return true;

                if (IsLocalVariable(rule, $"{ns}.{leadingText}", list))
                    return true;
            }

        return false;
    }

    /// <summary>
    /// Returns true only if at least one entry was appended; a null list gives false.
    /// </summary>
    public bool AppendBaseVariables(IList<ICompletionData> list)
    {
        if (list != null)
        {
            var cnt = list.Count;
            if (_localVariables != null)
                foreach (var variable in _localVariables)
                    list.Add(variable);

            if (IsRuleMode)
                foreach (var entry in AutoCompletionDictionary.GetList("Rules"))
                    list.Add(entry);

            return list.Count > cnt;
        }

        return false;
    }

    /// <summary>
    /// Appends the entries stored under each namespace key and reports whether the list grew.
    /// </summary>
    public bool AppendBaseFromNamespaces(IList<ICompletionData> list)
    {
        if (_namespaces != null)
        {
            var cnt = list.Count;
            foreach (var ns in _namespaces)
            foreach (var entry in AutoCompletionDictionary.GetList(ns))
                list.Add(entry);

            return list.Count > cnt;
        }

        return false;
    }

    /// <summary>
    /// Returns true whenever the key exists, even if its stored list is empty, so callers stop
    /// searching at an existing but empty key.
    /// </summary>
    private bool CheckCache(string leadingText, IList<ICompletionData> list)
    {
        if (AutoCompletionDictionary.Contains(leadingText))
        {
            foreach (var entry in AutoCompletionDictionary.GetList(leadingText))
                list.Add(entry);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Replaces a local variable name with its type, resolves the path to a dictionary key, and
    /// then appends that key's entries. "Ship", with a local entry whose Type is
    /// "GALDALOR.Nauticus.Hull.Model.Ship", becomes that type key; the loop below then has nothing
    /// to walk, and CheckCache fills in the type's members.
    /// </summary>
    private bool IsLocalVariable(Rule rule, string variStr, IList<ICompletionData> list)
    {
        string[] variStrs = variStr.Split(new char[1] { '.' });
        if (rule != null)
            foreach (Vardec var in rule.Variables)
            {
                if (variStrs[0] == var.VarName)
                {
                    variStrs[0] = var.VarTypeName;
                    break;
                }
            }
        else if (_localVariables != null)
        {
            foreach (var entry in _localVariables)
            {
                if (variStrs[0] == entry.Text && !string.IsNullOrWhiteSpace(entry.Type))
                {
                    variStrs[0] = entry.Type;
                    break;
                }

                // For a path of several segments, a local variable name in the last segment is
                // replaced by its type instead. For each entry the first-segment check comes
                // first, and the first entry that matches either way ends the search.
                if (variStrs.Length > 1 && variStrs[variStrs.Length - 1] == entry.Text &&
                    !string.IsNullOrWhiteSpace(entry.Type))
                {
                    variStrs[variStrs.Length - 1] = entry.Type;
                    break;
                }
            }
        }

        var strValue = variStrs[0];
        for (var i = 1; i < variStrs.Length; ++i)
        {
            var str = variStrs[i];
            // This is the same walk as in _getEntry, but only the final key matters: an unknown
            // intermediate key gives false, while an unmatched segment just extends the qualified
            // name.
            if (AutoCompletionDictionary.Contains(strValue))
            {
                var autoCompletionDataList = AutoCompletionDictionary.GetList(strValue);
                var found = false;
                foreach (var autoCompletionData in autoCompletionDataList)
                {
                    if (autoCompletionData.Text == str)
                    {
                        if (string.IsNullOrWhiteSpace(autoCompletionData.Type))
                        {
                            strValue = $"{strValue}.{str}";
                        }
                        else
                        {
                            strValue = autoCompletionData.Type;
                        }

                        found = true;
                        break;
                    }
                }

                if (!found)
                    strValue = $"{strValue}.{str}";
            }
            else
            {
                return false;
            }
        }

        if (!string.IsNullOrEmpty(strValue) && CheckCache(strValue, list))
            return true;

        return false;
    }

    /// <summary>
    /// Adds the script's var declarations, tagged "This script", and skips any name already in the
    /// local list; each add is checked against the growing list, so a name declared twice in the
    /// script is kept once, from its first declaration.
    /// </summary>
    public void UpdateVariablesFromScript(string script)
    {
        if (_localVariables == null)
        {
            _localVariables = new List<AutoCompletionData>();
        }

        List<AutoCompletionData> scriptVar = new List<AutoCompletionData>();
        ExtractVariablesFromScript(script, "This script", scriptVar);
        foreach (var var in scriptVar)
        {
            if (FindVariable(var.Text, _localVariables) == null)
            {
                _localVariables.Add(var);
            }
        }
    }

    /// <summary>
    /// Resolves reference relative to the directory of the executing assembly; any load error is
    /// written to the console and null is returned.
    /// </summary>
    public static Assembly LoadAssembly(string reference)
    {
        try
        {
            return Assembly.LoadFrom(Path.Combine(
                Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                reference));
        }
        catch (Exception ex)
        {
            Console.WriteLine("LoadAssemblies failed ! " + ex.Message);
        }

        return null;
    }

    /// <summary>
    /// Matches Text exactly and case-sensitively, and returns the first match or null.
    /// </summary>
    public static AutoCompletionData FindVariable(string variableText, List<AutoCompletionData> variables)
    {
        return variables.Find(variable => variable.Text == variableText);
    }

    /// <summary>
    /// The presence of "double" marks a list that already holds these entries, so calling this
    /// again on the same list adds nothing; a null list is ignored.
    /// </summary>
    public static void AddSystemVariables(List<AutoCompletionData> variables)
    {
        if (variables != null && !variables.Contains("double"))
        {
            variables.Add(new AutoCompletionData("double", "struct System.Double", "System.Double"));
            variables.Add(new AutoCompletionData("int", "struct System.Int32", "System.Int32"));
            variables.Add(new AutoCompletionData("string", "struct System.String", "System.String"));
            variables.Add(new AutoCompletionData("bool", "struct System.Boolean", "System.Boolean"));
            variables.Add(new AutoCompletionData("void", "Keyword"));
            variables.Add(new AutoCompletionData("true", "Keyword"));
            variables.Add(new AutoCompletionData("false", "Keyword"));
            variables.Add(new AutoCompletionData("for", "Keyword"));
            variables.Add(new AutoCompletionData("if", "Keyword"));
            variables.Add(new AutoCompletionData("else", "Keyword"));
            variables.Add(new AutoCompletionData("out", "Keyword"));
            variables.Add(new AutoCompletionData("return", "Keyword"));
            variables.Add(new AutoCompletionData("var", "identifier", "System.Boolean"));
        }
    }


    /// <summary>
    /// The order matters: loops come last so that a loop's list name can resolve against the input,
    /// script and user-task variables already in the list, and the user-task step can replace an
    /// untyped "Ship" that a script added earlier.
    /// </summary>
    public static void ExtractVariablesFromTaskModel(ModelView modelView, List<AutoCompletionData> variables)
    {
        if (modelView == null) return;

        extractTaskInputParameterVariables(modelView, variables);

        extractScriptVariables(modelView, variables);

        extractUserTaskVariables(modelView, variables);

        extractLoopVariables(modelView, variables);
    }

    /// <summary>
    /// Only Start items of the top-level diagram are read; child diagrams are not searched for
    /// input parameters.
    /// </summary>
    private static void extractTaskInputParameterVariables(ModelView modelView, List<AutoCompletionData> variables)
    {
        foreach (TaskItem task in modelView.ModelViewItems)
        {
            if (task.ItemType == EnumItemTypes.Start)
            {
                foreach (TaskPropertyEntry entry in task.InputVariables)
                {
                    variables.Add(new AutoCompletionData(entry.Name,
                        $"Variable: {entry.TypeName} {entry.Name}\nDefined in: Task input parameter", entry.TypeName));
                }
            }
        }
    }

    /// <summary>
    /// levelInfo grows with each enclosing task, outermost first, so a script in task C inside B
    /// inside A is tagged "C\n -A\n -B".
    /// </summary>
    private static void extractScriptVariables(ModelView modelView, List<AutoCompletionData> variables,
        string levelInfo = "")
    {
        foreach (TaskItem task in modelView.ModelViewItems)
        {
            if (!string.IsNullOrWhiteSpace(task.Script))
                ExtractVariablesFromScript(task.Script, task.Name + levelInfo, variables);

            if (task.ChildModelView != null)
                extractScriptVariables(task.ChildModelView, variables, levelInfo + "\n -" + task.Name);
        }
    }

    private static void extractLoopVariables(ModelView modelView, List<AutoCompletionData> variables,
        string levelInfo = "")
    {
        foreach (TaskItem task in modelView.ModelViewItems)
        {
            if (task.ItemType == EnumItemTypes.LoopStart)
                extractVariablesFromLoop(task, task.Name + levelInfo, variables);

            if (task.ChildModelView != null)
                extractLoopVariables(task.ChildModelView, variables, levelInfo + "\n -" + task.Name);
        }
    }

    private static void extractUserTaskVariables(ModelView modelView, List<AutoCompletionData> variables,
        string levelInfo = "")
    {
        foreach (TaskItem task in modelView.ModelViewItems)
        {
            if (task.ItemType == EnumItemTypes.UserTask)
                extractVariablesFromUserTask(task, task.Name + levelInfo, variables);

            if (task.ChildModelView != null)
                extractUserTaskVariables(task.ChildModelView, variables, levelInfo + "\n -" + task.Name);
        }
    }


    /// <summary>
    /// Takes the pieces between "var " and ";" from the script, after comments are removed and tabs
    /// turned into spaces, and splits each piece on spaces, '=', ':' and "new ". Only a piece that
    /// yields exactly three tokens is kept, with the second token as the name and the third as the
    /// type. Entries are appended without any duplicate check.
    /// </summary>
    public static void ExtractVariablesFromScript(string script, string taskInfo, List<AutoCompletionData> variables)
    {
        if (string.IsNullOrWhiteSpace(script)) return;

        foreach (var v in ScriptSyntaxHelper.GetSubStrings(ScriptSyntaxHelper.RemoveComments(script).Replace("\t", " "),
                     "var ", ";", StringComparison.CurrentCulture))
        {
            string[] splited = v.Split(new[] { " ", "\t", "=", ":", "new " }, StringSplitOptions.RemoveEmptyEntries);
            if (splited.Length == 3)
                variables.Add(new AutoCompletionData(splited[1], $"Variable: {splited[2]} {splited[1]}\nDefined in: {taskInfo}",
                    splited[2]));
        }
    }

    /// <summary>
    /// Builds a helper over the same list being filled, so its constructor adds the system entries
    /// to that list and sorts it. An index loop adds an Int32 variable, and a list loop takes its
    /// variable's type from the resolved list entry.
    /// </summary>
    private static void extractVariablesFromLoop(TaskItem loopTask, string taskInfo, List<AutoCompletionData> variables)
    {
        AutoCompletionUtil autoCompletionUtil =
            new AutoCompletionUtil(AutoComplReposotory.Namespaces(loopTask.ModelView.Model), variables);

        if (loopTask.LoopType == EnumLoopType.LoopIndex)
        {
            variables.Add(new AutoCompletionData(loopTask.VariableName, $"LoopIndex variable: Int32 {loopTask.VariableName}\nDefined in: {taskInfo}", "System.Int32"));
        }
        else if (loopTask.LoopType == EnumLoopType.LoopList)
        {
            if (loopTask.ListName == null)
                return;

            var data = autoCompletionUtil.GetEntryNested(loopTask.ListName);

            if (data != null)
            {
                // A type such as "System.Collections.Generic.List`1[[Foo.Bar, Lib, ...]]" is a
                // generic with one argument; the text between "[[" and the first comma after it,
                // here "Foo.Bar", is the element type.
                if (!string.IsNullOrWhiteSpace(data.Type) && data.Type.Contains("`1[["))
                {
                    var idx = data.Type.IndexOf("[[");
                    if (idx < 0) return;
                    // IndexOf returns -1 when no comma follows, which is below idx, so the method
                    // ends without adding a variable.
                    var idx1 = data.Type.IndexOf(",", idx);
                    if (idx1 < idx) return;
                    var genTypeStr = data.Type.Substring(idx + 2, idx1 - idx - 2);

                    // The loop variable is added only when the element type resolves to a known
                    // entry.
                    data = autoCompletionUtil.GetEntry(genTypeStr);
                    if (data != null)
                    {
                        variables.Add(new AutoCompletionData(loopTask.VariableName,
                            $"Variable: {genTypeStr} {loopTask.VariableName}\nDefined in: {taskInfo}", genTypeStr));
                    }
                }
                else
                {
                    if (autoCompletionUtil.GetEntry(loopTask.VariableName) == null)
                        variables.Add(new AutoCompletionData(loopTask.VariableName,
                            $"Variable: {data.Type} {loopTask.VariableName}\nDefined in: {taskInfo}", data.Type));
                    else
                        variables.Add(new AutoCompletionData(loopTask.VariableName,
                            $"Variable: {data.Type} {loopTask.VariableName}\nDefined in: {taskInfo}", data.Type));
                }
            }
            else
            {
                data = autoCompletionUtil.GetEntry(loopTask.ListName);
            }
        }
    }


    private static void extractVariablesFromUserTask(TaskItem ltask, string taskInfo, List<AutoCompletionData> variables)
    {
        // Add parameter declarations from today RDC's like Hull Generation, Mesh checker, Local analysis etc
        if (ltask.UserTaskType == "GALDALOR.ShipRules.Common.LoadScantlingsAtPos" && ltask.PropertyEntries.Count == 2)
        {
            // With exactly two property entries, the value of the second one is taken as the
            // cross-section variable's name.
            string value = ltask.PropertyEntries[1].Value;
            variables.Add(new AutoCompletionData(value, $"Variable: GALDALOR.Nauticus.Hull.CrossSection.MCrossSection {value}\nDefined in: {taskInfo}",
                "GALDALOR.Nauticus.Hull.CrossSection.MCrossSection"));
        }
        else if (ltask.UserTaskType == "GALDALOR.ShipRules.Common.LoadShipDataTask")
        {
            var defaultVarName = "Ship";
            var data = FindVariable(defaultVarName, variables);
            // An earlier untyped "Ship" is removed so that FindVariable, which returns the first
            // match, does not stop at it; a typed earlier entry is left in place.
            if (data != null && string.IsNullOrWhiteSpace(data.Type))
            {
                variables.Remove(data);
            }

            variables.Add(new AutoCompletionData(defaultVarName, $"Variable: GALDALOR.Nauticus.Hull.Model.Ship {defaultVarName}\nDefined in: {taskInfo}",
                "GALDALOR.Nauticus.Hull.Model.Ship"));
        }
        else if (ltask.UserTaskType ==
                 "GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent.Tasks.CreateCapacityModels" &&
                 ltask.PropertyEntries.Count == 2)
        {
        }
        else if (ltask.UserTaskType ==
                 "GALDALOR.Nauticus.Hull.HullGirderCalcComponent.Tasks.CreateHgObjects")
        {
            int a = ltask.PropertyEntries.Count;
        }
    }

    /// <summary>
    /// Takes the pieces between "Using", matched in any case, and ";", then splits them on spaces,
    /// tabs, parentheses and double quotes. A piece that yields exactly two tokens adds its second
    /// token, unless that namespace is already in the list.
    /// </summary>
    internal static void ExtractNamespacesFromScript(string script, List<string> namespaces)
    {
        foreach (var v in ScriptSyntaxHelper.GetSubStrings(ScriptSyntaxHelper.RemoveComments(script).Replace("\t", " "),
                     "Using", ";", StringComparison.InvariantCultureIgnoreCase))
        {
            string[] splited = v.Split(new[] { " ", "\t", "(", ")","\"" }, StringSplitOptions.RemoveEmptyEntries);
            if (splited.Length == 2 && !namespaces.Contains(splited[1]))
                namespaces.Add(splited[1]);
        }
    }
}
