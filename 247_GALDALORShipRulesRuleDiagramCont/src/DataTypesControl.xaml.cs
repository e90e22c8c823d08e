/*
 * Shows the classes and enums of a RuleInterface as nodes in a GoXam diagram and lets the user
 * edit them. GenerateDiagram builds a new model from RuleInterface.Types on each call. The add,
 * delete and import actions change RuleInterface first and then call GenerateDiagram, so the
 * diagram is always rebuilt from the model and never patched. A node's button opens a details part
 * whose editor holds script text from GenerateScript, and EntityFormClosed parses the edited
 * script back into the class or enum. Grid menu actions work on _selectedAttribute, which
 * DataGrid_SelectedCellsChanged records.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GALDALOR.BRIX.Rules;
using GALDALOR.BRIX.Rules.Design;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.Common.Model.MetaData;
using GALDALOR.ShipRules.RuleDiagram.Controls.Utilities;
using JavaScript = GALDALOR.BRIX.Rules.JavaScript;
using Microsoft.Win32;
using Northwoods.GoXam;
using Northwoods.GoXam.Model;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// Interaction logic for DataTypesControl.xaml
    /// </summary>
    public partial class DataTypesControl : UserControl, IDisposable
    {
        /// <summary>
        /// Binds the Delete command to Delete_Executed. The constructor calls this once, after
        /// InitializeComponent.
        /// </summary>
        public void InitContextCommands()
        {
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Delete, Delete_Executed)
            );
        }

        /// <summary>
        /// This method is called when ApplicationCommands.Delete command executed.
        /// To do this You need to invoke InitContextCommands() method within constructor.
        /// </summary>
        /// <param name="sender">DataTypesControl</param>
        /// <param name="e">ExecutedRoutedEventArgs</param>
        private void Delete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The control owning the binding must be this control type; the delete key acts on the selected
            // diagram node and removes the whole type, not a grid row.
            var control = sender as DataTypesControl;
            if (control == null) return;

            var node = control.diagram1.SelectedNode;
            if (node == null) return;

            var data = node.Data as DiaNodeData;
            if (data == null) return;

            // The key removed is the type name of the node's class, or of its enum when no class
            // is set.
            RuleInterface.RemoveInterfaceType(data.RuleClass != null ? data.RuleClass.TypeName : data.RuleEnum.TypeName);

            // Rebuilds the model so the removed type's node disappears.
            GenerateDiagram();
        }

        /// <summary>
        /// The model that every handler reads and writes. GenerateDiagram and GenerateScript return
        /// early when it is null, but the add, delete and import paths use it without checking, so
        /// it must be set before those run.
        /// </summary>
        public RuleInterface RuleInterface { get; set; }
        public Registry Registry { get; set; }
        /// <summary>
        /// The grid row last made current in any node's grid, possibly null. The context menu
        /// delete and move handlers act on this row.
        /// </summary>
        private DiaAttribute _selectedAttribute;


        /// <summary>
        /// Default constructor
        /// </summary>
        public DataTypesControl()
        {
            InitializeComponent();
            InitContextCommands();

        }
        /// <summary>
        /// Method to generate the diagram.
        /// </summary>
        public void GenerateDiagram()
        {
            // With no model the method returns and the diagram keeps whatever model it already
            // shows.
            if (RuleInterface == null) { return; }

            // A new model is built on every call, so the previous model's nodes and undo manager
            // are dropped when it is replaced below.
            GraphLinksModel<DiaNodeData, string, string, DiaLinkData> gm = new GraphLinksModel<DiaNodeData, string, string, DiaLinkData>()
            {
                NodesSource = new ObservableCollection<DiaNodeData>()
            };
            gm.Modifiable = true;

            // Both templates are added together, so checking for one key is enough to keep
            // repeated calls from adding the same keys again.
            DataTemplateDictionary ndd = Diagram.FindResource<DataTemplateDictionary>(this, "NodeTemplateDictionary");

            if (!ndd.ContainsKey("RuleClass"))
            {
                ndd.Add("RuleClass", Diagram.FindResource<DataTemplate>(this, "RuleClass"));
                ndd.Add("RuleInterface", Diagram.FindResource<DataTemplate>(this, "RuleInterface"));

            }

            // Each entry that is a class or an enum becomes exactly one node. Entries of any other
            // kind are skipped.
            foreach (var value in RuleInterface.Types.Values)
            {
                RuleInterfaceClass ruleClass = value as RuleInterfaceClass;
                RuleInterfaceEnum ruleEnum = value as RuleInterfaceEnum;
                if (ruleClass != null)
                {
                    DiaNodeData diaNodeData = RuleClassNodeHelper.GenerateRuleClassNode(ruleClass);
                    gm.AddNode(diaNodeData);
                    continue;

                }
                if (ruleEnum != null)
                {

                    string enumName = value.TypeName;
                    // An enum with no namespace is given "Scripting" here. This changes the model
                    // itself, so GenerateScript later sees the same default.
                    if (ruleEnum.Namespace == null || ruleEnum.Namespace.Length <= 0)
                    {
                        ruleEnum.Namespace = "Scripting";
                    }
                    // The node's key and text are the enum's type name. The "RuleInterface"
                    // category picks the template registered above.
                    DiaNodeData dataEnum = new DiaNodeData
                    {
                        Key = enumName,
                        Text = enumName,
                        Category = "RuleInterface",
                        Figure = NodeFigure.Ellipse,
                        RuleEnum = ruleEnum
                    };

                    gm.AddNode(dataEnum);

                    // Values and descriptions are paired by position, so both collections must
                    // keep the same order and count. For example, values {A:1, B:2} with
                    // descriptions {A:"x", B:"y"} give rows (A, "1", "x") and (B, "2", "y").
                    for (var index = 0; index < ruleEnum.EnumValues.Count; index++)
                    {
                        var entry = ruleEnum.EnumValues.ElementAt(index);
                        var name = entry.Key;
                        var value2 = entry.Value.ToString();
                        var value3Description = ruleEnum.EnumDescriptions.ElementAt(index);
                        var commentCLeanedUp = RuleClassNodeHelper.TrimString(value3Description.Value);
                        var eattrib = new DiaAttribute(dataEnum, null, ruleEnum, index, name, "type", string.Empty, string.Empty, commentCLeanedUp, value2, true, NodeFigure.Ellipse, "Blue", string.Empty);
                        dataEnum.Items.Add(eattrib);
                    }

                    continue;

                }
            }

            // The undo manager is turned on only after the nodes are added, so building the
            // diagram is not among the changes it records.
            gm.HasUndoManager = true;

            diagram1.Model = gm;
        }

        #region generate script for class and enum

        /// <summary>
        /// Returns script text for the class when one is given, otherwise for the enum, and null
        /// when both are null or RuleInterface is null. For a class Point with no namespace and a
        /// public x:int defaulting to 0, it emits "use namespace System;", "use namespace
        /// Scripting;", "public class Scripting.Point", "{", "   public var x:int = 0;" and "};".
        /// </summary>
        public string GenerateScript(RuleInterfaceClass ruleClass, RuleInterfaceEnum ruleEnum)
        {
            if (RuleInterface == null) { return null; }

            if (ruleClass != null)
            {
                string name = ruleClass.TypeName;
                var sb = new StringBuilder();
                string useNamespace = "Scripting";
                if (ruleClass.Namespace != null && ruleClass.Namespace.Length > 0)
                {
                    useNamespace = ruleClass.Namespace;
                }
                sb.AppendLine("use namespace System;");
                sb.AppendLine("use namespace " + useNamespace + ";");
                sb.AppendLine("public class " + useNamespace + "." + name);
                sb.AppendLine("{");
                for (int i = 0; i < ruleClass.AllProperties.Count; i++)
                {
                    Vardec o = ruleClass.AllProperties[i];

                    string propName = o.VarName;
                    string isPublic = "public";
                    if (!o.IsPublic) isPublic = "private";
                    if (!o.IsArray)
                    {

                        string comment = RuleClassNodeHelper.TrimString(o.Comment);

                        string assignment = "";
                        // The " = value" part is written only when the default's string form has
                        // at least one character. A null default writes no assignment.
                        if (o.DefaultValue != null)
                        {
                            string defVal = o.DefaultValue.ToString();
                            defVal.TrimStart(" ".ToCharArray());
                            defVal.TrimEnd(" ".ToCharArray());
                            if (defVal.Length >= 1)
                            {
                                assignment = " = " + o.DefaultValue;
                            }
                        }


                        if (comment != null && comment.Length > 0)
                        {
                            sb.AppendLine("   //" + comment);
                        }
                        sb.AppendLine("   " + isPublic + " var " + propName + ":" + o.VarTypeName + assignment + ";");

                    }
                    else //is Array
                    {
                        // For an array property, the namespace and any dimensions are dropped and
                        // no default is written. For example, "System.Int32[3,4]" becomes
                        // "Int32[3,4]" and then "Int32[]".
                        string[] raf = o.VarTypeName.Split(".".ToCharArray());
                        string typeName = raf[raf.Count() - 1];
                        string comment = RuleClassNodeHelper.TrimString(o.Comment);

                        string arrayTypeName = typeName.Split("[".ToCharArray())[0] + "[]";
                        if (comment != null && comment.Length > 0)
                        {
                            sb.AppendLine("   //" + comment);
                        }
                        sb.AppendLine("   " + isPublic + " var " + propName + ":" + arrayTypeName + ";");

                    }
                }
                sb.AppendLine("};");
                sb.AppendLine("");
                return sb.ToString();
            }

            if (ruleEnum != null)
            {
                string name = ruleEnum.TypeName;
                var sb = new StringBuilder();
                string useNamespace = "Scripting";
                if (ruleEnum.Namespace != null && ruleEnum.Namespace.Length > 0)
                {
                    useNamespace = ruleEnum.Namespace;
                }
                sb.AppendLine("use namespace System;");
                sb.AppendLine("use namespace " + useNamespace + ";");
                // Writes the enum as an assignment of a bracketed list of Entry items, with a
                // comma after every item but the last. A=1 described "first" becomes Entry("A", 1,
                // "first ").
                sb.AppendLine(name + " = [");
                for (int i = 0; i < ruleEnum.EnumValues.Count; i++)
                {
                    var pair = ruleEnum.EnumValues.ElementAt(i);
                    var enumName = pair.Key;
                    var enumValue = pair.Value.ToString();
                    var comment = ruleEnum.EnumDescriptions.ElementAt(i);
                    // Only leading and trailing CR and LF characters are removed, so a description
                    // ending in a newline still stays on its Entry line.
                    string comment2 = comment.Value.Trim("\n\r".ToCharArray());
                    string commaOrNot = ",";
                    if (i == ruleEnum.EnumValues.Count - 1)
                        commaOrNot = "";
                    sb.AppendLine("         Entry(\"" + enumName + "\", " + enumValue + ", \"" + comment2 + " \")" + commaOrNot);
                }
                sb.AppendLine("];");
                sb.AppendLine("");
                return sb.ToString();
            }
            return null;
        }

        #endregion

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Finds the node that holds the clicked button. Clicks from outside a node do nothing.
            var node = Part.FindAncestor<Node>(e.OriginalSource as UIElement);
            if (node == null) { return; }

            DiaNodeData data = node.Data as DiaNodeData;
            Node details = diagram1.PartsModel.FindNodeByKey("myDetails");
            if (details == null) { return; }
            // Places the shared "myDetails" part at the clicked node's top-right corner and binds
            // it to that node's data. The editor is loaded with that node's script, and this
            // control is set as the form's parent so the form can call EntityFormClosed.
            details.Location = Spot.TopRight.PointInRect(node.Bounds);
            details.Visible = true;
            if (details.VisualElement != null) details.VisualElement.DataContext = data;
            details.DataContext = data;
            entityForm.editScript.InitEditor(GenerateScript(data.RuleClass, data.RuleEnum));
            entityForm.ParentControl = this;

        }
        /// <summary>
        /// Parses the edited script and applies it to whichever of ruleClass or ruleEnum is
        /// non-null. It returns false only when ScriptSyntaxWorker finds no class. An exception has
        /// its message written to the console, and the method still returns true. The diagram is
        /// not redrawn here.
        /// </summary>
        public bool EntityFormClosed(string script, RuleInterfaceClass ruleClass, RuleInterfaceEnum ruleEnum)
        {
            try
            {
                string variableName;
                string metadataName;

                object classObject = ScriptSyntaxWorker.GetRuleClass(script, out variableName, out metadataName);
                if (classObject == null)
                {
                    return false;
                }
                // For a class script the parsed object is a JavaScript.Class, and for an enum
                // script it is an object array of entries. The cast that does not match yields
                // null, and the update method then returns without changes.
                JavaScript.Class javaClass = classObject as JavaScript.Class;
                object[] objArray = classObject as object[];
                if (ruleClass != null)
                {
                    UpdateInterfaceClass(ruleClass, javaClass);
                }
                else if (ruleEnum != null)
                {
                    UpdateInterfaceEnum(ruleEnum, objArray, variableName);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return true;
        }


        #region update interface class and enum

        /// <summary>
        /// Rebuilds the class's properties in the script's order. The last dot-separated part of
        /// the parsed name becomes TypeName, and the namespace is copied. Properties that survive
        /// keep their comment and stored array shape, properties missing from the script are
        /// dropped, and new names get the script's type and no comment.
        /// </summary>
        private static void UpdateInterfaceClass(RuleInterfaceClass ruleClass, JavaScript.Class javaClass)
        {
            if (ruleClass == null || javaClass == null) return;
            string[] names = javaClass.Name.Split(".".ToCharArray());
            string typeName = names[names.Length - 1];


            // Properties not named in the script are removed first, so only surviving ones can be
            // found by name below.
            List<Vardec> removeAttributes = new List<Vardec>();
            foreach (Vardec p in ruleClass.Properties.Values)
            {
                if (!javaClass.Properties.Contains(p.VarName))
                {
                    removeAttributes.Add(p);
                }
            }

            foreach (Vardec v in removeAttributes)
            {
                ruleClass.Properties.Remove(v.VarName);
            }

            ruleClass.TypeName = typeName;
            ruleClass.Namespace = javaClass.Namespace;

            // Holds old property settings by script position, with null for names that are new.
            // For example, old {a, b} and script [b, c] give [old b, null].
            Vardec[] reserveTypes = new Vardec[javaClass.Properties.Count];

            for (int i = 0; i < javaClass.Properties.Count; i++)
            {
                JavaScript.Property p = javaClass.Properties[i];
                Vardec vardec = null;
                if (ruleClass.Properties.Keys.Contains(p.Name))
                {
                    vardec = ruleClass.Properties[p.Name];
                    reserveTypes[i] = vardec;

                }
            }

            // Clearing and re-adding makes the insertion order follow the script, which
            // GenerateScript and the grid then show.
            ruleClass.Properties.Clear();
            for (int i = 0; i < javaClass.Properties.Count; i++)
            {
                JavaScript.Property p = javaClass.Properties[i];
                RuleInterfaceClass.Property property = new RuleInterfaceClass.Property(p.Name, p.TypeName);
                //SET THE QUALIFIED TYPE NAME
                if (reserveTypes[i] != null)
                {
                    // A surviving property keeps its array rank and dimensions and its comment.
                    // Only the base type name comes from the script.
                    property.VarTypeName = GetVarTypeName(p.TypeName, reserveTypes[i].ArrayRank, reserveTypes[i].ArrayDimensions);
                    property.Comment = reserveTypes[i].Comment;
                }
                property.IsPublic = p.IsPublic;

                ruleClass.Properties.Add(p.Name, property);
            }
        }

        /// <summary>
        /// Keeps the text before the first '[' of the script type and appends the stored
        /// dimensions. For example, "int[]" with rank 2 and dimensions [3,4] gives "int[3,4]", and
        /// rank 0 gives "int". The dimensions array must have at least arrayRank entries.
        /// </summary>
        private static string GetVarTypeName(string javaPropType, int arrayRank, int[] dimensions)
        {

            string[] names = javaPropType.Split(@"[".ToCharArray());
            var sb = new StringBuilder();
            sb.Append(names[0]);
            if (arrayRank > 0)
            {
                sb.Append("[");
                for (int j = 0; j < arrayRank; j++)
                {
                    sb.Append(dimensions[j]);
                    if (j < arrayRank - 1)
                        sb.Append(",");
                }
                sb.Append("]");
            }
            return sb.ToString();
        }
        /// <summary>
        /// Replaces all values and descriptions with the parsed entries and resets the namespace to
        /// "Scripting". The type is renamed only when a non-empty variable name was parsed. Array
        /// items that are not EnumEntry are ignored.
        /// </summary>
        private static void UpdateInterfaceEnum(RuleInterfaceEnum ruleEnum, object[] objArray, string variableName)
        {
            if (ruleEnum == null || objArray == null) return;

            if (variableName.Length > 0)
            {
                ruleEnum.TypeName = variableName;
            }
            ruleEnum.EnumValues.Clear();
            ruleEnum.EnumDescriptions.Clear();
            ruleEnum.Namespace = "Scripting";
            foreach (object obj in objArray)
            {
                EnumEntry entry = obj as EnumEntry;
                if (entry != null)
                {
                    // Each value is added together with its description, in the same order, which
                    // keeps the pairing by position that GenerateDiagram and GenerateScript rely
                    // on.
                    ruleEnum.EnumValues.Add(new KeyValuePair<string, int>(entry.Name, entry.Value));
                    ruleEnum.EnumDescriptions.Add(entry.Name, entry.Description);
                }
            }
        }
        #endregion

        //Get the Class name as a unique name to add when context click and add class or enum
        //Loop Through UniqueTypeName0,1,2,3 etc. until it does not exist in the rule
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            AddClass();
        }

        private void btnAddEnum_Click(object sender, RoutedEventArgs e)
        {
            AddEnum();
        }

        /// <summary>
        /// Method to add new class: Need to decide on how to name this class.
        /// MyClass[n], from 1 to 100 will wo through
        /// </summary>
        public void AddClass()
        {
            string autoName = "MyClass";
            for (int en = 1; en < 100; en++)
            {
                string counter = autoName + en.ToString();
                if (!RuleInterface.Types.Keys.Contains(counter))
                {
                    RuleInterface.CreateInterfaceClass(counter, Guid.NewGuid().ToString()).Namespace = "Scripting";
                    break;
                }
            }
            //End code to get the "Unique" class name

            GenerateDiagram();
        }
        /// <summary>
        /// Method to add new enum: Need to decide on how to name this enum.
        /// MyEnum[n], from 1 to 100 will wo through
        /// </summary>
        public void AddEnum()
        {
            string autoName = "EnumMyEnumeration";
            for (int en = 1; en < 100; en++)
            {
                string counter = autoName + en.ToString();
                if (!RuleInterface.Types.Keys.Contains(counter))
                {
                    // Uses the first free name from EnumMyEnumeration1 to EnumMyEnumeration99. The
                    // new enum gets one entry with a matching description, so it starts with one
                    // value and one description paired by position.
                    var ruleEnum = RuleInterface.CreateInterfaceEnum(counter);
                    ruleEnum.Namespace = "Scripting";
                    ruleEnum.EnumValues.Add("MyEntry1", 1);
                    ruleEnum.EnumDescriptions.Add("MyEntry1", "My comment");
                    break;
                }
            }
            GenerateDiagram();
        }

        #region import assemblies
        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            ImportAssembly();
        }

        /// <summary>
        /// Loads the chosen DLL. Each type marked RuleInterfaceVisible becomes an interface class
        /// named by the attribute, and each marked property becomes a public member whose comment
        /// is the attribute's description. Properties without the attribute are skipped. The
        /// diagram is rebuilt only when the dialog is confirmed.
        /// </summary>
        private void ImportAssembly()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "Asseblies (*.dll)|*.dll";
            dialog.CheckFileExists = true;
            if (dialog.ShowDialog() == true)
            {
                var asm = System.Reflection.Assembly.LoadFile(dialog.FileName);
                foreach (Type testType in asm.GetTypes())
                {
                    var attrs = testType.GetCustomAttributes(false);
                    var custom = testType.GetCustomAttributes(typeof(RuleInterfaceVisible), false);
                    if (attrs.Length > 0 && custom.Length > 0)
                    {
                        var ruleDataClass = custom[0] as RuleInterfaceVisible;
                        if (ruleDataClass != null)
                        {
                            // An existing type with the same name is removed first, so the
                            // imported definition replaces any earlier edits to it.
                            if (RuleInterface.Types.Keys.Contains(ruleDataClass.Name))
                            {
                                RuleInterface.RemoveInterfaceType(ruleDataClass.Name);
                            }
                            var newClass = RuleInterface.CreateInterfaceClass(ruleDataClass.Name, new Guid().ToString());
                            newClass.Namespace = testType.Namespace;
                            var testProps = testType.GetProperties();
                            foreach (var attr in testProps)
                            {
                                var custom2 = attr.GetCustomAttributes(typeof(RuleInterfaceVisible), false);
                                if (custom2.Length > 0)
                                {
                                    var ruleData = custom2[0] as RuleInterfaceVisible;
                                    if (ruleData != null)
                                    {
                                        Vardec v = null;
                                        // Array members take the attribute's SystemType with a
                                        // fixed bracket suffix appended. Other members use
                                        // SystemType unchanged.
                                        if (ruleData.IsArray)
                                        {
                                            v = newClass.AddProperty(ruleData.Name, ruleData.SystemType + "[2]");
                                        }
                                        else
                                        {
                                            v = newClass.AddProperty(ruleData.Name, ruleData.SystemType);
                                        }

                                        v.IsPublic = true;
                                        v.Comment = ruleData.Description;
                                    }
                                }
                            }
                        }
                    }
                }
                GenerateDiagram();
            }
        }

        #endregion

        /// <summary>
        /// Cleanup everything
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {

        }
        public void Dispose()
        {
            // Releases the script editor owned by the entity form.
            entityForm.editScript.Dispose();
        }

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            // When Alt is held, WPF reports Key.System and puts the real key in SystemKey. Reading
            // SystemKey in that case lets F9 also work together with Alt.
            Key key = e.Key == Key.System ? e.SystemKey : e.Key;
            if (key == Key.F9) //reset panel
                e.Handled = ZoomReset();
        }
        private void btnZoomReset_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = ZoomReset();
        }

        /// <summary>
        /// Resets the zoom to 1.0 and scrolls to the origin. It returns false when the diagram or
        /// its panel is not yet available, and the callers use that result as Handled, so the event
        /// is then not marked handled.
        /// </summary>
        private bool ZoomReset()
        {
            if (diagram1 != null && diagram1.Panel != null)
            {
                diagram1.Panel.Scale = 1.0;
                diagram1.Panel.Position = new Point(0, 0);
                return true;
            }
            return false;
        }

        #region edit grid events

        /// <summary>
        /// When the grid starts a new row, this adds a "NewName" member to the node's class (type
        /// object) or enum (value -1, empty description) unless one already exists. It then links
        /// the row to the node's class or enum, with MemberIndex at the last position.
        /// </summary>
        private void DataGrid_InitializingNewItem(object sender, InitializingNewItemEventArgs e)
        {
            var node = Part.FindAncestor<Node>(sender as UIElement);
            if (node == null) return;
            var data = node.Data as DiaNodeData;
            if (data == null) return;
            if (data.RuleClass == null && data.RuleEnum == null) return;
            if (data.RuleClass != null)
            {
                if (!data.RuleClass.Properties.Keys.Contains("NewName"))
                    data.RuleClass.AddProperty("NewName", "object");
            }
            else if (data.RuleEnum != null)
            {
                if (!data.RuleEnum.EnumValues.Keys.Contains("NewName"))
                    data.RuleEnum.AddValue("NewName", -1, "");
            }
            DiaAttribute newDiaAttribute = e.NewItem as DiaAttribute;
            newDiaAttribute.RuleClass = data.RuleClass;
            newDiaAttribute.RuleEnum = data.RuleEnum;
            if (data.RuleClass != null)
            {
                newDiaAttribute.MemberIndex = data.RuleClass.Properties.Count - 1;
                // Looks up the node's template whose key equals the class's MetaDataReference.
                // When none matches, FirstOrDefault yields the default pair, whose Value is null.
                newDiaAttribute.UpdateMetaData(data.Templates.FirstOrDefault(t => t.Key.Equals(data.RuleClass.MetaDataReference)).Value);
            }
            else if (data.RuleEnum != null)
            {
                newDiaAttribute.MemberIndex = data.RuleEnum.Symbols.Count - 1;
            }

            newDiaAttribute.Name = "NewName";
        }


        private void checkDetails_Checked(object sender, RoutedEventArgs e)
        {
            HideShowDetails(sender);

        }

        private void checkDetails_Unchecked(object sender, RoutedEventArgs e)
        {
            HideShowDetails(sender);
        }

        /// <summary>
        /// Shows row details for the selected row when the node's checkbox is checked and collapses
        /// them when it is unchecked. Nodes with neither a class nor an enum are left unchanged.
        /// </summary>
        private static void HideShowDetails(object sender)
        {
            var node = Part.FindAncestor<Node>(sender as UIElement);
            if (node == null) return;
            var data = node.Data as DiaNodeData;
            if (data.RuleClass == null && data.RuleEnum == null) return;
            if ((sender as CheckBox).IsChecked == true)
            {
                data.ShowRowDetails = DataGridRowDetailsVisibilityMode.VisibleWhenSelected;
            }
            else
            {
                data.ShowRowDetails = DataGridRowDetailsVisibilityMode.Collapsed;
            }
        }

        private void checkReadOnly_Checked(object sender, RoutedEventArgs e)
        {
            SetReadOnlyTrueFalse(sender);
        }

        private void checkReadOnly_Unchecked(object sender, RoutedEventArgs e)
        {
            SetReadOnlyTrueFalse(sender);
        }
        /// <summary>
        /// Copies the checkbox state to the IsReadOnly flag of the row it is bound to. Checkboxes
        /// not bound to a DiaAttribute do nothing.
        /// </summary>
        private static void SetReadOnlyTrueFalse(object sender)
        {
            CheckBox cb = sender as CheckBox;
            var itemType = cb.DataContext as DiaAttribute;
            if (itemType != null)
            {
                if (cb.IsChecked == true)
                {
                    itemType.IsReadOnly = true;
                }
                else
                {
                    itemType.IsReadOnly = false;
                }
            }
        }
        private void DataGrid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            DataGrid grid = sender as DataGrid;
            if (grid == null) return;
            // Records the grid's current row for the menu handlers. A current item that is not a
            // DiaAttribute stores null, which turns those handlers into no-ops.
            _selectedAttribute = grid.CurrentItem as DiaAttribute;
        }
        private void mnuGridDelete_Click(object sender, RoutedEventArgs e)
        {
            if (_selectedAttribute == null) return;
            // Removal goes through the row's own node data. In the move handlers below, the second
            // argument is false for the one-step Up and Down actions and true for the Top and
            // Bottom actions.
            _selectedAttribute.DiaNodeData.DeleteAttribute(_selectedAttribute);
        }
        private void mnuGridMoveUp_Click(object sender, RoutedEventArgs e)
        {
            if (_selectedAttribute == null) return;
            _selectedAttribute.DiaNodeData.MoveAttributeUp(_selectedAttribute, false);
        }
        private void mnuGridMoveDown_Click(object sender, RoutedEventArgs e)
        {

            if (_selectedAttribute == null) return;
            _selectedAttribute.DiaNodeData.MoveAttributeDown(_selectedAttribute, false);
        }
        private void mnuGridMoveTop_Click(object sender, RoutedEventArgs e)
        {
            if (_selectedAttribute == null) return;
            _selectedAttribute.DiaNodeData.MoveAttributeUp(_selectedAttribute, true);
        }
        private void mnuGridMoveBottom_Click(object sender, RoutedEventArgs e)
        {
            if (_selectedAttribute == null) return;
            _selectedAttribute.DiaNodeData.MoveAttributeDown(_selectedAttribute, true);
        }
        /// <summary>
        /// Reloads the node's Templates from MetaDataProvider each time the dropdown opens, so the
        /// choices reflect the current metadata. DataGrid_InitializingNewItem reads the same
        /// Templates.
        /// </summary>
        private void ComboBox_OnDropDownOpened(object sender, EventArgs e)
        {
            var node = Part.FindAncestor<Node>(sender as UIElement);
            if (node == null) return;
            var data = node.Data as DiaNodeData;
            if (data == null) return;
            data.Templates = MetaDataProvider.MetaDataTypesDictionary;
        }

        #endregion
    }
}
