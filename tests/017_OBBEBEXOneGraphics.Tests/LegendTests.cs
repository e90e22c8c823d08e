using System.Linq;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using Xunit;

namespace OBBEBEXOneGraphics.Tests
{
    public class LegendTests
    {
        [Fact]
        public void LegendItemBuildsColorBoxBorderAndTextOnceTheWindowIsKnown()
        {
            var factory = new TestGraphicsFactory();
            var red = Color.FromArgb(255, 255, 0, 0);
            var legend = new LegendItemModel(factory);
            var children = ((CompositeModelImplementor)legend.Implementor).Children;
            Assert.Empty(children);

            legend.BeginInit();
            legend.Row = new LegendItem("Steel", red);
            legend.Position = new Point(10, 10);
            legend.Height = 20;
            legend.BorderThickness = 1;
            legend.WindowRectangle = new Rectangle(0, 0, 400, 300);
            legend.EndInit();

            Assert.Equal(4, children.Count);
            var box = (MeshGeometryModel2DImplementor)children[0].Implementor;
            Assert.Equal(red, ((ColorMaterialImplementor)box.Material.Implementor).Color);
            var corners = ((VertexCollection2DImplementor)((Geometry2DImplementor)box.Geometry.Implementor).Vertices.Implementor).Positions;
            Assert.Equal(new[] { 10.0, 10, 10, 30, 30, 30, 30, 10 }, corners.SelectMany(p => new[] { p.X, p.Y }));

            var border = (LineModel2DImplementor)children[1].Implementor;
            Assert.False(children[1].IsSelectable);
            Assert.Equal(300, ((VertexCollection2DImplementor)((Geometry2DImplementor)border.Geometry.Implementor).Vertices.Implementor).WindowHeight);

            // The text starts one padding right of the box; its backing rectangle is as large as the text.
            var text = (TextModel2DImplementor)children[3].Implementor;
            var item = text.Items.Single();
            Assert.Equal("Steel", item.Text);
            Assert.Equal(35, item.Position.X);
            var backing = (Rectangle2DModel)children[2];
            Assert.Equal(new[] { 30.0, 12 }, new[] { backing.Width, backing.Height });

            legend.BorderThickness = 0;
            Assert.Equal(3, children.Count);
        }
    }
}
