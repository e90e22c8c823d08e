/*
 * Marks rules in a stored rulebase set as executed and turns their source references into compact
 * report lines. Initialize loads the rulebases from XML; AddExecutedRules reads the true bool
 * fields of a rules object by reflection and hands each name to AddExecutedRule, which flags the
 * first matching rule and records its name and source. GetSourcesForReport parses those recorded
 * sources into Source objects and groups their point numbers into ranges, while
 * GenerateExecutedReport hands the same flagged rulebases to RulebaseReportHelper. All state lives
 * in the instance, and the constructor runs Initialize before any other call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using GALDALOR.BRIX.Rules;
using GALDALOR.ShipRules.Common.Model;
using GALDALOR.ShipRules.Common.Model.RulebaseReport.SerializableRules;
using GALDALOR.ShipRules.Common.Model.Revisions;

namespace GALDALOR.ShipRules.Common.Model.RulebaseReport
{
    public class RuleReferenceHelper
    {
        private List<string> _executedRulesNames;
        private List<string> _executedRulesSources;
        private List<string> _parts;
        private List<string> _chapters;
        private List<string> _sections;
        private List<string> _letters;
        private SerializableRulebases _rulebases;


        public List<string> ExecutedRulesNames => _executedRulesNames;

        public List<string> ExecutedRulesSources => _executedRulesSources;

        public RuleReferenceHelper(string basePath, string projectName, string vesselName, string frameNumber)
        {
            Initialize(basePath, projectName, vesselName, frameNumber);
        }

        /// <summary>
        /// Clears every collected list, so calling it again starts a fresh run. Vessel name and
        /// frame number are set after DeserializeXml because that call replaces _rulebases with the
        /// loaded object; setting them earlier would lose them.
        /// </summary>
        public void Initialize(string basePath, string projectName, string vesselName, string frameNumber)
        {
            _executedRulesNames = new List<string>();
            _executedRulesSources = new List<string>();
            _parts = new List<string>();
            _chapters = new List<string>();
            _sections = new List<string>();
            _letters = new List<string>();
            _rulebases = new SerializableRulebases();

            DeserializeXml(basePath, projectName);
            _rulebases.VesselName = vesselName;
            _rulebases.FrameNumber = frameNumber;
        }

        /// <summary>
        /// Sets every public bool field of the object back to false; a null object is ignored.
        /// </summary>
        public static void ResetExecutedRules(object rules) {
            if (rules == null) {
                return;
            }
            var fields = rules.GetType().GetFields().Where(f => f.FieldType == typeof(bool));
            foreach (var field in fields) {
                if ((bool)field.GetValue(rules)) {
                    field.SetValue(rules, false);
                }
            }
        }

        /// <summary>
        /// Only fields whose value is true are passed on, with the field name as the rule key.
        /// </summary>
        public void AddExecutedRules(object rules) {
            var fields = rules.GetType().GetFields().Where(f => f.FieldType == typeof(bool));
            foreach (var field in fields) {
                if ((bool)field.GetValue(rules)) {
                    AddExecutedRule(field.Name);
                }
            }
        }

        /// <summary>
        /// Example: field "RB1_Rule_1_2_Executed" checked against rulebase "RB1" becomes
        /// "rule_1_2", and a rule named "Rule_1.2" normalizes to the same string, so that rule is
        /// flagged.
        /// </summary>
        public void AddExecutedRule(string fieldName) {
            if (fieldName.Contains("_Executed")) {
                fieldName = fieldName.Replace("_Executed", string.Empty);
            }

            var isFound = false;
            foreach (var rulebase in _rulebases.Rulebases) {
                // Rules already flagged or marked ignored are skipped, so a repeated call does not
                // record the same rule twice.
                foreach (var rule in rulebase.Rules.Where(r => r.Executed == false && r.IsIngored() == false)) {
                    var currentRuleName = fieldName;
                    // The rulebase prefix is stripped only when the field name contains this
                    // rulebase's name; the changed name is local to this rule's check.
                    if (currentRuleName.Contains(rulebase.RulebaseName)) {
                        currentRuleName = currentRuleName.Replace(rulebase.RulebaseName + "_", string.Empty);
                    }
                    currentRuleName = currentRuleName.ToLower();
                    // Rule names lose every character other than letters, digits, underscore and
                    // dot, then dots become underscores and everything is lower-cased, mirroring
                    // the field naming.
                    var rname = Regex.Replace(rule.Name, "[^a-zA-Z0-9_.]+", "", RegexOptions.Compiled);
                    rname = rname.Replace(".", "_");
                    rname = rname.ToLower();

                    if (currentRuleName.Equals(rname)) {
                        rule.Executed = true;
                        _executedRulesNames.Add(rule.Name);
                        if (rule.Source != null) {
                            _executedRulesSources.Add(rule.Source);
                        }
                        isFound = true;
                        // Only the first match is flagged; this break and the one below end both
                        // loops.
                        break;
                    }
                }
                if (isFound) {
                    break;
                }
            }
        }

        /// <summary>
        /// Each recorded source is split on spaces and only tokens containing "Pt" are parsed; for
        /// example "Pt3.Ch2.Sec4.A12" splits into four parts and becomes one Source. Tokens that
        /// CreateSource rejects are dropped.
        /// </summary>
        public List<string> GetSourcesForReport() {
            var sources = new List<Source>();
            foreach (var e in _executedRulesSources) {
                var elements = e.Split(' ');
                foreach (var i in elements) {
                    if (i.Contains("Pt")) {
                        var splittedElements = i.Split('.');

                        var source = CreateSource(splittedElements);
                        if (source != null) {
                            sources.Add(source);
                        }
                    }
                }
            }
            return PreapreReportEntries(sources);
        }

        public void GenerateExecutedReport(RevisionManager manager, string basePath, string projectName, string vesselId, string reportPath, string frameNumber) {
            var generator = new RulebaseReportHelper();
            generator.GenerateReportWithExecutedRules(projectName, reportPath, vesselId, frameNumber, _rulebases, manager);
        }

        #region private part

        /// <summary>
        /// Replaces _rulebases with the object read from basePath/Rules/projectName.rulebase.
        /// </summary>
        private void DeserializeXml(string basePath, string projectName) {
            var helper = new RulebaseSerializationHelper();
            _rulebases = helper.DeserializeRules(basePath, projectName);
        }

        /// <summary>
        /// Accepts exactly four dot-separated parts in the order Part (contains "Pt"), Chapter
        /// ("Ch"), Section ("Sec" or "Sc") and point; any mismatch returns null. Each accepted part
        /// is also added once to its distinct list.
        /// </summary>
        private Source CreateSource(string[] elements) {
            if (elements.Length == 4) {
                var source = new Source();
                if (elements[0].Contains("Pt")) {
                    source.Part = elements[0];
                    if (!_parts.Contains(elements[0])) {
                        _parts.Add(elements[0]);
                    }
                } else {
                    return null;
                }
                if (elements[1].Contains("Ch")) {
                    source.Chapter = elements[1];
                    if (!_chapters.Contains(elements[1])) {
                        _chapters.Add(elements[1]);
                    }
                } else {
                    return null;
                }
                if (elements[2].Contains("Sec") || elements[2].Contains("Sc")) {
                    source.Section = elements[2];
                    if (!_sections.Contains(elements[2])) {
                        _sections.Add(elements[2]);
                    }
                } else {
                    return null;
                }
                // For "A12", trimming spaces, dots and commas leaves "A12", giving letter "A" and
                // number 12. A number that fails to parse or equals 0 rejects the source.
                if (elements[3].Length > 1) {
                    var pointlet = elements[3].Trim(' ', '.', ',');
                    source.PointLetter = pointlet.Substring(0, 1);
                    if (!_letters.Contains(source.PointLetter)) {
                        _letters.Add(source.PointLetter);
                    }
                    int n;
                    int.TryParse(pointlet.Substring(1), out n);
                    if (n != 0) {
                        source.PointNumber = n;
                    } else {
                        return null;
                    }
                } else {
                    return null;
                }
                return source;
            }
            return null;
        }

        /// <summary>
        /// Sorting first means each key's numbers are added in ascending order with duplicates
        /// dropped, which the range step below relies on.
        /// </summary>
        private static List<string> PreapreReportEntries(List<Source> sources) {
            sources = sources.OrderBy(o => o.Part).ThenBy(o => o.Chapter).ThenBy(o => o.Section).
                ThenBy(o => o.PointLetter).ThenBy(o => o.PointNumber).ToList();

            var reportEntries = new Dictionary<string, List<int>>();

            foreach (var source in sources) {
                // The key is everything except the number, for example "Pt3.Ch2.Sec4.A".
                var constantPart = source.GetConstantPart();
                if (!reportEntries.ContainsKey(constantPart)) {
                    reportEntries.Add(constantPart, new List<int> {source.PointNumber });
                } else {
                    if (!reportEntries[constantPart].Contains(source.PointNumber)) {
                        reportEntries[constantPart].Add(source.PointNumber);
                    }
                }
            }

            var result = new List<string>();

            // Consecutive numbers collapse into ranges: 1,2,3,5,7,8 writes "1-3" when 5 breaks the
            // run, "5" when 7 breaks it, and "7-8" after the loop, giving "Pt3.Ch2.Sec4.A
            // 1-3,5,7-8".
            foreach (var e in reportEntries) {
                var previousIndex = 0;
                var currentIndex = 0;

                var resultSource = new List<string>();

                foreach (var value in e.Value) {
                    // A currentIndex of 0 marks the first value; this holds because CreateSource
                    // never keeps a point number of 0.
                    if (currentIndex > 0) {
                        if (value - currentIndex == 1) {
                            currentIndex = value;
                        } else {
                            if (previousIndex != currentIndex) {
                                resultSource.Add( previousIndex + "-" + currentIndex);
                            } else {
                                resultSource.Add( previousIndex.ToString(CultureInfo.InvariantCulture));
                            }
                            previousIndex = value;
                            currentIndex = value;
                        }
                    } else {
                        previousIndex = value;
                        currentIndex = value;
                    }
                }

                // Flushes the last open run, which the loop writes only when a later gap appears.
                if (previousIndex != currentIndex) {
                    resultSource.Add( previousIndex + "-" + currentIndex);
                } else {
                    resultSource.Add( previousIndex.ToString(CultureInfo.InvariantCulture));
                }

                result.Add(e.Key + " " + string.Join(",", resultSource.ToArray()));
            }

            return result;
        }

        /// <summary>
        /// Returns the Source of the first rule across all rulebases whose name matches exactly, or
        /// an empty string when none does.
        /// </summary>
        private static string ReturnSource(string name, SerializableRulebases rulebases) {
            foreach (var rulebase in rulebases.Rulebases) {
                foreach (var rule in rulebase.Rules) {
                    if (rule.Name.Equals(name)) {
                        return rule.Source;
                    }
                }
            }
            return String.Empty;
        }
        #endregion
    }

    public class Source
    {
        public string Part { get; set; }
        public string Chapter { get; set; }
        public string Section { get; set; }
        public string PointLetter { get; set; }
        public int PointNumber { get; set; }

        /// <summary>
        /// Joins every field except PointNumber with dots, so sources differing only in number
        /// share one report line.
        /// </summary>
        public string GetConstantPart() {
            return Part + "." + Chapter + "." + Section + "." + PointLetter;
        }
    }
}
