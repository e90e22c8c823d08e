/*
 * Describes, as plain data, which result tables and unit metadata tables make up each
 * calculation's viewable results, arranged as a tree of nodes. DefaultList and MessageList build
 * fixed definitions in code and choose them by the ship data. WriteXml and ReadXML move a whole
 * list to and from an XML file with XmlSerializer. Each ResultDefinition names a calculation and
 * holds top-level ResultTreeNodes, and each node points to a table path and a meta path and may
 * hold child nodes. Callers can walk from an aggregated view down to per-position and per-check
 * tables, and lookups by name are linear and return the first match.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.Calculations
{
    /// <summary>
    /// A list of definitions with name lookups added; because it derives from List, XmlSerializer
    /// writes and reads it as a sequence of ResultDefinition elements.
    /// </summary>
    public class ResultDefinitionList : List<ResultDefinition>
    {
        /// <summary>
        /// Yields each definition's name lazily in list order, including duplicates and null names.
        /// </summary>
        public IEnumerable<string> AvailableCalculationNames()
        {
            foreach (var resultDef in this)
            {
                yield return resultDef.Name;

            }
        }
        
        /// <summary>
        /// Returns the first definition whose Name equals the argument exactly, or null when none
        /// does; the int indexer inherited from List still works alongside it.
        /// </summary>
        public ResultDefinition this[string name]
        {
            get
            {
                foreach (var resultDef in this)
                {
                    if (resultDef.Name == name)
                        return resultDef;
                }
                return null;
            }
        }

        /// <summary>
        /// With no ship data, or ship data for which Is1A1 returns true, the list holds two
        /// definitions, MELVENIX Prescriptive and UltimateStrengthCheck; for any other ship data it
        /// is empty. Braced tokens such as {csid}, {xposmm} and {#} are stored in the strings as
        /// written and are not filled in here.
        /// </summary>
        public static ResultDefinitionList DefaultList(CsisShipData shipData = null)
        {
            var result = new ResultDefinitionList();

            // Is1A1 is only called when shipData is not null, because the null test comes first
            // and || stops there.
            if (shipData == null || shipData.Is1A1())
            {
                // Four top-level branches, one per member kind: plates, longitudinal stiffeners,
                // transverse stiffeners and main frames. Each branch has an aggregated table over
                // all positions, one per-position summary child, and one leaf per check under that
                // child.
                result.Add(new ResultDefinition
                {
                    Name = "MELVENIX Prescriptive",
                    Class = RuleCategories.DNVmax.ToString(),
                    Nodes = new[]
                    {
                        new ResultTreeNode
                        {
                            // The aggregated table path has {csid} but no {xposmm}, as it spans
                            // all positions; its children add {xposmm} for a single position.
                            Name = "Plates, All positions",
                            ObjectType = "Plate",
                            Table = "/Summary/{csid}/AggregatedPlateSummary",
                            Meta = "/Summary/MetaDataTables/metaAggrPlateSummary",
                            Children = new[]
                            {
                                new ResultTreeNode
                                {
                                    // Plates get three checks, minimum thickness, yielding and
                                    // buckling, and no fatigue leaf.
                                    Name = "plate summary {#}",
                                    ObjectType = "Plate",
                                    Table = "/Summary/{csid}/{xposmm}/PlateSummary",
                                    Meta = "/Summary/MetaDataTables/metaPlateSummary",
                                    Children = new[]
                                    {
                                        new ResultTreeNode
                                        {
                                            // Leaves set no Children, so that property is null on
                                            // them rather than an empty array.
                                            Name = "Minimum thickness",
                                            ObjectType = "Plate",
                                            Table = "/MinThickness/{csid}/{xposmm}/Plates",
                                            Meta = "/MinThickness/MetaDataTables/metaPlates"
                                        },

                                        new ResultTreeNode
                                        {
                                            Name = "Yielding",
                                            ObjectType = "Plate",
                                            Table = "/Yielding/{csid}/{xposmm}/Highest_t_req_plates",
                                            Meta = "/Yielding/MetaDataTables/metaHighest_t_req_plates"
                                        },

                                        new ResultTreeNode
                                        {
                                            Name = "Buckling",
                                            ObjectType = "Plate",
                                            Table = "/Buckling/{csid}/{xposmm}/PlateBucklingAggregated",
                                            Meta = "/Buckling/MetaDataTables/metaPlateBucklingAggregated"
                                        },
                                    }
                                }
                            }
                        },

                        new ResultTreeNode
                        {
                            Name = "Stiffeners, All positions",
                            ObjectType = "Stiffener",
                            Table = "/Summary/{csid}/AggregatedStiffenerSummary",
                            Meta = "/Summary/MetaDataTables/metaAggrStiffenerSummary",
                            Children = new[]
                            {
                                new ResultTreeNode
                                {
                                    // Stiffeners add a fourth leaf for fatigue, read from the
                                    // Prescriptive_Fatigue tables.
                                    Name = "stiffener summary {#}",
                                    ObjectType = "Stiffener",
                                    Table = "/Summary/{csid}/{xposmm}/StiffenerSummary",
                                    Meta = "/Summary/MetaDataTables/metaStiffenerSummary",
                                    Children = new[]
                                    {
                                        new ResultTreeNode
                                        {
                                            // Each leaf's Meta path lies under its own check's
                                            // MetaDataTables folder, not under Summary.
                                            Name = "Minimum thickness",
                                            ObjectType = "Stiffener",
                                            Table = "/MinThickness/{csid}/{xposmm}/Stiffeners",
                                            Meta = "/MinThickness/MetaDataTables/metaStiffeners"
                                        },

                                        new ResultTreeNode
                                        {
                                            Name = "Yielding Z req.",
                                            ObjectType = "Stiffener",
                                            Table = "/Yielding/{csid}/{xposmm}/Highest_Z_req_stiffeners",
                                            Meta = "/Yielding/MetaDataTables/metaHighest_Z_req_stiffeners"
                                        },

                                        new ResultTreeNode
                                        {
                                            Name = "Buckling",
                                            ObjectType = "Stiffener",
                                            Table = "/Buckling/{csid}/{xposmm}/Stiffeners",
                                            Meta = "/Buckling/MetaDataTables/metaStiffenersBuckling"
                                        },

                                        new ResultTreeNode
                                        {
                                            Name = "Fatigue Z req.",
                                            ObjectType = "Stiffener",
                                            Table = "/Prescriptive_Fatigue/{csid}/{xposmm}/Stiffeners",
                                            Meta = "/Prescriptive_Fatigue/MetaDataTables/metaStiffeners"
                                        },
                                    }
                                },
                            }
                        },

                        new ResultTreeNode
                        {
                            Name = "Trv. Stiffeners, All positions",
                            ObjectType = "TrvStiffener",
                            Table = "/Summary/{csid}/AggregatedTRVStiffenerSummary",
                            Meta = "/Summary/MetaDataTables/metaAggrTRVStiffenerSummary",
                            Children = new[]
                            {
                                new ResultTreeNode
                                {
                                    // Transverse stiffeners, like plates, have three checks and no
                                    // fatigue leaf.
                                    Name = "stiffener summary {#}",
                                    ObjectType = "TrvStiffener",
                                    Table = "/Summary/{csid}/{xposmm}/TrvStiffenerSummary",
                                    Meta = "/Summary/MetaDataTables/metaTRVStiffenerSummary",
                                    Children = new[]
                                    {
                                        new ResultTreeNode
                                        {
                                            Name = "Minimum thickness",
                                            ObjectType = "TrvStiffener",
                                            Table = "/MinThickness/{csid}/{xposmm}/TransverseStiffeners",
                                            Meta = "/MinThickness/MetaDataTables/metaTransverseStiffeners"
                                        },

                                        new ResultTreeNode
                                        {
                                            Name = "Yielding Z req.",
                                            ObjectType = "TrvStiffener",
                                            Table = "/Yielding/{csid}/{xposmm}/Highest_Z_req_TrvStiffeners",
                                            Meta = "/Yielding/MetaDataTables/metaHighest_Z_req_TrvStiffeners"
                                        },

                                        new ResultTreeNode
                                        {
                                            Name = "Buckling",
                                            ObjectType = "TrvStiffener",
                                            Table = "/Buckling/{csid}/{xposmm}/TRVStiffenersBucklingAggregated",
                                            Meta = "/Buckling/MetaDataTables/metaTRVStiffenersBucklingAggregated"
                                        },
                                    }
                                },
                            }
                        },

                        new ResultTreeNode
                        {
                            Name = "Main frames, All positions",
                            ObjectType = "TrvStiffener",
                            Table = "/Summary/{csid}/AggregatedMainFrameSummary",
                            Meta = "/Summary/MetaDataTables/metaAggrMainFrameSummary",
                            Children = new[]
                            {
                                new ResultTreeNode
                                {
                                    // Main frames reuse the TrvStiffener object type but have
                                    // their own tables, and, like longitudinal stiffeners, they
                                    // include a fatigue leaf.
                                    Name = "stiffener summary {#}",
                                    ObjectType = "TrvStiffener",
                                    Table = "/Summary/{csid}/{xposmm}/MainFrameSummary",
                                    Meta = "/Summary/MetaDataTables/metaMainFrameSummary",
                                    Children = new[]
                                    {
                                        new ResultTreeNode
                                        {
                                            Name = "Minimum thickness",
                                            ObjectType = "TrvStiffener",
                                            Table = "/MinThickness/{csid}/{xposmm}/MainFrame",
                                            Meta = "/MinThickness/MetaDataTables/metaMainFrame"
                                        },

                                        new ResultTreeNode
                                        {
                                            Name = "Yielding Z req.",
                                            ObjectType = "TrvStiffener",
                                            Table = "/Yielding/{csid}/{xposmm}/Highest_Z_req_MainFrame",
                                            Meta = "/Yielding/MetaDataTables/metaHighest_Z_req_MainFrame"
                                        },

                                        new ResultTreeNode
                                        {
                                            Name = "Buckling",
                                            ObjectType = "TrvStiffener",
                                            Table = "/Buckling/{csid}/{xposmm}/MainFrameBucklingAggregated",
                                            Meta = "/Buckling/MetaDataTables/metaMainFrameBucklingAggregated",
                                        },

                                        new ResultTreeNode
                                        {
                                            Name = "Fatigue Z req.",
                                            ObjectType = "TrvStiffener",
                                            Table = "/Prescriptive_Fatigue/{csid}/{xposmm}/MainFrame",
                                            Meta = "/Prescriptive_Fatigue/MetaDataTables/metaMainFrame"
                                        },
                                    }
                                },
                            }
                        },

                    }
                });

                // The second definition, with one branch that holds per-position capacity tables
                // and load-condition tables.
                result.Add(new ResultDefinition()
                {
                    Name = "UltimateStrengthCheck",
                    Class = RuleCategories.DNVmax.ToString(),
                    Nodes = new[]
                    {
                        new ResultTreeNode
                        {
                            // Empty Table and Meta make this a grouping node that points at no
                            // table of its own.
                            Name = "Hull girder longitudinal strength-ULS",
                            ObjectType = "Stiffener",
                            Table = "",
                            Meta = "",
                            Children = new[]
                            {
                                new ResultTreeNode
                                {
                                    // The per-position node and both of its children, Ballast and
                                    // Full load, share one meta table.
                                    Name = "Cross section {#}",
                                    ObjectType = "Stiffener",
                                    Table = "/UltimateStrengthCheck/{csid}/{xposmm}/BucklingCapacity",
                                    Meta = "/UltimateStrengthCheck/MetaDataTables/PULSStiffener",
                                    Children = new[] {
                                    new ResultTreeNode {Name = "Ballast", ObjectType = "Stiffener",
                                        Table = "/UltimateStrengthCheck/{csid}/{xposmm}/BallastCondition", Meta = "/UltimateStrengthCheck/MetaDataTables/PULSStiffener"},
                                    new ResultTreeNode {Name = "Full load", ObjectType = "Stiffener",
                                        Table = "/UltimateStrengthCheck/{csid}/{xposmm}/FullLoadCondition", Meta = "/UltimateStrengthCheck/MetaDataTables/PULSStiffener"}
                                    }
                                }
                            }
                        },
                    }
                });
            }

            return result;
        }


        /// <summary>
        /// Builds the message definitions under the same ship-data rule as DefaultList: one
        /// MELVENIX Prescriptive definition with a single leaf node, or an empty list otherwise.
        /// Its name equals an entry in DefaultList, so if both were put in one list the name
        /// indexer would return only the earlier entry.
        /// </summary>
        public static ResultDefinitionList MessageList(CsisShipData shipData = null)
        {
            var result = new ResultDefinitionList();

            if (shipData == null || shipData.Is1A1())
            {
                result.Add(new ResultDefinition
                {
                    Name = "MELVENIX Prescriptive",
                    Class = RuleCategories.DNVmax.ToString(),
                    Nodes = new[]
                    {
                        new ResultTreeNode
                        {
                            // The node is typed Plate, and its table path is per position, with no
                            // aggregated parent above it.
                            Name = "Messages",
                            ObjectType = "Plate",
                            Table = "/Messages/{csid}/{xposmm}/Messages",
                            Meta = "/Messages/MetaDataTables/metaMessages",
                        },
                    }
                });

            }

            return result;
        }

        /// <summary>
        /// Serializes the whole list to the file, overwriting any existing file, as UTF-8 text
        /// through StreamWriter.
        /// </summary>
        public void WriteXml(string file)
        {
            var serializer = new XmlSerializer(typeof(ResultDefinitionList));
            TextWriter textWriter = new StreamWriter(file);
            serializer.Serialize(textWriter, this);
            textWriter.Close();
        }

        /// <summary>
        /// Deserializes a list written by WriteXml; if the file's root element does not map to
        /// ResultDefinitionList, Deserialize throws InvalidOperationException.
        /// </summary>
        public static ResultDefinitionList ReadXML(string file)
        {
            var serializer = new XmlSerializer(typeof(ResultDefinitionList));
            TextReader textReader = new StreamReader(file);
            var result = (ResultDefinitionList)serializer.Deserialize(textReader);

            textReader.Close();
            return result;
        }

    }

    /// <summary>
    /// One node of the result tree, used for both branches and leaves; it stores paths only, and
    /// nothing in it checks that the tables exist.
    /// </summary>
    public class ResultTreeNode
    {
        // This is the name of the aggregated node, e.g. Prestiffener values
        public string Name { get; set; }

        /// <summary>
        /// The values used in this file are Plate, Stiffener and TrvStiffener; main frames also use
        /// TrvStiffener.
        /// </summary>
        public string ObjectType { get; set; }

        // This is the containName tab, e.g. /Summary/{csid}/{xposmm}/AggregatedSummaryCSRHPrescriptive
        public string Table { get; set; }

        // This is the units.tab containing the unit table for aggregated values
        public string Meta { get; set; }

        // Optional children
        public ResultTreeNode[] Children { get; set; }
    }

    /// <summary>
    /// One calculation's entry in the tree; its Name is what the list's name indexer matches and
    /// what AvailableCalculationNames returns.
    /// </summary>
    public class ResultDefinition
    {
        // This name when it is presented in list of calculations to view and report
        public string Name { get; set; }

        // This is the rule calculation class, which implies that a report should be generated according to the rule
        public string Class { get; set; }

        // The actual nested nodes will be shown in grids when clicking the main name 
        public ResultTreeNode[] Nodes { get; set; }
    }
}
