/*
 * Wraps a rule project, a rule engine and separate managers for rulebases, tables and interfaces
 * for client code. OpenProject creates and opens the current project; the path getters and loaders
 * then resolve each file the project lists against the project directory. Each Get*FromFilename
 * method returns an item its manager already holds when the stored path matches without regard to
 * case, and otherwise loads the file and returns null if loading throws. FindRule,
 * GetConsequentNames and the interface name lists only see what has been loaded, so
 * LoadAllRulebasesTablesAndInterfaces or single loads must run before them.
 */
using System;
using System.Collections.Generic;
using GALDALOR.BRIX.Rules;
using GALDALOR.BRIX.Rules.Design;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.ShipRules.Common
{
    public class RuleClientProject
    {
        /// <summary>
        /// Taken from _ruleEngine in the constructor rather than created on its own, so this class
        /// and the engine share one rulebase manager.
        /// </summary>
        private RulebaseManager _rulebaseManager;
        private RuleEngine _ruleEngine;
        private RuleProjectManager _ruleProjectManager;
        private RuleInterfaceManager _ruleInterfaceManager;
        private RuleTableManager _ruleTableManager;

        public string Name { get
            {
                // Only this getter checks for a missing project; every other member that reads
                // CurrentProject assumes OpenProject has already run.
                if (_ruleProjectManager.CurrentProject == null)
                {
                    throw new RuleException("No rule project loaded");
                }
                return _ruleProjectManager.CurrentProject.Name;
            }
        }

        public RuleClientProject()
        {
            _ruleProjectManager = new RuleProjectManager();
            _ruleEngine = new RuleEngine();
            _rulebaseManager = _ruleEngine.RulebaseManager;
            _ruleInterfaceManager = new RuleInterfaceManager();
            _ruleTableManager = new RuleTableManager();
        }

        /// <summary>
        /// Searches the loaded JavaScript-syntax rules whose definition text contains
        /// concequentName, then returns the first hit whose consequent display string also contains
        /// it, or null. With concequentName "A", a rule that mentions A only in its condition is
        /// found by the search but skipped here. The search's out message is discarded.
        /// </summary>
        public Rule FindRule(string concequentName)
        {
            List<Rule> foundRules = new List<Rule>();
            List<string> searchStrings = new List<string>();
            searchStrings.Add(concequentName);
            string message;
            RuleSearchUtil.SearchRulebaseManager(foundRules, _rulebaseManager, searchStrings, out message);

            foreach(string str in searchStrings)
            {
                foreach(Rule rule in foundRules)
                {
                    if(rule.ConsequentDisplayString.Contains(str))
                        return rule;
                }
            }
            return null;
        }

        /// <summary>
        /// Keeps consequent names in first-seen order and drops exact, case-sensitive duplicates.
        /// </summary>
        public List<string> GetConsequentNames()
        {
            List<string> strings = new List<string>();
            foreach (Rule rule in _rulebaseManager.LoadedRules)
            {
                string consequentName = rule.Consequent.Name;
                if (!strings.Contains(consequentName))
                {
                    strings.Add(consequentName);
                }
            }
            return strings;
        }

        /// <summary>
        /// Classes are listed by FullTypeName, while GetInterfaceEnumNames lists enums by TypeName.
        /// A name that appears in several interfaces is kept once.
        /// </summary>
        public List<string> GetInterfaceClassNames()
        {
            List<string> res = new List<string>();
            foreach (RuleInterface ruleInterface in _ruleInterfaceManager.Interfaces)
            {
                foreach (RuleInterfaceType ruleInterfaceType in ruleInterface.Types.Values)
                {
                    RuleInterfaceClass ruleInterfaceClass = ruleInterfaceType as RuleInterfaceClass;
                    if (ruleInterfaceClass != null)
                    {
                        if (!res.Contains(ruleInterfaceClass.FullTypeName))
                            res.Add(ruleInterfaceClass.FullTypeName);
                    }
                }
            }

            return res;
        }

        public List<string> GetInterfaceEnumNames()
        {
            List<string> enumNames = new List<string>();
            foreach (RuleInterface ruleInterface in _ruleInterfaceManager.Interfaces)
            {
                foreach (RuleInterfaceType ruleInterfaceType in ruleInterface.Types.Values)
                {
                    RuleInterfaceEnum ruleInterfaceEnum = ruleInterfaceType as RuleInterfaceEnum;
                    if (ruleInterfaceEnum != null)
                    {
                        if (!enumNames.Contains(ruleInterfaceEnum.TypeName))
                            enumNames.Add(ruleInterfaceEnum.TypeName);
                    }
                }
            }

            return enumNames;
        }

        /// <summary>
        /// Each relative path listed in the project is combined with ProjectDirectory, and the
        /// entries of the returned array are overwritten in place with the absolute paths.
        /// </summary>
        public string[] GetInterfacePaths()
        {
            string[] interfacePaths = _ruleProjectManager.CurrentProject.GetInterfacePaths();
            for (int index = 0; index < interfacePaths.Length; ++index)
            {
                string path = interfacePaths[index];
                interfacePaths[index] = RuleProjectManager.AbsolutePath(_ruleProjectManager.CurrentProject.ProjectDirectory, path);
            }

            return interfacePaths;
        }

        /// <summary>
        /// Same resolution as GetInterfacePaths, for the project's table files.
        /// </summary>
        public string[] GetTablePaths()
        {
            string[] tablePaths = _ruleProjectManager.CurrentProject.GetTablePaths();
            for (int index = 0; index < tablePaths.Length; ++index)
            {
                string path = tablePaths[index];
                tablePaths[index] = RuleProjectManager.AbsolutePath(_ruleProjectManager.CurrentProject.ProjectDirectory, path);
            }
            return tablePaths;
        }

        /// <summary>
        /// Same resolution as GetInterfacePaths, for the project's rulebase files.
        /// </summary>
        public string[] GetRulebasePaths()
        {
            string[] rulebasePaths = _ruleProjectManager.CurrentProject.GetRulebasePaths();
            for (int index = 0; index < rulebasePaths.Length; ++index)
            {
                string path = rulebasePaths[index];
                rulebasePaths[index] = RuleProjectManager.AbsolutePath(_ruleProjectManager.CurrentProject.ProjectDirectory, path);
            }
            return rulebasePaths;
        }

        /// <summary>
        /// Passes the raw listed paths, which each loader resolves itself, and loads rulebases,
        /// then tables, then interfaces. A file that fails to load is reported inside its loader
        /// and skipped, so the loop does not stop.
        /// </summary>
        public void LoadAllRulebasesTablesAndInterfaces()
        {
            foreach (string filename in _ruleProjectManager.CurrentProject.GetRulebasePaths())
            {
                GetRulebaseFromFilename(filename);
            }

            foreach (string filename in _ruleProjectManager.CurrentProject.GetTablePaths())
            {
                GetTableFromFilename(filename);
            }

            foreach (string filename in _ruleProjectManager.CurrentProject.GetInterfacePaths())
            {
                GetInterfaceFromFilename(filename);
            }
        }

        /// <summary>
        /// Compares each held rulebase's Filename with the absolute path without regard to case, so
        /// "C:\P\A.xml" and "c:\p\a.xml" match and the held rulebase is returned without reading
        /// the file again.
        /// </summary>
        public Rulebase GetRulebaseFromFilename(string filename)
        {
            Rulebase rulebase = null;
            foreach (Rulebase rulebaseValue in _rulebaseManager.Rulebases.Values)
            {
                if (String.Compare(rulebaseValue.Filename, RuleProjectManager.AbsolutePath(_ruleProjectManager.CurrentProject.ProjectDirectory, filename), true) == 0)
                {
                    rulebase = rulebaseValue;
                    break;
                }
            }
            if (rulebase == null)
            {
                try
                {
                    rulebase = _rulebaseManager.LoadRulebaseFromFile(RuleProjectManager.AbsolutePath(_ruleProjectManager.CurrentProject.ProjectDirectory, filename));
                }
                catch (Exception ex)
                {
                    // On a load failure the error is printed to the console and null is returned.
                    Console.WriteLine("An error occured while loading rulebase: " + ex.Message);
                }
                
            }

            return rulebase;
        }

        /// <summary>
        /// Same lookup-then-load rule as GetRulebaseFromFilename, matched on the table's Path.
        /// Failures are reported through LogUtility.Error instead of the console.
        /// </summary>
        public Table GetTableFromFilename(string filename)
        {
            Table table = null;
            foreach (Table tableValue in _ruleTableManager.Tables.Values)
            {
                if (String.Compare(tableValue.Path, RuleProjectManager.AbsolutePath(_ruleProjectManager.CurrentProject.ProjectDirectory, filename), true) == 0)
                {
                    table = tableValue;
                    break;
                }
            }
            if (table == null)
            {
                try
                {
                    table = _ruleTableManager.LoadTableFromFile(RuleProjectManager.AbsolutePath(_ruleProjectManager.CurrentProject.ProjectDirectory, filename));
                }
                catch (Exception ex)
                {
                    table = null;
                    LogUtility.Error("Could not load table: " + ex.Message);
                }                
            }

            return table;
        }

        /// <summary>
        /// Same lookup-then-load rule, matched on InterfaceFilePath; a load failure is printed to
        /// the console and null is returned.
        /// </summary>
        public RuleInterface GetInterfaceFromFilename(string filename)
        {
            RuleInterface ruleInterface = null;
            foreach (RuleInterface ruleInterfaceValue in _ruleInterfaceManager.Interfaces)
            {
                if (String.Compare(ruleInterfaceValue.InterfaceFilePath, RuleProjectManager.AbsolutePath(_ruleProjectManager.CurrentProject.ProjectDirectory, filename), true) == 0)
                {
                    ruleInterface = ruleInterfaceValue;
                    break;
                }
            }
            if (ruleInterface == null)
            {
                try
                {
                    ruleInterface = _ruleInterfaceManager.LoadInterfaceFromFile(RuleProjectManager.AbsolutePath(_ruleProjectManager.CurrentProject.ProjectDirectory, filename));
                }
                catch (Exception ex)
                {
                    Console.WriteLine("An error occured while loading interface: " + ex.Message);
                }   
            }
            return ruleInterface;
        }

        /// <summary>
        /// Names the new project after the file name without its extension, so "D:\x\Hull.proj"
        /// gives "Hull". It then opens that same file into the new project.
        /// </summary>
        public void OpenProject(string projectFilePath)
        {
            _ruleProjectManager.NewProject(System.IO.Path.GetFileNameWithoutExtension(projectFilePath), projectFilePath);
            _ruleProjectManager.CurrentProject.Open(projectFilePath);
        }

    }

  
}
