/*
 * Shows text pinned to the figure held as its first dependency, and asks that figure, by its type,
 * for the anchor point, rotation angle and text offset. UpdateVisual fills in the text and
 * measures it at natural size. It then finds an offset, either through a rotate transform or
 * through angle-based shifts, and moves the label to the anchor plus that offset. When ShowName is
 * on, the text comes from the labelled stiffener; the flag is saved to and read from XML.
 * SetStiffenerLabel adds the label to the drawing or removes it as its content becomes non-empty
 * or empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml;
using System.Xml.Linq;
using DynamicGeometry;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public class GrLabel : LabelWithOffset
    {
        /// <summary>
        /// When set, the text is turned by a render transform and the offset comes only from the
        /// anchor figure. When clear, the text stays upright and is shifted according to the parent
        /// angle.
        /// </summary>
        public bool DoRotateText;

        private bool _showName;

        public GrLabel()
        {
            TextBlock.FontSize = 8;
        }

        /// <summary>
        /// Angle in degrees, and the first type match wins. An ice region gives 90 only while
        /// rotation is on; unknown figures give 0.
        /// </summary>
        private double ParentAngle()
        {
            if (mDependencies[0] is GrStiffener)
            {
                return ((GrStiffener)mDependencies[0]).Angle;
            }
            var figureWithAngle = mDependencies[0] as IStiffenerLabelDisplay;
            if (figureWithAngle != null)
                return figureWithAngle.Angle;
            if (mDependencies[0] is GrIceRegion)
            {
                if (DoRotateText == false)
                {
                    return 0.0;
                }
                return 90.0;
            }
            return 0;
        }

        /// <summary>
        /// Plates return half the text size and ignore dx and dy. The rotated plate-stiffener case
        /// first passes the size through the current render transform, so the halves follow the
        /// turned box. Any figure without a rule keeps (dx, dy).
        /// </summary>
        private Point GetOffset(double dx, double dy, double width, double height)
        {
            if (mDependencies[0] is GrTrvPlate)
            {
                var halfWidth = ToLogical(width/2);
                var halfHeight = ToLogical(height/2);
                return new Point(halfWidth, halfHeight);
            }
            if (mDependencies[0] is GrTrvPlateStiffener)
            {
                if (DoRotateText)
                {
                    var transformMatrix = shape.RenderTransform.Value;
                    var res = transformMatrix.Transform(new Point(width, height));
                    var halfWidth = ToLogical(res.X/2);
                    var halfHeight = ToLogical(res.Y/2);
                    return new Point(halfWidth, halfHeight);
                }
                else
                {
                    var halfWidth = ToLogical(width/2);
                    var halfHeight = ToLogical(height/2);
                    return new Point(halfWidth, halfHeight);
                }
            }
            if (mDependencies[0] is GrLabelRectangle)
            {
                return ((GrLabelRectangle)mDependencies[0]).GetOffset(this, dx, dy, width, height);
            }
            if (mDependencies[0] is GrCoordinateCross)
            {
                return ((GrCoordinateCross)mDependencies[0]).GetOffset(this, dx, dy, width, height);
            }
            if (mDependencies[0] is GrWaterLine)
            {
                return ((GrWaterLine)mDependencies[0]).GetOffset(dx, dy, height);
            }
            if (mDependencies[0] is GrIceRegion)
            {
                return ((GrIceRegion)mDependencies[0]).GetOffset(dx, dy, width, height);
            }
            return new Point(dx, dy);
        }

        /// <summary>
        /// The distance from the anchor becomes Offset, clipped to a logical length of 100, so a
        /// drag cannot pull the label further from its figure.
        /// </summary>
        public override void MoveToCore(Point newPosition)
        {
            var delta = newPosition.Minus(Point(0));
            delta = delta.TrimToMaxLength(ToLogical(100));
            Offset = delta;
            base.MoveToCore(newPosition);
        }

        protected override int DefaultZOrder()
        {
            return 80;
        }

        /// <summary>
        /// Stiffeners give their Position, and rectangles, crosses and waterlines their own
        /// position rule; any other figure gives its Center.
        /// </summary>
        public override Point Point(int index)
        {
            var stiffener = mDependencies[index] as GrStiffener;
            if (stiffener != null)
            {
                return stiffener.Position;
            }
            var stiffener2D = mDependencies[index] as GrStiffener2D;
            if (stiffener2D != null)
            {
                return stiffener2D.Position;
            }
            var rectangle = mDependencies[index] as GrLabelRectangle;
            if (rectangle != null)
            {
                return rectangle.GetPosition(this);
            }
            var crossFigure = mDependencies[index] as GrCoordinateCross;
            if (crossFigure != null)
            {
                return crossFigure.GetPosition(this);
            }
            var grWaterLine = mDependencies[index] as GrWaterLine;
            if (grWaterLine != null)
            {
                return grWaterLine.GetPosition();
            }
            
            return mDependencies[index].Center;
        }

        public override void UpdateVisual()
        {
            if (mDependencies.IsEmpty())
            {
                return;
            }
            if (DoRotateText)
            {
                //We draw the text first so that we know the size of the text.
                UpdateText();
                // Measuring with no size limit gives the natural text size, which both the
                // rotation and the offset need.
                TextBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                shape.RenderTransform = GrLabelWithLeaderLine.RotateText(TextBlock.DesiredSize.Height,
                                                                         TextBlock.DesiredSize.Width,
                                                                         ParentAngle(), true);
                // With dx and dy at zero, the offset comes entirely from the anchor figure's
                // GetOffset.
                double dx = 0, dy = 0;
                Offset = GetOffset(dx, dy,
                                   TextBlock.DesiredSize.Width,
                                   TextBlock.DesiredSize.Height);
                var p = Point(0);
                MoveToCore(p.Plus(Offset));
                base.UpdateVisual();
            }
            else
            {
                //We draw the text first so that we know the size of the text.
                UpdateText();

                {
                    //resetting the transform, since the label may still carry a rotation from an earlier update.
                    shape.RenderTransform = System.Windows.Media.Transform.Identity;
                    var currentPosition = Point(0);
                    if (!Text.IsEmpty())
                    {
                        // For a parent angle of 90 this angle is 0, so sin is 0 and cos is 1: dx
                        // stays minus half the width and dy becomes 0. For a parent angle of 0,
                        // sin is -1 and cos is 0: dx becomes minus the full width minus the cursor
                        // tolerance, and dy stays half the height.
                        var angle = (ParentAngle() - 90) / 180.0 * System.Math.PI;
                        TextBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                        double dx = ToLogical(-TextBlock.DesiredSize.Width / 2);
                        var cursorTolerance = ToLogical(DynamicGeometry.Math.CursorTolerance);
                        double dy = ToLogical(TextBlock.DesiredSize.Height / 2);
                        if (drawing.CoordinateSystem.IsFlipX)
                        {
                            // With X flipped, the half-width term changes sign. At a parent angle
                            // of 0, dx then reduces to minus the cursor tolerance.
                            dx = -dx - (dx - cursorTolerance)*System.Math.Sin(angle);
                        }
                        else
                        {
                            dx = dx - (dx - cursorTolerance)*System.Math.Sin(angle);
                        }
                         dy =  dy - dy*System.Math.Cos(angle);

                        {
                            Offset = GetOffset(dx, dy,
                                               TextBlock.DesiredSize.Width, TextBlock.DesiredSize.Height);
                        }
                        MoveToCore(currentPosition.Plus(Offset));
                        base.UpdateVisual();
                    }
                    else
                    {
                        // With no text there is nothing to measure, so the stored Offset is
                        // reused.
                        MoveToCore(currentPosition.Plus(Offset));
                        base.UpdateVisual();
                    }
                }

           }
        }

        /// <summary>
        /// Does nothing while ShowName is off. Otherwise a GrStiffener supplies its model name and
        /// an IStiffenerLabelDisplay its default content. Any other figure keeps its text, or gets
        /// "?" when that text is blank.
        /// </summary>
        private void UpdateText()
        {
            if (ShowName)
            {
                var grStiffener = mDependencies[0] as GrStiffener;
                if (grStiffener != null)
                {
                    Text = grStiffener.mStiffener.Name;
                }
                else
                {
                    var grStiffenerWithAngle = mDependencies[0] as IStiffenerLabelDisplay;
                    if (grStiffenerWithAngle != null)
                    {
                        Text = grStiffenerWithAngle.DefaultLabelContent;
                    }
                    else
                    {
                        if (string.IsNullOrWhiteSpace(Text))
                        {
                            Text = "?";
                        }
                    }

                }
            }
        }

        [PropertyGridVisible(false)]
        public override string Text
        {
            get { return base.Text; }
        }

        [PropertyGridVisible(false)]
        public bool ShowName
        {
            get { return _showName; }
            set
            {
                // The setter redraws at once, which also reloads the text.
                _showName = value;
                UpdateVisual();
            }
        }

        public override void ReadXml(XElement element)
        {
            base.ReadXml(element);
            // A missing attribute reads as true. The field is set directly, so only the text is
            // refreshed and no redraw runs.
            _showName = element.ReadBool("ShowName", true);
            UpdateText();
        }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            writer.WriteAttributeBool("ShowName", ShowName);
        }


        [PropertyGridVisible]
        [PropertyGridName("Show name")]
        public bool ShowNameDisplay
        {
            get { return ShowName; }
            set
            {
                // Writes to the first dependency's ShowName, not the label's own flag; the getter
                // reads the label's flag. ElementAt(0) needs at least one dependency.
                var grStiffener = Dependencies.ElementAt(0) as PointBase;
                if (grStiffener != null)
                {
                    grStiffener.ShowName = value;
                }
            }
        }
        /// <summary>
        /// Empty content removes the label from the drawing. Otherwise a label whose text is still
        /// empty is added, so a removed label returns when content comes back. ShowName is set last
        /// because its setter redraws using the text and rotation flag set just before.
        /// </summary>
        public void SetStiffenerLabel(string content, bool rotateText, bool showName)
        {
            if (content == string.Empty)
            {
                Drawing.Figures.Remove(this);
            }
            else if (this.Text == string.Empty)
            {
                Drawing.Figures.Add(this);
            }
            Text = content;
            DoRotateText = rotateText;
            ShowName = showName;
        }
    }
}
