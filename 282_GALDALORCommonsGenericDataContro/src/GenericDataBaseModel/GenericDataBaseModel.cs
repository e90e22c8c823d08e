/*
 * Abstract base for rule-driven data models: it keeps a per-instance table of default values,
 * writes them onto public properties by name through reflection, and holds observable lists that a
 * rule run fills with missing inputs, variables, errors, warnings and debug lines. A subclass
 * fills DefaultValues in InitDefaultValues and then calls SetDefaultValues, which converts each
 * string into the target property type using the invariant culture. A refresh is bracketed by
 * RefreshPre, which creates any null list and calls
 * ParameterWithScriptingExpression.OutvoteUndoRedoServiceSuspend with true, and RefreshPost, which
 * calls it with false. ResetLists and the two ToString helpers rely on RefreshPre having created
 * the lists.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace GALDALOR.Commons.GenericDataControl.GenericDataBaseModel
{
    public abstract class GenericDataBaseModel : CompositeConcept
    {
        protected GenericDataBaseModel()
        {
        }

        protected GenericDataBaseModel(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        /// <summary>
        /// Static, so a single flag is shared by every instance of every subclass.
        /// </summary>
        public static bool DebugAllTreeEntriesOn;
        private bool _displayRuleInfo;

        [XmlIgnore]
        protected Dictionary<string, string> DefaultValues;

        private ObservableCollection<RulesMissingEntry> _rulesMissingEntryList;

        [XmlIgnore]
        public bool DisplayRuleInfo
        {
            get { return _displayRuleInfo; }
            set
            {
                // Skips the base SetValue call entirely when the new value equals the current one.
                if (value == _displayRuleInfo) return;
                SetValue(ref _displayRuleInfo, value, () => DisplayRuleInfo);
            }
        }

        /// <summary>
        /// Returns null for a null or empty name, an unassigned table or an unknown key, so a null
        /// result cannot tell these cases apart from a stored null value.
        /// </summary>
        public string GetDefaultValue(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName) || DefaultValues == null)
            {
                return null;
            }
            string value;
            if (!DefaultValues.TryGetValue(propertyName, out value))
            {
                return null;
            }

            return value;
        }

        public abstract void InitDefaultValues();

        protected void SetDefaultValues()
        {
            // Applies each entry through the private SetValue, so names with no matching writable
            // property are passed over without error.
            foreach (KeyValuePair<string, string> valuePair in DefaultValues)
            {
                SetValue(valuePair.Key, valuePair.Value);
            }
        }

        /// <summary>
        /// The lookup is case-sensitive and limited to public instance properties. For a
        /// LengthParameter or BoolParameter property the value goes to a sibling property named
        /// with an "Expression" suffix, e.g. "Draft" is written through "DraftExpression"; if that
        /// sibling does not exist nothing is set.
        /// </summary>
        private void SetValue(string PropertyName, string NewValue)
        {
            Type type = GetType();

            PropertyInfo property = type.GetProperty(PropertyName,
                                                     BindingFlags.Instance |
                                                     BindingFlags.Public);

            if (null != property && (property.PropertyType == typeof(LengthParameter) || property.PropertyType == typeof(BoolParameter)))
            {
                // Need to lookup property name with "Expression" at the end to set it!
                property = type.GetProperty(PropertyName + "Expression",
                                                     BindingFlags.Instance | BindingFlags.Public);
            }
            if (null != property && property.CanWrite)
            {
                // The invariant culture makes parsing independent of the user's locale, e.g. "1.5"
                // becomes 1.5 for a double property everywhere; a string that cannot be converted
                // throws and the exception reaches the caller.
                object value = Convert.ChangeType(NewValue, property.PropertyType, CultureInfo.InvariantCulture);
                property.SetValue(this, value, null);
            }
        }

        /// <summary>
        /// Public variant that reports its outcome: 0 when the value was written, 1 when no
        /// property was found, 2 when the property is read-only. Only the first lookup ignores
        /// case; the "Expression" lookup uses the name exactly as passed, so "draft" finds Draft
        /// but then looks for "draftExpression" and returns 1. Conversion failures throw instead of
        /// returning a code.
        /// </summary>
        public int SetValue2(string PropertyName, string NewValue)
        {
            Type type = GetType();

            PropertyInfo property = type.GetProperty(PropertyName,
                                                     BindingFlags.IgnoreCase | BindingFlags.Instance |
                                                     BindingFlags.Public);
            if (null != property && (property.PropertyType == typeof(LengthParameter) || property.PropertyType == typeof(BoolParameter)))
            {
                // Need to lookup property name with "Expression" at the end to set it!
                property = type.GetProperty(PropertyName + "Expression",
                                                     BindingFlags.Instance | BindingFlags.Public);
            }
            if (null == property)
            {
                return 1;
            }
            if (!property.CanWrite)
            {
                return 2;
            }

            if (null != property && property.CanWrite)
            {
                object value = Convert.ChangeType(NewValue, property.PropertyType, CultureInfo.InvariantCulture);
                property.SetValue(this, value, null);
            }
            return 0;
        }

        /// <summary>
        /// Returns null when there is no current workspace or when none of its children is a
        /// ShipData; otherwise the first ShipData child in order.
        /// </summary>
        public ShipData GetShipData()
        {
            var workspace = PluginWorkspace.CurrentInstance();
            if (workspace == null)
            {
                return null;
            }
            return workspace.Children.OfType<ShipData>().FirstOrDefault();
        }

        [XmlIgnore]
        public string ActualItemList
        {
            get;
            set;
        }

        [XmlIgnore]
        public string RulesInfo
        {
            get;
            set;
        }

        /// <summary>
        /// Backed by an explicit field but behaves like the other lists: null until RefreshPre
        /// creates it.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<RulesMissingEntry> RulesMissingEntryList
        {
            get { return _rulesMissingEntryList; }
            set { _rulesMissingEntryList = value; }
        }

        [XmlIgnore]
        public ObservableCollection<RulesVarEntry> RulesVarList
        {
            get;
            set;
        }

        [XmlIgnore]
        public ObservableCollection<RulesErrEntry> RulesErrList
        {
            get;
            set;
        }

        [XmlIgnore]
        public ObservableCollection<RulesWngEntry> RulesWngList
        {
            get;
            set;
        }

        [XmlIgnore]
        public ObservableCollection<RulesDbgEntry> RulesDbgList
        {
            get;
            set;
        }

        /// <summary>
        /// Unlike the other rule lists this one is created with the instance and is neither created
        /// by RefreshPre nor cleared by ResetLists.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<string> RulesErrorList = new ObservableCollection<string>();

        protected GALDALOR.Common.MessageLog messageLog = new GALDALOR.Common.MessageLog();

        /// <summary>
        /// Row describing one missing rule input; every setter raises a change notification even
        /// when the value is unchanged.
        /// </summary>
        public class RulesMissingEntry : WorkspaceObject
        {
            #region public members

            public RulesMissingEntry()
            {
            }

            #endregion public members

            public string MRCaption
            {
                get { return _mrCaption; }
                set
                {
                    _mrCaption = value;
                    RaisePropertyChanged(() => MRCaption);
                }
            }

            public string MRSymbol
            {
                get { return _mrSymbol; }
                set
                {
                    _mrSymbol = value;
                    RaisePropertyChanged(() => MRSymbol);
                }
            }

            public string MRValue
            {
                get { return _mrValue; }
                set
                {
                    _mrValue = value;
                    RaisePropertyChanged(() => MRValue);
                }
            }

            public string MRUnit
            {
                get { return _mrUnit; }
                set
                {
                    _mrUnit = value;
                    RaisePropertyChanged(() => MRUnit);
                }
            }

            public string MRProperty
            {
                get { return _mrProperty; }
                set
                {
                    _mrProperty = value;
                    RaisePropertyChanged(() => MRProperty);
                }
            }

            private string _mrCaption;
            private string _mrSymbol;
            private string _mrValue;
            private string _mrUnit;
            private string _mrProperty;
        }

        /// <summary>
        /// Pairs a variable name with the rule section it belongs to; it has no value equality, so
        /// identical entries are distinct to Contains.
        /// </summary>
        public class RulesVarEntry : WorkspaceObject
        {
            public RulesVarEntry(string iName, string iRuleSection)
            {
                Name        = iName;
                RuleSection = iRuleSection;
            }

            public string Name { get; set; }
            public string RuleSection { get; set; }
        }

        /// <summary>
        /// Value equality on Name and Text lets ObservableCollection.Contains and IndexOf detect an
        /// error entry that is already listed.
        /// </summary>
        public class RulesErrEntry : WorkspaceObject, IEquatable<RulesErrEntry>
        {
            public RulesErrEntry(string iName, string iText)
            {
                Name = iName;
                Text = iText;
            }

            public string Name { get; set; }
            public string Text { get; set; }

            public bool Equals(RulesErrEntry other)
            {
                if (other != null)
                {
                    if (Name == other.Name && Text == other.Text) return true;
                    return false;
                }
                return false;
            }
        }

        /// <summary>
        /// Same value equality as the error entry, applied to warnings.
        /// </summary>
        public class RulesWngEntry : WorkspaceObject, IEquatable<RulesWngEntry>
        {
            public RulesWngEntry(string iName, string iText)
            {
                Name = iName;
                Text = iText;
            }

            public string Name { get; set; }
            public string Text { get; set; }

            public bool Equals(RulesWngEntry other)
            {
                if (other != null)
                {
                    if (Name == other.Name && Text == other.Text) return true;
                    return false;
                }
                return false;
            }
        }

        /// <summary>
        /// Equality here requires all four strings to match, so the same rule with a different
        /// output counts as a separate entry.
        /// </summary>
        public class RulesDbgEntry : WorkspaceObject, IEquatable<RulesDbgEntry>
        {
            public RulesDbgEntry(string iName, string iShortcut, string iText, string iOutput)
            {
                Name     = iName;
                Shortcut = iShortcut;
                Text     = iText;
                Output   = iOutput;
            }

            public string Name     { get; set; }
            public string Shortcut { get; set; }
            public string Text     { get; set; }
            public string Output   { get; set; }

            public bool Equals(RulesDbgEntry other)
            {
                if (other != null)
                {
                    if (Name == other.Name && Shortcut == other.Shortcut && Text == other.Text && Output == other.Output) return true;
                    return false;
                }
                return false;
            }
        }

        /// <summary>
        /// Each entry becomes one line, e.g. Name "A", Shortcut "s", Output "o", Text "t" gives "A
        /// :s o t\n" after the header; throws if called before RefreshPre has created the list.
        /// </summary>
        public string RulesDbgListToString()
        {
            String tListString = "DEBUG Output:\n";
            foreach (var vEntry in RulesDbgList)
            {
                tListString += vEntry.Name;
                tListString += "      :";
                tListString += vEntry.Shortcut;
                tListString += " ";
                tListString += vEntry.Output;
                tListString += " ";
                tListString += vEntry.Text;
                tListString += "\n";
            }
            return tListString;
        }

        /// <summary>
        /// Each entry becomes a line such as "x     : sec\n"; like the debug version it needs the
        /// list created by RefreshPre.
        /// </summary>
        public string RulesVarListToString()
        {
            String tListString = "Variable and rule:\n";
            foreach (var vEntry in RulesVarList)
            {
                tListString += vEntry.Name;
                tListString += "     : ";
                tListString += vEntry.RuleSection;
                tListString += "\n";
            }
            return tListString;
        }

        /// <summary>
        /// Lists are created only when null, so existing instances, and anything bound to them, are
        /// kept across refreshes; the base implementation does not use iRefreshAll.
        /// </summary>
        protected virtual void RefreshPre(bool iRefreshAll)
        {
            if (RulesMissingEntryList == null)
            {
                RulesMissingEntryList = new ObservableCollection<RulesMissingEntry>();
            }
            if (RulesVarList == null)
            {
                RulesVarList = new ObservableCollection<RulesVarEntry>();
            }
            if (RulesErrList == null)
            {
                RulesErrList = new ObservableCollection<RulesErrEntry>();
            }
            if (RulesWngList == null)
            {
                RulesWngList = new ObservableCollection<RulesWngEntry>();
            }

            if (RulesDbgList == null)
            {
                RulesDbgList = new ObservableCollection<RulesDbgEntry>();
            }


            // Called last so the lists exist before the suspended phase begins; RefreshPost makes
            // the matching call with false, so overrides must keep both calls paired.
            ParameterWithScriptingExpression.OutvoteUndoRedoServiceSuspend(true);
        }

        protected virtual void RefreshPost()
        {
            ParameterWithScriptingExpression.OutvoteUndoRedoServiceSuspend(false);
        }

        /// <summary>
        /// Clears the lists in place instead of replacing them, so holders of these collections get
        /// the change notification; RulesErrorList is left untouched and a list still null before
        /// RefreshPre makes this throw.
        /// </summary>
        protected virtual void ResetLists()
        {
            RulesMissingEntryList.Clear();

            RulesVarList.Clear();
            RulesErrList.Clear();
            RulesWngList.Clear();

            RulesDbgList.Clear();
        }
    }
}
