/*
 * Shared helpers for the gear rating windows: text constants for messages, labels and tooltips, a
 * check that shows a warning box when core hardness and tensile strength disagree, and layout
 * methods that place controls in a label column followed by pinion and wheel columns. The layout
 * methods share the static fields PinionLeft and WheelLeft. Both start at 0, so
 * RecalculateLocations or ResetLocations must run before PositionObject or PositionRadios, or
 * every column collapses to the far left. CursorKeeper swaps the current cursor and puts the old
 * one back when disposed.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using ChartFX.WinForms;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.GearRating.Model;

namespace GALDALOR.NMCP.GearRating.Win
{
    public class Common
    {
        public static string ISO10300 = "ISO 10300";
        public static string ISO6336 = "ISO 6336";
        public static string MelvenixCG0036 = "MELVENIX CG-0036";

        /// <summary>
        /// Each mismatch message ends in CRLF so that several warnings can be joined into one
        /// message box text, as CheckCoreHardnessAndTensileStrength does with sWarn.
        /// </summary>
        public static string MismatchSurHardness2TensileStrength = "Mismatch between Surface hardness and Tensile strength! Tensile = (1 ± 0.05)*(3.4 Vickers - 64.3)\r\n";
        public static string MismatchCoreHardness2TensileStrength = "Mismatch between Core hardness and Tensile strength! Tensile = (1 ± 0.05)*(3.4 Vickers - 64.3)\r\n";
        public static string YieldStrengthOutRange = "Yield strength outside normal range! (0.7 - 0.9 * Tensile strength)\r\n";
        public static string HvMinOutRange = "Min. hardness of transition zone HV_min is outside normal range!\r\nNormal range is between minimum core hardness HV and 0,7 times HV\r\n";

        public static string Iso10300WithoutMELVENIXClass = "The surface durability and tooth bending strength calculations are based on the standard ISO 10300:2014 Edition Method B1.";
        public static string Iso10300WithOBBEBEXClass = "The surface durability and tooth bending strength calculations are based on the standard ISO 10300:2014 Edition Method B1 and MELVENIX Class requirements.";
        /// <summary>
        /// The {0} format item is filled with a standard name via string.Format; the ISO 10300
        /// sentences above have no format item and are used as they are.
        /// </summary>
        public static string Iso6336ObbebexUnchecked = "The surface durability and tooth bending strength calculations are based on the standard {0} Method B.";
        public static string Iso6336AndObbebexChecked = "The surface durability and tooth bending strength calculations are based on the standard {0} Method B and MELVENIX Class requirements.";
        public static string IsoStandardScuffing = "The scuffing calculation is according to ISO6336-20:2017-11 Edition 'Flash temperature method'.";
        public static string ObbebexStandard = "The results are based on MELVENIX CG-0036:2021-08";

        public static string CaseHardeningDepthDescription = "Case depth is defined as the distance from the surface \n" +
                                                             "to a point at which the hardness number is 550 HV or 52 HRC.\n" +
                                                             "\n" +
                                                             "Minimum and maximum limits shall be shown on the drawing. When \n" +
                                                             "specifying case depth, note that the \"optimum\" values for bending \n" +
                                                             "and surface load capacity are not the same.";

        public static string NitridingHardeningDepthDescription = "The effective nitride hardening depth is defined as the distance from \n" +
                                                                  "the surface to a point at which the hardness number is 400 HV or 40,8 HRC.\n" +
                                                                  "If the core hardness exceeds 380 HV, core hardness +50 HV may be applied.";

        public static string PeakApplicationFactorTooltip = "Ratio between temporary occasional peak overload torque and nominal rated torque, (eg.: peak loads due to start/stop or clutching). It is used in scuffing calculation.\n";

        /// <summary>
        /// sWarn lets the caller pass warnings gathered earlier; the mismatch text is appended to
        /// it, and one message box shows the whole text. A caller's warning is shown even when the
        /// hardness check itself is skipped.
        /// </summary>
        public static void CheckCoreHardnessAndTensileStrength(double coreHardness, double tensileStrength, string sWarn = "")
        {
            // A zero or negative value is taken as not entered, so no mismatch is reported for it.
            if (coreHardness > 0 && tensileStrength > 0)
            {
                if (!ConversionUtility.CoreAndTensileOk(coreHardness, tensileStrength))
                {
                    sWarn += MismatchCoreHardness2TensileStrength;
                }
            }

            // An empty text means nothing to report, so no box appears.
            if (sWarn != "")
            {
                MessageBox.Show(sWarn);
            }
        }


        #region RecalculateLocations

        /// <summary>
        /// Fixed left edge of the label column; every layout method that takes no x puts its first
        /// control here.
        /// </summary>
        private static int LabelLeft = 3;
        /// <summary>
        /// Left edges of the pinion and wheel columns, written only by RecalculateLocations and
        /// ResetLocations.
        /// </summary>
        private static int PinionLeft = 0;
        private static int WheelLeft = 0;
        /// <summary>
        /// Horizontal space between the widest label and the pinion column.
        /// </summary>
        private static int ColumnGap = 30;
        private static int RowGap = 3;
        /// <summary>
        /// Width set aside for the pinion column; with PWGap it fixes how far the wheel column sits
        /// to the right of the pinion column.
        /// </summary>
        private static int TxtWidth = 100;
        private static int PWGap = 80;

        /// <summary>
        /// Midpoint between the two columns, for a control shared by pinion and wheel: with the
        /// fixed layout, (522 + 670) / 2 = 596.
        /// </summary>
        private static int MiddleColumnLeft => (PinionLeft + WheelLeft) / 2;

        /// <summary>
        /// Places the pinion column just past the widest label, and the wheel column a fixed
        /// distance after it. Example: a widest label of 200 and offset 0 give PinionLeft = 3 + 200
        /// + 30 = 233 and WheelLeft = 233 + 100 + 80 = 413. With an empty array, max stays 0 and
        /// PinionLeft becomes 33 + offset.
        /// </summary>
        public static void RecalculateLocations(Control[] labels, int offset = 0)
        {
            ResetLocations(false);
            int max = 0;
            foreach (Control ctrl in labels)
            {
                int width = 0;
                // NMCPLabel supplies its own measured width; any other control has its Text
                // measured with its Font.
                if (ctrl is NMCPLabel)
                {
                    width = (ctrl as NMCPLabel)!.MeasuredWidth;
                }
                else
                {
                    width = MeasureTextWidth(ctrl.Text, ctrl.Font);
                }

                if (width > max) max = width;
            }

            PinionLeft = LabelLeft + max + ColumnGap + offset;
            WheelLeft = PinionLeft + TxtWidth + PWGap;
        }

        /// <summary>
        /// force = true restores the fixed columns at 522 and 670; false collapses both columns
        /// onto LabelLeft.
        /// </summary>
        public static void ResetLocations(bool force = true)
        {
            if (force)
            {
                PinionLeft = 522;
                WheelLeft = 670;
            }
            else
            {
                PinionLeft = LabelLeft;
                WheelLeft = LabelLeft;
            }
        }

        #endregion RecalculateLocations

        /// <summary>
        /// Every placement method adds RowGap to y, makes the control visible and skips a null
        /// argument, so callers can leave a slot empty.
        /// </summary>
        public static void PositionObject(Control obj, int y)
        {
            if (obj != null)
            {
                obj.Location = new Point(LabelLeft, y + RowGap);
                obj.Visible = true;
            }
        }

        /// <summary>
        /// The second control goes at the midpoint between the columns. It is brought to the front
        /// so that it draws above controls it overlaps.
        /// </summary>
        public static void PositionObject(Control obj1, Control obj2, int y)
        {
            if (obj1 != null)
            {
                obj1.Location = new Point(LabelLeft, y + RowGap);
                obj1.Visible = true;
            }

            if (obj2 != null)
            {
                obj2.Location = new Point(MiddleColumnLeft, y + RowGap);
                obj2.Visible = true;
                obj2.BringToFront();
            }
        }

        public static void PositionObject(Control obj1, Control obj2, Control obj3, int y)
        {
            if (obj1 != null)
            {
                obj1.Location = new Point(LabelLeft, y + RowGap);
                obj1.Visible = true;
            }

            if (obj2 != null)
            {
                obj2.Location = new Point(PinionLeft, y + RowGap);
                obj2.Visible = true;
                obj2.BringToFront();
            }

            if (obj3 != null)
            {
                obj3.Location = new Point(WheelLeft, y + RowGap);
                obj3.Visible = true;
                obj3.BringToFront();
            }
        }

        /// <summary>
        /// Right-aligns rb1 so that its measured text ends 20 px before the pinion column. Example:
        /// PinionLeft 233 and text width 50 give x = 163. rb2 is placed 40 px left of the wheel
        /// column.
        /// </summary>
        public static void PositionRadios(RadioButton rb1, RadioButton rb2, int y)
        {
            if (rb1 != null)
            {
                int pinionLeft = PinionLeft - MeasureTextWidth(rb1.Text, rb1.Font) - 20;
                rb1.Location = new Point(pinionLeft, y + RowGap);
                rb1.Visible = true;
                rb1.BringToFront();
            }

            if (rb2 != null)
            {
                int rbWidth = WheelLeft - 40;
                // A radio button with no text is moved down 2 px.
                if (string.IsNullOrEmpty(rb2.Text))
                {
                    rb2.Location = new Point(rbWidth, y + RowGap + 2);
                }
                else
                {
                    rb2.Location = new Point(rbWidth, y + RowGap);
                }

                rb2.Visible = true;
            }
        }

        /// <summary>
        /// Right-aligns obj2 so that it ends at the middle column, but never starts left of
        /// LabelLeft. Example: middle 596 and width 120 give x = 476.
        /// </summary>
        public static void PositionObject(Control obj1, Control obj2, Control obj3, int y, bool alignRight)
        {
            if (obj1 != null)
            {
                obj1.Location = new Point(LabelLeft, y + RowGap);
                obj1.Visible = true;
            }

            if (obj2 != null)
            {
                obj2.Location = new Point(Math.Max(LabelLeft, MiddleColumnLeft - obj2.Width), y + RowGap);
                obj2.Visible = true;
                obj2.BringToFront();
            }

            if (obj3 != null)
            {
                obj3.Location = new Point(WheelLeft, y + RowGap);
                obj3.Visible = true;
                obj3.BringToFront();
            }
        }

        /// <summary>
        /// Like the three-control layout, with a fourth control after the wheel column.
        /// </summary>
        public static void PositionObject(Control obj1, Control obj2, Control obj3, Control obj4, int y)
        {
            if (obj1 != null)
            {
                obj1.Location = new Point(LabelLeft, y + RowGap);
                obj1.Visible = true;
            }

            if (obj2 != null)
            {
                obj2.Location = new Point(PinionLeft, y + RowGap);
                obj2.Visible = true;
                obj2.BringToFront();
            }

            if (obj3 != null)
            {
                obj3.Location = new Point(WheelLeft, y + RowGap);
                obj3.Visible = true;
                obj3.BringToFront();
            }

            if (obj4 != null)
            {
                // obj4 follows obj3 plus ColumnGap and 10 more pixels, for example 413 + 100 + 40
                // = 553; without obj3 it goes 200 px past the wheel column. It sits one pixel
                // higher than the others.
                obj4.Location = new Point(WheelLeft + (obj3 == null ? 200 : obj3.Width + ColumnGap + 10), y + RowGap - 1);
                obj4.Visible = true;
                obj4.BringToFront();
            }
        }

        /// <summary>
        /// Uses the caller's x instead of any column position.
        /// </summary>
        public static void PositionObject(Control obj, int x, int y)
        {
            if (obj != null)
            {
                obj.Location = new Point(x, y + RowGap);
                obj.Visible = true;
            }
        }

        /// <summary>
        /// The first control uses the caller's x; the second goes at the middle column.
        /// </summary>
        public static void PositionObject(Control obj1, Control obj2, int x, int y)
        {
            if (obj1 != null)
            {
                obj1.Location = new Point(x, y + RowGap);
                obj1.Visible = true;
            }

            if (obj2 != null)
            {
                obj2.Location = new Point(MiddleColumnLeft, y + RowGap);
                obj2.Visible = true;
                obj2.BringToFront();
            }
        }

        /// <summary>
        /// arrange the position of tree components in one line
        /// as [obj1]        [obj2]      [obj3]
        /// </summary>
        /// <param name="obj1"></param>
        /// <param name="obj2"></param>
        /// <param name="obj3"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public static void PositionObject(Control obj1, Control obj2, Control obj3, int x, int y)
        {
            // Only the first control takes the given x; the other two still follow the shared
            // pinion and wheel columns.
            if (obj1 != null)
            {
                obj1.Location = new Point(x, y + RowGap);
                obj1.Visible = true;
            }

            if (obj2 != null)
            {
                obj2.Location = new Point(PinionLeft, y + RowGap);
                obj2.Visible = true;
                obj2.BringToFront();
            }

            if (obj3 != null)
            {
                obj3.Location = new Point(WheelLeft, y + RowGap);
                obj3.Visible = true;
                obj3.BringToFront();
            }
        }

        public static int MeasureTextWidth(string text, Font font)
        {
            // The rendered width is multiplied by the ControlHelper scaling factor and truncated
            // to an int.
            return (int)(TextRenderer.MeasureText(text, font).Width * ControlHelper.GetScalingSize());
        }

        public static int MeasureTextHeight(string text, Font font)
        {
            // The text is not used; only the font's line height is scaled.
            return ControlHelper.GetScaledValue(font.Height);
        }

        public static int GetRadioButtonGlyphWidth(RadioButton radioButton)
        {
            // Measures the unchecked radio glyph with the control's own Graphics, which the using
            // block disposes, then scales it like the text widths.
            using (Graphics g = radioButton.CreateGraphics())
            {
                Size size = RadioButtonRenderer.GetGlyphSize(g,
                    System.Windows.Forms.VisualStyles.RadioButtonState.UncheckedNormal);
                return (int)(size.Width * ControlHelper.GetScalingSize());
            }
        }
    }

    /// <summary>
    /// Meant for a using block: the cursor changes when the object is built and reverts on Dispose,
    /// even if the block throws.
    /// </summary>
    internal class CursorKeeper : IDisposable
    {
        private readonly Cursor _originalCursor;

        public CursorKeeper(Cursor newCursor)
        {
            // The current cursor must be saved before it is replaced, or Dispose would restore the
            // new one.
            _originalCursor = Cursor.Current;
            Cursor.Current = newCursor;
        }

        public void Dispose()
        {
            Cursor.Current = _originalCursor;
        }
    }
}
