/*
 * Three helpers each turn a caller-supplied Table into a four-column layout with fixed widths and
 * one empty row group, then append it to the FlowDocument's blocks. They differ only in column
 * widths and in whether the table is appended before or after setup.
 */
using System.Windows.Documents;
using System.Windows;
using System.Windows.Media.Media3D;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    public partial class ResultGenerator    
    {
        private void CreateInputTable(FlowDocument doc, Table tab)
        {
            // The four columns must exist before the widths below index into them; fewer would
            // make Columns[3] throw.
            tab.Columns.Add(new TableColumn());
            tab.Columns.Add(new TableColumn());
            tab.Columns.Add(new TableColumn());
            tab.Columns.Add(new TableColumn());           
            tab.RowGroups.Add(new TableRowGroup());           
            // Widths are in device-independent pixels, 340+80+140+60 giving 620 in total.
            tab.Columns[0].Width = new GridLength(340); 
            tab.Columns[1].Width = new GridLength(80);          
            tab.Columns[2].Width = new GridLength(140);   
            tab.Columns[3].Width = new GridLength(60);                                      
            doc.Blocks.Add(tab);
        }

        private void CreateOptionalInputTable(FlowDocument doc, Table tab)
        {
            // Appended before setup, which still works because the document holds the same Table
            // object that the following lines change.
            doc.Blocks.Add(tab);
            tab.Columns.Add(new TableColumn());
            tab.Columns.Add(new TableColumn());
            tab.Columns.Add(new TableColumn());
            tab.Columns.Add(new TableColumn());
            tab.RowGroups.Add(new TableRowGroup());
            tab.Columns[0].Width = new GridLength(340);
            // This layout totals 615: 340+90+125+60.
            tab.Columns[1].Width = new GridLength(90);
            tab.Columns[2].Width = new GridLength(125);
            tab.Columns[3].Width = new GridLength(60);                        
        }

        private void CreateIceClassInputTable(FlowDocument doc, Table tab)
        {
            doc.Blocks.Add(tab);
            tab.Columns.Add(new TableColumn());
            tab.Columns.Add(new TableColumn());
            tab.Columns.Add(new TableColumn());
            tab.Columns.Add(new TableColumn());
            tab.RowGroups.Add(new TableRowGroup());
            tab.Columns[0].Width = new GridLength(340);
            // This layout totals 620: 340+100+115+65.
            tab.Columns[1].Width = new GridLength(100);
            tab.Columns[2].Width = new GridLength(115);
            tab.Columns[3].Width = new GridLength(65);          
        }
    }
}
