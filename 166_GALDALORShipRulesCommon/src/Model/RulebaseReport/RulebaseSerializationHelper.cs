/*
 * Writes rulebases to XML files and reads them back with XmlSerializer, using
 * SerializableRulebases as the root type. SerializeRules converts live Rulebase objects into the
 * serializable model and stores it under basePath/Rules/<name>.rulebase, the same path
 * DeserializeRules reads. SerializeDirectly and DeserializeToObject work on an already built model
 * and any file path. Both write paths delete an existing file and create a missing directory
 * before writing.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using GALDALOR.BRIX.Rules;
using GALDALOR.ShipRules.Common.Model;
using GALDALOR.ShipRules.Common.Model.RulebaseReport.SerializableRules;
using GALDALOR.ShipRules.Common.Model.Revisions;

namespace GALDALOR.ShipRules.Common.Model.RulebaseReport {
    public class RulebaseSerializationHelper {
        /// <summary>
        /// The file is named after name, so DeserializeRules must later be given the same value as
        /// projectName to find it.
        /// </summary>
        public void SerializeRules(string name, string rootDirectory,
            IEnumerable<KeyValuePair<string, Rulebase>> rulebases, RevisionManager manager) {
            var file = CreateRulesFilePath(rootDirectory, name);
            if (File.Exists(file)) {
                File.Delete(file);
            }

            var path = Path.GetDirectoryName(file);
            // Path.GetDirectoryName can return null for a root path, hence the check before
            // creating the directory.
            if (path != null && !Directory.Exists(path)) {
                Directory.CreateDirectory(path);
            }

            Serialize(file, name, rulebases);
        }

        public void SerializeDirectly(string file, SerializableRulebases rulebases) {
            if (File.Exists(file)) {
                File.Delete(file);
            }

            var path = Path.GetDirectoryName(file);
            if (path != null && !Directory.Exists(path)) {
                Directory.CreateDirectory(path);
            }

            Serialize(file, rulebases);
        }

        public SerializableRulebases DeserializeRules(string basePath, string projectName) {
            var result = Deserialize(basePath, projectName);
            return result;
        }

        private static string CreateRulesFilePath(string basePath, string projectName) {
            return Path.Combine(new[] { basePath, "Rules", projectName + ".rulebase" });
        }

        public static string ExposeRulesFileDirectory(string basePath) {
            return Path.Combine(new[] { basePath, "Rules" });
        }

        /// <summary>
        /// Copies each rule's name, source, revision id and consequent display string; Executed
        /// starts false, so a freshly written file records no executed rules. VesselName,
        /// FrameNumber and GlobalRevisionName are not set here.
        /// </summary>
        private static SerializableRulebases GenerateModel(string name, IEnumerable<KeyValuePair<string, Rulebase>> rulebases) {
            var file = new SerializableRulebases {
                ProjectName = name,
                Rulebases = new List<SerializableRulebase>()
            };

            foreach (var item in rulebases) {
                var rulebase = new SerializableRulebase {
                    RulebaseName = item.Value.Name,
                    Rules = new List<SerializableRule>()
                };

                foreach (var r in item.Value.Rules) {
                    var rule = new SerializableRule {
                        Name = r.Name,
                        Source = r.Source,
                        RuleRevisionId = r.RevisionId,
                        RuleConsequent = r.ConsequentDisplayString,
                        Executed = false
                    };
                    rulebase.Rules.Add(rule);
                }
                file.Rulebases.Add(rulebase);
            }
            return file;
        }

        private static void Serialize(string file, string name, IEnumerable<KeyValuePair<string, Rulebase>> rulebases) {
            var serializer = new XmlSerializer(typeof(SerializableRulebases));
            // Disposing the writer flushes the XML to the file before the method returns.
            using (var writer = new StreamWriter(file)) {
                serializer.Serialize(writer, GenerateModel(name, rulebases));
            }
        }

        private static void Serialize(string file, SerializableRulebases rulebases) {
            var serializer = new XmlSerializer(typeof(SerializableRulebases));
            using (var writer = new StreamWriter(file)) {
                serializer.Serialize(writer, rulebases);
            }

        }

        /// <summary>
        /// A missing file makes the StreamReader constructor throw, so a load through
        /// RuleReferenceHelper.Initialize fails at that point.
        /// </summary>
        private static SerializableRulebases Deserialize(string basePath, string projectName) {
            var file = CreateRulesFilePath(basePath, projectName);

            SerializableRulebases result;
            var serializer = new XmlSerializer(typeof(SerializableRulebases));
            using (var reader = new StreamReader(file)) {
                result = (SerializableRulebases)serializer.Deserialize(reader);
            }
            return result;
        }

        /// <summary>
        /// Reads the given path as-is, without adding the Rules folder or the extension.
        /// </summary>
        public SerializableRulebases DeserializeToObject(string path) {
            SerializableRulebases result;
            var serializer = new XmlSerializer(typeof(SerializableRulebases));
            using (var reader = new StreamReader(path)) {
                result = (SerializableRulebases)serializer.Deserialize(reader);
            }
            return result;
        }
    }
}
