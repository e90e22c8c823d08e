using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>
    /// Interface towards user.
    /// </summary>
    public partial class LoadCondAndCompLoadsCtrl : CtrlToolBase
    {
        private void InitializeComponentPart2()
        {
            
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadCondAndCompLoadsCtrl));

            //
            // colPressureValveSetting
            //
            this.colPressureValveSetting.ToolTipText = "Setting of pressure relief valve, Ppv";
            this.colPressureValveSetting.Visible = false;
            this.colPressureValveSetting.Width = 60;

            //
            // colPressureValveSettingAlt2
            //
            this.colPressureValveSettingAlt2.DataPropertyName = "mPressureValveSettingSAlt2";
            this.colPressureValveSettingAlt2.HeaderText = "Opt. design\\n" +
                                                          "vapour\\n" +
                                                          "pressure\\n" +
                                                          "Harbour S\\n" +
                                                          "(kN/m2)";
            this.colPressureValveSettingAlt2.Name = "colPressureValveSettingAlt2";
            this.colPressureValveSettingAlt2.ToolTipText = "Optional increased setting of pressure relief valve in harbour, Ppv.";
            this.colPressureValveSettingAlt2.Visible = false;
            this.colPressureValveSettingAlt2.Width = 90;

            //
            // colStaticOverpressure
            //
            this.colStaticOverpressure.DataPropertyName = "mStaticOverpressureSD";
            this.colStaticOverpressure.HeaderText = "Static\\n" +
                                                    "over-\\n" +
                                                    "pressure\\n" +
                                                    "(kN/m2)";
            this.colStaticOverpressure.Name = "colStaticOverpressure";
            this.colStaticOverpressure.ToolTipText = "Owner's requirement: Static overpressure to be included in the load combination S+D";
            this.colStaticOverpressure.Visible = false;
            this.colStaticOverpressure.Width = 60;

            //
            // colBulkCargoMass
            //
            this.colBulkCargoMass.DataPropertyName = "mBulkCargoMass";
            this.colBulkCargoMass.HeaderText = "Bulk cargo\\n" +
                                               "mass\\n" +
                                               "(t)";
            this.colBulkCargoMass.Name = "colBulkCargoMass";
            this.colBulkCargoMass.ToolTipText = "Bulk cargo mass";
            this.colBulkCargoMass.Width = 50;

            //
            // colAngleOfRepose
            //
            this.colAngleOfRepose.DataPropertyName = "mAngleOfRepose";
            this.colAngleOfRepose.HeaderText = "Angle of\\n" +
                                               "repose\\n" +
                                               "(deg)";
            this.colAngleOfRepose.Name = "colAngleOfRepose";
            this.colAngleOfRepose.ToolTipText = "Angle of repose for bulk loads";
            this.colAngleOfRepose.Width = 50;

            //
            // colPermeability
            //
            this.colPermeability.DataPropertyName = "mPermeability";
            this.colPermeability.HeaderText = "Per-\\n" +
                                              "mea-\\n" +
                                              "bility";
            this.colPermeability.Name = "colPermeability";
            this.colPermeability.ToolTipText = "Permeability of bulk cargo";
            this.colPermeability.Width = 45;
            colCoilLength.DataPropertyName = "mCoilLength";
            colCoilLength.HeaderText = "Coil\\n" +
                                       "length\\n" +
                                       "(mm)";
            colCoilLength.Name = "colCoilLength";
            colCoilLength.ToolTipText = "Length of a steel coil. ";
            colCoilLength.Width = 50;

            //
            // colCoilDiameter
            //
            colCoilDiameter.DataPropertyName = "mCoilDiameter";
            colCoilDiameter.HeaderText = "Coil\\n" +
                                         "dia.\\n" +
                                         "(mm)";
            colCoilDiameter.Name = "colCoilDiameter";
            colCoilDiameter.ToolTipText = "Diameter of a steel coil. ";
            colCoilDiameter.Width = 50;

            //
            // colCoilMass
            //
            colCoilMass.DataPropertyName = "mCoilMass";
            colCoilMass.HeaderText = "Coil\\n" +
                                     "mass\\n" +
                                     "(t)";
            colCoilMass.Name = "colCoilMass";
            colCoilMass.ToolTipText = "Mass of one steel coil (t).";
            colCoilMass.Width = 50;

            //
            // colNoOfTiers
            //
            colNoOfTiers.DataPropertyName = "mNoOfTiers";
            colNoOfTiers.HeaderText = "No of\\n" +
                                      "tiers";
            colNoOfTiers.Name = "colNoOfTiers";
            colNoOfTiers.ToolTipText = "Number of tiers of steel coils. ";
            colNoOfTiers.Width = 45;

            //
            // colNoOfDunnages
            //
            colNoOfDunnages.DataPropertyName = "mNoOfDunnages";
            colNoOfDunnages.HeaderText = "No of\\n" +
                                         "dun-\\n" +
                                         "nages";
            colNoOfDunnages.Name = "colNoOfDunnages";
            colNoOfDunnages.ToolTipText = "Number of dunnages supporting one row of steel coils. ";
            colNoOfDunnages.Width = 45;

            //
            // colCoilArr
            //
            colCoilArr.DataPropertyName = "mSteelCoilArrBetweenFloors";
            colCoilArr.HeaderText = "Coil arr.\\n" +
                                    "between\\n" +
                                    "floors";
            colCoilArr.Name = "colCoilArr";
            colCoilArr.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            colCoilArr.Width = 60;

            //
            // colDunnageOutermostDist
            //
            colDunnageOutermostDist.DataPropertyName = "mDistanceBtwOutermostDunnages";
            colDunnageOutermostDist.HeaderText = "Dist.\\n" +
                                                 "outm.\\n" +
                                                 "dunn.\\n" +
                                                 "(mm)";
            colDunnageOutermostDist.Name = "colDunnageOutermostDist";
            colDunnageOutermostDist.ToolTipText = "Distance between outermost dunnages in mm. ";
            colDunnageOutermostDist.Width = 50;

            //
            // colBreadthOfDunnage
            //
            colBreadthOfDunnage.DataPropertyName = "mBreadthOfDunnage";
            colBreadthOfDunnage.HeaderText = "Breadth of\\n" +
                                             "dunnage\\n" +
                                             "(mm)";
            colBreadthOfDunnage.Name = "colBreadthOfDunnage";
            colBreadthOfDunnage.ToolTipText = "Actual breadth of dunnages (mm).";
            colBreadthOfDunnage.Width = 60;

            //
            // colKeyCoil
            //
            colKeyCoil.DataPropertyName = "mKeyCoil";
            colKeyCoil.HeaderText = "Key\\n" +
                                    "coil";
            colKeyCoil.Name = "colKeyCoil";
            colKeyCoil.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            colKeyCoil.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            colKeyCoil.Width = 60;

            //
            // colKeyCoilIndex
            //
            colKeyCoilIndex.DataPropertyName = "mKeyCoilHopperIndex";
            colKeyCoilIndex.HeaderText = "Key\\n" +
                                         "coil\\n" +
                                         "index";
            colKeyCoilIndex.Name = "colKeyCoilIndex";
            colKeyCoilIndex.ToolTipText = "Location of key coil from hopper sloping plate or inner hull plate. \\nEnter a number > 0 to indicate presence of key coil. Index of 2 or 3 will increase Ck.";
            colKeyCoilIndex.Width = 45;
            //
            // colNumberOfLoadPointDunnages
            //
            colNumberOfLoadPointDunnages.DataPropertyName = "NumberOfLoadPointDunnages";
            colNumberOfLoadPointDunnages.HeaderText = "Number of load point dunnages";
            colNumberOfLoadPointDunnages.Name = "colNumberOfLoadPointDunnages";
            colNumberOfLoadPointDunnages.Visible = false;
            //
            // colCGDistAP
            //
            this.colCGDistAP.DataPropertyName = "mCompLoadXcog";
            this.colCGDistAP.HeaderText = "CG\\n" +
                                          "distance\\n" +
                                          "from AP\\n" +
                                          "(mm)";
            this.colCGDistAP.Name = "colCGDistAP";
            this.colCGDistAP.ToolTipText = "Centre of gravity for cargo,\ndistance from AP";
            this.colCGDistAP.Width = 60;
            this.colCGDistCL.DataPropertyName = "mCompLoadYcog";
            this.colCGDistCL.HeaderText = "CG\\n" +
                                          "distance\\n" +
                                          "from CL\\n" +
                                          "(mm)";
            this.colCGDistCL.Name = "colCGDistCL";
            this.colCGDistCL.ToolTipText = "Centre of gravity for cargo,\ndistance from centre line";
            this.colCGDistCL.Width = 60;
            this.colCGDistBL.DataPropertyName = "mCompLoadZcog";
            this.colCGDistBL.HeaderText = "CG\\n" +
                                          "distance\\n" +
                                          "from BL\\n" +
                                          "(mm)";
            this.colCGDistBL.Name = "colCGDistBL";
            this.colCGDistBL.ToolTipText = "Centre of gravity for cargo,\ndistance from base line";
            this.colCGDistBL.Width = 60;
            this.colFreeSurfaceCentreAP.DataPropertyName = "mCompLoadXfs";
            this.colFreeSurfaceCentreAP.HeaderText = "Free surface\\n" +
                                                     "centre\\n" +
                                                     "from AP\\n" +
                                                     "(mm)";
            this.colFreeSurfaceCentreAP.Name = "colFreeSurfaceCentreAP";
            this.colFreeSurfaceCentreAP.ToolTipText = "Centre of free surface of liquid in tank,\ndistance from AP";
            this.colFreeSurfaceCentreAP.Width = 95;
            colFreeSurfaceCentreCL.DataPropertyName = "mCompLoadYfs";
            colFreeSurfaceCentreCL.HeaderText = "Free surface\\n" +
                                                "centre\\n" +
                                                "from CL\\n" +
                                                "(mm)";
            colFreeSurfaceCentreCL.Name = "colFreeSurfaceCentreCL";
            colFreeSurfaceCentreCL.ToolTipText = "Centre of free surface of liquid in tank,\ndistance from centre line";
            colFreeSurfaceCentreCL.Width = 95;
            //
            // colRefPointCalculationUsed
            //
            this.colRefPointCalculationUsed.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.colRefPointCalculationUsed.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.colRefPointCalculationUsed.HeaderText = "Calculation of\\n" +
                                                         "reference point";
            this.colRefPointCalculationUsed.Name = "colRefPointCalculationUsed";
            this.colRefPointCalculationUsed.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.colRefPointCalculationUsed.ToolTipText = "Select how to calculate heighest point in tank";
            //
            // colReferencePointX
            //
            this.colReferencePointX.HeaderText = "Reference\\n" +
                                                 "point\\n" +
                                                 "x_j (m)";

            this.colReferencePointX.Name = "colReferencePointX";
            this.colReferencePointX.ToolTipText = "X-position of highest liquid surface top when taking accelerations into account.";
            this.colReferencePointX.Width = 70;
            //
            // colReferencePointY
            //
            this.colReferencePointY.HeaderText = "Reference\\n" +
                                                 "point\\n" +
                                                 "y_j (m)";
            this.colReferencePointY.Name = "colReferencePointY";
            this.colReferencePointY.ToolTipText = "Y-position of highest liquid surface top when taking accelerations into account.";
            this.colReferencePointY.Width = 70;
            //
            // colReferencePointZ
            //
            this.colReferencePointZ.HeaderText = "Reference\\n" +
                                                 "point\\n" +
                                                 "z_j (m)";
            this.colReferencePointZ.Name = "colReferencePointZ";
            this.colReferencePointZ.ToolTipText = "Z-position of highest liquid surface top when taking accelerations into account.";
            this.colReferencePointZ.Width = 70;
            //
            // contextMenuStripCL
            //
            this.contextMenuStripCL.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                                                                                    this.toolStripMenuItemCLEdit,
                                                                                                    this.toolStripMenuItemCLCopyToClipboard,
                                                                                                    this.toolStripMenuItemCLPasteFromClipboard});
            this.contextMenuStripCL.Name = "contextMenuStripCL";
            this.contextMenuStripCL.Size = new System.Drawing.Size(103, 70);
            //
            // toolStripMenuItemCLEdit
            //
            this.toolStripMenuItemCLEdit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemCLEdit.Image")));
            this.toolStripMenuItemCLEdit.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripMenuItemCLEdit.Name = "toolStripMenuItemCLEdit";
            this.toolStripMenuItemCLEdit.Size = new System.Drawing.Size(102, 22);
            this.toolStripMenuItemCLEdit.Text = "Edit";
            this.toolStripMenuItemCLEdit.Click += new System.EventHandler(this.toolStripMenuItemCLEdit_Click);
            //
            // toolStripMenuItemCLCopyToClipboard
            //
            this.toolStripMenuItemCLCopyToClipboard.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemCLCopyToClipboard.Image")));
            this.toolStripMenuItemCLCopyToClipboard.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripMenuItemCLCopyToClipboard.ImageTransparentColor = System.Drawing.Color.Red;
            this.toolStripMenuItemCLCopyToClipboard.Name = "toolStripMenuItemCLCopyToClipboard";
            this.toolStripMenuItemCLCopyToClipboard.Size = new System.Drawing.Size(102, 22);
            this.toolStripMenuItemCLCopyToClipboard.Text = "Copy";
            this.toolStripMenuItemCLCopyToClipboard.Click += new System.EventHandler(this.toolStripMenuItemCLCopyToClipboard_Click);
            //
            // toolStripMenuItemCLPasteFromClipboard
            //
            this.toolStripMenuItemCLPasteFromClipboard.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemCLPasteFromClipboard.Image")));
            this.toolStripMenuItemCLPasteFromClipboard.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripMenuItemCLPasteFromClipboard.ImageTransparentColor = System.Drawing.Color.Red;
            this.toolStripMenuItemCLPasteFromClipboard.Name = "toolStripMenuItemCLPasteFromClipboard";
            this.toolStripMenuItemCLPasteFromClipboard.Size = new System.Drawing.Size(102, 22);
            this.toolStripMenuItemCLPasteFromClipboard.Text = "Paste";
            this.toolStripMenuItemCLPasteFromClipboard.Click += new System.EventHandler(this.toolStripMenuItemCLPasteFromClipboard_Click);
            //
            // toolStripLC
            //
            this.toolStripLC.Dock = System.Windows.Forms.DockStyle.Left;
            this.toolStripLC.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.toolStripLC.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripLC.Items.AddRange(
                new System.Windows.Forms.ToolStripItem[]
                {
                    this.toolStripLCCreateStandard, this.toolStripLCCreateStandard2, this.toolStripLCCreateNew, this.toolStripLCEdit, this.toolStripLCCopy,
                    this.toolStripLCDelete, this.toolStripLCRecalcTargets, this.toolStripLCResetSorting
                });
            this.toolStripLC.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Table;
            this.toolStripLC.Location = new System.Drawing.Point(0, 27);
            this.toolStripLC.Name = "toolStripLC";
            this.toolStripLC.Size = new System.Drawing.Size(91, 123);
            this.toolStripLC.TabIndex = 28;
            this.toolStripLC.Text = "toolStrip1";
            //
            // toolStripLCCreateStandard
            //
            this.toolStripLCCreateStandard.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripLCCreateStandard.Image = ((System.Drawing.Image)(resources.GetObject("toolStripLCCreateStandard.Image")));
            this.toolStripLCCreateStandard.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripLCCreateStandard.Name = "toolStripLCCreateStandard";
            this.toolStripLCCreateStandard.Size = new System.Drawing.Size(90, 17);
            this.toolStripLCCreateStandard.Text = "Create standard";
            this.toolStripLCCreateStandard.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripLCCreateStandard.ToolTipText = "Create standard loading conditions";
            this.toolStripLCCreateStandard.Click += new System.EventHandler(this.toolStripButtonLCCreateStandard_Click);
            //
            // toolStripLCCreateStandard2
            //
            this.toolStripLCCreateStandard2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripLCCreateStandard2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripLCCreateStandard.Image")));
            this.toolStripLCCreateStandard2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripLCCreateStandard2.Name = "toolStripLCCreateStandard2";
            this.toolStripLCCreateStandard2.Size = new System.Drawing.Size(90, 17);
            this.toolStripLCCreateStandard2.Text = "Create standard Tank loads";
            this.toolStripLCCreateStandard2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripLCCreateStandard2.ToolTipText = "Create standard tank loading conditions for combination carrier";
            this.toolStripLCCreateStandard2.Click += new System.EventHandler(this.toolStripButtonLCCreateStandard2_Click);
            this.toolStripLCCreateStandard2.Visible = false;
            //
            // toolStripLCCreateNew
            //
            this.toolStripLCCreateNew.AutoSize = false;
            this.toolStripLCCreateNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripLCCreateNew.Image = ((System.Drawing.Image)(resources.GetObject("toolStripLCCreateNew.Image")));
            this.toolStripLCCreateNew.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripLCCreateNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripLCCreateNew.Name = "toolStripLCCreateNew";
            this.toolStripLCCreateNew.Size = new System.Drawing.Size(90, 18);
            this.toolStripLCCreateNew.Text = "Create new";
            this.toolStripLCCreateNew.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripLCCreateNew.ToolTipText = "Create new loading condition";
            this.toolStripLCCreateNew.Click += new System.EventHandler(this.toolStripButtonLCCreateNew_Click);
            //
            // toolStripLCEdit
            //
            this.toolStripLCEdit.AutoSize = false;
            this.toolStripLCEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripLCEdit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripLCEdit.Image")));
            this.toolStripLCEdit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripLCEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripLCEdit.Name = "toolStripLCEdit";
            this.toolStripLCEdit.Size = new System.Drawing.Size(90, 18);
            this.toolStripLCEdit.Text = "Edit";
            this.toolStripLCEdit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripLCEdit.ToolTipText = "Edit selected loading conditions or loading condition attributes";
            this.toolStripLCEdit.Click += new System.EventHandler(this.toolStripButtonLCEdit_Click);
            //
            // toolStripLCCopy
            //
            this.toolStripLCCopy.AutoSize = false;
            this.toolStripLCCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripLCCopy.Image = ((System.Drawing.Image)(resources.GetObject("toolStripLCCopy.Image")));
            this.toolStripLCCopy.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripLCCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripLCCopy.Name = "toolStripLCCopy";
            this.toolStripLCCopy.Size = new System.Drawing.Size(90, 18);
            this.toolStripLCCopy.Text = "Duplicate";
            this.toolStripLCCopy.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripLCCopy.ToolTipText = "Duplicate selected loading conditions";
            this.toolStripLCCopy.Click += new System.EventHandler(this.toolStripButtonLCCopy_Click);
            //
            // toolStripLCDelete
            //
            this.toolStripLCDelete.AutoSize = false;
            this.toolStripLCDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripLCDelete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripLCDelete.Image")));
            this.toolStripLCDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripLCDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripLCDelete.Name = "toolStripLCDelete";
            this.toolStripLCDelete.Size = new System.Drawing.Size(90, 18);
            this.toolStripLCDelete.Text = "Delete";
            this.toolStripLCDelete.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripLCDelete.ToolTipText = "Delete selected loading conditions";
            this.toolStripLCDelete.Click += new System.EventHandler(this.toolStripButtonLCDelete_Click);
            //
            // toolStripLCRecalcTargets
            //
            this.toolStripLCRecalcTargets.AutoSize = false;
            this.toolStripLCRecalcTargets.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripLCRecalcTargets.Image = ((System.Drawing.Image)(resources.GetObject("toolStripLCRecalcTargets.Image")));
            this.toolStripLCRecalcTargets.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripLCRecalcTargets.Name = "toolStripLCRecalcTargets";
            this.toolStripLCRecalcTargets.Size = new System.Drawing.Size(90, 18);
            this.toolStripLCRecalcTargets.Text = "Recalc targets";
            this.toolStripLCRecalcTargets.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripLCRecalcTargets.ToolTipText = "Recalculate target hull girder loads for the selected loading conditions";
            this.toolStripLCRecalcTargets.Click += new System.EventHandler(this.toolStripLCRecalcTargets_Click);
            //
            // toolStripLCResetSorting
            //
            this.toolStripLCResetSorting.AutoSize = false;
            this.toolStripLCResetSorting.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripLCResetSorting.Image = ((System.Drawing.Image)(resources.GetObject("toolStripLCResetSorting.Image")));
            this.toolStripLCResetSorting.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripLCResetSorting.Name = "toolStripLCResetSorting";
            this.toolStripLCResetSorting.Size = new System.Drawing.Size(90, 18);
            this.toolStripLCResetSorting.Text = "Reset sorting";
            this.toolStripLCResetSorting.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripLCResetSorting.Click += new System.EventHandler(this.toolStripButtonLCResetSorting_Click);
            //
            // toolStripLCHeader
            //
            this.toolStripLCHeader.AutoSize = false;
            this.toolStripLCHeader.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripLCHeader.Items.AddRange(
                new System.Windows.Forms.ToolStripItem[]
                {
                    this.toolStripLCHeaderLabel, this.toolStripLCLabelAge, this.toolStripLCTextAge, this.toolStripLCUnitAge, this.toolStripLCLabelDesignLife,
                    this.toolStripLCTextDesignLife, this.toolStripLCUnitDesignLife, this.toolStripLCLabelTotFatLife, this.toolStripLCTextTotFatLife,
                    this.toolStripLCUnitTotFatLife, this.toolStripButtonHeaderLCInformation, this.toolStripLabelHeaderLCInformation,
                    this.toolStripLabelDensityLessThan1p78, this.toolStripComboDensityLessThan1p78, this.toolStripLabelFractionTimeAtSea,
                    this.toolStripLCTextFractionTimeAtSea, this.toolStripLCLabelTrading, this.toolStripLCComboBoxTrading
                });
            this.toolStripLCHeader.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolStripLCHeader.Location = new System.Drawing.Point(0, 0);
            this.toolStripLCHeader.Name = "toolStripLCHeader";
            this.toolStripLCHeader.Size = new System.Drawing.Size(2000, 27);
            this.toolStripLCHeader.TabIndex = 29;
            this.toolStripLCHeader.Text = "toolStrip1";
            //
            // toolStripLCHeaderLabel
            //
            this.toolStripLCHeaderLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripLCHeaderLabel.Name = "toolStripLCHeaderLabel";
            this.toolStripLCHeaderLabel.Size = new System.Drawing.Size(180, 24);
            this.toolStripLCHeaderLabel.Text = "Prescriptive loading conditions";
            this.toolStripLCHeaderLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // toolStripLCLabelAge
            //
            this.toolStripLCLabelAge.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.toolStripLCLabelAge.Margin = new System.Windows.Forms.Padding(30, 1, 0, 2);
            this.toolStripLCLabelAge.Name = "toolStripLCLabelAge";
            this.toolStripLCLabelAge.Size = new System.Drawing.Size(111, 24);
            this.toolStripLCLabelAge.Text = "Age (past operation):";
            this.toolStripLCLabelAge.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolStripLCLabelAge.Visible = false;
            //
            // toolStripLCTextAge
            //
            this.toolStripLCTextAge.AutoSize = false;
            this.toolStripLCTextAge.Name = "toolStripLCTextAge";
            this.toolStripLCTextAge.Size = new System.Drawing.Size(30, 21);
            this.toolStripLCTextAge.KeyDown += new System.Windows.Forms.KeyEventHandler(this.toolStripLCTextAge_KeyDown);
            this.toolStripLCTextAge.Validated += new System.EventHandler(this.toolStripLCTextAge_Validated);
            this.toolStripLCTextAge.Visible = false;
            //
            // toolStripLCUnitAge
            //
            this.toolStripLCUnitAge.Name = "toolStripLCUnitAge";
            this.toolStripLCUnitAge.Size = new System.Drawing.Size(42, 24);
            this.toolStripLCUnitAge.Text = "(years)";
            this.toolStripLCUnitAge.Visible = false;
            //
            // toolStripLCLabelDesignLife
            //
            this.toolStripLCLabelDesignLife.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.toolStripLCLabelDesignLife.Margin = new System.Windows.Forms.Padding(20, 1, 0, 2);
            this.toolStripLCLabelDesignLife.Name = "toolStripLCLabelDesignLife";
            this.toolStripLCLabelDesignLife.Size = new System.Drawing.Size(188, 24);
            this.toolStripLCLabelDesignLife.Text = "Fatigue design life (future operation):";
            this.toolStripLCLabelDesignLife.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // toolStripLCTextDesignLife
            //
            this.toolStripLCTextDesignLife.AutoSize = false;
            this.toolStripLCTextDesignLife.Name = "toolStripLCTextDesignLife";
            this.toolStripLCTextDesignLife.Size = new System.Drawing.Size(30, 21);
            this.toolStripLCTextDesignLife.KeyDown += new System.Windows.Forms.KeyEventHandler(this.toolStripLCTextDesignLife_KeyDown);
            this.toolStripLCTextDesignLife.Validated += new System.EventHandler(this.toolStripLCTextDesignLife_Validated);
            //
            // toolStripLCUnitDesignLife
            //
            this.toolStripLCUnitDesignLife.Name = "toolStripLCUnitDesignLife";
            this.toolStripLCUnitDesignLife.Size = new System.Drawing.Size(42, 24);
            this.toolStripLCUnitDesignLife.Text = "(years)";
            //
            // toolStripLCLabelTotFatLife
            //
            this.toolStripLCLabelTotFatLife.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.toolStripLCLabelTotFatLife.Margin = new System.Windows.Forms.Padding(20, 1, 0, 2);
            this.toolStripLCLabelTotFatLife.Name = "toolStripLCLabelTotFatLife";
            this.toolStripLCLabelTotFatLife.Size = new System.Drawing.Size(85, 24);
            this.toolStripLCLabelTotFatLife.Text = "Total fatigue life";
            //
            // toolStripLCTextTotFatLife
            //
            this.toolStripLCTextTotFatLife.AutoSize = false;
            this.toolStripLCTextTotFatLife.Name = "toolStripLCTextTotFatLife";
            this.toolStripLCTextTotFatLife.ReadOnly = true;
            this.toolStripLCTextTotFatLife.Size = new System.Drawing.Size(30, 21);
            //
            // toolStripLCUnitTotFatLife
            //
            this.toolStripLCUnitTotFatLife.Name = "toolStripLCUnitTotFatLife";
            this.toolStripLCUnitTotFatLife.Size = new System.Drawing.Size(42, 24);
            this.toolStripLCUnitTotFatLife.Text = "(years)";
            //
            // toolStripButtonHeaderLCInformation
            //
            this.toolStripButtonHeaderLCInformation.AutoToolTip = false;
            this.toolStripButtonHeaderLCInformation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonHeaderLCInformation.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonHeaderLCInformation.Image")));
            this.toolStripButtonHeaderLCInformation.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonHeaderLCInformation.Margin = new System.Windows.Forms.Padding(30, 1, 0, 2);
            this.toolStripButtonHeaderLCInformation.Name = "toolStripButtonHeaderLCInformation";
            this.toolStripButtonHeaderLCInformation.Size = new System.Drawing.Size(23, 24);
            this.toolStripButtonHeaderLCInformation.ToolTipText = "Specified in code";
            //
            // toolStripLabelHeaderLCInformation
            //
            this.toolStripLabelHeaderLCInformation.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.toolStripLabelHeaderLCInformation.Margin = new System.Windows.Forms.Padding(2, 1, 0, 2);
            this.toolStripLabelHeaderLCInformation.Name = "toolStripLabelHeaderLCInformation";
            this.toolStripLabelHeaderLCInformation.Size = new System.Drawing.Size(100, 24);
            this.toolStripLabelHeaderLCInformation.Text = "Specified in code";
            this.toolStripLabelHeaderLCInformation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripLabelHeaderLCInformation.Visible = false;
            //
            // toolStripLabelDensityLessThan1p78
            //
            this.toolStripLabelDensityLessThan1p78.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.toolStripLabelDensityLessThan1p78.Margin = new System.Windows.Forms.Padding(30, 1, 0, 2);
            this.toolStripLabelDensityLessThan1p78.Name = "toolStripLabelDensityLessThan1p78";
            this.toolStripLabelDensityLessThan1p78.Size = new System.Drawing.Size(454, 24);
            this.toolStripLabelDensityLessThan1p78.Text = "The vessel is required to carry cargoes with density less than 1.78 t/m3 in alterna" +
                                                          "te condition";
            this.toolStripLabelDensityLessThan1p78.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolStripLabelDensityLessThan1p78.Visible = false;
            //
            // toolStripComboDensityLessThan1p78
            //
            this.toolStripComboDensityLessThan1p78.AutoSize = false;
            this.toolStripComboDensityLessThan1p78.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripComboDensityLessThan1p78.Items.AddRange(new object[]
            {
                "No",
                "Yes"
            });
            this.toolStripComboDensityLessThan1p78.Name = "toolStripComboDensityLessThan1p78";
            this.toolStripComboDensityLessThan1p78.Size = new System.Drawing.Size(75, 23);
            this.toolStripComboDensityLessThan1p78.Visible = false;
            this.toolStripComboDensityLessThan1p78.SelectedIndexChanged += new System.EventHandler(this.toolStripComboDensityLessThan1p78_SelectedIndexChanged);
            //
            // toolStripLabelFractionTimeAtSea
            //
            this.toolStripLabelFractionTimeAtSea.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.toolStripLabelFractionTimeAtSea.Margin = new System.Windows.Forms.Padding(30, 1, 0, 2);
            this.toolStripLabelFractionTimeAtSea.Name = "toolStripLabelFractionTimeAtSea";
            this.toolStripLabelFractionTimeAtSea.Size = new System.Drawing.Size(119, 24);
            this.toolStripLabelFractionTimeAtSea.Text = "Fraction time at sea, f0";
            this.toolStripLabelFractionTimeAtSea.Visible = false;
            //
            // toolStripLCTextFractionTimeAtSea
            //
            this.toolStripLCTextFractionTimeAtSea.AutoSize = false;
            this.toolStripLCTextFractionTimeAtSea.Name = "toolStripLCTextFractionTimeAtSea";
            this.toolStripLCTextFractionTimeAtSea.Size = new System.Drawing.Size(50, 21);
            this.toolStripLCTextFractionTimeAtSea.Visible = false;
            this.toolStripLCTextFractionTimeAtSea.KeyDown += new System.Windows.Forms.KeyEventHandler(this.toolStripLCTextFractionTimeAtSea_KeyDown);
            this.toolStripLCTextFractionTimeAtSea.Validated += new System.EventHandler(this.toolStripLCTextFractionTimeAtSea_Validated);
            //
            // toolStripLCLabelTrading
            //
            this.toolStripLCLabelTrading.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.toolStripLCLabelTrading.Margin = new System.Windows.Forms.Padding(30, 1, 0, 2);
            this.toolStripLCLabelTrading.Name = "toolStripLCLabelTrading";
            this.toolStripLCLabelTrading.Size = new System.Drawing.Size(43, 24);
            this.toolStripLCLabelTrading.Text = "Trading";
            this.toolStripLCLabelTrading.Visible = false;
            //
            // toolStripLCComboBoxTrading
            //
            this.toolStripLCComboBoxTrading.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripLCComboBoxTrading.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.toolStripLCComboBoxTrading.Name = "toolStripLCComboBoxTrading";
            this.toolStripLCComboBoxTrading.Size = new System.Drawing.Size(100, 27);
            this.toolStripLCComboBoxTrading.Visible = false;
            this.toolStripLCComboBoxTrading.SelectedIndexChanged += new System.EventHandler(this.toolStripLCComboBoxTrading_SelectedIndexChanged);
            //
            // toolStripCLHeader
            //
            this.toolStripCLHeader.AutoSize = false;
            this.toolStripCLHeader.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripCLHeader.Items.AddRange(
                new System.Windows.Forms.ToolStripItem[]
                {
                    this.toolStripCLHeaderLabel, this.toolStripCLCompartmentLoads, this.toolStripCLHatchCoverLoads, this.toolStripCLContOnDeckLoads,
                    this.toolStripCLDeckLoads, this.toolStripCLWheelLoads, this.toolStripCLCraneLoads, this.toolStripCLPointLoads, this.toolStripCLAccelerations,
                    this.toolStripCLDynamicSeaPressure, this.toolStripCLHeaderLoadingConditionLabel, this.toolStripCLHeaderLoadingCondition,
                    this.toolStripButtonHeaderCLInformation
                });
            this.toolStripCLHeader.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolStripCLHeader.Location = new System.Drawing.Point(0, 0);
            this.toolStripCLHeader.Name = "toolStripCLHeader";
            this.toolStripCLHeader.Size = new System.Drawing.Size(2000, 27);
            this.toolStripCLHeader.TabIndex = 30;
            this.toolStripCLHeader.Text = "toolStrip1";
            //
            // toolStripCLHeaderLabel
            //
            this.toolStripCLHeaderLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripCLHeaderLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripCLHeaderLabel.Name = "toolStripCLHeaderLabel";
            this.toolStripCLHeaderLabel.Size = new System.Drawing.Size(119, 24);
            this.toolStripCLHeaderLabel.Text = "Compartment loads";
            this.toolStripCLHeaderLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // toolStripCLCompartmentLoads
            //
            this.toolStripCLCompartmentLoads.Checked = true;
            this.toolStripCLCompartmentLoads.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripCLCompartmentLoads.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripCLCompartmentLoads.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripCLCompartmentLoads.Image = ((System.Drawing.Image)(resources.GetObject("toolStripCLCompartmentLoads.Image")));
            this.toolStripCLCompartmentLoads.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripCLCompartmentLoads.Name = "toolStripCLCompartmentLoads";
            this.toolStripCLCompartmentLoads.Size = new System.Drawing.Size(123, 24);
            this.toolStripCLCompartmentLoads.Text = "Compartment loads";
            this.toolStripCLCompartmentLoads.Visible = false;
            this.toolStripCLCompartmentLoads.Click += new System.EventHandler(this.toolStripCLCompartmentLoads_Click);
            //
            // toolStripCLHatchCoverLoads
            //
            this.toolStripCLHatchCoverLoads.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripCLHatchCoverLoads.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripCLHatchCoverLoads.Image = ((System.Drawing.Image)(resources.GetObject("toolStripCLHatchCoverLoads.Image")));
            this.toolStripCLHatchCoverLoads.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripCLHatchCoverLoads.Name = "toolStripCLHatchCoverLoads";
            this.toolStripCLHatchCoverLoads.Size = new System.Drawing.Size(112, 24);
            this.toolStripCLHatchCoverLoads.Text = "Hatch cover loads";
            this.toolStripCLHatchCoverLoads.Visible = false;
            this.toolStripCLHatchCoverLoads.Click += new System.EventHandler(this.toolStripCLHatchCoverLoads_Click);
            //
            // toolStripCLContOnDeckLoads
            //
            this.toolStripCLContOnDeckLoads.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripCLContOnDeckLoads.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripCLContOnDeckLoads.Image = ((System.Drawing.Image)(resources.GetObject("toolStripCLHatchCoverLoads.Image")));
            this.toolStripCLContOnDeckLoads.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripCLContOnDeckLoads.Name = "toolStripCLContOnDeckLoads";
            this.toolStripCLContOnDeckLoads.Size = new System.Drawing.Size(112, 24);
            this.toolStripCLContOnDeckLoads.Text = "Container on deck loads";
            this.toolStripCLContOnDeckLoads.Visible = false;
            this.toolStripCLContOnDeckLoads.Click += new System.EventHandler(this.toolStripCLContOnDeckLoads_Click);
            //
            // toolStripCLDeckLoads
            //
            this.toolStripCLDeckLoads.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripCLDeckLoads.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripCLDeckLoads.Image = ((System.Drawing.Image)(resources.GetObject("toolStripCLDeckLoads.Image")));
            this.toolStripCLDeckLoads.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripCLDeckLoads.Name = "toolStripCLDeckLoads";
            this.toolStripCLDeckLoads.Size = new System.Drawing.Size(72, 24);
            this.toolStripCLDeckLoads.Text = "Deck loads";
            this.toolStripCLDeckLoads.Visible = false;
            this.toolStripCLDeckLoads.Click += new System.EventHandler(this.toolStripCLDeckLoads_Click);
            //
            // toolStripCLWheelLoads
            //
            this.toolStripCLWheelLoads.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripCLWheelLoads.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripCLWheelLoads.Image = ((System.Drawing.Image)(resources.GetObject("toolStripCLWheelLoads.Image")));
            this.toolStripCLWheelLoads.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripCLWheelLoads.Name = "toolStripCLWheelLoads";
            this.toolStripCLWheelLoads.Size = new System.Drawing.Size(79, 24);
            this.toolStripCLWheelLoads.Text = "Wheel loads";
            this.toolStripCLWheelLoads.Visible = false;
            this.toolStripCLWheelLoads.Click += new System.EventHandler(this.toolStripCLWheelLoads_Click);
            //
            // toolStripCLPointLoads
            //
            this.toolStripCLPointLoads.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripCLPointLoads.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)),
                                                                      false);
            this.toolStripCLPointLoads.Image = ((System.Drawing.Image)(resources.GetObject("toolStripCLDeckLoads.Image")));
            this.toolStripCLPointLoads.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripCLPointLoads.Name = "toolStripCLPointLoads";
            this.toolStripCLPointLoads.Size = new System.Drawing.Size(72, 24);
            this.toolStripCLPointLoads.Text = "Heavy Unit loads";
            this.toolStripCLPointLoads.Visible = false;
            this.toolStripCLPointLoads.Click += new System.EventHandler(this.toolStripCLPointLoads_Click);
            //
            // toolStripCLCraneLoads
            //
            this.toolStripCLCraneLoads.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripCLCraneLoads.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripCLCraneLoads.Image = ((System.Drawing.Image)(resources.GetObject("toolStripCLWheelLoads.Image")));
            this.toolStripCLCraneLoads.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripCLCraneLoads.Name = "toolStripCLCraneLoads";
            this.toolStripCLCraneLoads.Size = new System.Drawing.Size(79, 24);
            this.toolStripCLCraneLoads.Text = "Crane loads";
            this.toolStripCLCraneLoads.Visible = false;
            this.toolStripCLCraneLoads.Click += new System.EventHandler(this.toolStripCLCraneLoads_Click);
            //
            // toolStripCLAccelerations
            //
            this.toolStripCLAccelerations.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripCLAccelerations.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.toolStripCLAccelerations.Image = ((System.Drawing.Image)(resources.GetObject("toolStripCLAccelerations.Image")));
            this.toolStripCLAccelerations.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripCLAccelerations.Name = "toolStripCLAccelerations";
            this.toolStripCLAccelerations.Size = new System.Drawing.Size(88, 24);
            this.toolStripCLAccelerations.Text = "Accelerations";
            this.toolStripCLAccelerations.ToolTipText = "User specified accelerations.\nIf not specified rule values will be used in the " +
                                                        "calculations";
            this.toolStripCLAccelerations.Visible = false;
            this.toolStripCLAccelerations.Click += new System.EventHandler(this.toolStripCLAccelerations_Click);
            //
            // toolStripCLDynamicSeaPressure
            //
            this.toolStripCLDynamicSeaPressure.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripCLDynamicSeaPressure.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.toolStripCLDynamicSeaPressure.Image = ((System.Drawing.Image)(resources.GetObject("toolStripCLAccelerations.Image")));
            this.toolStripCLDynamicSeaPressure.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripCLDynamicSeaPressure.Name = "toolStripCLDynamicSeaPressure";
            this.toolStripCLDynamicSeaPressure.Size = new System.Drawing.Size(88, 24);
            this.toolStripCLDynamicSeaPressure.Text = "Dynamic pressure";
            this.toolStripCLDynamicSeaPressure.ToolTipText =
                "User specified dynamic sea pressure.\nIf not specified rule values will be used in " +
                "the calculations";
            this.toolStripCLDynamicSeaPressure.Visible = false;
            this.toolStripCLDynamicSeaPressure.Click += new System.EventHandler(this.toolStripCLDynamicSeaPressure_Click);
            //
            // toolStripCLHeaderLoadingConditionLabel
            //
            this.toolStripCLHeaderLoadingConditionLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.toolStripCLHeaderLoadingConditionLabel.Margin = new System.Windows.Forms.Padding(50, 1, 0, 2);
            this.toolStripCLHeaderLoadingConditionLabel.Name = "toolStripCLHeaderLoadingConditionLabel";
            this.toolStripCLHeaderLoadingConditionLabel.Size = new System.Drawing.Size(94, 24);
            this.toolStripCLHeaderLoadingConditionLabel.Text = "Loading condition:";
            //
            // toolStripCLHeaderLoadingCondition
            //
            this.toolStripCLHeaderLoadingCondition.AutoSize = false;
            this.toolStripCLHeaderLoadingCondition.BackColor = System.Drawing.SystemColors.Window;
            this.toolStripCLHeaderLoadingCondition.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripCLHeaderLoadingCondition.Name = "toolStripCLHeaderLoadingCondition";
            this.toolStripCLHeaderLoadingCondition.ReadOnly = true;
            this.toolStripCLHeaderLoadingCondition.Size = new System.Drawing.Size(300, 25);
            //
            // toolStripButtonHeaderCLInformation
            //
            this.toolStripButtonHeaderCLInformation.AutoToolTip = false;
            this.toolStripButtonHeaderCLInformation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonHeaderCLInformation.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonHeaderCLInformation.Image")));
            this.toolStripButtonHeaderCLInformation.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonHeaderCLInformation.Margin = new System.Windows.Forms.Padding(50, 1, 0, 2);
            this.toolStripButtonHeaderCLInformation.Name = "toolStripButtonHeaderCLInformation";
            this.toolStripButtonHeaderCLInformation.Size = new System.Drawing.Size(23, 24);
            this.toolStripButtonHeaderCLInformation.ToolTipText = "Specified in code";
            this.toolStripButtonHeaderCLInformation.Visible = false;
            //
            // toolStripCL
            //
            this.toolStripCL.Dock = System.Windows.Forms.DockStyle.Left;
            this.toolStripCL.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.toolStripCL.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripCL.Items.AddRange(
                new System.Windows.Forms.ToolStripItem[]
                {
                    this.toolStripCLCreateStandard, this.toolStripCLCreateNew, this.toolStripCLEdit,
                    this.toolStripCLDelete, this.toolStripCLResetSorting
                });
            this.toolStripCL.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Table;
            this.toolStripCL.Location = new System.Drawing.Point(0, 0);
            this.toolStripCL.Name = "toolStripCL";
            this.toolStripCL.Size = new System.Drawing.Size(91, 186);
            this.toolStripCL.TabIndex = 31;
            this.toolStripCL.Text = "toolStrip1";
            //
            // toolStripCLCreateStandard
            //
            this.toolStripCLCreateStandard.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripCLCreateStandard.Image = ((System.Drawing.Image)(resources.GetObject("toolStripCLCreateStandard.Image")));
            this.toolStripCLCreateStandard.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripCLCreateStandard.Name = "toolStripCLCreateStandard";
            this.toolStripCLCreateStandard.Size = new System.Drawing.Size(90, 17);
            this.toolStripCLCreateStandard.Text = "Create standard";
            this.toolStripCLCreateStandard.ToolTipText = "Create standard compartment loads for all compartments";
            this.toolStripCLCreateStandard.Click += new System.EventHandler(this.toolStripCLCreateStandard_Click);
            //
            // toolStripCLCreateNew
            //
            this.toolStripCLCreateNew.AutoSize = false;
            this.toolStripCLCreateNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripCLCreateNew.Image = ((System.Drawing.Image)(resources.GetObject("toolStripCLCreateNew.Image")));
            this.toolStripCLCreateNew.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripCLCreateNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripCLCreateNew.Name = "toolStripCLCreateNew";
            this.toolStripCLCreateNew.Size = new System.Drawing.Size(90, 18);
        }
    }
}
