/*
 * Builds a legend item and checks the children that EndInit creates once the window rectangle is
 * known. They are a colour box, a border that cannot be selected, a backing rectangle and the
 * text, in that order.
 */
using System.Linq;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using OBBEBEX.One.Graphics.Shared.C3DC;
using Xunit;

namespace OBBEBEXOneGraphics.Tests
{
    public class LegendTests
    {
        [Fact]
        public void LegendItemBuildsColorBoxBorderAndTextOnceTheWindowIsKnown()
        {
            var factory = new IxrivexGraphicsFactory();
            var red = Color.FromArgb(255, 255, 0, 0);
            var legend = new LegendItemModel(factory);
            var children = ((CompositeModelImplementor)legend.Implementor).Children;
            // Before initialization the item has no children at all.
            Assert.Empty(children);

            legend.BeginInit();
            legend.Row = new LegendItem("Steel", red);
            legend.Position = new Point(10, 10);
            legend.Height = 20;
            legend.BorderThickness = 1;
            legend.WindowRectangle = new Rectangle(0, 0, 400, 300);
            legend.EndInit();

            // Four children exist because BorderThickness is 1; the border is the second child.
            Assert.Equal(4, children.Count);
            var box = (MeshGeometryModel2DImplementor)children[0].Implementor;
            var color = (ColorMaterialImplementor)box.Material.Implementor;
            Assert.Equal(red, color.Target.ToColor(color.Opacity));
            var corners = (VertexCollection2DImplementor)((MeshGeometry2DImplementor)box.Geometry.Implementor).Vertices.Implementor;
            // A box at (10,10) with height 20 has corners (10,10), (10,30), (30,30) and (30,10),
            // in that order.
            Assert.Equal(new[] { 10.0, 10, 10, 30, 30, 30, 30, 10 }, corners.Positions.SelectMany(p => new[] { p.X, p.Y }));

            var border = (LineModel2DImplementor)children[1].Implementor;
            Assert.False(children[1].IsSelectable);
            var frame = (VertexCollection2DImplementor)((LineGeometry2DImplementor)border.Geometry.Implementor).Vertices.Implementor;
            Assert.Equal(300, frame.WindowHeight);
            // The engine takes window positions from the bottom of the window up.
            Assert.Equal(frame.Positions.Select(p => 300 - p.Y), frame.Target.Select(v => v.Y));

            // The text starts one padding right of the box; its backing rectangle is as large as the text.
            var text = (TextModel2DImplementor)children[3].Implementor;
            var item = text.Items.Single();
            Assert.Equal("Steel", item.Text);
            // The box's right edge is at 30, so a text at 35 puts the padding at 5.
            Assert.Equal(35, item.Position.X);
            var backing = (Rectangle2DModel)children[2];
            text.GetTextExtents("Steel", (int)legend.TextSize, out int width, out int height);
            Assert.True(width > 0 && height > 0);
            // The backing rectangle takes its width and height from the measured extents of
            // "Steel" at the legend's text size.
            Assert.Equal(new double[] { width, height }, new[] { backing.Width, backing.Height });

            legend.BorderThickness = 0;
            // A border thickness of 0 removes the border child, leaving three.
            Assert.Equal(3, children.Count);
        }
    }
}
