/*
 * Turns data-model elements into diagram shapes and fills the result panes of a torsional
 * vibration modeller. GenerateNode, GenerateLink and GenerateNodeGroup wrap inertias, stiffnesses
 * and components in Node, Link and NodeGroup objects and store each shape back on the element's
 * ViewObject. Geometry helpers support hit-testing and drawing. SetResultView places chart and
 * text controls in a split container, and SetTextResult renders text blocks as RTF. SetChartResult
 * runs a fixed ChartFX pipeline: clear, load curves, style, scale axes, collect annotations, add a
 * second X axis, export. Several of its steps edit the ChartResultBlock's XData in place, so the
 * order of steps matters.
 */
using ChartFX.WinForms;
using ChartFX.WinForms.Adornments;
using ChartFX.WinForms.Annotation;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.RTF;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Model.Result;
using static GALDALOR.NMCP.TorsionalVibration.Model.Solver;
using GALDALOR.NMCP.TorsionalVibration.Win.Controls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FuelModeEnum = GALDALOR.NMCP.WorkflowManager.Models.FuelModeEnum;
using TuningModeEnum = GALDALOR.NMCP.WorkflowManager.Models.TuningModeEnum;
using RotationalSpeed = GALDALOR.NMCP.Common.Unit.RotationalSpeed;
using GALDALOR.NMCP.TorsionalVibration.Win.Dialogs;

namespace GALDALOR.NMCP.TorsionalVibration.Win.View
{
    /// <summary>
    /// Stateless static helpers. Apart from its parameters, everything the class reads comes from
    /// TvcDataModel.Current, ResultHelper, Utility and ChartFxHelper, so results depend on
    /// whichever model is current when a method is called.
    /// </summary>
    internal static class ViewHelper
    {

        /// <summary>
        /// Fixed pixel width used when a chart is exported for printing. The height is derived from
        /// it, for example aspectRatio 1.55 gives Round(800 / 1.55) = Round(516.13) = 516 pixels.
        /// </summary>
        private const int PrintChartExportWidthPx = 800;
        #region General
        /// <summary>
        /// Get previous state after generate or regenerate node.
        /// If mark as not reusable here, should updated the Insert mass elastic part also
        /// </summary>
        /// <param name="element">DataModel data</param>
        /// <returns></returns>
        static private bool GetPreviosState(GALDALOR.NMCP.TorsionalVibration.Model.DataModel.Element element)
        {
            // Reads the selection flag from the shape that was attached to the element before it
            // is regenerated, so a rebuilt diagram keeps the user's selection. It returns false
            // when ViewObject is null or is not a Shape.
            bool isSelected = false;

            if (element.ViewObject != null)
            {
                Shape node = element.ViewObject as Shape;
                if (node != null)
                {
                    if (node.Selected)
                        isSelected = true;
                }
            }

            return isSelected;
        }

        static internal Node GenerateNode(Inertia inertia, TorsionalVibrationModeller modeller, DataModelChangedEventArgs e)
        {
            // The previous selection must be read before inertia.ViewObject is overwritten below.
            // Reversing the two steps would make GetPreviosState read the new, unselected node,
            // and every regenerated node would lose its selection.
            Node node = new Node(inertia, modeller);
            node.Index = inertia.Index;
            node.Selected = GetPreviosState(inertia);
            inertia.ViewObject = node;
            return node;
        }

        static internal Link GenerateLink(Stiffness stiffness, TorsionalVibrationModeller modeller, IList<Node> nodes)
        {
            // Finds the end nodes by matching the stiffness's origin and destination Oids against
            // each node's data Oid. If several nodes share an Oid, the last one in the list wins.
            // When either end is not found, no Link is built and null is returned.
            Link link = null;
            Node fromNode = null;
            Node toNode = null;
            foreach (Node node in nodes)
            {
                if (stiffness.OriginalInertiaOid == node.Data.Oid)
                {
                    fromNode = node;
                }
                if (stiffness.DestinationInertiaOid == node.Data.Oid)
                {
                    toNode = node;
                }
            }

            if (fromNode != null && toNode != null)
            {
                // Selection is read from the old view object here, before stiffness.ViewObject is
                // replaced at the end of the method.
                link = new Link(stiffness, modeller, fromNode, toNode) { Selected = GetPreviosState(stiffness) };
                // The type tests are separate ifs, not else-ifs, so a stiffness matching more than
                // one type ends with the LinkType of the last test that matches. A stiffness
                // matching none keeps the Link constructor's default type.
                if (stiffness is GALDALOR.NMCP.TorsionalVibration.Model.DataModel.Coupling)
                {
                    link.LinkType = LinkType.Coupling;
                }
                if (stiffness is GALDALOR.NMCP.TorsionalVibration.Model.DataModel.Crankthrow)
                {
                    link.LinkType = LinkType.Crankthrow;
                }
                if (stiffness is GALDALOR.NMCP.TorsionalVibration.Model.DataModel.DamperStiffness)
                {
                    // Only a FluidFriction damper is drawn as a viscous damper. Every other
                    // DamperStiffnessType falls into the OtherDamperStiffness style.
                    if ((stiffness as GALDALOR.NMCP.TorsionalVibration.Model.DataModel.DamperStiffness).Type == DamperStiffnessType.FluidFriction)
                        link.LinkType = LinkType.ViscousDamperStiffness;
                    else
                        link.LinkType = LinkType.OtherDamperStiffness;
                }
                if (stiffness is GALDALOR.NMCP.TorsionalVibration.Model.DataModel.Mesh)
                {
                    link.LinkType = LinkType.GearMesh;
                }
            }
            // This assignment also runs when an end node was missing, so the stiffness is then
            // left holding a null view object rather than its earlier link.
            stiffness.ViewObject = link;
            return link;
        }

        static internal NodeGroup GenerateNodeGroup(BaseComponent baseComponent, TorsionalVibrationModeller modeller, IList<Node> nodes)
        {
            // Selection is restored from the component's previous group before the group is
            // rebuilt. The group then collects every node whose data is an inertia that the
            // component reports it contains.
            NodeGroup group = new NodeGroup(baseComponent, modeller) { Selected = GetPreviosState(baseComponent) };

            foreach (Node node in nodes)
            {
                // node.Data as Inertia yields null for non-inertia data, so only the component's
                // Contains answer decides membership.
                if (baseComponent.Contains(node.Data as Inertia))
                {
                    group.AddNode(node);
                }
            }
            baseComponent.ViewObject = group;
            return group;
        }

        static internal List<GALDALOR.NMCP.TorsionalVibration.Model.DataModel.Element> GetModelElements<T>(IList<T> viewElements)
        {
            // Each element must implement IViewData. Enumerable.Cast throws InvalidCastException
            // on the first one that does not. The result is a new list, so callers may change it
            // without affecting the view list.
            return viewElements.Cast<IViewData>().Select((IViewData viewData) => { return viewData.Data; }).ToList();
        }
        static internal bool CanMergeMass(TorsionalVibrationModeller modeller)
        {
            // Merging needs exactly two selected nodes and at most three selected shapes. A
            // selection of one or three nodes, or more than three shapes, returns false at once.
            if (modeller.SelectedShapes.Count > 3 || modeller.SelectedNodes.Count != 2)
            {
                return false;
            }
            // If both nodes belong to a group, the merge is refused. A pair in which only one node
            // is grouped can still pass.
            if (modeller.SelectedNodes.Count == 2 && modeller.SelectedNodes[0].Group != null && modeller.SelectedNodes[1].Group != null)
            {
                return false;
            }
            // The exact-type comparison means only plain Inertia data qualifies. A node whose data
            // is a class derived from Inertia returns false.
            return modeller.SelectedNodes.All((Node node) => node.Data.GetType() == typeof(GALDALOR.NMCP.TorsionalVibration.Model.DataModel.Inertia));
        }

        internal static float Distance(Node node1, Node node2, Point pt)
        {
            // 10000 serves as a "far away" result. It is returned when a node is missing, when
            // both nodes share a position (the line has no direction), and when the point lies
            // outside the padded box around the segment.
            float distance = 10000;
            if (node1 == null || node2 == null)
            {
                return distance;
            }

            PointF p1 = new PointF(node1.X, node1.Y);
            PointF p2 = new PointF(node2.X, node2.Y);

            if (p1.X == p2.X && p1.Y == p2.Y)
            {
                return distance;
            }

            float A = p1.X - p2.X;
            float B = p1.Y - p2.Y;

            float x = pt.X;
            float y = pt.Y;

            float x1 = p1.X;
            float y1 = p1.Y;

            // Signed perpendicular distance from pt to the infinite line through both node
            // centres: the cross product divided by the segment length. The sign depends on which
            // side pt lies, so the result is made absolute on return. Example: nodes (0,0) and
            // (10,0) with pt (5,2) give A = -10, B = 0 and distance (0 - 2 * -10) / 10 = 2.
            distance = ((x - x1) * B - (y - y1) * A) / (float)Math.Sqrt(A * A + B * B);
            // The bounding box of the segment, padded by 3 pixels, limits hits to the segment
            // rather than the whole line. The padding still accepts points just off a horizontal
            // or vertical link. With nodes (0,0) and (10,0), pt (5,2) is inside y -3..3 and
            // returns 2, while pt (5,4) falls outside and returns 10000.
            float line_xmin = Math.Min(node1.X, node2.X) - 3;
            float line_xmax = Math.Max(node1.X, node2.X) + 3;
            float line_ymin = Math.Min(node1.Y, node2.Y) - 3;
            float line_ymax = Math.Max(node1.Y, node2.Y) + 3;
            if (pt.X < line_xmin || pt.X > line_xmax || pt.Y < line_ymin || pt.Y > line_ymax)
            {
                distance = 10000;
            }
            return Math.Abs(distance);
        }

        internal static void DrawArrow(Graphics g, Pen pen, Brush brush, PointF p1, PointF p2)
        {
            // Only a filled triangular head is drawn, with its tip at p2 and its base 12 pixels
            // back along the segment, 3 pixels to each side. Because Atan only returns angles
            // between -π/2 and π/2, the sign here records whether p2 lies left of p1. In that case
            // the lengths are negated below to turn the head by 180°.
            float arrowSize = (p2.X - p1.X) > 0 ? 3 : -3;
            // x is the distance from p1 to the base of the head, and fullLength is the distance to
            // the tip. For p1 (0,0) and p2 (100,0), x = 88 and fullLength = 100.
            float x = (float)Math.Sqrt(Math.Pow((p2.X - p1.X), 2) + Math.Pow((p2.Y - p1.Y), 2)) - 3 * 4;
            float fullLength = x + 3 * 4;
            // y is the distance from p1 to each base corner, the hypotenuse of x and the
            // half-width 3. In the example, y = sqrt(88² + 9) ≈ 88.05.
            float y = (float)Math.Sqrt(Math.Pow(x, 2) + Math.Pow(arrowSize, 2));

            if (arrowSize < 0)
            {
                x = -x;
                y = -y;
                fullLength = -fullLength;
            }

            // For a vertical segment the float division gives an infinity or NaN, which the branch
            // below replaces. A vertical segment also takes the negative arrowSize, so the lengths
            // are negated. With -π/2 chosen for a downward p2, cos = 0 and sin = -1, and the
            // negated length still puts the tip at p2.
            float alfa = (float)Math.Atan((p2.Y - p1.Y) / (p2.X - p1.X));
            if (p2.X == p1.X)
            {
                if (p2.Y >= p1.Y)
                {
                    alfa = -(float)Math.PI / 2;
                }
                else
                {
                    alfa = (float)Math.PI / 2;
                }
            }
            // beta is the angle at p1 between the shaft and a base corner. Rotating by +beta and
            // -beta from alfa gives the two corners. In the rightward example, beta = atan(3/88) ≈
            // 0.034, the corners land near (88, 3) and (88, -3), and the tip at (100, 0).
            float beta = (float)Math.Atan(Math.Abs(arrowSize) / x);

            float arrowX1 = p1.X + fullLength * (float)Math.Cos(alfa);
            float arrowY1 = p1.Y + fullLength * (float)Math.Sin(alfa);
            float arrowX2 = p1.X + y * (float)Math.Cos(alfa + beta);
            float arrowY2 = p1.Y + y * (float)Math.Sin(alfa + beta);
            float arrowX3 = p1.X + y * (float)Math.Cos(alfa - beta);
            float arrowY3 = p1.Y + y * (float)Math.Sin(alfa - beta);
            PointF[] pts = new PointF[3];
            pts[0] = new PointF(arrowX1, arrowY1);
            pts[1] = new PointF(arrowX2, arrowY2);
            pts[2] = new PointF(arrowX3, arrowY3);
            g.FillPolygon(brush, pts);
        }

        internal static void DrawSelectionFrame(Graphics gr, RectangleF rect)
        {
            // Draws a dotted light-gray outline, then eight black handle squares of
            // Constants.SQUARESIZE, each centred on a corner or edge midpoint. They are drawn
            // clockwise from the top-left corner through the top middle, top right, right middle,
            // bottom right, bottom middle and bottom left to the left middle.
            Pen pen = new Pen(Color.LightGray, 1) { DashStyle = DashStyle.Dot };
            gr.DrawRectangle(pen, rect.Left, rect.Top, rect.Width, rect.Height);
            gr.FillRectangle(Brushes.Black, rect.X - Constants.SQUARESIZE / 2, rect.Y - Constants.SQUARESIZE / 2, Constants.SQUARESIZE, Constants.SQUARESIZE);
            gr.FillRectangle(Brushes.Black, rect.X + rect.Width / 2 - Constants.SQUARESIZE / 2, rect.Y - Constants.SQUARESIZE / 2, Constants.SQUARESIZE, Constants.SQUARESIZE);
            gr.FillRectangle(Brushes.Black, rect.X + rect.Width - Constants.SQUARESIZE / 2, rect.Y - Constants.SQUARESIZE / 2, Constants.SQUARESIZE, Constants.SQUARESIZE);
            gr.FillRectangle(Brushes.Black, rect.X + rect.Width - Constants.SQUARESIZE / 2, rect.Y + rect.Height / 2 - Constants.SQUARESIZE / 2, Constants.SQUARESIZE, Constants.SQUARESIZE);
            gr.FillRectangle(Brushes.Black, rect.X + rect.Width - Constants.SQUARESIZE / 2, rect.Y + rect.Height - Constants.SQUARESIZE / 2, Constants.SQUARESIZE, Constants.SQUARESIZE);
            gr.FillRectangle(Brushes.Black, rect.X + rect.Width / 2 - Constants.SQUARESIZE / 2, rect.Y + rect.Height - Constants.SQUARESIZE / 2, Constants.SQUARESIZE, Constants.SQUARESIZE);
            gr.FillRectangle(Brushes.Black, rect.X - Constants.SQUARESIZE / 2, rect.Y + rect.Height - Constants.SQUARESIZE / 2, Constants.SQUARESIZE, Constants.SQUARESIZE);
            gr.FillRectangle(Brushes.Black, rect.X - Constants.SQUARESIZE / 2, rect.Y + rect.Height / 2 - Constants.SQUARESIZE / 2, Constants.SQUARESIZE, Constants.SQUARESIZE);
        }
        internal static double AngleOfLine(double x, double y)
        {
            // Returns the direction of vector (x, y) in radians, in the range -π to π, and 0 for
            // the zero vector. Acos gives 0..π, and the y < 0 reflection plus the shift above π
            // move lower-half angles to negative values. Example: (0, -1) gives π/2, then 3π/2,
            // then -π/2. (-1, 0) stays at π.
            double len = Math.Sqrt(x * x + y * y);
            if (len > 0)
            {
                double angle;
                angle = Math.Acos(x / len);
                if (y < 0.0)
                {
                    angle = 2 * Math.PI - angle;
                }
                if (angle > Math.PI)
                {
                    angle = angle - 2 * Math.PI;
                }
                return angle;
            }
            return 0;
        }

        #endregion
        #region Text or Chart result
        internal static void SetResultView(SplitContainer splitContainerResults, ResultViewMode newResultView,
            TvcChartResultCtrl _chartResultCtrl1, TvcChartResultCtrl _chartResultCtrl2, TvcTextResultCtrl _textResultCtrl1, TvcTextResultCtrl _textResultCtrl2)
        {
            // The container stays hidden while its panels are rebuilt. Each of the six view modes
            // sets Visible back to true after adding its controls.
            splitContainerResults.Visible = false;

            // Clearing both panels detaches all four result controls. Each branch below then
            // re-adds only the ones its mode shows.
            splitContainerResults.Panel1.Controls.Clear();
            splitContainerResults.Panel2.Controls.Clear();
            // Reset here so a previous OnlyChart or OnlyText view does not leave panel 2 collapsed
            // for a two-pane mode.
            splitContainerResults.Panel2Collapsed = false;

            // Both chart and text result are displayed on the same panel.
            if (newResultView == ResultViewMode.ChartAndTextVertical)
            {
                // A WinForms Horizontal orientation stacks the panels top and bottom, so
                // ChartAndTextVertical puts the chart above the text. The splitter goes to half
                // the height, for example 300 for a 600-pixel container.
                splitContainerResults.Orientation = System.Windows.Forms.Orientation.Horizontal;
                splitContainerResults.SplitterDistance = (int)(splitContainerResults.Height / 2.0);
            }
            else
            {
                // Every other mode places the panels side by side at half the width. OnlyChart and
                // OnlyText also pass through here, but they collapse panel 2 below, so the
                // distance has no visible effect for them.
                splitContainerResults.Orientation = System.Windows.Forms.Orientation.Vertical;
                splitContainerResults.SplitterDistance = (int)(splitContainerResults.Width / 2.0);
            }

            // Both chart-and-text modes share this branch. The orientation chosen above is the
            // only difference between them.
            if (newResultView == ResultViewMode.ChartAndTextHorizontal || newResultView == ResultViewMode.ChartAndTextVertical)
            {
                splitContainerResults.Panel1.Controls.Add(_chartResultCtrl1);
                splitContainerResults.Panel2.Controls.Add(_textResultCtrl1);
                splitContainerResults.Visible = true;

                // Clear tools and legend box of other panel.
                _chartResultCtrl2.ClearResultWindow();
                _textResultCtrl2.ClearResultWindow();
            }
            else if (newResultView == ResultViewMode.ChartAndChartHorizontal)
            {
                splitContainerResults.Panel1.Controls.Add(_chartResultCtrl1);
                splitContainerResults.Panel2.Controls.Add(_chartResultCtrl2);
                splitContainerResults.Visible = true;

                // Clear tools and legend box of other panel.
                _textResultCtrl1.ClearResultWindow();
                _textResultCtrl2.ClearResultWindow();
            }
            else if (newResultView == ResultViewMode.TextAndTextHorizontal)
            {
                splitContainerResults.Panel1.Controls.Add(_textResultCtrl1);
                splitContainerResults.Panel2.Controls.Add(_textResultCtrl2);
                splitContainerResults.Visible = true;

                // Clear tools and legend box of other panel.
                _chartResultCtrl1.ClearResultWindow();
                _chartResultCtrl2.ClearResultWindow();
            }
            else if (newResultView == ResultViewMode.OnlyChart)
            {
                splitContainerResults.Panel1.Controls.Add(_chartResultCtrl1);
                // Collapsing panel 2 gives panel 1 the whole container for the single chart.
                splitContainerResults.Panel2Collapsed = true;
                splitContainerResults.Visible = true;

                // Clear tools and legend box of other panel.
                _chartResultCtrl2.ClearResultWindow();
                _textResultCtrl1.ClearResultWindow();
                _textResultCtrl2.ClearResultWindow();

            }
            else if (newResultView == ResultViewMode.OnlyText)
            {
                splitContainerResults.Panel1.Controls.Add(_textResultCtrl1);
                // Only the first text control is shown. Both chart controls and the second text
                // control are cleared so no stale tools or legend remain on them.
                splitContainerResults.Panel2Collapsed = true;
                splitContainerResults.Visible = true;

                // Clear tools and legend box of other panel.
                _chartResultCtrl1.ClearResultWindow();
                _chartResultCtrl2.ClearResultWindow();
                _textResultCtrl2.ClearResultWindow();
            }


            int xLocation = 2;
            int yLocation = 35;
            // Every control placed in either panel is docked to fill it, so it follows the
            // splitter when the user drags it.
            foreach (Control ctrl in splitContainerResults.Panel1.Controls)
            {
                AdjustToolLayout(ctrl, yLocation, xLocation);
            }
            foreach (Control ctrl in splitContainerResults.Panel2.Controls)
            {
                AdjustToolLayout(ctrl, yLocation, xLocation);
            }
        }
        private static void AdjustToolLayout(Control ctrl, int xLocation, int yLocation)
        {
            // Docking to Fill makes the control occupy its whole panel.
            ctrl.Dock = DockStyle.Fill;
        }

        internal static RTFBuilder SetTextResult(RichTextBox rtxResult, IResultContext resultContext, ResultManager resultMgr, string fontName, int fontSize)
        {
            // Clear content for RTF control
            rtxResult.Clear();

            // With no manager, no context or no selected category, the box is left empty and an
            // empty builder is returned, so callers always receive a non-null builder.
            if (resultMgr == null || resultContext == null || String.IsNullOrEmpty(resultContext.SelectedCategory))
            {
                return new RTFBuilder();
            }

            string category = resultContext.SelectedCategory;
            // FindResult may return null. The null-conditional call below then yields no blocks,
            // and the box receives an RTF document containing only the font setup.
            Result result = resultMgr.FindResult(category);

            RTFBuilder rtfBuilder = new RTFBuilder();

            // Get the size of the document, and set the text size for the entire document accordingly
            string newFontName = fontName;
            int newFontSize = fontSize;
            // The Courier New 8 fallback applies only when no font name is given. A caller's size
            // is used as is whenever a name is supplied.
            if (String.IsNullOrEmpty(newFontName))
            {
                newFontName = "Courier New";
                newFontSize = 8;
            }
            // According to RTF rule, every size of RTF file has to be multiplied by 2
            newFontSize = newFontSize * 2;
            // Example: the 8-point fallback becomes a document size of 16 after doubling.
            rtfBuilder.DocumentTextSize = newFontSize;

            // Add font
            rtfBuilder.AddFont(newFontName);

            // Set main font
            rtfBuilder.MainFont = new RTFFont(newFontName);

            // Get text result including title and content
            IList<TextResultBlock> results = result?.GetTextResult(resultContext);
            if (results != null)
            {
                // Blocks are written in the order the result returns them. Each title is followed
                // by a line break, each content by another, and blocks with an empty title or
                // content skip that part.
                foreach (TextResultBlock tx in results)
                {
                    // Add title if there's any
                    if (!String.IsNullOrEmpty(tx.Title))
                    {
                        rtfBuilder.AddText(tx.Title, true);
                        rtfBuilder.AddText("\r\n", false);
                    }

                    // Add content if there's any
                    if (!String.IsNullOrEmpty(tx.Content))
                    {
                        rtfBuilder.AddText(tx.Content);
                        rtfBuilder.AddText("\r\n", true);
                    }
                }
            }

            // Add RTF result to richtextbox control
            rtxResult.Rtf = rtfBuilder.RichText;
            //to remove the caret 
            rtxResult.SelectionStart = 1;
            // Scrolling to the caret after setting SelectionStart to 1 keeps the view at the top
            // of the document.
            rtxResult.ScrollToCaret();

            // The caller receives the same builder whose RichText was just assigned to the box.
            return rtfBuilder;
        }

        internal static void SetTextResult(RichTextBox rtxResult, IResultContext resultContext, ResultManager resultMgr)
        {
            // An empty font name and size 0 select the Courier New 8-point fallback in the
            // overload above.
            SetTextResult(rtxResult, resultContext, resultMgr, string.Empty, 0);
        }

        internal static bool IsChartDataValid(List<List<double>> chartData)
        {
            // Flattens all series and requires every value to be finite. Empty lists count as
            // valid because All is true on an empty sequence. Example: [[1, 2], [NaN]] returns
            // false.
            return chartData.SelectMany(data => data).All(value => !double.IsInfinity(value) && !double.IsNaN(value));
        }

        internal static void SetChartResult(Chart chartResult, bool toPrinter, bool useColorPrint, ref Stream image,
            IResultContext resultContext, ResultManager resultMgr,
            GlobalChartSettings globalChartSettings = null,
            bool useSpecifiedRation = false, double aspectRatio = 1.55, bool showAnnotation = false)
        {
            // The stream is replaced before any check, so every early return below leaves the
            // caller with an empty stream and a cleared chart.
            image = new MemoryStream();

            ClearChartResultData(chartResult);

            if (resultMgr == null || resultContext == null || string.IsNullOrEmpty(resultContext.SelectedCategory))
                return;

            // A null settings object makes all four settings null. AdjustMainAxisXScales then
            // returns without scaling the main X axis, and barred speed and legend settings are
            // skipped.
            DisplaySetting displaySetting = globalChartSettings?.DisplaySetting;
            AxisSetting timeDomainXSetting = globalChartSettings?.TimeDomainAxisX;
            AxisSetting freqDomainXSetting = globalChartSettings?.FreqDomainAxisX;
            AxisSetting freqDomainYSetting = globalChartSettings?.FreqDomainAxisY;

            string selectedCategory = resultContext.SelectedCategory;
            // Lookup uses the resolved chart category, while selectedCategory keeps the user's
            // choice so it can be written back to the context near the end.
            string resultCategory = ResultTypes.ResolveChartCategory(selectedCategory);
            var result = resultMgr.FindResult(resultCategory);
            if (result == null)
                return;

            var data = result.GetChartResult(resultContext);
            // Missing data or any NaN or infinite value stops the pipeline, leaving the chart
            // empty instead of drawing a partial curve set.
            if (data == null || data.YData == null || data.XData == null || !IsChartDataValid(data.YData) || !IsChartDataValid(data.XData))
                return;

            // For this category only, the category-specific decisions that follow use the
            // originally selected category instead of the resolved one.
            if (resultCategory == "Worst misfiring over limit")
            {
                resultCategory = resultContext.SelectedCategory;
            }

            // count is the number of result curves, without custom acceptance criteria or the
            // dummy propeller law curve. Those are written separately at the indices after it.
            int count = GetCurveCount(result, data, resultCategory);

            // Zero or fewer result curves means nothing to plot. This happens, for example, when
            // every Y series is a criteria curve.
            if (count < 1)
                return;

            // Create curves needed to be displayed
            CreateResultCurves(chartResult, result, data, resultCategory, count);
            // Curve data must be written to chartResult.Data before styling, because the following
            // steps iterate chartResult.Series, which reflects the written data. For torque
            // capacity results the propeller law occupies series 1.
            CreatePropellerLawCurve(chartResult, data, resultCategory);
            // Criteria curves are written from index count onward, after the result curves. This
            // step also edits data.XData and data.YData in place.
            CreateCustomAcceptanceCurvesForStiffness(chartResult, result, data, resultCategory, count);

            // Sets titles and Y label format. The X-axis title set here is read by
            // GetNominalSpeed, so this call must come before it.
            InitialChartResult(chartResult, data);
            AdjustLineWidthAndStyle(chartResult, result, data, resultCategory);
            // Plot color settings apply to frequency-domain and free-analysis results. Forced
            // time-domain results keep whatever colors the chart already has.
            if (!resultContext.IsTimeDomainResult || ResultHelper.IsFreeAnalysisResult(resultCategory))
            {
                ApplyChartColorSettings(chartResult, data, globalChartSettings?.FreqDomainPlotColors);
            }

            // One collection gathers the text and arrow annotations from all the following steps.
            // It is attached to the chart only if it ends up non-empty.
            Annotations annotations = new Annotations();

            // Y scaling must precede the annotation steps, because barred speed, MCR and
            // tuning-mode labels are placed using AxisY.Min, Max and Step.
            AdjustAxisYScales(chartResult, data, resultCategory,
                resultContext.IsTimeDomainResult && !ResultHelper.IsFreeAnalysisResult(resultCategory),
                freqDomainYSetting);

            // 0 means no nominal speed. That is the case whenever the display setting hides the
            // limit, the result is time-domain, or GetNominalSpeed excludes the result type.
            double nominalSpeed = GetNominalSpeed(chartResult, result, data, resultContext, displaySetting != null && displaySetting.ShowNominalSpeedLimit && !resultContext.IsTimeDomainResult);

            // Perform all the axis scaling at once
            AdjustMainAxisXScales(chartResult, data, displaySetting, nominalSpeed, resultCategory, timeDomainXSetting, freqDomainXSetting);

            // Set annotations for nomial speed value in Continuous or acceptance curves or criterias
            AddNominalSpeedAnnotation(chartResult, annotations, nominalSpeed);
            // Barred speed layout reads AxisX.Step and AxisY values, so both axes must already be
            // scaled when this runs.
            SetBarredSpeedCurves(chartResult, result, data, annotations, resultContext, displaySetting);
            // The tuning-mode information needs both a display setting that enables it and a
            // category that supports it. Otherwise the call returns without drawing.
            SetTuningModeInformation(chartResult, result, data, annotations, resultContext, displaySetting != null && displaySetting.ShowTuningModeInfo);
            // Acceptance-curve labels read data.XData by criteria index, so they must be placed
            // before XData is trimmed further down.
            SetAnnotationsForAcceptanceCurves(chartResult, data, result, annotations, globalChartSettings?.FreqDomainPlotColors);
            SetAnnotationsForPowerMarginDiagram(chartResult, data, result, annotations);
            AddSpeedMCRLineForMeanIndicatedPressureCurve(chartResult, data, result, annotations);
            // Peak value labels appear only when the caller passes showAnnotation = true.
            SetAnnotationAboutPeakValueInformation(showAnnotation, chartResult, data, annotations, result, resultContext);

            // Compare Fuel modes needs to set LegendBox manually according to the chart data
            SetLegendBox(chartResult, data, annotations, resultCategory, displaySetting, resultContext);


            // Set annotations and it must be done before all the elements are set for export
            if (annotations != null && annotations.List.Count > 0)
            {
                // Extensions are cleared before adding, so exactly this collection is attached
                // even if an earlier step left another extension on the chart.
                annotations.EnableUI = true;
                chartResult.Extensions.Clear();
                chartResult.Extensions.Add(annotations);
            }

            // Trimming must follow all annotation steps that index XData by series. Afterwards
            // XData.Last() must be the second-axis values, which the next call reads.
            RemoveCriteriaAndSingleOrderCurvesInXDataFor2ndXaxis(result, data, resultCategory);
            // A second X axis is added only when the data carries more than one X-axis title.
            Add2ndXaixsAndAdjustXScales(chartResult, data, resultContext, nominalSpeed,
                resultCategory, timeDomainXSetting, freqDomainXSetting);
            // Update the right most margin according to x-axis labels
            chartResult.PlotAreaMargin.Right = ChartFxHelper.CalculateRightMarginForAxisXLabel(chartResult);

            // Axis lines, major grid width and dash style, and inside tick marks are set after all
            // scaling, so they override whatever the scaling helpers left.
            chartResult.AxisX.Line.Color = Color.Black;
            chartResult.AxisY.Line.Color = Color.Black;

            chartResult.AxisX.Grids.Major.Width = 0;
            chartResult.AxisY.Grids.Major.Width = 0;
            chartResult.AxisX.Grids.Major.Style = DashStyle.Solid;
            chartResult.AxisY.Grids.Major.Style = DashStyle.Solid;
            chartResult.AxisX.Grids.Major.TickMark = TickMark.Inside;
            chartResult.AxisY.Grids.Major.TickMark = TickMark.Inside;

            // Add Y axis close to x axis when demand
            chartResult.AxesStyle = AxesStyle.YZero;
            // Keep using cached category for further result context
            resultContext.SelectedCategory = selectedCategory;

            // Runs after every styling step, so its marker shapes override the MarkerShape.None
            // set in AdjustLineWidthAndStyle. It only takes effect for monochrome printing.
            ConfigureChartForPrinter(chartResult, toPrinter, useColorPrint);
            // Export replaces image again with a new stream holding the rendered chart.
            ExportChartResultImage(chartResult, toPrinter, useSpecifiedRation, aspectRatio, annotations, ref image);
        }

        private static void ClearChartResultData(Chart chartResult)
        {
            if (chartResult == null)
                return;

            // Removes everything an earlier SetChartResult call may have added: point data,
            // series, extra X and Y axes, annotation extensions, custom grid lines and axis
            // titles. Without this, a result with fewer curves would still show the earlier
            // curves' points.
            chartResult.Data.Clear();
            chartResult.Series.Clear();
            chartResult.AxesX.Clear();
            chartResult.AxesY.Clear();
            chartResult.Extensions.Clear();
            chartResult.AxisX.CustomGridLines.Clear();

            chartResult.AxisX.Title.Text = string.Empty;
            chartResult.AxisY.Title.Text = string.Empty;
        }

        private static void InitialChartResult(Chart chartResult, ChartResultBlock data)
        {
            if (chartResult == null || data == null)
            {
                return;
            }

            // Titles[0] must exist on the chart. Only the first X-axis title goes to the main
            // axis, and any second title is used when the second X axis is built.
            chartResult.Titles[0].Text = data.Title;
            chartResult.AxisY.Visible = true;
            chartResult.AllSeries.FillMode = ChartFX.WinForms.FillMode.Solid;

            // A gradient from white to white gives a plain white plot background.
            GradientBackground gb = new GradientBackground { ColorFrom = Color.White, ColorTo = Color.White };
            chartResult.Background = gb;

            chartResult.AxisY.Title.Text = data.AxisYTitle;
            chartResult.AxisX.Title.Text = data.AxisXTitle?.FirstOrDefault();
            chartResult.AxisY.LabelsFormat.Format = data.AxisYFormat;
            chartResult.AxisY.LabelsFormat.Decimals = data.AxisYDecimals;
        }

        private static void CreatePropellerLawCurve(Chart chartResult, ChartResultBlock data, string selectedCategory)
        {
            if (chartResult == null || data == null || string.IsNullOrEmpty(selectedCategory))
            {
                return;
            }

            // Set up the propeller law for torque capcacity curve
            if (selectedCategory == "Torque capacity curve (Electric Motor)" || selectedCategory == "Torque capacity curve (Diesel Engine)" || selectedCategory == "Torque capacity curve (Gas Turbine)" || selectedCategory == "Torque capacity curve (Steam Turbine)")
            {
                // When the result supplies only one X list, a fixed list of 12 speeds from 0 to
                // 1.1 in steps of 0.1 is appended as X list 1. This is the dummy list that
                // RemoveCriteriaAndSingleOrderCurvesInXDataFor2ndXaxis later removes again.
                if (data.XData.Count == 1)
                {
                    List<double> speeds = new List<double> { 0, 0.1, 0.2, 0.3, 0.4, 0.5, 0.6, 0.7, 0.8, 0.9, 1.0, 1.1 };
                    data.XData.Add(speeds);
                }
                // Writes series 1 from X list 1 and Y list 1. YData[1] must hold at least as many
                // values as XData[1], or indexing throws.
                for (int j = 0; j < data.XData[1].Count; j++)
                {
                    chartResult.Data.X[1, j] = data.XData[1][j];
                    chartResult.Data.Y[1, j] = data.YData[1][j];
                }
            }
        }

        private static int GetCurveCount(Result result, ChartResultBlock data, string selectedCategory)
        {
            if (result == null || data == null || string.IsNullOrEmpty(selectedCategory))
            {
                return 0;
            }

            // Starts from the number of Y series. When a custom criterion applies, GetCount
            // subtracts its criteria count. Example: 5 Y series with 2 stress criteria gives 3.
            int count = GetCount(result, data, data.YData.Count);
            // Exclude 1 count for the dummy propeller curve
            if (selectedCategory == "Torque capacity curve (Electric Motor)" || selectedCategory == "Torque capacity curve (Diesel Engine)" || selectedCategory == "Torque capacity curve (Gas Turbine)" || selectedCategory == "Torque capacity curve (Steam Turbine)")
            {
                // Torque capacity results also carry the propeller law as a Y series, so it is not
                // counted as a result curve. A result with 2 Y series gives 1.
                count--;
            }

            return count;
        }

        private static void CreateResultCurves(Chart chartResult, Result result, ChartResultBlock data, string selectedCategory, int count)
        {
            if (chartResult == null || result == null || data == null || string.IsNullOrEmpty(selectedCategory))
            {
                return;
            }

            // Writes curves 0..count-1 into the same series indices. Criteria and propeller law
            // curves fill the indices after them in other steps.
            for (int i = 0; i < count; i++)
            {
                // && binds tighter than ||. Each curve uses its own X list for "Power margin at
                // BSR", or when there is exactly one X list per curve and at most one X title.
                // Otherwise all curves share XData[0]. Example: count 3 with 3 X lists and one
                // title gives per-curve X values, while a single X list is shared.
                List<double> xList = (selectedCategory == "Power margin at BSR" || data.XData.Count == count && data.AxisXTitle.Count <= 1) ? data.XData[i] : data.XData[0];
                for (int j = 0; j < xList.Count; j++)
                {
                    chartResult.Data.X[i, j] = xList[j];
                    // Y is written only while the Y list has a value for that point. A shorter Y
                    // list leaves Y unset for the remaining X points.
                    if (j < data.YData[i].Count)
                        chartResult.Data.Y[i, j] = data.YData[i][j];
                }
            }
        }

        private static void CreateCustomAcceptanceCurvesForStiffness(Chart chartResult, Result result, ChartResultBlock data, string selectedCategory, int count)
        {
            if (chartResult == null || result == null || data == null || string.IsNullOrEmpty(selectedCategory))
            {
                return;
            }

            // Set up custom acceptance curve for stiffness
            if (result.IsCustomAcceptanceCriteriaVibStress() || result.IsCustomAcceptanceDampingTorque() || result.IsCustomAcceptanceVibratoryTorque() || result.IsCustomAcceptanceDissipatedHeat())
            {
                if (data.XData.Count > 1)
                {
                    if (count > 1)
                    {
                        // The inserts below align X lists with Y series. Example: count 3 with
                        // XData [X0, C0, C1] becomes [X0, X0, X0, C0, C1], so criteria X lists sit
                        // at indices 3 and 4 like their Y series.
                        if (selectedCategory == "Torque amplitudes (synthesis)" || selectedCategory == "Torsional stress amplitudes (synthesis)" || selectedCategory == "Heat dissipated (synthesis)" || selectedCategory == "Resultant torque amplitude")
                        {
                            // The order of elements cannot be changed
                            // Insert the synthesis result (NOT criterion) of x-axis at the position 1
                            for (int i = 0; i < count - 1; i++)
                            {
                                // Each insert adds the same list object as XData[0], not a copy.
                                // The zero-stripping loop only touches indices from initialCount
                                // onward, so the shared list is not edited there.
                                data.XData.Insert(1, data.XData[0]);
                            }
                        }
                    }

                    // Find the count of stress curves only
                    int initialCount = GetCount(result, data, 0);

                    // Remove meaningless criterion value because the criterion is nearly continuous between limits
                    for (int i = initialCount; i < data.YData.Count; i++)
                    {
                        // Walks backwards so RemoveAt does not shift points still to be visited,
                        // and removes the matching X value to keep the pairs aligned. Example: Y
                        // [0, 5, 5, 0] with X [10, 20, 30, 40] becomes Y [5, 5], X [20, 30].
                        for (int j = data.XData[i].Count - 1; j >= 0; j--)
                        {
                            if (data.YData[i][j] == 0)
                            {
                                data.YData[i].RemoveAt(j);
                                data.XData[i].RemoveAt(j);
                            }
                        }
                    }

                    // Criteria curves are written to the same series indices they hold in YData,
                    // after the result curves.
                    for (int i = initialCount; i < data.YData.Count; i++)
                    {
                        for (int j = 0; j < data.XData[i].Count; j++)
                        {
                            chartResult.Data.X[i, j] = data.XData[i][j];
                            if (j < data.YData[i].Count)
                                chartResult.Data.Y[i, j] = data.YData[i][j];
                        }
                    }

                    if (count > 1)
                    {
                        // Removing count - 1 lists from index 1 undoes the inserts above. In the
                        // example, [X0, X0, X0, C0, C1] returns to [X0, C0, C1] before later steps
                        // index XData.
                        if (selectedCategory == "Torque amplitudes (synthesis)" || selectedCategory == "Torsional stress amplitudes (synthesis)" || selectedCategory == "Heat dissipated (synthesis)")
                        {
                            // Remove synthesis value for chart result usages only
                            data.XData.RemoveRange(1, count - 1);
                        }
                    }
                }
            }
        }

        private static void SetBarredSpeedCurves(Chart chartResult, Result result, ChartResultBlock data, Annotations annotations, IResultContext resultContext, DisplaySetting displaySetting)
        {
            if (chartResult == null || result == null || data == null || resultContext == null || displaySetting == null)
            {
                return;
            }

            // Barred speed ranges are drawn only when enabled. The chart must also contain a
            // continuous-type or limit curve, or any criteria line.
            if (displaySetting.ShowBSR)
            {
                // Original check was from V18.2.1 assessment
                bool hasContinousClalc = false;
                // The loop stops at the first match. The criteria test does not depend on i, so
                // any criteria flag triggers it, but only when SerieName has at least one entry.
                for (int i = 0; i < data.SerieName.Count; i++)
                {
                    if (data.SerieName[i] == "Continuous" || data.SerieName[i] == "Vib. stress limit" || data.SerieName[i] == "Vib. torque limit" || data.SerieName[i] == "Elastic torque limit" || (data.IsCriteriaLines != null && data.IsCriteriaLines.Contains(true)))
                    {
                        hasContinousClalc = true;
                        break;
                    }
                }

                if (hasContinousClalc)
                {
                    // Original check was here from V18.2.1 assessment
                    if (displaySetting.ResultsRelatedBSR == EnumHelper.Description(BSRRelevantResultsEnum.calculationResults) || (displaySetting.ResultsRelatedBSR == EnumHelper.Description(BSRRelevantResultsEnum.complianceResults) && data.IsOverAllowableLimit))
                    {
                        // The setting is compared with enum description strings. Compliance-result
                        // mode draws barred speed ranges only when the data is over the allowable
                        // limit, while calculation-result mode always draws them.
                        var bsrInfo = ResultHelper.GetBarredSpeedInfoForDrawingChart(resultContext);
                        if (bsrInfo != null && bsrInfo.Count > 0)
                        {
                            // Support barred speed ranges from all engines
                            for (int i = 0; i < bsrInfo.Count; i++)
                            {
                                BsrChartInfo bsr = bsrInfo[i];
                                // Ranges from all entries are drawn, each converted to the chart's
                                // speed axis by its own rpm ratio.
                                AddBarredSpeedRangeCurves(chartResult, result, data, annotations, bsr.MinSpeed, bsr.MaxSpeed, bsr.RpmRatio, bsr.WithThreshold);
                            }
                        }
                    }
                }
            }
        }

        private static void AddBarredSpeedRangeCurves(Chart chartResult, Result result, ChartResultBlock data, Annotations annotations, double minSpeedRefersToDiesel, double maxSpeedRefersToDiesel, double rpmRatioOfDiesel, bool withThreshold, bool showAnnotationText = true)
        {
            if (chartResult == null || result == null || data == null)
            {
                return;
            }

            // Nothing is drawn when both speeds are 0, or when the ratio is 0, which would
            // otherwise divide by zero below.
            if (minSpeedRefersToDiesel != 0 || maxSpeedRefersToDiesel != 0)
            {
                if (rpmRatioOfDiesel != 0)
                {
                    Color barredSpeedColor = Color.FromArgb(39, 39, 39);
                    DashStyle barredSpeedLineType = DashStyle.Solid;
                    // Speeds are given on the referenced engine's scale and divided by the ratio
                    // to get chart X positions. Example: 60–80 with ratio 2 gives X 30 to 40.
                    double Xstart = minSpeedRefersToDiesel / rpmRatioOfDiesel;
                    double Xend = maxSpeedRefersToDiesel / rpmRatioOfDiesel;
                    // The label height comes from the already scaled Y axis, so this must run
                    // after AdjustAxisYScales.
                    double Yaxis = ChartFxHelper.CalculateVerticalPositionInYAxis(chartResult.AxisY.Min, chartResult.AxisY.Max, chartResult.AxisY.Step, chartResult.AxisY.MinorStep);

                    string fmt = "F2";
                    // A threshold range draws one dashed line at the start with a "BSR(>min)"
                    // label, for example "BSR(>60.00)" with F2 formatting, plus one arrow pointing
                    // beyond it, and then returns.
                    if (withThreshold)
                    {
                        result.AddVerticalLine(chartResult, data, Xstart, barredSpeedColor, DashStyle.Dash, 1);
                        string barredSpeedAnnotation = "BSR(>" + minSpeedRefersToDiesel.ToString(fmt) + ")";
                        ChartFxHelper.AddAnnotationText(annotations, barredSpeedAnnotation, barredSpeedColor, Xstart, Yaxis, 7, StringAlignment.Near, StringAlignment.Far, StringAlignment.Center, FontStyle.Regular);
                        // The last list entry is the label just added. Its width plus 10 sets the
                        // arrow length so the arrow clears the text.
                        ChartFxHelper.AddCustomizedSingleArrowLineAlignFar(annotations, Xstart, Yaxis, annotations.List[annotations.List.Count - 1].Width + 10, 8, 6, DockArea.Bottom, barredSpeedColor, barredSpeedLineType);
                        return;
                    }

                    result.AddVerticalLine(chartResult, data, Xstart, barredSpeedColor, DashStyle.Dash, 1);
                    result.AddVerticalLine(chartResult, data, Xend, barredSpeedColor, DashStyle.Dash, 1);
                    double step = chartResult.AxisX.Step;
                    // Wide ranges get centred labels between the two lines and a double arrow.
                    // Example: with step 10, range 30–40 (width 10 > 9) is wide, while 30–38
                    // (width 8) takes the narrow layout below.
                    if ((Xend - Xstart) > 0.9 * step)
                    {
                        ChartFxHelper.AddAnnotationText(annotations, "BSR", barredSpeedColor, 0.5 * (Xstart + Xend), Yaxis, 7, StringAlignment.Center, StringAlignment.Near, StringAlignment.Center, FontStyle.Regular);
                        if (showAnnotationText)
                        {
                            string barredSpeedAnnotationText = minSpeedRefersToDiesel.ToString(fmt) + " - " + maxSpeedRefersToDiesel.ToString(fmt);
                            ChartFxHelper.AddAnnotationText(annotations, barredSpeedAnnotationText, barredSpeedColor, 0.5 * (Xstart + Xend), Yaxis, 7, StringAlignment.Center, StringAlignment.Far, StringAlignment.Center, FontStyle.Regular);
                        }
                        ChartFxHelper.AddCustomizedDoubleArrowLineByGroup(chartResult, annotations, Xstart, Yaxis, Xend, Yaxis, barredSpeedColor, barredSpeedLineType, 1);
                        return;
                    }

                    // Narrow layout: "BSR" is centred, and the range end values sit outside the
                    // lines, min right-aligned to the start line and max left-aligned from the end
                    // line.
                    ChartFxHelper.AddAnnotationText(annotations, "BSR", barredSpeedColor, 0.5 * (Xstart + Xend), Yaxis, 7, StringAlignment.Center, StringAlignment.Center, StringAlignment.Center, FontStyle.Regular);
                    if (showAnnotationText)
                    {
                        ChartFxHelper.AddAnnotationText(annotations, minSpeedRefersToDiesel.ToString(fmt), barredSpeedColor, Xstart, Yaxis, 7, StringAlignment.Far, StringAlignment.Far, StringAlignment.Center, FontStyle.Regular);
                        ChartFxHelper.AddAnnotationText(annotations, maxSpeedRefersToDiesel.ToString(fmt), barredSpeedColor, Xend, Yaxis, 7, StringAlignment.Near, StringAlignment.Far, StringAlignment.Center, FontStyle.Regular);
                    }

                    // Add arrow lines
                    int dx_marginpx = 6;
                    int dy_marginpx = 4;
                    // Both arrows use the width of the last added annotation. That is the
                    // max-speed label when showAnnotationText is true, and the "BSR" label when it
                    // is false.
                    ChartFxHelper.AddCustomizedSingleArrowLineAlignNear(annotations, Xstart, Yaxis, annotations.List[annotations.List.Count - 1].Width, dx_marginpx, dy_marginpx, DockArea.Bottom, barredSpeedColor, barredSpeedLineType);
                    ChartFxHelper.AddCustomizedSingleArrowLineAlignNear(annotations, Xend, Yaxis, annotations.List[annotations.List.Count - 1].Width, dx_marginpx, dy_marginpx, DockArea.Top, barredSpeedColor, barredSpeedLineType);
                }
            }
        }

        private static void SetTuningModeInformation(Chart chartResult, Result result, ChartResultBlock data, Annotations annotations, IResultContext resultContext, bool showTuningModeInfo)
        {
            if (chartResult == null || result == null || data == null || resultContext == null)
            {
                return;
            }

            // Returns unless tuning-mode display is enabled and the category is a
            // single-order-and-synthesis or worst-misfiring synthesis result.
            if (!showTuningModeInfo || (!ResultHelper.IsSingleOrderAndSynthesisResult(resultContext.SelectedCategory) && !ResultHelper.IsWorstMisfiringSynthesisResult(resultContext.SelectedCategory)))
            {
                return;
            }

            OperatingMode operatingMode = Result.GetCurrentOperatingMode(resultContext);
            LoadCase loadCase = Result.GetCurrentLoadcase(resultContext);
            if (operatingMode == null || loadCase == null)
            {
                return;
            }

            // Drawn only for models with a dual-fuel engine, and only for load cases that do not
            // search for worst misfiring and are not of the Synthesis type. Labels sit at
            // AxisY.Max, so the Y axis must already be scaled.
            if (Utility.ContainDualFuelEngine() && !loadCase.FindWorstMisfiring && loadCase.Type != EnumHelper.Description(LoadCaseSettingsEnum.Synthesis))
            {
                double yAxis = chartResult.AxisY.Max;
                Color fuelModeLineColor = Color.FromArgb(0x3B, 0x3B, 0x3B);
                DashStyle fuelModeLineType = DashStyle.Dot;

                double lcMinSpeed = loadCase.MinSpeed;
                double lcMaxSpeed = loadCase.MaxSpeed;

                // Dotted lines always mark the load case's min and max speed. The branches below
                // add lines where the fuel mode changes, and arrows labelled with the mode between
                // them.
                result.AddVerticalLine(chartResult, data, lcMinSpeed, fuelModeLineColor, fuelModeLineType, 1);
                result.AddVerticalLine(chartResult, data, lcMaxSpeed, fuelModeLineColor, fuelModeLineType, 1);

                // Mixed fuel splits the range into gas and fuel oil segments. A partial mixed
                // calculation uses the subset speed ranges, and a full one gets one text across
                // the whole range.
                if (Utility.IsMixedFuelCalculation(operatingMode, loadCase))
                {
                    if (Utility.IsPartialMixedFuelCalculation(operatingMode, loadCase))
                    {
                        List<SubSet> subSets = Utility.GetMixedFuelSubSets(operatingMode, loadCase);
                        // With one gas subset, the cases follow where its range lies against the
                        // load case. Example: load case 50–100 with subset 40–70 gives gas 50–70
                        // and fuel oil 70–100. Subset 60–80 gives fuel oil 50–60, gas 60–80 and
                        // fuel oil 80–100.
                        if (subSets != null && subSets.Count == 1)
                        {
                            double mixedSpeedMin = subSets[0].MinRpm;
                            double mixedSpeedMax = subSets[0].MaxRpm;
                            if (lcMinSpeed < mixedSpeedMax && mixedSpeedMax < lcMaxSpeed)
                            {
                                result.AddVerticalLine(chartResult, data, mixedSpeedMax, fuelModeLineColor, fuelModeLineType, 1);
                                if (mixedSpeedMin <= lcMinSpeed)
                                {
                                    ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.GasMode), lcMinSpeed, yAxis, mixedSpeedMax, yAxis, fuelModeLineColor, fuelModeLineType);
                                    ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.FuelOilMode), mixedSpeedMax, yAxis, lcMaxSpeed, yAxis, fuelModeLineColor, fuelModeLineType);

                                    return;
                                }

                                result.AddVerticalLine(chartResult, data, mixedSpeedMin, fuelModeLineColor, fuelModeLineType, 1);
                                ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.FuelOilMode), lcMinSpeed, yAxis, mixedSpeedMin, yAxis, fuelModeLineColor, fuelModeLineType);
                                ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.GasMode), mixedSpeedMin, yAxis, mixedSpeedMax, yAxis, fuelModeLineColor, fuelModeLineType);
                                ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.FuelOilMode), mixedSpeedMax, yAxis, lcMaxSpeed, yAxis, fuelModeLineColor, fuelModeLineType);

                                return;
                            }

                            // A subset ending at or below the load-case start leaves the whole
                            // range in fuel oil mode.
                            if (mixedSpeedMax <= lcMinSpeed)
                            {
                                ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.FuelOilMode), lcMinSpeed, yAxis, lcMaxSpeed, yAxis, fuelModeLineColor, fuelModeLineType);

                                return;
                            }

                            // A subset starting at or beyond the load-case end also leaves the
                            // whole range in fuel oil mode.
                            if (mixedSpeedMin >= lcMaxSpeed)
                            {
                                ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.FuelOilMode), lcMinSpeed, yAxis, lcMaxSpeed, yAxis, fuelModeLineColor, fuelModeLineType);

                                return;
                            }

                            // The subset starts inside but ends at or beyond the load-case end.
                            // Example: load case 50–100 with subset 80–120 gives fuel oil 50–80
                            // and gas 80–100.
                            if (lcMinSpeed < mixedSpeedMin && mixedSpeedMin < lcMaxSpeed)
                            {
                                result.AddVerticalLine(chartResult, data, mixedSpeedMin, fuelModeLineColor, fuelModeLineType, 1);
                                ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.FuelOilMode), lcMinSpeed, yAxis, mixedSpeedMin, yAxis, fuelModeLineColor, fuelModeLineType);
                                ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.GasMode), mixedSpeedMin, yAxis, lcMaxSpeed, yAxis, fuelModeLineColor, fuelModeLineType);

                                return;
                            }

                            // Reached only when the subset starts at or below the load-case
                            // minimum and ends at or above its maximum, so the whole range is gas.
                            ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.GasMode), lcMinSpeed, yAxis, lcMaxSpeed, yAxis, fuelModeLineColor, fuelModeLineType);
                        }
                        else if (subSets != null && subSets.Count == 2)
                        {
                            // With two subsets, the branches below treat subset 0 as the lower
                            // speed range and subset 1 as the higher. Any other subset count draws
                            // only the two load-case lines.
                            double subSetRef1Min = subSets[0].MinRpm;
                            double subSetRef1Max = subSets[0].MaxRpm;
                            double subSetRef2Min = subSets[1].MinRpm;
                            double subSetRef2Max = subSets[1].MaxRpm;
                            // Subset 2 ends inside the load case. Example: load case 50–100 with
                            // subsets 55–65 and 75–90 reaches the five-segment case below: fuel
                            // oil 50–55, gas 55–65, fuel oil 65–75, gas 75–90, fuel oil 90–100.
                            if (lcMinSpeed < subSetRef2Max && subSetRef2Max < lcMaxSpeed)
                            {
                                result.AddVerticalLine(chartResult, data, subSetRef2Max, fuelModeLineColor, fuelModeLineType, 1);
                                if (subSetRef1Min <= lcMinSpeed)
                                {
                                    // Subset 1 lies wholly below the load case, so only subset 2
                                    // shapes the segments.
                                    if (subSetRef1Max <= lcMinSpeed)
                                    {
                                        if (subSetRef2Min <= lcMinSpeed)
                                        {
                                            ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.GasMode), lcMinSpeed, yAxis, subSetRef2Max, yAxis, fuelModeLineColor, fuelModeLineType);
                                            ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.FuelOilMode), subSetRef2Max, yAxis, lcMaxSpeed, yAxis, fuelModeLineColor, fuelModeLineType);

                                            return;
                                        }

                                        // Subset 2 starts inside the range, giving fuel oil, then
                                        // gas, then fuel oil after subset 2's end.
                                        result.AddVerticalLine(chartResult, data, subSetRef2Min, fuelModeLineColor, fuelModeLineType, 1);
                                        ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.FuelOilMode), lcMinSpeed, yAxis, subSetRef2Min, yAxis, fuelModeLineColor, fuelModeLineType);
                                        ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.GasMode), subSetRef2Min, yAxis, subSetRef2Max, yAxis, fuelModeLineColor, fuelModeLineType);
                                        ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.FuelOilMode), subSetRef2Max, yAxis, lcMaxSpeed, yAxis, fuelModeLineColor, fuelModeLineType);

                                        return;
                                    }

                                    // Subset 1 straddles the load-case start. Example with load
                                    // case 50–100 and subsets 40–60 and 75–90: gas 50–60, fuel oil
                                    // 60–75, gas 75–90, fuel oil 90–100.
                                    result.AddVerticalLine(chartResult, data, subSetRef1Max, fuelModeLineColor, fuelModeLineType, 1);
                                    result.AddVerticalLine(chartResult, data, subSetRef2Min, fuelModeLineColor, fuelModeLineType, 1);
                                    ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.GasMode), lcMinSpeed, yAxis, subSetRef1Max, yAxis, fuelModeLineColor, fuelModeLineType);
                                    ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.FuelOilMode), subSetRef1Max, yAxis, subSetRef2Min, yAxis, fuelModeLineColor, fuelModeLineType);
                                    ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.GasMode), subSetRef2Min, yAxis, subSetRef2Max, yAxis, fuelModeLineColor, fuelModeLineType);
                                    ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.FuelOilMode), subSetRef2Max, yAxis, lcMaxSpeed, yAxis, fuelModeLineColor, fuelModeLineType);

                                    return;
                                }

                                result.AddVerticalLine(chartResult, data, subSetRef1Min, fuelModeLineColor, fuelModeLineType, 1);
                                result.AddVerticalLine(chartResult, data, subSetRef1Max, fuelModeLineColor, fuelModeLineType, 1);
                                result.AddVerticalLine(chartResult, data, subSetRef2Min, fuelModeLineColor, fuelModeLineType, 1);
                                ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.FuelOilMode), lcMinSpeed, yAxis, subSetRef1Min, yAxis, fuelModeLineColor, fuelModeLineType);
                                ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.GasMode), subSetRef1Min, yAxis, subSetRef1Max, yAxis, fuelModeLineColor, fuelModeLineType);
                                ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.FuelOilMode), subSetRef1Max, yAxis, subSetRef2Min, yAxis, fuelModeLineColor, fuelModeLineType);
                                ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.GasMode), subSetRef2Min, yAxis, subSetRef2Max, yAxis, fuelModeLineColor, fuelModeLineType);
                                ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.FuelOilMode), subSetRef2Max, yAxis, lcMaxSpeed, yAxis, fuelModeLineColor, fuelModeLineType);

                                return;
                            }

                            // Both subsets lie at or below the load-case start, so the whole range
                            // is fuel oil.
                            if (subSetRef2Max <= lcMinSpeed)
                            {
                                ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.FuelOilMode), lcMinSpeed, yAxis, lcMaxSpeed, yAxis, fuelModeLineColor, fuelModeLineType);

                                return;
                            }

                            // Both subsets start at or above the load-case end, so the whole range
                            // is fuel oil.
                            if (subSetRef1Min >= lcMaxSpeed)
                            {
                                ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.FuelOilMode), lcMinSpeed, yAxis, lcMaxSpeed, yAxis, fuelModeLineColor, fuelModeLineType);

                                return;
                            }

                            // Subset 1 starts inside while subset 2 reaches the load-case end.
                            // Example with 50–100 and subsets 60–70 and 80–110: fuel oil 50–60,
                            // gas 60–70, fuel oil 70–80, gas 80–100.
                            if (lcMinSpeed < subSetRef1Min && subSetRef1Min < lcMaxSpeed)
                            {
                                result.AddVerticalLine(chartResult, data, subSetRef1Min, fuelModeLineColor, fuelModeLineType, 1);
                                result.AddVerticalLine(chartResult, data, subSetRef1Max, fuelModeLineColor, fuelModeLineType, 1);
                                result.AddVerticalLine(chartResult, data, subSetRef2Min, fuelModeLineColor, fuelModeLineType, 1);
                                ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.FuelOilMode), lcMinSpeed, yAxis, subSetRef1Min, yAxis, fuelModeLineColor, fuelModeLineType);
                                ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.GasMode), subSetRef1Min, yAxis, subSetRef1Max, yAxis, fuelModeLineColor, fuelModeLineType);
                                ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.FuelOilMode), subSetRef1Max, yAxis, subSetRef2Min, yAxis, fuelModeLineColor, fuelModeLineType);
                                ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.GasMode), subSetRef2Min, yAxis, lcMaxSpeed, yAxis, fuelModeLineColor, fuelModeLineType);

                                return;
                            }

                            if (subSetRef1Max <= lcMinSpeed)
                            {
                                if (subSetRef2Min <= lcMinSpeed)
                                {
                                    ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.FuelOilMode), lcMinSpeed, yAxis, lcMaxSpeed, yAxis, fuelModeLineColor, fuelModeLineType);

                                    return;
                                }

                                // Subset 1 lies below the range and subset 2 starts inside and
                                // reaches the end. Example with 50–100 and subsets 30–40 and
                                // 80–110: fuel oil 50–80, gas 80–100.
                                result.AddVerticalLine(chartResult, data, subSetRef2Min, fuelModeLineColor, fuelModeLineType, 1);
                                ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.FuelOilMode), lcMinSpeed, yAxis, subSetRef2Min, yAxis, fuelModeLineColor, fuelModeLineType);
                                ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.GasMode), subSetRef2Min, yAxis, lcMaxSpeed, yAxis, fuelModeLineColor, fuelModeLineType);

                                return;
                            }

                            // Remaining case: subset 1 covers the range start and subset 2 reaches
                            // the end. Example with 50–100 and subsets 40–60 and 80–110: gas
                            // 50–60, fuel oil 60–80, gas 80–100.
                            result.AddVerticalLine(chartResult, data, subSetRef1Max, fuelModeLineColor, fuelModeLineType, 1);
                            result.AddVerticalLine(chartResult, data, subSetRef2Min, fuelModeLineColor, fuelModeLineType, 1);
                            ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.GasMode), lcMinSpeed, yAxis, subSetRef1Max, yAxis, fuelModeLineColor, fuelModeLineType);
                            ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.FuelOilMode), subSetRef1Max, yAxis, subSetRef2Min, yAxis, fuelModeLineColor, fuelModeLineType);
                            ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, EnumHelper.Description(TuningModeEnum.GasMode), subSetRef2Min, yAxis, lcMaxSpeed, yAxis, fuelModeLineColor, fuelModeLineType);

                            return;
                        }
                    }
                    else
                    {
                        // A full mixed-fuel calculation gets one arrow labelled with the
                        // tuning-mode text. If the text is empty, only the two load-case lines
                        // remain.
                        string tuningModeText = Utility.GetTuningModeInformation(operatingMode, loadCase);
                        if (!string.IsNullOrEmpty(tuningModeText))
                        {
                            ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, tuningModeText, lcMinSpeed, yAxis, lcMaxSpeed, yAxis, fuelModeLineColor, fuelModeLineType);
                            return;
                        }
                    }
                }
                else
                {
                    // Without mixed fuel, the tuning-mode text spans the whole load-case range
                    // when it is not empty.
                    string tuningModeInformation = Utility.GetTuningModeInformation(operatingMode, loadCase);
                    if (!string.IsNullOrEmpty(tuningModeInformation))
                    {
                        ChartFxHelper.AddDoubleArrowLineWithDescriptionText(chartResult, annotations, tuningModeInformation, lcMinSpeed, yAxis, lcMaxSpeed, yAxis, fuelModeLineColor, fuelModeLineType);
                    }
                }
            }
        }

        private static void AdjustLineWidthAndStyle(Chart chartResult, Result result, ChartResultBlock data, string selectedCategory)
        {
            if (chartResult == null || result == null || data == null || string.IsNullOrEmpty(selectedCategory))
            {
                return;
            }

            // Only display line
            int serieCount = chartResult.Series.Count;
            // Markers are removed on every series. Width and style are set only for series that
            // have a name in SerieName, so extra series keep their default line.
            for (int i = 0; i < serieCount; i++)
            {
                chartResult.Series[i].MarkerShape = MarkerShape.None;

                if (i < data.SerieName.Count)
                {
                    string serieName = data.SerieName[i];
                    bool isCriteriaLine = data.IsCriteriaLines != null && i < data.IsCriteriaLines.Count && data.IsCriteriaLines[i];

                    SeriesAttributes series = chartResult.Series[i];
                    // Single-order curves are drawn thinner (width 1) than synthesis and other
                    // curves (width 2), except in "Relative shaft torques" and for criteria lines,
                    // which stay at 2.
                    bool isSingleOrderCurve = ResultHelper.IsSingleOrderCurve(serieName) && selectedCategory != "Relative shaft torques" && !isCriteriaLine;

                    if (isSingleOrderCurve)
                    {
                        series.Line.Width = 1;
                    }
                    else
                    {
                        series.Line.Width = 2;
                    }

                    // With a non-solid default style, the helper sets style per series. With a
                    // solid default, only the fuel oil and gas mode series are switched to dashed.
                    if (data.DefaultStyle != DashStyle.Solid)
                    {
                        // Need to set line width and style separately
                        AdjustNonSolidDefaultLineStyle(series, serieName, isCriteriaLine, result);
                    }
                    else if (serieName == EnumHelper.Description(TuningModeEnum.FuelOilMode) || serieName == EnumHelper.Description(TuningModeEnum.GasMode))
                    {
                        series.Line.Style = DashStyle.Dash;
                    }
                }
            }
        }

        private static void AdjustNonSolidDefaultLineStyle(SeriesAttributes series, string serieName, bool isCriteria, Result result)
        {
            // The checks run in order, so earlier branches win. Example: a series named "MCR" in a
            // "Propeller curve" result takes the propeller branch and is never made solid black.
            if (serieName == "S" || serieName == "Resultant torque")
            {
                series.Line.Width = 2;
            }
            else if (isCriteria)
            {
                series.Line.Width = 2;
            }
            else if (result.GetResultName() == "Propeller curve")
            {
                series.Line.Width = 2;
                // In propeller curve results, series whose name contains "Zero pitch" are drawn
                // dash-dot, while the other propeller series keep their current style at width 2.
                if (serieName.Contains("Zero pitch"))
                {
                    series.Line.Style = DashStyle.DashDot;
                }
            }
            else if (serieName == "MCR")
            {
                series.Line.Style = DashStyle.Solid;
                series.Color = System.Drawing.Color.Black;
            }
            else
            {
                series.Line.Style = DashStyle.Dash;
            }
        }

        private static void SetDefaultSeriesColors(Chart chartResult, ChartResultBlock data)
        {
            if (chartResult == null || data == null)
            {
                return;
            }

            var availableColors = PlotColorSettingsViewModel.AvailableColors;
            // A lone series is drawn black. Otherwise colors cycle through the available palette
            // by index. Example: with 8 colors, series 9 (index 8) takes color index 0 again.
            bool singleSeries = chartResult.Series.Count == 1;
            for (int i = 0; i < chartResult.Series.Count; i++)
            {
                if (singleSeries)
                {
                    chartResult.Series[i].Color = Color.Black;
                }
                else
                {
                    int colorIndex = i % availableColors.Count;
                    chartResult.Series[i].Color = ColorFromName(availableColors[colorIndex]);
                }
            }
        }

        private static void ApplyChartColorSettings(Chart chartResult, ChartResultBlock data, PlotColorSettings colorSettings)
        {
            if (chartResult == null || data == null || colorSettings == null)
            {
                return;
            }

            // The six configured line colors are used in order for non-criteria series.
            string[] lineColors = new[]
            {
                colorSettings.Line1Color,
                colorSettings.Line2Color,
                colorSettings.Line3Color,
                colorSettings.Line4Color,
                colorSettings.Line5Color,
                colorSettings.Line6Color
            };

            // The fallback palette excludes colors already used as line colors, so the seventh and
            // later curves do not repeat one of the first six. Names are compared as exact
            // strings.
            var remainingColors = PlotColorSettingsViewModel.AvailableColors
                .Where(c => !lineColors.Contains(c))
                .ToList();

            // This counter advances only on non-criteria series, so criteria curves do not use up
            // line colors. Example: series [A, criterion, B] gets Line1, the criteria color, and
            // Line2.
            int respectiveLineColorIndex = 0;
            for (int i = 0; i < chartResult.Series.Count && i < data.SerieName.Count; i++)
            {
                if (data.IsCriteriaLines != null && i < data.IsCriteriaLines.Count && data.IsCriteriaLines[i])
                {
                    chartResult.Series[i].Color = ColorFromName(colorSettings.CriteriaLineColor);
                }
                else
                {
                    if (respectiveLineColorIndex < lineColors.Length)
                    {
                        chartResult.Series[i].Color = ColorFromName(lineColors[respectiveLineColorIndex]);
                    }
                    else if (remainingColors.Count > 0)
                    {
                        int remainingIndex = respectiveLineColorIndex - lineColors.Length;
                        // Curves after the sixth cycle through the remaining palette. Example: the
                        // 7th non-criteria curve takes remainingColors[0], and the 8th takes
                        // remainingColors[1].
                        chartResult.Series[i].Color = ColorFromName(remainingColors[remainingIndex % remainingColors.Count]);
                    }
                    respectiveLineColorIndex++;
                }
            }
        }

        private static Color ColorFromName(string colorName)
        {
            if (string.IsNullOrEmpty(colorName))
            {
                return Color.Black;
            }

            // Color.FromName accepts any string and marks unrecognized names as not known colors.
            // Such names, like empty ones, fall back to black.
            Color color = Color.FromName(colorName);

            if (!color.IsKnownColor)
            {
                return Color.Black;
            }

            return color;
        }

        private static void AdjustAxisYScales(Chart chartResult, ChartResultBlock data, string selectedCategory, bool isTimeDomainResult, AxisSetting freqDomainAxisYSetting = null)
        {
            if (chartResult == null || data == null || string.IsNullOrEmpty(selectedCategory))
            {
                return;
            }

            double yMax = 0;
            double yMin = 0;
            // Leave enough space for all the curves by setting different value for the ratio
            double ratio = 1.04;
            // The padding ratio widens the Y range by 4 percent so curves do not touch the frame.
            // Campbell diagrams use 1 percent.
            if (selectedCategory == "Campbell diagram")
            {
                ratio = 1.01;
            }

            for (int i = 0; i < data.YData.Count; i++)
            {
                if (data.YData[i].Count > 0)
                {
                    // yMax starts at 0 and yMin starts at 0 for all but the first rotational-speed
                    // curve, so the range always includes 0 except in that case. Criteria curves
                    // are included in the range.
                    yMax = Math.Max(yMax, data.YData[i].Max());
                    // For AutoType, the user may rotate the diagram in negative direction
                    yMin = selectedCategory == "Rotational speed in time domain" && i == 0 ? data.YData[i].Min() : Math.Min(yMin, data.YData[i].Min());
                }
            }
            // For rotational speed, the first curve's own minimum replaces 0 as the lower bound,
            // so a run between 90 and 110 rpm is not stretched down to 0. Negative minima are
            // still clamped to 0.
            if (selectedCategory == "Rotational speed in time domain" && yMin < 0)
            {
                yMin = 0;
            }

            // Because both bounds otherwise include 0, both being positive only happens in the
            // rotational-speed case. Example: yMin 90, yMax 110 gives Max = 114.4 and Min = 90 -
            // 0.04 * 110 = 85.6.
            if (yMax * yMin > 0)
            {
                if (Math.Abs(yMax) >= Math.Abs(yMin))
                {
                    chartResult.AxisY.Max = Math.Abs(yMax) * ratio;
                    chartResult.AxisY.Min = yMin - (ratio - 1) * Math.Abs(yMax);
                }
                else
                {
                    chartResult.AxisY.Max = yMax + (ratio - 1) * Math.Abs(yMin);
                    chartResult.AxisY.Min = -Math.Abs(yMin) * ratio;
                }
            }
            else
            {
                // When the range touches or crosses zero, both ends are scaled outward. Example:
                // max 50, min -20 gives 52 and -20.8, and max 50, min 0 gives 52 and 0.
                chartResult.AxisY.Max = yMax * ratio;
                chartResult.AxisY.Min = yMin * ratio;
            }
            // The helper works from the padded Max and Min just assigned, so it must follow those
            // assignments.
            ChartFxHelper.AdjustYaxisScales(chartResult.AxisY.Max, chartResult.AxisY.Min, chartResult);
            if (selectedCategory == "Application factor in time domain")
            {
                chartResult.AxisY.LabelsFormat.Decimals = 2;
            }

            if (data.IsAutoAxisYScale)
            {
                chartResult.AxisY.Step = 0;
            }

            // Apply Y-axis scale setting for frequency domain results
            if (!isTimeDomainResult && freqDomainAxisYSetting != null && freqDomainAxisYSetting.UseSpecifiedSetting)
            {
                // Only the label format and decimals come from the frequency-domain Y setting. The
                // Y range stays the one derived from the data.
                ApplyAxisYScaleSetting(chartResult, freqDomainAxisYSetting);
            }
        }

        private static void ApplyAxisYScaleSetting(Chart chartResult, AxisSetting axisYSetting)
        {
            if (chartResult == null || axisYSetting == null || !axisYSetting.UseSpecifiedSetting)
            {
                return;
            }

            // Any format string other than "Scientific", including null, selects General labels.
            chartResult.AxisY.LabelsFormat.Decimals = axisYSetting.Decimals;

            if (axisYSetting.Format == "Scientific")
            {
                chartResult.AxisY.LabelsFormat.Format = AxisFormat.Scientific;
            }
            else
            {
                chartResult.AxisY.LabelsFormat.Format = AxisFormat.General;
            }
        }

        private static double GetNominalSpeed(Chart chartResult, Result result, ChartResultBlock data, IResultContext resultContext, bool showNominalSpeedLimit)
        {
            if (chartResult == null || result == null || data == null || resultContext == null)
            {
                return 0;
            }

            // For these results displaying acceptance curves and criterias and in the firing status result, don't need nominal speed on top right
            double nominalSpeed = 0;
            // Pitch-ratio X axes, time-domain results and these four result types never show a
            // nominal speed, so 0 is returned. The X title test relies on InitialChartResult
            // having run first.
            if (chartResult.AxisX.Title.Text == "Pitch ratio [-]" || resultContext.IsTimeDomainResult
                || result is AbsoluteCylinderPressureMcr
                || result is PowerMarginAtBSR
                || result is MeanIndicatedPressureCurve
                || result is RelativeTorqueResult
                )
            {
                return 0;
            }
            else if (showNominalSpeedLimit)
            {
                // The result writes the nominal speed through the ref argument. It stays 0 when
                // the display setting hides the limit.
                result.SetNominalSpeedLimit(chartResult, data, ref nominalSpeed);
            }

            return nominalSpeed;
        }

        private static void AddNominalSpeedAnnotation(Chart chartResult, Annotations annotations, double nominalSpeed)
        {
            if (chartResult == null || annotations == null || nominalSpeed <= 0)
            {
                return;
            }

            float fontSize = 8;
            FontStyle style = FontStyle.Bold;
            Color color = Color.Black;
            string name = "MCR";
            double X = nominalSpeed;
            double Y = chartResult.AxisY.Min;
            StringAlignment alignmentV = StringAlignment.Far;
            StringAlignment alignmentH = StringAlignment.Center;
            StringAlignment alignmentHText = StringAlignment.Near;
            // Near the right edge the "MCR" label is aligned the other way so it stays inside the
            // plot. Example: Max 100 with MinorStep 2 gives a threshold of 96, so a nominal speed
            // of 98 switches the label to Far.
            if (nominalSpeed > chartResult.AxisX.Max - 2 * chartResult.AxisX.MinorStep)
            {
                alignmentHText = StringAlignment.Far;
            }

            ChartFxHelper.AddAnnotationText(annotations, name, color, X, Y, fontSize, alignmentHText, alignmentV, alignmentH, style);
        }

        private static void RemoveCriteriaAndSingleOrderCurvesInXDataFor2ndXaxis(Result result, ChartResultBlock data, string selectedCategory)
        {
            if (result == null || data == null || string.IsNullOrEmpty(selectedCategory))
            {
                return;
            }

            // Find the count of stress curves only
            int initialCount = 0;
            // Remove custom criteria curves
            if (result.IsCustomAcceptanceCriteriaVibStress() && data.XData.Count > 1)
            {
                initialCount = result.StressCriteria.Count;
            }
            // When both kinds of custom criteria apply, the torque or heat criteria count replaces
            // the stress count.
            if (result.IsCustomAcceptanceDampingTorque() || result.IsCustomAcceptanceDissipatedHeat() || result.IsCustomAcceptanceVibratoryTorque())
            {
                if (data.XData.Count > 1)
                {
                    initialCount = result.TorqueOrHeatCriteria.Count;
                }
            }
            if (initialCount > 0)
            {
                int synthesisCounts = result.NumberOfOrders > 0 ? result.NumberOfOrders : 1;
                // The criteria lists are assumed to start right after the synthesis lists. XData
                // must hold at least synthesisCounts + initialCount lists, or RemoveRange throws.
                data.XData.RemoveRange(synthesisCounts, initialCount);
            }

            if (selectedCategory == "Torque capacity curve (Electric Motor)" || selectedCategory == "Torque capacity curve (Diesel Engine)" || selectedCategory == "Torque capacity curve (Gas Turbine)" || selectedCategory == "Torque capacity curve (Steam Turbine)")
            {
                // Remove dummy propeller law curve
                data.XData.RemoveAt(1);
            }

            if (result.NumberOfOrders > 1)
            {
                // Math.Min stops the removal from reaching the last list when fewer lists remain
                // than orders.
                data.XData.RemoveRange(1, Math.Min(data.XData.Count - 1, result.NumberOfOrders - 1));
            }
        }

        private static void Add2ndXaixsAndAdjustXScales(Chart chartResult, ChartResultBlock data,
            IResultContext resultContext, double norminalSpeed,
            string selectedCategory, AxisSetting timeDomainAxisXSetting, AxisSetting freqDomainAxisXSetting = null)
        {
            if (chartResult == null || resultContext == null || data == null || string.IsNullOrEmpty(selectedCategory))
            {
                return;
            }

            if (data.AxisXTitle.Count > 1)
            {
                // The second axis takes its range from the last X list, which the trimming step
                // left as the second-axis values.
                double max = data.XData.Last().Max();
                double min = data.XData.Last().Min();

                // When a frequency-domain X setting is in use and both lists have the same length,
                // the configured range is mapped onto the second axis by the ratio of their last
                // values. Example: main list ends at 100, second at 50, so the ratio is 0.5 and a
                // configured 20–80 becomes 10–40.
                if (freqDomainAxisXSetting != null && freqDomainAxisXSetting.UseSpecifiedSetting && (data.XData.Last().Count == data.XData.First().Count) && (data.XData.First().Last() != 0))
                {
                    double ratio = data.XData.Last().Last() / data.XData.First().Last();
                    min = freqDomainAxisXSetting.Minimum * ratio;
                    max = freqDomainAxisXSetting.Maximum * ratio;
                }
                // The second x-axis
                AxisX axisX2 = new AxisX();
                AdjustAxisXScales(axisX2, data.AxisXTitle.Last(), min, max,
                    selectedCategory, timeDomainAxisXSetting, freqDomainAxisXSetting);
                chartResult.AxesX.Add(axisX2);
            }
        }

        private static void AdjustMainAxisXScales(Chart chartResult, ChartResultBlock data,
            DisplaySetting? displaySetting, double nominalSpeed,
            string selectedCategory, AxisSetting timeDomainAxisXSetting, AxisSetting freqDomainAxisXSetting = null)
        {
            if (chartResult == null || displaySetting == null || data == null || string.IsNullOrEmpty(selectedCategory))
            {
                return;
            }

            // The main X range comes from the first X list. When the nominal speed is shown, it is
            // widened to include that speed. Example: data 40–90 with nominal speed 100 gives
            // 40–100.
            double max = data.XData[0].Max();
            double min = data.XData[0].Min();
            if (displaySetting.ShowNominalSpeedLimit && nominalSpeed > 0)
            {
                if (nominalSpeed > max)
                    max = nominalSpeed;
                if (nominalSpeed < min)
                    min = nominalSpeed;
            }

            AdjustAxisXScales(chartResult.AxesX[0], data.AxisXTitle[0], min, max,
                selectedCategory, timeDomainAxisXSetting, freqDomainAxisXSetting, true);
        }

        private static void AdjustAxisXScales(Axis axisX, string title, double xMin, double xMax, string selectedCategory,
            AxisSetting timeDomainAxisXSetting, AxisSetting freqDomainAxisXSetting = null, bool isMainAxisX = false)
        {
            // Negative X minima are clamped to 0 except for relative displacement, where negative
            // X values are part of the result. Rounding to 6 decimals removes float noise before
            // steps are derived.
            if (xMin < 0)
            {
                // Don't set X-axis to 0 when the result need to show the relative displacement
                if (selectedCategory != "Shaft torque with relative displacement")
                    xMin = 0;
            }
            // Round up to 6 decimals for X axis tick mark
            xMin = Math.Round(xMin, 6);
            xMax = Math.Round(xMax, 6);

            axisX.Position = AxisPosition.Near;
            axisX.Min = xMin;
            axisX.Max = xMax;

            // Adjust the scales and decimals for axis-X
            axisX.Title.Text = title;
            axisX.Visible = true;
            axisX.LabelsFormat.Format = AxisFormat.General;
            // Axes are recognised by title. A "Time [s]" axis with a specified time setting takes
            // its range, step and format straight from that setting, ignoring the data range.
            if (axisX.Title.Text == "Time [s]" && timeDomainAxisXSetting != null && timeDomainAxisXSetting.UseSpecifiedSetting)
            {
                axisX.LabelsFormat.Decimals = timeDomainAxisXSetting.Decimals;

                if (timeDomainAxisXSetting.Format == "Scientific")
                {
                    axisX.LabelsFormat.Format = AxisFormat.Scientific;
                }
                else
                {
                    axisX.LabelsFormat.Format = AxisFormat.General;
                }

                axisX.Min = timeDomainAxisXSetting.Minimum;
                axisX.Max = timeDomainAxisXSetting.Maximum;
                axisX.Step = timeDomainAxisXSetting.Step;
            }
            else if (axisX.Title.Text != "Time [s]"
                && IsAxisXSettingSuitableForDataRange(freqDomainAxisXSetting, xMin, xMax))
            {
                if (ResultHelper.IsForcedAnalysisFreqDomainResult(selectedCategory) || ResultHelper.IsFreeAnalysisResult(selectedCategory))
                {
                    axisX.LabelsFormat.Decimals = freqDomainAxisXSetting.Decimals;

                    if (freqDomainAxisXSetting.Format == "Scientific")
                    {
                        axisX.LabelsFormat.Format = AxisFormat.Scientific;
                    }
                    else
                    {
                        axisX.LabelsFormat.Format = AxisFormat.General;
                    }
                    // & evaluates both sides, which gives the same result as && here. The
                    // configured range and step replace the data range only on the main axis, with
                    // a minor step of one fifth of the step, so step 10 gives 2.
                    if (ResultHelper.IsAxesScaleSettingRelevantResult(selectedCategory) & isMainAxisX)
                    {
                        axisX.Min = freqDomainAxisXSetting.Minimum;
                        axisX.Max = freqDomainAxisXSetting.Maximum;
                        axisX.Step = freqDomainAxisXSetting.Step;
                        axisX.MinorStep = 0.2 * freqDomainAxisXSetting.Step;
                    }
                    else
                    {
                        // Decimals and format have already come from the setting, so the default
                        // rules are told not to overwrite decimals.
                        ApplyDefaultAxisXStepAndScalesByCategory(axisX, xMin, xMax, selectedCategory, false);
                    }
                }
                else
                {
                    // Forced analysis time domain results don't support frequency domain specific settings
                    ApplyDefaultAxisXStepAndScalesByCategory(axisX, xMin, xMax,
                        selectedCategory, true);
                }
            }
            else
            {
                ApplyDefaultAxisXStepAndScalesByCategory(axisX, xMin, xMax, selectedCategory, true);
            }
        }

        private static bool IsAxisXSettingSuitableForDataRange(AxisSetting axisSetting, double xMin, double xMax)
        {
            if (axisSetting == null || !axisSetting.UseSpecifiedSetting)
            {
                return false;
            }

            // Rejects empty or inverted ranges in either the data or the setting, and ranges that
            // do not overlap at all.
            if (xMax <= xMin || axisSetting.Maximum <= axisSetting.Minimum)
            {
                return false;
            }

            // An unsuitable configured range leaves many series points outside the visible X range.
            if (xMin > axisSetting.Maximum || xMax < axisSetting.Minimum)
            {
                return false;
            }

            double dataSpan = xMax - xMin;
            double configuredSpan = axisSetting.Maximum - axisSetting.Minimum;
            // Smaller than one configured step cannot be drawn inside the range.
            if (axisSetting.Step > 0 && dataSpan < axisSetting.Step)
            {
                return false;
            }

            // A configured range much wider than the data can hide most curves against one edge.
            if (dataSpan > 0 && configuredSpan > dataSpan * 2)
            {
                return false;
            }

            return true;
        }

        private static void ApplyDefaultAxisXStepAndScalesByCategory(Axis axisX, double xMin, double xMax, string selectedCategory, bool setDecimals)
        {
            // The helper supplies a step, a minor step and label decimals for the range. Each
            // category branch below then decides which of them to use and how to snap the range.
            ChartFxHelper.CalculateXaxisStepAndDecimals(xMin, xMax, out double xMinStep, out double xStep, out int xScaleDecimals);

            // Index-like axes start at 1 with integer labels. Up to 20 items every item is
            // labelled. Example: xMax 12 gives Max 12 and step 1, while xMax 40 uses the truncated
            // helper step.
            if (selectedCategory == "Relative shaft torques" || selectedCategory == "Mode shapes")
            {
                axisX.LabelsFormat.Decimals = 0;
                axisX.Min = 1;
                axisX.Max = (int)xMax;
                axisX.Step = ((xMax > 20) ? (int)xStep : 1);
                axisX.MinorStep = (int)xMinStep;
            }
            else if (selectedCategory == "Campbell diagram")
            {
                // Adjust the x-axis range according to xStep which is an integer value, for example
            /*
                Calculated: xMin 6 xMax 721  xStep 45 xMinStep 4 xScaleDecimals 0
                Before: Min 5 Max 735.25 Step 45.4505895348329 MinorStep 4.039163513318
                After:  Min 0 Max 765    Step 45         MinorStep 4
            */

                if (setDecimals)
                {
                    axisX.LabelsFormat.Decimals = 0;
                }
                // Steps are truncated to integers and the axis starts at 0. Max keeps xMax when it
                // is already a multiple of the step, within 1e-6, and otherwise rounds up to the
                // next multiple.
                axisX.Step = (int)xStep;
                axisX.MinorStep = (int)xMinStep;
                axisX.Min = 0;
                if (xStep != 0)
                    axisX.Max = Math.Abs(xMax % xStep) < 0.000001 ? xMax : (((int)(xMax / xStep) + 1) * xStep);
                else
                    axisX.Max = xMax;
            }
            else if (selectedCategory == "Absolute cylinder pressure at MCR" || selectedCategory == "Gas torque with crank angle" ||
                    selectedCategory == "Mass torque with crank angle" || selectedCategory == "Peak torque with phase angle")
            {
                axisX.LabelsFormat.Decimals = 0;
                // Data beyond 360 switches to a fixed 0–720 axis with steps of 90 and minor steps
                // of 18. Otherwise the axis is fixed at 0–360 with steps of 45 and minor steps of
                // 9.
                if (xMax > 360)
                {
                    axisX.Step = 90;
                    axisX.MinorStep = 18;
                    axisX.Min = 0;
                    axisX.Max = 720;
                }
                else
                {
                    axisX.Step = 45;
                    axisX.MinorStep = 9;
                    axisX.Min = 0;
                    axisX.Max = 360;
                }
            }
            else if (selectedCategory == "Ice torque excitation sequence")
            {
                axisX.LabelsFormat.Decimals = 0;
                axisX.Step = 90;
                axisX.MinorStep = 18;
                axisX.Min = 0;
                axisX.Max = 1080;
            }
            else if (selectedCategory == "Torque capacity curve (Diesel Engine)" || selectedCategory == "Torque capacity curve (Electric Motor)" || selectedCategory == "Torque capacity curve (Gas Turbine)" || selectedCategory == "Torque capacity curve (Steam Turbine)")
            {
                if (setDecimals)
                {
                    axisX.LabelsFormat.Decimals = xScaleDecimals;
                }
                // Torque capacity axes keep the range set earlier and use steps of 0.1, the same
                // spacing as the fallback propeller speeds.
                axisX.Step = 0.1;
                axisX.MinorStep = 0.05;
            }
            else
            {
                if (setDecimals)
                {
                    axisX.LabelsFormat.Decimals = xScaleDecimals;
                }
                axisX.Step = xStep;
                axisX.MinorStep = xMinStep;

                if (xStep != 0)
                {
                    // Snaps the range outward to multiples of the step unless a bound is already
                    // one. Example: 37–183 with step 20 gives Min (int)(1.85) * 20 = 20 and Max
                    // ((int)(9.15) + 1) * 20 = 200.
                    axisX.Min = Math.Abs(xMin % xStep) < 0.000001 ? xMin : ((int)(xMin / xStep)) * xStep;
                    axisX.Max = Math.Abs(xMax % xStep) < 0.000001 ? xMax : (((int)(xMax / xStep) + 1) * xStep);
                }
                else
                {
                    axisX.Min = xMin;
                    axisX.Max = xMax;
                }
            }
        }

        private static void SetLegendBox(Chart chartResult, ChartResultBlock data, Annotations annotations, string selectedCategory, DisplaySetting displaySetting, IResultContext resultContext)
        {
            if (chartResult == null || data == null || string.IsNullOrEmpty(selectedCategory))
            {
                return;
            }

            // Set up annotations for Campbell diagram
            Dictionary<string, double[]> dicAnnotation = data.DicAnnotation;
            // Campbell diagrams with curve labels hide the legend and label the curves directly in
            // the plot instead.
            if (selectedCategory == "Campbell diagram" && dicAnnotation != null && dicAnnotation.Count > 0)
            {
                // Legend box needs to be set separately for Campbell diagram
                chartResult.LegendBox.Visible = false;
                // resultContext is read here without a null check, so callers must pass a context
                // when the category is "Campbell diagram".
                SetAnnotationsForCampbellDiagram(chartResult, dicAnnotation, annotations, displaySetting != null && displaySetting.ShowNominalSpeedLimit && !resultContext.IsTimeDomainResult);
            }
            else if (ResultHelper.IsDisplaySettingRelevantResult(selectedCategory) || ResultHelper.IsLegendBoxFormatNotRelevantResult(selectedCategory))
            {
                // LegendBox should reflect displaySetting settings
                if (displaySetting == null)
                {
                    return;
                }
                // These categories take legend visibility and dock position from the display
                // setting. Without a setting the method returns before changing the legend.
                chartResult.LegendBox.Visible = displaySetting.ShowLegendBox;
                chartResult.LegendBox.Dock = GetDockArea(displaySetting.DockArea);
                if (displaySetting.ShowLegendBox)
                {
                    for (int i = 0; i < chartResult.Series.Count; i++)
                    {
                        if (i < data.SerieName.Count)
                        {
                            // Criteria series receive no legend text. A series whose index is
                            // beyond a non-null IsCriteriaLines list is also left without text.
                            if (data.IsCriteriaLines == null || (data.IsCriteriaLines != null && i < data.IsCriteriaLines.Count && !data.IsCriteriaLines[i]))
                            {
                                string serieName = data.SerieName[i];
                                if (ResultHelper.IsDisplaySettingRelevantResult(selectedCategory))
                                {
                                    // Only display-setting-relevant categories have their legend
                                    // items formatted. Legend-format-exempt categories show the
                                    // raw series name.
                                    serieName = ResultHelper.FormatLegendBoxItemContent(serieName, displaySetting);
                                }
                                chartResult.Series[i].Text = serieName;
                            }
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < chartResult.Series.Count; i++)
                {
                    if (i < data.SerieName.Count)
                    {
                        if (data.IsCriteriaLines == null || (data.IsCriteriaLines != null && i < data.IsCriteriaLines.Count && !data.IsCriteriaLines[i]))
                        {
                            chartResult.Series[i].Text = data.SerieName[i];
                        }
                    }
                }
                // All other categories always show the legend. Time-domain results dock it at the
                // bottom, and other results use the display setting's dock area when a setting is
                // given.
                chartResult.LegendBox.Visible = true;
                if (resultContext != null && resultContext.IsTimeDomainResult)
                {
                    chartResult.LegendBox.Dock = DockArea.Bottom;
                }
                else if (displaySetting != null)
                {
                    chartResult.LegendBox.Dock = GetDockArea(displaySetting?.DockArea);
                }
            }
        }

        private static void ConfigureChartForPrinter(Chart chartResult, bool toPrinter, bool useColorPrint)
        {
            if (chartResult == null)
            {
                return;
            }

            // Applies only to printing without color. Cycling eight marker shapes keeps series
            // apart in monochrome output. Example: the 9th series gets the square marker again. A
            // marker is placed on every point.
            if (toPrinter && !useColorPrint)
            {
                MarkerShape[] markerShapes = new[] { MarkerShape.Square,MarkerShape.Sphere, MarkerShape.TriangleDown, MarkerShape.TriangleUp, MarkerShape.TriangleLeft, MarkerShape.Rect, MarkerShape.TriangleRight, MarkerShape.Pyramid };
                int shapeIndex = 0;
                for (int i = 0; i < chartResult.Series.Count; i++)
                {
                    chartResult.Series[i].MarkerShape = markerShapes[shapeIndex];
                    chartResult.Series[i].MarkerStep = 1;
                    shapeIndex = shapeIndex == markerShapes.Length - 1 ? 0 : shapeIndex + 1;
                }
                chartResult.AllSeries.FillMode = ChartFX.WinForms.FillMode.Empty;
                chartResult.Background = null;
            }
        }

        private static void ExportChartResultImage(Chart chartResult, bool toPrinter, bool useSpecifiedRation, double aspectRatio, Annotations annotations, ref Stream image)
        {
            if (chartResult == null)
            {
                return;
            }

            ChartFxHelper.ChartExportLayoutState exportState = null;
            try
            {
                // Printer export formats the chart at the fixed 800-pixel width. Screen export
                // either sets the height from the chart width and aspect ratio or docks the chart
                // to fill its parent.
                image = new MemoryStream();
                if (toPrinter)
                {
                    int? heightParam = null;
                    if (useSpecifiedRation && aspectRatio > 0)
                    {
                        // Example: aspect ratio 1.55 gives a height of Round(516.13) = 516.
                        // Math.Max keeps at least 1 pixel, and a non-positive ratio passes no
                        // height to the helper.
                        heightParam = Math.Max(1, (int)Math.Round(PrintChartExportWidthPx * (1 / aspectRatio)));
                    }
                    exportState = ChartFxHelper.FormatChartForDeterministicRtfExport(
                        chartResult, PrintChartExportWidthPx, heightParam, isTvcChart: true);
                }
                else
                {
                    if (useSpecifiedRation)
                    {
                        // Example: a 620-pixel-wide chart with ratio 1.55 gets a height of
                        // (int)400.0 = 400.
                        int height = (int)(chartResult.Width * (1 / aspectRatio));
                        chartResult.Height = height;
                    }
                    else
                    {
                        chartResult.Dock = DockStyle.Fill;
                    }
                }

                // Recheck the height after setting up for export
                if (annotations != null && annotations.List.Count > 0 && ContainAnnotationArrow(annotations))
                {
                    chartResult.ExportImageSize = new Size(chartResult.Width, chartResult.Height);
                    chartResult.Export(FileFormat.Svg, image);
                }
                else
                {
                    chartResult.Export(FileFormat.Png, image);
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                // Runs on every path, including after an exception. On the screen path exportState
                // is still null when it is passed in.
                ChartFxHelper.RestoreAfterDpiIndependentExport(chartResult, exportState);
            }
        }

        private static bool ContainAnnotationArrow(Annotations annotations)
        {
            if (annotations == null)
            {
                return false;
            }

            foreach (var annotation in annotations.List)
            {
                // Returns at the first arrow found. A list without arrows, or an empty one, gives
                // false.
                if (annotation is AnnotationArrow) return true;
            }

            return false;
        }

        private static void SetAnnotationsForAcceptanceCurves(Chart chartResult, ChartResultBlock data, Result result, Annotations annotations, PlotColorSettings colorSettings)
        {
            if (chartResult == null || data == null || data.IsCriteriaLines == null || colorSettings == null)
            {
                return;
            }

            Dictionary<int, string> criteriaDic = new Dictionary<int, string>();
            // Maps each criteria series index to its name. Flags beyond SerieName are ignored, so
            // such a criteria curve gets no label.
            for (int i = 0; i < data.IsCriteriaLines.Count; i++)
            {
                if (data.IsCriteriaLines[i] && i < data.SerieName.Count)
                {
                    criteriaDic.Add(i, data.SerieName[i]);
                }
            }

            if (criteriaDic.Count > 0)
            {
                foreach (KeyValuePair<int, string> criteria in criteriaDic)
                {
                    AnnotationText annotationText = new AnnotationText(criteria.Value)
                    {
                        Border = { Color = Color.Transparent },
                        AllowMove = true,
                        AllowModify = true,
                        Color = Color.White,
                        PaintBefore = true,
                        Font = new Font("Verdana", 8, FontStyle.Bold),
                        Orientation = 0,
                        Visible = true,
                        TextColor = Color.FromName(colorSettings.CriteriaLineColor)
                    };

                    // Calculate max value of original y value
                    if (criteria.Key < data.YData.Count && data.YData[criteria.Key].Count > 0)
                    {
                        // The label height is the curve's last Y value, and its X comes from the
                        // first point that has this value. Example: Y [5, 8, 8] puts the label at
                        // index 1, where the plateau starts, not at the last point.
                        double firstValue = data.YData[criteria.Key].First();
                        double AnnotationYPosition = data.YData[criteria.Key].Last();
                        int indexOfMaxValue = data.YData[criteria.Key].IndexOf(AnnotationYPosition);
                        List<double> dataList = data.XData[0];
                        // A criteria curve uses its own X list only when its index falls before
                        // the trailing second-axis list or lists and the lengths match. Example: 5
                        // X lists with 2 titles admits indices 0 to 3. Otherwise XData[0] is used.
                        if (data.XData.Count - data.AxisXTitle.Count + 1 > criteria.Key && data.XData[criteria.Key].Count == data.YData[criteria.Key].Count)
                        {
                            dataList = data.XData[criteria.Key];
                        }
                        double AnnotationXPosition = dataList.ElementAt(indexOfMaxValue);
                        annotations.List.Add(annotationText);
                        // If the final value first appears at index 0, as for a flat curve like
                        // [7, 7, 7], the label is moved to the last X and right-aligned so it ends
                        // at the curve's end.
                        if (indexOfMaxValue == 0)
                        {
                            AnnotationXPosition = dataList.Last();
                            annotationText.Attach(StringAlignment.Far, AnnotationXPosition, StringAlignment.Far, AnnotationYPosition);
                        }
                        else if (AnnotationXPosition > chartResult.AxisX.Max || AnnotationXPosition >= data.XData[0].Last())
                        {
                            annotationText.Attach(StringAlignment.Far, AnnotationXPosition, StringAlignment.Far, AnnotationYPosition);
                        }
                        else if (indexOfMaxValue < data.YData[criteria.Key].Count - 1)
                        {
                            // A "Continuous" criterion is right-aligned at the X paired with its
                            // last Y point, so the label ends where the curve ends.
                            if (criteria.Value == "Continuous" && dataList.Count >= data.YData[criteria.Key].Count)
                            {
                                annotationText.Attach(StringAlignment.Far, dataList.ElementAt(data.YData[criteria.Key].Count - 1),
                                                                StringAlignment.Far, AnnotationYPosition);
                            }
                            else
                            {
                                annotationText.Attach(StringAlignment.Near, AnnotationXPosition, StringAlignment.Far, AnnotationYPosition);
                            }
                        }
                        else
                        {
                            // When the final value first appears only at the last index, the label
                            // starts there and is centred vertically on the curve.
                            annotationText.Attach(StringAlignment.Near, AnnotationXPosition, StringAlignment.Center, AnnotationYPosition);
                        }
                    }
                }
            }
        }


        private static void SetAnnotationsForPowerMarginDiagram(Chart chartResult, ChartResultBlock data, Result result, Annotations annotations)
        {

            if (result is PowerMarginAtBSR powerMarginResult)
            {
                // The X axis of this diagram is in percent, so ratios are scaled by 100. Example:
                // a barred speed ratio of 0.6 becomes X 60, and 100 marks the MCR line.
                double minSpeed = powerMarginResult.MinBarredSpeedRatio * 100;
                double maxSpeed = powerMarginResult.MaxBarredSpeedRatio * 100;
                double maxBarredPower = powerMarginResult.MaxBarredPower;
                double powerPropellerBarred = powerMarginResult.PowerPropellerBarred * 100;
                double powerEngineBarred = powerMarginResult.PowerEngineBarred * 100;

                result.AddVerticalLine(chartResult, data, 100, Color.Black, DashStyle.Solid, 2);
                ChartFxHelper.AddAnnotationText(annotations, "MCR",
                                                Color.Black, 100, chartResult.AxisY.Min, 8,
                                                StringAlignment.Near,
                                                StringAlignment.Far,
                                                StringAlignment.Center,
                                                FontStyle.Bold);

                // A barred speed range is drawn only when both ends are positive and the range is
                // not empty. It uses ratio 1 because the values are already chart X positions, and
                // the range text is left off.
                if (minSpeed > 0 && maxSpeed > 0 && maxSpeed > minSpeed)
                {
                    AddBarredSpeedRangeCurves(chartResult, result, data, annotations, minSpeed, maxSpeed, 1, false, showAnnotationText: false);
                    // The arrow directions depend on the sign of the margin. A positive margin
                    // points the engine cap right and the propeller cap left, and a negative
                    // margin swaps them.
                    DockArea powerEngineArrowDockArea = powerMarginResult.PowerMargin > 0 ? DockArea.Right : DockArea.Left;
                    DockArea powerPropellerArrowDockArea = powerMarginResult.PowerMargin > 0 ? DockArea.Left : DockArea.Right;
                    ChartFxHelper.AddCustomizedArrowCap(annotations, maxSpeed, powerEngineBarred, 6, 4, false, powerEngineArrowDockArea, Color.Black, DashStyle.Solid);
                    ChartFxHelper.AddCustomizedArrowCap(annotations, maxSpeed, powerPropellerBarred, 6, 4, false, powerPropellerArrowDockArea, Color.Black, DashStyle.Solid);

                    double powerMargin = powerMarginResult.PowerMargin * 100;
                    // Example: a margin of 0.123 reads "Margin = 12.3%" in black, and -0.05 reads
                    // "Margin = -5.0%" in red. The text is placed 5 units above the higher of the
                    // two barred powers at the range's upper end.
                    string annotationTxt = "Margin = " + powerMargin.ToString("F1") + "%";
                    Color annotationTxtColor = powerMarginResult.PowerMargin > 0 ? Color.Black : Color.Red;
                    AnnotationText annotation = new AnnotationText(annotationTxt)
                    {
                        Border = { Color = Color.Transparent },
                        AllowMove = true,
                        AllowModify = true,
                        Color = Color.White,
                        PaintBefore = true,
                        Font = new Font("Verdana", 8, FontStyle.Bold),
                        Orientation = 1,
                        TextColor = annotationTxtColor,
                        Visible = true
                    };
                    double AnnotationYPosition = Math.Max(powerEngineBarred, powerPropellerBarred) + 5;
                    annotation.Attach(StringAlignment.Near, maxSpeed, StringAlignment.Far, AnnotationYPosition);
                    annotations.List.Add(annotation);
                }
            }
        }

        private static void AddSpeedMCRLineForMeanIndicatedPressureCurve(Chart chartResult, ChartResultBlock data, Result result, Annotations annotations)
        {
            if (result is MeanIndicatedPressureCurve meanIndicatedPressureCurve)
            {
                // No speed line when the x-axis shows engine load or pitch ratio
                if (data.AxisXTitle[0].Contains("Engine load") || data.AxisXTitle[0].Contains("Pitch ratio"))
                {
                    return;
                }

                result.AddVerticalLine(chartResult, data, meanIndicatedPressureCurve.SpeedMCR, Color.Black, DashStyle.Solid, 2);
                // Reuses the nominal speed label, so the same right-edge alignment rule applies to
                // SpeedMCR.
                AddNominalSpeedAnnotation(chartResult, annotations, meanIndicatedPressureCurve.SpeedMCR);
            }
        }

        private static void SetAnnotationAboutPeakValueInformation(bool showAnnotation, Chart chartResult, ChartResultBlock data, Annotations annotations, Result result, IResultContext resultContext)
        {
            if (!showAnnotation || chartResult == null || data == null || result == null || resultContext == null)
            {
                return;
            }

            if (ResultHelper.IsShowPeakValueRelevantResult(result.GetResultName()) && ResultHelper.IsValidForShowPeakValue(resultContext))
            {
                double X = 0;
                double Y = 0;
                int indexOfMaxValue = 0;

                // Find the max value among all the selected results
                if (resultContext.SelectedMasses.Count >= 1 || resultContext.SelectedShafts.Count >= 1
                    || resultContext.SelectedEngines.Count >= 1)
                {
                    List<double> listMaxValue = new List<double>();
                    for (int i = 0; i < data.YData.Count; i++)
                    {
                        // IsCriteriaLines, when present, is indexed without a bounds check, so it
                        // must be at least as long as YData.
                        if (data.IsCriteriaLines == null || (data.IsCriteriaLines != null && !data.IsCriteriaLines[i]))
                        {
                            listMaxValue.Add(data.YData[i].Max());
                        }
                    }
                    Y = listMaxValue.Max();

                    // Get the result index
                    int index = listMaxValue.IndexOf(Y);

                    // Get the index of x axis
                    indexOfMaxValue = data.YData[index].IndexOf(Y);

                    // Get the x axis value
                    X = data.XData[0][indexOfMaxValue];
                }
                else
                {
                    Y = data.YData[0].Max();
                    indexOfMaxValue = data.YData[0].IndexOf(Y);
                    X = data.XData[0][indexOfMaxValue];
                }

                // Show peak value information if the position of x axis is not out of range
                if (X >= chartResult.AxisX.Min && X <= chartResult.AxisX.Max)
                {
                    AnnotationText annotation = new AnnotationText("(" + X.ToString("F2") + ", " + Y.ToString("F2") + ")")
                    {
                        Border = { Color = Color.Transparent },
                        AllowMove = true,
                        AllowModify = true,
                        Color = Color.Transparent,
                        PaintBefore = true,
                        Font = new Font("Verdana", 8),
                        Orientation = 0,
                    };
                    // Check whether close to min/max X axis boundary
                    double tolerance = Math.Max(0.2 * chartResult.AxisX.Step, chartResult.AxisX.MinorStep);
                    StringAlignment alignments;
                    if (tolerance > 0 && X - chartResult.AxisX.Min < 3 * tolerance)
                    {
                        X = chartResult.AxisX.Min;
                        alignments = StringAlignment.Near;
                    }
                    else if (tolerance > 0 && chartResult.AxisX.Max - X < 3 * tolerance)
                    {
                        X = chartResult.AxisX.Max;
                        alignments = StringAlignment.Far;
                    }
                    else
                    {
                        alignments = StringAlignment.Center;
                    }

                    annotation.Attach(alignments, X, StringAlignment.Far, Y);
                    annotation.Visible = true;
                    annotations.List.Add(annotation);
                }
            }
        }

        private static void SetAnnotationsForCampbellDiagram(Chart chartResult, Dictionary<string, double[]> dicAnnotations, Annotations annotations, bool showNominalSpeedLimit)
        {
            StringAlignment verticalAlignment = StringAlignment.Center;
            // When the nominal speed limit is shown, one series is left out of the count compared
            // against the number of labels.
            int dataTotalCount = showNominalSpeedLimit ? chartResult.Series.Count - 1 : chartResult.Series.Count;
            int annotationTotalCount = dicAnnotations.Count;
            int itemCount = 0;
            foreach (KeyValuePair<string, double[]> kvp in dicAnnotations)
            {
                itemCount++;
                bool isLastAnnotation = itemCount == annotationTotalCount;
                var annotationName = kvp.Key;
                var X = kvp.Value[0];
                var Y = kvp.Value[1];

                // Process the start point of annotaion line, including exception handling
                if (X > 0 && Y > 0)
                {
                    // Each positive start point near the right edge widens AxisX.Max by two minor
                    // steps. Several such labels widen it repeatedly. Y is clamped to the current
                    // axis maximum.
                    if (X > chartResult.AxisX.Max - 2 * chartResult.AxisX.MinorStep)
                    {
                        chartResult.AxisX.Max += 2 * chartResult.AxisX.MinorStep;
                    }
                    if (Y > chartResult.AxisY.Max)
                    {
                        Y = chartResult.AxisY.Max;
                    }
                }

                AnnotationText annotation = new AnnotationText(annotationName)
                {
                    Border = { Color = Color.Transparent },
                    AllowMove = true,
                    AllowModify = true,
                    Color = Color.Transparent,
                    PaintBefore = true,
                    Font = new Font("Verdana", 7, FontStyle.Bold),
                    Visible = true,
                    PlotAreaOnly = true,
                };
                annotations.List.Add(annotation);


                // Set vertical alignment position of annotation text
                if (annotationName.Contains("F"))
                {
                    verticalAlignment = StringAlignment.Far;
                }
                else
                {
                    verticalAlignment = StringAlignment.Center;
                }

                // Set the horizontal alignment position of annotation text
                StringAlignment horizontalAlignment = StringAlignment.Near;
                // When label and curve counts differ, the last label is right-aligned. Example: 6
                // series with the nominal speed shown gives 5 curves, so 5 labels stay
                // left-aligned but with 6 labels the last one is right-aligned.
                if (!(dataTotalCount == dicAnnotations.Count) && isLastAnnotation)
                {
                    horizontalAlignment = StringAlignment.Far;
                }

                annotation.Attach(horizontalAlignment, X, verticalAlignment, Y);
            }
        }

        public static void StoreResultContext(IResultContext from, IResultContext to)
        {
            to.SelectedCategory = from.SelectedCategory;
            to.SelectedWorstMisfiringResults = from.SelectedWorstMisfiringResults;
            to.SelectedOperatingMode = from.SelectedOperatingMode;

            // Each target collection is cleared before copying, so it ends with exactly the
            // source's entries and Add never meets a key left over from an earlier copy. If from
            // and to are the same object, these Clear calls also empty the source and nothing is
            // copied back.
            to.SelectedShafts.Clear();
            to.SelectedMasses.Clear();
            to.SelectedEngines.Clear();
            to.SelectedGenerators.Clear();
            to.SelectedOrders.Clear();
            to.SelectedLoadCases.Clear();
            to.SelectedSpeed.Clear();
            to.SelectedCylinders.Clear();
            to.SelectedMotors.Clear();
            to.SelectedGasTurbines.Clear();
            to.SelectedSteamTurbines.Clear();

            foreach (var kvp in from.SelectedShafts)
            {
                to.SelectedShafts.Add(kvp.Key, kvp.Value);
            }
            foreach (var kvp in from.SelectedMasses)
            {
                to.SelectedMasses.Add(kvp.Key, kvp.Value);
            }
            foreach (var kvp in from.SelectedEngines)
            {
                to.SelectedEngines.Add(kvp.Key, kvp.Value);
            }
            foreach (var kvp in from.SelectedCylinders)
            {
                to.SelectedCylinders.Add(kvp.Key, kvp.Value);
            }
            foreach (var kvp in from.SelectedMotors)
            {
                to.SelectedMotors.Add(kvp.Key, kvp.Value);
            }
            foreach (var kvp in from.SelectedGasTurbines)
            {
                to.SelectedGasTurbines.Add(kvp.Key, kvp.Value);
            }
            foreach (var kvp in from.SelectedSteamTurbines)
            {
                to.SelectedSteamTurbines.Add(kvp.Key, kvp.Value);
            }
            foreach (var kvp in from.SelectedGenerators)
            {
                to.SelectedGenerators.Add(kvp.Key, kvp.Value);
            }
            foreach (var kvp in from.SelectedOrders)
            {
                to.SelectedOrders.Add(kvp.Key, kvp.Value);
            }
            foreach (var kvp in from.SelectedLoadCases)
            {
                to.SelectedLoadCases.Add(kvp.Key, kvp.Value);
            }
            foreach (var kvp in from.SelectedSpeed)
            {
                to.SelectedSpeed.Add(kvp.Key, kvp.Value);
            }
            // Scalar flags are copied by assignment, so the two contexts share any reference
            // values afterwards.
            to.IsActualRotationalSpeed = from.IsActualRotationalSpeed;
            to.IsFreeAnalysis = from.IsFreeAnalysis;
            to.IsNominalStressTorque = from.IsNominalStressTorque;
            to.IsTextResult = from.IsTextResult;
            to.UserDefinedMaxFrequency = from.UserDefinedMaxFrequency;
            to.UserDefineSpeedStep = from.UserDefineSpeedStep;
            to.IsTimeDomainResult = from.IsTimeDomainResult;
            to.IsNominalSpeedLimit = from.IsNominalSpeedLimit;

        }

        public static bool IsInvalidOperatingMode(int operatingModeIndex)
        {
            // The index is 1-based. Because || and && short-circuit, the range checks run before
            // any list indexing. Example: with 3 modes, index 0 or 4 returns true without touching
            // the list. A disabled mode, no enabled load cases, or no time-domain load cases under
            // the combined solver also make it invalid.
            int operatingModeNumber = TvcDataModel.Current.Data.OperatingModes.Count;
            return operatingModeIndex > operatingModeNumber ||
                operatingModeIndex < 1 ||
                !TvcDataModel.Current.Data.OperatingModes[operatingModeIndex - 1].Enable ||
                operatingModeIndex < operatingModeNumber + 1 &&
                TvcDataModel.Current.Data.OperatingModes[operatingModeIndex - 1].EnabledLoadCaseList.Count == 0 ||
                TvcDataModel.Current.SolverCommCode == CommandCode.FreqDomainAndTimeDomainCal &&
                    TvcDataModel.Current.Data.OperatingModes[operatingModeIndex - 1].EnabledLoadCaseTimeDomainList.Count == 0;
        }
        public static bool IsInvalidLoadCase(int operatingModeIndex, int loadcaseIndex, OperatingMode originalOperatingMode, bool speedCheck)
        {
            // Both indices are 1-based. Only the operating mode's lower bound is checked here, so
            // the index must not exceed the number of operating modes. The load case must exist in
            // both the current and the original mode, and must be enabled.
            return operatingModeIndex < 1 ||
                loadcaseIndex < 1 ||
                operatingModeIndex >= 1 && loadcaseIndex > TvcDataModel.Current.Data.OperatingModes[operatingModeIndex - 1].EnabledLoadCaseList.Count ||
                loadcaseIndex > originalOperatingMode.EnabledLoadCaseList.Count ||
                speedCheck &&
                    loadcaseIndex >= 1 &&
                    (TvcDataModel.Current.Data.OperatingModes[operatingModeIndex - 1].EnabledLoadCaseList[loadcaseIndex - 1].MaxSpeed != originalOperatingMode.EnabledLoadCaseList[loadcaseIndex - 1].MaxSpeed ||
                    TvcDataModel.Current.Data.OperatingModes[operatingModeIndex - 1].EnabledLoadCaseList[loadcaseIndex - 1].MinSpeed != originalOperatingMode.EnabledLoadCaseList[loadcaseIndex - 1].MinSpeed ||
                    TvcDataModel.Current.Data.OperatingModes[operatingModeIndex - 1].EnabledLoadCaseList[loadcaseIndex - 1].StepSpeed != originalOperatingMode.EnabledLoadCaseList[loadcaseIndex - 1].StepSpeed) ||
                loadcaseIndex >= 1 && !TvcDataModel.Current.Data.OperatingModes[operatingModeIndex - 1].EnabledLoadCaseList[loadcaseIndex - 1].Enable;
        }

        /// <summary>
        /// Get valid result list according for a load case
        /// </summary>
        /// <param name="loadCase"></param>
        /// <returns></returns>
        public static List<string> GetValidResultCategoryList(LoadCase loadCase)
        {
            // A null load case returns null rather than an empty list. The categories are added in
            // a fixed order, which is the order callers receive them in.
            if (loadCase==null)
                return null;
            List<string> resultCategoryLst = new List<string>();
            resultCategoryLst.Add("Input data (all data)");
            resultCategoryLst.Add("Input data (mass elastic list only)");
            resultCategoryLst.Add("Engine firing status");
            resultCategoryLst.Add("Natural frequencies and mode shapes");
            resultCategoryLst.Add("Relative shaft torques");
            resultCategoryLst.Add("Mode shapes");
            resultCategoryLst.Add("Vector sums");

            if (TvcDataModel.Current.GetElements<DieselEngine>().Count > 0)
            {
                resultCategoryLst.Add("Campbell diagram");
            }

            // Forced-vibration categories are added for forced and free-and-forced solves. The
            // free-and-forced code also passes the time-domain block below, so both sets of
            // categories are added.
            if (TvcDataModel.Current.SolverCommCode == CommandCode.ForcedVibration || TvcDataModel.Current.SolverCommCode == CommandCode.FreeAndForcedVibration)
            {
                resultCategoryLst.Add("Load case settings");
                resultCategoryLst.Add("Angular deflection amplitudes (single order and synthesis)");
                resultCategoryLst.Add("Angular deflection amplitudes (synthesis)");
                resultCategoryLst.Add("Angular velocity amplitudes (single order and synthesis)");
                resultCategoryLst.Add("Angular velocity amplitudes (synthesis)");
                resultCategoryLst.Add("Angular acceleration amplitudes (single order and synthesis)");
                resultCategoryLst.Add("Angular acceleration amplitudes (synthesis)");
                resultCategoryLst.Add("Torque amplitudes (synthesis)");
                resultCategoryLst.Add("Torque amplitudes (synthesis with nominal torque)");
                resultCategoryLst.Add("Torque amplitudes (single order and synthesis)");
                resultCategoryLst.Add("Torsional stress amplitudes (synthesis with nominal stress)");
                resultCategoryLst.Add("Torsional stress amplitudes (single order and synthesis)");
                resultCategoryLst.Add("Torsional stress amplitudes (synthesis)");
                resultCategoryLst.Add("Torque and stress amplitudes (maximum)");
                if(TvcDataModel.Current.GetElements<Generator>().Count>0)
                {
                    resultCategoryLst.Add("Resultant vibration amplitude at rotors");
                    resultCategoryLst.Add("Vibratory inertia torque at rotors");
                }
                // The nominal-value maximum category is offered only for models without any gear
                // mesh.
                if (!TvcDataModel.Current.GetElements<Stiffness>().OfType<Mesh>().Any())
                {
                    resultCategoryLst.Add("Torque and stress amplitudes with nominal value (maximum)");
                }
                if (TvcDataModel.Current.GetElements<Coupling>().Count > 0
                    || TvcDataModel.Current.GetElements<DamperStiffness>().Count > 0)
                {
                    resultCategoryLst.Add("Heat dissipated (synthesis)");
                    resultCategoryLst.Add("Damping torque amplitudes (synthesis)");
                    resultCategoryLst.Add("Damping torque amplitudes (single order and synthesis)");
                    resultCategoryLst.Add("Resultant torque amplitude");
                }
                if (TvcDataModel.Current.GetElements<Propeller>().Count > 0)
                {
                    resultCategoryLst.Add("Propeller curve");
                    resultCategoryLst.Add("Ice excitation harmonic components data");
                    resultCategoryLst.Add("Variable propeller damping");
                }
                if ((!TvcDataModelHelper.IsMultiBranchedSystem(TvcDataModel.Current)) && ResultHelper.IsDataModelhasIceClass())
                {
                    resultCategoryLst.Add("Application factor of ice impacting");
                }
                // BSR passing time and power margin need exactly one diesel engine and exactly one
                // propeller.
                if (TvcDataModel.Current.GetElements<DieselEngine>().Count == 1 && TvcDataModel.Current.GetElements<Propeller>().Count == 1)
                {
                    resultCategoryLst.Add("Allowable time passing BSR");
                    resultCategoryLst.Add("Power margin at BSR");
                }
                IList<GALDALOR.NMCP.TorsionalVibration.Model.DataModel.Element> powerConsumers =
                    TvcDataModel.Current.GetElements<IPowered>();
                List<IPowered> listOfPower = powerConsumers?.Cast<IPowered>().ToList();
                // Reuses the rule that at least two power consumer inertias or reciprocating pumps
                // must exist. The minimum speed output is not needed here.
                if (IsTotalLoadCurveRelevant(listOfPower, out _))
                {
                    resultCategoryLst.Add("Total demanded power curve");
                }
                // Worst misfiring categories depend on the load case's own flag as well as on
                // diesel engines being present.
                if (TvcDataModel.Current.GetElements<DieselEngine>().Count != 0 && loadCase.FindWorstMisfiring)
                {
                    resultCategoryLst.Add("Worst misfiring over limit");
                    resultCategoryLst.Add("Worst Misfiring Summary");
                }
                if (TvcDataModel.Current.GetElements<DieselEngine>().Count != 0)
                {
                    //Display absolute cylinder pressure results for plate analogy based diesel engine only
                    if (TvcDataModel.Current.Data.Elements.OfType<DieselEngine>().Any((DieselEngine de) => de.ExcitationMethod == ExcitationMethodType.PlateAnalogyBased))
                    {
                        resultCategoryLst.Add("Absolute cylinder pressure at MCR");
                        resultCategoryLst.Add("Absolute cylinder pressure");
                        resultCategoryLst.Add("Absolute cylinder pressure (Misfiring)");
                    }
                    resultCategoryLst.Add("Mean indicated pressure curve");
                    resultCategoryLst.Add("Barred speed range summary");
                }
            }

            if (TvcDataModel.Current.SolverCommCode == CommandCode.FreqDomainAndTimeDomainCal || TvcDataModel.Current.SolverCommCode == CommandCode.FreeAndForcedVibration)
            {
                // Only the first propeller decides the ice categories. It must be ice class with a
                // valid setting, the load case must have an ice excitation pattern other than "No
                // Case", and time-domain ice calculation must be enabled.
                Propeller propeller = TvcDataModel.Current.Data.Elements.OfType<Propeller>().FirstOrDefault();
                if (propeller != null)
                {
                    if (Utility.IsIceClass(propeller) && Utility.IsValidIceClassSetting(propeller) && loadCase.LoadCaseIce.IceExcitationPattern != "No Case" && loadCase.TvcTransientDataLc.IsIceClassTimeDomainCalculation)
                    {
                        resultCategoryLst.Add("Ice torque in time domain");
                        resultCategoryLst.Add("Ice torque excitation sequence");
                        resultCategoryLst.Add("Shaft torque and ice impact");
                        resultCategoryLst.Add("Ice impacting setting");
                        resultCategoryLst.Add("Worst phase angles");
                        resultCategoryLst.Add("Worst free water running speeds");
                        resultCategoryLst.Add("Peak torque due to ice impacting");
                    }
                }
                Generator generator = TvcDataModel.Current.Data.Elements.OfType<Generator>().FirstOrDefault();
                if (generator != null)
                {
                    // Only the first generator is checked. Short circuit categories also need the
                    // load case's short circuit simulation flag.
                    if (Utility.IsValidShortCircuitSetting(generator) && loadCase.TvcTransientDataLc.IsShortCircuitSimulation)
                    {
                        resultCategoryLst.Add("Short circuit torque in time domain");
                        resultCategoryLst.Add("Short circuit setting");
                        resultCategoryLst.Add("Shaft torque and generator excitation");
                        resultCategoryLst.Add("Peak torque due to generator excitation");
                    }

                }

                resultCategoryLst.Add("Rotational speed in time domain");
                resultCategoryLst.Add("Shaft torque in time domain");
                resultCategoryLst.Add("Shaft stress in time domain");
                resultCategoryLst.Add("Elastic torque in time domain");
                if (TvcDataModel.Current.GetElements<Coupling>().Count != 0 || TvcDataModel.Current.GetElements<DamperStiffness>().Count != 0)
                {
                    resultCategoryLst.Add("Shaft torque with relative displacement");
                }
                resultCategoryLst.Add("Application factor in time domain");
                if (TvcDataModel.Current.GetElements<DieselEngine>().Count != 0)
                {
                    // The phase-angle peak torque category requires the load case to search for
                    // the worst excitation angle. The other crank angle and engine torque
                    // categories need only a diesel engine.
                    if(loadCase.TvcTransientDataLc.IsFindWorstExciAngle)
                        resultCategoryLst.Add("Peak torque with phase angle");
                    resultCategoryLst.Add("Gas torque with crank angle");
                    resultCategoryLst.Add("Mass torque with crank angle");
                    resultCategoryLst.Add("Gas torque in time domain");
                    resultCategoryLst.Add("Mass torque in time domain");
                }
                if(TvcDataModel.Current.GetElements<DieselEngine>().Count>0)
                {
                    resultCategoryLst.Add("Torque capacity curve (Diesel Engine)");
                }
                if (TvcDataModel.Current.GetElements<ElectricMotor>().Count > 0)
                {
                    resultCategoryLst.Add("Torque capacity curve (Electric Motor)");
                    resultCategoryLst.Add("Electric motor torque in time domain");
                }

                if (TvcDataModel.Current.GetElements<GasTurbine>().Count > 0)
                {
                    resultCategoryLst.Add("Torque capacity curve (Gas Turbine)");
                    resultCategoryLst.Add("Gas Turbine torque in time domain");
                }

                if (TvcDataModel.Current.GetElements<SteamTurbine>().Count > 0)
                {
                    resultCategoryLst.Add("Torque capacity curve (Steam Turbine)");
                    resultCategoryLst.Add("Steam Turbine torque in time domain");
                }
            }

            return resultCategoryLst;
        }

        /// <summary>
        /// The total load curve is relevant when at least two power consumer inertias or reciprocating pumps exist.
        /// </summary>
        /// <returns></returns>
        public static bool IsTotalLoadCurveRelevant(List<IPowered> powerConsumers, out double minSpeed)
        {
            // Counts only power consumer inertias and reciprocating pumps. minSpeed starts at 1
            // and rises to the largest first custom speed divided by its rpm ratio. Example:
            // speeds starting at 30 with ratio 0.5 and at 40 with ratio 1 give minSpeed 60.
            int countOfPowerConsumerInertiaAndRecPumps = 0;
            minSpeed = 1;
            foreach (var pc in powerConsumers)
            {
                if (pc is PowerConsumerInertia || pc is ReciprocatingPump)
                {
                    countOfPowerConsumerInertiaAndRecPumps++;
                    if (pc.IsCustomLoad && pc.Speeds != null && pc.Speeds.Count > 0 && minSpeed < pc.Speeds[0] / pc.RpmRatio)
                    {
                        minSpeed = pc.Speeds[0] / pc.RpmRatio;
                    }
                }
            }
            return countOfPowerConsumerInertiaAndRecPumps >= 2;
        }

        /// <summary>
        /// Generate the POWER/RPM curve for 1-4
        /// </summary>
        /// <param name="chartPowerSpeed"></param>
        /// <param name="om"></param>
        /// <param name="powerConsumers"></param>
        public static void SetPowerSpeedCurve(Chart chartPowerSpeed, OperatingMode om, List<IPowered> powerConsumers)
        {
            // Clears series and data first, so a null operating mode leaves an empty chart.
            chartPowerSpeed.Series.Clear();
            chartPowerSpeed.Data.Clear();

            if (om == null)
                return;

            List<List<double>> XPowerList = new List<List<double>>();
            List<List<double>> YPowerList = new List<List<double>>();

            int index = 0;
            string xAxisName = "Speed/[RPM]";
            // The total curve needs the "Total" load curve type and at least two qualifying
            // consumers. Otherwise each consumer matching the operating mode's curve type gets its
            // own custom and standard curves.
            if (om.LoadCurveType == LoadCurveTypes.Total.ToString() && IsTotalLoadCurveRelevant(powerConsumers, out _))
            {
                List<string> engImoList = null;
                // The total demanded power is computed at the reference mass's MCR speed in rpm,
                // and only its first X and Y lists are plotted. If the calculation fails, the
                // method returns with the cleared chart.
                if (ResultHelper.GetTotalDemandedPower(TvcDataModel.Current.GetReferenceMass().SpeedMCR.ConvertTo(RotationalSpeed.rpm), ref powerConsumers, ref XPowerList, ref YPowerList, ref engImoList))
                {
                    List<double> X = XPowerList[0];
                    List<double> Y = YPowerList[0];
                    for (int j = 0; j < X.Count; j++)
                    {
                        chartPowerSpeed.Data.X[index, j] = X[j];
                    }
                    for (int j = 0; j < Y.Count; j++)
                    {
                        chartPowerSpeed.Data.Y[index, j] = Y[j];
                    }
                    // Series text is set only when writing data created a series, so an empty
                    // result does not index a missing series.
                    if (chartPowerSpeed.Series.Count > 0)
                    {
                        chartPowerSpeed.Series[index].Text = "Total demanded power";
                    }
                }
                else
                {
                    return;
                }
            }
            else
            {
                foreach (var pc in powerConsumers)
                {
                    bool isPropellerPitchRatio = false;
                    // Skips consumers whose type differs from the operating mode's load curve
                    // type. Propellers are also skipped when their MCR speed is not positive.
                    if (ShouldSkipPowerConsumer(om, pc))
                    {
                        continue;
                    }

                    string customCurveKeyName = GetCustomCurveKeyName(pc);
                    string standardCurveKeyName = GetStandardCurveKeyName(pc);

                    if (pc.IsCustomLoad)
                    {
                        if (pc is Propeller || pc is Generator)
                        {
                            List<double> xSpeeds = pc.Speeds;
                            // Propellers or generators with pitch ratios plot power against pitch
                            // ratio, rename the X axis, and suppress the standard propeller law
                            // curve further down.
                            if (pc.PitchRatios != null && pc.PitchRatios.Count > 0)
                            {
                                xSpeeds = pc.PitchRatios;
                                xAxisName = "Pitch ratio [-]";
                                isPropellerPitchRatio = true;
                            }
                            List<double> ypower = pc.Powers;
                            // Skips a custom curve with no data. A propeller without pitch ratios
                            // is also skipped when the model uses pitch ratio for the axis. The
                            // continue also skips its standard curve.
                            if (xSpeeds == null || ypower == null || xSpeeds.Count == 0 || ypower.Count == 0 || (!isPropellerPitchRatio && TvcDataModelHelper.IsUsePitchRatioForAxis() && pc is Propeller))
                            {
                                continue;
                            }
                            XPowerList.Add(new List<double>());
                            List<double> X = XPowerList.Last();
                            
                            YPowerList.Add(new List<double>());

                            X.AddRange(xSpeeds);
                            YPowerList.Last().AddRange(ypower);
                            // Y values are read by the X index, so the power list must be at least
                            // as long as the speed or pitch ratio list.
                            for (int j = 0; j < X.Count; j++)
                            {
                                chartPowerSpeed.Data.X[index, j] = X[j];
                                chartPowerSpeed.Data.Y[index, j] = YPowerList.Last()[j];
                            }

                            chartPowerSpeed.Series[index].Text = customCurveKeyName;
                            index++;
                        }
                    }

                    // Standard power law curves are drawn for propellers on a speed axis,
                    // generators and both pump types, including consumers that also have a custom
                    // curve.
                    if ((pc is Propeller && !isPropellerPitchRatio) || pc is Generator || pc is CentrifugalPump || pc is ReciprocatingPump)
                    {
                        List<double> Xstandard = null;
                        List<double> Ystandard = null;
                        TvcDataModelHelper.SetStandardPowerLaw(pc, ref Xstandard, ref Ystandard);
                        // Only consumers without a custom curve add the standard curve's X values
                        // to the range calculation. Custom-load consumers are scaled by their
                        // custom X values instead.
                        if (!pc.IsCustomLoad)
                        {
                            XPowerList.Add(Xstandard);
                        }
                        // SetStandardPowerLaw must fill both lists with equal lengths, or the loop
                        // fails.
                        for (int j = 0; j < Xstandard.Count; j++)
                        {
                            chartPowerSpeed.Data.X[index, j] = Xstandard[j];
                            chartPowerSpeed.Data.Y[index, j] = Ystandard[j];
                        }
                        chartPowerSpeed.Series[index].Text =standardCurveKeyName;
                        index++;
                    }
                }
            }

            // Adjust the Y axis scales
            chartPowerSpeed.AxisY.LabelsFormat.Decimals = 0;
            chartPowerSpeed.AxisY.Title.Text = "Power/[kW]";

            // Set up the first x-axis
            chartPowerSpeed.AxisX.Title.Text = xAxisName;

            // If this is total load curve, add explaining labels for RPM axis.
            if (om != null)
            {
                // In total mode the X axis is retitled to make clear that speeds refer to the
                // reference speed.
                if (om.LoadCurveType == LoadCurveTypes.Total.ToString() && IsTotalLoadCurveRelevant(powerConsumers, out _))
                {
                    chartPowerSpeed.AxisX.Title.Text = "Reference speed/[RPM]";
                }
            }

            for (int serieIndex = 0; serieIndex < chartPowerSpeed.Series.Count; serieIndex++)
            {
                chartPowerSpeed.Series[serieIndex].MarkerShape = MarkerShape.None;
            }

            // Update the legend box
            chartPowerSpeed.LegendBox.Dock = DockArea.Bottom;

            // Calculate the max and min of x-axis range according to all ranges
            double tmp_max = 0;
            double tmp_min = 100000000;
            // The 5 percent padding is applied inside the loop, so each further list widens the
            // range again. Example: a single list 100–500 gives max 500 + 400 * 0.05 = 520 and min
            // 100 - (520 - 100) * 0.05 = 79, clamped at 0.
            foreach (List<double> list in XPowerList)
            {
                tmp_max = list.Max() > tmp_max ? list.Max() : tmp_max;
                tmp_min = list.Min() < tmp_min ? list.Min() : tmp_min;
                tmp_max = tmp_max + (tmp_max - tmp_min) * 0.05;
                tmp_min = tmp_min - (tmp_max - tmp_min) * 0.05;
                tmp_min = tmp_min < 0 ? 0 : tmp_min;
            }
            if (chartPowerSpeed.AxesX.Count > 0)
            {
                chartPowerSpeed.AxesX[0].Min = tmp_min;
                chartPowerSpeed.AxesX[0].Max = tmp_max;

                // Only the label decimals from the helper are applied. The range set just above is
                // kept.
                ChartFxHelper.AdjustStepAndDecimals(tmp_min, tmp_max, out double xMinStep, out double xStep, out int xScaleDecimals);
                chartPowerSpeed.AxisX.LabelsFormat.Decimals = xScaleDecimals;
            }
            #region Local Functions
            static bool ShouldSkipPowerConsumer(OperatingMode operatingMode, IPowered powered)
            {
                // Returns false, meaning keep the consumer, only when its type matches the
                // operating mode's load curve type. A propeller also needs a positive MCR speed in
                // rpm.
                if (powered is Propeller && operatingMode.LoadCurveType == LoadCurveTypes.Propeller.ToString() && powered.SpeedMCR.ConvertTo(RotationalSpeed.rpm) > 0)
                {
                    return false;
                }
                if (powered is Generator && operatingMode.LoadCurveType == LoadCurveTypes.Generator.ToString())
                {
                    return false;
                }
                if (powered is CentrifugalPump && operatingMode.LoadCurveType == LoadCurveTypes.CentrifugalPump.ToString())
                {
                    return false;
                }
                if (powered is ReciprocatingPump && operatingMode.LoadCurveType == LoadCurveTypes.ReciprocatingPump.ToString())
                {
                    return false;
                }
                return true;
            }
            static string GetCustomCurveKeyName(IPowered pc)
            {
                // Legend key for a custom curve, for example "Custom:" followed by the consumer's
                // name.
                string customCurveKeyName = "Custom:" + pc.Name;
                return customCurveKeyName;
            }
            static string GetStandardCurveKeyName(IPowered pc)
            {
                // Legend key for a standard curve. It is null for consumer types outside these
                // four, but such types never reach the standard curve branch.
                string standardCurveKeyName = null;
                if (pc is Propeller)
                {
                    standardCurveKeyName = "Propeller law" + ":" + pc.Name;
                }
                else if (pc is Generator)
                {
                    standardCurveKeyName = "Generator" + ":" + pc.Name;
                }
                else if (pc is CentrifugalPump)
                {
                    standardCurveKeyName = "Centr. pump" + ":" + pc.Name;
                }
                else if (pc is ReciprocatingPump)
                {
                    standardCurveKeyName = "Rec. pump" + ":" + pc.Name;
                }

                return standardCurveKeyName;
            }
            #endregion
        }
        /// <summary>
        /// Check if the result context is valid for exporting or displaying
        /// </summary>
        /// <param name="currentCtrl"></param>
        /// <returns></returns>
        public static bool IsValidResult(TvcResultControl currentCtrl, ResultManager resultMgr)
        {
            // Applies the same checks as SetChartResult and SetTextResult, without drawing, so
            // export and display can be refused beforehand. resultMgr must not be null. The
            // control itself serves as the result context.
            bool isValid = true;
            if (currentCtrl == null || String.IsNullOrEmpty(currentCtrl.SelectedCategory))
                return false;
            string resultCategory = ResultTypes.ResolveChartCategory(currentCtrl.SelectedCategory);
            var result = resultMgr.FindResult(resultCategory);
            if (result == null)
                return false;
            if (currentCtrl is TvcChartResultCtrl)
            {
                // A chart is valid only when both X and Y data exist, are non-empty and contain
                // only finite values.
                var data = result.GetChartResult(currentCtrl);
                if (data == null || data.YData == null || data.XData == null
                    || !IsChartDataValid(data.YData) || data.YData.Count <= 0
                     || !IsChartDataValid(data.XData) || data.XData.Count <= 0)
                {
                    isValid = false;
                }
            }
            else
            {
                var result1 = result.GetTextResult(currentCtrl);
                if (result1 == null || result1.Count <= 0)
                {
                    isValid = false;
                }
                else
                {
                    // A text result with a single block needs both a title and content. With
                    // several blocks, any content counts as valid.
                    if (result1.Count == 1 && (String.IsNullOrEmpty(result1[0].Content) || String.IsNullOrEmpty(result1[0].Title)))
                    {
                        isValid = false;
                    }
                }
            }

            return isValid;
        }

        private static int GetCount(Result result, ChartResultBlock data, int initialCount)
        {
            // Without a custom criterion, initialCount is returned unchanged. Otherwise it is Y
            // series minus criteria count, and torque or heat criteria override stress criteria
            // when both apply. Example: 7 Y series with 3 torque criteria gives 4.
            int count = initialCount;
            if (result.IsCustomAcceptanceCriteriaVibStress())
            {
                count = data.YData.Count - result.StressCriteria.Count;
            }
            if (result.IsCustomAcceptanceDampingTorque() || result.IsCustomAcceptanceVibratoryTorque() || result.IsCustomAcceptanceDissipatedHeat())
            {
                count = data.YData.Count - result.TorqueOrHeatCriteria.Count;
            }

            return count;
        }

        private static DockArea GetDockArea(string? dockAreaSetting)
        {
            // The parse is case-sensitive. Example: "Right" gives DockArea.Right, while "right",
            // null or an unknown name falls back to Bottom.
            if (Enum.TryParse(dockAreaSetting, out DockArea result))
            {
                return result;
            }
            return DockArea.Bottom;
        }
        #endregion


        #region Property

        /// <summary>
        /// Layout choices read by SetResultView. The Vertical mode stacks the chart above the text,
        /// and the Horizontal modes place the panes side by side.
        /// </summary>
        public enum ResultViewMode
        {
            ChartAndTextVertical,
            ChartAndTextHorizontal,
            ChartAndChartHorizontal,
            TextAndTextHorizontal,
            OnlyChart,
            OnlyText,
        }
        #endregion

    }
}
