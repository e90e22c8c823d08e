/*
 * Draws a cross section's shear flow results with GDI+, either onto the form's docked panel or
 * onto a 1000 by 1500 bitmap saved as a PNG file. The public PlotSfCrossSection stores the section
 * in _crossSect, builds the window title from its PlotOption, and then renders to file or to
 * screen. The panel's Paint and SizeChanged handlers repeat the screen render from that stored
 * section. Each render first calls SetupScale, which fits the section to the surface and sets the
 * scale and frame fields that every Convert helper reads. Drawing follows in layers: cell fills,
 * then segments, then one band per shear flow point scaled so the largest magnitude is 100 drawing
 * units.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using GALDALOR.Nauticus.Hull.CrossSection;
using SFCell = GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel.SfCell;
using SFCrossSect = GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel.SfCrossSection;
using SFNode = GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel.SfNode;
using SFPanel = GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel.SfPanel;
using SFPoint = GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel.SfPoint;
using SFSegment = GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel.SfSegment;


namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SfDebugPlot
{
    /// <summary>
    /// Debug plot of the shear flow values of a cross section.
    /// </summary>
    public class SfDebugPlotForm:System.Windows.Forms.Form
    {
        /// <summary>
        /// Section drawn by every render. It is set by the public entry and read again by the Paint
        /// and SizeChanged handlers; while it is null the private render returns false and draws
        /// nothing.
        /// </summary>
        private SFCrossSect _crossSect;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Drawing units per model unit, computed in SetupScale and used by all three Convert
        /// helpers and by DrawSegmentSlit. It stays 1 until the first SetupScale call.
        /// </summary>
        private double _scaleFactor = 1;
        /// <summary>
        /// Sheet size in drawing units, copied from the clip bounds in SetupScale.
        /// ConvertCoordinateY and ConvertCoordinateZ subtract from these values to mirror the model
        /// axes onto the sheet.
        /// </summary>
        private float _sheetHeight = 1;
        private float _sheetWidth = 1;
        /// <summary>
        /// Offsets in drawing units set by SetupScale. Each one holds 3 model units of margin plus
        /// half of the spare space in its direction, and the left offset also absorbs y_min.
        /// </summary>
        private float _sheetTopFrame = 100;
        private float _sheetLeftFrame = 100;
        private Panel panel1;
        private bool RotatePlot { get; set; }

        public SfDebugPlotForm()
        {
            // Creates panel1 and wires its Paint and SizeChanged events, both of which call the
            // parameterless render.
            InitializeComponent();
            RotatePlot = false;
        }



        /// <summary>
        /// Public entry. It remembers the section, builds the window title, and renders either to a
        /// PNG when fileName is neither null nor empty, or to the on-screen panel otherwise. It
        /// returns whatever the chosen render returns: false when nothing was drawn or when setup
        /// failed. The errorList is only used on the file path.
        /// </summary>
        public bool PlotSfCrossSection(SFCrossSect crossSect,
                                       Weldetec.TaskExecution.RuleErrorList errorList = null, string fileName = "")
        {
            // Stored before rendering so that later Paint and SizeChanged events redraw this same
            // section.
            _crossSect = crossSect;


            // Set title of the debug form and select correct value to plot related to shearflow
            this.Text = crossSect.VesselId + ", Debug Plot, close window to continue calculation. ";

            // Adds a suffix that depends on PlotOption. Only the QFy, QFz, TauFy, TauFz and Qt1
            // options also show an accumulated total. An option without a case here keeps just the
            // vessel prefix. The title is set even when rendering to a file.
            switch (crossSect.PlotOption)
            {
                case SFCrossSect.PlotOptions.PlotQFy:
                    this.Text = this.Text + "Shear Flow force for F_y = -1.0,  Accumulated value: " + crossSect.AccFy.ToString();
                    break;
                case SFCrossSect.PlotOptions.PlotQFz:
                    this.Text = this.Text + "Shear Flow force for F_z = -1.0,  Accumulated value: " + crossSect.AccFz.ToString();
                    break;
                case SFCrossSect.PlotOptions.PlotTauFy:
                    this.Text = this.Text + "Shear Flow stress for F_y = -1.0,  Accumulated value: " + crossSect.AccFy.ToString();
                    break;
                case SFCrossSect.PlotOptions.PlotTauFz:
                    this.Text = this.Text + "Shear Flow stress for F_z = -1.0,  Accumulated value: " + crossSect.AccFz.ToString();
                    break;
                case SFCrossSect.PlotOptions.PlotQoFy:
                    this.Text = this.Text + "Intermediate values: Shear Flow for F_y = -1.0 in open slitted section";
                    break;
                case SFCrossSect.PlotOptions.PlotQoFz:
                    this.Text = this.Text + "Intermediate values: Shear Flow for F_z = -1.0 in open slitted section";
                    break;
                case SFCrossSect.PlotOptions.PlotQt1:
                    this.Text = this.Text + "shear flow for T = 1, free warping,  Accumulated value: " + crossSect.AccMx.ToString();
                    break;
                case SFCrossSect.PlotOptions.PlotQts:
                    this.Text = this.Text + "St.Venants Qts, free warping";
                    break;
                case SFCrossSect.PlotOptions.PlotOpenSwi:
                    this.Text = this.Text + "S_omega for slitted open section";
                    break;
                case SFCrossSect.PlotOptions.PlotQw1:
                    this.Text = this.Text + "Qw1";
                    break;
                case SFCrossSect.PlotOptions.PlotSomega:
                    this.Text = this.Text + "S_omega";
                    break;
                case SFCrossSect.PlotOptions.PlotUnitWarping:
                    this.Text = this.Text + "Unit warping, omega";
                    break;
            }

            // If no file defined, just plot

            bool boolPlot;
            if (!String.IsNullOrEmpty(fileName))
            {
                boolPlot = PlotToFile(crossSect, fileName, ref errorList);
            }
            else
            {
                // Screen render. It uses a Graphics created from panel1, so the form's own title
                // is the only text describing the plotted value.
                boolPlot = PlotSfCrossSection();
            }

            return boolPlot;
        }

        /// <summary>
        /// Renders into a fixed 1000 by 1500 bitmap and saves it as a PNG only if the render
        /// reports success. A missing path root is recorded in errorList but does not stop the
        /// attempt. Any exception is added to errorList when a list is given, and the method then
        /// returns false; with no list the exception is rethrown to the caller.
        /// </summary>
        private bool PlotToFile(SFCrossSect crossSect , string fileName, ref Weldetec.TaskExecution.RuleErrorList errorList)
        {
            bool boolPlot = false;
            _crossSect = crossSect;
            try
            {
                //------------------------------------------------
                //  Check if it is possible to store this file

                string startPath = System.IO.Path.GetPathRoot(fileName);
                // Path.GetPathRoot returns an empty string for a relative name such as "out.png",
                // and Directory.Exists("") is false. Relative names are therefore reported here as
                // "Path Not found" before the code carries on.
                if ( startPath == null || !System.IO.Directory.Exists(startPath) )
                {
                    if ( errorList != null )
                       errorList.AddError( "Path Not found: " + startPath, "Cannot create file on this path: " + fileName );
                }

                //------------------------------------------------
                // Now delete the file and , if necessary , plot the new file

                if (System.IO.File.Exists(fileName))
                {
                    // Any existing file of the same name is removed first, and the calling thread
                    // then pauses for 500 ms before the new bitmap is built and saved.
                    System.IO.File.Delete(fileName);
                    System.Threading.Thread.Sleep(500);
                }

                // The bitmap fixes the sheet at 1000 wide and 1500 tall. SetupScale reads those
                // bounds, so a section wider than it is tall is fitted by width, with spare height
                // left above and below it.
                using (System.Drawing.Bitmap objBitmap = new Bitmap(1000, 1500))
                {
                    using (System.Drawing.Graphics objSheet = Graphics.FromImage(objBitmap))
                    {
                        // With isDebugPlot false the render skips cell fills, slit marks and point
                        // markers, and it draws only panels with VisibleInPlot set.
                        boolPlot = PlotSfCrossSection(objSheet, false);

                        if (boolPlot)
                        {
                            objBitmap.Save(fileName, System.Drawing.Imaging.ImageFormat.Png);
                        }
                    }
                }
                return boolPlot;

            }
            catch (System.Exception ex)
            {
                // Failures become entries in the list when one is provided; otherwise the original
                // exception propagates unchanged.
                if ( errorList != null)
                  errorList.AddError("Plotting of shearflow value failed: " + ex.Message, "Cannot create plot: " + fileName);
                else 
                  throw ;
            }

            return boolPlot;
        }

        /// <summary>
        /// Returns the factor that maps the largest absolute plotted value to 100 drawing units.
        /// For example, a maximum |QFy1| of 250 gives 0.4, so a value of 125 is drawn 50 units from
        /// the wall. Only panels with VisibleInPlot are scanned, yet debug plots draw every panel
        /// with this factor, so bands on hidden panels can run past 100 units.
        /// </summary>
        private float GetValueScaleFactor(SFCrossSect crossSect)
        {
            // Algorithm for finding maximum of the shear in this accumulated total area
            double maxShear = 0;
            foreach (SFPanel panel in crossSect.Panels)
            {
                if (panel.VisibleInPlot)
                {
                    foreach (SFSegment segment in panel.Segments)
                    {
                        foreach (SFPoint currShflPoint in segment.ShearFlowPoints)
                        {
                            double currShear = 0;
                            double thickness = 1.0;
                            // A zero or negative effective thickness is replaced by 1. The Tau
                            // options then show the raw flow instead of dividing by zero.
                            if (currShflPoint.EffectivePlateThickness > 0) thickness = currShflPoint.EffectivePlateThickness;

                            // Must pick the same quantity as the switch in PlotSfCrossSection. An
                            // option with no case here leaves currShear at 0 and does not affect
                            // the maximum.
                            switch (crossSect.PlotOption)
                            {
                                case SFCrossSect.PlotOptions.PlotQFy:
                                    currShear = currShflPoint.QFy1;
                                    break;
                                case SFCrossSect.PlotOptions.PlotQFz:
                                    currShear = currShflPoint.QFz1;
                                    break;
                                case SFCrossSect.PlotOptions.PlotTauFy:
                                    currShear = currShflPoint.QFy1 / thickness;
                                    break;
                                case SFCrossSect.PlotOptions.PlotTauFz:
                                    currShear = currShflPoint.QFz1 / thickness;
                                    break;
                                case SFCrossSect.PlotOptions.PlotQoFy:
                                    currShear = currShflPoint.QoFy1;
                                    break;
                                case SFCrossSect.PlotOptions.PlotQoFz:
                                    currShear = currShflPoint.QoFz1;
                                    break;
                                case SFCrossSect.PlotOptions.PlotQts:
                                    currShear = currShflPoint.Qts;
                                    break;
                                case SFCrossSect.PlotOptions.PlotQt1:
                                    currShear = currShflPoint.Qt1;
                                    break;
                                case SFCrossSect.PlotOptions.PlotOpenSwi:
                                    currShear = currShflPoint.OpenSwi;
                                    break;
                                case SFCrossSect.PlotOptions.PlotQw1:
                                    currShear = currShflPoint.Qw1;
                                    break;
                                case SFCrossSect.PlotOptions.PlotSomega:
                                    currShear = currShflPoint.StaticSectorialMoment;
                                    break;
                                case SFCrossSect.PlotOptions.PlotUnitWarping:
                                    currShear = currShflPoint.UnitWarping;
                                    break;
                            }
                            if (Math.Abs(currShear) > maxShear)
                            {
                                maxShear = Math.Abs(currShear);
                            }


                        }
                    }
                }
            }

            // Now if this is a problem, lets scale it into a scale of 1 to 100
            // We can then apply system of 10 out to this value in the final plot.

            float valueScale = 0;
            // When every value is zero, or no visible point exists, the factor stays 0 and every
            // band collapses onto the wall line.
            if (maxShear > 0)
            {
                valueScale = Convert.ToSingle(100.0 / maxShear);
            }

            return valueScale;
        }

        /// <summary>
        /// Renders _crossSect onto objGraphic, or onto a Graphics created from panel1 when none is
        /// passed. Debug mode draws every panel plus cell fills, slit marks and point markers.
        /// Errors inside the panel, segment and point loops are counted and printed in red at the
        /// last reached point. Once more than ten have occurred, the exception climbs to the
        /// outermost loop handler, which prints once more and swallows it, so the method still
        /// returns true. It returns false only when no section is set or when setup or the cell
        /// fills throw.
        /// </summary>
        private bool PlotSfCrossSection(System.Drawing.Graphics objGraphic = null, bool isDebugPlot = true)
        {
            int errCount = 0;

            SFCrossSect crossSect = _crossSect;
            if (crossSect == null)
            {
                return false;
            }

            if (objGraphic == null)
            {
                // Draws directly onto the panel. Because the Paint and SizeChanged handlers call
                // this again, the picture is redrawn whenever the panel repaints or resizes.
                objGraphic = this.panel1.CreateGraphics();
            }

            try
            {
                // Gives the PNG a white background, since a new bitmap starts transparent, and
                // erases the previous panel picture before redrawing.
                objGraphic.Clear(System.Drawing.Color.White);

                // Setup various pens and brushes
                System.Drawing.Brush objBrush1 = System.Drawing.Brushes.LightSteelBlue;
                System.Drawing.Brush objBrush2 = System.Drawing.Brushes.LightSeaGreen;
                System.Drawing.Brush objBrush3 = System.Drawing.Brushes.LightSalmon;
                System.Drawing.Brush objBrush4 = System.Drawing.Brushes.LightYellow;

                // Pen roles in this method. Pen5 is the default segment pen, Pen8 marks calculated
                // segments, Pen7 marks efficiency below 99 %, and Pen3 marks efficiency near zero.
                // Pen9 is the thin chord drawn under arcs. Pen1 and Pen2 mark slits at free ends
                // and at junctions. Pen4 and Pen6 circle points and midpoints. PenA draws positive
                // values and PenB draws negative ones.
                System.Drawing.Pen objPen1 = new System.Drawing.Pen(System.Drawing.Brushes.DarkKhaki);
                System.Drawing.Pen objPen2 = new System.Drawing.Pen(System.Drawing.Brushes.DarkOrange);
                System.Drawing.Pen objPen3 = new System.Drawing.Pen(System.Drawing.Brushes.DarkGreen);
                System.Drawing.Pen objPen4 = new System.Drawing.Pen(System.Drawing.Brushes.DarkGray);
                System.Drawing.Pen objPen5 = new System.Drawing.Pen(System.Drawing.Brushes.DarkMagenta);
                System.Drawing.Pen objPen6 = new System.Drawing.Pen(System.Drawing.Brushes.Green, (float)1.0);
                System.Drawing.Pen objPen7 = new System.Drawing.Pen(System.Drawing.Brushes.DarkSalmon);
                System.Drawing.Pen objPen8 = new System.Drawing.Pen(System.Drawing.Brushes.Aquamarine);
                System.Drawing.Pen objPen9 = new System.Drawing.Pen(System.Drawing.Brushes.Aquamarine);
                System.Drawing.Pen objPenA = new System.Drawing.Pen(System.Drawing.Brushes.Blue);
                System.Drawing.Pen objPenB = new System.Drawing.Pen(System.Drawing.Brushes.MediumVioletRed);

                objPen1.Width = 5;
                objPen2.Width = 6;
                objPen3.Width = 4;
                objPen4.Width = 3;
                objPen5.Width = 8;
                objPen7.Width = 3;
                objPen8.Width = 5;
                objPen9.Width = 2;
                objPenA.Width = 1;
                objPenB.Width = 1;

                // Must run before any Convert helper is called, because it sets _scaleFactor, the
                // frame offsets and the sheet size. It also draws the border and the axis arrows.
                SetupScale(objGraphic, crossSect);           // scales coordinates so that they are related 
                                                             // to the actual print-sheet area

                if (isDebugPlot)
                {
                    // Draw cell-areas
                    int cellCount = 0;
                    // Cells are coloured by their order in SlittedCells. The first three get steel
                    // blue, sea green and salmon, and every cell after that is yellow.
                    foreach (SFCell currCell in crossSect.SlittedCells)
                    {
                        cellCount++;
                        switch (cellCount)
                        {
                            case 1:
                                DrawCell(objGraphic, objBrush1, currCell);
                                break;
                            case 2:
                                DrawCell(objGraphic, objBrush2, currCell);
                                break;
                            case 3:
                                DrawCell(objGraphic, objBrush3, currCell);
                                break;
                            default:
                                DrawCell(objGraphic, objBrush4, currCell);
                                break;
                        }
                    }
                }

                // Lets find the value scale;
                float valueScale = GetValueScaleFactor(crossSect);

                // Anchors the position of error text. It stays null until a point outside a
                // cut-out has been reached, and errors raised before that are counted but not
                // printed.
                SFPoint lastShflPoint = null;
                int currSegmCnt = 0;
                try
                {
                    // Run through all panels
                    foreach (SFPanel panel in crossSect.Panels)
                    {
                        // In file mode, panels with VisibleInPlot false are skipped entirely: no
                        // wall line and no values.
                        if (isDebugPlot || panel.VisibleInPlot)
                        {
                            currSegmCnt = panel.Segments.Count();
                            try
                            {
                                // And all shear flow segments
                                foreach (SFSegment shflSegm in panel.Segments)
                                {
                                    // Later checks override earlier ones, so near-zero efficiency
                                    // wins over partial efficiency, which wins over the calculated
                                    // flag. A calculated segment on a panel at 50 % efficiency is
                                    // drawn with Pen7. A FractionValue below 0.000001 counts as
                                    // zero.
                                    System.Drawing.Pen useSegmPen = objPen5;

                                    if (shflSegm.ShearFlowIsCalculated)
                                    {
                                        useSegmPen = objPen8;
                                    }

                                    if (panel.ShearEfficiency.ValueInPercent < 99)
                                    {
                                        useSegmPen = objPen7;
                                    }

                                    if (panel.ShearEfficiency.FractionValue < 0.000001)
                                    {
                                        useSegmPen = objPen3;
                                    }

                                    //draw straight parts of segments  --- first the "white-line" at the node-points
                                    //---we mark the borderlines between "panels " that belongs to the same segment
                                    //---that is to say : the nodepoints of a panel are not necessary the same as nodes in the segment

                                    if (shflSegm.RotationDirection == MEnumRotationDirection.NoRotation)
                                    {
                                        // Segments without rotation are drawn as a single line
                                        // between their end nodes.
                                        DrawStraightSegment(objGraphic, useSegmPen, shflSegm);
                                    }
                                    else
                                    {
                                        // For arc segments in debug mode, the straight chord
                                        // between the end nodes is drawn thin underneath the arc.
                                        if (isDebugPlot)
                                        {
                                            DrawStraightSegment(objGraphic, objPen9, shflSegm);
                                        } 
                                        DrawArcSegment(objGraphic, useSegmPen, shflSegm);
                                    }


                                    if (isDebugPlot)
                                    {
                                        // Slit marks are shown only in debug plots.
                                        DrawSegmentSlit(objGraphic, objPen1, objPen2, shflSegm);
                                    }

                                    // And all shear flow points

                                    foreach (SFPoint currShflPoint in shflSegm.ShearFlowPoints)
                                    {
                                        // Points inside cut-outs get no marker, no value band and
                                        // no error anchor.
                                        if (!currShflPoint.IsInsideCutOut)
                                        {
                                            try
                                            {
                                                // Set before drawing, so an exception thrown while
                                                // drawing this point places its message at this
                                                // point.
                                                lastShflPoint = currShflPoint;
                                                if (isDebugPlot)
                                                {
                                                    DrawShearFlowPoint(objGraphic, objPen4, currShflPoint);
                                                    DrawShearFlowMidPoint(objGraphic, objPen6, currShflPoint);
                                                }

                                                // The first point of a chain has no predecessor and
                                                // uses itself, which makes previousValue equal
                                                // plotValue. DrawShearFlowPointValueSize draws
                                                // nothing for such a point anyway.
                                                SFPoint previousPoint = currShflPoint.PreviousShearFlowPoint;
                                                if (previousPoint == null)
                                                {
                                                    previousPoint = currShflPoint;
                                                }

                                                //----------------------------------------------------------------------------------------


                                                float plotValue;
                                                float previousValue;


                                                double thickness = 1.0;
                                                // Same thickness rule as in GetValueScaleFactor, so
                                                // scale and drawn values stay consistent.
                                                if (currShflPoint.EffectivePlateThickness > 0) thickness = currShflPoint.EffectivePlateThickness;

                                                //
                                                // ======== Show the selected value; arrows are not shown for S_omega and unit warping
                                                //
                                                switch (crossSect.PlotOption)
                                                {
                                                    // Each case converts the current and previous values
                                                    // to float before drawing. S_omega and unit warping
                                                    // pass false, so no direction arrows are drawn for
                                                    // them. An option with no case here draws no band
                                                    // for the point.
                                                    case SFCrossSect.PlotOptions.PlotQFy:
                                                        plotValue = Convert.ToSingle(currShflPoint.QFy1);
                                                        previousValue = Convert.ToSingle(previousPoint.QFy1);
                                                        DrawShearFlowPointValueSize(objGraphic, objPenA, objPenB,
                                                                                    currShflPoint, plotValue, previousValue,
                                                                                    valueScale, true);
                                                        break;
                                                    case SFCrossSect.PlotOptions.PlotQFz:
                                                        plotValue = Convert.ToSingle(currShflPoint.QFz1);
                                                        previousValue = Convert.ToSingle(previousPoint.QFz1);
                                                        DrawShearFlowPointValueSize(objGraphic, objPenA, objPenB,
                                                            currShflPoint, plotValue, previousValue, valueScale, true);
                                                        break;
                                                    case SFCrossSect.PlotOptions.PlotTauFy:
                                                        plotValue = Convert.ToSingle(currShflPoint.QFy1 / thickness);
                                                        // The previous point's flow is divided by the
                                                        // current point's thickness here, so both ends of
                                                        // the band use one thickness.
                                                        previousValue = Convert.ToSingle(previousPoint.QFy1 / thickness);
                                                        DrawShearFlowPointValueSize(objGraphic, objPenA, objPenB,
                                            currShflPoint, plotValue, previousValue, valueScale, true);
                                                        break;
                                                    case SFCrossSect.PlotOptions.PlotTauFz:
                                                        plotValue = Convert.ToSingle(currShflPoint.QFz1 / thickness);
                                                        previousValue = Convert.ToSingle(previousPoint.QFz1 / thickness);
                                                        DrawShearFlowPointValueSize(objGraphic, objPenA, objPenB,
                                            currShflPoint, plotValue, previousValue, valueScale, true);
                                                        break;
                                                    case SFCrossSect.PlotOptions.PlotQoFy:
                                                        plotValue = Convert.ToSingle(currShflPoint.QoFy1);
                                                        previousValue = Convert.ToSingle(previousPoint.QoFy1);
                                                        DrawShearFlowPointValueSize(objGraphic, objPenA, objPenB,
                                            currShflPoint, plotValue, previousValue, valueScale, true);
                                                        break;
                                                    case SFCrossSect.PlotOptions.PlotQoFz:
                                                        plotValue = Convert.ToSingle(currShflPoint.QoFz1);
                                                        previousValue = Convert.ToSingle(previousPoint.QoFz1);
                                                        DrawShearFlowPointValueSize(objGraphic, objPenA, objPenB,
                                            currShflPoint, plotValue, previousValue, valueScale, true);
                                                        break;
                                                    case SFCrossSect.PlotOptions.PlotQts:
                                                        plotValue = Convert.ToSingle(currShflPoint.Qts);
                                                        previousValue = Convert.ToSingle(previousPoint.Qts);
                                                        DrawShearFlowPointValueSize(objGraphic, objPenA, objPenB,
                                            currShflPoint, plotValue, previousValue, valueScale, true);
                                                        break;
                                                    case SFCrossSect.PlotOptions.PlotQt1:
                                                        plotValue = Convert.ToSingle(currShflPoint.Qt1);
                                                        previousValue = Convert.ToSingle(previousPoint.Qt1);
                                                        DrawShearFlowPointValueSize(objGraphic, objPenA, objPenB,
                                            currShflPoint, plotValue, previousValue, valueScale, true);
                                                        break;
                                                    case SFCrossSect.PlotOptions.PlotOpenSwi:
                                                        plotValue = Convert.ToSingle(currShflPoint.OpenSwi);
                                                        previousValue = Convert.ToSingle(previousPoint.OpenSwi);
                                                        DrawShearFlowPointValueSize(objGraphic, objPenA, objPenB,
                                            currShflPoint, plotValue, previousValue, valueScale, true);
                                                        break;
                                                    case SFCrossSect.PlotOptions.PlotQw1:
                                                        plotValue = Convert.ToSingle(currShflPoint.Qw1);
                                                        previousValue = Convert.ToSingle(previousPoint.Qw1);
                                                        DrawShearFlowPointValueSize(objGraphic, objPenA, objPenB,
                                            currShflPoint, plotValue, previousValue, valueScale, true);
                                                        break;
                                                    case SFCrossSect.PlotOptions.PlotSomega:
                                                        plotValue = Convert.ToSingle(currShflPoint.StaticSectorialMoment);
                                                        previousValue = Convert.ToSingle(previousPoint.StaticSectorialMoment);
                                                        DrawShearFlowPointValueSize(objGraphic, objPenA, objPenB,
                                            currShflPoint, plotValue, previousValue, valueScale, false);
                                                        break;
                                                    case SFCrossSect.PlotOptions.PlotUnitWarping:
                                                        plotValue = Convert.ToSingle(currShflPoint.UnitWarping);
                                                        previousValue = Convert.ToSingle(previousPoint.UnitWarping);
                                                        DrawShearFlowPointValueSize(objGraphic, objPenA, objPenB,
                                            currShflPoint, plotValue, previousValue, valueScale, false);
                                                        break;
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                // Per-point failure: the error is counted and
                                                // printed, and the loop moves on to the next point
                                                // until more than ten errors have been counted.
                                                errCount++;
                                                if (lastShflPoint != null)
                                                {
                                                    string errstr = "Error in loop 3 when plotting " +
                                                            "\r\npanel with " + currSegmCnt.ToString() +
                                                            " segments: " + "\r\n" + ex.Message;
                                                    PrintShearFlowError(objGraphic, lastShflPoint, errstr);
                                                }
                                                // Past ten errors the exception climbs to the
                                                // segment-level handler, which counts it again and
                                                // rethrows it to the outermost handler.
                                                if (errCount > 10) throw;
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Failure outside the point loop, such as in segment drawing,
                                // abandons the rest of this panel's segments but continues with
                                // the next panel.
                                errCount++;
                                if (lastShflPoint != null)
                                {
                                    string errstr = "Error in loop 2 when plotting " +
                                                "\r\npanel with " + currSegmCnt.ToString() +
                                                " segments: " + "\r\n" + ex.Message;
                                    PrintShearFlowError(objGraphic, lastShflPoint, errstr);
                                }
                                if (errCount > 10) throw;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Outermost handler. It prints the last message and swallows the exception, so
                    // the method still returns true after the loops stop early.
                    if (lastShflPoint != null)
                    {
                        string errstr = "Error in loop 1 when plotting " +
                                    "\r\npanel with " + currSegmCnt.ToString() +
                                    " segments: " + "\r\n" + ex.Message;
                        PrintShearFlowError(objGraphic, lastShflPoint, errstr);
                    }
                }
                return true;

            }
            catch (Exception)
            {
                // Reached for failures in setup or cell filling, or from the error printing inside
                // the outer handler.
                return false;
            }
        }

        /// <summary>
        /// Finds the y/z bounding box of all segment end nodes, including hidden panels, and adds 3
        /// model units of margin on each side. It uses the smaller of the width and height scales,
        /// so the box fits, and splits the spare space in the other direction evenly. It then sets
        /// the frame offsets, draws a border, and draws short y and z axis arrows. Example on the
        /// 1000 by 1500 bitmap, with y from -10 to 10 and z from 0 to 20: the plan is 26 by 26, the
        /// width scale is 38.46 and the height scale is 57.69, so the scale is 38.46 and 500 units
        /// of spare height remain.
        /// </summary>
        private void SetupScale(Graphics objSheet, SFCrossSect crossSect)
        {
            //
            // find dimensions of the problem to setup a reasonable scale
            //
            double y_min = 1000000;
            double y_max = -1000000;
            double z_min = 1000000;
            double z_max = -1000000;
            foreach (object currPanelObj in crossSect.Panels)
            {
                SFPanel currPanel = (SFPanel)currPanelObj;
                foreach (SFSegment  currSegm in currPanel.Segments)
                {
                    double startSegmY = currSegm.StartNode.GetY;
                    double startSegmZ = currSegm.StartNode.GetZ;
                    double endSegmY = currSegm.EndNode.GetY;
                    double endSegmZ = currSegm.EndNode.GetZ;

                    if (startSegmY < y_min) y_min = startSegmY;
                    if (endSegmY < y_min) y_min = endSegmY;
                    if (startSegmZ < z_min) z_min = startSegmZ;
                    if (endSegmZ < z_min) z_min = endSegmZ;

                    if (startSegmY > y_max) y_max = startSegmY;
                    if (endSegmY > y_max) y_max = endSegmY;
                    if (startSegmZ > z_max) z_max = startSegmZ;
                    if (endSegmZ > z_max) z_max = endSegmZ;

                }
            }

            //****
            // Find orientation of sheet
            //****

            System.Drawing.RectangleF vis = objSheet.VisibleClipBounds;

            // True when the clip area is at least as wide as it is tall. The next comparison
            // applies the same test to the padded section box.
            bool sheetIsVertical = (vis.Width >= vis.Height);

            // The 6 is 3 model units of margin on each side.
            double planAreaWidth = Math.Abs(y_max - y_min) + 6;
            double planAreaHeight = (z_max - z_min) + 6;
            bool crossSectionIsVertical = (planAreaWidth >= planAreaHeight);

            RotatePlot = (sheetIsVertical != crossSectionIsVertical);

            double wx = 0;
            double hy = 0;

            // The smaller of the two ratios wins. The spare width (wx) or spare height (hy) in the
            // other direction is split in half, so the section is centred.
            _scaleFactor = vis.Width / planAreaWidth;
            double tmpScaleFactor = vis.Height / planAreaHeight;
            if (tmpScaleFactor < _scaleFactor)
            {
                //height is a limiting factor
                _scaleFactor = tmpScaleFactor;
                wx = vis.Width - planAreaWidth * _scaleFactor;
            }
            else
            {
                //width is a limiting factor
                hy = vis.Height - planAreaHeight * _scaleFactor;
            }

            // The top offset has no z_min term, so model z = 0 sits 3 scaled units plus half of hy
            // above the bottom edge. With the example numbers that is 3 × 38.46 + 250 = 365.4
            // units.
            _sheetTopFrame = Convert.ToSingle(3 * _scaleFactor + 0.5 * hy);
            // Including -y_min makes y_min land 3 scaled units plus half of wx from the right
            // edge. In the example the offset is (3 + 10) × 38.46 = 500.
            _sheetLeftFrame = Convert.ToSingle((3 - y_min) * _scaleFactor + 0.5 * wx);

            _sheetHeight = vis.Height;
            _sheetWidth = vis.Width;

            System.Drawing.Pen objPen = new Pen(System.Drawing.Brushes.DarkKhaki);
            objPen.Width = 1;
            // The border is inset by a quarter of a model unit at the top left and is narrowed by
            // half a unit in width and height.
            Rectangle rect = new Rectangle((int)(1 * .25 * _scaleFactor),
                                           (int)(1 * .25 * _scaleFactor),
                                           (int)(vis.Width - 0.5 * _scaleFactor),
                                           (int)(_sheetHeight - 0.5 * _scaleFactor));
            objSheet.DrawRectangle(objPen, rect);

            //
            //draw local axis
            Pen objAxisPen = new Pen(Brushes.DarkKhaki);
            objAxisPen.Width = 1;
            // The model origin on the sheet. The y axis stub is drawn at the origin's height and
            // the z axis stub at the origin's horizontal position.
            float xPos = ConvertCoordinateY(0);
            float zPos = ConvertCoordinateZ(0);
            float xAxisLength = Convert.ToSingle(0.6f * _scaleFactor + 0.5 * wx);
            float zAxisLength = Convert.ToSingle(0.6f * _scaleFactor + 0.5 * hy);
            float arrowLength = Convert.ToSingle(0.4 * _scaleFactor);
            float arrowWidth = Convert.ToSingle(2 * arrowLength);
            // y axis
            objSheet.DrawLine(objAxisPen, Convert.ToSingle(3 * _scaleFactor + 0.5 * wx),
                              zPos, xAxisLength, zPos);
            // The y axis runs from 3 scaled units to 0.6 scaled units from the left edge, and its
            // head points left, matching y increasing leftward on the sheet.
            objSheet.DrawLine(objAxisPen, xAxisLength, zPos, xAxisLength + arrowWidth, zPos - arrowLength);
            objSheet.DrawLine(objAxisPen, xAxisLength, zPos, xAxisLength + arrowWidth, zPos + arrowLength);

            // z axis
            objSheet.DrawLine(objAxisPen, xPos, Convert.ToSingle(2.9 * _scaleFactor + 0.5 * hy), xPos, zAxisLength);
            // The z axis runs from 2.9 scaled units up to 0.6 scaled units from the top edge, with
            // its head pointing up.
            objSheet.DrawLine(objAxisPen, xPos, zAxisLength, xPos - arrowLength, zAxisLength + arrowWidth);
            objSheet.DrawLine(objAxisPen, xPos, zAxisLength, xPos + arrowLength, zAxisLength + arrowWidth);
        }

        /// <summary>
        /// Fills a cell as a polygon. It starts at LowerLeftNode and walks GetFirstSegment and
        /// GetNextSegment, taking from each segment the end node that is not the current node. This
        /// gathers Segments.Count() + 1 vertices, closing back near the start. Arc segments are
        /// filled as straight chords.
        /// </summary>
        private void DrawCell(Graphics objSheet, Brush objPen, SFCell currentCell)
        {
            SFNode segmPntNew;
            float xPos;
            float zPos;
            PointF curPnt;

            PointF[] arrPoints = new PointF[currentCell.Segments.Count() + 1];

            int arrPtr = 0;

            // --- Start at the lower left node
            segmPntNew = currentCell.LowerLeftNode;
            xPos = ConvertCoordinateY(segmPntNew.GetY);
            zPos = ConvertCoordinateZ(segmPntNew.GetZ);
            curPnt = new PointF(xPos, zPos);
            arrPoints[arrPtr] = curPnt; arrPtr++;

            SFSegment currSegm = currentCell.GetFirstSegment();
            while (arrPtr <= currentCell.Segments.Count())
            {
                // Segments may be stored in either direction around the cell, so the node shared
                // with the previous step decides which end comes next.
                if (currSegm.StartNode == segmPntNew)
                {
                    xPos = ConvertCoordinateY(currSegm.EndNode.GetY);
                    zPos = ConvertCoordinateZ(currSegm.EndNode.GetZ);
                    curPnt = new PointF(xPos, zPos);
                    arrPoints[arrPtr] = curPnt; arrPtr++;
                    segmPntNew = currSegm.EndNode;
                }
                else
                {
                    xPos = ConvertCoordinateY(currSegm.StartNode.GetY);
                    zPos = ConvertCoordinateZ(currSegm.StartNode.GetZ);
                    curPnt = new PointF(xPos, zPos);
                    arrPoints[arrPtr] = curPnt; arrPtr++;
                    segmPntNew = currSegm.StartNode;
                }
                currSegm = currentCell.GetNextSegment(currSegm);
                if (currSegm == null) break;
            }
            objSheet.FillPolygon(objPen, arrPoints);

        }

        /// <summary>
        /// Straight wall line between the segment's end nodes in sheet coordinates.
        /// </summary>
        private void DrawStraightSegment(Graphics objSheet, Pen objPen, SFSegment shflSegm)
        {
            float startPointY = ConvertCoordinateY(shflSegm.StartNode.GetY);
            float startPointZ = ConvertCoordinateZ(shflSegm.StartNode.GetZ);
            float endPointY = ConvertCoordinateY(shflSegm.EndNode.GetY);
            float endPointZ = ConvertCoordinateZ(shflSegm.EndNode.GetZ);

            objSheet.DrawLine(objPen, startPointY, startPointZ, endPointY, endPointZ);

        }

        /// <summary>
        /// Draws an arc segment around its radius centre. GDI+ measures angles clockwise in screen
        /// space, and the sheet mirrors both model axes, which amounts to a half turn, so 180
        /// degrees is added to the start angle. A clockwise rotation gets a negative sweep.
        /// </summary>
        private void DrawArcSegment(Graphics objSheet, Pen objPen, SFSegment shflSegm)
        {
            double centreY, centreZ;
            shflSegm.RadiusCentrePoint( out centreY, out centreZ);
            float startCentreY = ConvertCoordinateY(centreY);
            float startCentreZ = ConvertCoordinateZ(centreZ);
            float startAngle;
            float angle;

            if (shflSegm.RotationDirection == MEnumRotationDirection.Clockwise)
            {
                startAngle = 180.0f + Convert.ToSingle(shflSegm.StartAngle.ValueInDegrees);
                angle = -Convert.ToSingle(shflSegm.ArcAngle.ValueInDegrees);
            }
            else
            {
                angle = Convert.ToSingle(shflSegm.ArcAngle.ValueInDegrees);
                startAngle = 180.0f + Convert.ToSingle(shflSegm.StartAngle.ValueInDegrees);
            }
            float radius = ConvertRelativeDist(shflSegm.Radius);
            float diameter = 2 * radius;
            // DrawArc takes the top-left corner and size of the circle's bounding square, which is
            // the centre minus the radius and twice the radius.
            objSheet.DrawArc(objPen, startCentreY - radius, startCentreZ - radius,
                             diameter, diameter, startAngle, angle);
        }

        /// <summary>
        /// Draws small 5-unit circles just inside the segment at any end flagged as slitted. The
        /// pen is endpPen when that node has only this segment, a free end, and slitPen otherwise.
        /// </summary>
        private void DrawSegmentSlit(Graphics objSheet, Pen endpPen, Pen slitPen, SFSegment shflSegm)
        {
            float startPointY = ConvertCoordinateY(shflSegm.StartNode.GetY);
            float startPointZ = ConvertCoordinateZ(shflSegm.StartNode.GetZ);
            float endPointY = ConvertCoordinateY(shflSegm.EndNode.GetY);
            float endPointZ = ConvertCoordinateZ(shflSegm.EndNode.GetZ);
            float deltaY = endPointY - startPointY;
            float deltaZ = endPointZ - startPointZ;
            // Segment length converted back to model units.
            float lineLength = Convert.ToSingle(Math.Sqrt(deltaY * deltaY + deltaZ * deltaZ) / _scaleFactor);
            // The fraction of the segment equal to 0.4 model units. Example: a 2-unit segment
            // gives 0.2, placing the mark 0.4 units from the node. Below about 0.63 units the
            // fraction exceeds the length and is replaced by half the length, so a 0.5-unit
            // segment gives 0.25 and a 0.125-unit offset.
            float proportionFactor = 0.4f / lineLength;
            if (proportionFactor > lineLength)
            {
                proportionFactor = lineLength / 2;
            }
            deltaY = deltaY * proportionFactor;
            deltaZ = deltaZ * proportionFactor;
            if (shflSegm.HasSlitAtStartNode)
            {
                if (shflSegm.StartNode.Segments.Count() == 1)
                {
                    // DrawEllipse's position is the top-left of its bounding box, so the circle
                    // sits slightly down and right of the offset point.
                    objSheet.DrawEllipse(endpPen, startPointY + deltaY, startPointZ + deltaZ, 5, 5);
                }
                else
                {
                    objSheet.DrawEllipse(slitPen, startPointY + deltaY, startPointZ + deltaZ, 5, 5);
                }
            }
            if (shflSegm.HasSlitAtEndNode)
            {
                if (shflSegm.EndNode.Segments.Count() == 1)
                {
                    objSheet.DrawEllipse(endpPen, endPointY - deltaY, endPointZ - deltaZ, 5, 5);
                }
                else
                {
                    objSheet.DrawEllipse(slitPen, endPointY - deltaY, endPointZ - deltaZ, 5, 5);
                }
            }

        }

        /// <summary>
        /// Small 3-unit circle whose bounding box starts at the point's position.
        /// </summary>
        private void DrawShearFlowPoint(System.Drawing.Graphics objSheet, System.Drawing.Pen objPen, SFPoint shflPnt)
        {
            // plot a circle around this point
            float xPos = ConvertCoordinateY(shflPnt.PosY);
            float zPos = ConvertCoordinateZ(shflPnt.PosZ);
            objSheet.DrawEllipse(objPen, xPos, zPos, 3, 3);
        }

        /// <summary>
        /// Draws one point's value as a band along the wall step from the previous point to this
        /// one. The band has a base line, normal offsets of scaledPrevValue at the start and
        /// scaledValue at the end, and a line joining their tips. It is drawn only when the point
        /// has a predecessor and a step length of at least 1e-6 m. The sign of the current value
        /// alone picks the pen, so a band whose ends differ in sign is drawn in a single colour.
        /// </summary>
        private void DrawShearFlowPointValueSize(System.Drawing.Graphics objSheet, System.Drawing.Pen positivePen, System.Drawing.Pen negativePen, SFPoint shflPnt, float valueToPlot, float previousValue, float shearScale, bool plotArrow)
        {
            float xPos = ConvertCoordinateY(shflPnt.PosY);
            float zPos = ConvertCoordinateZ(shflPnt.PosZ);
            float scaledValue = shearScale * valueToPlot;
            float scaledPrevValue = shearScale * previousValue;

            float mindValue = 1e-6F;

            if (!(shflPnt.StepLength.ValueInMeter < 1e-6 || shflPnt.PreviousShearFlowPoint == null))
            {
                float xStartPos = ConvertCoordinateY(shflPnt.PreviousShearFlowPoint.PosY);
                float zStartPos = ConvertCoordinateZ(shflPnt.PreviousShearFlowPoint.PosZ);

                // ConvertRelativeDist does not mirror, so both differences are negated. The result
                // is the sheet vector from the previous point to this one.
                float deltaY = -ConvertRelativeDist(shflPnt.PosY - shflPnt.PreviousShearFlowPoint.PosY);
                float deltaZ = -ConvertRelativeDist(shflPnt.PosZ - shflPnt.PreviousShearFlowPoint.PosZ);

                float length = (float)Math.Sqrt(deltaY * deltaY + deltaZ * deltaZ);

                // Unit normal to the step, obtained by rotating the sheet direction a quarter
                // turn.
                float projHeight = -deltaZ / length;
                float projWidth = deltaY / length;

                // Steps running rightward on the sheet, by more than 0.01 units, are reversed. The
                // ends swap, the direction and normal flip, and the values swap with negated
                // signs, because flow measured along the reversed direction changes sign. Every
                // drawn band then runs leftward.
                if (deltaY > 0.01)
                {
                    deltaY = -deltaY;
                    deltaZ = -deltaZ;
                    projHeight = -projHeight;
                    projWidth = -projWidth;

                    float generalFloat = xPos;
                    xPos = xStartPos;
                    xStartPos = generalFloat;

                    generalFloat = zPos;
                    zPos = zStartPos;
                    zStartPos = generalFloat;

                    generalFloat = scaledValue;
                    scaledValue = -scaledPrevValue;
                    scaledPrevValue = -generalFloat;
                    valueToPlot = -valueToPlot;
                }

                // If either end lies left of the sheet edge, the normal is flipped again, so the
                // band is drawn on the other side of the wall.
                if (xPos < 0 || xStartPos < 0)
                {
                    projWidth = -projWidth;
                    projHeight = -projHeight;
                }

                // Arrowhead arms point back along the step and spread half a normal to either
                // side.
                float arrowY1 = (-deltaY / length) + 0.5F * projHeight;
                float arrowZ1 = (-deltaZ / length) + 0.5F * projWidth;
                float arrowY2 = (-deltaY / length) - 0.5F * projHeight;
                float arrowZ2 = (-deltaZ / length) - 0.5F * projWidth;

                // Arrow arms are 0.6 of the step length, converted to sheet units.
                float scaledStepLength = ConvertRelativeDist(shflPnt.StepLength.ValueInMeter * 0.6);


                if (valueToPlot > 0)
                {
                    objSheet.DrawLine(positivePen, xStartPos, zStartPos, xPos, zPos);
                    objSheet.DrawLine(positivePen, xStartPos, zStartPos, xStartPos + projHeight * scaledPrevValue, zStartPos + projWidth * scaledPrevValue);
                    objSheet.DrawLine(positivePen, xStartPos + projHeight * scaledPrevValue, zStartPos + projWidth * scaledPrevValue, xPos + projHeight * scaledValue, zPos + projWidth * scaledValue);
                    objSheet.DrawLine(positivePen, xPos, zPos, xPos + projHeight * scaledValue, zPos + projWidth * scaledValue);
                    // Positive flow gets an arrowhead at the end point, pointing along the step,
                    // provided the value exceeds 1e-6 and arrows are enabled.
                    if (valueToPlot > mindValue && plotArrow)
                    {
                        //Draw small arrows
                        //scale arrow legth with length of step-vector "segm"
                        objSheet.DrawLine(positivePen, xPos, zPos, xPos + arrowY1 * scaledStepLength, zPos + arrowZ1 * scaledStepLength);
                        objSheet.DrawLine(positivePen, xPos, zPos, xPos + arrowY2 * scaledStepLength, zPos + arrowZ2 * scaledStepLength);
                    }
                }
                else
                {
                    objSheet.DrawLine(negativePen, xStartPos, zStartPos, xPos, zPos);
                    objSheet.DrawLine(negativePen, xStartPos, zStartPos, xStartPos + projHeight * scaledPrevValue, zStartPos + projWidth * scaledPrevValue);
                    objSheet.DrawLine(negativePen, xPos, zPos, xPos + projHeight * scaledValue, zPos + projWidth * scaledValue);
                    objSheet.DrawLine(negativePen, xStartPos + projHeight * scaledPrevValue, zStartPos + projWidth * scaledPrevValue, xPos + projHeight * scaledValue, zPos + projWidth * scaledValue);
                    // Negative flow gets its arrowhead at the start point, pointing back against
                    // the step direction.
                    if (valueToPlot < -mindValue && plotArrow)
                    {
                        //Draw small arrows
                        //scale arrow legth with length of step-vector "segm"
                        objSheet.DrawLine(negativePen, xStartPos, zStartPos, xStartPos - arrowY1 * scaledStepLength, zStartPos - arrowZ1 * scaledStepLength);
                        objSheet.DrawLine(negativePen, xStartPos, zStartPos, xStartPos - arrowY2 * scaledStepLength, zStartPos - arrowZ2 * scaledStepLength);

                    }
                }
            }
        }

        /// <summary>
        /// Marks the point's midpoint (Ym, Zm) with a 2-unit circle in debug plots.
        /// </summary>
        private void DrawShearFlowMidPoint(System.Drawing.Graphics currSheet, System.Drawing.Pen currPen, SFPoint currPnt)
        {
            // plot a circle around this point

            float xPos = ConvertCoordinateY(currPnt.Ym);
            float zPos = ConvertCoordinateZ(currPnt.Zm);
            currSheet.DrawEllipse(currPen, xPos, zPos, 2, 2);
        }

        /// <summary>
        /// Writes the message in red 20-point monospace text, with its top-left corner at the
        /// point's sheet position.
        /// </summary>
        private void PrintShearFlowError(Graphics objSheet, SFPoint startPnt, string message)
        {
            float xPos = ConvertCoordinateY(startPnt.PosY);
            float zPos = ConvertCoordinateZ(startPnt.PosZ);

            System.Drawing.Brush alarmBrush = System.Drawing.Brushes.Red;
            System.Drawing.Font objFont;
            objFont = new Font(FontFamily.GenericMonospace, 20.0F);

            objSheet.DrawString(message, objFont, alarmBrush, xPos, zPos);
        }

        /// <summary>
        /// Model y to sheet x, mirrored so that y grows leftward. With the example scale of 38.46
        /// and a left offset of 500, y = 0 maps to 500, y = 10 to 115.4 and y = -10 to 884.6.
        /// </summary>
        private float ConvertCoordinateY(double posY)
        {
            return (_sheetWidth - Convert.ToSingle(_scaleFactor * posY) - _sheetLeftFrame);
        }

        /// <summary>
        /// Model z to sheet y, flipped so that z grows upward. With a height of 1500 and a top
        /// offset of 365.4, z = 0 maps to 1134.6 and z = 20 to 365.4.
        /// </summary>
        private float ConvertCoordinateZ(double posZ)
        {
            return (_sheetHeight - Convert.ToSingle(_scaleFactor * posZ) - _sheetTopFrame);
        }

        /// <summary>
        /// Scales a length with no offset or sign change; callers negate it where a direction must
        /// be mirrored.
        /// </summary>
        private float ConvertRelativeDist(double distance)
        {
            return (Convert.ToSingle(_scaleFactor * distance));
        }

        /// <summary>
        /// Repaints through the parameterless render, which draws on a Graphics from
        /// panel1.CreateGraphics rather than on e.Graphics.
        /// </summary>
        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            PlotSfCrossSection();
        }

        private void panel1_Resize(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Redraws after a size change; SetupScale reruns against the new clip bounds, so the
        /// section is refitted.
        /// </summary>
        private void panel1_SizeChanged(object sender, System.EventArgs e)
        {
            PlotSfCrossSection();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose, and the base form
            // always runs its own cleanup.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1310, 1074);
            this.panel1.TabIndex = 0;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            this.panel1.Resize += new System.EventHandler(this.panel1_Resize);
            this.panel1.SizeChanged += new System.EventHandler(this.panel1_SizeChanged);
            // 
            // SfDebugPlotForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1310, 1074);
            this.Controls.Add(this.panel1);
            this.Name = "SfDebugPlotForm";
            this.Text = "SfDebugPlotForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
