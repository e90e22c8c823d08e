using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Microsoft.CodeAnalysis.Text;

namespace TypedDataSetGenerator
{
    /// <summary>
    /// Writes the typed DataSet code that Visual Studio's designer writes from a DataSet schema (.xsd):
    /// the DataSet class with its table properties, InitClass and InitVars, one DataTable class and one
    /// DataRow class per table, the row change event classes and the relations. Members that the
    /// project's own (partial) Designer files already hold are left out, so the hand-kept pieces win.
    /// </summary>
    [Generator]
    public class DataSetSchemaGenerator : IIncrementalGenerator
    {
        public void Initialize(IncrementalGeneratorInitializationContext context)
        {
            var schemas = context.AdditionalTextsProvider
                .Where(t => t.Path.EndsWith(".xsd", StringComparison.OrdinalIgnoreCase))
                .Select((t, ct) => t.GetText(ct)?.ToString())
                .Where(s => s != null)
                .Collect();
            context.RegisterSourceOutput(schemas.Combine(context.CompilationProvider), (spc, pair) =>
            {
                var declared = DeclaredMembers(pair.Right);
                foreach (var text in pair.Left)
                {
                    var ds = SchemaReader.Read(text);
                    if (ds == null) continue;
                    spc.AddSource(ds.Name + ".g.cs", SourceText.From(new Writer(ds, declared).Write(), Encoding.UTF8));
                }
            });
        }

        /// <summary>Keys of the members each type already declares: "Ns.A.B" -> {"name", "name/argCount", "type:Name"}.</summary>
        private static Dictionary<string, HashSet<string>> DeclaredMembers(Compilation compilation)
        {
            var result = new Dictionary<string, HashSet<string>>();
            foreach (var tree in compilation.SyntaxTrees)
            {
                foreach (var type in tree.GetRoot().DescendantNodes().OfType<TypeDeclarationSyntax>())
                {
                    var key = FullName(type);
                    if (!result.TryGetValue(key, out var set)) result[key] = set = new HashSet<string>();
                    foreach (var m in type.Members)
                    {
                        switch (m)
                        {
                            case FieldDeclarationSyntax f: foreach (var v in f.Declaration.Variables) set.Add(v.Identifier.Text); break;
                            case EventFieldDeclarationSyntax e: foreach (var v in e.Declaration.Variables) set.Add(v.Identifier.Text); break;
                            case EventDeclarationSyntax e: set.Add(e.Identifier.Text); break;
                            case PropertyDeclarationSyntax p: set.Add(p.Identifier.Text); break;
                            case IndexerDeclarationSyntax _: set.Add("this[]"); break;
                            case MethodDeclarationSyntax md: set.Add(md.Identifier.Text + "/" + md.ParameterList.Parameters.Count); break;
                            case ConstructorDeclarationSyntax c: set.Add(".ctor/" + c.ParameterList.Parameters.Count); break;
                            case BaseTypeDeclarationSyntax t: set.Add("type:" + t.Identifier.Text); break;
                            case DelegateDeclarationSyntax d: set.Add("type:" + d.Identifier.Text); break;
                        }
                    }
                }
            }
            return result;
        }

        private static string FullName(SyntaxNode node)
        {
            var parts = new List<string>();
            for (var n = node; n != null; n = n.Parent)
            {
                if (n is BaseTypeDeclarationSyntax t) parts.Insert(0, t.Identifier.Text);
                else if (n is BaseNamespaceDeclarationSyntax ns) parts.Insert(0, ns.Name.ToString());
            }
            return string.Join(".", parts);
        }
    }

    internal class DataSetSchema
    {
        public string Name, Namespace, XmlNamespace;
        public List<TableSchema> Tables = new List<TableSchema>();
        public List<RelationSchema> Relations = new List<RelationSchema>();
        public List<UniqueSchema> Uniques = new List<UniqueSchema>();
        public TableSchema Table(string name) => Tables.FirstOrDefault(t => t.Name == name);
    }

    internal class TableSchema
    {
        public string Name, RowClass, PropName, TableClass;
        public List<ColumnSchema> Columns = new List<ColumnSchema>();
        public string Var => "table" + Name;
        public ColumnSchema Column(string name) => Columns.FirstOrDefault(c => c.Name == name);
    }

    internal class ColumnSchema
    {
        public string Name, Type, PropName, Default, Mapping;
        public bool AllowNull, AutoIncrement, ReadOnly;
        public long Seed, Step = 1;
        public int MaxLength = -1;
        public bool IsValueType => Type != "string" && Type != "object" && !Type.EndsWith("[]");
    }

    internal class UniqueSchema
    {
        public string Name, Table;
        public List<string> Columns;
        public bool PrimaryKey;
    }

    internal class RelationSchema
    {
        public string Name, Parent, Child, ParentProp, ChildProp, UpdateRule = "Cascade", DeleteRule = "Cascade";
        public List<string> ParentColumns, ChildColumns;
        public bool Constraint, Nested;
    }

    internal static class SchemaReader
    {
        private static readonly XNamespace Xs = "http://www.w3.org/2001/XMLSchema";
        private static readonly XNamespace MsData = "urn:schemas-microsoft-com:xml-msdata";
        private static readonly XNamespace MsProp = "urn:schemas-microsoft-com:xml-msprop";

        private static readonly Dictionary<string, string> XsTypes = new Dictionary<string, string>
        {
            ["string"] = "string", ["int"] = "int", ["double"] = "double", ["boolean"] = "bool", ["dateTime"] = "global::System.DateTime",
            ["short"] = "short", ["long"] = "long", ["float"] = "float", ["decimal"] = "decimal", ["unsignedByte"] = "byte",
            ["byte"] = "sbyte", ["base64Binary"] = "byte[]", ["duration"] = "global::System.TimeSpan", ["anyType"] = "object",
        };

        private static readonly Dictionary<string, string> ClrTypes = new Dictionary<string, string>
        {
            ["System.Guid"] = "global::System.Guid", ["System.Object"] = "object", ["System.Char"] = "char",
            ["System.Byte[]"] = "byte[]", ["System.DateTimeOffset"] = "global::System.DateTimeOffset",
        };

        public static DataSetSchema Read(string text)
        {
            var doc = XDocument.Parse(text);
            var dsElement = doc.Root?.Elements(Xs + "element").FirstOrDefault(e => (string)e.Attribute(MsData + "IsDataSet") == "true");
            if (dsElement == null) return null;
            var ds = new DataSetSchema
            {
                Name = (string)dsElement.Attribute("name"),
                Namespace = (string)dsElement.Attribute(MsProp + "Generator_Namespace"),
                XmlNamespace = (string)doc.Root.Attribute("targetNamespace") ?? "",
            };
            var choice = dsElement.Element(Xs + "complexType")?.Element(Xs + "choice");
            foreach (var te in choice?.Elements(Xs + "element") ?? Enumerable.Empty<XElement>())
            {
                var name = (string)te.Attribute("name");
                var table = new TableSchema
                {
                    Name = name,
                    RowClass = (string)te.Attribute(MsProp + "Generator_RowClassName") ?? name + "Row",
                    PropName = (string)te.Attribute(MsProp + "Generator_TablePropName") ?? name,
                    TableClass = (string)te.Attribute(MsProp + "Generator_TableClassName") ?? name + "DataTable",
                };
                var seq = te.Element(Xs + "complexType")?.Element(Xs + "sequence");
                foreach (var ce in seq?.Elements(Xs + "element") ?? Enumerable.Empty<XElement>())
                    table.Columns.Add(ReadColumn(ce));
                ds.Tables.Add(table);
            }
            foreach (var u in dsElement.Elements(Xs + "unique"))
                ds.Uniques.Add(new UniqueSchema
                {
                    Name = (string)u.Attribute("name"),
                    Table = Selector(u),
                    Columns = Fields(u),
                    PrimaryKey = (string)u.Attribute(MsData + "PrimaryKey") == "true",
                });
            foreach (var k in dsElement.Elements(Xs + "keyref"))
            {
                var refer = Local((string)k.Attribute("refer"));
                var parent = ds.Uniques.First(u => u.Name == refer);
                ds.Relations.Add(new RelationSchema
                {
                    Name = (string)k.Attribute("name"),
                    Parent = parent.Table, ParentColumns = parent.Columns,
                    Child = Selector(k), ChildColumns = Fields(k),
                    Constraint = true,
                    Nested = (string)k.Attribute(MsData + "IsNested") == "true",
                    UpdateRule = (string)k.Attribute(MsData + "UpdateRule") ?? "Cascade",
                    DeleteRule = (string)k.Attribute(MsData + "DeleteRule") ?? "Cascade",
                    ParentProp = (string)k.Attribute(MsProp + "Generator_ParentPropName"),
                    ChildProp = (string)k.Attribute(MsProp + "Generator_ChildPropName"),
                });
            }
            foreach (var r in doc.Root.Descendants(MsData + "Relationship"))
                ds.Relations.Add(new RelationSchema
                {
                    Name = (string)r.Attribute("name"),
                    Parent = (string)r.Attribute(MsData + "parent"), Child = (string)r.Attribute(MsData + "child"),
                    ParentColumns = Split((string)r.Attribute(MsData + "parentkey")),
                    ChildColumns = Split((string)r.Attribute(MsData + "childkey")),
                    Nested = (string)r.Attribute(MsData + "IsNested") == "true",
                    ParentProp = (string)r.Attribute(MsProp + "Generator_ParentPropName"),
                    ChildProp = (string)r.Attribute(MsProp + "Generator_ChildPropName"),
                });
            return ds;
        }

        private static ColumnSchema ReadColumn(XElement ce)
        {
            var c = new ColumnSchema
            {
                Name = (string)ce.Attribute("name"),
                AllowNull = (string)ce.Attribute("minOccurs") == "0",
                AutoIncrement = (string)ce.Attribute(MsData + "AutoIncrement") == "true",
                ReadOnly = (string)ce.Attribute(MsData + "ReadOnly") == "true",
                Default = (string)ce.Attribute("default"),
                Mapping = (string)ce.Attribute(MsData + "ColumnMapping") ?? "Element",
            };
            c.PropName = (string)ce.Attribute(MsProp + "Generator_ColumnPropNameInRow") ?? c.Name;
            if (ce.Attribute(MsData + "AutoIncrementSeed") != null) c.Seed = long.Parse((string)ce.Attribute(MsData + "AutoIncrementSeed"), CultureInfo.InvariantCulture);
            if (ce.Attribute(MsData + "AutoIncrementStep") != null) c.Step = long.Parse((string)ce.Attribute(MsData + "AutoIncrementStep"), CultureInfo.InvariantCulture);
            var clr = (string)ce.Attribute(MsData + "DataType");
            var xsType = (string)ce.Attribute("type");
            var restriction = ce.Element(Xs + "simpleType")?.Element(Xs + "restriction");
            if (restriction != null)
            {
                xsType = (string)restriction.Attribute("base");
                var max = restriction.Element(Xs + "maxLength");
                if (max != null) c.MaxLength = int.Parse((string)max.Attribute("value"), CultureInfo.InvariantCulture);
            }
            if (clr != null)
            {
                clr = clr.Split(',')[0].Trim();
                c.Type = ClrTypes.TryGetValue(clr, out var t) ? t : "global::" + clr;
            }
            else
                c.Type = XsTypes[Local(xsType ?? "xs:anyType")];
            return c;
        }

        private static string Local(string qname) => qname.Substring(qname.IndexOf(':') + 1);
        private static string Selector(XElement e) => Local(((string)e.Element(Xs + "selector").Attribute("xpath")).Replace(".//", ""));
        private static List<string> Fields(XElement e) => e.Elements(Xs + "field").Select(f => Local((string)f.Attribute("xpath"))).ToList();
        private static List<string> Split(string s) => s.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
    }

    internal class Writer
    {
        private const string D = "global::System.Data.";
        private readonly DataSetSchema _ds;
        private readonly Dictionary<string, HashSet<string>> _declared;
        private readonly StringBuilder _sb = new StringBuilder();
        private string _type;

        public Writer(DataSetSchema ds, Dictionary<string, HashSet<string>> declared)
        {
            _ds = ds;
            _declared = declared;
        }

        private bool Has(string key) => _declared.TryGetValue(_type, out var set) && set.Contains(key);

        /// <summary>Appends a member unless the project's own code already declares it under the given key.</summary>
        private void Member(string key, string code)
        {
            if (Has(key)) return;
            _sb.Append(code).Append("\n");
        }

        private IEnumerable<RelationSchema> ParentRelations(TableSchema t) => _ds.Relations.Where(r => r.Child == t.Name);
        private IEnumerable<RelationSchema> ChildRelations(TableSchema t) => _ds.Relations.Where(r => r.Parent == t.Name);

        private string ParentProp(RelationSchema r)
        {
            if (r.ParentProp != null) return r.ParentProp;
            var row = _ds.Table(r.Parent).RowClass;
            return _ds.Relations.Count(o => o.Child == r.Child && o.Parent == r.Parent) > 1 ? row + "By" + r.Name : row;
        }

        private string ChildMethod(RelationSchema r)
        {
            if (r.ChildProp != null) return r.ChildProp;
            var rows = "Get" + r.Child + "Rows";
            return _ds.Relations.Count(o => o.Child == r.Child && o.Parent == r.Parent) > 1 ? rows + "By" + r.Name : rows;
        }

        private static string Quote(string s) => "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";

        private static string Literal(ColumnSchema c, string value)
        {
            switch (c.Type)
            {
                case "string": return Quote(value);
                case "bool": return value == "true" || value == "1" ? "true" : "false";
                case "global::System.Guid": return "new global::System.Guid(" + Quote(value) + ")";
                case "global::System.DateTime": return "global::System.DateTime.Parse(" + Quote(value) + ", global::System.Globalization.CultureInfo.InvariantCulture)";
                default: return "((" + c.Type + ")(" + value + "))";
            }
        }

        public string Write()
        {
            _sb.Append("// <auto-generated>typed DataSet code written at build time from " + _ds.Name + ".xsd</auto-generated>\n#pragma warning disable 1591\n");
            _sb.Append("namespace " + _ds.Namespace + " {\n");
            _type = _ds.Namespace + "." + _ds.Name;
            _sb.Append("public partial class " + _ds.Name + " : " + D + "DataSet {\n");
            WriteDataSet();
            foreach (var t in _ds.Tables)
            {
                _type = _ds.Namespace + "." + _ds.Name;
                if (!Has("type:" + t.RowClass + "ChangeEventHandler"))
                    _sb.Append("public delegate void " + t.RowClass + "ChangeEventHandler(object sender, " + t.RowClass + "ChangeEvent e);\n");
                var hasEvent = Has("type:" + t.RowClass + "ChangeEvent");
                WriteTable(t);
                WriteRow(t);
                if (!hasEvent) WriteEvent(t);
            }
            _sb.Append("}\n}\n");
            return _sb.ToString();
        }

        private void WriteDataSet()
        {
            var ds = _ds.Name;
            foreach (var t in _ds.Tables)
                Member("table" + t.PropName, "private " + t.TableClass + " table" + t.PropName + ";");
            foreach (var r in _ds.Relations)
                Member("relation" + r.Name, "private " + D + "DataRelation relation" + r.Name + ";");
            Member("_schemaSerializationMode", "private " + D + "SchemaSerializationMode _schemaSerializationMode = " + D + "SchemaSerializationMode.IncludeSchema;");
            Member(".ctor/0", "public " + ds + "() { this.BeginInit(); this.InitClass(); var h = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged); base.Tables.CollectionChanged += h; base.Relations.CollectionChanged += h; this.EndInit(); }");
            foreach (var t in _ds.Tables)
                Member(t.PropName, "[global::System.ComponentModel.Browsable(false)] public " + t.TableClass + " " + t.PropName + " { get { return this.table" + t.PropName + "; } }");
            Member("Tables", "public new " + D + "DataTableCollection Tables { get { return base.Tables; } }");
            Member("Relations", "public new " + D + "DataRelationCollection Relations { get { return base.Relations; } }");
            Member("Clone/0", "public override " + D + "DataSet Clone() { var cln = (" + ds + ")(base.Clone()); cln.InitVars(); return cln; }");
            Member("ShouldSerializeTables/0", "protected override bool ShouldSerializeTables() { return false; }");
            Member("ShouldSerializeRelations/0", "protected override bool ShouldSerializeRelations() { return false; }");
            Member("InitVars/0", "internal void InitVars() { this.InitVars(true); }");
            var sb = new StringBuilder("internal void InitVars(bool initTable) {\n");
            foreach (var t in _ds.Tables)
                sb.Append("this.table" + t.PropName + " = (" + t.TableClass + ")(base.Tables[" + Quote(t.Name) + "]); if (initTable && this.table" + t.PropName + " != null) this.table" + t.PropName + ".InitVars();\n");
            foreach (var r in _ds.Relations)
                sb.Append("this.relation" + r.Name + " = this.Relations[" + Quote(r.Name) + "];\n");
            Member("InitVars/1", sb.Append("}").ToString());
            sb = new StringBuilder("private void InitClass() {\nthis.DataSetName = " + Quote(ds) + "; this.Prefix = \"\"; this.Namespace = " + Quote(_ds.XmlNamespace) + "; this.EnforceConstraints = true;\n");
            foreach (var t in _ds.Tables)
                sb.Append("this.table" + t.PropName + " = new " + t.TableClass + "(); base.Tables.Add(this.table" + t.PropName + ");\n");
            foreach (var r in _ds.Relations)
            {
                var p = _ds.Table(r.Parent); var c = _ds.Table(r.Child);
                string pc = ColsOf(p, r.ParentColumns), cc = ColsOf(c, r.ChildColumns);
                if (r.Constraint)
                    sb.Append("{ var fkc = new " + D + "ForeignKeyConstraint(" + Quote(r.Name) + ", " + pc + ", " + cc + "); this.table" + c.PropName + ".Constraints.Add(fkc); fkc.AcceptRejectRule = " + D + "AcceptRejectRule.None; fkc.DeleteRule = " + D + "Rule." + r.DeleteRule + "; fkc.UpdateRule = " + D + "Rule." + r.UpdateRule + "; }\n");
                sb.Append("this.relation" + r.Name + " = new " + D + "DataRelation(" + Quote(r.Name) + ", " + pc + ", " + cc + ", false);" + (r.Nested ? " this.relation" + r.Name + ".Nested = true;" : "") + " this.Relations.Add(this.relation" + r.Name + ");\n");
            }
            Member("InitClass/0", sb.Append("}").ToString());
            Member("SchemaChanged/2", "private void SchemaChanged(object sender, global::System.ComponentModel.CollectionChangeEventArgs e) { if (e.Action == global::System.ComponentModel.CollectionChangeAction.Remove) this.InitVars(); }");
        }

        private string ColsOf(TableSchema t, IEnumerable<string> names) =>
            "new " + D + "DataColumn[] { " + string.Join(", ", names.Select(n => "this.table" + t.PropName + "." + n + "Column")) + " }";

        private void WriteTable(TableSchema t)
        {
            var outer = _type;
            _type = outer + "." + t.TableClass;
            var row = t.RowClass;
            _sb.Append("public partial class " + t.TableClass + " : " + D + "TypedTableBase<" + row + "> {\n");
            foreach (var c in t.Columns)
                Member("column" + c.Name, "private " + D + "DataColumn column" + c.Name + ";");
            Member(".ctor/0", "public " + t.TableClass + "() { this.TableName = " + Quote(t.Name) + "; this.BeginInit(); this.InitClass(); this.EndInit(); }");
            Member(".ctor/1", "internal " + t.TableClass + "(" + D + "DataTable table) { this.TableName = table.TableName; this.Locale = table.Locale; this.Namespace = table.Namespace; this.Prefix = table.Prefix; this.MinimumCapacity = table.MinimumCapacity; }");
            foreach (var c in t.Columns)
                Member(c.Name + "Column", "public " + D + "DataColumn " + c.Name + "Column { get { return this.column" + c.Name + "; } }");
            Member("Count", "[global::System.ComponentModel.Browsable(false)] public int Count { get { return this.Rows.Count; } }");
            Member("this[]", "public " + row + " this[int index] { get { return (" + row + ")(this.Rows[index]); } }");
            foreach (var ev in new[] { "Changing", "Changed", "Deleting", "Deleted" })
                Member(row + ev, "public event " + row + "ChangeEventHandler " + row + ev + ";");
            Member("Add" + row + "/1", "public void Add" + row + "(" + row + " row) { this.Rows.Add(row); }");
            // Add<Row>(values): every column but the auto-increment ones; a foreign key column takes its parent row.
            var pars = new List<string>(); var body = new StringBuilder(); var values = new List<string>();
            foreach (var c in t.Columns)
            {
                if (c.AutoIncrement) { values.Add("null"); continue; }
                var rel = ParentRelations(t).FirstOrDefault(r => r.ChildColumns.Count == 1 && r.ChildColumns[0] == c.Name);
                if (rel != null)
                {
                    var p = _ds.Table(rel.Parent);
                    var pn = "parent" + p.RowClass + "By" + rel.Name;
                    pars.Add(p.RowClass + " " + pn);
                    values.Add("null");
                    body.Append("if (" + pn + " != null) columnValuesArray[" + (values.Count - 1) + "] = " + pn + "[" + p.Columns.FindIndex(x => x.Name == rel.ParentColumns[0]) + "];\n");
                }
                else
                {
                    pars.Add(c.Type + " " + c.Name);
                    values.Add(c.Name);
                }
            }
            Member("Add" + row + "/" + pars.Count, "public " + row + " Add" + row + "(" + string.Join(", ", pars) + ") {\nvar rowNew = (" + row + ")(this.NewRow());\nobject[] columnValuesArray = new object[] { " + string.Join(", ", values) + " };\n" + body + "rowNew.ItemArray = columnValuesArray; this.Rows.Add(rowNew); return rowNew; }");
            var pk = _ds.Uniques.FirstOrDefault(u => u.Table == t.Name && u.PrimaryKey);
            if (pk != null)
            {
                var pkCols = pk.Columns.Select(n => t.Column(n)).ToList();
                Member("FindBy" + string.Join("", pk.Columns) + "/" + pkCols.Count, "public " + row + " FindBy" + string.Join("", pk.Columns) + "(" + string.Join(", ", pkCols.Select(c => c.Type + " " + c.Name)) + ") { return (" + row + ")(this.Rows.Find(new object[] { " + string.Join(", ", pk.Columns) + " })); }");
            }
            Member("Clone/0", "public override " + D + "DataTable Clone() { var cln = (" + t.TableClass + ")(base.Clone()); cln.InitVars(); return cln; }");
            Member("CreateInstance/0", "protected override " + D + "DataTable CreateInstance() { return new " + t.TableClass + "(); }");
            Member("InitVars/0", "internal void InitVars() {\n" + string.Concat(t.Columns.Select(c => "this.column" + c.Name + " = base.Columns[" + Quote(c.Name) + "];\n")) + "}");
            var init = new StringBuilder("private void InitClass() {\n");
            foreach (var c in t.Columns)
                init.Append("this.column" + c.Name + " = new " + D + "DataColumn(" + Quote(c.Name) + ", typeof(" + c.Type + "), null, " + D + "MappingType." + c.Mapping + "); base.Columns.Add(this.column" + c.Name + ");\n");
            foreach (var u in _ds.Uniques.Where(u => u.Table == t.Name))
                init.Append("this.Constraints.Add(new " + D + "UniqueConstraint(" + Quote(u.Name) + ", new " + D + "DataColumn[] { " + string.Join(", ", u.Columns.Select(n => "this.column" + n)) + " }, " + (u.PrimaryKey ? "true" : "false") + "));\n");
            foreach (var c in t.Columns)
            {
                var col = "this.column" + c.Name;
                if (c.AutoIncrement) init.Append(col + ".AutoIncrement = true; " + col + ".AutoIncrementSeed = " + c.Seed + "; " + col + ".AutoIncrementStep = " + c.Step + ";\n");
                if (!c.AllowNull) init.Append(col + ".AllowDBNull = false;\n");
                if (c.Mapping == "Hidden") init.Append(col + ".Namespace = " + Quote(_ds.XmlNamespace) + ";\n");
                if (c.ReadOnly) init.Append(col + ".ReadOnly = true;\n");
                if (c.MaxLength >= 0) init.Append(col + ".MaxLength = " + c.MaxLength + ";\n");
                if (c.Default != null) init.Append(col + ".DefaultValue = " + Literal(c, c.Default) + ";\n");
                if (_ds.Uniques.Any(u => u.Table == t.Name && u.Columns.Count == 1 && u.Columns[0] == c.Name)) init.Append(col + ".Unique = true;\n");
            }
            Member("InitClass/0", init.Append("}").ToString());
            Member("New" + row + "/0", "public " + row + " New" + row + "() { return (" + row + ")(this.NewRow()); }");
            Member("NewRowFromBuilder/1", "protected override " + D + "DataRow NewRowFromBuilder(" + D + "DataRowBuilder builder) { return new " + row + "(builder); }");
            Member("GetRowType/0", "protected override global::System.Type GetRowType() { return typeof(" + row + "); }");
            foreach (var ev in new[] { "Changed", "Changing", "Deleted", "Deleting" })
                Member("OnRow" + ev + "/1", "protected override void OnRow" + ev + "(" + D + "DataRowChangeEventArgs e) { base.OnRow" + ev + "(e); if (this." + row + ev + " != null) this." + row + ev + "(this, new " + row + "ChangeEvent((" + row + ")(e.Row), e.Action)); }");
            Member("Remove" + row + "/1", "public void Remove" + row + "(" + row + " row) { this.Rows.Remove(row); }");
            _sb.Append("}\n");
            _type = outer;
        }

        private void WriteRow(TableSchema t)
        {
            var outer = _type;
            _type = outer + "." + t.RowClass;
            var tv = "this.table" + t.Name;
            _sb.Append("public partial class " + t.RowClass + " : " + D + "DataRow {\n");
            Member("table" + t.Name, "private " + t.TableClass + " table" + t.Name + ";");
            Member(".ctor/1", "internal " + t.RowClass + "(" + D + "DataRowBuilder rb) : base(rb) { " + tv + " = (" + t.TableClass + ")(this.Table); }");
            foreach (var c in t.Columns)
            {
                var get = c.AllowNull
                    ? "try { return (" + c.Type + ")(this[" + tv + "." + c.Name + "Column]); } catch (global::System.InvalidCastException e) { throw new " + D + "StrongTypingException(" + Quote("The value for column '" + c.Name + "' in table '" + t.Name + "' is DBNull.") + ", e); }"
                    : "return (" + c.Type + ")(this[" + tv + "." + c.Name + "Column]);";
                Member(c.PropName, "public " + c.Type + " " + c.PropName + " { get { " + get + " } set { this[" + tv + "." + c.Name + "Column] = value; } }");
            }
            foreach (var r in ParentRelations(t))
            {
                var p = _ds.Table(r.Parent);
                Member(ParentProp(r), "public " + p.RowClass + " " + ParentProp(r) + " { get { return (" + p.RowClass + ")(this.GetParentRow(this.Table.ParentRelations[" + Quote(r.Name) + "])); } set { this.SetParentRow(value, this.Table.ParentRelations[" + Quote(r.Name) + "]); } }");
            }
            foreach (var c in t.Columns.Where(c => c.AllowNull))
            {
                Member("Is" + c.PropName + "Null/0", "public bool Is" + c.PropName + "Null() { return this.IsNull(" + tv + "." + c.Name + "Column); }");
                Member("Set" + c.PropName + "Null/0", "public void Set" + c.PropName + "Null() { this[" + tv + "." + c.Name + "Column] = global::System.Convert.DBNull; }");
            }
            foreach (var r in ChildRelations(t))
            {
                var c = _ds.Table(r.Child);
                Member(ChildMethod(r) + "/0", "public " + c.RowClass + "[] " + ChildMethod(r) + "() { if (this.Table.ChildRelations[" + Quote(r.Name) + "] == null) return new " + c.RowClass + "[0]; return (" + c.RowClass + "[])(base.GetChildRows(this.Table.ChildRelations[" + Quote(r.Name) + "])); }");
            }
            _sb.Append("}\n");
            _type = outer;
        }

        private void WriteEvent(TableSchema t)
        {
            var row = t.RowClass;
            _sb.Append("public class " + row + "ChangeEvent : global::System.EventArgs {\n" +
                "private " + row + " eventRow; private " + D + "DataRowAction eventAction;\n" +
                "public " + row + "ChangeEvent(" + row + " row, " + D + "DataRowAction action) { this.eventRow = row; this.eventAction = action; }\n" +
                "public " + row + " Row { get { return this.eventRow; } }\n" +
                "public " + D + "DataRowAction Action { get { return this.eventAction; } }\n}\n");
        }
    }
}
