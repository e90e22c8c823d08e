/*
 * Closes the entity script popup once the parent control accepts the edited script. After closing,
 * the parent control regenerates the diagram.
 */
using System.Windows;
using System.Windows.Controls;
using Northwoods.GoXam;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// Interaction logic for EntityForm.xaml
    /// </summary>
    public partial class EntityForm
    {

        #region Variables
        /// <summary>
        /// Must be set before the close button is used, because the click handler calls it without
        /// a null check.
        /// </summary>
        public DataTypesControl ParentControl;
        #endregion

        #region Constructor
        public EntityForm()
        {
            InitializeComponent();
        }
        #endregion 

        #region Misc.
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var popupNode = Part.FindAncestor<Node>(e.OriginalSource as UIElement);

            if (popupNode == null) return;

            var data = popupNode.DataContext as DiaNodeData;
            // The script text, rule class and rule enum go to the parent; a true result closes the
            // popup directly.
            if (ParentControl.EntityFormClosed(editScript.GetText(), data.RuleClass, data.RuleEnum))
            {
                popupNode.Visible = false;
                ParentControl.GenerateDiagram();
                return;
            }
            // When the parent rejects the script, OK still closes and regenerates the diagram,
            // while Cancel keeps the popup open for further edits.
            if (MessageBox.Show("There are errors in the script, you will loose your changes if you Close this window! \n Close window ?", "Warning!", MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
            {
                popupNode.Visible = false;
                ParentControl.GenerateDiagram();
            }
        }
        #endregion

    }
}
