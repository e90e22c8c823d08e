/*
 * Builds named groups from a list of parsed functions. ga_group_create registers an empty Group
 * under its first argument. ga_group_entity_add then parses its second argument, a space-separated
 * list of type words and ids, into node or element ranges. Calls must come in order, because
 * adding to a group that was never created throws. Results collect in one dictionary that is
 * shared across DetectGroups calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace GALDALOR.Sesam.Converters.Ses {
    public class GroupDetector {
        #region Private Attributes

        /// <summary>
        /// Matches an optionally quoted id, "12", or range, "3:7". The begin digits are required,
        /// while the colon and end digits are optional.
        /// </summary>
        private readonly Regex detectRegex =
            new Regex(@"\""?\s*(?<begin>[0-9]+){1}:?(?<end>[0-9]+)?\s*\""?", RegexOptions.Compiled);

        /// <summary>
        /// Keyed by the exact group name from the first argument. A second ga_group_create with the
        /// same name makes Dictionary.Add throw.
        /// </summary>
        private readonly Dictionary<string, Group> groupsDetected = new Dictionary<string, Group>();

        #endregion Private Attributes

        #region Public Attributes

        public Dictionary<string, Group> GroupsDetected {
            get {
                return this.groupsDetected;
            }
        }

        #endregion Public Attributes

        #region Public Methods

        /// <summary>
        /// Functions are handled in list order. Names are compared trimmed and case-insensitively,
        /// and other function names are skipped. Returns the same dictionary instance each time.
        /// </summary>
        public Dictionary<string, Group> DetectGroups(IList<Function> functions) {
            foreach (Function function in functions) {
                if (FunctionNameIs(function, "ga_group_create")) {
                    this.CreateGroup(function);
                } else if (FunctionNameIs(function, "ga_group_entity_add")) {
                    this.AddEntitiesToGroup(function);
                }
            }
            return this.GroupsDetected;
        }

        #endregion Public Methods

        #region Private Methods

        private void AddEntitiesToGroup(Function function) {
            var groupName = function.Args.First().Value;

            Group group;
            if (this.GroupsDetected.TryGetValue(groupName, out group)) {
                // Splitting on single spaces leaves empty entries wherever spaces repeat. The loop
                // skips those entries.
                var groupEnities = function.Args[1].Value.Split(' ');
                // Ids before any Node or Element word keep type None. SaveRange sends them to the
                // element lists.
                var entityType = EntityType.None;
                foreach (var entityId in groupEnities) {
                    if (entityId == string.Empty)
                        continue;

                    // A word containing Node or Element switches the type for every id after it,
                    // until the next such word.
                    if (entityId.IndexOf("Node", StringComparison.Ordinal) > -1) {
                        entityType = EntityType.Node;
                        continue;
                    } else if (entityId.IndexOf("Element", StringComparison.Ordinal) > -1) {
                        entityType = EntityType.Element;
                        continue;
                    }

                    var m = detectRegex.Match(entityId);
                    if (m.Success) {
                        SaveRange(m, entityType, group);
                    }
                }
                return;
            }

            throw new ArgumentException(string.Format("Error during parsing of ses file. ga_group_create has not been called before ga_group_entity_add."));
        }

        private enum EntityType { Node, Element, None };

        /// <summary>
        /// For "3:7" as a node, 3 goes to Node1 and 7 to Node2. For "5", 5 goes to both lists.
        /// Either way Node1/Node2 or Eid1/Eid2 stay paired by index. int.Parse throws on digit runs
        /// too large for an int.
        /// </summary>
        private static void SaveRange(Match m, EntityType entityType, Group detectedGroup) {
            if (m.Groups["begin"].Success) {
                int begin = int.Parse(m.Groups["begin"].Value);

                if (entityType == EntityType.Node) {
                    detectedGroup.Node1.Add(begin);
                    if (!m.Groups["end"].Success) {
                        detectedGroup.Node2.Add(begin);
                    }
                } else {
                    detectedGroup.Eid1.Add(begin);
                    if (!m.Groups["end"].Success) {
                        detectedGroup.Eid2.Add(begin);
                    }
                }
            }
            if (m.Groups["end"].Success) {
                int end = int.Parse(m.Groups["end"].Value);
                if (entityType == EntityType.Node) {
                    detectedGroup.Node2.Add(end);
                } else {
                    detectedGroup.Eid2.Add(end);
                }
            }
        }

        private void CreateGroup(Function function) {
            var group = new Group(function.Args.First().Value);
            // The group name is both the key and Group.Name.
            this.GroupsDetected.Add(function.Args.First().Value, group);
        }

        private static bool FunctionNameIs(Function function, string functionName) {
            // Trims the parsed name and compares it to the literal with the invariant culture,
            // ignoring case.
            return function.Name.Trim().Equals(functionName, StringComparison.InvariantCultureIgnoreCase);
        }

        #endregion Private Methods
    }
}
