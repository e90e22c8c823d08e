namespace GALDALOR.Nauticus.Hull.CsisWinNEO {
    public partial class LoadCondAndCompLoadsCtrl {
        private void InitializeComponentPart3() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadCondAndCompLoadsCtrl));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle18 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle19 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle20 = new System.Windows.Forms.DataGridViewCellStyle();

            // 
            // toolStripCLCreateNew
            // 
            this.toolStripCLCreateNew.Text = "Create new";
            this.toolStripCLCreateNew.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripCLCreateNew.ToolTipText = "Create new compartment loads for the  " +
"compartments selected in the tank plan\\nAlternatively drag the compartments from" +
" the tank plan and drop them in the Compartment loads grid";
            this.toolStripCLCreateNew.Click += new System.EventHandler(this.toolStripCLCreateNew_Click);
            // 
            // toolStripCLEdit
            // 
            this.toolStripCLEdit.AutoSize = false;
            this.toolStripCLEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripCLEdit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripCLEdit.Image")));
            this.toolStripCLEdit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripCLEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripCLEdit.Name = "toolStripCLEdit";
            this.toolStripCLEdit.Size = new System.Drawing.Size(90, 18);
            this.toolStripCLEdit.Text = "Edit";
            this.toolStripCLEdit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripCLEdit.ToolTipText = "Edit selected compartment loads or compartment load attributes";
            this.toolStripCLEdit.Click += new System.EventHandler(this.toolStripCLEdit_Click);
            // 
            // toolStripCLDelete
            // 
            this.toolStripCLDelete.AutoSize = false;
            this.toolStripCLDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripCLDelete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripCLDelete.Image")));
            this.toolStripCLDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripCLDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripCLDelete.Name = "toolStripCLDelete";
            this.toolStripCLDelete.Size = new System.Drawing.Size(90, 18);
            this.toolStripCLDelete.Text = "Delete";
            this.toolStripCLDelete.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripCLDelete.ToolTipText = "Delete selected compartment loads";
            this.toolStripCLDelete.Click += new System.EventHandler(this.toolStripCLDelete_Click);
            // 
            // toolStripCLResetSorting
            // 
            this.toolStripCLResetSorting.AutoSize = false;
            this.toolStripCLResetSorting.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripCLResetSorting.Image = ((System.Drawing.Image)(resources.GetObject("toolStripCLResetSorting.Image")));
            this.toolStripCLResetSorting.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripCLResetSorting.Name = "toolStripCLResetSorting";
            this.toolStripCLResetSorting.Size = new System.Drawing.Size(90, 18);
            this.toolStripCLResetSorting.Text = "Reset sorting";
            this.toolStripCLResetSorting.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripCLResetSorting.Click += new System.EventHandler(this.toolStripCLResetSorting_Click);

            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.dataGridViewLoadingConditions);
            this.splitContainer1.Panel1.Controls.Add(this.toolStripLC);
            this.splitContainer1.Panel1.Controls.Add(this.toolStripLCHeader);
            // 150
            this.splitContainer1.Panel1MinSize = 150;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panelDynamicSeaPressure);
            this.splitContainer1.Panel2.Controls.Add(this.panelAccelerations);
            this.splitContainer1.Panel2.Controls.Add(this.panelWheelLoads);
            this.splitContainer1.Panel2.Controls.Add(this.panelDeckLoads);
            this.splitContainer1.Panel2.Controls.Add(this.panelHatchCoverLoads);
            this.splitContainer1.Panel2.Controls.Add(this.panelContOnDeckLoads);
            this.splitContainer1.Panel2.Controls.Add(this.panelPointLoads);
            this.splitContainer1.Panel2.Controls.Add(this.panelCraneLoads);
            this.splitContainer1.Panel2.Controls.Add(this.panelCompartmentLoads);
            this.splitContainer1.Panel2.Controls.Add(this.toolStripCLHeader);
            // 150
            this.splitContainer1.Panel2MinSize = 150;
            this.splitContainer1.Size = new System.Drawing.Size(2000, 400);
            this.splitContainer1.SplitterDistance = 150;
            this.splitContainer1.SplitterWidth = 6;
            this.splitContainer1.TabIndex = 32;

            // 
            // panelAccelerations
            // 
            this.panelAccelerations.Controls.Add(this.dataGridViewAccelerations);
            this.panelAccelerations.Controls.Add(this.toolStripAC);
            this.panelAccelerations.Location = new System.Drawing.Point(1616, 30);
            this.panelAccelerations.Name = "panelAccelerations";
            this.panelAccelerations.Size = new System.Drawing.Size(365, 186);
            this.panelAccelerations.TabIndex = 36;
            this.panelAccelerations.Visible = false;
            // 
            // dataGridViewAccelerations
            // 
            this.dataGridViewAccelerations.AllowDrop = true;
            this.dataGridViewAccelerations.AllowUserToAddRows = false;
            this.dataGridViewAccelerations.AllowUserToDeleteRows = false;
            this.dataGridViewAccelerations.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewAccelerations.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
            dataGridViewCellStyle18.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle18.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle18.Font = new System.Drawing.Font("Verdana", 8.25F);
            dataGridViewCellStyle18.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle18.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle18.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle18.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewAccelerations.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle18;
            this.dataGridViewAccelerations.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
            if (System.Threading.Thread.CurrentThread.GetApartmentState() == System.Threading.ApartmentState.STA) {
                this.dataGridViewAccelerations.ColumnHeadersHeight = 31;
            }
            this.dataGridViewAccelerations.DefaultCellStyle.Format = "0.####";
            this.dataGridViewAccelerations.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colACSurge,
            this.colACSway,
            this.colACHeave,
            this.colACPitch,
            this.colACPitchAngle,
            this.colACRoll,
            this.colACRollAngle});
            this.dataGridViewAccelerations.ContextMenuStrip = this.contextMenuStripAC;
            this.dataGridViewAccelerations.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewAccelerations.Location = new System.Drawing.Point(91, 0);
            this.dataGridViewAccelerations.Name = "dataGridViewAccelerations";
            this.dataGridViewAccelerations.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
            this.dataGridViewAccelerations.RowHeadersWidth = 25;
            this.dataGridViewAccelerations.RowTemplate.Height = 19;
            this.dataGridViewAccelerations.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewAccelerations.ShowCellToolTips = false;
            this.dataGridViewAccelerations.Size = new System.Drawing.Size(274, 186);
            this.dataGridViewAccelerations.TabIndex = 9;
            this.dataGridViewAccelerations.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewAccelerations_CellMouseEnter);
            this.dataGridViewAccelerations.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewAccelerations_CellMouseLeave);
            this.dataGridViewAccelerations.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewAccelerations_DataError);
            this.dataGridViewAccelerations.SelectionChanged += new System.EventHandler(this.dataGridViewAccelerations_SelectionChanged);
            this.dataGridViewAccelerations.KeyDown += dataGridViewAccelerations_KeyDown;

            // 
            // colACSurge
            // 
            this.colACSurge.DataPropertyName = "mSurge";
			dataGridViewCellStyle19.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			this.colACSurge.DefaultCellStyle = dataGridViewCellStyle19;
            this.colACSurge.HeaderText = "a_surge\\n(m/s2)";
            this.colACSurge.Name = "colACSurge";
            this.colACSurge.ToolTipText = "Longitudinal acceleration due to surge motion";
            this.colACSurge.Width = 70;
            // 
            // colACSway
            // 
            this.colACSway.DataPropertyName = "mSway";
            this.colACSway.HeaderText = "a_sway\\n(m/s2)";
            this.colACSway.Name = "colACSway";
            this.colACSway.ToolTipText = "Transverse acceleration due to sway motion";
            // 
            // colACHeave
            // 
            this.colACHeave.DataPropertyName = "mHeave";
            this.colACHeave.HeaderText = "a_heave\\n(m/s2)";
            this.colACHeave.Name = "colACHeave";
            this.colACHeave.ToolTipText = "Vertical acceleration due to heave motion";
            // 
            // colACPitch
            // 
            this.colACPitch.DataPropertyName = "mPitch";
            this.colACPitch.HeaderText = "a_pitch\\n(rad/s2)";
            this.colACPitch.Name = "colACPitch";
            this.colACPitch.ToolTipText = "Pitch acceleration";
            // 
            // colACPitchAngle
            // 
            this.colACPitchAngle.DataPropertyName = "mPitchAngle";
            this.colACPitchAngle.HeaderText = "φ\\n(deg)";
            this.colACPitchAngle.Name = "colACPitchAngle";
            this.colACPitchAngle.ToolTipText = "Pitch angle";
            // 
            // colACRoll
            // 
            this.colACRoll.DataPropertyName = "mRoll";
            this.colACRoll.HeaderText = "a_roll\\n(rad/s2)";
            this.colACRoll.Name = "colACRoll";
            this.colACRoll.ToolTipText = "Roll acceleration";
            // 
            // colACRollAngle
            // 
            this.colACRollAngle.DataPropertyName = "mRollAngle";
            this.colACRollAngle.HeaderText = "θ\\n(deg)";
            this.colACRollAngle.Name = "colACRollAngle";
            this.colACRollAngle.ToolTipText = "Roll angle";


            // 
            // contextMenuStripAC
            // 
            this.contextMenuStripAC.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemACCopyToClipboard,
            this.toolStripMenuItemACPasteFromClipboard});
            this.contextMenuStripAC.Name = "contextMenuStripLC";
            this.contextMenuStripAC.Size = new System.Drawing.Size(103, 48);
            // 
            // toolStripMenuItemACCopyToClipboard
            // 
            this.toolStripMenuItemACCopyToClipboard.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemACCopyToClipboard.Image")));
            this.toolStripMenuItemACCopyToClipboard.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripMenuItemACCopyToClipboard.ImageTransparentColor = System.Drawing.Color.Red;
            this.toolStripMenuItemACCopyToClipboard.Name = "toolStripMenuItemACCopyToClipboard";
            this.toolStripMenuItemACCopyToClipboard.Size = new System.Drawing.Size(102, 22);
            this.toolStripMenuItemACCopyToClipboard.Text = "Copy";
            this.toolStripMenuItemACCopyToClipboard.Click += new System.EventHandler(this.toolStripMenuItemACCopyToClipboard_Click);
            // 
            // toolStripMenuItemACPasteFromClipboard
            // 
            this.toolStripMenuItemACPasteFromClipboard.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemACPasteFromClipboard.Image")));
            this.toolStripMenuItemACPasteFromClipboard.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripMenuItemACPasteFromClipboard.ImageTransparentColor = System.Drawing.Color.Red;
            this.toolStripMenuItemACPasteFromClipboard.Name = "toolStripMenuItemACPasteFromClipboard";
            this.toolStripMenuItemACPasteFromClipboard.Size = new System.Drawing.Size(102, 22);
            this.toolStripMenuItemACPasteFromClipboard.Text = "Paste";
            this.toolStripMenuItemACPasteFromClipboard.Click += new System.EventHandler(this.toolStripMenuItemACPasteFromClipboard_Click);
            // 
            // toolStripAC
            // 
            this.toolStripAC.Dock = System.Windows.Forms.DockStyle.Left;
            this.toolStripAC.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.toolStripAC.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripAC.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripACCreateNew,
            this.toolStripACDelete,
            this.toolStripACRecalculateRuleValue,
            this.toolStripACRecalculateInterpolated});
            this.toolStripAC.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Table;
            this.toolStripAC.Location = new System.Drawing.Point(0, 0);
            this.toolStripAC.Name = "toolStripAC";
            this.toolStripAC.Size = new System.Drawing.Size(91, 186);
            this.toolStripAC.TabIndex = 31;
            this.toolStripAC.Text = "toolStrip1";
            // 
            // toolStripACCreateNew
            // 
            this.toolStripACCreateNew.AutoSize = false;
            this.toolStripACCreateNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripACCreateNew.Image = ((System.Drawing.Image)(resources.GetObject("toolStripACCreateNew.Image")));
            this.toolStripACCreateNew.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripACCreateNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripACCreateNew.Name = "toolStripACCreateNew";
            this.toolStripACCreateNew.Size = new System.Drawing.Size(90, 18);
            this.toolStripACCreateNew.Text = "Create new";
            this.toolStripACCreateNew.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripACCreateNew.ToolTipText = "Create new accelerations";
            this.toolStripACCreateNew.Click += new System.EventHandler(this.toolStripACCreateNew_Click);
            // 
            // toolStripACDelete
            // 
            this.toolStripACDelete.AutoSize = false;
            this.toolStripACDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripACDelete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripACDelete.Image")));
            this.toolStripACDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripACDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripACDelete.Name = "toolStripACDelete";
            this.toolStripACDelete.Size = new System.Drawing.Size(90, 18);
            this.toolStripACDelete.Text = "Delete";
            this.toolStripACDelete.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripACDelete.ToolTipText = "Delete accelerations";
            this.toolStripACDelete.Click += new System.EventHandler(this.toolStripACDelete_Click);
            // 
            // toolStripACRecalculateRuleValue
            // 
            this.toolStripACRecalculateRuleValue.AutoSize = false;
            this.toolStripACRecalculateRuleValue.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripACRecalculateRuleValue.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripACRecalculateRuleValue.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripACRecalculateRuleValue.Name = "toolStripACRecalculateRule";
            this.toolStripACRecalculateRuleValue.Size = new System.Drawing.Size(90, 18);
            this.toolStripACRecalculateRuleValue.Text = "Recalc rule";
            this.toolStripACRecalculateRuleValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripACRecalculateRuleValue.ToolTipText = "Recalculate rule value for accelerations";
            this.toolStripACRecalculateRuleValue.Click += new System.EventHandler(this.toolStripACRecalculateRuleValue_Click);
            // 
            // toolStripACRecalculateInterpolated
            // 
            this.toolStripACRecalculateInterpolated.AutoSize = false;
            this.toolStripACRecalculateInterpolated.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripACRecalculateInterpolated.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripACRecalculateInterpolated.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripACRecalculateInterpolated.Name = "toolStripACRecalculateInterpolated";
            this.toolStripACRecalculateInterpolated.Size = new System.Drawing.Size(90, 18);
            this.toolStripACRecalculateInterpolated.Text = "Interpolate";
            this.toolStripACRecalculateInterpolated.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripACRecalculateInterpolated.ToolTipText = "Recalculate interpolated value for accelerations";
            this.toolStripACRecalculateInterpolated.Click += new System.EventHandler(this.toolStripACRecalculateInterpolated_Click);


            // 
            // panelDynamicSeaPressure
            // 
            this.panelDynamicSeaPressure.Controls.Add(this.dataGridViewDynamicSeaPressure);
            this.panelDynamicSeaPressure.Controls.Add(this.toolStripDP);
            this.panelDynamicSeaPressure.Location = new System.Drawing.Point(1616, 30);
            this.panelDynamicSeaPressure.Name = "panelDynamicSeaPressure";
            this.panelDynamicSeaPressure.Size = new System.Drawing.Size(365, 186);
            this.panelDynamicSeaPressure.TabIndex = 36;
            this.panelDynamicSeaPressure.Visible = false;
            // 
            // dataGridViewDynamicSeaPressure
            // 
            this.dataGridViewDynamicSeaPressure.AllowDrop = true;
            this.dataGridViewDynamicSeaPressure.AllowUserToAddRows = false;
            this.dataGridViewDynamicSeaPressure.AllowUserToDeleteRows = false;
            this.dataGridViewDynamicSeaPressure.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewDynamicSeaPressure.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
            dataGridViewCellStyle18.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle18.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle18.Font = new System.Drawing.Font("Verdana", 8.25F);
            dataGridViewCellStyle18.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle18.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle18.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle18.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewDynamicSeaPressure.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle18;
            this.dataGridViewDynamicSeaPressure.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
            if (System.Threading.Thread.CurrentThread.GetApartmentState() == System.Threading.ApartmentState.STA) {
                this.dataGridViewDynamicSeaPressure.ColumnHeadersHeight = 44;
            }
            this.dataGridViewDynamicSeaPressure.DefaultCellStyle.Format = "0.####";
            this.dataGridViewDynamicSeaPressure.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colDPRule,
            this.colDPUser,
            this.colDPFactor});
            this.dataGridViewDynamicSeaPressure.ContextMenuStrip = this.contextMenuStripDP;
            this.dataGridViewDynamicSeaPressure.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewDynamicSeaPressure.Location = new System.Drawing.Point(91, 0);
            this.dataGridViewDynamicSeaPressure.Name = "dataGridViewDynamicSeaPressure";
            this.dataGridViewDynamicSeaPressure.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
            this.dataGridViewDynamicSeaPressure.RowHeadersWidth = 25;
            this.dataGridViewDynamicSeaPressure.RowTemplate.Height = 19;
            this.dataGridViewDynamicSeaPressure.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewDynamicSeaPressure.ShowCellToolTips = false;
            this.dataGridViewDynamicSeaPressure.Size = new System.Drawing.Size(274, 186);
            this.dataGridViewDynamicSeaPressure.TabIndex = 9;
            this.dataGridViewDynamicSeaPressure.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewDynamicSeaPressure_CellMouseEnter);
            this.dataGridViewDynamicSeaPressure.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewDynamicSeaPressure_CellMouseLeave);
            this.dataGridViewDynamicSeaPressure.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewDynamicSeaPressure_DataError);
            this.dataGridViewDynamicSeaPressure.SelectionChanged += new System.EventHandler(this.dataGridViewDynamicSeaPressure_SelectionChanged);
            this.dataGridViewDynamicSeaPressure.KeyDown += dataGridViewDynamicSeaPressure_KeyDown;
            this.dataGridViewDynamicSeaPressure.CellValueChanged += dataGridViewDynamicSeaPressure_CellValueChanged;

            this.colDPRule.DataPropertyName = "mRuleValue";
			dataGridViewCellStyle19.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			this.colDPRule.DefaultCellStyle = dataGridViewCellStyle19;
            this.colDPRule.HeaderText = "Rule value\\nP_BSP-WL-uls\\n(kN/m2)";
            this.colDPRule.Name = "colDPRule";
            this.colDPRule.ToolTipText = "Rule value for dynamic external sea pressure (BSP-1P) in WL, port side at midship";
            this.colDPRule.Width = 100;
            // 
            // colDPUser
            // 
            this.colDPUser.DataPropertyName = "mUserValue";
            this.colDPUser.HeaderText = "User value\\nP_Dir-WL-uls\\n(kN/m2)";
            this.colDPUser.Name = "colDPUser";
            this.colDPUser.ToolTipText = "User value for dynamic external sea pressure (BSP-1P) in WL, port side at midship";
            // 
            // colDPFactor
            // 
            this.colDPFactor.DataPropertyName = "mFactor";
            this.colDPFactor.HeaderText = "Factor\nfp-uls";
            this.colDPFactor.Name = "colDPFactor";
            this.colDPFactor.ToolTipText = "Dynamic sea pressure factor, P_Dir-WL-uls/P_BSP-WL-uls";
            this.colDPFactor.Width = 60;
            // 
            // contextMenuStripDP
            // 
            this.contextMenuStripDP.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemDPCopyToClipboard,
            this.toolStripMenuItemDPPasteFromClipboard});
            this.contextMenuStripDP.Name = "contextMenuStripDP";
            this.contextMenuStripDP.Size = new System.Drawing.Size(103, 48);
            // 
            // toolStripMenuItemDPCopyToClipboard
            // 
            this.toolStripMenuItemDPCopyToClipboard.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemACCopyToClipboard.Image")));
            this.toolStripMenuItemDPCopyToClipboard.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripMenuItemDPCopyToClipboard.ImageTransparentColor = System.Drawing.Color.Red;
            this.toolStripMenuItemDPCopyToClipboard.Name = "toolStripMenuItemDPCopyToClipboard";
            this.toolStripMenuItemDPCopyToClipboard.Size = new System.Drawing.Size(102, 22);
            this.toolStripMenuItemDPCopyToClipboard.Text = "Copy";
            this.toolStripMenuItemDPCopyToClipboard.Click += new System.EventHandler(this.toolStripMenuItemDPCopyToClipboard_Click);
            // 
            // toolStripMenuItemDPPasteFromClipboard
            // 
            this.toolStripMenuItemDPPasteFromClipboard.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemACPasteFromClipboard.Image")));
            this.toolStripMenuItemDPPasteFromClipboard.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripMenuItemDPPasteFromClipboard.ImageTransparentColor = System.Drawing.Color.Red;
            this.toolStripMenuItemDPPasteFromClipboard.Name = "toolStripMenuItemDPPasteFromClipboard";
            this.toolStripMenuItemDPPasteFromClipboard.Size = new System.Drawing.Size(102, 22);
            this.toolStripMenuItemDPPasteFromClipboard.Text = "Paste";
            this.toolStripMenuItemDPPasteFromClipboard.Click += new System.EventHandler(this.toolStripMenuItemDPPasteFromClipboard_Click);
            // 
            // toolStripDP
            // 
            this.toolStripDP.Dock = System.Windows.Forms.DockStyle.Left;
            this.toolStripDP.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.toolStripDP.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripDP.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDPCreateNew,
            this.toolStripDPDelete,
            this.toolStripDPRecalculateInterpolated});
            this.toolStripDP.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Table;
            this.toolStripDP.Location = new System.Drawing.Point(0, 0);
            this.toolStripDP.Name = "toolStripDP";
            this.toolStripDP.Size = new System.Drawing.Size(91, 186);
            this.toolStripDP.TabIndex = 31;
            this.toolStripDP.Text = "toolStrip1";
            // 
            // toolStripDPCreateNew
            // 
            this.toolStripDPCreateNew.AutoSize = false;
            this.toolStripDPCreateNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDPCreateNew.Image = ((System.Drawing.Image)(resources.GetObject("toolStripACCreateNew.Image")));
            this.toolStripDPCreateNew.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripDPCreateNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDPCreateNew.Name = "toolStripDPCreateNew";
            this.toolStripDPCreateNew.Size = new System.Drawing.Size(90, 18);
            this.toolStripDPCreateNew.Text = "Create new";
            this.toolStripDPCreateNew.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripDPCreateNew.ToolTipText = "Create new dynamic pressure";
            this.toolStripDPCreateNew.Click += new System.EventHandler(this.toolStripDPCreateNew_Click);
            // 
            // toolStripDPDelete
            // 
            this.toolStripDPDelete.AutoSize = false;
            this.toolStripDPDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDPDelete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripACDelete.Image")));
            this.toolStripDPDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripDPDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDPDelete.Name = "toolStripDPDelete";
            this.toolStripDPDelete.Size = new System.Drawing.Size(90, 18);
            this.toolStripDPDelete.Text = "Delete";
            this.toolStripDPDelete.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripDPDelete.ToolTipText = "Delete dynamic pressure";
            this.toolStripDPDelete.Click += new System.EventHandler(this.toolStripDPDelete_Click);
            // 
            // toolStripDPRecalculateInterpolated
            // 
            this.toolStripDPRecalculateInterpolated.AutoSize = false;
            this.toolStripDPRecalculateInterpolated.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDPRecalculateInterpolated.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripDPRecalculateInterpolated.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDPRecalculateInterpolated.Name = "toolStripDPRecalculateInterpolated";
            this.toolStripDPRecalculateInterpolated.Size = new System.Drawing.Size(90, 18);
            this.toolStripDPRecalculateInterpolated.Text = "Interpolate";
            this.toolStripDPRecalculateInterpolated.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripDPRecalculateInterpolated.ToolTipText = "Recalculate interpolated value for dynamic pressure factor";
            this.toolStripDPRecalculateInterpolated.Click += new System.EventHandler(this.toolStripDPRecalculateInterpolated_Click);


            // 
            // panelWheelLoads
            // 
            this.panelWheelLoads.Controls.Add(this.dataGridViewWheelLoads);
            this.panelWheelLoads.Controls.Add(this.toolStripWL);
            this.panelWheelLoads.Location = new System.Drawing.Point(1220, 29);
            this.panelWheelLoads.Name = "panelWheelLoads";
            this.panelWheelLoads.Size = new System.Drawing.Size(365, 186);
            this.panelWheelLoads.TabIndex = 35;
            // 
            // dataGridViewWheelLoads
            // 
            this.dataGridViewWheelLoads.AllowDrop = true;
            this.dataGridViewWheelLoads.AllowUserToAddRows = false;
            this.dataGridViewWheelLoads.AllowUserToDeleteRows = false;
            this.dataGridViewWheelLoads.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewWheelLoads.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
            dataGridViewCellStyle20.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle20.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle20.Font = new System.Drawing.Font("Verdana", 8.25F);
            dataGridViewCellStyle20.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle20.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle20.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle20.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewWheelLoads.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle20;
            this.dataGridViewWheelLoads.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
            if (System.Threading.Thread.CurrentThread.GetApartmentState() == System.Threading.ApartmentState.STA) {
                this.dataGridViewWheelLoads.ColumnHeadersHeight = 85;
            }
            this.dataGridViewWheelLoads.DefaultCellStyle.Format = "0.####";
            this.dataGridViewWheelLoads.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colWLName});
            this.dataGridViewWheelLoads.ContextMenuStrip = this.contextMenuStripWL;
            this.dataGridViewWheelLoads.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewWheelLoads.Location = new System.Drawing.Point(91, 0);
            this.dataGridViewWheelLoads.Name = "dataGridViewWheelLoads";
            this.dataGridViewWheelLoads.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
            this.dataGridViewWheelLoads.RowHeadersWidth = 25;
            this.dataGridViewWheelLoads.RowTemplate.Height = 19;
            this.dataGridViewWheelLoads.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewWheelLoads.ShowCellToolTips = false;
            this.dataGridViewWheelLoads.Size = new System.Drawing.Size(274, 186);
            this.dataGridViewWheelLoads.TabIndex = 9;
            this.dataGridViewWheelLoads.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewWheelLoads_CellContentClick);
            this.dataGridViewWheelLoads.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewWheelLoads_CellDoubleClick);
            this.dataGridViewWheelLoads.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewWheelLoads_CellEnter);
            this.dataGridViewWheelLoads.CellLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewWheelLoads_CellLeave);
            this.dataGridViewWheelLoads.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewWheelLoads_CellMouseDown);
            this.dataGridViewWheelLoads.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewWheelLoads_CellMouseEnter);
            this.dataGridViewWheelLoads.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewWheelLoads_CellMouseLeave);
            this.dataGridViewWheelLoads.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGridViewWheelLoads_CellBeginEdit);
            this.dataGridViewWheelLoads.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewWheelLoads_CellValueChanged);
            this.dataGridViewWheelLoads.CurrentCellChanged += new System.EventHandler(this.dataGridViewWheelLoads_CurrentCellChanged);
            this.dataGridViewWheelLoads.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewWheelLoads_DataError);
            this.dataGridViewWheelLoads.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridViewWheelLoads_EditingControlShowing);
            this.dataGridViewWheelLoads.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dataGridViewWheelLoads_RowsAdded);
            this.dataGridViewWheelLoads.SelectionChanged += new System.EventHandler(this.dataGridViewWheelLoads_SelectionChanged);
            this.dataGridViewWheelLoads.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridViewWheelLoads_KeyDown);

            // 
            // colWLName
            // 
            this.colWLName.DataPropertyName = "mName";

        }
    }
}
