/*
 * Checks rule tables in two ways: an XML file against an XSD schema embedded in the assembly, and
 * an in-memory Table by asking each of its parts to validate itself. ValidateXML loads the schema
 * through GetEmbeddedXSD, then reads the whole file through a validating reader, collecting every
 * schema message rather than stopping at the first. ValidateRuleTable runs every check even after
 * one fails, logging each error against the table, and ends with a single success or failure
 * entry. ValidatePredicate walks a predicate tree down to its atomic expressions, and
 * ValidateExpression checks that each variable those expressions use is declared in the table.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules.Design
{
   
    /// <summary>
    /// Has only static members, so it is used without creating an instance.
    /// </summary>
    public abstract class RuleTableValidator
    {
        #region Public Methods and Operators
        /// <summary>
        /// Returns false and puts all schema messages, one per line, in validationMsg; when the
        /// file is valid, validationMsg stays empty. XML that is not well-formed throws from Load
        /// instead of being reported through the handler.
        /// </summary>
        public static bool ValidateXML(string path, out string validationMsg)
        {
            bool result = true;
            validationMsg = string.Empty;

            XmlSchemaSet schemaSet = new XmlSchemaSet();
            XmlReader reader = GetEmbeddedXSD();
            // A null target namespace makes the set take the namespace declared inside the schema
            // itself.
            schemaSet.Add(null, reader);

            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ValidationType = ValidationType.Schema;
            settings.Schemas = schemaSet;
            string msg = string.Empty;
            // With a handler attached, schema errors no longer throw; each one clears result and
            // appends its message, so a file with two schema errors yields two lines in msg.
            settings.ValidationEventHandler += delegate(object o, ValidationEventArgs e)
            {
                result = false;
                msg += e.Message + Environment.NewLine;
            };

            XmlReader validating = XmlReader.Create(path, settings);

            XmlDocument document = new XmlDocument();
            // Loading drives the reader through every node, which is what triggers validation; the
            // loaded document is not used afterwards.
            document.Load(validating);
            validating.Close();
            if (!result)
                validationMsg = msg;
            return result;
        }

        /// <summary>
        /// Every check runs even after an earlier failure, so one pass logs all problems; the
        /// result is true only if every check passes. For example, a table with no consequent and
        /// one bad row logs both errors plus the final failure line and returns false.
        /// </summary>
        public static bool ValidateRuleTable(Table ruleTable)
        {
            bool valid = true;
            LogUtility.Log(string.Format("Starting validation of rule table {0} on {1}.", ruleTable.Name, DateTime.Now),              
                 TraceLevel.Verbose , ruleTable);

            // A missing consequent is reported here and its own Validate is skipped, since there
            // is nothing to call it on.
            if (ruleTable.NamedConsequent == null)
            {
                valid = false;
                LogUtility.Error(string.Format("ERROR: Table {0}: Rule table has no consequent", ruleTable.Name),                     
                    ruleTable);
            }
            else
            {
                if (!ruleTable.NamedConsequent.Validate(null))
                {
                    valid = false;
                    LogUtility.Error(string.Format("ERROR: Table {0}: Invalid consequent {1}", ruleTable.Name, ruleTable.ConsequentString),                      
                         ruleTable);
                }
            }

            foreach (Vardec vardec in ruleTable.Variables.Values)
            {
                if (!RulebaseValidator.ValidateVariable(vardec))
                {
                    valid = false;
                    LogUtility.Error(string.Format("ERROR: Table {0}: Error in variable {1}", ruleTable.Name, vardec.VarName),                        
                        ruleTable);
                }
            }

            foreach (Row row in ruleTable.Rows)
            {
                if (!row.Validate())
                {
                    valid = false;
                    LogUtility.Error(string.Format("ERROR: Table {0}: Error in row", ruleTable.Name), 
                         ruleTable);
                }
            }

            foreach (Column column in ruleTable.Columns)
            {
                if (!column.Validate())
                {
                    valid = false;
                    LogUtility.Error(string.Format("ERROR: Table {0}: Error in column", ruleTable.Name),
                        ruleTable);
                }
            }

            foreach (CellRule cellRule in ruleTable.CellRules)
            {
                if (!cellRule.Validate(ruleTable))
                {
                    valid = false;
                    LogUtility.Error(string.Format("ERROR: Table {0}: Invalid CellRule in cell range {1}", ruleTable.Name, cellRule.CellRange),                         
                        ruleTable);
                }
            }

            foreach (Premise premise in ruleTable.ColumnPremises)
            {
                if (!premise.Validate(ruleTable))
                {
                    valid = false;
                    LogUtility.Error(string.Format("ERROR: Table {0}: Invalid column premise in cell range {1}", ruleTable.Name, premise.CellRange),
                        ruleTable);
                }
            }

            List<string> ambigiousRowPremiseConditions;
            // Ambiguous row premise conditions come back through the out list, and each one is
            // logged as its own error before the premises are checked one by one below.
            if (!ruleTable.ValidateRowPremises(out ambigiousRowPremiseConditions))
            {
                valid = false;
                foreach (string row in ambigiousRowPremiseConditions)
                {
                    LogUtility.Error(string.Format("ERROR: Table {0}: Invalid row premises ({1})", ruleTable.Name, row),
                         ruleTable);
                }
            }

            foreach (Premise premise in ruleTable.RowPremises)
            {
                if (!premise.Validate(ruleTable))
                {
                    valid = false;
                    LogUtility.Error(string.Format("ERROR: Table {0}: Invalid row premise in cell range {1}", ruleTable.Name, premise.CellRange),
                         ruleTable);
                }
            }

            // Text panels are checked as cell ranges on their own, without reference to the table.
            foreach (CellRange textPanel in ruleTable.TextPanels)
            {
                if (!textPanel.Validate())
                {
                    valid = false;
                    LogUtility.Error(string.Format("ERROR: Table {0}: Invalid text panel in cell range {1}", ruleTable.Name, textPanel),
                        ruleTable);
                }
            }

            LogUtility.Log(string.Format(
                                     "Ending validation of rule table {0} on {1}.", ruleTable.Name, DateTime.Now),
                                 TraceLevel.Verbose , 
                                 ruleTable);
            // The summary is logged once, after all checks, at Info level on success and as an
            // error on failure.
            if (valid)
            {
                LogUtility.Log(string.Format(
                                         "SUCCESS: Table {0}: Validation OK.",
                                         ruleTable.Name), TraceLevel.Info, ruleTable);
            }
            else
            {
                LogUtility.Error(string.Format("ERROR: Table {0}: Rule table validation failed",
                                             ruleTable.Name), ruleTable);
            }

            return valid;
        }

        /// <summary>
        /// An atomic predicate is checked against the table; any other predicate combines its
        /// children with &amp;=, so every child is still checked and logged after one fails. Null
        /// or empty ChildPredicates leave the result true.
        /// </summary>
        public static bool ValidatePredicate(Table table, IPredicate predicate)
        {
            bool result = true;
            if (predicate is AtomicPredicate)
            {
                AtomicPredicate a = predicate as AtomicPredicate;
                result = ValidateExpression(table, a.Expression);
            }
            else
            {
                if (predicate.ChildPredicates != null)
                {
                    foreach (IPredicate p in predicate.ChildPredicates)
                    {
                        result &= ValidatePredicate(table, p);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// With a null table no variable is checked and the result is true; otherwise each variable
        /// missing from the table is logged separately, so an expression with two unknown variables
        /// gives two errors.
        /// </summary>
        public static bool ValidateExpression(Table table, IExpression expression)
        {
            bool result = true;
            if (table != null)
            {
                foreach (string var in expression.Variables)
                {
                    if (!table.HasVariable(var))
                    {
                        result = false;
                        LogUtility.Error(
                            string.Format(
                                "ERROR: Expression {0} failed to validate in the context of table {1}. Variable {2} is not found in scope of this table.",
                                expression.Expression, table.Name, var),
                           table);
                    }
                }
            }

            return result;
        }
        #endregion
        #region Other Methods


        /// <summary>
        /// The resource name must match the embedded XSD's full manifest name; if the resource is
        /// absent an ApplicationException is thrown, which ValidateXML does not catch.
        /// </summary>
        private static XmlReader GetEmbeddedXSD()
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            const string fn = "GALDALOR.BRIX.Rules.Design.Tables.RuleTable.xsd";
            Stream stream = asm.GetManifestResourceStream(fn);
            if (stream == null)
            {
                throw new ApplicationException("Could not find the embedded resource '" + fn + "'");
            }
            TextReader tr = new StreamReader(stream);
            return new XmlTextReader(tr);
        }
        #endregion
    }
}
