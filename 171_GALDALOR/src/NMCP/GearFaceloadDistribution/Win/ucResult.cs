/*
 * Builds the result view for a face load distribution calculation as a titled container. Each tab
 * holds a ucGraph that draws one CurveType from the same Result. The two wheel tabs are created
 * only when the wheel geometry has a positive shaft length, so the wheel image getters depend on
 * that case. Each Get method returns the image stream from one tab's graph.
 */
using System;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;
using System.Drawing;
using GALDALOR.NMCP.Common.Core;
using ucContainer = GALDALOR.NMCP.GearRating.Win.ucContainer;

namespace GALDALOR.NMCP.GearFaceloadDistribution.Win
{
    public class ucResult : ucContainer
    {
        private Result _result;
        private ucGraph pagePElasticS;
        private ucGraph pagePElasticM;
        private ucGraph pageWElasticS;
        private ucGraph pageWElasticM;
        private ucGraph pageDeflections;
        private ucGraph pageLoad;
        private ucGraph pageSingle;
        private System.ComponentModel.IContainer components;
        private TextBox txtKHb;
        private DataGridView dataGridView1;
        private NMCPLabel nmcpLabel1;

        public ucResult(Result result, string title) : base(title)
        {
            this._result = result;
            InitializeComponent();

            // Graphs receive this control's current size, which InitializeComponent has just set
            // to 518 by 356, and tabs appear in the order of these Add calls.
            tabContainer.TabPages.Add((this.pagePElasticS = new ucGraph("Pinion elastic curve, shaft", result, CurveType.PinionElasticShaft, this.Width, this.Height)));
            tabContainer.TabPages.Add((this.pagePElasticM = new ucGraph("Pinion elastic curve, mesh", result, CurveType.PinionElasticMesh, this.Width, this.Height)));
            // When the shaft length is zero or negative, pageWElasticS and pageWElasticM stay null
            // and no wheel tabs are shown.
            if (this._result.Data.WheelGeometry.ShaftLength > 0)
            {
                tabContainer.TabPages.Add((this.pageWElasticS = new ucGraph("Wheel elastic curve, shaft", result, CurveType.WheelElasticShaft, this.Width, this.Height)));
                tabContainer.TabPages.Add((this.pageWElasticM = new ucGraph("Wheel elastic curve, mesh", result, CurveType.WheelElasticMesh, this.Width, this.Height)));
            }
            tabContainer.TabPages.Add((this.pageDeflections = new ucGraph("Combined deflections", result, CurveType.Deflections, this.Width, this.Height)));
            tabContainer.TabPages.Add((this.pageLoad = new ucGraph("Load distribution", result, CurveType.Load, this.Width, this.Height)));
            tabContainer.TabPages.Add((this.pageSingle = new ucGraph("Single curves", result, CurveType.Single, this.Width, this.Height)));
            this.BackColor = Color.White;
        }

        public System.IO.Stream GetPinionElasticCurve()
        {
            return this.pagePElasticS.GetImage();
        }

        public System.IO.Stream GetWheelElasticCurve()
        {
            // Requires the wheel shaft tab, which exists only when the wheel ShaftLength is above
            // zero.
            return this.pageWElasticS.GetImage();
        }
        public System.IO.Stream GetPinionDeflection()
        {
            // Returns the pinion mesh curve, not the shaft curve that GetPinionElasticCurve
            // returns.
            return this.pagePElasticM.GetImage();
        }

        public System.IO.Stream GetWheelDeflection()
        {
            // Like GetWheelElasticCurve, this reads a tab that exists only for a positive wheel
            // shaft length. It returns the mesh curve.
            return this.pageWElasticM.GetImage();
        }

        public System.IO.Stream GetCombinedDeflection()
        {
            return this.pageDeflections.GetImage();
        }

        public System.IO.Stream GetLoadDistribution()
        {
            return this.pageLoad.GetImage();
        }

        public System.IO.Stream GetSingleCurves()
        {
            return this.pageSingle.GetImage();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtKHb = new System.Windows.Forms.TextBox();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.nmcpLabel1 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // txtKHb
            // 
            this.txtKHb.Location = new System.Drawing.Point(220, 3);
            this.txtKHb.Name = "txtKHb";
            this.txtKHb.ReadOnly = true;
            this.txtKHb.Size = new System.Drawing.Size(116, 21);
            this.txtKHb.TabIndex = 1;
            // 
            // dataGridView1
            // 
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Location = new System.Drawing.Point(3, 29);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.Size = new System.Drawing.Size(460, 300);
            this.dataGridView1.TabIndex = 2;

            // 
            // nmcpLabel1
            // 
            this.nmcpLabel1.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Middle;
            this.nmcpLabel1.Location = new System.Drawing.Point(3, 4);
            this.nmcpLabel1.Name = "nmcpLabel1";
            this.nmcpLabel1.Size = new System.Drawing.Size(211, 24);
            this.nmcpLabel1.String = "Face load distribution factor, K|3H|4b";
            this.nmcpLabel1.TabIndex = 3;

            // 
            // ucResult
            // 
            this.Controls.Add(this.nmcpLabel1);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.txtKHb);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "ucResult";
            this.Size = new System.Drawing.Size(518, 356);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
