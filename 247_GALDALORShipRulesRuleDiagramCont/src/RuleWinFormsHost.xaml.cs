/*
 * Places a Windows Forms table editor, bound to a given Table, inside a WPF host control and
 * disposes both the editor and the host together.
 */
using GALDALOR.BRIX.Rules;
using GALDALOR.BRIX.Rules.Design;
using GALDALOR.BRIX.Rules.Win;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// Interaction logic for RuleWinFormsHost.xaml
    /// </summary>
    public partial class RuleWinFormsHost : UserControl, IDisposable
    {
        public RuleWinFormsHost()
        {
            InitializeComponent(); 
        }

        public void AddTableTool(GALDALOR.BRIX.Rules.Design.Table table)
        {
            TableEditTool t = new TableEditTool();
            t.Table = table;
            
            formsHost.Child = t;
        }

        public void Dispose()
        {
            // Child stays null until AddTableTool runs, so this check lets Dispose run on a host
            // that never got a tool.
            if (formsHost.Child != null)
            {
                formsHost.Child.Dispose();
            }
            formsHost.Dispose();
        }
    }
}
