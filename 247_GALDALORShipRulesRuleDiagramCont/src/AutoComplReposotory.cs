/*
 * Keeps static caches of completion variables and namespace names that last for the whole process,
 * one list per key, where the key is a diagram model's FilePath. Each accessor adds an empty list
 * the first time a key is asked for and returns that same list afterwards, so callers fill and
 * change the cached list directly.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.ShipRules.RuleDiagram.Model;

namespace GALDALOR.ShipRules.RuleDiagram.Controls;

public class AutoComplReposotory
{
    private static Dictionary<string, List<AutoCompletionData>> _variables = new();

    private static Dictionary<string, List<string>> _namespaces = new();

    public static List<AutoCompletionData> Variables(string cacheName)
    {
        // A blank key reuses whichever key the dictionary yields first, or the empty string while
        // nothing is cached yet.
        if (string.IsNullOrWhiteSpace(cacheName)) cacheName = _variables.Count > 0 ? _variables.Keys.FirstOrDefault() : "";

        if (!_variables.ContainsKey(cacheName))
            _variables.Add(cacheName, new List<AutoCompletionData>());

        return _variables[cacheName];
    }
    
    public static List<AutoCompletionData> Variables(TaskDiagramModel model)
    {
        return Variables(model.FilePath);
    }
    
    public static List<string> Namespaces(string cacheName)
    {
        if (string.IsNullOrWhiteSpace(cacheName)) cacheName = _namespaces.Count > 0 ? _namespaces.Keys.FirstOrDefault() : "";
        
        if (!_namespaces.ContainsKey(cacheName))
            _namespaces.Add(cacheName, new List<string>());

        return _namespaces[cacheName];
    }
    
    public static List<string> Namespaces(TaskDiagramModel model)
    {
        return Namespaces(model.FilePath);
    }
}
