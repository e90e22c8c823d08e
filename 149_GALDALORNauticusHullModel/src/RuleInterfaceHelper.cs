/*
 * Moves rule data between a seven-column string table (Interface, Class, Name, Type, DefaultValue,
 * Comment, Value) and the rule interfaces held by a RuleManager. CreateOrInitFromTable walks the
 * table by unique interface, then unique class, then property rows. With bCreate true it defines
 * interfaces, classes and public properties; with false it looks them up and writes each row's
 * Value into the context object for that class. CreateTableFromInterface goes the other way, and
 * UpdateRow overwrites a row found by Interface, Class and Name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GALDALOR.BRIX.Rules;
using GALDALOR.BRIX.Rules.Design;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using System.Globalization;

namespace GALDALOR.Nauticus.Hull.Model
{
    public class RuleInterfaceHelper
    {
        public static void CreateOrInitFromTable(RuleManager manager, DataTable table, bool bCreate)
        {
            // Unique names are gathered first, in order of first appearance, so an interface that
            // spans many rows is created or looked up once.
            List<string> interfaceNames = new List<string>();

            foreach (DataRow row in table.Rows)
            {
                string interfaceName = row[0] as string;
                AddUnicString(interfaceNames, interfaceName);
            }

            foreach (string interfaceName in interfaceNames)
            {
                RuleInterface ruleInterface = null;
                if (bCreate)
                {
                    ruleInterface = manager.AddInterface(interfaceName);
                }
                else
                {
                    ruleInterface = manager.GetInterface(interfaceName);
                }


                List<string> classNames = new List<string>();
                // Only this interface's rows are read, so class names are collected per interface.
                string selectString = "Interface = '" + EscapeFilterValue(interfaceName) + "'";
                DataRow[] rows = table.Select(selectString);
                if (rows.Length == 0)
                    continue;

                foreach (DataRow row in rows)
                {
                    string typeName = row[1] as string;
                    AddUnicString(classNames, typeName);
                }

                foreach (string className in classNames)
                {
                    RuleInterfaceClass interfaceClass = null;
                    if (bCreate)
                    {
                        interfaceClass = manager.AddInterfaceClass(ruleInterface, className);
                    }
                    else
                    {
                        interfaceClass = manager.GetInterfaceClass(ruleInterface, className);
                    }

                    CreateOrInitClassMembers(manager, table, ruleInterface, interfaceClass, className, bCreate);
                }
            }
        }

        public static void CreateOrInitClassMembers(RuleManager manager,
                                                        DataTable table,
                                                        RuleInterface ruleInterface,
                                                        RuleInterfaceClass interfaceClass,
                                                        string interfaceClassName, bool bCreate)
        {
            // Both interface and class must match, so a class named MainDim under another
            // interface contributes no rows here.
            string selectString = "Interface = '" + EscapeFilterValue(ruleInterface.Name) + "' AND Class = '" + EscapeFilterValue(interfaceClassName) + "'";
            DataRow[] rows = table.Select(selectString);
            if (rows.Length == 0)
                return;

            DynamicObjectAccessor accessor = null;
            // In init mode the context object is found or created under the class's short name,
            // for example MainDim, so classes with the same short name in different interfaces
            // share one context object.
            if (!bCreate)
                accessor = manager.NewOrExistingInterfaceClass(interfaceClass.FullTypeName, interfaceClassName);

            foreach (DataRow row in rows)
            {
                // Columns 2, 3 and 6 are Name, Type and Value; DefaultValue and Comment are not
                // read here.
                string name = row[2] as string;
                string typeName = row[3] as string;
                string value = row[6] as string;

                if (bCreate)
                {
                    manager.AddClassProperty(interfaceClass, name, typeName);
                }
                else
                {
                    double d;
                    // Value is parsed with any number style and the invariant culture, so 122.3
                    // sets L to 122.3 whatever the machine culture; text that does not parse, or a
                    // null value, leaves the property unchanged.
                    if (double.TryParse(value,
                        System.Globalization.NumberStyles.Any,
                        System.Globalization.CultureInfo.InvariantCulture,
                        out d))
                    {
                        RuleManager.SetProperty(accessor, name, d);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the string only if no equal string is already present, found by a linear scan;
        /// order is first-seen order and null is kept at most once.
        /// </summary>
        public static void AddUnicString(List<string> list, string unicString)
        {
            foreach (string str in list)
            {
                if (str == unicString)
                    return;
            }

            list.Add(unicString);
        }

        public static DataTable CreateTableFromInterface(RuleManager manager, IList<RuleInterface> interfaces)
        {
            DataTable table = CreateTable();

            foreach (RuleInterface ruleInterface in interfaces)
            {
                foreach (KeyValuePair<string, RuleInterfaceType> pair in ruleInterface.Types)
                {
                    // Each type of the interface is read as a class and each of its properties
                    // becomes one row; Value is set to 0.0 rather than copied.
                    RuleInterfaceClass interfaceClass = pair.Value as RuleInterfaceClass;
                    foreach (Vardec interfaceProp in interfaceClass.AllProperties)
                    {
                        CreateRow(ref table,
                            ruleInterface.Name,
                            interfaceClass.TypeName,
                            interfaceProp.VarName,
                            interfaceProp.VarTypeName,
                            interfaceProp.DefaultValue.ToString(),
                            interfaceProp.Comment,
                            "0.0");
                    }
                }
            }

            return table;
        }
        /// <summary>
        /// Arguments map to columns in CreateTable order; the new row is appended to the table and
        /// also returned.
        /// </summary>
        public static DataRow CreateRow(ref DataTable table,
            string interfaceName,
            string className,
            string varName,
            string varType,
            string varDefaultValue,
            string varComment,
            string varValue)
        {
            DataRow row = table.NewRow();

            row[0] = interfaceName;
            row[1] = className;
            row[2] = varName;
            row[3] = varType;
            row[4] = varDefaultValue;
            row[5] = varComment;
            row[6] = varValue;

            table.Rows.Add(row);
            return row;
        }

        /// <summary>
        /// Copies all seven columns into a new row of table but, unlike the other overload, does
        /// not add it; the caller must add it to Rows.
        /// </summary>
        public static DataRow CreateRow(ref DataTable table, DataRow rowToCopy)
        {
            DataRow row = table.NewRow();

            row[0] = rowToCopy[0];
            row[1] = rowToCopy[1];
            row[2] = rowToCopy[2];
            row[3] = rowToCopy[3];
            row[4] = rowToCopy[4];
            row[5] = rowToCopy[5];
            row[6] = rowToCopy[6];


            return row;
        }

        public static void UpdateRow(DataTable table, DataRow row)
        {
            if (row == null)
                return;

            // The first three columns form the key: a matching row must already exist, since with
            // no match rows[0] throws, and if several match only the first is overwritten.
            DataRow[] rows = table.Select("Interface = '" + EscapeFilterValue(row[0]) +
                "' AND Class = '" + EscapeFilterValue(row[1]) +
                "' AND Name = '" + EscapeFilterValue(row[2]) + "'");
            DataRow r = rows[0];
            r[0] = row[0];
            r[1] = row[1];
            r[2] = row[2];
            r[3] = row[3];
            r[4] = row[4];
            r[5] = row[5];
            r[6] = row[6];
        }

        /// <summary>
        /// Doubles single quotes so a value such as Ship's stays one filter literal, 'Ship''s';
        /// non-string values are converted with Convert.ToString first.
        /// </summary>
        private static string EscapeFilterValue(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        private static DataTable CreateTable()
        {
            // Columns added by name default to the string type, which is why readers use as
            // string; these names must match those in the Select filters.
            return new DataTable()
            {
                Columns = { "Interface", "Class", "Name", "Type", "DefaultValue", "Comment", "Value" }
            };
        }

        public static DataTable CreateDefaultData()
        {
            DataTable table = CreateTable();
            // Sample rows: three interfaces with four properties each, where Value holds the
            // sample figure and DefaultValue stays 0.0.
            CreateRow(ref table, "ShipData", "MainDim", "L", "double", "0.0", "The Rule Length of ship", "122.3");
            CreateRow(ref table, "ShipData", "MainDim", "Lpp", "double", "0.0", "Length between perpendiculars", "122.3");
            CreateRow(ref table, "ShipData", "MainDim", "B", "double", "0.0", "Breadth of ship", "43.3");
            CreateRow(ref table, "ShipData", "MainDim", "D", "double", "0.0", "Depth of ship", "21.3");

            CreateRow(ref table, "ShipDataDesign", "MainDimDesign", "L", "double", "0.0", "The Rule Length of ship", "122.3");
            CreateRow(ref table, "ShipDataDesign", "MainDimDesign", "Lpp", "double", "0.0", "Length between perpendiculars", "122.3");
            CreateRow(ref table, "ShipDataDesign", "MainDimDesign", "B", "double", "0.0", "Breadth of ship", "43.3");
            CreateRow(ref table, "ShipDataDesign", "MainDimDesign", "D", "double", "0.0", "Depth of ship", "21.3");

            CreateRow(ref table, "MidshipSection", "OuterShell", "BilgeRadius", "double", "0.0", "Radius of bilge", "2000.0");
            CreateRow(ref table, "MidshipSection", "OuterShell", "DeckCornerRadius", "double", "0.0", "Radius of deck corner", "600.0");
            CreateRow(ref table, "MidshipSection", "OuterShell", "DeckCamber", "double", "0.0", "Camber of deck", "1000.0");
            CreateRow(ref table, "MidshipSection", "OuterShell", "CamberKnuckle", "double", "0.0", "Distace from centerline to camber knuckle point", "6000.0");


            return table;
        }
    }
}
