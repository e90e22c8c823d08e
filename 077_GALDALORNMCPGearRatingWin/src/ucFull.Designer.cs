namespace GALDALOR.NMCP.GearRating.Win
{
    partial class ucFull : TabPageBaseClass
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.fwdMainClassResult = new GALDALOR.NMCP.Common.Win.FlowDocumentReportWapper();
            this.SuspendLayout();
            // 
            // fwdMainClassResult
            // 
            this.fwdMainClassResult.AutoScroll = true;
            this.fwdMainClassResult.BackColor = System.Drawing.Color.White;
            this.fwdMainClassResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fwdMainClassResult.Location = new System.Drawing.Point(0, 0);
            this.fwdMainClassResult.Name = "fwdMainClassResult";
            this.fwdMainClassResult.Size = new System.Drawing.Size(438, 461);
            this.fwdMainClassResult.TabIndex = 2;
            // 
            // ucFull
            // 
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.fwdMainClassResult);
            this.Name = "ucFull";
            this.Size = new System.Drawing.Size(438, 461);

            this.ResumeLayout(false);

            }

        #endregion

        private System.Windows.Documents.Table AddTable(System.Windows.Documents.FlowDocument doc)
        {
            System.Windows.Documents.Table table = new System.Windows.Documents.Table();
            doc.Blocks.Add(table);
            table.Columns.Add(new System.Windows.Documents.TableColumn());
            table.Columns.Add(new System.Windows.Documents.TableColumn());
            table.Columns.Add(new System.Windows.Documents.TableColumn());
            table.Columns.Add(new System.Windows.Documents.TableColumn());
            table.Columns.Add(new System.Windows.Documents.TableColumn());
            table.Columns[0].Width = new System.Windows.GridLength(widthFirstColum);
            table.Columns[1].Width = new System.Windows.GridLength(widthSecondColum);
            table.Columns[2].Width = new System.Windows.GridLength(widthThirdColum);
            table.Columns[3].Width = new System.Windows.GridLength(widthFourthColum);
            table.Columns[4].Width = new System.Windows.GridLength(widthFifthColum);

            table.RowGroups.Add(new System.Windows.Documents.TableRowGroup());
            return table;
        }
        private System.Windows.Documents.Table AddTableMaterial(System.Windows.Documents.FlowDocument doc)
        {

            System.Windows.Documents.Table table = new System.Windows.Documents.Table();
            doc.Blocks.Add(table);
            table.Columns.Add(new System.Windows.Documents.TableColumn());
            table.Columns.Add(new System.Windows.Documents.TableColumn());
            table.Columns.Add(new System.Windows.Documents.TableColumn());
            table.Columns[0].Width = new System.Windows.GridLength(widthFirstColum);
            table.Columns[1].Width = new System.Windows.GridLength(5);

            table.Columns[2].Width = new System.Windows.GridLength(290);

            table.RowGroups.Add(new System.Windows.Documents.TableRowGroup());
            return table;
        }
        private System.Windows.Documents.Table AddTableISOSurfaceHardness(System.Windows.Documents.FlowDocument doc)
        {
            System.Windows.Documents.Table table = new System.Windows.Documents.Table();
            doc.Blocks.Add(table);
            table.Columns.Add(new System.Windows.Documents.TableColumn());
            table.Columns.Add(new System.Windows.Documents.TableColumn());
            table.Columns.Add(new System.Windows.Documents.TableColumn());
            table.Columns.Add(new System.Windows.Documents.TableColumn());
            table.Columns.Add(new System.Windows.Documents.TableColumn());
            table.Columns.Add(new System.Windows.Documents.TableColumn());
            table.Columns[0].Width = new System.Windows.GridLength(widthFirstColum);
            table.Columns[1].Width = new System.Windows.GridLength(widthSecondColum);
            table.Columns[2].Width = new System.Windows.GridLength(widthThirdColum);
            table.Columns[3].Width = new System.Windows.GridLength(widthFourthColum);
            table.Columns[4].Width = new System.Windows.GridLength(45);
            table.Columns[5].Width = new System.Windows.GridLength(widthSixthColum);

            table.RowGroups.Add(new System.Windows.Documents.TableRowGroup());
            return table;
        }
        private System.Windows.Documents.Table AddTableCalculationMethod(System.Windows.Documents.FlowDocument doc)
        {
            double width = widthFirstColum + widthSecondColum + widthThirdColum + widthFourthColum + widthFifthColum;

            System.Windows.Documents.Table table = new System.Windows.Documents.Table();
            doc.Blocks.Add(table);
            table.Columns.Add(new System.Windows.Documents.TableColumn());
            table.Columns[0].Width = new System.Windows.GridLength(width);

            table.RowGroups.Add(new System.Windows.Documents.TableRowGroup());
            return table;
        }
        private System.Windows.Documents.Table AddTableScuffingCalculationDescriptionForISO(System.Windows.Documents.FlowDocument doc)
        {
            double width = widthFirstColum + widthSecondColum + widthThirdColum + widthFourthColum + widthFifthColum;

            int width1 = 16;
            System.Windows.Documents.Table table = new System.Windows.Documents.Table();
            doc.Blocks.Add(table);
            table.Columns.Add(new System.Windows.Documents.TableColumn());
            table.Columns.Add(new System.Windows.Documents.TableColumn());
            table.Columns[0].Width = new System.Windows.GridLength(width1);
            table.Columns[1].Width = new System.Windows.GridLength(width - width1);
            table.RowGroups.Add(new System.Windows.Documents.TableRowGroup());
            return table;
        }
        static string _hardnessWarning = "Hardening depth has not been specified. It is assumed that applied hardening depth is in compliance with recommended values";

    }
}
