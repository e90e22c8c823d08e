/*
 * Declares every label, numeric box, radio button and check box on a gear geometry tab and lays
 * them out in InitializeComponent. Pinion boxes sit at x 633 and wheel boxes at x 855, under the
 * "Pinion" and "Wheel" headers at y 0. Values shared by both gears sit at x 744. Input boxes send
 * Enter and Leave to per-field handlers in the other part of the class, and calculated boxes share
 * txtOutput_Enter. Several controls are stacked on one spot, so visibility decides which of them
 * shows.
 */
#region Using directives

using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.WorkflowManager.Models;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

#endregion 

namespace GALDALOR.NMCP.GearRating.Win
{
    public partial class ucGeometry : TabPageBaseClass
    {
        #region Controls / Events
        NMCPLabel lbModule;
        /// <summary>
        /// Both teeth boxes use Decimals 0, so counts display as whole numbers.
        /// </summary>
        TextBoxNumeric txtPTeeth;
        NMCPLabel lbTeeth;
        /// <summary>
        /// The Input radio buttons below have AutoCheck off, so clicking does not check them; their
        /// Click handlers decide which one is checked. Both tip diameter buttons start checked and
        /// both addendum boxes start read-only, so tip diameter is the default input.
        /// </summary>
        RadioButton rbPTipDiameterInput;
        NMCPLabel lbPressureAngle;
        NMCPLabel lbHelixAngle;
        NMCPLabel lbCentreDistance;
        NMCPLabel lbIntersectAngle;
        NMCPLabel lbPinionModAngle;
        NMCPLabel lbRootDiamFacewidth;
        /// <summary>
        /// This label shares a position with lbProfileShift, and txtPAddModCoeff/txtWAddModCoeff
        /// share a row with the profile shift boxes. Showing both sets at once would draw one over
        /// the other.
        /// </summary>
        NMCPLabel lbAddModCoeff;
        NMCPLabel lbProfileShift;
        NMCPLabel lbToothThickModFactor;
        NMCPLabel lbTipDiameter;
        NMCPLabel lbAddendum;
        NMCPLabel lbTransverseModule;
        /// <summary>
        /// Plain AutoSize label placed at x 1029, right of the wheel column.
        /// </summary>
        Label lbRatioLim;
        Label lblP;
        Label lblW;
        TextBoxNumeric txtWTeeth;
        /// <summary>
        /// The common facewidth, addendum factor and dedendum factor labels and boxes all occupy
        /// the same row. Only one of each should be visible at a time.
        /// </summary>
        NMCPLabel lbCommonFacewidth;
        NMCPLabel lbAddendumFactor;
        NMCPLabel lbDedendumFactor;
        NMCPLabel lbTipConeAngle;
        NMCPLabel lbPitchConeAngle;
        NMCPLabel lbMeanConeDistance;
        NMCPLabel lbToothDepth;
        NMCPLabel lbRefDiameter;
        NMCPLabel lbBaseDiameter;
        NMCPLabel lbPitchDiameter;
        NMCPLabel lbRatio;
        NMCPLabel lbCalcCentreDistance;
        /// <summary>
        /// Boxes for shared values use UnitOffset 91, while pinion and wheel boxes use 17.
        /// </summary>
        TextBoxNumeric txtModule;
        /// <summary>
        /// No controls are added to this group box. The boxes near it are children of the tab
        /// itself.
        /// </summary>
        GroupBox gbCalculated;
        TextBoxNumeric txtPressureAngle;
        TextBoxNumeric txtHelixAngle;
        TextBoxNumeric txtCentreDistance;
        TextBoxNumeric txtIntersectAngle;
        TextBoxNumeric txtAngleMod;
        /// <summary>
        /// Only an Enter handler is wired here. The factor boxes in the same row pair
        /// UpdateCalculatedEvent on Enter with their own Leave handlers.
        /// </summary>
        TextBoxNumeric txtCommonFacewidth;
        TextBoxNumeric txtAddendumFactor;
        TextBoxNumeric txtDedendumFactor;
        /// <summary>
        /// The root facewidth boxes and their label start hidden.
        /// </summary>
        TextBoxNumeric txtWRootFacewidth;
        TextBoxNumeric txtPRootFacewidth;
        TextBoxNumeric txtWAddModCoeff;
        TextBoxNumeric txtPAddModCoeff;
        /// <summary>
        /// Both profile shift boxes sit at (855, 391), over txtWAddModCoeff, and wire no events.
        /// </summary>
        TextBoxNumeric txtWProfileShift;
        TextBoxNumeric txtPProfileShift;
        TextBoxNumeric txtWToothThickModFactor;
        TextBoxNumeric txtPToothThickModFactor;
        TextBoxNumeric txtWTipDiameter;
        TextBoxNumeric txtPTipDiameter;
        /// <summary>
        /// The addendum boxes also start with TabStop false, so Tab skips them while they are
        /// read-only.
        /// </summary>
        TextBoxNumeric txtWAddendum;
        TextBoxNumeric txtPAddendum;
        /// <summary>
        /// Calculated boxes from here on share txtOutput_Enter, but each has its own Leave handler,
        /// except at (855, 777).
        /// </summary>
        TextBoxNumeric txtWTipConeAngle;
        TextBoxNumeric txtPTipConeAngle;
        TextBoxNumeric txtTransverseModule;
        TextBoxNumeric txtWPitchConeAngle;
        TextBoxNumeric txtPPitchConeAngle;
        /// <summary>
        /// Five boxes stack at (855, 777) on the wheel pitch cone angle spot. The mean cone
        /// distance and tooth depth boxes reuse txtWPitchConeAngle_Leave.
        /// </summary>
        TextBoxNumeric txtWMeanConeDistance;
        TextBoxNumeric txtPMeanConeDistance;
        TextBoxNumeric txtPToothDepth;
        /// <summary>
        /// Unlike the other boxes at its spot, this one wires no events.
        /// </summary>
        TextBoxNumeric txtWToothDepth;
        TextBoxNumeric txtRatio;
        /// <summary>
        /// Read-only, with btnCorrect ("Use") placed just right of it at (864, 855).
        /// </summary>
        TextBoxNumeric txtCalculatedCentreDistance;
        TextBoxNumeric txtWRefDiam;
        TextBoxNumeric txtPRefDiam;
        TextBoxNumeric txtWBaseDiam;
        TextBoxNumeric txtPBaseDiam;
        TextBoxNumeric txtWPitchDiam;
        TextBoxNumeric txtPPitchDiam;
        /// <summary>
        /// The wheel radio buttons have no text and sit just right of their text boxes. They pair
        /// with the pinion "Input" buttons by row.
        /// </summary>
        RadioButton rbWTipDiameterInput;
        RadioButton rbPAddendumInput;
        RadioButton rbWAddendumInput;
        Button btnCorrect;
        NMCPLabel lbCorrectC2;
        /// <summary>
        /// The two message labels overlap the rows at y 670 and y 696. lbCorrectC2 spans x 420 to
        /// 768, over the start of txtTransverseModule.
        /// </summary>
        NMCPLabel lbCorrectC1;
        NMCPLabel lblCheckRimThickenss;
        /// <summary>
        /// Both rim thickness check boxes report through CheckedChanged. The pinion box sits 5
        /// pixels lower than the wheel box.
        /// </summary>
        CheckBox chkPinionRimThickness;
        CheckBox chkCheckWheelRimThickness;
        NMCPLabel lblSR;
        /// <summary>
        /// The rim thickness boxes wire only Leave.
        /// </summary>
        TextBoxNumeric txtPinionSR;
        TextBoxNumeric txtWheelSR;
        NMCPLabel nmlblHae;
        NMCPLabel nmlblFaceAngle;
        /// <summary>
        /// The addendum and outer cone angle boxes send both Enter and Leave to
        /// UpdateCalculateEvent.
        /// </summary>
        TextBoxNumeric txtHae2;
        TextBoxNumeric txtHae1;
        TextBoxNumeric txtDeltaA1;
        TextBoxNumeric txtDeltaA2;

        /// <summary>
        /// The control's final size goes through ControlHelper.GetScaledValue, so the 871 by 790
        /// design size changes with display scaling.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Following the recommendations will reduce the maintainability of the code.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Following the recommendations will reduce the maintainability of the code.")]
        private void InitializeComponent()
        {
            this.lbModule = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtPTeeth = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lbTeeth = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.rbPTipDiameterInput = new System.Windows.Forms.RadioButton();
            this.lbPressureAngle = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbHelixAngle = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbCentreDistance = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbIntersectAngle = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbPinionModAngle = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbRootDiamFacewidth = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbAddModCoeff = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbProfileShift = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbToothThickModFactor = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbTipDiameter = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbAddendum = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbTransverseModule = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbRatioLim = new System.Windows.Forms.Label();
            this.lblP = new System.Windows.Forms.Label();
            this.lblW = new System.Windows.Forms.Label();
            this.txtWTeeth = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lbCommonFacewidth = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbAddendumFactor = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbDedendumFactor = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbTipConeAngle = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbPitchConeAngle = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbMeanConeDistance = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbToothDepth = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbRefDiameter = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbBaseDiameter = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbPitchDiameter = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbRatio = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbCalcCentreDistance = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtModule = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.gbCalculated = new System.Windows.Forms.GroupBox();
            this.txtPressureAngle = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtHelixAngle = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtCentreDistance = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtIntersectAngle = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtAngleMod = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtCommonFacewidth = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtAddendumFactor = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtDedendumFactor = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWRootFacewidth = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPRootFacewidth = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWAddModCoeff = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPAddModCoeff = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWProfileShift = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPProfileShift = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWToothThickModFactor = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPToothThickModFactor = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWTipDiameter = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPTipDiameter = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWAddendum = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPAddendum = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWTipConeAngle = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPTipConeAngle = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtTransverseModule = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWPitchConeAngle = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPPitchConeAngle = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWMeanConeDistance = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPMeanConeDistance = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPToothDepth = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWToothDepth = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtRatio = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtCalculatedCentreDistance = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWRefDiam = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPRefDiam = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWBaseDiam = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPBaseDiam = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWPitchDiam = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPPitchDiam = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.rbWTipDiameterInput = new System.Windows.Forms.RadioButton();
            this.rbPAddendumInput = new System.Windows.Forms.RadioButton();
            this.rbWAddendumInput = new System.Windows.Forms.RadioButton();
            this.btnCorrect = new System.Windows.Forms.Button();
            this.lbCorrectC2 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbCorrectC1 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblCheckRimThickenss = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.chkPinionRimThickness = new System.Windows.Forms.CheckBox();
            this.chkCheckWheelRimThickness = new System.Windows.Forms.CheckBox();
            this.lblSR = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtPinionSR = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWheelSR = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.nmlblHae = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.nmlblFaceAngle = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtHae2 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtHae1 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtDeltaA1 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtDeltaA2 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.SuspendLayout();
            //
            // lbModule
            //
            this.lbModule.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lbModule.Location = new System.Drawing.Point(9, 67);
            this.lbModule.Name = "lbModule";
            this.lbModule.ShowToolTip = false;
            this.lbModule.Size = new System.Drawing.Size(511, 31);
            this.lbModule.String = "Normal module, m|3n";
            this.lbModule.TabIndex = 40;
            this.lbModule.TabStop = false;
            this.lbModule.Tooltip = "";
            //
            // txtPTeeth
            //
            this.txtPTeeth.Decimals = 0;
            this.txtPTeeth.EditWidth = 96;
            this.txtPTeeth.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPTeeth.ForceNumeric = true;
            this.txtPTeeth.ForeColor = System.Drawing.Color.Black;
            this.txtPTeeth.FormatType = "";
            this.txtPTeeth.Location = new System.Drawing.Point(633, 27);
            this.txtPTeeth.LockNumericInput = false;
            this.txtPTeeth.Maximum = 0;
            this.txtPTeeth.Minimum = 0;
            this.txtPTeeth.Name = "txtPTeeth";
            this.txtPTeeth.Physical = "";
            this.txtPTeeth.RangeCheck = false;
            this.txtPTeeth.RangeCheckWarningText = null;
            this.txtPTeeth.ReadOnly = false;
            this.txtPTeeth.ScientificFormat = false;
            this.txtPTeeth.ShowToolTip = false;
            this.txtPTeeth.ShowUnit = true;
            this.txtPTeeth.Size = new System.Drawing.Size(96, 28);
            this.txtPTeeth.StorageUnit = "";
            this.txtPTeeth.TabIndex = 0;
            this.txtPTeeth.Unit = "";
            this.txtPTeeth.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtPTeeth.UnitOffset = 17;
            this.txtPTeeth.Value = 0;
            this.txtPTeeth.ValueDouble = 0;
            this.txtPTeeth.Enter += new System.EventHandler(this.txtPTeeth_Enter);
            this.txtPTeeth.Leave += new System.EventHandler(this.txtPTeeth_Leave);
            //
            // lbTeeth
            //
            this.lbTeeth.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lbTeeth.Location = new System.Drawing.Point(9, 27);
            this.lbTeeth.Name = "lbTeeth";
            this.lbTeeth.ShowToolTip = false;
            this.lbTeeth.Size = new System.Drawing.Size(511, 31);
            this.lbTeeth.String = "Number of teeth, z";
            this.lbTeeth.TabIndex = 39;
            this.lbTeeth.TabStop = false;
            this.lbTeeth.Tooltip = "";
            //
            // rbPTipDiameterInput
            //
            this.rbPTipDiameterInput.AutoCheck = false;
            this.rbPTipDiameterInput.AutoSize = true;
            this.rbPTipDiameterInput.Checked = true;
            this.rbPTipDiameterInput.Location = new System.Drawing.Point(685, 472);
            this.rbPTipDiameterInput.Name = "rbPTipDiameterInput";
            this.rbPTipDiameterInput.Size = new System.Drawing.Size(71, 24);
            this.rbPTipDiameterInput.TabIndex = 18;
            this.rbPTipDiameterInput.TabStop = true;
            this.rbPTipDiameterInput.Text = "Input";
            this.rbPTipDiameterInput.UseVisualStyleBackColor = true;
            this.rbPTipDiameterInput.Click += new System.EventHandler(this.rbPTipDiameterInput_Click);
            //
            // lbPressureAngle
            //
            this.lbPressureAngle.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lbPressureAngle.Location = new System.Drawing.Point(9, 108);
            this.lbPressureAngle.Name = "lbPressureAngle";
            this.lbPressureAngle.ShowToolTip = false;
            this.lbPressureAngle.Size = new System.Drawing.Size(511, 31);
            this.lbPressureAngle.String = "Normal pressure angle, |2a|3n";
            this.lbPressureAngle.TabIndex = 41;
            this.lbPressureAngle.TabStop = false;
            this.lbPressureAngle.Tooltip = "";
            //
            // lbHelixAngle
            //
            this.lbHelixAngle.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lbHelixAngle.Location = new System.Drawing.Point(9, 148);
            this.lbHelixAngle.Name = "lbHelixAngle";
            this.lbHelixAngle.ShowToolTip = false;
            this.lbHelixAngle.Size = new System.Drawing.Size(511, 31);
            this.lbHelixAngle.String = "Helix angle, |2b";
            this.lbHelixAngle.TabIndex = 42;
            this.lbHelixAngle.TabStop = false;
            this.lbHelixAngle.Tooltip = "";
            //
            // lbCentreDistance
            //
            this.lbCentreDistance.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lbCentreDistance.Location = new System.Drawing.Point(9, 189);
            this.lbCentreDistance.Name = "lbCentreDistance";
            this.lbCentreDistance.ShowToolTip = false;
            this.lbCentreDistance.Size = new System.Drawing.Size(511, 31);
            this.lbCentreDistance.String = "Centre distance, a";
            this.lbCentreDistance.TabIndex = 43;
            this.lbCentreDistance.TabStop = false;
            this.lbCentreDistance.Tooltip = "";
            //
            // lbIntersectAngle
            //
            this.lbIntersectAngle.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lbIntersectAngle.Location = new System.Drawing.Point(9, 229);
            this.lbIntersectAngle.Name = "lbIntersectAngle";
            this.lbIntersectAngle.ShowToolTip = false;
            this.lbIntersectAngle.Size = new System.Drawing.Size(511, 31);
            this.lbIntersectAngle.String = "Angle between intersecting axis, |2S";
            this.lbIntersectAngle.TabIndex = 44;
            this.lbIntersectAngle.TabStop = false;
            this.lbIntersectAngle.Tooltip = "";
            //
            // lbPinionModAngle
            //
            this.lbPinionModAngle.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lbPinionModAngle.Location = new System.Drawing.Point(9, 270);
            this.lbPinionModAngle.Name = "lbPinionModAngle";
            this.lbPinionModAngle.ShowToolTip = false;
            this.lbPinionModAngle.Size = new System.Drawing.Size(511, 31);
            this.lbPinionModAngle.String = "Angle modification of pinion, t|3K";
            this.lbPinionModAngle.TabIndex = 45;
            this.lbPinionModAngle.TabStop = false;
            this.lbPinionModAngle.Tooltip = "";
            //
            // lbRootDiamFacewidth
            //
            this.lbRootDiamFacewidth.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lbRootDiamFacewidth.Location = new System.Drawing.Point(9, 351);
            this.lbRootDiamFacewidth.Name = "lbRootDiamFacewidth";
            this.lbRootDiamFacewidth.ShowToolTip = false;
            this.lbRootDiamFacewidth.Size = new System.Drawing.Size(511, 31);
            this.lbRootDiamFacewidth.String = "Facewidth at root diam, b|3F";
            this.lbRootDiamFacewidth.TabIndex = 47;
            this.lbRootDiamFacewidth.TabStop = false;
            this.lbRootDiamFacewidth.Tooltip = "";
            this.lbRootDiamFacewidth.Visible = false;
            //
            // lbAddModCoeff
            //
            this.lbAddModCoeff.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lbAddModCoeff.Location = new System.Drawing.Point(9, 391);
            this.lbAddModCoeff.Name = "lbAddModCoeff";
            this.lbAddModCoeff.ShowToolTip = false;
            this.lbAddModCoeff.Size = new System.Drawing.Size(511, 31);
            this.lbAddModCoeff.String = "Addendum modification coeff, x";
            this.lbAddModCoeff.TabIndex = 48;
            this.lbAddModCoeff.TabStop = false;
            this.lbAddModCoeff.Tooltip = "";
            //
            // lbProfileShift
            //
            this.lbProfileShift.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lbProfileShift.Location = new System.Drawing.Point(9, 391);
            this.lbProfileShift.Name = "lbProfileShift";
            this.lbProfileShift.ShowToolTip = false;
            this.lbProfileShift.Size = new System.Drawing.Size(511, 31);
            this.lbProfileShift.String = "Smallest generating profile shift, x|3Emin1,2";
            this.lbProfileShift.TabIndex = 48;
            this.lbProfileShift.TabStop = false;
            this.lbProfileShift.Tooltip = "";
            //
            // lbToothThickModFactor
            //
            this.lbToothThickModFactor.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lbToothThickModFactor.Location = new System.Drawing.Point(9, 432);
            this.lbToothThickModFactor.Name = "lbToothThickModFactor";
            this.lbToothThickModFactor.ShowToolTip = false;
            this.lbToothThickModFactor.Size = new System.Drawing.Size(511, 31);
            this.lbToothThickModFactor.String = "Tooth thickness mod. factor, x|3am";
            this.lbToothThickModFactor.TabIndex = 49;
            this.lbToothThickModFactor.TabStop = false;
            this.lbToothThickModFactor.Tooltip = "";
            //
            // lbTipDiameter
            //
            this.lbTipDiameter.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lbTipDiameter.Location = new System.Drawing.Point(9, 472);
            this.lbTipDiameter.Name = "lbTipDiameter";
            this.lbTipDiameter.ShowToolTip = false;
            this.lbTipDiameter.Size = new System.Drawing.Size(511, 31);
            this.lbTipDiameter.String = "Tip diameter, d|3a";
            this.lbTipDiameter.TabIndex = 50;
            this.lbTipDiameter.TabStop = false;
            this.lbTipDiameter.Tooltip = "";
            //
            // lbAddendum
            //
            this.lbAddendum.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lbAddendum.Location = new System.Drawing.Point(9, 513);
            this.lbAddendum.Name = "lbAddendum";
            this.lbAddendum.ShowToolTip = false;
            this.lbAddendum.Size = new System.Drawing.Size(511, 31);
            this.lbAddendum.String = "Addendum, h|3a";
            this.lbAddendum.TabIndex = 51;
            this.lbAddendum.TabStop = false;
            this.lbAddendum.Tooltip = "";
            //
            // lbTransverseModule
            //
            this.lbTransverseModule.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lbTransverseModule.Location = new System.Drawing.Point(9, 696);
            this.lbTransverseModule.Name = "lbTransverseModule";
            this.lbTransverseModule.ShowToolTip = false;
            this.lbTransverseModule.Size = new System.Drawing.Size(511, 31);
            this.lbTransverseModule.String = "Transverse module at outer end, m|3et";
            this.lbTransverseModule.TabIndex = 55;
            this.lbTransverseModule.TabStop = false;
            this.lbTransverseModule.Tooltip = "";
            //
            // lbRatioLim
            //
            this.lbRatioLim.AutoSize = true;
            this.lbRatioLim.Location = new System.Drawing.Point(1029, 357);
            this.lbRatioLim.Name = "lbRatioLim";
            this.lbRatioLim.Size = new System.Drawing.Size(162, 20);
            this.lbRatioLim.TabIndex = 52;
            this.lbRatioLim.Text = "Pinion to be < Wheel !";
            //
            // lblP
            //
            this.lblP.AutoSize = true;
            this.lblP.Location = new System.Drawing.Point(651, 0);
            this.lblP.Name = "lblP";
            this.lblP.Size = new System.Drawing.Size(52, 20);
            this.lblP.TabIndex = 37;
            this.lblP.Text = "Pinion";
            //
            // lblW
            //
            this.lblW.AutoSize = true;
            this.lblW.Location = new System.Drawing.Point(873, 0);
            this.lblW.Name = "lblW";
            this.lblW.Size = new System.Drawing.Size(54, 20);
            this.lblW.TabIndex = 3;
            this.lblW.Text = "Wheel";
            //
            // txtWTeeth
            //
            this.txtWTeeth.Decimals = 0;
            this.txtWTeeth.EditWidth = 96;
            this.txtWTeeth.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWTeeth.ForceNumeric = true;
            this.txtWTeeth.ForeColor = System.Drawing.Color.Black;
            this.txtWTeeth.FormatType = "";
            this.txtWTeeth.Location = new System.Drawing.Point(855, 27);
            this.txtWTeeth.LockNumericInput = false;
            this.txtWTeeth.Maximum = 0;
            this.txtWTeeth.Minimum = 0;
            this.txtWTeeth.Name = "txtWTeeth";
            this.txtWTeeth.Physical = "";
            this.txtWTeeth.RangeCheck = false;
            this.txtWTeeth.RangeCheckWarningText = null;
            this.txtWTeeth.ReadOnly = false;
            this.txtWTeeth.ScientificFormat = false;
            this.txtWTeeth.ShowToolTip = false;
            this.txtWTeeth.ShowUnit = true;
            this.txtWTeeth.Size = new System.Drawing.Size(195, 28);
            this.txtWTeeth.StorageUnit = "";
            this.txtWTeeth.TabIndex = 1;
            this.txtWTeeth.Unit = "";
            this.txtWTeeth.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtWTeeth.UnitOffset = 17;
            this.txtWTeeth.Value = 0;
            this.txtWTeeth.ValueDouble = 0;
            this.txtWTeeth.Enter += new System.EventHandler(this.txtWTeeth_Enter);
            this.txtWTeeth.Leave += new System.EventHandler(this.txtWTeeth_Leave);
            //
            // lbCommonFacewidth
            //
            this.lbCommonFacewidth.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lbCommonFacewidth.Location = new System.Drawing.Point(9, 310);
            this.lbCommonFacewidth.Name = "lbCommonFacewidth";
            this.lbCommonFacewidth.ShowToolTip = false;
            this.lbCommonFacewidth.Size = new System.Drawing.Size(615, 31);
            this.lbCommonFacewidth.String = "Common facewidth at pitch diam, b";
            this.lbCommonFacewidth.TabIndex = 46;
            this.lbCommonFacewidth.TabStop = false;
            this.lbCommonFacewidth.Tooltip = "";
            //
            // lbAddendumFactor
            //
            this.lbAddendumFactor.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lbAddendumFactor.Location = new System.Drawing.Point(9, 310);
            this.lbAddendumFactor.Name = "lbAddendumFactor";
            this.lbAddendumFactor.ShowToolTip = false;
            this.lbAddendumFactor.Size = new System.Drawing.Size(615, 31);
            this.lbAddendumFactor.String = "basic crown gear addendum factor, k,hap";
            this.lbAddendumFactor.TabIndex = 74;
            this.lbAddendumFactor.TabStop = false;
            this.lbAddendumFactor.Tooltip = "";
            //
            // lbDedendumFactor
            //
            this.lbDedendumFactor.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lbDedendumFactor.Location = new System.Drawing.Point(9, 310);
            this.lbDedendumFactor.Name = "lbDedendumFactor";
            this.lbDedendumFactor.ShowToolTip = false;
            this.lbDedendumFactor.Size = new System.Drawing.Size(615, 31);
            this.lbDedendumFactor.String = "basic crown gear dedendum factor, k,hfp";
            this.lbDedendumFactor.TabIndex = 75;
            this.lbDedendumFactor.TabStop = false;
            this.lbDedendumFactor.Tooltip = "";
            //
            // lbTipConeAngle
            //
            this.lbTipConeAngle.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lbTipConeAngle.Location = new System.Drawing.Point(9, 736);
            this.lbTipConeAngle.Name = "lbTipConeAngle";
            this.lbTipConeAngle.ShowToolTip = false;
            this.lbTipConeAngle.Size = new System.Drawing.Size(511, 31);
            this.lbTipConeAngle.String = "Tip cone angle,  |2d|3E";
            this.lbTipConeAngle.TabIndex = 56;
            this.lbTipConeAngle.TabStop = false;
            this.lbTipConeAngle.Tooltip = "";
            //
            // lbPitchConeAngle
            //
            this.lbPitchConeAngle.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lbPitchConeAngle.Location = new System.Drawing.Point(9, 777);
            this.lbPitchConeAngle.Name = "lbPitchConeAngle";
            this.lbPitchConeAngle.ShowToolTip = false;
            this.lbPitchConeAngle.Size = new System.Drawing.Size(511, 31);
            this.lbPitchConeAngle.String = "Pitch cone angle, |2d";
            this.lbPitchConeAngle.TabIndex = 57;
            this.lbPitchConeAngle.TabStop = false;
            this.lbPitchConeAngle.Tooltip = "";
            //
            // lbMeanConeDistance
            //
            this.lbMeanConeDistance.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lbMeanConeDistance.Location = new System.Drawing.Point(9, 777);
            this.lbMeanConeDistance.Name = "lbMeanConeDistance";
            this.lbMeanConeDistance.ShowToolTip = false;
            this.lbMeanConeDistance.Size = new System.Drawing.Size(511, 31);
            this.lbMeanConeDistance.String = "Mean cone distance, R|3em1,2";
            this.lbMeanConeDistance.TabIndex = 57;
            this.lbMeanConeDistance.TabStop = false;
            this.lbMeanConeDistance.Tooltip = "";
            //
            // lbToothDepth
            //
            this.lbToothDepth.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lbToothDepth.Location = new System.Drawing.Point(9, 777);
            this.lbToothDepth.Name = "lbToothDepth";
            this.lbToothDepth.ShowToolTip = false;
            this.lbToothDepth.Size = new System.Drawing.Size(511, 31);
            this.lbToothDepth.String = "Mean cone distance, R|3em1,2";
            this.lbToothDepth.TabIndex = 76;
            this.lbToothDepth.TabStop = false;
            this.lbToothDepth.Tooltip = "";
            //
            // lbRefDiameter
            //
            this.lbRefDiameter.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lbRefDiameter.Location = new System.Drawing.Point(9, 898);
            this.lbRefDiameter.Name = "lbRefDiameter";
            this.lbRefDiameter.ShowToolTip = false;
            this.lbRefDiameter.Size = new System.Drawing.Size(511, 31);
            this.lbRefDiameter.String = "Reference diameters, d";
            this.lbRefDiameter.TabIndex = 60;
            this.lbRefDiameter.TabStop = false;
            this.lbRefDiameter.Tooltip = "";
            //
            // lbBaseDiameter
            //
            this.lbBaseDiameter.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lbBaseDiameter.Location = new System.Drawing.Point(9, 939);
            this.lbBaseDiameter.Name = "lbBaseDiameter";
            this.lbBaseDiameter.ShowToolTip = false;
            this.lbBaseDiameter.Size = new System.Drawing.Size(511, 31);
            this.lbBaseDiameter.String = "Base diameters, d|3b";
            this.lbBaseDiameter.TabIndex = 61;
            this.lbBaseDiameter.TabStop = false;
            this.lbBaseDiameter.Tooltip = "";
            //
            // lbPitchDiameter
            //
            this.lbPitchDiameter.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lbPitchDiameter.Location = new System.Drawing.Point(9, 979);
            this.lbPitchDiameter.Name = "lbPitchDiameter";
            this.lbPitchDiameter.ShowToolTip = false;
            this.lbPitchDiameter.Size = new System.Drawing.Size(511, 31);
            this.lbPitchDiameter.String = "Pitch diameters outer end, d|3e";
            this.lbPitchDiameter.TabIndex = 62;
            this.lbPitchDiameter.TabStop = false;
            this.lbPitchDiameter.Tooltip = "";
            //
            // lbRatio
            //
            this.lbRatio.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lbRatio.Location = new System.Drawing.Point(9, 817);
            this.lbRatio.Name = "lbRatio";
            this.lbRatio.ShowToolTip = false;
            this.lbRatio.Size = new System.Drawing.Size(511, 31);
            this.lbRatio.String = "Ratio, u";
            this.lbRatio.TabIndex = 58;
            this.lbRatio.TabStop = false;
            this.lbRatio.Tooltip = "";
            //
            // lbCalcCentreDistance
            //
            this.lbCalcCentreDistance.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lbCalcCentreDistance.Location = new System.Drawing.Point(9, 858);
            this.lbCalcCentreDistance.Name = "lbCalcCentreDistance";
            this.lbCalcCentreDistance.ShowToolTip = false;
            this.lbCalcCentreDistance.Size = new System.Drawing.Size(336, 31);
            this.lbCalcCentreDistance.String = "Calculated centre distance, a";
            this.lbCalcCentreDistance.TabIndex = 59;
            this.lbCalcCentreDistance.TabStop = false;
            this.lbCalcCentreDistance.Tooltip = "";
            //
            // txtModule
            //
            this.txtModule.Decimals = 3;
            this.txtModule.EditWidth = 96;
            this.txtModule.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtModule.ForceNumeric = true;
            this.txtModule.ForeColor = System.Drawing.Color.Black;
            this.txtModule.FormatType = "";
            this.txtModule.Location = new System.Drawing.Point(744, 67);
            this.txtModule.LockNumericInput = false;
            this.txtModule.Maximum = 0;
            this.txtModule.Minimum = 0;
            this.txtModule.Name = "txtModule";
            this.txtModule.Physical = "Length";
            this.txtModule.RangeCheck = false;
            this.txtModule.RangeCheckWarningText = null;
            this.txtModule.ReadOnly = false;
            this.txtModule.ScientificFormat = false;
            this.txtModule.ShowToolTip = false;
            this.txtModule.ShowUnit = true;
            this.txtModule.Size = new System.Drawing.Size(441, 28);
            this.txtModule.StorageUnit = "mm";
            this.txtModule.TabIndex = 2;
            this.txtModule.Unit = "mm";
            this.txtModule.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtModule.UnitOffset = 91;
            this.txtModule.Value = 0;
            this.txtModule.ValueDouble = 0;
            this.txtModule.Enter += new System.EventHandler(this.txtModule_Enter);
            this.txtModule.Leave += new System.EventHandler(this.txtModule_Leave);
            //
            // gbCalculated
            //
            this.gbCalculated.Location = new System.Drawing.Point(9, 1023);
            this.gbCalculated.Name = "gbCalculated";
            this.gbCalculated.Size = new System.Drawing.Size(786, 153);
            this.gbCalculated.TabIndex = 63;
            this.gbCalculated.TabStop = false;
            this.gbCalculated.Text = "Calculated values";
            //
            // txtPressureAngle
            //
            this.txtPressureAngle.Decimals = 3;
            this.txtPressureAngle.EditWidth = 96;
            this.txtPressureAngle.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPressureAngle.ForceNumeric = true;
            this.txtPressureAngle.ForeColor = System.Drawing.Color.Black;
            this.txtPressureAngle.FormatType = "";
            this.txtPressureAngle.Location = new System.Drawing.Point(744, 108);
            this.txtPressureAngle.LockNumericInput = false;
            this.txtPressureAngle.Maximum = 0;
            this.txtPressureAngle.Minimum = 0;
            this.txtPressureAngle.Name = "txtPressureAngle";
            this.txtPressureAngle.Physical = "Angle(plane)";
            this.txtPressureAngle.RangeCheck = false;
            this.txtPressureAngle.RangeCheckWarningText = null;
            this.txtPressureAngle.ReadOnly = false;
            this.txtPressureAngle.ScientificFormat = false;
            this.txtPressureAngle.ShowToolTip = false;
            this.txtPressureAngle.ShowUnit = true;
            this.txtPressureAngle.Size = new System.Drawing.Size(291, 28);
            this.txtPressureAngle.StorageUnit = "deg";
            this.txtPressureAngle.TabIndex = 3;
            this.txtPressureAngle.Unit = "deg";
            this.txtPressureAngle.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtPressureAngle.UnitOffset = 91;
            this.txtPressureAngle.Value = 0;
            this.txtPressureAngle.ValueDouble = 0;
            this.txtPressureAngle.Enter += new System.EventHandler(this.txtPressureAngle_Enter);
            this.txtPressureAngle.Leave += new System.EventHandler(this.txtPressureAngle_Leave);
            //
            // txtHelixAngle
            //
            this.txtHelixAngle.Decimals = 3;
            this.txtHelixAngle.EditWidth = 96;
            this.txtHelixAngle.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtHelixAngle.ForceNumeric = true;
            this.txtHelixAngle.ForeColor = System.Drawing.Color.Black;
            this.txtHelixAngle.FormatType = "";
            this.txtHelixAngle.Location = new System.Drawing.Point(744, 148);
            this.txtHelixAngle.LockNumericInput = false;
            this.txtHelixAngle.Maximum = 0;
            this.txtHelixAngle.Minimum = 0;
            this.txtHelixAngle.Name = "txtHelixAngle";
            this.txtHelixAngle.Physical = "Angle(plane)";
            this.txtHelixAngle.RangeCheck = false;
            this.txtHelixAngle.RangeCheckWarningText = null;
            this.txtHelixAngle.ReadOnly = false;
            this.txtHelixAngle.ScientificFormat = false;
            this.txtHelixAngle.ShowToolTip = false;
            this.txtHelixAngle.ShowUnit = true;
            this.txtHelixAngle.Size = new System.Drawing.Size(291, 28);
            this.txtHelixAngle.StorageUnit = "deg";
            this.txtHelixAngle.TabIndex = 4;
            this.txtHelixAngle.Unit = "deg";
            this.txtHelixAngle.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtHelixAngle.UnitOffset = 91;
            this.txtHelixAngle.Value = 0;
            this.txtHelixAngle.ValueDouble = 0;
            this.txtHelixAngle.Enter += new System.EventHandler(this.txtHelixAngle_Enter);
            this.txtHelixAngle.Leave += new System.EventHandler(this.txtHelixAngle_Leave);
            //
            // txtCentreDistance
            //
            this.txtCentreDistance.Decimals = 3;
            this.txtCentreDistance.EditWidth = 96;
            this.txtCentreDistance.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtCentreDistance.ForceNumeric = true;
            this.txtCentreDistance.ForeColor = System.Drawing.Color.Black;
            this.txtCentreDistance.FormatType = "";
            this.txtCentreDistance.Location = new System.Drawing.Point(744, 189);
            this.txtCentreDistance.LockNumericInput = false;
            this.txtCentreDistance.Maximum = 0;
            this.txtCentreDistance.Minimum = 0;
            this.txtCentreDistance.Name = "txtCentreDistance";
            this.txtCentreDistance.Physical = "Length";
            this.txtCentreDistance.RangeCheck = false;
            this.txtCentreDistance.RangeCheckWarningText = null;
            this.txtCentreDistance.ReadOnly = false;
            this.txtCentreDistance.ScientificFormat = false;
            this.txtCentreDistance.ShowToolTip = false;
            this.txtCentreDistance.ShowUnit = true;
            this.txtCentreDistance.Size = new System.Drawing.Size(291, 28);
            this.txtCentreDistance.StorageUnit = "mm";
            this.txtCentreDistance.TabIndex = 5;
            this.txtCentreDistance.Unit = "mm";
            this.txtCentreDistance.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtCentreDistance.UnitOffset = 91;
            this.txtCentreDistance.Value = 0;
            this.txtCentreDistance.ValueDouble = 0;
            this.txtCentreDistance.Enter += new System.EventHandler(this.txtCentreDistance_Enter);
            this.txtCentreDistance.Leave += new System.EventHandler(this.txtCentreDistance_Leave);
            //
            // txtIntersectAngle
            //
            this.txtIntersectAngle.Decimals = 3;
            this.txtIntersectAngle.EditWidth = 96;
            this.txtIntersectAngle.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtIntersectAngle.ForceNumeric = true;
            this.txtIntersectAngle.ForeColor = System.Drawing.Color.Black;
            this.txtIntersectAngle.FormatType = "";
            this.txtIntersectAngle.Location = new System.Drawing.Point(744, 229);
            this.txtIntersectAngle.LockNumericInput = false;
            this.txtIntersectAngle.Maximum = 0;
            this.txtIntersectAngle.Minimum = 0;
            this.txtIntersectAngle.Name = "txtIntersectAngle";
            this.txtIntersectAngle.Physical = "Angle(plane)";
            this.txtIntersectAngle.RangeCheck = false;
            this.txtIntersectAngle.RangeCheckWarningText = null;
            this.txtIntersectAngle.ReadOnly = false;
            this.txtIntersectAngle.ScientificFormat = false;
            this.txtIntersectAngle.ShowToolTip = false;
            this.txtIntersectAngle.ShowUnit = true;
            this.txtIntersectAngle.Size = new System.Drawing.Size(291, 28);
            this.txtIntersectAngle.StorageUnit = "deg";
            this.txtIntersectAngle.TabIndex = 6;
            this.txtIntersectAngle.Unit = "deg";
            this.txtIntersectAngle.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtIntersectAngle.UnitOffset = 91;
            this.txtIntersectAngle.Value = 0;
            this.txtIntersectAngle.ValueDouble = 0;
            this.txtIntersectAngle.Enter += new System.EventHandler(this.txtIntersectAngle_Enter);
            this.txtIntersectAngle.Leave += new System.EventHandler(this.txtIntersectAngle_Leave);
            //
            // txtAngleMod
            //
            this.txtAngleMod.Decimals = 3;
            this.txtAngleMod.EditWidth = 96;
            this.txtAngleMod.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtAngleMod.ForceNumeric = true;
            this.txtAngleMod.ForeColor = System.Drawing.Color.Black;
            this.txtAngleMod.FormatType = "";
            this.txtAngleMod.Location = new System.Drawing.Point(744, 270);
            this.txtAngleMod.LockNumericInput = false;
            this.txtAngleMod.Maximum = 0;
            this.txtAngleMod.Minimum = 0;
            this.txtAngleMod.Name = "txtAngleMod";
            this.txtAngleMod.Physical = "Angle(plane)";
            this.txtAngleMod.RangeCheck = false;
            this.txtAngleMod.RangeCheckWarningText = null;
            this.txtAngleMod.ReadOnly = false;
            this.txtAngleMod.ScientificFormat = false;
            this.txtAngleMod.ShowToolTip = false;
            this.txtAngleMod.ShowUnit = true;
            this.txtAngleMod.Size = new System.Drawing.Size(291, 28);
            this.txtAngleMod.StorageUnit = "deg";
            this.txtAngleMod.TabIndex = 7;
            this.txtAngleMod.Unit = "deg";
            this.txtAngleMod.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtAngleMod.UnitOffset = 91;
            this.txtAngleMod.Value = 0;
            this.txtAngleMod.ValueDouble = 0;
            this.txtAngleMod.Enter += new System.EventHandler(this.txtAngleMod_Enter);
            this.txtAngleMod.Leave += new System.EventHandler(this.txtAngleMod_Leave);
            //
            // txtCommonFacewidth
            //
            this.txtCommonFacewidth.Decimals = 3;
            this.txtCommonFacewidth.EditWidth = 96;
            this.txtCommonFacewidth.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtCommonFacewidth.ForceNumeric = true;
            this.txtCommonFacewidth.ForeColor = System.Drawing.Color.Black;
            this.txtCommonFacewidth.FormatType = "";
            this.txtCommonFacewidth.Location = new System.Drawing.Point(744, 310);
            this.txtCommonFacewidth.LockNumericInput = false;
            this.txtCommonFacewidth.Maximum = 0;
            this.txtCommonFacewidth.Minimum = 0;
            this.txtCommonFacewidth.Name = "txtCommonFacewidth";
            this.txtCommonFacewidth.Physical = "Length";
            this.txtCommonFacewidth.RangeCheck = false;
            this.txtCommonFacewidth.RangeCheckWarningText = null;
            this.txtCommonFacewidth.ReadOnly = false;
            this.txtCommonFacewidth.ScientificFormat = false;
            this.txtCommonFacewidth.ShowToolTip = false;
            this.txtCommonFacewidth.ShowUnit = true;
            this.txtCommonFacewidth.Size = new System.Drawing.Size(291, 28);
            this.txtCommonFacewidth.StorageUnit = "mm";
            this.txtCommonFacewidth.TabIndex = 8;
            this.txtCommonFacewidth.Unit = "mm";
            this.txtCommonFacewidth.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtCommonFacewidth.UnitOffset = 91;
            this.txtCommonFacewidth.Value = 0;
            this.txtCommonFacewidth.ValueDouble = 0;
            this.txtCommonFacewidth.Enter += new System.EventHandler(this.txtCommonFacewidth_Enter);
            //
            // txtAddendumFactor
            //
            this.txtAddendumFactor.Decimals = 3;
            this.txtAddendumFactor.EditWidth = 96;
            this.txtAddendumFactor.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtAddendumFactor.ForceNumeric = true;
            this.txtAddendumFactor.ForeColor = System.Drawing.Color.Black;
            this.txtAddendumFactor.FormatType = "";
            this.txtAddendumFactor.Location = new System.Drawing.Point(744, 310);
            this.txtAddendumFactor.LockNumericInput = false;
            this.txtAddendumFactor.Maximum = 0;
            this.txtAddendumFactor.Minimum = 0;
            this.txtAddendumFactor.Name = "txtAddendumFactor";
            this.txtAddendumFactor.Physical = "";
            this.txtAddendumFactor.RangeCheck = false;
            this.txtAddendumFactor.RangeCheckWarningText = null;
            this.txtAddendumFactor.ReadOnly = false;
            this.txtAddendumFactor.ScientificFormat = false;
            this.txtAddendumFactor.ShowToolTip = false;
            this.txtAddendumFactor.ShowUnit = true;
            this.txtAddendumFactor.Size = new System.Drawing.Size(291, 28);
            this.txtAddendumFactor.StorageUnit = "";
            this.txtAddendumFactor.TabIndex = 10;
            this.txtAddendumFactor.Unit = "";
            this.txtAddendumFactor.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtAddendumFactor.UnitOffset = 91;
            this.txtAddendumFactor.Value = 0;
            this.txtAddendumFactor.ValueDouble = 0;
            this.txtAddendumFactor.Enter += new System.EventHandler(this.UpdateCalculatedEvent);
            this.txtAddendumFactor.Leave += new System.EventHandler(this.txtAddendumFactor_Leave);
            //
            // txtDedendumFactor
            //
            this.txtDedendumFactor.Decimals = 3;
            this.txtDedendumFactor.EditWidth = 96;
            this.txtDedendumFactor.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtDedendumFactor.ForceNumeric = true;
            this.txtDedendumFactor.ForeColor = System.Drawing.Color.Black;
            this.txtDedendumFactor.FormatType = "";
            this.txtDedendumFactor.Location = new System.Drawing.Point(744, 310);
            this.txtDedendumFactor.LockNumericInput = false;
            this.txtDedendumFactor.Maximum = 0;
            this.txtDedendumFactor.Minimum = 0;
            this.txtDedendumFactor.Name = "txtDedendumFactor";
            this.txtDedendumFactor.Physical = "";
            this.txtDedendumFactor.RangeCheck = false;
            this.txtDedendumFactor.RangeCheckWarningText = null;
            this.txtDedendumFactor.ReadOnly = false;
            this.txtDedendumFactor.ScientificFormat = false;
            this.txtDedendumFactor.ShowToolTip = false;
            this.txtDedendumFactor.ShowUnit = true;
            this.txtDedendumFactor.Size = new System.Drawing.Size(291, 28);
            this.txtDedendumFactor.StorageUnit = "";
            this.txtDedendumFactor.TabIndex = 11;
            this.txtDedendumFactor.Unit = "";
            this.txtDedendumFactor.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtDedendumFactor.UnitOffset = 91;
            this.txtDedendumFactor.Value = 0;
            this.txtDedendumFactor.ValueDouble = 0;
            this.txtDedendumFactor.Enter += new System.EventHandler(this.UpdateCalculatedEvent);
            this.txtDedendumFactor.Leave += new System.EventHandler(this.txtDedendumFactor_Leave);
            //
            // txtWRootFacewidth
            //
            this.txtWRootFacewidth.Decimals = 3;
            this.txtWRootFacewidth.EditWidth = 96;
            this.txtWRootFacewidth.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWRootFacewidth.ForceNumeric = true;
            this.txtWRootFacewidth.ForeColor = System.Drawing.Color.Black;
            this.txtWRootFacewidth.FormatType = "";
            this.txtWRootFacewidth.Location = new System.Drawing.Point(855, 351);
            this.txtWRootFacewidth.LockNumericInput = false;
            this.txtWRootFacewidth.Maximum = 0;
            this.txtWRootFacewidth.Minimum = 0;
            this.txtWRootFacewidth.Name = "txtWRootFacewidth";
            this.txtWRootFacewidth.Physical = "Length";
            this.txtWRootFacewidth.RangeCheck = false;
            this.txtWRootFacewidth.RangeCheckWarningText = null;
            this.txtWRootFacewidth.ReadOnly = false;
            this.txtWRootFacewidth.ScientificFormat = false;
            this.txtWRootFacewidth.ShowToolTip = false;
            this.txtWRootFacewidth.ShowUnit = true;
            this.txtWRootFacewidth.Size = new System.Drawing.Size(195, 28);
            this.txtWRootFacewidth.StorageUnit = "mm";
            this.txtWRootFacewidth.TabIndex = 13;
            this.txtWRootFacewidth.Unit = "mm";
            this.txtWRootFacewidth.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtWRootFacewidth.UnitOffset = 17;
            this.txtWRootFacewidth.Value = 0;
            this.txtWRootFacewidth.ValueDouble = 0;
            this.txtWRootFacewidth.Visible = false;
            this.txtWRootFacewidth.Enter += new System.EventHandler(this.txtWRootFacewidth_Enter);
            this.txtWRootFacewidth.Leave += new System.EventHandler(this.txtWRootFacewidth_Leave);
            //
            // txtPRootFacewidth
            //
            this.txtPRootFacewidth.Decimals = 3;
            this.txtPRootFacewidth.EditWidth = 96;
            this.txtPRootFacewidth.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPRootFacewidth.ForceNumeric = true;
            this.txtPRootFacewidth.ForeColor = System.Drawing.Color.Black;
            this.txtPRootFacewidth.FormatType = "";
            this.txtPRootFacewidth.Location = new System.Drawing.Point(633, 351);
            this.txtPRootFacewidth.LockNumericInput = false;
            this.txtPRootFacewidth.Maximum = 0;
            this.txtPRootFacewidth.Minimum = 0;
            this.txtPRootFacewidth.Name = "txtPRootFacewidth";
            this.txtPRootFacewidth.Physical = "Length";
            this.txtPRootFacewidth.RangeCheck = false;
            this.txtPRootFacewidth.RangeCheckWarningText = null;
            this.txtPRootFacewidth.ReadOnly = false;
            this.txtPRootFacewidth.ScientificFormat = false;
            this.txtPRootFacewidth.ShowToolTip = false;
            this.txtPRootFacewidth.ShowUnit = true;
            this.txtPRootFacewidth.Size = new System.Drawing.Size(96, 28);
            this.txtPRootFacewidth.StorageUnit = "mm";
            this.txtPRootFacewidth.TabIndex = 12;
            this.txtPRootFacewidth.Unit = "mm";
            this.txtPRootFacewidth.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtPRootFacewidth.UnitOffset = 17;
            this.txtPRootFacewidth.Value = 0;
            this.txtPRootFacewidth.ValueDouble = 0;
            this.txtPRootFacewidth.Visible = false;
            this.txtPRootFacewidth.Enter += new System.EventHandler(this.txtPRootFacewidth_Enter);
            this.txtPRootFacewidth.Leave += new System.EventHandler(this.txtPRootFacewidth_Leave);
            //
            // txtWAddModCoeff
            //
            this.txtWAddModCoeff.Decimals = 4;
            this.txtWAddModCoeff.EditWidth = 96;
            this.txtWAddModCoeff.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWAddModCoeff.ForceNumeric = true;
            this.txtWAddModCoeff.ForeColor = System.Drawing.Color.Black;
            this.txtWAddModCoeff.FormatType = "";
            this.txtWAddModCoeff.Location = new System.Drawing.Point(855, 391);
            this.txtWAddModCoeff.LockNumericInput = false;
            this.txtWAddModCoeff.Maximum = 0;
            this.txtWAddModCoeff.Minimum = 0;
            this.txtWAddModCoeff.Name = "txtWAddModCoeff";
            this.txtWAddModCoeff.Physical = "";
            this.txtWAddModCoeff.RangeCheck = false;
            this.txtWAddModCoeff.RangeCheckWarningText = null;
            this.txtWAddModCoeff.ReadOnly = false;
            this.txtWAddModCoeff.ScientificFormat = false;
            this.txtWAddModCoeff.ShowToolTip = false;
            this.txtWAddModCoeff.ShowUnit = true;
            this.txtWAddModCoeff.Size = new System.Drawing.Size(195, 28);
            this.txtWAddModCoeff.StorageUnit = "";
            this.txtWAddModCoeff.TabIndex = 15;
            this.txtWAddModCoeff.Unit = "";
            this.txtWAddModCoeff.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtWAddModCoeff.UnitOffset = 17;
            this.txtWAddModCoeff.Value = 0;
            this.txtWAddModCoeff.ValueDouble = 0;
            this.txtWAddModCoeff.Enter += new System.EventHandler(this.txtWAddModCoeff_Enter);
            this.txtWAddModCoeff.Leave += new System.EventHandler(this.txtWAddModCoeff_Leave);
            //
            // txtPAddModCoeff
            //
            this.txtPAddModCoeff.Decimals = 4;
            this.txtPAddModCoeff.EditWidth = 96;
            this.txtPAddModCoeff.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPAddModCoeff.ForceNumeric = true;
            this.txtPAddModCoeff.ForeColor = System.Drawing.Color.Black;
            this.txtPAddModCoeff.FormatType = "";
            this.txtPAddModCoeff.Location = new System.Drawing.Point(633, 391);
            this.txtPAddModCoeff.LockNumericInput = false;
            this.txtPAddModCoeff.Maximum = 0;
            this.txtPAddModCoeff.Minimum = 0;
            this.txtPAddModCoeff.Name = "txtPAddModCoeff";
            this.txtPAddModCoeff.Physical = "";
            this.txtPAddModCoeff.RangeCheck = false;
            this.txtPAddModCoeff.RangeCheckWarningText = null;
            this.txtPAddModCoeff.ReadOnly = false;
            this.txtPAddModCoeff.ScientificFormat = false;
            this.txtPAddModCoeff.ShowToolTip = false;
            this.txtPAddModCoeff.ShowUnit = true;
            this.txtPAddModCoeff.Size = new System.Drawing.Size(96, 28);
            this.txtPAddModCoeff.StorageUnit = "";
            this.txtPAddModCoeff.TabIndex = 14;
            this.txtPAddModCoeff.Unit = "";
            this.txtPAddModCoeff.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtPAddModCoeff.UnitOffset = 17;
            this.txtPAddModCoeff.Value = 0;
            this.txtPAddModCoeff.ValueDouble = 0;
            this.txtPAddModCoeff.Enter += new System.EventHandler(this.txtPAddModCoeff_Enter);
            this.txtPAddModCoeff.Leave += new System.EventHandler(this.txtPAddModCoeff_Leave);
            //
            // txtWProfileShift
            //
            this.txtWProfileShift.Decimals = 4;
            this.txtWProfileShift.EditWidth = 96;
            this.txtWProfileShift.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWProfileShift.ForceNumeric = true;
            this.txtWProfileShift.ForeColor = System.Drawing.Color.Black;
            this.txtWProfileShift.FormatType = "";
            this.txtWProfileShift.Location = new System.Drawing.Point(855, 391);
            this.txtWProfileShift.LockNumericInput = false;
            this.txtWProfileShift.Maximum = 0;
            this.txtWProfileShift.Minimum = 0;
            this.txtWProfileShift.Name = "txtWProfileShift";
            this.txtWProfileShift.Physical = "";
            this.txtWProfileShift.RangeCheck = false;
            this.txtWProfileShift.RangeCheckWarningText = null;
            this.txtWProfileShift.ReadOnly = false;
            this.txtWProfileShift.ScientificFormat = false;
            this.txtWProfileShift.ShowToolTip = false;
            this.txtWProfileShift.ShowUnit = true;
            this.txtWProfileShift.Size = new System.Drawing.Size(195, 28);
            this.txtWProfileShift.StorageUnit = "";
            this.txtWProfileShift.TabIndex = 17;
            this.txtWProfileShift.Unit = "";
            this.txtWProfileShift.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtWProfileShift.UnitOffset = 17;
            this.txtWProfileShift.Value = 0;
            this.txtWProfileShift.ValueDouble = 0;
            //
            // txtPProfileShift
            //
            this.txtPProfileShift.Decimals = 4;
            this.txtPProfileShift.EditWidth = 96;
            this.txtPProfileShift.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPProfileShift.ForceNumeric = true;
            this.txtPProfileShift.ForeColor = System.Drawing.Color.Black;
            this.txtPProfileShift.FormatType = "";
            this.txtPProfileShift.Location = new System.Drawing.Point(855, 391);
            this.txtPProfileShift.LockNumericInput = false;
            this.txtPProfileShift.Maximum = 0;
            this.txtPProfileShift.Minimum = 0;
            this.txtPProfileShift.Name = "txtPProfileShift";
            this.txtPProfileShift.Physical = "";
            this.txtPProfileShift.RangeCheck = false;
            this.txtPProfileShift.RangeCheckWarningText = null;
            this.txtPProfileShift.ReadOnly = false;
            this.txtPProfileShift.ScientificFormat = false;
            this.txtPProfileShift.ShowToolTip = false;
            this.txtPProfileShift.ShowUnit = true;
            this.txtPProfileShift.Size = new System.Drawing.Size(195, 28);
            this.txtPProfileShift.StorageUnit = "";
            this.txtPProfileShift.TabIndex = 16;
            this.txtPProfileShift.Unit = "";
            this.txtPProfileShift.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtPProfileShift.UnitOffset = 17;
            this.txtPProfileShift.Value = 0;
            this.txtPProfileShift.ValueDouble = 0;
            //
            // txtWToothThickModFactor
            //
            this.txtWToothThickModFactor.Decimals = 4;
            this.txtWToothThickModFactor.EditWidth = 96;
            this.txtWToothThickModFactor.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWToothThickModFactor.ForceNumeric = true;
            this.txtWToothThickModFactor.ForeColor = System.Drawing.Color.Black;
            this.txtWToothThickModFactor.FormatType = "";
            this.txtWToothThickModFactor.Location = new System.Drawing.Point(855, 432);
            this.txtWToothThickModFactor.LockNumericInput = false;
            this.txtWToothThickModFactor.Maximum = 0;
            this.txtWToothThickModFactor.Minimum = 0;
            this.txtWToothThickModFactor.Name = "txtWToothThickModFactor";
            this.txtWToothThickModFactor.Physical = "";
            this.txtWToothThickModFactor.RangeCheck = false;
            this.txtWToothThickModFactor.RangeCheckWarningText = null;
            this.txtWToothThickModFactor.ReadOnly = false;
            this.txtWToothThickModFactor.ScientificFormat = false;
            this.txtWToothThickModFactor.ShowToolTip = false;
            this.txtWToothThickModFactor.ShowUnit = true;
            this.txtWToothThickModFactor.Size = new System.Drawing.Size(195, 28);
            this.txtWToothThickModFactor.StorageUnit = "";
            this.txtWToothThickModFactor.TabIndex = 17;
            this.txtWToothThickModFactor.Unit = "";
            this.txtWToothThickModFactor.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtWToothThickModFactor.UnitOffset = 17;
            this.txtWToothThickModFactor.Value = 0;
            this.txtWToothThickModFactor.ValueDouble = 0;
            this.txtWToothThickModFactor.Enter += new System.EventHandler(this.txtWToothThickModFactor_Enter);
            this.txtWToothThickModFactor.Leave += new System.EventHandler(this.txtWToothThickModFactor_Leave);
            //
            // txtPToothThickModFactor
            //
            this.txtPToothThickModFactor.Decimals = 4;
            this.txtPToothThickModFactor.EditWidth = 96;
            this.txtPToothThickModFactor.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPToothThickModFactor.ForceNumeric = true;
            this.txtPToothThickModFactor.ForeColor = System.Drawing.Color.Black;
            this.txtPToothThickModFactor.FormatType = "";
            this.txtPToothThickModFactor.Location = new System.Drawing.Point(633, 432);
            this.txtPToothThickModFactor.LockNumericInput = false;
            this.txtPToothThickModFactor.Maximum = 0;
            this.txtPToothThickModFactor.Minimum = 0;
            this.txtPToothThickModFactor.Name = "txtPToothThickModFactor";
            this.txtPToothThickModFactor.Physical = "";
            this.txtPToothThickModFactor.RangeCheck = false;
            this.txtPToothThickModFactor.RangeCheckWarningText = null;
            this.txtPToothThickModFactor.ReadOnly = false;
            this.txtPToothThickModFactor.ScientificFormat = false;
            this.txtPToothThickModFactor.ShowToolTip = false;
            this.txtPToothThickModFactor.ShowUnit = true;
            this.txtPToothThickModFactor.Size = new System.Drawing.Size(96, 28);
            this.txtPToothThickModFactor.StorageUnit = "";
            this.txtPToothThickModFactor.TabIndex = 16;
            this.txtPToothThickModFactor.Unit = "";
            this.txtPToothThickModFactor.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtPToothThickModFactor.UnitOffset = 17;
            this.txtPToothThickModFactor.Value = 0;
            this.txtPToothThickModFactor.ValueDouble = 0;
            this.txtPToothThickModFactor.Enter += new System.EventHandler(this.txtPToothThickModFactor_Enter);
            this.txtPToothThickModFactor.Leave += new System.EventHandler(this.txtPToothThickModFactor_Leave);
            //
            // txtWTipDiameter
            //
            this.txtWTipDiameter.Decimals = 3;
            this.txtWTipDiameter.EditWidth = 96;
            this.txtWTipDiameter.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWTipDiameter.ForceNumeric = true;
            this.txtWTipDiameter.ForeColor = System.Drawing.Color.Black;
            this.txtWTipDiameter.FormatType = "";
            this.txtWTipDiameter.Location = new System.Drawing.Point(855, 472);
            this.txtWTipDiameter.LockNumericInput = false;
            this.txtWTipDiameter.Maximum = 0;
            this.txtWTipDiameter.Minimum = 0;
            this.txtWTipDiameter.Name = "txtWTipDiameter";
            this.txtWTipDiameter.Physical = "Length";
            this.txtWTipDiameter.RangeCheck = false;
            this.txtWTipDiameter.RangeCheckWarningText = null;
            this.txtWTipDiameter.ReadOnly = false;
            this.txtWTipDiameter.ScientificFormat = false;
            this.txtWTipDiameter.ShowToolTip = false;
            this.txtWTipDiameter.ShowUnit = true;
            this.txtWTipDiameter.Size = new System.Drawing.Size(195, 28);
            this.txtWTipDiameter.StorageUnit = "mm";
            this.txtWTipDiameter.TabIndex = 21;
            this.txtWTipDiameter.Unit = "mm";
            this.txtWTipDiameter.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtWTipDiameter.UnitOffset = 17;
            this.txtWTipDiameter.Value = 0;
            this.txtWTipDiameter.ValueDouble = 0;
            this.txtWTipDiameter.Enter += new System.EventHandler(this.txtWTipDiameter_Enter);
            this.txtWTipDiameter.Leave += new System.EventHandler(this.txtWTipDiameter_Leave);
            //
            // txtPTipDiameter
            //
            this.txtPTipDiameter.Decimals = 3;
            this.txtPTipDiameter.EditWidth = 96;
            this.txtPTipDiameter.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPTipDiameter.ForceNumeric = true;
            this.txtPTipDiameter.ForeColor = System.Drawing.Color.Black;
            this.txtPTipDiameter.FormatType = "";
            this.txtPTipDiameter.Location = new System.Drawing.Point(633, 472);
            this.txtPTipDiameter.LockNumericInput = false;
            this.txtPTipDiameter.Maximum = 0;
            this.txtPTipDiameter.Minimum = 0;
            this.txtPTipDiameter.Name = "txtPTipDiameter";
            this.txtPTipDiameter.Physical = "Length";
            this.txtPTipDiameter.RangeCheck = false;
            this.txtPTipDiameter.RangeCheckWarningText = null;
            this.txtPTipDiameter.ReadOnly = false;
            this.txtPTipDiameter.ScientificFormat = false;
            this.txtPTipDiameter.ShowToolTip = false;
            this.txtPTipDiameter.ShowUnit = true;
            this.txtPTipDiameter.Size = new System.Drawing.Size(96, 28);
            this.txtPTipDiameter.StorageUnit = "mm";
            this.txtPTipDiameter.TabIndex = 19;
            this.txtPTipDiameter.Unit = "mm";
            this.txtPTipDiameter.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtPTipDiameter.UnitOffset = 17;
            this.txtPTipDiameter.Value = 0;
            this.txtPTipDiameter.ValueDouble = 0;
            this.txtPTipDiameter.Enter += new System.EventHandler(this.txtPTipDiameter_Enter);
            this.txtPTipDiameter.Leave += new System.EventHandler(this.txtPTipDiameter_Leave);
            //
            // txtWAddendum
            //
            this.txtWAddendum.Decimals = 3;
            this.txtWAddendum.EditWidth = 96;
            this.txtWAddendum.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWAddendum.ForceNumeric = true;
            this.txtWAddendum.ForeColor = System.Drawing.Color.Black;
            this.txtWAddendum.FormatType = "";
            this.txtWAddendum.Location = new System.Drawing.Point(855, 513);
            this.txtWAddendum.LockNumericInput = false;
            this.txtWAddendum.Maximum = 0;
            this.txtWAddendum.Minimum = 0;
            this.txtWAddendum.Name = "txtWAddendum";
            this.txtWAddendum.Physical = "Length";
            this.txtWAddendum.RangeCheck = false;
            this.txtWAddendum.RangeCheckWarningText = null;
            this.txtWAddendum.ReadOnly = true;
            this.txtWAddendum.ScientificFormat = false;
            this.txtWAddendum.ShowToolTip = false;
            this.txtWAddendum.ShowUnit = true;
            this.txtWAddendum.Size = new System.Drawing.Size(195, 28);
            this.txtWAddendum.StorageUnit = "mm";
            this.txtWAddendum.TabIndex = 24;
            this.txtWAddendum.TabStop = false;
            this.txtWAddendum.Unit = "mm";
            this.txtWAddendum.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtWAddendum.UnitOffset = 17;
            this.txtWAddendum.Value = 0;
            this.txtWAddendum.ValueDouble = 0;
            this.txtWAddendum.Enter += new System.EventHandler(this.txtWAddendum_Enter);
            this.txtWAddendum.Leave += new System.EventHandler(this.txtWAddendum_Leave);
            //
            // txtPAddendum
            //
            this.txtPAddendum.Decimals = 3;
            this.txtPAddendum.EditWidth = 96;
            this.txtPAddendum.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPAddendum.ForceNumeric = true;
            this.txtPAddendum.ForeColor = System.Drawing.Color.Black;
            this.txtPAddendum.FormatType = "";
            this.txtPAddendum.Location = new System.Drawing.Point(633, 513);
            this.txtPAddendum.LockNumericInput = false;
            this.txtPAddendum.Maximum = 0;
            this.txtPAddendum.Minimum = 0;
            this.txtPAddendum.Name = "txtPAddendum";
            this.txtPAddendum.Physical = "Length";
            this.txtPAddendum.RangeCheck = false;
            this.txtPAddendum.RangeCheckWarningText = null;
            this.txtPAddendum.ReadOnly = true;
            this.txtPAddendum.ScientificFormat = false;
            this.txtPAddendum.ShowToolTip = false;
            this.txtPAddendum.ShowUnit = true;
            this.txtPAddendum.Size = new System.Drawing.Size(96, 28);
            this.txtPAddendum.StorageUnit = "mm";
            this.txtPAddendum.TabIndex = 23;
            this.txtPAddendum.TabStop = false;
            this.txtPAddendum.Unit = "mm";
            this.txtPAddendum.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtPAddendum.UnitOffset = 17;
            this.txtPAddendum.Value = 0;
            this.txtPAddendum.ValueDouble = 0;
            this.txtPAddendum.Enter += new System.EventHandler(this.txtPAddendum_Enter);
            this.txtPAddendum.Leave += new System.EventHandler(this.txtPAddendum_Leave);
            //
            // txtWTipConeAngle
            //
            this.txtWTipConeAngle.Decimals = 3;
            this.txtWTipConeAngle.EditWidth = 96;
            this.txtWTipConeAngle.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWTipConeAngle.ForceNumeric = true;
            this.txtWTipConeAngle.ForeColor = System.Drawing.Color.Black;
            this.txtWTipConeAngle.FormatType = "";
            this.txtWTipConeAngle.Location = new System.Drawing.Point(855, 736);
            this.txtWTipConeAngle.LockNumericInput = false;
            this.txtWTipConeAngle.Maximum = 0;
            this.txtWTipConeAngle.Minimum = 0;
            this.txtWTipConeAngle.Name = "txtWTipConeAngle";
            this.txtWTipConeAngle.Physical = "Angle(plane)";
            this.txtWTipConeAngle.RangeCheck = false;
            this.txtWTipConeAngle.RangeCheckWarningText = null;
            this.txtWTipConeAngle.ReadOnly = false;
            this.txtWTipConeAngle.ScientificFormat = false;
            this.txtWTipConeAngle.ShowToolTip = false;
            this.txtWTipConeAngle.ShowUnit = true;
            this.txtWTipConeAngle.Size = new System.Drawing.Size(195, 28);
            this.txtWTipConeAngle.StorageUnit = "deg";
            this.txtWTipConeAngle.TabIndex = 26;
            this.txtWTipConeAngle.Unit = "deg";
            this.txtWTipConeAngle.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtWTipConeAngle.UnitOffset = 17;
            this.txtWTipConeAngle.Value = 0;
            this.txtWTipConeAngle.ValueDouble = 0;
            this.txtWTipConeAngle.Enter += new System.EventHandler(this.txtOutput_Enter);
            this.txtWTipConeAngle.Leave += new System.EventHandler(this.txtWTipConeAngle_Leave);
            //
            // txtPTipConeAngle
            //
            this.txtPTipConeAngle.Decimals = 3;
            this.txtPTipConeAngle.EditWidth = 96;
            this.txtPTipConeAngle.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPTipConeAngle.ForceNumeric = true;
            this.txtPTipConeAngle.ForeColor = System.Drawing.Color.Black;
            this.txtPTipConeAngle.FormatType = "";
            this.txtPTipConeAngle.Location = new System.Drawing.Point(633, 736);
            this.txtPTipConeAngle.LockNumericInput = false;
            this.txtPTipConeAngle.Maximum = 0;
            this.txtPTipConeAngle.Minimum = 0;
            this.txtPTipConeAngle.Name = "txtPTipConeAngle";
            this.txtPTipConeAngle.Physical = "Angle(plane)";
            this.txtPTipConeAngle.RangeCheck = false;
            this.txtPTipConeAngle.RangeCheckWarningText = null;
            this.txtPTipConeAngle.ReadOnly = false;
            this.txtPTipConeAngle.ScientificFormat = false;
            this.txtPTipConeAngle.ShowToolTip = false;
            this.txtPTipConeAngle.ShowUnit = true;
            this.txtPTipConeAngle.Size = new System.Drawing.Size(96, 28);
            this.txtPTipConeAngle.StorageUnit = "deg";
            this.txtPTipConeAngle.TabIndex = 25;
            this.txtPTipConeAngle.Unit = "deg";
            this.txtPTipConeAngle.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtPTipConeAngle.UnitOffset = 17;
            this.txtPTipConeAngle.Value = 0;
            this.txtPTipConeAngle.ValueDouble = 0;
            this.txtPTipConeAngle.Enter += new System.EventHandler(this.txtOutput_Enter);
            this.txtPTipConeAngle.Leave += new System.EventHandler(this.txtPTipConeAngle_Leave);
            //
            // txtTransverseModule
            //
            this.txtTransverseModule.Decimals = 3;
            this.txtTransverseModule.EditWidth = 96;
            this.txtTransverseModule.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtTransverseModule.ForceNumeric = true;
            this.txtTransverseModule.ForeColor = System.Drawing.Color.Black;
            this.txtTransverseModule.FormatType = "";
            this.txtTransverseModule.Location = new System.Drawing.Point(744, 696);
            this.txtTransverseModule.LockNumericInput = false;
            this.txtTransverseModule.Maximum = 0;
            this.txtTransverseModule.Minimum = 0;
            this.txtTransverseModule.Name = "txtTransverseModule";
            this.txtTransverseModule.Physical = "Length";
            this.txtTransverseModule.RangeCheck = false;
            this.txtTransverseModule.RangeCheckWarningText = null;
            this.txtTransverseModule.ReadOnly = false;
            this.txtTransverseModule.ScientificFormat = false;
            this.txtTransverseModule.ShowToolTip = false;
            this.txtTransverseModule.ShowUnit = true;
            this.txtTransverseModule.Size = new System.Drawing.Size(291, 28);
            this.txtTransverseModule.StorageUnit = "mm";
            this.txtTransverseModule.TabIndex = 25;
            this.txtTransverseModule.Unit = "mm";
            this.txtTransverseModule.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtTransverseModule.UnitOffset = 91;
            this.txtTransverseModule.Value = 0;
            this.txtTransverseModule.ValueDouble = 0;
            this.txtTransverseModule.Enter += new System.EventHandler(this.txtOutput_Enter);
            this.txtTransverseModule.Leave += new System.EventHandler(this.txtTransverseModule_Leave);
            //
            // txtWPitchConeAngle
            //
            this.txtWPitchConeAngle.Decimals = 3;
            this.txtWPitchConeAngle.EditWidth = 96;
            this.txtWPitchConeAngle.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWPitchConeAngle.ForceNumeric = true;
            this.txtWPitchConeAngle.ForeColor = System.Drawing.Color.Black;
            this.txtWPitchConeAngle.FormatType = "";
            this.txtWPitchConeAngle.Location = new System.Drawing.Point(855, 777);
            this.txtWPitchConeAngle.LockNumericInput = false;
            this.txtWPitchConeAngle.Maximum = 0;
            this.txtWPitchConeAngle.Minimum = 0;
            this.txtWPitchConeAngle.Name = "txtWPitchConeAngle";
            this.txtWPitchConeAngle.Physical = "Angle(plane)";
            this.txtWPitchConeAngle.RangeCheck = false;
            this.txtWPitchConeAngle.RangeCheckWarningText = null;
            this.txtWPitchConeAngle.ReadOnly = false;
            this.txtWPitchConeAngle.ScientificFormat = false;
            this.txtWPitchConeAngle.ShowToolTip = false;
            this.txtWPitchConeAngle.ShowUnit = true;
            this.txtWPitchConeAngle.Size = new System.Drawing.Size(195, 28);
            this.txtWPitchConeAngle.StorageUnit = "deg";
            this.txtWPitchConeAngle.TabIndex = 28;
            this.txtWPitchConeAngle.Unit = "deg";
            this.txtWPitchConeAngle.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtWPitchConeAngle.UnitOffset = 17;
            this.txtWPitchConeAngle.Value = 0;
            this.txtWPitchConeAngle.ValueDouble = 0;
            this.txtWPitchConeAngle.Enter += new System.EventHandler(this.txtOutput_Enter);
            this.txtWPitchConeAngle.Leave += new System.EventHandler(this.txtWPitchConeAngle_Leave);
            //
            // txtPPitchConeAngle
            //
            this.txtPPitchConeAngle.Decimals = 3;
            this.txtPPitchConeAngle.EditWidth = 96;
            this.txtPPitchConeAngle.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPPitchConeAngle.ForceNumeric = true;
            this.txtPPitchConeAngle.ForeColor = System.Drawing.Color.Black;
            this.txtPPitchConeAngle.FormatType = "";
            this.txtPPitchConeAngle.Location = new System.Drawing.Point(633, 777);
            this.txtPPitchConeAngle.LockNumericInput = false;
            this.txtPPitchConeAngle.Maximum = 0;
            this.txtPPitchConeAngle.Minimum = 0;
            this.txtPPitchConeAngle.Name = "txtPPitchConeAngle";
            this.txtPPitchConeAngle.Physical = "Angle(plane)";
            this.txtPPitchConeAngle.RangeCheck = false;
            this.txtPPitchConeAngle.RangeCheckWarningText = null;
            this.txtPPitchConeAngle.ReadOnly = false;
            this.txtPPitchConeAngle.ScientificFormat = false;
            this.txtPPitchConeAngle.ShowToolTip = false;
            this.txtPPitchConeAngle.ShowUnit = true;
            this.txtPPitchConeAngle.Size = new System.Drawing.Size(96, 28);
            this.txtPPitchConeAngle.StorageUnit = "deg";
            this.txtPPitchConeAngle.TabIndex = 27;
            this.txtPPitchConeAngle.Unit = "deg";
            this.txtPPitchConeAngle.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtPPitchConeAngle.UnitOffset = 17;
            this.txtPPitchConeAngle.Value = 0;
            this.txtPPitchConeAngle.ValueDouble = 0;
            this.txtPPitchConeAngle.Enter += new System.EventHandler(this.txtOutput_Enter);
            this.txtPPitchConeAngle.Leave += new System.EventHandler(this.txtPPitchConeAngle_Leave);
            //
            // txtWMeanConeDistance
            //
            this.txtWMeanConeDistance.Decimals = 3;
            this.txtWMeanConeDistance.EditWidth = 96;
            this.txtWMeanConeDistance.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWMeanConeDistance.ForceNumeric = true;
            this.txtWMeanConeDistance.ForeColor = System.Drawing.Color.Black;
            this.txtWMeanConeDistance.FormatType = "";
            this.txtWMeanConeDistance.Location = new System.Drawing.Point(855, 777);
            this.txtWMeanConeDistance.LockNumericInput = false;
            this.txtWMeanConeDistance.Maximum = 0;
            this.txtWMeanConeDistance.Minimum = 0;
            this.txtWMeanConeDistance.Name = "txtWMeanConeDistance";
            this.txtWMeanConeDistance.Physical = "Length";
            this.txtWMeanConeDistance.RangeCheck = false;
            this.txtWMeanConeDistance.RangeCheckWarningText = null;
            this.txtWMeanConeDistance.ReadOnly = false;
            this.txtWMeanConeDistance.ScientificFormat = false;
            this.txtWMeanConeDistance.ShowToolTip = false;
            this.txtWMeanConeDistance.ShowUnit = true;
            this.txtWMeanConeDistance.Size = new System.Drawing.Size(195, 28);
            this.txtWMeanConeDistance.StorageUnit = "mm";
            this.txtWMeanConeDistance.TabIndex = 73;
            this.txtWMeanConeDistance.Unit = "mm";
            this.txtWMeanConeDistance.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtWMeanConeDistance.UnitOffset = 17;
            this.txtWMeanConeDistance.Value = 0;
            this.txtWMeanConeDistance.ValueDouble = 0;
            this.txtWMeanConeDistance.Enter += new System.EventHandler(this.txtOutput_Enter);
            this.txtWMeanConeDistance.Leave += new System.EventHandler(this.txtWPitchConeAngle_Leave);
            //
            // txtPMeanConeDistance
            //
            this.txtPMeanConeDistance.Decimals = 3;
            this.txtPMeanConeDistance.EditWidth = 96;
            this.txtPMeanConeDistance.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPMeanConeDistance.ForceNumeric = true;
            this.txtPMeanConeDistance.ForeColor = System.Drawing.Color.Black;
            this.txtPMeanConeDistance.FormatType = "";
            this.txtPMeanConeDistance.Location = new System.Drawing.Point(855, 777);
            this.txtPMeanConeDistance.LockNumericInput = false;
            this.txtPMeanConeDistance.Maximum = 0;
            this.txtPMeanConeDistance.Minimum = 0;
            this.txtPMeanConeDistance.Name = "txtPMeanConeDistance";
            this.txtPMeanConeDistance.Physical = "Length";
            this.txtPMeanConeDistance.RangeCheck = false;
            this.txtPMeanConeDistance.RangeCheckWarningText = null;
            this.txtPMeanConeDistance.ReadOnly = false;
            this.txtPMeanConeDistance.ScientificFormat = false;
            this.txtPMeanConeDistance.ShowToolTip = false;
            this.txtPMeanConeDistance.ShowUnit = false;
            this.txtPMeanConeDistance.Size = new System.Drawing.Size(195, 28);
            this.txtPMeanConeDistance.StorageUnit = "mm";
            this.txtPMeanConeDistance.TabIndex = 72;
            this.txtPMeanConeDistance.Unit = "mm";
            this.txtPMeanConeDistance.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtPMeanConeDistance.UnitOffset = 17;
            this.txtPMeanConeDistance.Value = 0;
            this.txtPMeanConeDistance.ValueDouble = 0;
            this.txtPMeanConeDistance.Enter += new System.EventHandler(this.txtOutput_Enter);
            this.txtPMeanConeDistance.Leave += new System.EventHandler(this.txtWPitchConeAngle_Leave);
            //
            // txtPToothDepth
            //
            this.txtPToothDepth.Decimals = 3;
            this.txtPToothDepth.EditWidth = 96;
            this.txtPToothDepth.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPToothDepth.ForceNumeric = true;
            this.txtPToothDepth.ForeColor = System.Drawing.Color.Black;
            this.txtPToothDepth.FormatType = "";
            this.txtPToothDepth.Location = new System.Drawing.Point(855, 777);
            this.txtPToothDepth.LockNumericInput = false;
            this.txtPToothDepth.Maximum = 0;
            this.txtPToothDepth.Minimum = 0;
            this.txtPToothDepth.Name = "txtPToothDepth";
            this.txtPToothDepth.Physical = "Length";
            this.txtPToothDepth.RangeCheck = false;
            this.txtPToothDepth.RangeCheckWarningText = null;
            this.txtPToothDepth.ReadOnly = false;
            this.txtPToothDepth.ScientificFormat = false;
            this.txtPToothDepth.ShowToolTip = false;
            this.txtPToothDepth.ShowUnit = false;
            this.txtPToothDepth.Size = new System.Drawing.Size(195, 28);
            this.txtPToothDepth.StorageUnit = "mm";
            this.txtPToothDepth.TabIndex = 77;
            this.txtPToothDepth.Unit = "mm";
            this.txtPToothDepth.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtPToothDepth.UnitOffset = 17;
            this.txtPToothDepth.Value = 0;
            this.txtPToothDepth.ValueDouble = 0;
            this.txtPToothDepth.Enter += new System.EventHandler(this.txtOutput_Enter);
            this.txtPToothDepth.Leave += new System.EventHandler(this.txtWPitchConeAngle_Leave);
            //
            // txtWToothDepth
            //
            this.txtWToothDepth.Decimals = 3;
            this.txtWToothDepth.EditWidth = 96;
            this.txtWToothDepth.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWToothDepth.ForceNumeric = true;
            this.txtWToothDepth.ForeColor = System.Drawing.Color.Black;
            this.txtWToothDepth.FormatType = "";
            this.txtWToothDepth.Location = new System.Drawing.Point(855, 777);
            this.txtWToothDepth.LockNumericInput = false;
            this.txtWToothDepth.Maximum = 0;
            this.txtWToothDepth.Minimum = 0;
            this.txtWToothDepth.Name = "txtWToothDepth";
            this.txtWToothDepth.Physical = "Length";
            this.txtWToothDepth.RangeCheck = false;
            this.txtWToothDepth.RangeCheckWarningText = null;
            this.txtWToothDepth.ReadOnly = false;
            this.txtWToothDepth.ScientificFormat = false;
            this.txtWToothDepth.ShowToolTip = false;
            this.txtWToothDepth.ShowUnit = true;
            this.txtWToothDepth.Size = new System.Drawing.Size(195, 28);
            this.txtWToothDepth.StorageUnit = "mm";
            this.txtWToothDepth.TabIndex = 78;
            this.txtWToothDepth.Unit = "mm";
            this.txtWToothDepth.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtWToothDepth.UnitOffset = 17;
            this.txtWToothDepth.Value = 0;
            this.txtWToothDepth.ValueDouble = 0;
            //
            // txtRatio
            //
            this.txtRatio.Decimals = 4;
            this.txtRatio.EditWidth = 96;
            this.txtRatio.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtRatio.ForceNumeric = true;
            this.txtRatio.ForeColor = System.Drawing.Color.Black;
            this.txtRatio.FormatType = "";
            this.txtRatio.Location = new System.Drawing.Point(744, 817);
            this.txtRatio.LockNumericInput = false;
            this.txtRatio.Maximum = 0;
            this.txtRatio.Minimum = 0;
            this.txtRatio.Name = "txtRatio";
            this.txtRatio.Physical = "";
            this.txtRatio.RangeCheck = false;
            this.txtRatio.RangeCheckWarningText = null;
            this.txtRatio.ReadOnly = true;
            this.txtRatio.ScientificFormat = false;
            this.txtRatio.ShowToolTip = false;
            this.txtRatio.ShowUnit = true;
            this.txtRatio.Size = new System.Drawing.Size(291, 28);
            this.txtRatio.StorageUnit = "";
            this.txtRatio.TabIndex = 128;
            this.txtRatio.Unit = "";
            this.txtRatio.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtRatio.UnitOffset = 17;
            this.txtRatio.Value = 0;
            this.txtRatio.ValueDouble = 0;
            this.txtRatio.Enter += new System.EventHandler(this.txtOutput_Enter);
            this.txtRatio.Leave += new System.EventHandler(this.txtRatio_Leave);
            //
            // txtCalculatedCentreDistance
            //
            this.txtCalculatedCentreDistance.Decimals = 3;
            this.txtCalculatedCentreDistance.EditWidth = 96;
            this.txtCalculatedCentreDistance.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtCalculatedCentreDistance.ForceNumeric = true;
            this.txtCalculatedCentreDistance.ForeColor = System.Drawing.Color.Black;
            this.txtCalculatedCentreDistance.FormatType = "";
            this.txtCalculatedCentreDistance.Location = new System.Drawing.Point(744, 858);
            this.txtCalculatedCentreDistance.LockNumericInput = false;
            this.txtCalculatedCentreDistance.Maximum = 0;
            this.txtCalculatedCentreDistance.Minimum = 0;
            this.txtCalculatedCentreDistance.Name = "txtCalculatedCentreDistance";
            this.txtCalculatedCentreDistance.Physical = "Length";
            this.txtCalculatedCentreDistance.RangeCheck = false;
            this.txtCalculatedCentreDistance.RangeCheckWarningText = null;
            this.txtCalculatedCentreDistance.ReadOnly = true;
            this.txtCalculatedCentreDistance.ScientificFormat = false;
            this.txtCalculatedCentreDistance.ShowToolTip = false;
            this.txtCalculatedCentreDistance.ShowUnit = true;
            this.txtCalculatedCentreDistance.Size = new System.Drawing.Size(291, 28);
            this.txtCalculatedCentreDistance.StorageUnit = "mm";
            this.txtCalculatedCentreDistance.TabIndex = 29;
            this.txtCalculatedCentreDistance.TabStop = false;
            this.txtCalculatedCentreDistance.Unit = "mm";
            this.txtCalculatedCentreDistance.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtCalculatedCentreDistance.UnitOffset = 91;
            this.txtCalculatedCentreDistance.Value = 0;
            this.txtCalculatedCentreDistance.ValueDouble = 0;
            this.txtCalculatedCentreDistance.Enter += new System.EventHandler(this.txtOutput_Enter);
            this.txtCalculatedCentreDistance.Leave += new System.EventHandler(this.txtCalculatedCentreDistance_Leave);
            //
            // txtWRefDiam
            //
            this.txtWRefDiam.Decimals = 3;
            this.txtWRefDiam.EditWidth = 96;
            this.txtWRefDiam.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWRefDiam.ForceNumeric = true;
            this.txtWRefDiam.ForeColor = System.Drawing.Color.Black;
            this.txtWRefDiam.FormatType = "";
            this.txtWRefDiam.Location = new System.Drawing.Point(855, 898);
            this.txtWRefDiam.LockNumericInput = false;
            this.txtWRefDiam.Maximum = 0;
            this.txtWRefDiam.Minimum = 0;
            this.txtWRefDiam.Name = "txtWRefDiam";
            this.txtWRefDiam.Physical = "Length";
            this.txtWRefDiam.RangeCheck = false;
            this.txtWRefDiam.RangeCheckWarningText = null;
            this.txtWRefDiam.ReadOnly = true;
            this.txtWRefDiam.ScientificFormat = false;
            this.txtWRefDiam.ShowToolTip = false;
            this.txtWRefDiam.ShowUnit = true;
            this.txtWRefDiam.Size = new System.Drawing.Size(195, 28);
            this.txtWRefDiam.StorageUnit = "mm";
            this.txtWRefDiam.TabIndex = 32;
            this.txtWRefDiam.TabStop = false;
            this.txtWRefDiam.Unit = "mm";
            this.txtWRefDiam.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtWRefDiam.UnitOffset = 17;
            this.txtWRefDiam.Value = 0;
            this.txtWRefDiam.ValueDouble = 0;
            this.txtWRefDiam.Enter += new System.EventHandler(this.txtOutput_Enter);
            this.txtWRefDiam.Leave += new System.EventHandler(this.txtWRefDiam_Leave);
            //
            // txtPRefDiam
            //
            this.txtPRefDiam.Decimals = 3;
            this.txtPRefDiam.EditWidth = 96;
            this.txtPRefDiam.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPRefDiam.ForceNumeric = true;
            this.txtPRefDiam.ForeColor = System.Drawing.Color.Black;
            this.txtPRefDiam.FormatType = "";
            this.txtPRefDiam.Location = new System.Drawing.Point(633, 898);
            this.txtPRefDiam.LockNumericInput = false;
            this.txtPRefDiam.Maximum = 0;
            this.txtPRefDiam.Minimum = 0;
            this.txtPRefDiam.Name = "txtPRefDiam";
            this.txtPRefDiam.Physical = "Length";
            this.txtPRefDiam.RangeCheck = false;
            this.txtPRefDiam.RangeCheckWarningText = null;
            this.txtPRefDiam.ReadOnly = true;
            this.txtPRefDiam.ScientificFormat = false;
            this.txtPRefDiam.ShowToolTip = false;
            this.txtPRefDiam.ShowUnit = true;
            this.txtPRefDiam.Size = new System.Drawing.Size(96, 28);
            this.txtPRefDiam.StorageUnit = "mm";
            this.txtPRefDiam.TabIndex = 31;
            this.txtPRefDiam.TabStop = false;
            this.txtPRefDiam.Unit = "mm";
            this.txtPRefDiam.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtPRefDiam.UnitOffset = 17;
            this.txtPRefDiam.Value = 0;
            this.txtPRefDiam.ValueDouble = 0;
            this.txtPRefDiam.Enter += new System.EventHandler(this.txtOutput_Enter);
            this.txtPRefDiam.Leave += new System.EventHandler(this.txtPRefDiam_Leave);
            //
            // txtWBaseDiam
            //
            this.txtWBaseDiam.Decimals = 3;
            this.txtWBaseDiam.EditWidth = 96;
            this.txtWBaseDiam.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWBaseDiam.ForceNumeric = true;
            this.txtWBaseDiam.ForeColor = System.Drawing.Color.Black;
            this.txtWBaseDiam.FormatType = "";
            this.txtWBaseDiam.Location = new System.Drawing.Point(855, 939);
            this.txtWBaseDiam.LockNumericInput = false;
            this.txtWBaseDiam.Maximum = 0;
            this.txtWBaseDiam.Minimum = 0;
            this.txtWBaseDiam.Name = "txtWBaseDiam";
            this.txtWBaseDiam.Physical = "Length";
            this.txtWBaseDiam.RangeCheck = false;
            this.txtWBaseDiam.RangeCheckWarningText = null;
            this.txtWBaseDiam.ReadOnly = true;
            this.txtWBaseDiam.ScientificFormat = false;
            this.txtWBaseDiam.ShowToolTip = false;
            this.txtWBaseDiam.ShowUnit = true;
            this.txtWBaseDiam.Size = new System.Drawing.Size(195, 28);
            this.txtWBaseDiam.StorageUnit = "mm";
            this.txtWBaseDiam.TabIndex = 34;
            this.txtWBaseDiam.TabStop = false;
            this.txtWBaseDiam.Unit = "mm";
            this.txtWBaseDiam.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtWBaseDiam.UnitOffset = 17;
            this.txtWBaseDiam.Value = 0;
            this.txtWBaseDiam.ValueDouble = 0;
            this.txtWBaseDiam.Enter += new System.EventHandler(this.txtOutput_Enter);
            this.txtWBaseDiam.Leave += new System.EventHandler(this.txtWBaseDiam_Leave);
            //
            // txtPBaseDiam
            //
            this.txtPBaseDiam.Decimals = 3;
            this.txtPBaseDiam.EditWidth = 96;
            this.txtPBaseDiam.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPBaseDiam.ForceNumeric = true;
            this.txtPBaseDiam.ForeColor = System.Drawing.Color.Black;
            this.txtPBaseDiam.FormatType = "";
            this.txtPBaseDiam.Location = new System.Drawing.Point(633, 939);
            this.txtPBaseDiam.LockNumericInput = false;
            this.txtPBaseDiam.Maximum = 0;
            this.txtPBaseDiam.Minimum = 0;
            this.txtPBaseDiam.Name = "txtPBaseDiam";
            this.txtPBaseDiam.Physical = "Length";
            this.txtPBaseDiam.RangeCheck = false;
            this.txtPBaseDiam.RangeCheckWarningText = null;
            this.txtPBaseDiam.ReadOnly = true;
            this.txtPBaseDiam.ScientificFormat = false;
            this.txtPBaseDiam.ShowToolTip = false;
            this.txtPBaseDiam.ShowUnit = true;
            this.txtPBaseDiam.Size = new System.Drawing.Size(96, 28);
            this.txtPBaseDiam.StorageUnit = "mm";
            this.txtPBaseDiam.TabIndex = 33;
            this.txtPBaseDiam.TabStop = false;
            this.txtPBaseDiam.Unit = "mm";
            this.txtPBaseDiam.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtPBaseDiam.UnitOffset = 17;
            this.txtPBaseDiam.Value = 0;
            this.txtPBaseDiam.ValueDouble = 0;
            this.txtPBaseDiam.Enter += new System.EventHandler(this.txtOutput_Enter);
            this.txtPBaseDiam.Leave += new System.EventHandler(this.txtPBaseDiam_Leave);
            //
            // txtWPitchDiam
            //
            this.txtWPitchDiam.Decimals = 3;
            this.txtWPitchDiam.EditWidth = 96;
            this.txtWPitchDiam.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWPitchDiam.ForceNumeric = true;
            this.txtWPitchDiam.ForeColor = System.Drawing.Color.Black;
            this.txtWPitchDiam.FormatType = "";
            this.txtWPitchDiam.Location = new System.Drawing.Point(855, 979);
            this.txtWPitchDiam.LockNumericInput = false;
            this.txtWPitchDiam.Maximum = 0;
            this.txtWPitchDiam.Minimum = 0;
            this.txtWPitchDiam.Name = "txtWPitchDiam";
            this.txtWPitchDiam.Physical = "Length";
            this.txtWPitchDiam.RangeCheck = false;
            this.txtWPitchDiam.RangeCheckWarningText = null;
            this.txtWPitchDiam.ReadOnly = true;
            this.txtWPitchDiam.ScientificFormat = false;
            this.txtWPitchDiam.ShowToolTip = false;
            this.txtWPitchDiam.ShowUnit = true;
            this.txtWPitchDiam.Size = new System.Drawing.Size(195, 28);
            this.txtWPitchDiam.StorageUnit = "mm";
            this.txtWPitchDiam.TabIndex = 36;
            this.txtWPitchDiam.TabStop = false;
            this.txtWPitchDiam.Unit = "mm";
            this.txtWPitchDiam.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtWPitchDiam.UnitOffset = 17;
            this.txtWPitchDiam.Value = 0;
            this.txtWPitchDiam.ValueDouble = 0;
            this.txtWPitchDiam.Enter += new System.EventHandler(this.txtOutput_Enter);
            this.txtWPitchDiam.Leave += new System.EventHandler(this.txtWPitchDiam_Leave);
            //
            // txtPPitchDiam
            //
            this.txtPPitchDiam.Decimals = 3;
            this.txtPPitchDiam.EditWidth = 96;
            this.txtPPitchDiam.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPPitchDiam.ForceNumeric = true;
            this.txtPPitchDiam.ForeColor = System.Drawing.Color.Black;
            this.txtPPitchDiam.FormatType = "";
            this.txtPPitchDiam.Location = new System.Drawing.Point(633, 979);
            this.txtPPitchDiam.LockNumericInput = false;
            this.txtPPitchDiam.Maximum = 0;
            this.txtPPitchDiam.Minimum = 0;
            this.txtPPitchDiam.Name = "txtPPitchDiam";
            this.txtPPitchDiam.Physical = "Length";
            this.txtPPitchDiam.RangeCheck = false;
            this.txtPPitchDiam.RangeCheckWarningText = null;
            this.txtPPitchDiam.ReadOnly = true;
            this.txtPPitchDiam.ScientificFormat = false;
            this.txtPPitchDiam.ShowToolTip = false;
            this.txtPPitchDiam.ShowUnit = true;
            this.txtPPitchDiam.Size = new System.Drawing.Size(96, 28);
            this.txtPPitchDiam.StorageUnit = "mm";
            this.txtPPitchDiam.TabIndex = 35;
            this.txtPPitchDiam.TabStop = false;
            this.txtPPitchDiam.Unit = "mm";
            this.txtPPitchDiam.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtPPitchDiam.UnitOffset = 17;
            this.txtPPitchDiam.Value = 0;
            this.txtPPitchDiam.ValueDouble = 0;
            this.txtPPitchDiam.Enter += new System.EventHandler(this.txtOutput_Enter);
            this.txtPPitchDiam.Leave += new System.EventHandler(this.txtPPitchDiam_Leave);
            //
            // rbWTipDiameterInput
            //
            this.rbWTipDiameterInput.AutoCheck = false;
            this.rbWTipDiameterInput.Checked = true;
            this.rbWTipDiameterInput.Location = new System.Drawing.Point(960, 475);
            this.rbWTipDiameterInput.Name = "rbWTipDiameterInput";
            this.rbWTipDiameterInput.Size = new System.Drawing.Size(36, 25);
            this.rbWTipDiameterInput.TabIndex = 20;
            this.rbWTipDiameterInput.UseVisualStyleBackColor = true;
            this.rbWTipDiameterInput.Click += new System.EventHandler(this.rbWTipDiameterInput_Click);
            //
            // rbPAddendumInput
            //
            this.rbPAddendumInput.AutoCheck = false;
            this.rbPAddendumInput.AutoSize = true;
            this.rbPAddendumInput.Location = new System.Drawing.Point(685, 513);
            this.rbPAddendumInput.Name = "rbPAddendumInput";
            this.rbPAddendumInput.Size = new System.Drawing.Size(71, 24);
            this.rbPAddendumInput.TabIndex = 22;
            this.rbPAddendumInput.TabStop = true;
            this.rbPAddendumInput.Text = "Input";
            this.rbPAddendumInput.UseVisualStyleBackColor = true;
            this.rbPAddendumInput.Click += new System.EventHandler(this.rbPAddendumInput_Click);
            //
            // rbWAddendumInput
            //
            this.rbWAddendumInput.AutoCheck = false;
            this.rbWAddendumInput.Location = new System.Drawing.Point(960, 516);
            this.rbWAddendumInput.Name = "rbWAddendumInput";
            this.rbWAddendumInput.Size = new System.Drawing.Size(36, 25);
            this.rbWAddendumInput.TabIndex = 21;
            this.rbWAddendumInput.UseVisualStyleBackColor = true;
            this.rbWAddendumInput.Click += new System.EventHandler(this.rbWAddendumInput_Click);
            //
            // btnCorrect
            //
            this.btnCorrect.Location = new System.Drawing.Point(864, 855);
            this.btnCorrect.Name = "btnCorrect";
            this.btnCorrect.Size = new System.Drawing.Size(85, 34);
            this.btnCorrect.TabIndex = 30;
            this.btnCorrect.Text = "Use";
            this.btnCorrect.UseVisualStyleBackColor = true;
            this.btnCorrect.Click += new System.EventHandler(this.btnCorrect_Click);
            //
            // lbCorrectC2
            //
            this.lbCorrectC2.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lbCorrectC2.Location = new System.Drawing.Point(420, 696);
            this.lbCorrectC2.Name = "lbCorrectC2";
            this.lbCorrectC2.ShowToolTip = false;
            this.lbCorrectC2.Size = new System.Drawing.Size(348, 31);
            this.lbCorrectC2.String = "a=f(z,m|3n|1,|2a|1,|2b|1,x)";
            this.lbCorrectC2.TabIndex = 53;
            this.lbCorrectC2.TabStop = false;
            this.lbCorrectC2.Tooltip = "";
            //
            // lbCorrectC1
            //
            this.lbCorrectC1.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lbCorrectC1.Location = new System.Drawing.Point(390, 670);
            this.lbCorrectC1.Name = "lbCorrectC1";
            this.lbCorrectC1.ShowToolTip = false;
            this.lbCorrectC1.Size = new System.Drawing.Size(330, 31);
            this.lbCorrectC1.String = "|bPlease check input values";
            this.lbCorrectC1.TabIndex = 96;
            this.lbCorrectC1.TabStop = false;
            this.lbCorrectC1.Tooltip = "";
            //
            // lblCheckRimThickenss
            //
            this.lblCheckRimThickenss.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lblCheckRimThickenss.Location = new System.Drawing.Point(9, 553);
            this.lblCheckRimThickenss.Name = "lblCheckRimThickenss";
            this.lblCheckRimThickenss.ShowToolTip = false;
            this.lblCheckRimThickenss.Size = new System.Drawing.Size(511, 31);
            this.lblCheckRimThickenss.String = "Consider rim thickness for tooth root strength";
            this.lblCheckRimThickenss.TabIndex = 65;
            this.lblCheckRimThickenss.TabStop = false;
            this.lblCheckRimThickenss.Tooltip = "";
            //
            // chkPinionRimThickness
            //
            this.chkPinionRimThickness.Location = new System.Drawing.Point(633, 558);
            this.chkPinionRimThickness.Name = "chkPinionRimThickness";
            this.chkPinionRimThickness.Size = new System.Drawing.Size(31, 36);
            this.chkPinionRimThickness.TabIndex = 66;
            this.chkPinionRimThickness.UseVisualStyleBackColor = true;
            this.chkPinionRimThickness.CheckedChanged += new System.EventHandler(this.chkPinionRimThickness_CheckedChanged);
            //
            // chkCheckWheelRimThickness
            //
            this.chkCheckWheelRimThickness.Location = new System.Drawing.Point(855, 553);
            this.chkCheckWheelRimThickness.Name = "chkCheckWheelRimThickness";
            this.chkCheckWheelRimThickness.Size = new System.Drawing.Size(31, 36);
            this.chkCheckWheelRimThickness.TabIndex = 67;
            this.chkCheckWheelRimThickness.UseVisualStyleBackColor = true;
            this.chkCheckWheelRimThickness.CheckedChanged += new System.EventHandler(this.chkCheckWheelRimThickness_CheckedChanged);
            //
            // lblSR
            //
            this.lblSR.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lblSR.Location = new System.Drawing.Point(9, 594);
            this.lblSR.Name = "lblSR";
            this.lblSR.ShowToolTip = false;
            this.lblSR.Size = new System.Drawing.Size(511, 31);
            this.lblSR.String = "Rim thickness, s|3R";
            this.lblSR.TabIndex = 68;
            this.lblSR.TabStop = false;
            this.lblSR.Tooltip = "";
            //
            // txtPinionSR
            //
            this.txtPinionSR.Decimals = 3;
            this.txtPinionSR.EditWidth = 96;
            this.txtPinionSR.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPinionSR.ForceNumeric = true;
            this.txtPinionSR.ForeColor = System.Drawing.Color.Black;
            this.txtPinionSR.FormatType = "";
            this.txtPinionSR.Location = new System.Drawing.Point(633, 589);
            this.txtPinionSR.LockNumericInput = false;
            this.txtPinionSR.Maximum = 0;
            this.txtPinionSR.Minimum = 0;
            this.txtPinionSR.Name = "txtPinionSR";
            this.txtPinionSR.Physical = "Length";
            this.txtPinionSR.RangeCheck = false;
            this.txtPinionSR.RangeCheckWarningText = null;
            this.txtPinionSR.ReadOnly = false;
            this.txtPinionSR.ScientificFormat = false;
            this.txtPinionSR.ShowToolTip = false;
            this.txtPinionSR.ShowUnit = true;
            this.txtPinionSR.Size = new System.Drawing.Size(96, 28);
            this.txtPinionSR.StorageUnit = "mm";
            this.txtPinionSR.TabIndex = 69;
            this.txtPinionSR.Unit = "mm";
            this.txtPinionSR.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtPinionSR.UnitOffset = 17;
            this.txtPinionSR.Value = 0;
            this.txtPinionSR.ValueDouble = 0;
            this.txtPinionSR.Leave += new System.EventHandler(this.txtPinionSR_Leave);
            //
            // txtWheelSR
            //
            this.txtWheelSR.Decimals = 3;
            this.txtWheelSR.EditWidth = 96;
            this.txtWheelSR.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWheelSR.ForceNumeric = true;
            this.txtWheelSR.ForeColor = System.Drawing.Color.Black;
            this.txtWheelSR.FormatType = "";
            this.txtWheelSR.Location = new System.Drawing.Point(855, 589);
            this.txtWheelSR.LockNumericInput = false;
            this.txtWheelSR.Maximum = 0;
            this.txtWheelSR.Minimum = 0;
            this.txtWheelSR.Name = "txtWheelSR";
            this.txtWheelSR.Physical = "Length";
            this.txtWheelSR.RangeCheck = false;
            this.txtWheelSR.RangeCheckWarningText = null;
            this.txtWheelSR.ReadOnly = false;
            this.txtWheelSR.ScientificFormat = false;
            this.txtWheelSR.ShowToolTip = false;
            this.txtWheelSR.ShowUnit = true;
            this.txtWheelSR.Size = new System.Drawing.Size(180, 28);
            this.txtWheelSR.StorageUnit = "mm";
            this.txtWheelSR.TabIndex = 70;
            this.txtWheelSR.Unit = "mm";
            this.txtWheelSR.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtWheelSR.UnitOffset = 17;
            this.txtWheelSR.Value = 0;
            this.txtWheelSR.ValueDouble = 0;
            this.txtWheelSR.Leave += new System.EventHandler(this.txtWheelSR_Leave);
            //
            // nmlblHae
            //
            this.nmlblHae.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.nmlblHae.Location = new System.Drawing.Point(9, 633);
            this.nmlblHae.Name = "nmlblHae";
            this.nmlblHae.ShowToolTip = false;
            this.nmlblHae.Size = new System.Drawing.Size(511, 31);
            this.nmlblHae.String = "Addendum at outer end, h|3ae";
            this.nmlblHae.TabIndex = 129;
            this.nmlblHae.TabStop = false;
            this.nmlblHae.Tooltip = "";
            //
            // nmlblFaceAngle
            //
            this.nmlblFaceAngle.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.nmlblFaceAngle.Location = new System.Drawing.Point(9, 670);
            this.nmlblFaceAngle.Name = "nmlblFaceAngle";
            this.nmlblFaceAngle.ShowToolTip = false;
            this.nmlblFaceAngle.Size = new System.Drawing.Size(511, 31);
            this.nmlblFaceAngle.String = "Outer cone angle, |2d|3a";
            this.nmlblFaceAngle.TabIndex = 130;
            this.nmlblFaceAngle.TabStop = false;
            this.nmlblFaceAngle.Tooltip = "";
            //
            // txtHae2
            //
            this.txtHae2.Decimals = 3;
            this.txtHae2.EditWidth = 96;
            this.txtHae2.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtHae2.ForceNumeric = true;
            this.txtHae2.ForeColor = System.Drawing.Color.Black;
            this.txtHae2.FormatType = "";
            this.txtHae2.Location = new System.Drawing.Point(855, 633);
            this.txtHae2.LockNumericInput = false;
            this.txtHae2.Maximum = 0;
            this.txtHae2.Minimum = 0;
            this.txtHae2.Name = "txtHae2";
            this.txtHae2.Physical = "Length";
            this.txtHae2.RangeCheck = false;
            this.txtHae2.RangeCheckWarningText = null;
            this.txtHae2.ReadOnly = false;
            this.txtHae2.ScientificFormat = false;
            this.txtHae2.ShowToolTip = false;
            this.txtHae2.ShowUnit = true;
            this.txtHae2.Size = new System.Drawing.Size(180, 28);
            this.txtHae2.StorageUnit = "mm";
            this.txtHae2.TabIndex = 21;
            this.txtHae2.Unit = "mm";
            this.txtHae2.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtHae2.UnitOffset = 17;
            this.txtHae2.Value = 0;
            this.txtHae2.ValueDouble = 0;
            this.txtHae2.Enter += new System.EventHandler(this.UpdateCalculateEvent);
            this.txtHae2.Leave += new System.EventHandler(this.UpdateCalculateEvent);
            //
            // txtHae1
            //
            this.txtHae1.Decimals = 3;
            this.txtHae1.EditWidth = 96;
            this.txtHae1.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtHae1.ForceNumeric = true;
            this.txtHae1.ForeColor = System.Drawing.Color.Black;
            this.txtHae1.FormatType = "";
            this.txtHae1.Location = new System.Drawing.Point(633, 633);
            this.txtHae1.LockNumericInput = false;
            this.txtHae1.Maximum = 0;
            this.txtHae1.Minimum = 0;
            this.txtHae1.Name = "txtHae1";
            this.txtHae1.Physical = "Length";
            this.txtHae1.RangeCheck = false;
            this.txtHae1.RangeCheckWarningText = null;
            this.txtHae1.ReadOnly = false;
            this.txtHae1.ScientificFormat = false;
            this.txtHae1.ShowToolTip = false;
            this.txtHae1.ShowUnit = true;
            this.txtHae1.Size = new System.Drawing.Size(96, 28);
            this.txtHae1.StorageUnit = "mm";
            this.txtHae1.TabIndex = 20;
            this.txtHae1.Unit = "mm";
            this.txtHae1.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtHae1.UnitOffset = 17;
            this.txtHae1.Value = 0;
            this.txtHae1.ValueDouble = 0;
            this.txtHae1.Enter += new System.EventHandler(this.UpdateCalculateEvent);
            this.txtHae1.Leave += new System.EventHandler(this.UpdateCalculateEvent);
            //
            // txtDeltaA1
            //
            this.txtDeltaA1.Decimals = 3;
            this.txtDeltaA1.EditWidth = 96;
            this.txtDeltaA1.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtDeltaA1.ForceNumeric = true;
            this.txtDeltaA1.ForeColor = System.Drawing.Color.Black;
            this.txtDeltaA1.FormatType = "";
            this.txtDeltaA1.Location = new System.Drawing.Point(633, 673);
            this.txtDeltaA1.LockNumericInput = false;
            this.txtDeltaA1.Maximum = 0;
            this.txtDeltaA1.Minimum = 0;
            this.txtDeltaA1.Name = "txtDeltaA1";
            this.txtDeltaA1.Physical = "Angle(plane)";
            this.txtDeltaA1.RangeCheck = false;
            this.txtDeltaA1.RangeCheckWarningText = null;
            this.txtDeltaA1.ReadOnly = false;
            this.txtDeltaA1.ScientificFormat = false;
            this.txtDeltaA1.ShowToolTip = false;
            this.txtDeltaA1.ShowUnit = true;
            this.txtDeltaA1.Size = new System.Drawing.Size(96, 28);
            this.txtDeltaA1.StorageUnit = "deg";
            this.txtDeltaA1.TabIndex = 18;
            this.txtDeltaA1.Unit = "deg";
            this.txtDeltaA1.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtDeltaA1.UnitOffset = 17;
            this.txtDeltaA1.Value = 0;
            this.txtDeltaA1.ValueDouble = 0;
            this.txtDeltaA1.Enter += new System.EventHandler(this.UpdateCalculateEvent);
            this.txtDeltaA1.Leave += new System.EventHandler(this.UpdateCalculateEvent);
            //
            // txtDeltaA2
            //
            this.txtDeltaA2.Decimals = 3;
            this.txtDeltaA2.EditWidth = 96;
            this.txtDeltaA2.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtDeltaA2.ForceNumeric = true;
            this.txtDeltaA2.ForeColor = System.Drawing.Color.Black;
            this.txtDeltaA2.FormatType = "";
            this.txtDeltaA2.Location = new System.Drawing.Point(855, 673);
            this.txtDeltaA2.LockNumericInput = false;
            this.txtDeltaA2.Maximum = 0;
            this.txtDeltaA2.Minimum = 0;
            this.txtDeltaA2.Name = "txtDeltaA2";
            this.txtDeltaA2.Physical = "Angle(plane)";
            this.txtDeltaA2.RangeCheck = false;
            this.txtDeltaA2.RangeCheckWarningText = null;
            this.txtDeltaA2.ReadOnly = false;
            this.txtDeltaA2.ScientificFormat = false;
            this.txtDeltaA2.ShowToolTip = false;
            this.txtDeltaA2.ShowUnit = true;
            this.txtDeltaA2.Size = new System.Drawing.Size(195, 28);
            this.txtDeltaA2.StorageUnit = "deg";
            this.txtDeltaA2.TabIndex = 19;
            this.txtDeltaA2.Unit = "deg";
            this.txtDeltaA2.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Left;
            this.txtDeltaA2.UnitOffset = 17;
            this.txtDeltaA2.Value = 0;
            this.txtDeltaA2.ValueDouble = 0;
            this.txtDeltaA2.Enter += new System.EventHandler(this.UpdateCalculateEvent);
            this.txtDeltaA2.Leave += new System.EventHandler(this.UpdateCalculateEvent);
            //
            // ucGeometry
            //
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.txtDeltaA1);
            this.Controls.Add(this.txtDeltaA2);
            this.Controls.Add(this.txtHae2);
            this.Controls.Add(this.txtHae1);
            this.Controls.Add(this.nmlblFaceAngle);
            this.Controls.Add(this.nmlblHae);
            this.Controls.Add(this.txtWheelSR);
            this.Controls.Add(this.txtPinionSR);
            this.Controls.Add(this.lblSR);
            this.Controls.Add(this.chkCheckWheelRimThickness);
            this.Controls.Add(this.chkPinionRimThickness);
            this.Controls.Add(this.lblCheckRimThickenss);
            this.Controls.Add(this.btnCorrect);
            this.Controls.Add(this.txtCalculatedCentreDistance);
            this.Controls.Add(this.txtRatio);
            this.Controls.Add(this.txtPPitchDiam);
            this.Controls.Add(this.txtPBaseDiam);
            this.Controls.Add(this.txtPRefDiam);
            this.Controls.Add(this.txtPPitchConeAngle);
            this.Controls.Add(this.txtPTipConeAngle);
            this.Controls.Add(this.txtWTipConeAngle);
            this.Controls.Add(this.txtWRefDiam);
            this.Controls.Add(this.txtWBaseDiam);
            this.Controls.Add(this.txtWPitchDiam);
            this.Controls.Add(this.txtTransverseModule);
            this.Controls.Add(this.txtWPitchConeAngle);
            this.Controls.Add(this.txtPMeanConeDistance);
            this.Controls.Add(this.txtWMeanConeDistance);
            this.Controls.Add(this.txtPToothDepth);
            this.Controls.Add(this.txtWToothDepth);
            this.Controls.Add(this.lbCorrectC2);
            this.Controls.Add(this.rbWAddendumInput);
            this.Controls.Add(this.rbPAddendumInput);
            this.Controls.Add(this.rbWTipDiameterInput);
            this.Controls.Add(this.lbCalcCentreDistance);
            this.Controls.Add(this.lbTransverseModule);
            this.Controls.Add(this.lbTipConeAngle);
            this.Controls.Add(this.lbPitchConeAngle);
            this.Controls.Add(this.lbMeanConeDistance);
            this.Controls.Add(this.lbToothDepth);
            this.Controls.Add(this.lbPitchDiameter);
            this.Controls.Add(this.lbRatio);
            this.Controls.Add(this.lbBaseDiameter);
            this.Controls.Add(this.lbRefDiameter);
            this.Controls.Add(this.txtPAddendum);
            this.Controls.Add(this.txtPTipDiameter);
            this.Controls.Add(this.txtPToothThickModFactor);
            this.Controls.Add(this.txtPAddModCoeff);
            this.Controls.Add(this.txtPProfileShift);
            this.Controls.Add(this.txtPRootFacewidth);
            this.Controls.Add(this.lbCommonFacewidth);
            this.Controls.Add(this.lbAddendumFactor);
            this.Controls.Add(this.lbDedendumFactor);
            this.Controls.Add(this.lblW);
            this.Controls.Add(this.lblP);
            this.Controls.Add(this.lbRatioLim);
            this.Controls.Add(this.lbAddendum);
            this.Controls.Add(this.lbTipDiameter);
            this.Controls.Add(this.lbToothThickModFactor);
            this.Controls.Add(this.lbAddModCoeff);
            this.Controls.Add(this.lbProfileShift);
            this.Controls.Add(this.lbRootDiamFacewidth);
            this.Controls.Add(this.lbPinionModAngle);
            this.Controls.Add(this.lbIntersectAngle);
            this.Controls.Add(this.lbCentreDistance);
            this.Controls.Add(this.lbHelixAngle);
            this.Controls.Add(this.lbPressureAngle);
            this.Controls.Add(this.rbPTipDiameterInput);
            this.Controls.Add(this.lbTeeth);
            this.Controls.Add(this.lbModule);
            this.Controls.Add(this.txtPTeeth);
            this.Controls.Add(this.txtWTeeth);
            this.Controls.Add(this.txtWAddModCoeff);
            this.Controls.Add(this.txtWProfileShift);
            this.Controls.Add(this.txtWToothThickModFactor);
            this.Controls.Add(this.txtWTipDiameter);
            this.Controls.Add(this.txtWAddendum);
            this.Controls.Add(this.gbCalculated);
            this.Controls.Add(this.txtModule);
            this.Controls.Add(this.txtCommonFacewidth);
            this.Controls.Add(this.txtAddendumFactor);
            this.Controls.Add(this.txtDedendumFactor);
            this.Controls.Add(this.txtAngleMod);
            this.Controls.Add(this.txtIntersectAngle);
            this.Controls.Add(this.txtCentreDistance);
            this.Controls.Add(this.txtHelixAngle);
            this.Controls.Add(this.txtPressureAngle);
            this.Controls.Add(this.txtWRootFacewidth);
            this.Controls.Add(this.lbCorrectC1);
            this.Name = "ucGeometry";
            this.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(871), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(790));
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
