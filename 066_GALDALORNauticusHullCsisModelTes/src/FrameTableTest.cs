/*
 * Tests how CsisFrameTable converts between frame strings such as "#34+23" and longitudinal
 * positions, in both directions. Each test builds an in-memory table with one of the private
 * factory methods. These add frame sections through csisFrameTableDSF and then generate the sorted
 * section index. The table then goes to the TestFrameString, FailFrameString or
 * TestGetClosestFrame helpers, which fail the test through NUnit asserts. The expected values fix
 * frame spacings, tie rounding and offset direction for tables numbered from the aft or the
 * forward end, and for lengthened tables with lettered or comma-numbered extra frames.
 */
using System;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using NUnit.Framework;

namespace GALDALOR.Nauticus.Hull.CsisModel.Test
{
    /// <summary>
    /// Class with methods for CsisFrameTable unit testing.
    /// </summary>
    /// <date>2012-10-24 Created.</date>
    /// <remarks>
    /// NUnit version 2.5.7.10213
    /// </remarks>
    [TestFixture]
    public class FrameTableTest
    {
        #region Test methods
        /// <summary>
        /// Test parsing string to xpos of normal frame table from AP. 
        /// </summary>
        /// <date>2012-10-24 Created.</date>
        [Test]
        [Description("Create new frame table from scratch.")]
        public void Test01_TryEvaluateXPosString()
        {
            Console.WriteLine("Test normal frame table from AP.");
            CsisFrameTable ft = NewFrameTable();

            // Test02 uses the same strings, so both numbering directions must accept this syntax:
            // negative frames, plain frames, and signed offsets with a '.' decimal part.
            TestFrameString(ft, "#-1");
            TestFrameString(ft, "#1");
            TestFrameString(ft, "#34");

            TestFrameString(ft, "#34+23");
            TestFrameString(ft, "#34-23");
            TestFrameString(ft, "#34-23.5");
            // The comma form is rejected here even though "#34-23.5" is accepted. In a lengthened
            // table, as in Test04, a comma introduces an extra frame number, but this table is not
            // lengthened.
            FailFrameString(ft, "#34-23,5");
            FailFrameString(ft, "#34+a"); // Non existent frame
            FailFrameString(ft, "#34+10a"); // Non existent frame
            FailFrameString(ft, "#34+10*a"); // Non existent frame
            FailFrameString(ft, "#34+a"); // Non existent frame
        }

        [Test]
        public void Test02_TryEvaluateXPosString_fromFP()
        {
            Console.WriteLine("Test frame table from FP.");
            // NewFrameTableFromForeP places frame 0 at the forward end, so the same strings as in
            // Test01 resolve to other positions.
            CsisFrameTable ft = NewFrameTableFromForeP();

            TestFrameString(ft, "#-1");
            TestFrameString(ft, "#1");
            TestFrameString(ft, "#34");

            TestFrameString(ft, "#34+23");
            TestFrameString(ft, "#34-23");
            TestFrameString(ft, "#34-23.5");
            FailFrameString(ft, "#34-23,5");
            FailFrameString(ft, "#34+a"); // Non existent frame
            FailFrameString(ft, "#34+10a"); // Non existent frame
            FailFrameString(ft, "#34+10*a"); // Non existent frame
            FailFrameString(ft, "#34+a"); // Non existent frame
        }

        /// <summary>
        /// Test parsing string to xpos of frame table with a,b,c,d,e special frames. 
        /// </summary>
        /// <date>2012-10-24 Created.</date>
        [Test]
        public void Test03_Lengthened_abcde()
        {
            CsisFrameTable ft = NewFrameTableLengthened_abcde();

            // Frame 10 is this table's mExFrameFromFrame, so suffixes from mExFrameFirstNo "a" to
            // mExFrameLastNo "e" are valid after it, with or without an offset.
            TestFrameString(ft, "#10");
            TestFrameString(ft, "#10a");
            TestFrameString(ft, "#10b");
            TestFrameString(ft, "#10c");
            TestFrameString(ft, "#10d");
            TestFrameString(ft, "#10d+23");
            TestFrameString(ft, "#10d-23");

            TestFrameString(ft, "#10e");
            TestFrameString(ft, "#11");

            // "f" lies past mExFrameLastNo "e".
            FailFrameString(ft, "#10f");  // Not an existing frame
        }

        /// <summary>
        /// Test parsing string to xpos of frame table with ,1,2,3,4,5 special frames. 
        /// </summary>
        /// <date>2012-10-24 Created.</date>
        [Test]
        public void Test04_Lengthened_12345()
        {
            CsisFrameTable ft = NewFrameTableLengthened_12345();

            TestFrameString(ft, "#10");
            TestFrameString(ft, "#10,1");
            TestFrameString(ft, "#10,2");
            TestFrameString(ft, "#10,3");
            TestFrameString(ft, "#10,4");
            TestFrameString(ft, "#10,4+23");
            TestFrameString(ft, "#10,4-23");

            TestFrameString(ft, "#10,5");
            TestFrameString(ft, "#11");

            // "#10,0" and "#10,6" fall outside the range from mExFrameFirstNo "1" to
            // mExFrameLastNo "5".
            FailFrameString(ft, "#10,0"); // Not an existing frame
            FailFrameString(ft, "#10,6"); // Not an existing frame
        }

        /// <summary>
        /// Test get closest frame using xpos.
        /// </summary>
        /// <date>2012-10-24 Created.</date>
        [Test]
        public void Test05_GetClosestFrame()
        {
            CsisFrameTable ft = NewFrameTable();

            // The expected values trace this layout: frame 0 sits at x 0, frames from 0 on are
            // 1000 apart (frame 1 at 1000, frame 34 at 34000), and frames aft of 0 are 500 apart
            // (frame -1 at -500). -250 is the midpoint of #-1 and #0 and is expected as #-1, the
            // lower number, while -249 already gives #0.
            TestGetClosestFrame(ft, -501, "#-1");
            TestGetClosestFrame(ft, -251, "#-1");
            TestGetClosestFrame(ft, -250, "#-1");
            TestGetClosestFrame(ft, -249, "#0");

            // 900 and 1100 lie 100 on either side of frame 1. 1501 is 1 past the 1500 midpoint
            // between frames 1 and 2, so it gives #2.
            TestGetClosestFrame(ft, 900, "#1");
            TestGetClosestFrame(ft, 1100, "#1");
            TestGetClosestFrame(ft, 1501, "#2");

            TestGetClosestFrame(ft, 33976, "#34");

            TestGetClosestFrame(ft, 34600, "#35");

            // With the string overload, "#-1+250" and "#0-250" both mean x -250, the tie point
            // above, so both must give #-1. "#-1+300" is -200 and gives #0.
            TestGetClosestFrame(ft, "#-1", "#-1");
            TestGetClosestFrame(ft, "#-1+250", "#-1");
            TestGetClosestFrame(ft, "#0-250", "#-1");
            TestGetClosestFrame(ft, "#-1+300", "#0");
        }

        /// <summary>
        /// Test get closest frame using xpos for table from FP.
        /// </summary>
        /// <date>2012-10-24 Created.</date>
        [Test]
        public void Test06_GetClosestFrame_FP()
        {
            CsisFrameTable ft = NewFrameTableFromForeP();

            // Trace: frame 0 lies at x 120000 (ShipLbp 120 times 1000) and numbers rise toward
            // smaller x. Frame 100 is at 20000; beyond it frames are 500 apart, so frame 140 is at
            // 0 and 141 at -500. -250 ties 140 and 141 and is expected as #140, again the lower
            // frame number.
            TestGetClosestFrame(ft, -501, "#141");
            TestGetClosestFrame(ft, -251, "#141");
            TestGetClosestFrame(ft, -250, "#140");
            TestGetClosestFrame(ft, -249, "#140");

            TestGetClosestFrame(ft, 900, "#138");
            TestGetClosestFrame(ft, 1100, "#138");
            TestGetClosestFrame(ft, 1501, "#137");

            // Frame 86 is at 120000 - 86 × 1000 = 34000, so 33976 gives #86. 34600 is nearer to
            // 35000, which is frame 85.
            TestGetClosestFrame(ft, 33976, "#86");

            TestGetClosestFrame(ft, 34600, "#85");

            // Frame -1 lies 500 beyond frame 0, at 120500, so 120250 is the tie and gives #-1.
            // 119400 is 400 from frame 1 (119000) and 600 from frame 0, so it gives #1. 119500 is
            // the tie between them and gives #0.
            TestGetClosestFrame(ft, 120251, "#-1");
            TestGetClosestFrame(ft, 120250, "#-1");
            TestGetClosestFrame(ft, 120249, "#0");
            TestGetClosestFrame(ft, 119400, "#1");
            TestGetClosestFrame(ft, 119500, "#0");

            // Offsets follow frame numbering, not x. "#-1+250" and "#0-250" are both x 120250 and
            // are expected as #-1. "#-1+300" is 120200 and gives #0.
            TestGetClosestFrame(ft, "#-1", "#-1");
            TestGetClosestFrame(ft, "#-1+250", "#-1");
            TestGetClosestFrame(ft, "#0-250", "#-1");  // Rounding
            TestGetClosestFrame(ft, "#-1+300", "#0");
        }

        /// <summary>
        /// Test get closest frame using xpos for lenthened table with a,b,c,d,e special frames.
        /// </summary>
        /// <date>2012-10-24 Created.</date>
        [Test]
        public void Test07_GetClosestFrame_Lengthened()
        {
            CsisFrameTable ft = NewFrameTableLengthened_abcde();

            // These fix where positions near frame 10 and its extra frames a to e round to; 10549
            // and 10550 must both still give #10a. The string cases check that a small offset
            // keeps the extra frame and a larger one moves to the next.
            TestGetClosestFrame(ft, 10000, "#10");
            TestGetClosestFrame(ft, 10200, "#10");

            TestGetClosestFrame(ft, 10400, "#10a");
            TestGetClosestFrame(ft, 10500, "#10a");
            TestGetClosestFrame(ft, 10549, "#10a");
            TestGetClosestFrame(ft, 10550, "#10a");

            TestGetClosestFrame(ft, 10849, "#10d");

            TestGetClosestFrame(ft, 11400, "#11");

            TestGetClosestFrame(ft, "#10b", "#10b");
            TestGetClosestFrame(ft, "#10b+10", "#10b");
            TestGetClosestFrame(ft, "#10b+60", "#10c");
            TestGetClosestFrame(ft, "#10e+300", "#11");
        }
        /// <summary>
        /// Test checksum .
        /// </summary>
        /// <date>2014-03-24 Created.</date>
        [Test]
        [Description("Create new frame table from scratch.")]
        public void Test08_CheckSum()
        {
            Console.WriteLine("Test checksum for normal frame table from AP.");
            CsisFrameTable ft = NewFrameTable();
            // CheckSum is expected to return a 32-character string. CheckSumSame must then report
            // a match for the checksum of the same unchanged table.
            var checkSum= ft.CheckSum();
            Assert.That(checkSum.Length, Is.EqualTo(32), "Checksum");
            Assert.That(ft.CheckSumSame(checkSum), Is.True, "Are same");
        }

        /// <summary>
        /// Test Frametable: GetFramePosAftAndFwdOfPos returns wrong values.
        /// </summary>
        /// <date>2015-08-06 Created.</date>
        [Test]
        [Description("Create new frame table from scratch.")]
        public void Test09_GetFramePosAftAndFwdOfPos()
        {
            Console.WriteLine("Test checksum for normal frame table from AP.");
            // The expected numbers show frames up to 49 at 800 spacing and frames from 49 on at
            // 955. That puts frame 49 at 39200 and frame 171 at 39200 + 122 × 955 = 155710.
            CsisFrameTable ft = new CsisFrameTable("MT_FrameTable");
            ft.CFrametable.mFrame0AP = true;
            ft.CFrametable.mFrame0Fwd = false;
            ft.CFrametable.mFrame0Offset = 0;
            ft.CFrametable.mIsLengthened = false;
            csisFrameTableDSF.NewFrameSection(ft.DataSet, ft.CFrametable, "Stern", 800, 0);
            csisFrameTableDSF.NewFrameSection(ft.DataSet, ft.CFrametable, "49", 955, 1);
            csisFrameTableDSF.NewFrameSection(ft.DataSet, ft.CFrametable, "300", 800, 2);
            csisFrameTableDSF.GenerateSortedFrameSectionIndex(ft.CFrametable.GetCFrameSectionRows(), ft.CFrametable.mFrame0AP);


            // 156187 lies 477 past frame 171 (155710) and 478 before frame 172 (156665). So the
            // closest frame is #171 and the exact position is "#171+477".
            double xpos = 156187;

            var closestFrame = ft.GetClosestFrame(xpos);
            var exactFrame = ft.GetFrameNoAtPos(xpos);

            double xPosFrameAft;
            double xPosFrameFwd;
            ft.GetFramePosAftAndFwdOfPos(xpos, out xPosFrameAft, out xPosFrameFwd);


            Assert.That(closestFrame, Is.EqualTo("#171"), "Closest frame");
            Assert.That(exactFrame, Is.EqualTo("#171+477"), "Exact frame position");
            Assert.That(xPosFrameAft, Is.EqualTo(155710), "xPosFrameAft");
            Assert.That(xPosFrameFwd, Is.EqualTo(156665), "xPosFrameFwd");
            //Test again for xPosFrameFwd as input
            ft.GetFramePosAftAndFwdOfPos(xPosFrameFwd, out xPosFrameAft, out xPosFrameFwd);
            // Given a position exactly on frame 172 (156665), aft stays at frame 171 and forward
            // moves to frame 173 at 157620. A position on a frame is therefore never returned as
            // its own aft or forward frame.
            Assert.That(xPosFrameAft, Is.EqualTo(155710), "xPosFrameAft");
            Assert.That(xPosFrameFwd, Is.EqualTo(157620), "xPosFrameFwd");


        }
        #endregion Test methods

        #region Private methods
        /// <summary>
        /// Check that the result string can be evaluated.
        /// </summary>
        /// <param name="ft"></param>
        /// <param name="str"></param>
        private static void TestFrameString(CsisFrameTable ft, string str)
        {
            string fr;
            double xpos;
            string msg;


            // TryEvaluateXPosString returns the frame string in fr, the position in xpos and an
            // explanation in msg. Only the boolean decides pass or fail; msg is just added to the
            // failure text.
            if (!ft.TryEvaluateXPosString(str, out fr, out xpos, out msg))
            {
                Assert.Fail("Fail to evaluate '" + str + "'. " + msg);
            }

            Console.WriteLine(str + " => " + xpos.ToString() + "mm (" + fr + ")");
        }

        private static void FailFrameString(CsisFrameTable ft, string str)
        {
            string fr;
            double xpos;
            string msg;


            // A rejected string must also come with a non-empty msg. Returning false with an empty
            // message still fails the test.
            if (ft.TryEvaluateXPosString(str, out fr, out xpos, out msg) || msg == "")
            {
                Assert.Fail("Incorrect frame string '" + str + "' did not fail!");
            }
        }

        /// <summary>
        /// Test get closest frame.
        /// </summary>
        /// <param name="ft"></param>
        /// <param name="pos"></param>
        private static void TestGetClosestFrame(CsisFrameTable ft, double pos, string expected)
        {
            string res;
            // The double overload of GetClosestFrame returns a whole frame as text, such as "#34",
            // which is compared to expected as a string.
            res = ft.GetClosestFrame(pos);
            Console.WriteLine("GetClosestFrame(" + pos.ToString() + ") => " + res);
            Assert.AreEqual(expected, res);
        }

        private static void TestGetClosestFrame(CsisFrameTable ft, string pos, string expected)
        {
            string res;
            // This overload takes a frame string, offset included, and returns the nearest whole
            // frame as text.
            res = ft.GetClosestFrame(pos);
            Console.WriteLine("GetClosestFrame(" + pos + ") => " + res);
            Assert.AreEqual(expected, res);
        }

        /// <summary>
        /// Create test data.
        /// </summary>
        /// <returns></returns>
        private static CsisFrameTable NewFrameTable()
        {
            CsisFrameTable ft = new CsisFrameTable("MT_FrameTable");
            // Frame 0 sits at the aft perpendicular with no offset, and the table is not
            // lengthened.
            ft.CFrametable.mFrame0AP = true;
            ft.CFrametable.mFrame0Fwd = false;
            ft.CFrametable.mFrame0Offset = 0;
            ft.CFrametable.mIsLengthened = false;
            // Each section gets a name, a spacing and an order index. Test05's expected values
            // show the "Stern" spacing of 500 covering frames aft of 0 and the spacing of 1000
            // applying from frame 0 on.
            csisFrameTableDSF.NewFrameSection(ft.DataSet, ft.CFrametable, "Stern", 500, 0);
            csisFrameTableDSF.NewFrameSection(ft.DataSet, ft.CFrametable, "0", 1000, 1);
            csisFrameTableDSF.NewFrameSection(ft.DataSet, ft.CFrametable, "100", 500, 2);
            // The sorted index is built only after all three sections exist, and it receives
            // mFrame0AP for the numbering direction.
            csisFrameTableDSF.GenerateSortedFrameSectionIndex(ft.CFrametable.GetCFrameSectionRows(), ft.CFrametable.mFrame0AP);
            return ft;
        }

        /// <summary>
        /// Create test data from fp.
        /// </summary>
        /// <returns></returns>
        private static CsisFrameTable NewFrameTableFromForeP()
        {
            CsisFrameTable ft = new CsisFrameTable("MT_FrameTable");
            // ShipLbp is set on csisFrameTableDSF itself rather than on ft, so it is not reset for
            // later tables. The Test06 expectations place frame 0 at 120000 from this value.
            csisFrameTableDSF.ShipLbp = 120;
            ft.CFrametable.mFrame0AP = false;
            ft.CFrametable.mFrame0Fwd = true;
            ft.CFrametable.mFrame0Offset = 0;
            ft.CFrametable.mIsLengthened = false;
            // The order indexes list the sections from frame 0 toward higher numbers and end with
            // "Stern", the reverse of NewFrameTable.
            csisFrameTableDSF.NewFrameSection(ft.DataSet, ft.CFrametable, "0", 500, 0);
            csisFrameTableDSF.NewFrameSection(ft.DataSet, ft.CFrametable, "100", 1000, 1);
            csisFrameTableDSF.NewFrameSection(ft.DataSet, ft.CFrametable, "Stern", 500, 2);
            csisFrameTableDSF.GenerateSortedFrameSectionIndex(ft.CFrametable.GetCFrameSectionRows(), ft.CFrametable.mFrame0AP);
            return ft;
        }

        /// <summary>
        /// Create test data with a,b,c,d,e special frames.
        /// </summary>
        /// <returns></returns>
        private static CsisFrameTable NewFrameTableLengthened_abcde()
        {
            CsisFrameTable ft = new CsisFrameTable("MT_FrameTable");
            ft.CFrametable.mFrame0AP = true;
            ft.CFrametable.mFrame0Fwd = false;
            ft.CFrametable.mFrame0Offset = 0;
            ft.CFrametable.mIsLengthened = false;
            csisFrameTableDSF.NewFrameSection(ft.DataSet, ft.CFrametable, "Stern", 500, 0);
            csisFrameTableDSF.NewFrameSection(ft.DataSet, ft.CFrametable, "0", 1000, 1);
            csisFrameTableDSF.NewFrameSection(ft.DataSet, ft.CFrametable, "100", 500, 2);
            csisFrameTableDSF.GenerateSortedFrameSectionIndex(ft.CFrametable.GetCFrameSectionRows(), ft.CFrametable.mFrame0AP);
            // Extra frames a to e follow frame 10 at spacing 100. These fields and mIsLengthened
            // are set only after the sorted index has been generated.
            ft.CFrametable.mExFrameFirstNo = "a";
            ft.CFrametable.mExFrameFromFrame = "10";
            ft.CFrametable.mExFrameLastNo = "e";
            ft.CFrametable.mExFrameSpacing = 100;
            ft.CFrametable.mIsLengthened = true;
            return ft;
        }

        /// <summary>
        /// Create test data with 1,2,3,4,5 special frames.
        /// </summary>
        /// <returns></returns>
        private static CsisFrameTable NewFrameTableLengthened_12345()
        {
            CsisFrameTable ft = new CsisFrameTable("MT_FrameTable");
            ft.CFrametable.mFrame0AP = true;
            ft.CFrametable.mFrame0Fwd = false;
            ft.CFrametable.mFrame0Offset = 0;
            ft.CFrametable.mIsLengthened = false;
            csisFrameTableDSF.NewFrameSection(ft.DataSet, ft.CFrametable, "Stern", 500, 0);
            csisFrameTableDSF.NewFrameSection(ft.DataSet, ft.CFrametable, "0", 1000, 1);
            csisFrameTableDSF.NewFrameSection(ft.DataSet, ft.CFrametable, "100", 500, 2);
            csisFrameTableDSF.GenerateSortedFrameSectionIndex(ft.CFrametable.GetCFrameSectionRows(), ft.CFrametable.mFrame0AP);
            // Same layout as NewFrameTableLengthened_abcde, but the extra frames are numbered 1 to
            // 5 and written after a comma, as in "#10,3".
            ft.CFrametable.mExFrameFirstNo = "1";
            ft.CFrametable.mExFrameFromFrame = "10";
            ft.CFrametable.mExFrameLastNo = "5";
            ft.CFrametable.mExFrameSpacing = 100;
            ft.CFrametable.mIsLengthened = true;
            return ft;
        }
        #endregion Private methods
    }
}
