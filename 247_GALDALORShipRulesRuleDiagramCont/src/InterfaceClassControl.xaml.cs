/*
 * Shows one diagram node's rule class or enum members as editable grid rows and keeps them in step
 * with the node's linked task. On load, the control takes the node data from its parent Border's
 * PartBinding and copies matching task input values into the attributes. When the grid loses
 * focus, the values flow back and any missing task inputs are created. A new grid row first adds a
 * placeholder member to the underlying class or enum, then points the row at it. Check boxes
 * toggle an attribute's read-only flag and the node's row-details mode, and a static factory
 * builds and registers a node from a rule interface class.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using Northwoods.GoXam;
using Northwoods.GoXam.Model;
using PartBinding = Northwoods.GoXam.PartManager.PartBinding;
using GALDALOR.BRIX.Rules;
using GALDALOR.BRIX.Rules.Design;
using GALDALOR.ShipRules.RuleDiagram.Model;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// Interaction logic for InterfaceClassControl.xaml
    /// </summary>
    public partial class InterfaceClassControl : UserControl
    {
        public InterfaceClassControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Needs the control to already sit in its Border, so it runs from Loaded. Nothing is
        /// copied unless the bound data is a DiaNodeData with a linked task.
        /// </summary>
        public void InitClassControl()
        {
            Border testBorder = this.Parent as Border;
            PartBinding parentBinding = testBorder.DataContext as PartBinding;
            if (parentBinding == null)
                return;

            this.DataContext = parentBinding.Data;

            DiaNodeData node = this.DataContext as DiaNodeData;
            if (node == null || node.LinkTask == null)
                return;

            // Only attributes whose name matches a task input are overwritten; the others keep
            // their current value.
            foreach (DiaAttribute attrib in node.Items)
            {
                TaskPropertyEntry property = node.LinkTask.InputVariables.Find(attrib.Name);
                if (property != null)
                    attrib.Value = property.Value;
            }
        }

        /// <summary>
        /// The underlying member is added before the row is wired, so the row's MemberIndex is the
        /// last index. For example, a class with 3 properties gets a fourth, and the row takes
        /// index 3. Nodes with neither a class nor an enum leave the row unbound.
        /// </summary>
        private void DataGrid_InitializingNewItem(object sender, InitializingNewItemEventArgs e)
        {
            Node  node =  Part.FindAncestor<Node>(sender as UIElement);
            if (node == null)
                return;

            DiaNodeData data = node.Data as DiaNodeData;

            if (data.RuleClass == null && data.RuleEnum == null)
                return;

            // When both are set, the class wins, which matches the index choice below.
            if (data.RuleClass != null)
                data.RuleClass.AddProperty("NewName", "object");
            else if (data.RuleEnum != null)
                data.RuleEnum.AddValue("NewName", -1, "");
            DiaAttribute attrib = e.NewItem as DiaAttribute;
            attrib.RuleClass = data.RuleClass;
            attrib.RuleEnum = data.RuleEnum;
            if (data.RuleClass != null)
                attrib.MemberIndex = data.RuleClass.AllProperties.Count - 1;
            else if (data.RuleEnum != null)
                attrib.MemberIndex = data.RuleEnum.Symbols.Count - 1;

            attrib.Name = "NewName";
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
        /// An indeterminate box, where IsChecked is null, counts as unchecked, so the flag ends up
        /// either true or false.
        /// </summary>
        static private void SetReadOnlyTrueFalse(object sender)
        {
            CheckBox check = sender as CheckBox;
            DiaAttribute attribute = check.DataContext as DiaAttribute;
            bool? isChecked = check.IsChecked;
            if (attribute != null)
            {
                if ((isChecked != null && (bool)isChecked == true))
                    attribute.IsReadOnly = true;
                else
                    attribute.IsReadOnly = false;
            }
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
        /// The ancestor Node only acts as a guard; the setting is written to this control's own
        /// DataContext. Checked shows the details of the selected row, and anything else collapses
        /// them.
        /// </summary>
        private void HideShowDetails(object sender)
        {
            Node node = Part.FindAncestor<Node>(sender as UIElement);
            if (node == null)
                return;

            DiaNodeData data = this.DataContext as DiaNodeData;
            if (data.RuleClass == null && data.RuleEnum == null)
                return;

            CheckBox check = sender as CheckBox;
            bool? isChecked = check.IsChecked;
            if (isChecked != null && isChecked == true)
                data.ShowRowDetails = DataGridRowDetailsVisibilityMode.VisibleWhenSelected;
            else
                data.ShowRowDetails = DataGridRowDetailsVisibilityMode.Collapsed;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// The node is added to the model before its Items are filled, so the rows go into the same
        /// object the model holds.
        /// </summary>
        static public DiaNodeData GenerateRuleClassNode(IDiagramModel model, Point position, RuleInterfaceClass ruleClass)
        {
            // A missing or empty namespace defaults to Scripting, and this is written back onto
            // the class itself.
            if (ruleClass.Namespace == null || ruleClass.Namespace.Length <= 0)
                ruleClass.Namespace = "Scripting";
            // The GUID suffix keeps keys unique when the same type is placed more than once.
            string name = "RuleClass_" + ruleClass.TypeName + Guid.NewGuid().ToString();
            DiaNodeData node = new DiaNodeData { Key = name, Text = ruleClass.TypeName, Category = "RuleClass", Figure = NodeFigure.Rectangle };
            node.RuleClass = ruleClass;
            node.Location = position;
            model.AddNode(node);

            // add the properties to the element list of the node
            for (int i = 0; i < ruleClass.AllProperties.Count; i++)
            {
                Vardec v = ruleClass.AllProperties[i];
                DiaAttribute prop = null;
                string name2 = v.VarName;
                if (v.IsArray == false)    // if not array //
                {
                    // Keeps only the last dotted segment, so System.String shows as String.
                    string[] tempParts = v.VarTypeName.Split(".".ToCharArray());
                    string tempName = tempParts[tempParts.Count() - 1];
                    string comment = TrimString(v.Comment);
                    string tempValue = "";
                    if (v.DefaultValue != null)
                        tempValue = v.DefaultValue.ToString();

                    // Scalar members carry their default value as text, or an empty string when
                    // there is none, and use a light blue marker.
                    prop = new DiaAttribute(null, null, null, i, name2, tempName, "", "", comment, tempValue, true, NodeFigure.Ellipse, "LightBlue", "");
                }
                else
                {
                    string[] tempParts = v.VarTypeName.Split(".".ToCharArray());
                    string tempName = tempParts[tempParts.Count() - 1];
                    string comment = TrimString(v.Comment);


                    // Array members get no default value and use a darker blue marker to set them
                    // apart.
                    prop = new DiaAttribute(null, null, null, i, name2, tempName, "", "", comment, "", true, NodeFigure.Ellipse, "Blue", "");
                }

                // MemberIndex ties the row to its position in AllProperties, the same index rule
                // used for new rows.
                prop.MemberIndex = i;
                node.Items.Add(prop);
            }

            return node;
        }

        /// <summary>
        /// Replaces CR, LF and tab with spaces, then trims spaces at both ends while keeping inner
        /// runs. For example, tab, A, CR, LF, B and a trailing space become A, two spaces, B. Null
        /// and empty input are returned unchanged.
        /// </summary>
        static string TrimString(string strToken)
        {
            if (strToken == null)
                return strToken;
            if (strToken.Length <= 0)
                return strToken;

            char[] tempChar = strToken.ToCharArray();
            for (int i = 0; i < tempChar.Length; i++)
                if (tempChar[i] == '\r' || tempChar[i] == '\n' || tempChar[i] == '\t')
                    tempChar[i] = ' ';

            string tempStr = new string(tempChar);
            tempStr = tempStr.TrimStart(" ".ToCharArray());
            tempStr = tempStr.TrimEnd(" ".ToCharArray());
            return tempStr;
        }

        /// <summary>
        /// Works in the reverse direction to InitClassControl. It pushes each attribute value into
        /// the linked task, and adds an input with the attribute's name, value and type when none
        /// matches.
        /// </summary>
        private void DataGrid_LostFocus(object sender, RoutedEventArgs e)
        {
            DiaNodeData node = this.DataContext as DiaNodeData;
            if (node == null || node.LinkTask == null)
                return;

            foreach (DiaAttribute attrib in node.Items)
            {
                TaskPropertyEntry property = node.LinkTask.InputVariables.Find(attrib.Name);
                if (property == null)
                    node.LinkTask.InputVariables.Add(attrib.Name, attrib.Value, attrib.Type);
                else
                    property.Value = attrib.Value;
            }
        }

        /// <summary>
        /// Initialising here rather than in the constructor lets InitClassControl read the parent
        /// Border once the control is in place.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            InitClassControl();
        }
    }
}
