/*
 * Popup editor for a conditional node's script. The close button hides the enclosing node and
 * writes the editor's text into that node's task item Script.
 */
using System.Windows;
using System.Windows.Controls;
using Northwoods.GoXam;
using Northwoods.GoXam.Tool;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// Interaction logic for EditConditional.xaml
    /// </summary>
    public partial class EditConditional : UserControl
    {
        public EditConditional()
        {
            InitializeComponent();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Node node = Part.FindAncestor<Node>(e.OriginalSource as UIElement);
            ClosePopup(node);
            
        }
        internal void ClosePopup(Node popup)
        {
            if (popup != null)
            {
                popup.Visible = false;
                // The popup's LocationElement must have a DiaNodeData with a task item as its
                // DataContext; otherwise this line or the script write throws.
                DiaNodeData nodeData = (DiaNodeData)popup.LocationElement.DataContext;

                
                nodeData.TaskItem.Script = editScript.GetText();
            } 
        }      
    }
}
