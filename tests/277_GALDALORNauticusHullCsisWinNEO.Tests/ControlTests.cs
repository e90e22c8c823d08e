/*
 * Tests how the text box controls format, read and validate numbers, frame numbers and images.
 * Each numeric control is attached to a plain TextBox. Its Validating handling is driven through
 * Rejects, so no form or focus change is needed. The tests check whether input is accepted or
 * rejected, the colour a rejected box takes, and how values map to and from the text.
 */
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisWinNEO.Controls;
using Xunit;

namespace GALDALORNauticusHullCsisWinNEO277.Tests
{
    public class ControlTests
    {
        // Raises the text box's Validating event as focus leaving it would, and tells whether it was cancelled.
        private static bool Rejects(TextBox box, string text)
        {
            box.Text = text;
            var e = new CancelEventArgs();
            // OnValidating is protected on Control, so reflection calls it to run the Validating
            // handlers the control has attached to the box.
            typeof(Control).GetMethod("OnValidating", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, new object[] { e });
            return e.Cancel;
        }

        [Fact]
        public void DecimalControlFormatsAndAcceptsOnlyPositiveNumbersUnlessTold()
        {
            var box = new TextBox();
            var control = new DecimalControl(box, 3);
            control.Value = 2.5;
            // ToString("F3") follows the current culture, so the expected text matches the
            // control's formatting on any machine.
            Assert.Equal((2.5).ToString("F3"), box.Text);
            Assert.Equal(2.5, control.Value);

            Assert.False(Rejects(box, "1"));
            // By default the control rejects zero as well as negatives, so "0" is cancelled just
            // like text that isn't a number.
            Assert.True(Rejects(box, "0"));
            Assert.True(Rejects(box, "abc"));
            // The box is still salmon from the last rejected input, "abc".
            Assert.Equal(Color.Salmon, box.BackColor);

            var signed = new TextBox();
            // The control isn't kept. The assertions only need the handlers it wires onto the box.
            new DecimalControl(signed, 2, allowZeroAndNegativeNumbers: true);
            Assert.False(Rejects(signed, "-4"));
            Assert.True(Rejects(signed, "x"));

            box.Enabled = false;
            // Once the box is disabled, even unreadable text passes.
            Assert.False(Rejects(box, "abc"));
        }

        [Fact]
        public void DecimalExpressionControlShowsExactMultiplesAsFactorsOfTheConstant()
        {
            var box = new TextBox();
            var control = new DecimalExpressionControl(box, 2);
            control.SetConstant(100, "L");
            control.Value = 150;
            // 150 / 100 = 1.5 exactly, so the text shows the factor at two decimals followed by
            // the constant's suffix "L".
            Assert.Equal((1.5).ToString("F2") + "L", box.Text);
            Assert.Equal(150, control.Value, 6);

            control.Value = 150.3;
            // 150.3 / 100 = 1.503 doesn't fit two decimals, so the control falls back to the plain
            // number.
            Assert.Equal((150.3).ToString("F2"), box.Text);

            // A zero constant is refused, which keeps the later divisions by the constant defined.
            Assert.Throws<System.ArgumentException>(() => control.SetConstant(0, "B"));
            Assert.True(Rejects(box, "0"));
            // "zL" has the right suffix but no number before it, so it is rejected.
            Assert.True(Rejects(box, "zL"));
            Assert.False(Rejects(box, (0.5).ToString() + "L"));
        }

        [Fact]
        public void FrameNumberControlReadsFrameNumbersAsPositionsAndRejectsUnknownOnes()
        {
            // frame 0 at the AP, 800 mm up to frame 10, then 700 mm; positions are in mm
            var ft = new CsisFrameTable("V1");
            FrameTableDS.CFrametable tbl = csisFrameTableDSF.UpdateFrameTable(ft.DataSet, "V1", 0.0, true, true, false, "", "", "", 0.0);
            csisFrameTableDSF.NewFrameSection(ft.DataSet, tbl, "0", 800.0, 0);
            csisFrameTableDSF.NewFrameSection(ft.DataSet, tbl, "10", 700.0, 1);
            var box = new TextBox();
            var control = new FrameNumberControl(box, ft);

            box.Text = "12";
            // Frame 12 is 10 frames at 800 mm plus 2 at 700 mm: 8000 + 1400 = 9400 mm.
            Assert.Equal(9400, control.Value, 6);
            // 8000 mm is exactly frame 10, so the text the box shows for it validates again below.
            control.Value = 8000;
            Assert.Equal(8000, control.Value, 6);
            Assert.False(Rejects(box, box.Text));

            Assert.True(Rejects(box, "abc"));
            // After rejected text, Value reads 0 rather than the last good position.
            Assert.Equal(0, control.Value);
            // Empty text is rejected as well, not taken as frame 0.
            Assert.True(Rejects(box, ""));
        }

        [Fact]
        public void ImageControlSwitchesOnlyToKnownImages()
        {
            var pictureBox = new PictureBox();
            var a = new Bitmap(1, 1);
            var b = new Bitmap(2, 2);
            var control = new ImageControl(pictureBox).AddImage("a", a).AddImage("b", b);
            control.ChangeTo("b");
            Assert.Same(b, pictureBox.Image);
            // An unknown name leaves the current image in place instead of clearing it.
            control.ChangeTo("unknown");
            Assert.Same(b, pictureBox.Image);
            // Adding a second image under a name already used throws.
            Assert.Throws<System.ArgumentException>(() => control.AddImage("a", a));
        }
    }
}
