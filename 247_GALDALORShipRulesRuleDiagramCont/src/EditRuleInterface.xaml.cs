/*
 * Hosts the EditRuleInterface XAML user control; the constructor only loads its markup and adds no
 * behaviour.
 */
using System.Windows;
using System.Windows.Controls;
using GALDALOR.BRIX.Rules.Design;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// Interaction logic for EditRuleInterface.xaml
    /// </summary>
    public partial class EditRuleInterface : UserControl
    {
        public EditRuleInterface()
        {
            InitializeComponent();
        }
    }
}
