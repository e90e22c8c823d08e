/*
 * Drives a 200 by 100 pixel DrawingHotSpot through its events and protected mouse handlers. It
 * checks that a new hotspot is placed at the centre and selected, that even a tiny hotspot is
 * painted, and that a click selects the load case hotspot under it or reports none. Hotspot points
 * and widths are fractions of the control, scaled to pixels when drawn and hit-tested.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.NMCP.ShaftFatigue.Data;
using GALDALOR.NMCP.ShaftFatigue.Win;
using Xunit;

namespace GALDALOR.NMCP.ShaftFatigue.Win.Tests
{
    public class DrawingHotSpotTests
    {
        private class Spot : DrawingHotSpot
        {
            public Spot() { Size = new Size(200, 100); }
            /// <summary>
            /// A left press followed by a release at the same point, in the order a real click
            /// arrives.
            /// </summary>
            public void Click(int x, int y) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
        }

        [Fact]
        public void NewHotspotSitsAtTheCentreAndIsSelected()
        {
            using (var spot = new Spot())
            {
                var oid = Guid.NewGuid();
                NodeCreatedEventArgs created = null;
                // Starts at -2 so that neither a missing event nor the no-selection value -1 can
                // pass as index 0.
                var selected = -2;
                spot.NodeCreated += (s, e) => created = e;
                spot.SelectNode += (s, e) => selected = e.Index;

                spot.CreateNode(oid);

                Assert.Equal(oid, created.Oid);
                Assert.Equal(new PointF(0.5f, 0.5f), created.Hotspot.Point);
                // 0.035 of the 200 px width gives the 7 px circle used by the next test.
                Assert.Equal(0.035f, created.Hotspot.Width);
                Assert.Equal(0, selected);
            }
        }

        [Fact]
        public void NarrowControlStillPaintsItsHotspots()
        {
            using (var spot = new Spot())
            using (var bitmap = new Bitmap(200, 100))
            {
                // A 200 px wide control gives a 7 px circle, too small for the number's font.
                spot.CreateNode(Guid.NewGuid());
                spot.DrawToBitmap(bitmap, new Rectangle(0, 0, 200, 100));

                var y = 40;
                // Walks down the centre column from 40 to 59 until it finds a painted pixel, so y
                // reaching 60 means the hotspot was not drawn.
                while (y < 60 && bitmap.GetPixel(100, y).ToArgb() == Color.White.ToArgb())
                    y++;
                Assert.InRange(y, 40, 59);
            }
        }

        [Fact]
        public void ClickSelectsTheLoadCaseHotspotUnderItOrNone()
        {
            using (var spot = new Spot())
            {
                var first = new LoadCase(1, Guid.NewGuid()) { Hotspot = new Hotspot(new PointF(0.25f, 0.5f), 0.1f), ShowHotSpot = true };
                var second = new LoadCase(2, Guid.NewGuid()) { Hotspot = new Hotspot(new PointF(0.75f, 0.5f), 0.1f), ShowHotSpot = true };
                spot.SetCases(new List<LoadCase> { first, second });
                var events = new List<DrawingHotSpotEventArgs>();
                spot.SelectNode += (s, e) => events.Add(e);

                // Point 150,52 falls within the second hotspot, centred at 0.75·200 = 150 and
                // 0.5·100 = 50, while 100,5 is far from both hotspots.
                spot.Click(150, 52);
                spot.Click(100, 5);

                Assert.Equal(1, events[0].Index);
                Assert.Equal(second.Oid, events[0].Oid);
                Assert.Equal(-1, events[1].Index);
            }
        }
    }
}
